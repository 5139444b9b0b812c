/*
 * Parses an achievement table, a JSON array of objects, into DataManager's ListAchievement as soon
 * as the object is constructed. The shared list is cleared first, so each construction replaces
 * the whole table rather than appending to it. Keys absent from an entry leave that
 * AchievementData field at its default.
 */
using System.Collections.Generic;
using MiniJSON;

/// <summary>
/// 업적 파일 파싱
/// </summary>
public class ParsingAchievement {

	public ParsingAchievement(string strContent) 
	{
        strContent = strContent.Trim();

        List<AchievementData> listData = Singleton<DataManager>.Instance.ListAchievement;
        listData.Clear();

        // The trimmed content must be a top-level array; anything else makes the as-cast yield
        // null and arr.Count throw.
        List<object> arr = Json.Deserialize(strContent) as List<object>;

        for (int i = 0; i < arr.Count; i++)
        {
            Dictionary<string, object> dic = arr[i] as Dictionary<string, object>;
            AchievementData data = new AchievementData();

            if (dic.ContainsKey("index"))
            {
                data.Index = JsonUtil.GetIntValue(dic, "index");
            }

            if (dic.ContainsKey("type"))
            {
                // The JSON "type" string becomes the AchievementCategory, while "category" below
                // becomes the AchievementType.
                data.m_eCategory = ConstData.ParseEnum<AchievementCategory>(JsonUtil.GetStringValue(dic, "type"));
            }

            // The key is matched exactly, trailing space included.
            if (dic.ContainsKey("item "))
            {
                data.IconName = JsonUtil.GetStringValue(dic, "item ");
            }

            if (dic.ContainsKey("category"))
            {
                data.m_eType = ConstData.ParseEnum<AchievementType>(JsonUtil.GetStringValue(dic, "category"));
            }

            if (dic.ContainsKey("goal"))
            {
                data.DataNum = JsonUtil.GetIntValue(dic, "goal");
            }

            if (dic.ContainsKey("String_Title"))
            {
                data.Title = JsonUtil.GetStringValue(dic, "String_Title");
            }

            if (dic.ContainsKey("Ach_level"))
            {
                data.ArchiveLv = JsonUtil.GetIntValue(dic, "Ach_level");
            }
            
            if (dic.ContainsKey("String_Description"))
            {
                data.Description = JsonUtil.GetStringValue(dic, "String_Description");
            }

            if (dic.ContainsKey("gold"))
			{
                data.Gold = JsonUtil.GetIntValue(dic, "gold");
			}

            if (dic.ContainsKey("cash"))
			{
				// The "cash" value is stored in Dp.
				data.Dp = JsonUtil.GetIntValue(dic, "cash");
			}

            listData.Add(data);
        }
	}
}
