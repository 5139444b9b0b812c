/*
 * Holds game tuning values parsed from JSON text: prices, gacha costs, research tables, assist
 * items, inventory costs and daily login rewards. Each Load method takes a raw JSON string,
 * deserializes it with MiniJSON and clears the lists it fills before filling them again, so a
 * repeated call discards the earlier contents. LoadConstants also writes some values straight into
 * the GameManager and DataManager singletons instead of keeping them here. The Get methods read
 * the research and costume tables by index afterwards, so LoadConstants must already have run with
 * arrays long enough for the index asked for.
 */
using UnityEngine;
using System;
using MiniJSON;
using System.Collections.Generic;

public class ConfigData
{
    public float ResearchHurryMinToCash;

    public int GachaMonsterOneDp;
    public int GachaMonsterFiveDp;
    public int GachaMonsterPremiumOneDp;
    public int GachaMonsterPremiumFiveDp;
    public int GachaDnaOneDp2_3;
    public int GachaDnaFiveDp2_3;
    public int GachaDnaOneDp3_4;
    public int GachaDnaFiveDp3_4;

    public int MaxAdsTime = 11;
    /// <summary>
    /// Default used until LoadConstants finds a LAST_STAGE key.
    /// </summary>
    public int LastStage = 120;

    public int GachaFriendOneDp;
    public int GachaFriendFiveDp;

    public int GameManaFullDp;
    public int InGameContinueDp;

    public int PvpOpenLevel;
    public int PvpMaxRage;
    public int PvpEnterGold;

    public int Research2StarFixCash;

    public DateTime LimitPackage = DateTime.Now;

    public List<int> ListInventoryCost = new List<int>();
    public List<WeeklyRankRewardData> ListWeeklyRankReward = new List<WeeklyRankRewardData>();

    /// <summary>
    /// Research tables are indexed by DNA count minus one and are read only through
    /// GetResearchDuration, GetResearchGold and GetResearchCash.
    /// </summary>
    List<int> ListResearchDuration = new List<int>();
    List<int> ListResearchGold = new List<int>();
    List<int> ListResearchCash = new List<int>();

    public List<int> ListCostumePrice = new List<int>();
    public List<int> ListResearchSlotPriceDp = new List<int>();

    public List<AssistData> ListAssistData = new List<AssistData>();

    public List<DailyRewardData> ListRewardDailyNormal = new List<DailyRewardData>();
    public List<DailyRewardData> ListRewardDailyNew = new List<DailyRewardData>();
    public List<DailyRewardData> ListRewardDailyReturn = new List<DailyRewardData>();

    /// <summary>
    /// Expects a JSON array of numbers. Each element goes through its string form, so both integers
    /// and numeric strings parse, while other elements make int.Parse throw.
    /// </summary>
    public void LoadInventoryCost(string strContent)
    {
        ListInventoryCost.Clear();
        strContent = strContent.Trim();
        List<object> aList = Json.Deserialize(strContent) as List<object>;
        for (int i = 0; i < aList.Count; ++i)
        {
            ListInventoryCost.Add(int.Parse(aList[i].ToString()));
        }
    }

