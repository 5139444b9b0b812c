/*
 * Parses a JSON array of generator rows into GeneratorData objects and rebuilds the shared
 * DataManager generator list from them. Rows are read in order, then shifted so each stored entry
 * carries the previous row's required level and upgrade costs, with zeros for the first entry.
 */
using System.Collections.Generic;
using MiniJSON;

/// <summary>
/// 생성기 파일 파싱
/// </summary>
public class ParsingGenerator {

	public ParsingGenerator(string strContent) 
	{
        strContent = strContent.Trim();
        List<GeneratorData> listData = Singleton<DataManager>.Instance.ListGenerator;
        // Clearing the shared list first makes a reparse replace the earlier data instead of
        // appending to it.
        listData.Clear();

        List<GeneratorData> listGenerator = new List<GeneratorData>();

        // The content must be a top-level JSON array of objects, since the loop reads arr and each
        // element directly.
        List<object> arr = Json.Deserialize(strContent) as List<object>;

        for (int i = 0; i < arr.Count; i++)
        {
            Dictionary<string, object> dic = arr[i] as Dictionary<string, object>;
            GeneratorData data = new GeneratorData();
            // The index is the row's position in the array, not its "level" value.
            data.iIndex = i;

            // Absent keys leave the field at whatever GeneratorData sets by default.
            if (dic.ContainsKey("user_level"))
            {
                data.iRequireLv = JsonUtil.GetIntValue(dic, "user_level");
            }

            if (dic.ContainsKey("level"))
            {
                data.Lv = JsonUtil.GetIntValue(dic, "level");
            }

            if (dic.ContainsKey("cash"))
            {
                data.iUpgradeDp = JsonUtil.GetIntValue(dic, "cash");
            }

            if (dic.ContainsKey("gold"))
            {
                data.iUpgradeGold = JsonUtil.GetIntValue(dic, "gold");
            }

            if (dic.ContainsKey("deck80"))
            {
                data.iDeck80 = JsonUtil.GetIntValue(dic, "deck80");
            }

            if (dic.ContainsKey("deck100"))
            {
                data.iDeck100 = JsonUtil.GetIntValue(dic, "deck100");
            }

            if (dic.ContainsKey("deck120"))
            {
                data.iDeck120 = JsonUtil.GetIntValue(dic, "deck120");
            }

            if (dic.ContainsKey("maxcost"))
            {
                data.iMaxUser = JsonUtil.GetIntValue(dic, "maxcost");
            }

            if (dic.ContainsKey("addcost"))
            {
                data.iAddCost = JsonUtil.GetIntValue(dic, "addcost");
            }

            listGenerator.Add(data);
        }

        int iRequireLevel = 0;
        int iUpgradeGold = 0;
        int iUpgradeDp = 0;
        for (int i = 0; i < listGenerator.Count; i++)
        {
            // Only the copy is shifted and stored, so dt keeps its own values to carry into the
            // next row.
            GeneratorData
                dt = listGenerator[i],
                dt2 = dt.CopyData();            

            // For example, gold values 100, 200 and 300 are stored as 0, 100 and 200.
            dt2.iRequireLv = iRequireLevel;
            dt2.iUpgradeGold = iUpgradeGold;
            dt2.iUpgradeDp = iUpgradeDp;
            
            iRequireLevel = dt.iRequireLv;                
            iUpgradeGold = dt.iUpgradeGold;
            iUpgradeDp = dt.iUpgradeDp;

            listData.Add(dt2);
        }
	}
}
