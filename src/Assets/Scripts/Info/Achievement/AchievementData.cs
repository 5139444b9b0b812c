/*
 * Holds one achievement's table data and derives its display state from the achievement manager's
 * per-type counters, its clear list and a viewed flag in PlayerPrefs. State checks in order:
 * already rewarded, then completed but not yet seen, then completed, otherwise none. The progress
 * helpers clamp the live count to the target DataNum.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AchievementData
{
    public int Index;
    public string IconName { get; set; }
    public int DataNum { get; set; }
    public string Title { get; set; }
    public int ArchiveLv { get; set; }
    public string Description { get; set; }
    public int Gold { get; set; }
    public int Dp { get; set; }

    public AchievementCategory m_eCategory;
    public AchievementType m_eType = AchievementType.Level;

    public AchievementData()
    {
        IconName = string.Empty;
        DataNum = 0;
        Title = string.Empty;
        ArchiveLv = 1;
        Description = string.Empty;
        Gold = 0;
        Dp = 0;
    }

    public AchievementState State
    {
        get
        {
            List<int> ListClear = Singleton<GameManager>.Instance.MgrAchievement.ListClearAchievement;

            // Being in the clear list takes priority over the counter, so a rewarded achievement
            // stays BonusGet even if the count changes.
            if (ListClear.Contains(Index))
            {
                return AchievementState.BonusGet;
            }
            if (IsComplete())
            {
                if (false == IsViewed)
                {
                    return AchievementState.ViewClear;
                }
                return AchievementState.Clear;
            }
            return AchievementState.None;  
        }        
    }

    public bool IsViewed
    {
        get
        {
            // The key is "Achievement" plus Index; for example, Index 12 reads "Achievement12". A
            // key that was never written reads as 0, which means not viewed.
            if(1 == PlayerPrefs.GetInt("Achievement" + Index.ToString()))
                return true;
            return false;
        }
        set
        {
            if (true == value)
                PlayerPrefs.SetInt("Achievement" + Index.ToString(), 1);
            else
                PlayerPrefs.SetInt("Achievement" + Index.ToString(), 0);
        }
    }
	
    bool IsComplete()
    {
        int Count = Singleton<GameManager>.Instance.MgrAchievement.DicAchCnt[m_eType];

        // Complete once the counter reaches the target, e.g. DataNum 10 with a count of 10 or
        // more.
        if (DataNum <= Count)
            return true;
        return false;
    }

    public string TempCount()
    {
        int Count = Singleton<GameManager>.Instance.MgrAchievement.DicAchCnt[m_eType];

        // Clamps the displayed count, e.g. a count of 15 against a target of 10 shows "10/10".
        if (DataNum < Count)
            Count = DataNum;
        return Count.ToString() + "/" + DataNum.ToString();
    }

    public float CompletePercent()
    {
        int Count = Singleton<GameManager>.Instance.MgrAchievement.DicAchCnt[m_eType];
        
        if (DataNum < Count)
            Count = DataNum;
		// The 0.001 on both sides keeps the divisor nonzero; with DataNum 0 and a clamped count of
		// 0 it gives 1. A count of 3 of 10 gives 3.001/10.001, about 0.3.
		return ((float)Count + 0.001f) / (DataNum + 0.001f);
    }
}
