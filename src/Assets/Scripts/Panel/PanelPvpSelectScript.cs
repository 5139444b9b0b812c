/*
 * Drives a PvP opponent-selection panel. OnInit sets up the manager's fades and home button, the
 * player's title block, the bottom tab buttons, the labels and three opponent slots taken from
 * MenuData.ListPvpList, then starts two coroutines that tick once per second. PvpResetTime counts
 * down to the PvP reset date while the menu state is PvpSelect. ViewPvpTime shows the Usb regen
 * countdown and count while GameManager.IsPvp holds, and through ViewStringPvpTime it also grants
 * Usb and advances PvpRegenStart. OnPress dispatches on the pressed object's name to change state,
 * open a popup or request a new list, and Escape in Update repeats the home-button routing.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PanelPvpSelectScript : PanelBaseScript
{
    /// <summary>
    /// 최대 리스트 개수
    /// </summary>
    private const int MaxList = 3;

    /// <summary>
    /// Shows the regen countdown, "MAX" or an empty string, rewritten each second by ViewPvpTime.
    /// </summary>
    private UILabel m_tPvpTime;
    private UILabel m_tPvpRemainTime;
    /// <summary>
    /// Starts as the raw Usb count and becomes "count/max" once ViewPvpTime runs its first pass.
    /// </summary>
    private UILabel m_tUsbCnt;
    private string[] LevelName = new string[3];

    /// <summary>
    /// The labels must be assigned before the coroutines start, because ViewPvpTime writes
    /// m_tPvpTime and m_tUsbCnt on every tick.
    /// </summary>
    public override void OnInit()
    {
        gameObject.SetActive(true);

        m_sManager.SideFadeOut();
        m_sManager.TotalFade(true);
        m_sManager.SetBtnHome(false);
        m_sManager.BtFade(true);
        m_sManager.SetBtnHomeEvent("Press", this);

        // 왼쪽 유저정보 셋팅
        SetTitle();

        SetRtBtn();


        // control 오브젝트 찾아서 저장.
        var oUpAnchor = transform.FindChild("UpAnchor").gameObject;
        var oBottomAnchor = transform.FindChild("BottomAnchor").gameObject;
		var oBtnRefresh = oBottomAnchor.transform.FindChild("BtnRefresh").gameObject;
		var oBtnUsb = oUpAnchor.transform.FindChild("BtnUsb").gameObject;

		ConstData.SetBtn(oBtnRefresh, "BtnRefresh", "Press", this);
		ConstData.SetBtn(oUpAnchor, "BtnUsb", "Press", this);

        var ctrl = transform.FindChild("Control").gameObject;

        var tUpPvpTitle = oUpAnchor.transform.FindChild("UpBack").transform.FindChild("txtUpPvpTitle").GetComponent<UILabel>();
        var tUnderBack = oBottomAnchor.transform.FindChild("UnderBack").transform.FindChild("txtContent").GetComponent<UILabel>();
        m_tPvpRemainTime = oUpAnchor.transform.FindChild("txtRemainTime").GetComponent<UILabel>();
        m_tPvpTime = oBtnUsb.transform.FindChild("txtUsbTime").GetComponent<UILabel>();
        m_tUsbCnt = oBtnUsb.transform.FindChild("txtUsbCount").GetComponent<UILabel>();
		var tBtnRefreshLabel = oBtnRefresh.transform.FindChild("Label").GetComponent<UILabel>();

        m_tPvpTime.text = string.Empty;
        m_tUsbCnt.text = m_sUserInfo.Usb.ToString();

        tUpPvpTitle.text = Language.Get("PVP", "Ui");
        tUnderBack.text = Language.Get("PvpSelectContent", "Ui");
		tBtnRefreshLabel.text = Language.Get("BtnRefreshLabel", "Ui_Btn");

		// 리스트 셋팅
		ViewList();

		// ViewPvpTime waits one frame before its loop, and then loops only while IsPvp holds.
		StartCoroutine(ViewPvpTime());
        StartCoroutine(this.PvpResetTime());

		//튜토리얼 생성
		CreateTutorial();
	}

    #region - Public -

    /// <summary>
    /// Opens the tutorial only when GameManager allows the PvP list tutorial, and keeps it in
    /// MenuData.TutorialPopup so it can be reached later.
    /// </summary>
    private void CreateTutorial()
    {

		//튜토리얼 창 생성
		if(Singleton<GameManager>.Instance.CanPvpListTutorial )
		{
			var oPopupTutorial = m_sManager.CommonCreatePopup("MainUi/AddPopUp/PopupTutorial");
			oPopupTutorial.AddComponent<TutorialPvpListScript>();
			// The manager is handed over by message after the script is added, and before
			// SetInitState runs.
			oPopupTutorial.SendMessage("SetManager", m_sManager.gameObject);
			
			var tPopupTutorial = oPopupTutorial.GetComponent<TutorialBaseScript>();
			tPopupTutorial.SetInitState();
			MenuData.TutorialPopup = tPopupTutorial;
		}
	}

	/// <summary>
	/// Fills the existing child objects PvpSlot0 to PvpSlot2 and creates no new ones. If the list
	/// holds fewer than MaxList entries, no slot is filled.
	/// </summary>
	private void ViewList()
	{
		var ctrl = transform.FindChild("Control").gameObject;

		int Start = -320;
		int Move = 320;
		//캔버스 가운데에서 첫번째 리스트의 0,0위치 입니다.
		//캔버스 끝이 640이니 반을 나누어 -320으로 시작합니다. 
		//리스트 사이에 간격은 320입니다.

		if ( MaxList <= MenuData.ListPvpList.Count )
		{
			for (int i = 0; i < MaxList;i++ )
			{
				if (MaxList > i)
				{
					var userInfo = MenuData.ListPvpList[i];

					var oPvpSlot = ctrl.transform.FindChild(string.Format("PvpSlot{0}", i)).gameObject;

					oPvpSlot.transform.parent = ctrl.transform;
					// Positions are Start + i*Move, so the three slots sit at x = -320, 0 and 320.
					oPvpSlot.transform.localPosition = new Vector3(Start + i*Move, 0f, 0f);
					oPvpSlot.transform.localScale = Vector3.one;

					// The slot object is passed to the click delegate so OnPress can read the
					// slot's index from its name.
					oPvpSlot.GetComponent<UIEventTrigger>().onClick = ConstData.CreateDelegate(this, "Press", oPvpSlot);

					oPvpSlot.GetComponent<PvpSlotScript>().SetData(userInfo);
				}
			}
		}

	}

	#endregion

	#region - UpAnchor -



    /// <summary>
    /// 정보 갱신 코루틴
    /// </summary>
    /// <returns></returns>
    private IEnumerator PvpResetTime()
    {
        var oUpAnchor = transform.FindChild("UpAnchor").gameObject;
        var uUpPvpRemainTime = oUpAnchor.transform.FindChild("txtRemainTime").GetComponent<UILabel>();

        // The loop ends once the menu leaves the PvpSelect state, which stops the countdown.
        while (MenuData.IsState(STATE.PvpSelect))
        {
            var sResetTime = (Singleton<DataManager>.Instance.PvpResetDate - Singleton<GameManager>.Instance.NowTime);

            // Each part comes from the total seconds, using % on a double. For example, 93784 s
            // gives 1 day, 2 hours, 3 minutes and 4 seconds.
            int iDay = (int)(sResetTime.TotalSeconds / 60 / 60 / 24 );
            int iHour = (int)(sResetTime.TotalSeconds / 60 / 60 % 24);
            int iMinute = (int)(sResetTime.TotalSeconds / 60 % 60);
            int iSecond = (int)(sResetTime.TotalSeconds % 60);
			
			// When at least one day remains, only days and hours are shown. Otherwise the time is
			// shown as hh:mm:ss.
			if( iDay > 0 )
			{
				uUpPvpRemainTime.text = string.Format("{0}{1} {2}{3} {4}", iDay, Language.Get("Day", "Ui"), iHour, Language.Get("Hour","Ui"), Language.Get("Remain","Ui") );
			}
			else
			{
            	uUpPvpRemainTime.text = string.Format("{0:00}:{1:00}:{2:00} {3}", iHour, iMinute, iSecond, Language.Get("Remain","Ui"));
			}
			
            yield return new WaitForSeconds(1);
        }
    }

	#endregion

	#region - Left -

    /// <summary>
    /// 타이틀
    /// </summary>
    private void SetTitle()
    {
        var oPvpTitleBack = transform.FindChild("PvpTitleBack").gameObject;
        var tNickName = oPvpTitleBack.transform.FindChild("txtNickName").GetComponent<UILabel>();
        var tStraitWin = oPvpTitleBack.transform.FindChild("txtStreatWin").GetComponent<UILabel>();
        var tBattleScore = oPvpTitleBack.transform.FindChild("txtPvpBattleScore").GetComponent<UILabel>();
        var tPvpScore = oPvpTitleBack.transform.FindChild("txtPvpScore").GetComponent<UILabel>();
		var sPvpMedal = oPvpTitleBack.transform.FindChild("txtPvpBattleScore").transform.FindChild("MedalIcon").GetComponent<UISprite>();

        tNickName.text = m_sUserInfo.NAME;
        tPvpScore.text = m_sUserInfo.PvpRating.ToString();
        // The streak label is shown only for a positive streak and is filled into the localized
        // format string.
        if (0 < m_sUserInfo.PvpStraight)
        {
            tStraitWin.text = string.Format( Language.Get("PvpWinCount","Ui"), m_sUserInfo.PvpStraight );
        }
        else
        {
            tStraitWin.text = string.Empty;
        }
        tBattleScore.text = string.Format("{0}W {1}L", m_sUserInfo.PvpWin, m_sUserInfo.PvpLose);
		
		var iMedal = 0;
		// The medal digit is the hundreds digit of the rating, so 1750 gives PvpMedal7. Any rating
		// above 2000 uses PvpMedal10.
		iMedal = m_sUserInfo.PvpRating/100%10;
		if( 2000 < m_sUserInfo.PvpRating )
		{
			iMedal = 10;
		}
		sPvpMedal.spriteName = "PvpMedal" + iMedal;
    }

	#endregion



	#region - Bottom -

	private void SetRtBtn()
	{
		// 하단 안쪽 
		var oBottomAnchor = transform.FindChild("BottomAnchor").gameObject;
        var oBtnPvpList = oBottomAnchor.transform.FindChild("BtnPvpList").gameObject;
        var oBtnWeeklyReward = oBottomAnchor.transform.FindChild("BtnWeeklyReward").gameObject;

		ConstData.SetBtn(oBottomAnchor, "BtnPvpList", "Press", this);
		ConstData.SetBtn(oBottomAnchor, "BtnWeeklyReward", "Press", this);
		// The list button is drawn On and the weekly button Off, marking this panel as the list
		// tab.
		oBtnPvpList.GetComponent<UISprite>().spriteName = "BtnPvpListOn";
        oBtnWeeklyReward.GetComponent<UISprite>().spriteName = "BtnWeeklyRewardOff";

		//버튼 lable 번역
		var tBtnPvpList = oBtnPvpList.transform.FindChild("Label").GetComponent<UILabel>();
		var tBtnWeeklyReward = oBtnWeeklyReward.transform.FindChild("Label").GetComponent<UILabel>();

		tBtnPvpList.text = Language.Get("BtnArenaLabel","Ui_Btn");
		tBtnWeeklyReward.text = Language.Get("BtnWeeklyLabel","Ui_Btn");
	}

    /// <summary>
    /// pvp 시간 갱신
    /// </summary>
    /// <returns></returns>
    private IEnumerator ViewPvpTime()
    {
		yield return null;

        while (Singleton<GameManager>.Instance.IsPvp)
        {
            m_tPvpTime.text = ViewStringPvpTime();
            // At or above the Usb cap, "MAX" replaces the countdown text.
            if (Singleton<DataManager>.Instance.Config.PvpMaxRage <= m_sUserInfo.Usb)
            {
                m_tPvpTime.text = "MAX";
            }

            // Counts above 99 are shown as "+99" to keep the label short.
            if (99 < m_sUserInfo.Usb)
            {
                m_tUsbCnt.text = string.Format("+99/{0}", MenuData.Config.PvpMaxRage);
            }
            else
            {
                m_tUsbCnt.text = string.Format("{0}/{1}", m_sUserInfo.Usb, MenuData.Config.PvpMaxRage);
            }

            yield return new WaitForSeconds( 1.0f );
        }
    }

    /// <summary>
    /// pvp 시간 스트링 반환
    /// </summary>
    /// <returns></returns>
    public string ViewStringPvpTime()
    {
        // PvpRegenStart holds seconds since 1970-01-01. A value of zero or less means no regen is
        // pending, so nothing is shown.
        if (0 >= Singleton<GameManager>.Instance.PvpRegenStart)
        {
            return string.Empty;
        }

        DateTime dClock = (new DateTime(1970, 1, 1, 0, 0, 0)).AddSeconds(Singleton<GameManager>.Instance.PvpRegenStart);
        // NowTime is converted to UTC so that it compares against the epoch-based regen time.
        DateTime dTime = Singleton<GameManager>.Instance.NowTime.ToUniversalTime();


        // When regen is due, the code either stops regen by zeroing PvpRegenStart at the cap, or
        // grants one Usb and moves the next regen 3600 s later. Only one Usb is granted per call.
        if (dTime >= dClock)
        {
            if (Singleton<DataManager>.Instance.Config.PvpMaxRage <= m_sUserInfo.Usb)
            {
                Singleton<GameManager>.Instance.PvpRegenStart = 0;
            }
            else
            {
                m_sUserInfo.Usb += 1;
                Singleton<GameManager>.Instance.PvpRegenStart += (1*60*60);
            }
        }

        // dClock still holds the regen time from before any increment, so a tick that just granted
        // Usb gets a negative span.
        TimeSpan span = dClock - dTime;



        // Only the minutes and seconds parts of the span are shown. For example, 125 s gives
        // "02:05".
        string strTime = string.Format("{0:00}:{1:00}", span.Minutes, span.Seconds );
        if (Singleton<DataManager>.Instance.Config.PvpMaxRage <= m_sUserInfo.Usb)
        {
            strTime = "MAX";
        }

        // A negative span blanks the text, and this overrides "MAX" as well.
        if (0 > span.TotalSeconds)
        {
            strTime = string.Empty;
        }

        return strTime;
    }
	#endregion

	/// <summary>
    /// 버튼 터치
    /// </summary>
    /// <param name="oBtn"></param>
    public override void OnPress(GameObject oBtn)
    {
		// The button sound plays for every press, whatever the button.
		Singleton<SoundManager>.Instance.PlayBtn(SFXINDEX.BUTTONSELECT);

		// The home button goes to the monster team screen during PvP and to the main screen
		// otherwise.
		if ("BtnMain" == oBtn.name)
        {
            if (Singleton<GameManager>.Instance.IsPvp)
            {
                // 화면 
                m_sManager.SetState(STATE.MonsterTeam);

            }
            else
            {
                // 화면 
                m_sManager.SetState(STATE.Main);
            }
        }

        // 아레나 슬롯 
		if (oBtn.name.Contains("PvpSlot"))
        {
            // The slot index is the name suffix, so "PvpSlot2" stores 2 in PvpDif. int.Parse
            // throws if the suffix is not numeric.
            var iIndex = int.Parse(oBtn.name.Replace("PvpSlot", string.Empty));
            var bUser = oBtn.GetComponent<PvpSlotScript>().GetPvpSlot;
            MenuData.PvpUserId = bUser.iId;
            MenuData.PvpDif = iIndex;

            // 상대 팝업 출력
            m_sManager.SetPopupState(PopupState.UseUsb);

        }
        // 리스트 갱신
        else if ("BtnRefresh" == oBtn.name)
        {
			// A refresh is offered only when Gold is at least PvpEnterGold. Otherwise a
			// lack-of-gold message is shown.
			if(MenuData.Config.PvpEnterGold > m_sUserInfo.Gold)
			{
				m_sManager.CreatePopupMessage( gameObject, Language.Get("LackGold","Ui") );
			}
			else
			{
            	// The confirmation popup receives PvpRefresh and OnTouch as its two callbacks.
            	m_sManager.CreatePopupException(gameObject, PvpRefresh, OnTouch, Language.Get("PVPRefresh", "Ui"));
			}
        }
        // USB충전 버튼
        else if ("BtnUsb" == oBtn.name)
        {
            // The shop category is set before the shop popup opens, so the shop starts on USB.
            MenuData.ShopCategory = ShopCategory.USB;
            m_sManager.SetPopupState(PopupState.Shop);
		}
		// 현재 주간 랭킹 버튼
		else if ("BtnWeeklyReward" == oBtn.name)
		{
			// The weekly reward tab switches to the rank screen.
			m_sManager.SetState(STATE.PvpRank);
		}
    }

    /// <summary>
    /// 골드 충전
    /// </summary>
    private void ChargeGold()
    {
        // The category must be set before the popup state changes so that the shop opens on Gold.
        MenuData.ShopCategory = ShopCategory.Gold;
        m_sManager.SetPopupState(PopupState.Shop);
    }

    private void PvpRefresh()
    {
        // Only the network state is set here, and ViewList is not called again from this method.
        m_sManager.NetData.SetNetState(NetState.PvpList);
    }

    void Start()
    {

    }

    void Update()
    {
        // Escape is polled every frame.
        InputBack();
    }

    /// <summary>
    /// 뒤로 가기 입력
    /// </summary>
    private void InputBack()
    {
        if (Input.GetKeyDown(KeyCode.Escape) == true)
        {
            // Back input is ignored during the menu tutorial stage and while m_bTouch is false.
            // Otherwise it routes the same way as BtnMain.
            if (false == Singleton<GameManager>.Instance.IsMenuTutorialStage)
            {
                if (m_bTouch == true)
                {
                    if (Singleton<GameManager>.Instance.IsPvp)
                    {
                        // 화면 
                        m_sManager.SetState(STATE.MonsterTeam);
                    }
                    else
                    {
                        // 화면 
                        m_sManager.SetState(STATE.Main);
                    }
                }
            }
        }
    }
}