    /// <summary>
    /// Splits the login_rewards array into three tracks by type (0 new, 1 return, 2 normal), then
    /// rebuilds each public list in day order starting from day 0.
    /// </summary>
    public void LoadDailyEvent(string strContent)
    {
        Dictionary<string, object> dicContent = Json.Deserialize(strContent) as Dictionary<string, object>;

        ListRewardDailyNormal.Clear();
        ListRewardDailyNew.Clear();
        ListRewardDailyReturn.Clear();

        List<DailyRewardData> listNormal = new List<DailyRewardData>();
        List<DailyRewardData> listNew = new List<DailyRewardData>();
        List<DailyRewardData> listReturn = new List<DailyRewardData>();
        
        //login rewards
        {
            if (dicContent.ContainsKey("login_rewards"))
            {
                List<object> rewardList = dicContent["login_rewards"] as List<object>;
                for (int i = 0; i < rewardList.Count; i++)
                {
                    Dictionary<string, object> dicValue = rewardList[i] as Dictionary<string, object>;

                    DailyRewardData aData = new DailyRewardData();
                    // An entry without a type stays at 0 and so goes to the new-user track.
                    int iType = 0;
                    if (dicValue.ContainsKey("day"))
                    {
                        aData.Day = JsonUtil.GetIntValue(dicValue, "day");
                    }
                    if (dicValue.ContainsKey("type"))
                    {
                        iType = JsonUtil.GetIntValue(dicValue, "type");
                    }
                    if (dicValue.ContainsKey("item"))
                    {
                        Dictionary<string, object> dic = dicValue["item"] as Dictionary<string, object>;

                        // Checks every DailyReward value from energy up to MAX. If the item object
                        // holds several matching keys, the last one in enum order overwrites the
                        // earlier ones.
                        for (DailyReward eIdx = DailyReward.energy; eIdx < DailyReward.MAX; eIdx++)
                        {
                            if (dic.ContainsKey(eIdx.ToString()))
                            {
                                aData.eReward = eIdx;
                                aData.Cnt = JsonUtil.GetIntValue(dic, eIdx.ToString());
                            }
                        }
                    }
                    
                    // Types other than 0, 1 and 2 are dropped.
                    if (iType == 0)
                    {
                        listNew.Add(aData);
                    }
                    else if (iType == 1)
                    {
                        listReturn.Add(aData);
                    }
                    else if (iType == 2)
                    {
                        listNormal.Add(aData);
                    }

                }
            }

            // Ordering pass: each outer round looks for the entry whose Day equals the next
            // expected day. Days must run 0, 1, 2… without gaps; with days 0, 1, 3 only days 0 and
            // 1 are copied, because no entry has day 2. For a repeated day the first entry in
            // input order is kept and the others are dropped, so 0, 0, 1 yields two entries.
            int day = 0;
            for (int i = 0; i < listReturn.Count; ++i)
            {
                for (int j = 0; j < listReturn.Count; ++j)
                {
                    if (day == listReturn[j].Day)
                    {
                        ListRewardDailyReturn.Add(listReturn[j]);
                        day++;
                        break;

                    }
                }
            }


            // Same day-ordering rule as the return track.
            day = 0;
            for (int i = 0; i < listNew.Count; ++i)
            {
                for (int j = 0; j < listNew.Count; ++j)
                {
                    if (day == listNew[j].Day)
                    {
                        ListRewardDailyNew.Add(listNew[j]);
                        day++;
                        break;

                    }
                }
            }

            // Same day-ordering rule as the return track.
            day = 0;
            for (int i = 0; i < listNormal.Count; ++i)
            {
                for (int j = 0; j < listNormal.Count; ++j)
                {
                    if (day == listNormal[j].Day)
                    {
                        ListRewardDailyNormal.Add(listNormal[j]);
                        day++;
                        break;

                    }
                }
            }

        }

    }

    /// <summary>
    /// Reads an array of assist objects. A missing field keeps the AssistData default, and the
    /// index string is turned into an AssistType by ConstData.ParseEnum.
    /// </summary>
    public void LoadAssist(string strContent)
    {
        strContent = strContent.Trim();
        ListAssistData.Clear();
        List<object> aList = Json.Deserialize(strContent) as List<object>;
        for (int i = 0; i < aList.Count; ++i)
        {
            Dictionary<string, object> dicValue = aList[i] as Dictionary<string, object>;
            AssistData aValue = new AssistData();
            if (dicValue.ContainsKey("price"))
            {
                aValue.iPrice = JsonUtil.GetIntValue(dicValue, "price");
            }
            if (dicValue.ContainsKey("index"))
            {
                aValue.eType = ConstData.ParseEnum<AssistType>(JsonUtil.GetStringValue(dicValue, "index"));
            }
            if (dicValue.ContainsKey("addcost"))
            {
                aValue.iAddCost = JsonUtil.GetIntValue(dicValue, "addcost");
            }

            ListAssistData.Add(aValue);
        }
    }

