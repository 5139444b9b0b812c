/*
 * Holds display data for one event stage. It reads clear status from GameManager and gives the
 * time left either until the end of the current day (ViewTime) or until CompleteDateTime.
 */
using UnityEngine;
using System;

public class EventViewInfo
{
    public int iLv = 0;
    public int iWeek = 0;
    public string strDifficulty = string.Empty;
    public int iMonsterExp = 0;
    public int iExp = 0;
    public int iGold = 0;
    public int iEnergy = 0;

    public int StageId;
    public string strName = string.Empty;
    public DateTime CompleteDateTime = DateTime.Now;
    public DateTime StartDateTime = DateTime.Now;
    
    public bool IsClear
    {
        get
        {
            if (Singleton<GameManager>.Instance.IsClearEventStage(StageId))
                return true;
            return false;
        }
    }

    public string ViewTime
    {
        get
        {
            // Counts down to midnight on GameManager's clock. At 10:30:00 iHours is 13 and the
            // text is "14" plus the hour label. At 23:20:00 iHours is 0 and iMinutes 39, so the
            // text shows 39 minutes.
            int iHours = 23 - Singleton<GameManager>.Instance.NowTime.Hour;
            int iMinutes = 59 - Singleton<GameManager>.Instance.NowTime.Minute;
            int iSeconds = 59 - Singleton<GameManager>.Instance.NowTime.Second;

            if (23 < iHours)
            {
                return string.Format("{0}{1}", ((iHours + 1) / 24), Language.Get("Day", "Ui"));
            }

            if (23 >= iHours && 0 < iHours)
            {                
                return string.Format("{0}{1}",(iHours + 1), Language.Get("Hour", "Ui"));
            }

            // At 23:00 iMinutes is 59, which skips this branch and falls through to the fixed
            // 1-minute text below.
            if (0 >= iHours && 59 > iMinutes)
            {                
                return string.Format("{0}{1}", iMinutes, Language.Get("Minute", "Ui"));
            }

            return string.Format("{0}{1}", 1, Language.Get("Minute", "Ui"));
        }
    }

    public int GetRemainHour()
    {
        TimeSpan ts = CompleteDateTime - Singleton<GameManager>.Instance.NowTime;
        // TimeSpan.Hours is only the hours component, so whole days are dropped: 1 day 5 hours
        // left gives 5.
        return ts.Hours;
    }

    public bool IsComplete()
    {
        TimeSpan ts = CompleteDateTime - Singleton<GameManager>.Instance.NowTime;
        // Complete once the end time is now or in the past.
        if (0.0f >= ts.TotalSeconds)
        {
            return true;
        }
        return false;
    }
}
