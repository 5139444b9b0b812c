/*
 * Shows the attendance reward board in one of three modes taken from GameManager.EventState: the
 * 28-day Daily event, or the 7-day New or ComeBack event. OnInit positions labels and picks the
 * background for the mode, then starts CreateReward with the matching reward list from Config.
 * CreateReward places one DailyBonus prefab per reward in rows of seven. It uses DailyEventCnt as
 * the index of today's slot, so earlier slots are greyed and the CheckEvent marker moves onto
 * today's slot. OnInit also reports the player's holdings through SetTapjoy, and BtnOk exits the
 * popup and creates the tutorial when the menu tutorial stage is active.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 데일리 보상팝업을 처리하는 스크립트
/// </summary>
public class PopupDailyEventScript : AddPopupBaseScript
{
    /// <summary>
    /// 팝업 최대치
    /// </summary>
    private const int m_iNewMaxCount = 7;
    /// <summary>
    /// Number of days on the Daily board and the upper clamp for DailyEventCnt. m_iNewMaxCount also
    /// serves as the row width, so a 28-entry list fills 4 rows of 7.
    /// </summary>
    private const int m_iDailyMaxCount = 28;

    /// <summary>
    /// 팝업에 할당될 프리팹
    /// </summary>
    private GameObject DailyEvent;

    /// <summary>
    /// 이벤트 종류에 따른 백그라운드
    /// </summary>
    public Sprite BackBase;
    /// <summary>
    /// BackBase is used for the Daily mode and BackNew for both 7-day modes.
    /// </summary>
    public Sprite BackNew;

    /// <summary>
    /// 일차
    /// </summary>
    private int m_iDuration;
    /// <summary>
    /// m_iDay is the number of days left including today, set by CreateReward as the day count
    /// minus the clamped DailyEventCnt. m_iGHour holds the whole hours left in the current day.
    /// </summary>
    private int m_iDay;
    private int m_iGHour;

    public override void OnAwake()
    {
        // 프리팹을 프레임 시작전 값 할당
        DailyEvent = (GameObject)Resources.Load("MainUi/DailyBonus");
    }

    /// <summary>
    /// 팝업 초기화
    /// </summary>
    public override void OnInit()
    {
                
        GameObject BtnOK = transform.FindChild("BtnOk").gameObject;

        GameObject txtTitle = transform.FindChild("txtTitle").gameObject;
        GameObject txtDuration = transform.FindChild("txtDuration").gameObject;
        GameObject txtGuide = transform.FindChild("txtGuide").gameObject;
        GameObject txtUnderGuide = transform.FindChild("txtUnderGuide").gameObject;

        GameObject Go = transform.FindChild("BtnOk").gameObject;
        GameObject Base = transform.FindChild("Back").gameObject;

        // Routes BtnOk clicks to the Press handler on this script.
        ConstData.SetBtn(this.gameObject, "BtnOk", "Press", this);

        UILabel Title = txtTitle.GetComponent<UILabel>();
        UILabel Guide = txtGuide.GetComponent<UILabel>();
        UILabel UnderGuide = txtUnderGuide.GetComponent<UILabel>();
        
        Go.transform.FindChild("Label").GetComponent<UILabel>().text 
            = Language.Get("BtnOkLabel", "Ui_Btn");

        // The Daily texts are written first and are replaced below for the New and ComeBack modes.
        Title.text = Language.Get("Daily28AttendanceEventTitle", "Ui");
        Guide.text = Language.Get("Daily28Attendance", "Ui");
        UnderGuide.text = Language.Get("Daily28EventInfo", "Ui");
        
        txtDuration.GetComponent<UILabel>().text
            = string.Format(Language.Get("Daily28EventInfo", "Ui"), m_iDuration - 1);

        // Daily mode places its elements higher and starts its grid at y 125 to leave room for
        // four rows. The 7-day modes sit lower, with the grid starting at y -20.
        if (Singleton<GameManager>.Instance.EventState == DailyEventState.Daily)
        {
            txtTitle.transform.localPosition = new Vector3(-218.6f, 258.86f, 0f);
            txtDuration.transform.localPosition = new Vector3(253.4f, 250, 0f);
            txtGuide.transform.localPosition = new Vector3(0f, 198f, 0f);
            txtUnderGuide.transform.localPosition = new Vector3(0f, -226f, 0f);
            Go.transform.localPosition = new Vector3(0f, -326.4f, 0f);
            Base.GetComponent<UI2DSprite>().sprite2D = BackBase;
            // StartCoroutine runs CreateReward up to its first yield straight away, and that yield
            // is at the end, so the whole board and its time label exist before OnInit continues.
            StartCoroutine(CreateReward(Config.ListRewardDailyNormal));
            // Days remaining on the Daily board, e.g. a count of 10 gives 28 - 10 = 18.
            m_iDuration = m_iDailyMaxCount - Singleton<GameManager>.Instance.DailyEventCnt;
        }
        else
        {
            txtTitle.transform.localPosition = new Vector3(-218.6f, 120f, 0f);
            txtDuration.transform.localPosition = new Vector3(253.4f, 110f, 0f);
            txtGuide.transform.localPosition = new Vector3(0f, 50f, 0f);
            txtUnderGuide.transform.localPosition = new Vector3(0f, -110f, 0f);
            Go.transform.localPosition = new Vector3(0f, -200f, 0f);
            Base.GetComponent<UI2DSprite>().sprite2D = BackNew;

            // A state that is neither New nor ComeBack gets the 7-day layout but keeps the Daily
            // texts and builds no reward slots.
            if (DailyEventState.New == Singleton<GameManager>.Instance.EventState) 
            {
                Title.text = Language.Get("New7AttendanceEventTitle", "Ui");
                Guide.text = Language.Get("Day7Attendance", "Ui");
                UnderGuide.text = Language.Get("New7Attendance", "Ui");

                StartCoroutine(CreateReward(Config.ListRewardDailyNew));
            }
            else if (DailyEventState.ComeBack == Singleton<GameManager>.Instance.EventState) 
            {
                Title.text = Language.Get("Retun7AttendanceEventTitle", "Ui");
                Guide.text = Language.Get("Day7Attendance", "Ui");
                UnderGuide.text = Language.Get("Retun7Attendance", "Ui");

                StartCoroutine(CreateReward(Config.ListRewardDailyReturn));
            }

            // Days remaining in a 7-day event, e.g. a count of 2 gives 5.
            m_iDuration = m_iNewMaxCount - Singleton<GameManager>.Instance.DailyEventCnt;
            // CreateReward has already run at this point, so clearing txtDuration removes the
            // remaining-time text it wrote for the 7-day modes.
            txtDuration.GetComponent<UILabel>().text = "";
        }

        // Resizes the background widget to the sprite just assigned to it.
        Base.GetComponent<UI2DSprite>().MakePixelPerfect();
        Singleton<SoundManager>.Instance.Play(SFXINDEX.DailyBonus, false);

        SetTapjoy();
    }

    /// <summary>
    /// Clamps DailyEventCnt, derives m_iDay, and lays out arrList in a grid of m_iNewMaxCount
    /// columns. Each cell is fWidth apart horizontally and fHeight apart vertically, starting at
    /// (fStartX, fStartY). The remaining-time label is written last.
    /// </summary>
    IEnumerator CreateReward(List<DailyRewardData> arrList)
    {
        GameObject txtDuration = transform.FindChild("txtDuration").gameObject;
        GameObject Base = transform.FindChild("Base").gameObject;
        GameObject ControlEvent = Base.transform.FindChild("ControlEvent").gameObject;
        GameObject CheckEvent = Base.transform.FindChild("CheckEvent").gameObject;
        UILabel uDuration = txtDuration.GetComponent<UILabel>();

        int iEventCnt = Singleton<GameManager>.Instance.DailyEventCnt;
        float fStartX = -365f;
        float fStartY = 125f;
        float fWidth = 110f;
        float fHeight = 95f;

        // The count is clamped to 0..27 first, e.g. 30 becomes 27, so today's marker can still
        // land on a slot.
        if (0 > iEventCnt) 
        { 
            iEventCnt = 0; 
        }

        if (m_iDailyMaxCount <= iEventCnt) 
        {
            iEventCnt = m_iDailyMaxCount - 1; 
        }
        
        // Daily: m_iDay is 28 minus the count, so a count of 27 leaves 1.
        if (DailyEventState.Daily == Singleton<GameManager>.Instance.EventState)
        {
            m_iDay = m_iDailyMaxCount - iEventCnt;
        }
        else
        {
            // 7-day modes start lower and clamp the count again to 0..6, e.g. 9 becomes 6 and
            // m_iDay becomes 1.
            fStartY = -20;

            if (0 > iEventCnt) 
            { 
                iEventCnt = 0; 
            }

            if (m_iNewMaxCount <= iEventCnt) 
            {
                iEventCnt = m_iNewMaxCount - 1; 
            }

            m_iDay = m_iNewMaxCount - iEventCnt;
        }

        for (int i = 0; arrList.Count > i; ++i)
        {
            DailyRewardData rData = arrList[i];

            // Slot i goes to column i % 7 and row i / 7. For example, i = 9 is column 2, row 1, at
            // x = -365 + 220 = -145 and y = fStartY - 95.
            int iWidth = i % m_iNewMaxCount;
            int iHeight = i / m_iNewMaxCount;

            GameObject Event = GameObject.Instantiate(DailyEvent) as GameObject;

            Event.transform.FindChild("txtDay").
                  GetComponent<UILabel>().text
                = "";
            // Parented before localPosition is set, so the position is relative to ControlEvent.
            Event.transform.parent = ControlEvent.transform;
            Event.transform.localPosition = new Vector3(fStartX + (iWidth * fWidth), fStartY - (iHeight * fHeight), 0.0f);
            Event.transform.localScale = Vector3.one;
            
            // A reward type not matched by any branch below falls back to the Gold sprite.
            if (DailyReward.cash == rData.eReward)
            {
                Event.transform.FindChild("Gift").
                      GetComponent<UISprite>().spriteName
                    = "Diamond";
            }
            else if (DailyReward.energy == rData.eReward)
            {
                Event.transform.FindChild("Gift").
                      GetComponent<UISprite>().spriteName
                    = "Thunder";
            }
            else if (DailyReward.free_monster23 == rData.eReward)
            {
                Event.transform.FindChild("Gift").
                      GetComponent<UISprite>().spriteName
                    = "PullMonster";
            }
            else if (DailyReward.free_monster34 == rData.eReward)
            {
                Event.transform.FindChild("Gift").
                      GetComponent<UISprite>().spriteName
                    = "PullMonster_Premium";
            }
            else if (DailyReward.free_dna23 == rData.eReward)
            {
                Event.transform.FindChild("Gift").
                      GetComponent<UISprite>().spriteName
                    = "PullDna2_3";
            }
            else if (DailyReward.free_dna34 == rData.eReward)
            {
                Event.transform.FindChild("Gift").
                      GetComponent<UISprite>().spriteName
                    = "PullDna3_4";
            }
            else if (DailyReward.heart == rData.eReward)
            {
                Event.transform.FindChild("Gift").
                      GetComponent<UISprite>().spriteName
                    = "Heart";
            }
            else
            {
                Event.transform.FindChild("Gift").
                      GetComponent<UISprite>().spriteName
                    = "Gold";
            }
            
            Event.transform.FindChild("txtGiftCount").
                  GetComponent<UILabel>().text
                = rData.Cnt.ToString();

            // Slots before today are greyed and their Back child is turned on.
            if (iEventCnt > i)
            {
                Event.transform.FindChild("Gift").GetComponent<UISprite>().
                      color = Color.gray;
                Event.transform.FindChild("txtGiftCount").GetComponent<UILabel>().
                      color = Color.gray;
                Event.transform.FindChild("txtDay").GetComponent<UILabel>().
                      color = Color.gray;
                Event.transform.FindChild("Back").gameObject.SetActive(true);
            }

            // The last column of each row gets an extra 35 on x, and its count label is moved to
            // (80, -30).
            if (6 == iWidth)
            {
                Event.transform.localPosition = new Vector3(fStartX + (iWidth * fWidth) + 35, fStartY - (iHeight * fHeight), 0.0f);
                Event.transform.FindChild("txtGiftCount").transform.localPosition = new Vector3(80, -30, 0.0f);
            }

            // Today's slot receives the CheckEvent marker 5 units lower, playing Get. On the last
            // column it takes the same 35 shift and plays Get2 instead.
            if (iEventCnt == i)
            {
                CheckEvent.transform.localPosition = new Vector3(fStartX + (iWidth * fWidth), fStartY - (iHeight * fHeight) - 5, 0.0f);
                CheckEvent.GetComponent<SkeletonAnimation>().AnimationName = "Get";

                if (m_iNewMaxCount - 1 == iEventCnt % m_iNewMaxCount)
                {
                    CheckEvent.transform.localPosition = new Vector3(fStartX + (iWidth * fWidth) + 35, fStartY - (iHeight * fHeight) - 5, 0.0f);
                    CheckEvent.GetComponent<SkeletonAnimation>().AnimationName = "Get2";
                }
            }
        }

        // Whole hours left today, e.g. at 15:40 this is 23 - 15 = 8; minutes are not counted.
        m_iGHour = 23 - Singleton<GameManager>.Instance.NowTime.Hour;

        // Shows the full days after today and the hours left today, e.g. m_iDay 18 with 8 hours
        // fills the text with 17 and 8.
        uDuration.text = string.Format(Language.Get("MessageRemainTime", "Ui"), m_iDay - 1, m_iGHour);

        yield return null;
    }

    /// <summary>
    /// 버튼 터치 시
    /// </summary>
    /// <param name="oBtn"></param>
    public override void OnPress(GameObject oBtn)
    {
        Singleton<SoundManager>.Instance.PlayBtn(SFXINDEX.BUTTONSELECT);

        // Exit is called before the tutorial is created; OnExit below destroys the object.
        if ("BtnOk" == oBtn.name) // 이벤트 받기
        {
            Exit();

            if ( Singleton<GameManager>.Instance.IsMenuTutorialStage )
            {
                m_sManager.CreateTutorial();
            }
        }
    }
    
    /// <summary>
    /// 팝업창 종료
    /// </summary>
    public override void OnExit()
    {
        Destroy(this.gameObject);
    }

    /// <summary>
    /// 팝업창
    /// </summary>
    private void Update()
    {
    }

    /// <summary>
    /// Reports the player's holdings through DataManager. Each category is sent only when its value
    /// is above zero, except the user level, which is sent unconditionally. Stage, Pvp and the Have
    /// events send 1 as a presence flag, while DpHave, GoldHave and the Count events send the
    /// actual amount.
    /// </summary>
    private void SetTapjoy()
    {
        if (m_sUserInfo.DP > 0)
        {
            Singleton<DataManager>.Instance.TapjoyEvent(TapjoyCategory.Dp, TapjoyEvent.DpHave, m_sUserInfo.DP);
        }

        if (m_sUserInfo.Gold > 0)
        {
            Singleton<DataManager>.Instance.TapjoyEvent(TapjoyCategory.Gold, TapjoyEvent.GoldHave, m_sUserInfo.Gold);
        }

        Singleton<DataManager>.Instance.TapjoyEvent(TapjoyCategory.UserLv, TapjoyEvent.UserLv, m_sUserInfo.LEVEL);

        if (m_sGameData.ViewStage > 0)
        {
            Singleton<DataManager>.Instance.TapjoyEvent(TapjoyCategory.Stage, TapjoyEvent.StageUse, 1);
        }

        if (m_sUserInfo.PvpTotal > 0)
        {
            Singleton<DataManager>.Instance.TapjoyEvent(TapjoyCategory.Pvp, TapjoyEvent.PvpUse, 1);
        }
        
        if (Singleton<GameManager>.Instance.GetDnaGroup(DNAGROUP.ALL).Count > 0)
        {
            Singleton<DataManager>.Instance.TapjoyEvent(TapjoyCategory.Dna, TapjoyEvent.DnaHave, Singleton<GameManager>.
                                Instance.GetDnaGroup(DNAGROUP.ALL).Count);
        }

        if (Singleton<GameManager>.Instance.GetMonsterGroup(MONSTERGROUP.ALL).Count > 0)
        {
            Singleton<DataManager>.Instance.TapjoyEvent(TapjoyCategory.Monster, TapjoyEvent.MonsterHave, Singleton<GameManager>.
                                Instance.GetMonsterGroup(MONSTERGROUP.ALL).Count);
        }

        if (m_sUserInfo.Life > 0)
        {
            Singleton<DataManager>.Instance.TapjoyEvent(TapjoyCategory.Thunder, TapjoyEvent.ThunderHave, 1);
            Singleton<DataManager>.Instance.TapjoyEvent(TapjoyCategory.Thunder, TapjoyEvent.ThunderHaveCount, m_sUserInfo.Life);
        }

        if (m_sUserInfo.Usb > 0)
        {
            Singleton<DataManager>.Instance.TapjoyEvent(TapjoyCategory.Usb, TapjoyEvent.UsbHave, 1);
            Singleton<DataManager>.Instance.TapjoyEvent(TapjoyCategory.Usb, TapjoyEvent.UsbHaveCount, m_sUserInfo.Usb);
        }

        if (m_sUserInfo.HEART > 0)
        {
            Singleton<DataManager>.Instance.TapjoyEvent(TapjoyCategory.Heart, TapjoyEvent.HeartHave, 1);
            Singleton<DataManager>.Instance.TapjoyEvent(TapjoyCategory.Heart, TapjoyEvent.HeartHaveCount, m_sUserInfo.HEART);
        }

        HelperData HData = Singleton<GameManager>.Instance.ManagerHelper;

        if (HData.CntFriend() > 0)
        {
            Singleton<DataManager>.Instance.TapjoyEvent(TapjoyCategory.Friend, TapjoyEvent.FriendHave, 1);
            Singleton<DataManager>.Instance.TapjoyEvent(TapjoyCategory.Friend, TapjoyEvent.FriendHaveCount, HData.CntFriend());
        }

        if (m_sUserInfo.ListHaveAssist.Count > 0)
        {
            Singleton<DataManager>.Instance.TapjoyEvent(TapjoyCategory.Costume, TapjoyEvent.CostumeHave, 1);
            Singleton<DataManager>.Instance.TapjoyEvent(TapjoyCategory.Costume, TapjoyEvent.CostumeHaveCount, m_sUserInfo.ListHaveAssist.Count);
        }
    }
}