    /// <summary>
    /// Clears the five lists held here, then fills whichever keys are present. An absent key leaves
    /// its list empty and leaves its scalar or singleton value unchanged.
    /// </summary>
    public void LoadConstants(string strContent)
    {
        ListResearchDuration.Clear();
        ListResearchGold.Clear();
        ListResearchCash.Clear();
        ListCostumePrice.Clear();
        ListResearchSlotPriceDp.Clear();
        strContent = strContent.Trim();
        Dictionary<string, object> dicContent = Json.Deserialize(strContent) as Dictionary<string, object>;
        if (dicContent.ContainsKey("RESEARCH_DURATION"))
        {
            List<object> listValue = JsonUtil.GetListValue(dicContent, "RESEARCH_DURATION");
            for (int i = 0; i < listValue.Count; i++)
            {
                // The unboxing cast needs each element to be a JSON integer, which MiniJSON boxes
                // as Int64; a float or string element throws InvalidCastException.
                ListResearchDuration.Add((int)(System.Int64)listValue[i]);
            }
        }
        if (dicContent.ContainsKey("RESEARCH_GOLD"))
        {
            List<object> listValue = JsonUtil.GetListValue(dicContent, "RESEARCH_GOLD");
            for (int i = 0; i < listValue.Count; i++)
            {
                ListResearchGold.Add((int)(System.Int64)listValue[i]);
            }
        }
        if (dicContent.ContainsKey("RESEARCH_CASH"))
        {
            List<object> listValue = JsonUtil.GetListValue(dicContent, "RESEARCH_CASH");
            for (int i = 0; i < listValue.Count; i++)
            {
                ListResearchCash.Add((int)(System.Int64)listValue[i]);
            }
        }
        if (dicContent.ContainsKey("RESEARCH_2STAR_FIXCASH"))
        {
            Research2StarFixCash = JsonUtil.GetIntValue(dicContent, "RESEARCH_2STAR_FIXCASH");
        }
        if (dicContent.ContainsKey("INVENTORY_INITIAL_SIZE"))
        {
            // One INVENTORY_INITIAL_SIZE value seeds both the monster and the DNA base inventory
            // on GameManager.
            Singleton<GameManager>.Instance.BaseMonsterInventory = JsonUtil.GetIntValue(dicContent, "INVENTORY_INITIAL_SIZE");
            Singleton<GameManager>.Instance.BaseDnaInventory = JsonUtil.GetIntValue(dicContent, "INVENTORY_INITIAL_SIZE");
        }
        
        

        if (dicContent.ContainsKey("COSTUME_CASH_LIST"))
        {
            List<object> listValue = JsonUtil.GetListValue(dicContent, "COSTUME_CASH_LIST");

            for (int i = 0; i < listValue.Count; i++)
            {
                int aValue = 0;
                // A value that fails TryParse is stored as 0, which keeps positions aligned with
                // the AssistType indexes that GetCostume uses.
                Int32.TryParse(listValue[i].ToString(), out aValue);
                ListCostumePrice.Add(aValue);
            }
            
        }
        if (dicContent.ContainsKey("RESEARCH_SLOT_CASH"))
        {
            List<object> listValue = JsonUtil.GetListValue(dicContent, "RESEARCH_SLOT_CASH");
            for (int i = 0; i < listValue.Count; i++)
            {
                ListResearchSlotPriceDp.Add((int)(System.Int64)listValue[i]);
            }
        }
        if (dicContent.ContainsKey("DNA_SELL_GOLD"))
        {
            List<object> aList = JsonUtil.GetListValue(dicContent, "DNA_SELL_GOLD");
            for (int i = 0; i < aList.Count; ++i)
            {
                int iValue = int.Parse(aList[i].ToString());
                // Writes into DataManager's list by position instead of adding, so that list must
                // already have at least as many slots as the JSON array.
                Singleton<DataManager>.Instance.ListDnaPrice[i] = iValue;
            }
        }
        if (dicContent.ContainsKey("DNA_TYPE_O_SELL_GOLD"))
        {
            int iValue = JsonUtil.GetIntValue(dicContent, "DNA_TYPE_O_SELL_GOLD");
            Singleton<DataManager>.Instance.ODnaPrice = iValue;
        }
        if (dicContent.ContainsKey("DNA_TYPE_G_SELL_GOLD"))
        {
            int iValue = JsonUtil.GetIntValue(dicContent, "DNA_TYPE_G_SELL_GOLD");
            Singleton<DataManager>.Instance.GDnaPrice = iValue;
        }
        if (dicContent.ContainsKey("MONSTER_TYPE_O_REAGENT_EXP"))
        {
            List<object> aList = JsonUtil.GetListValue(dicContent, "MONSTER_TYPE_O_REAGENT_EXP");
            for (int i = 0; i < aList.Count; ++i)
            {
                int iValue = int.Parse(aList[i].ToString());
                // Same positional write as DNA_SELL_GOLD, into the O-type monster experience list.
                Singleton<DataManager>.Instance.ListOMonsterExp[i] = iValue;
            }
        }
        if (dicContent.ContainsKey("MONSTER_TYPE_G_SELL_GOLD"))
        {
            List<object> aList = JsonUtil.GetListValue(dicContent, "MONSTER_TYPE_G_SELL_GOLD");
            for (int i = 0; i < aList.Count; ++i)
            {
                int iValue = int.Parse(aList[i].ToString());
                // Same positional write as DNA_SELL_GOLD, into the G-type monster gold list.
                Singleton<DataManager>.Instance.ListGMonsterGold[i] = iValue;
            }
        }
        
        if (dicContent.ContainsKey("LAST_STAGE"))
        {
            LastStage = JsonUtil.GetIntValue(dicContent, "LAST_STAGE");
        }
    }

