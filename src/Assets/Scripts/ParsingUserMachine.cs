/*
 * Records machine ownership levels in GameManager.Instance.DicHaveMachine, keyed by machine name,
 * and passes a "newmachine" value to ManagerNew.AddMachine. Entries are only set or overwritten
 * here and never removed, so machines missing from a response keep their earlier values.
 */
using System.Collections.Generic;

public class ParsingUserMachine
{
    public ParsingUserMachine(Dictionary<string, object> dict)
    {
        // 종류별 장치 보유 정보.

        if(dict.ContainsKey("generator"))
        {
            // The dictionary keys differ from the JSON keys: "generator" is stored under
            // "Generator" and "mana_generator" under "MpGenerator".
            GameManager.Instance.DicHaveMachine["Generator"] = JsonUtil.GetIntValue(dict, "generator");
        }

        if(dict.ContainsKey("mana_generator"))
        {
            GameManager.Instance.DicHaveMachine["MpGenerator"] = JsonUtil.GetIntValue(dict, "mana_generator");
        }

        if(dict.ContainsKey("machine"))
        {
            List<object> machines = JsonUtil.GetListValue(dict, "machine");

            for(int i = 0;i < machines.Count;i++)
            {
                Dictionary<string, object> row = machines[i] as Dictionary<string, object>;
                int iIndex = 0;
                int iLevel = 0;

                if(row.ContainsKey("index"))
                {
                    iIndex = JsonUtil.GetIntValue(row, "index");
                }

                if(row.ContainsKey("level"))
                {
                    iLevel = JsonUtil.GetIntValue(row, "level");
                }

                // The key is built from the index: {"index":2,"level":4} sets "Product2" to 4. A
                // row without an index writes "Product0", and repeated indexes overwrite, so the
                // last one wins.
                GameManager.Instance.DicHaveMachine["Product" + iIndex.ToString()] = iLevel;
            }
        }

        // 새기계 확인 완료 상태.
        if(dict.ContainsKey("newmachine"))
        {
            // The newmachine value is read as an int and passed on unchanged.
            GameManager.Instance.ManagerNew.AddMachine(JsonUtil.GetIntValue(dict, "newmachine"));
        }
    }
}
