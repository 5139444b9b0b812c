/*
 * Builds DataManager's MP generator level table from a JSON array in two passes. The first pass
 * reads raw rows into a temporary list. The second copies each row and moves the required level,
 * gold and cash from each row onto the next one. As a result, each stored level carries the cost
 * values the source lists one row earlier, and the first level costs nothing.
 */
using MiniJSON;

using System;
using System.Collections.Generic;
using UnityEngine;

public class ParsingMpGenerator
{
    public ParsingMpGenerator(string strContent)
    {
        strContent = strContent.Trim();
        List<object> listJson = Json.Deserialize(strContent) as List<object>;
        List<MpGeneratorData> lastList = Singleton<DataManager>.Instance.ListMpGenerator;
        lastList.Clear();
        // Raw rows are held here because the second pass needs each original row's values after
        // its copy has been changed.
        List<MpGeneratorData> readList = new List<MpGeneratorData>();
        for (int i = 0; i < listJson.Count; i++)
        {
            Dictionary<string, object> pairMpGeneratorData = listJson[i] as Dictionary<string, object>;
            MpGeneratorData data = new MpGeneratorData();
            // level becomes Id, and addper becomes ProductTime further down.
            if (pairMpGeneratorData.ContainsKey("level") == true)
            {
                data.Id = JsonUtil.GetIntValue(pairMpGeneratorData, "level");
            }
            if (pairMpGeneratorData.ContainsKey("user_level") == true)
            {
                data.RequireLv = JsonUtil.GetIntValue(pairMpGeneratorData, "user_level");
            }
            if (pairMpGeneratorData.ContainsKey("gold") == true)
            {
                data.Gold = JsonUtil.GetIntValue(pairMpGeneratorData, "gold");
            }
            if (pairMpGeneratorData.ContainsKey("cash") == true)
            {
                data.Cash = JsonUtil.GetIntValue(pairMpGeneratorData, "cash");
            }
            if (pairMpGeneratorData.ContainsKey("addper") == true)
            {
                data.ProductTime = JsonUtil.GetIntValue(pairMpGeneratorData, "addper");
            }
            if (pairMpGeneratorData.ContainsKey("addcost") == true)
            {
                data.iAddCost = JsonUtil.GetIntValue(pairMpGeneratorData, "addcost");
            }
            readList.Add(data);
        }

        // These carry the previous raw row's values into the next copy. They start at 0, so the
        // first stored level gets zero RequireLv, Gold and Cash.
        int iCalcRqLv = 0;
        int iCalcGold = 0;
        int iCalcCash = 0;
        for (int j = 0; j < readList.Count; j++)
        {
            MpGeneratorData oldData = readList[j];
            // CopyData keeps the row's other fields. Only the three cost fields are then
            // overwritten with the carried values.
            MpGeneratorData newData = oldData.CopyData();
            newData.RequireLv = iCalcRqLv;
            newData.Gold = iCalcGold;
            newData.Cash = iCalcCash;
           

            // The carried values come from oldData, the unshifted raw row, so the shift is exactly
            // one step. With gold 100, 200, 300, the stored Gold values are 0, 100, 200, and the
            // last row's costs are not stored on any entry.
            iCalcRqLv = oldData.RequireLv;
            iCalcGold = oldData.Gold;
            iCalcCash = oldData.Cash;

            lastList.Add(newData);
        }
    }
}
