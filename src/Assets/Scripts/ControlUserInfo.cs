/*
 * Keeps the signed-in player's state: currencies, level, experience, stamina, PvP record, free
 * gacha counts, gifts and research lists. Numbers are stored as ObscuredInt and exposed as int
 * properties, and several setters turn negative input into 0. The access token, game id and tip
 * stage persist through PlayerPrefs, and the token is copied to WWWManager both on Init and on
 * every set. Stamina cap, regeneration and experience progress look up LevelData from DataManager
 * for the current LEVEL, and the notification helpers schedule local push messages through the
 * native plugin's notification service.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using VoxelBusters.NativePlugins;
using CodeStage.AntiCheat.ObscuredTypes;

public class ControlUserInfo
{
    //UserData
    private ObscuredInt m_iLife;          //스테이미너
    private ObscuredInt m_iLv;
    private ObscuredInt m_iGold;
    private ObscuredInt m_iDp;
    private ObscuredInt m_iHeart;
    private ObscuredInt m_iExp;           //경험치
    private ObscuredInt m_iUsb;           //thumb drive
    private ObscuredInt m_iFreeMonster;
    private ObscuredInt m_iFreeMonsterPremium;
    private ObscuredInt m_iFreeDna23;
    private ObscuredInt m_iFreeDna34;
    private ObscuredInt m_iPvpWin;
    private ObscuredInt m_iPvpLose;
    private ObscuredInt m_iPvpStraight;
    private ObscuredInt m_iPVPRating;
    /// <summary>
    /// Unix time in seconds at which the next stamina point is due; set to 0 when regeneration
    /// finds stamina already full.
    /// </summary>
    public long EnergyRegenStart;    // UTCTime

    public List<AssistType> ListHaveAssist = new List<AssistType>();
    public List<GiftInfo> ListGift = new List<GiftInfo>();

    //연구
    public List<ResearchInfo> ListFriendResearch = new List<ResearchInfo>();
    public List<ResearchInfo> ListJoinResearch = new List<ResearchInfo>();

    public ControlUserInfo()
    {
    }

    public string NAME { get; set; }
    public ResearchInfo InfoResearch { get; private set; }

    /// <summary>
    /// Resets name, stamina, currencies and PvP counters and creates an empty research record,
    /// while level, Usb and the free gacha counts keep their values. The last line copies the
    /// stored token so WWWManager requests carry it from startup.
    /// </summary>
    public void Init()
    {
        NAME = string.Empty;
        m_iLife = 0;
        m_iGold = 0;
        m_iDp = 0;
        m_iHeart = 0;
        m_iExp = 0;
        m_iPvpWin = 0;
        m_iPvpLose = 0;
        m_iPvpStraight = 0;
        m_iPVPRating = 0;
        InfoResearch = new ResearchInfo();
        Singleton<WWWManager>.Instance.AccessToken = AccessToken;
    }

    /// <summary>
    /// Stored in PlayerPrefs so it survives restarts; an unset key reads as an empty string.
    /// </summary>
    public string AccessToken
    {
        get { return PlayerPrefs.GetString("AccessToken", string.Empty); }
        set
        {
            PlayerPrefs.SetString("AccessToken", value);
            Singleton<WWWManager>.Instance.AccessToken = value;
        }
    }

    public string Gid
    {
        get { return PlayerPrefs.GetString("Gid", string.Empty); }
        set { PlayerPrefs.SetString("Gid", value); }
    }

    //레이팅
    public int PvpRating
    {
        get { return m_iPVPRating; }
        set { m_iPVPRating = value; }
    }

    //연승
    public int PvpStraight
    {
        get { return m_iPvpStraight; }
        set { m_iPvpStraight = value; }
    }

    //전체 판수
    public int PvpTotal
    {
        // Derived, not stored: wins plus losses.
        get { return m_iPvpLose + m_iPvpWin; }
    }

    //져
    public int PvpLose
    {
        get { return m_iPvpLose; }
        set { m_iPvpLose = value; }
    }

    //이김
    public int PvpWin
    {
        get { return m_iPvpWin; }
        set { m_iPvpWin = value; }
    }

    public int FreeDna34
    {
        get { return m_iFreeDna34; }
        set { m_iFreeDna34 = value; }
    }
    public int FreeDna23
    {
        get { return m_iFreeDna23; }
        set { m_iFreeDna23 = value; }
    }

    public int FreeMonsterPremium
    {
        get { return m_iFreeMonsterPremium; }
        set { m_iFreeMonsterPremium = value; }
    }

    public int FreeMonster
    {
        get { return m_iFreeMonster; }
        set { m_iFreeMonster = value; }
    }

    //thumb drive
    public int Usb
    {
        get { return m_iUsb; }
        set
        {
            // Negative amounts are stored as 0, so taking more than the balance leaves 0 instead
            // of a negative value. EXP, Gold, HEART and DP follow the same rule.
            if (0 > value)
            {
                value = 0;
            }

            m_iUsb = value;
        }
    }

    public int EXP
    {
        get { return m_iExp; }
        set
        {
            if (0 > value)
            {
                value = 0;
            }

            m_iExp = value;
        }
    }

    //골드
    public int Gold
    {
        get { return m_iGold; }
        set
        {
            if (0 > value)
            {
                value = 0;
            }

            m_iGold = value;
        }
    }

    //하트
    public int HEART
    {
        get { return m_iHeart; }
        set
        {
            if (0 > value)
            {
                value = 0;
            }

            m_iHeart = value;
        }
    }

    //DP
    public int DP
    {
        get { return m_iDp; }
        set
        {
            if (0 > value)
            {
                value = 0;
            }

            m_iDp = value;
        }
    }

    public int Life
    {
        get { return m_iLife; }
        set
        {
            // Assigns first and clamps afterwards, with the same result as the other setters: a
            // negative value becomes 0.
            m_iLife = value;

            if (0 > m_iLife)
            {
                m_iLife = 0;
            }
        }
    }

    //Max스테이미너
    public bool IsMaxLife
    {
        // Also true when stamina is above the cap.
        get
        {
            if (m_iLife >= MaxLife)
            {
                return true;
            }
            return false;
        }
    }

    public int ViewLife
    {
        get
        {
            // Both branches return the stored stamina, so a value above MaxLife is shown as it is.
            if (m_iLife >= MaxLife)
            {
                return m_iLife;
            }
            return m_iLife;
        }
    }

    public int MaxLife
    {
        // The cap is the Thunder value of the current level's LevelData, so it changes when LEVEL
        // changes.
        get
        {
            LevelData aLevel = Singleton<DataManager>.Instance.GetLevel(LEVEL);
            return aLevel.Thunder;
        }
    }

    //레벨
    public int LEVEL
    {
        get { return m_iLv; }
        set { m_iLv = value; }
    }

    //Tip dia
    public int TipDia { set; get; }

    public bool CanGetTipDia
    {
        get
        {
            return 16 > TipDia;
        }
    }

    public int TipDiaStage
    {
        // -1 when no tip stage has been stored yet.
        get { return PlayerPrefs.GetInt("TipDiaStage", -1); }
        set { PlayerPrefs.SetInt("TipDiaStage", value); }
    }

    /// <summary>
    /// Adds at most one stamina point per call. When the stored due time has passed, it adds one
    /// point and moves the due time 300 seconds later, or sets it to 0 if stamina is already full.
    /// It then schedules a push notification for when stamina will be full.
    /// </summary>
    public void RemainThunder()
    {
        LevelData aLevel = Singleton<DataManager>.Instance.GetLevel(LEVEL);
        // The missing points are counted before the increment below, so the notification delay
        // still includes the point added in this call.
        int iAdd = aLevel.Thunder - Life;

        // EnergyRegenStart is counted in seconds from the Unix epoch.
        DateTime regenStart = new DateTime(1970, 1, 1, 0, 0, 0).AddSeconds(EnergyRegenStart);
        DateTime now = Singleton<GameManager>.Instance.NowTime.ToUniversalTime();

        if (now >= regenStart)
        {
            if (IsMaxLife)
            {
                EnergyRegenStart = 0;
            }
            else
            {
                Life++;
                EnergyRegenStart += 300;
            }
        }

        // Five minutes per missing point: with Thunder 30 and Life 27, iAdd is 3 and the
        // notification fires after 3 × 300 = 900 seconds. Nothing is scheduled when stamina is at
        // or above the cap.
        float fRecharge = iAdd * 60f * 5f;
        if (0 < fRecharge)
        {
            SetNotif(fRecharge, Language.Get("PushStamina", "Ui"));
        }
    }

    /// <summary>
    /// Share of the current level's TotalExp already earned; 50 EXP of 200 gives 0.25.
    /// </summary>
    public float GetExpPercent()
    {
        LevelData aLevel = Singleton<DataManager>.Instance.GetLevel(LEVEL);
        D.log(LEVEL);
        D.log(EXP);
        float fPercent = (float)EXP / (float)aLevel.TotalExp;
        return fPercent;
    }

    /// <summary>
    /// Experience still needed to reach the current level's TotalExp; the overload below does the
    /// same for a given amount instead of EXP.
    /// </summary>
    public int GetExpRemanant()
    {
        LevelData aLevel = Singleton<DataManager>.Instance.GetLevel(LEVEL);
        return aLevel.TotalExp - EXP;
    }

    public int GetExpRemanant(int iExp)
    {
        LevelData aLevel = Singleton<DataManager>.Instance.GetLevel(LEVEL);
        return aLevel.TotalExp - iExp;
    }

    public void SetNotif(float fSecond, string strMessage)
    {
        // Drops the fractional part of the delay; the notification fires once and does not repeat.
        long lSec = (long)fSecond;
        ScheduleLocalNotification(CreateNotification(strMessage, lSec, eNotificationRepeatInterval.NONE));
    }

    /// <summary>
    /// Schedules a completion notice only for research holding 3 or 4 DNA, with the message chosen
    /// by that count; any other count schedules nothing.
    /// </summary>
    public void RemainResearch()
    {
        if (InfoResearch.ListDna.Count == 3)
        {
            SetNotif((float)InfoResearch.TotalRemainTime, Language.Get("Push3Star", "Ui"));
        }
        else if (InfoResearch.ListDna.Count == 4)
        {
            SetNotif((float)InfoResearch.TotalRemainTime, Language.Get("Push4Star", "Ui"));
        }
    }

    string ScheduleLocalNotification(CrossPlatformNotification _notification)
    {
        return NPBinding.NotificationService.ScheduleLocalNotification(_notification);
    }

    /// <summary>
    /// The fire date is relative to local DateTime.Now, and the iOS- and Android-specific fields
    /// are filled in here.
    /// </summary>
    public CrossPlatformNotification CreateNotification(string strMessage, long _fireAfterSec, eNotificationRepeatInterval _repeatInterval)
    {
        IDictionary _userInfo = new Dictionary<string, string>();
        _userInfo["data"] = "custom data";// Custom you own information

        CrossPlatformNotification.iOSSpecificProperties _iOSProperties = new CrossPlatformNotification.iOSSpecificProperties();
        _iOSProperties.HasAction = true;
        _iOSProperties.AlertAction = "alert action";

        CrossPlatformNotification.AndroidSpecificProperties _androidProperties = new CrossPlatformNotification.AndroidSpecificProperties();
        _androidProperties.ContentTitle = "Monster Builder";
        _androidProperties.TickerText = strMessage;
        _androidProperties.LargeIcon = "NotiPushIcon.png";

        return new CrossPlatformNotification()
        {
            AlertBody = strMessage,
            FireDate = System.DateTime.Now.AddSeconds(_fireAfterSec),
            RepeatInterval = _repeatInterval,
            SoundName = "Notification.mp3",
            UserInfo = _userInfo,
            iOSProperties = _iOSProperties,
            AndroidProperties = _androidProperties,
        };
    }

    /// <summary>
    /// Builds a new list on every read: friends' research that the player has not joined and that
    /// is not complete.
    /// </summary>
    public List<ResearchInfo> ListCanJoinResearch
    {
        get
        {
            List<ResearchInfo> listReseach = new List<ResearchInfo>();
            for (int i = 0; i < ListFriendResearch.Count; ++i)
            {
                if (false == IsContainJoinResearch(ListFriendResearch[i].ResearchId) &&
                    false == ListFriendResearch[i].IsComplete())
                {
                    listReseach.Add(ListFriendResearch[i]);
                }
            }
            return listReseach;
        }
    }
    /// <summary>
    /// Linear match on ResearchId against the joined research list.
    /// </summary>
    public bool IsContainJoinResearch(string strId)
    {
        for (int i = 0; i < ListJoinResearch.Count; ++i)
        {
            if (ListJoinResearch[i].ResearchId == strId)
            {
                return true;
            }
        }
        return false;
    }
}