    /// <summary>
    /// Uses the numeric value of the AssistType as an index into the costume prices; an enum value
    /// of 2 returns ListCostumePrice[2].
    /// </summary>
    public int GetCostume(AssistType eType)
    {
        int iIdx = (int)eType;
        int iPrice = ListCostumePrice[iIdx];
        return iPrice;
    }

    /// <summary>
    /// Maps a DNA count to seconds. A count of n reads entry n-1, a count of 1 always gives 3
    /// seconds whatever the table holds, and a count of 0 or below gives 0.
    /// </summary>
    public float GetResearchDuration(int iDnaCount)
    {
        int iData = iDnaCount - 1;
        float fValue = 0;
        if (0 <= iData)
        {
            // A string round-trip turns the stored int into a float.
            fValue = float.Parse(ListResearchDuration[iData].ToString());
        }
        if (iData == 0)
        {
            fValue = 3;
        }
        return fValue;
    }

    /// <summary>
    /// A count of n returns ListResearchGold[n-1]; a count of 0 or less returns 0 without reading
    /// the list.
    /// </summary>
    public int GetResearchGold(int iDnaCount)
    {
        int iData = iDnaCount - 1;
        int iValue = 0;
        if (0 <= iData)
        {
            iValue = int.Parse(ListResearchGold[iData].ToString());
        }
        return iValue;
    }

    /// <summary>
    /// Same indexing as GetResearchGold, over the cash table.
    /// </summary>
    public int GetResearchCash(int iDnaCount)
    {
        int iData = iDnaCount - 1;
        int iValue = 0;
        if (0 <= iData)
        {
            iValue = int.Parse(ListResearchCash[iData].ToString());
        }
        return iValue;
    }

    /// <summary>
    /// Formats the research duration as hours:minutes:seconds. For 3725 seconds: 3725 % 60 = 5 s,
    /// (3725 / 60) % 60 = 2.08 → 2 min, 3725 / 60 / 60 = 1.03 → 1 h, giving 01:02:05. A count of 0
    /// or less returns 00:00:00.
    /// </summary>
    public string GetResearchTime(int iDnaCount)
    {
        string strTime = "00:00:00";
        if (0 < iDnaCount)
        {
            float fSec = GetResearchDuration(iDnaCount);
            int iSec = (int)(fSec % 60);
            int iMin = (int)((fSec / 60) % 60);
            int iHour = (int)((fSec / 60) / 60);
            strTime = string.Format("{0:00}:{1:00}:{2:00}", iHour, iMin, iSec);
        }
        return strTime;
    }
}
