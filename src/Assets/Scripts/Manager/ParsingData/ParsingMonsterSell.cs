/*
 * Fills DataManager's shared list of sell and upgrade values for normal monsters from a JSON array
 * of objects, one MonsterSellData per element. The list is cleared first, the text is trimmed, and
 * each known key is copied only when present. The type key is turned into a DNA enum through
 * ConstData.ParseEnum; all other values are copied as strings or integers without any derivation.
 */
using MiniJSON;

using System;
using System.Collections.Generic;
using UnityEngine;

public class ParsingMonsterSell
{
    /// <summary>
    /// The constructor does the parsing. The top level must be a JSON array of objects, or the
    /// as-cast gives null and the loop throws.
    /// </summary>
    public ParsingMonsterSell(string strContent)
    {

        List<MonsterSellData> sellMonsterList = Singleton<DataManager>.Instance.ListSellNormalMonster;
        sellMonsterList.Clear();

        // Leading and trailing whitespace is removed before the text reaches the deserializer.
        strContent = strContent.Trim();

        List<object> listJson = Json.Deserialize(strContent) as List<object>;
        for (int i = 0; i < listJson.Count; i++)
        {
            Dictionary<string, object> pairMonsterData = listJson[i] as Dictionary<string, object>;
            MonsterSellData sellMonsterData = new MonsterSellData();
            if (pairMonsterData.ContainsKey("name") == true)
            {
                sellMonsterData.strName = JsonUtil.GetStringValue(pairMonsterData, "name");
            }
            if (pairMonsterData.ContainsKey("grade") == true)
            {
                sellMonsterData.Grade = JsonUtil.GetIntValue(pairMonsterData, "grade");
            }
            if (pairMonsterData.ContainsKey("type") == true)
            {
                // The type string must name a DNA enum member for ParseEnum to map it.
                sellMonsterData.eType = ConstData.ParseEnum<DNA>(JsonUtil.GetStringValue(pairMonsterData, "type"));
            }
            if (pairMonsterData.ContainsKey("max_level") == true)
            {
                sellMonsterData.MaxLv = JsonUtil.GetIntValue(pairMonsterData, "max_level");
            }
            if (pairMonsterData.ContainsKey("sell_base_gold") == true)
            {
                sellMonsterData.BaseGold = JsonUtil.GetIntValue(pairMonsterData, "sell_base_gold");
            }
            if (pairMonsterData.ContainsKey("sell_add_gold") == true)
            {
                sellMonsterData.AddGold = JsonUtil.GetIntValue(pairMonsterData, "sell_add_gold");
            }
            if (pairMonsterData.ContainsKey("upgrade_exp") == true)
            {
                sellMonsterData.BaseExp = JsonUtil.GetIntValue(pairMonsterData, "upgrade_exp");
            }
            if (pairMonsterData.ContainsKey("upgrade_add_exp") == true)
            {
                sellMonsterData.AddExp = JsonUtil.GetIntValue(pairMonsterData, "upgrade_add_exp");
            }
            // Entries are appended in the JSON array's order.
            sellMonsterList.Add(sellMonsterData);
        }
    }
}
