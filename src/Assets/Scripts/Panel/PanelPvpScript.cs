/*
 * Builds the PvP ready screen. OnInit marks the game as PvP, sets up the shared backdrop and bars
 * through m_sManager, and localizes the buttons. It then fills the player's team (deck 4) and the
 * opponent's team (GameManager.PvpUser) into the same layout of six normal slots and three hero
 * slots, and fills each side's record board. Both team passes first reset every slot to its empty
 * or off state, then turn on the slots that hold a monster. Start enters the battle at most once
 * per OnInit, while Back and Escape open a give-up popup that returns to the team screen.
 * Long-pressing any icon hides the panel and opens a picture book popup.
 */
using UnityEngine;
using System.Collections.Generic;

public class PanelPvpScript : PanelBaseScript
{
	/// <summary>
	/// Cleared in OnInit and set on the first Start press, so later Start taps on this panel never
	/// call StartGame again.
	/// </summary>
	private bool m_bEnterPvp;

    public override void OnInit()
    {
		m_bEnterPvp = false;
        // 패널 기본 세팅
        gameObject.SetActive(true);
        transform.localPosition = new Vector3(0f, 27f, 0f);
        transform.localScale = Vector3.one;

		// Shared GameManager flag; it is set before the team setup below reads the PvP opponent
		// data.
		Singleton<GameManager>.Instance.IsPvp = true;
		
		m_sManager.m_oCommonBg.SetActive(true);
		m_sManager.SideFadeOut();
		m_sManager.FadeUpBar(true);

		var oBottomAnchor = transform.FindChild("BottomAnchor").gameObject;
		var oBtnStart = oBottomAnchor.transform.FindChild("BtnStart").gameObject;
		var oBtnBack = oBottomAnchor.transform.FindChild("BtnBack").gameObject;
		var tStart = oBtnStart.transform.FindChild("Label").GetComponent<UILabel>();
		var tBack = oBtnBack.transform.FindChild("Label").GetComponent<UILabel>();
		var tText = oBottomAnchor.transform.FindChild("UnderBack").transform.FindChild("txtContent").GetComponent<UILabel>();

		tStart.text = Language.Get("PvpStart", "Ui");
		tBack.text = Language.Get("PvpGiveup", "Ui");
		// The localized strings hold a literal backslash-n pair, which Replace turns into a real
		// line break, so "A\\nB" shows as two lines.
		tText.text = Language.Get("PvpReadyContent", "Ui").Replace("\\n", "\n");

		// OnPress tells these buttons apart only by their GameObject names, so the hierarchy names
		// must match the strings compared there.
		ConstData.SetBtn(gameObject, "BtnBack", "Press", this);
		ConstData.SetBtn(gameObject, "BtnStart", "Press", this);

		// 내데이터 세팅 
        SetMyData();
		// 적데이터 세팅
		SetEnemyData();

		var skAnimation = transform.FindChild("PvpReady").GetComponent<SkeletonAnimation>();

		// Plays the "ex" clip once on track 0 with looping off.
		skAnimation.state.SetAnimation(0, "ex", false);

		Singleton<SoundManager>.Instance.Play(SFXINDEX.Ui_vs, false);
    }

    /// <summary>
    /// 내 데이터 세팅
    /// </summary>
    private void SetMyData()
    {
		var oPvpReady = transform.FindChild("PvpReady").gameObject;

        var iSelectDeckIndex = Singleton<GameManager>.Instance.SelectDeck;
		
		var InfoLevel = Singleton<DataManager>.Instance.GetLevel(m_sUserInfo.LEVEL);
		// The player's team is always read from deck index 4, not from SelectDeck.
		var InfoDeck = Singleton<GameManager>.Instance.GetDeckInfo(4);

		var oTeam = ConstData.GetChildTransform(transform, "Team").gameObject;

		// Normal slots Slot0 to Slot5: when HaveProduct(i) is true the slot shows its EmptySlot
		// child, otherwise only OffSlot is shown.
		for (int i = 0; i < 6; ++i)
		{
			var oSlot = oTeam.transform.FindChild(string.Format("Slot{0}", i)).gameObject;
			oSlot.transform.localScale = Vector3.one * 0.9f;

			if (Singleton<GameManager>.Instance.HaveProduct(i))
			{
				var oSlotEmpty = oSlot.transform.FindChild("EmptySlot").gameObject;

				oSlot.transform.FindChild("OnSlot").gameObject.SetActive(false);
				oSlot.transform.FindChild("EmptySlot").gameObject.SetActive(true);
				oSlot.transform.FindChild("OffSlot").gameObject.SetActive(false);

				var tSlotLabel = oSlot.transform.FindChild("EmptySlot").transform.FindChild("Label").GetComponent<UILabel>();
				tSlotLabel.text = Language.Get("MonsterTeamPossible", "Ui");
				oSlot.transform.FindChild("EmptySlot").transform.FindChild("Label").GetComponent<UILabel>().text = string.Empty;
			}
			else
			{
				oSlot.transform.FindChild("EmptySlot").gameObject.SetActive(false);

				oSlot.transform.FindChild("OnSlot").gameObject.SetActive(false);

				oSlot.transform.FindChild("OffSlot").gameObject.SetActive(true);
			}
		}

		// All three hero slots start as empty; the deck loop below turns on the filled ones.
		for (int i = 0; i < 3; ++i)
		{
			var oSlot = oTeam.transform.FindChild(string.Format("HeroSlot{0}", i)).gameObject;
			
			var oSlotEmpty = oSlot.transform.FindChild("EmptySlot").gameObject;
			var oSlotOn = oSlot.transform.FindChild("OnSlot").transform.FindChild("Icon").gameObject;
			oSlot.transform.localScale = Vector3.one * 0.9f;

			oSlot.transform.FindChild("EmptySlot").gameObject.SetActive(true);

			oSlot.transform.FindChild("OnSlot").gameObject.SetActive(false);

			var tSlotLabel = oSlot.transform.FindChild("EmptySlot").transform.FindChild("Label").GetComponent<UILabel>();
			tSlotLabel.text = Language.Get("MonsterTeamPossible", "Ui");
			oSlot.transform.FindChild("EmptySlot").transform.FindChild("Label").GetComponent<UILabel>().text = string.Empty;
		}

		var ArrDeck = InfoDeck.ListDeck;

		// Hero entries go to HeroSlot(Slot - 6), so deck slot 7 lands in HeroSlot1; other entries
		// go to Slot(Slot). A slot value outside these ranges finds no child, and the .gameObject
		// access then throws.
		for (int i = 0; i < InfoDeck.MonsterDeckCnt; ++i)
		{
			var TempDeck = InfoDeck.GetMonsterDeck(i);
			var InfoTempMonster = TempDeck.GetMonsterData();

			if (TempDeck.IsHero)
			{
				var oSlot = oTeam.transform.FindChild("HeroSlot" + (TempDeck.Slot - 6).ToString()).gameObject;
				var oSlotOn = oSlot.transform.FindChild("OnSlot").gameObject;

				oSlot.transform.FindChild("EmptySlot").gameObject.SetActive(false);

				oSlotOn.SetActive(true);

				// 몬스터 셋팅
				var oMonsterIcon = oSlotOn.transform.FindChild("Icon").gameObject;
				// SendMessage calls the named method on the icon's components: init first, then
				// the deck data, then the view setup.
				oMonsterIcon.SendMessage("InitMonsterDeck");
				oMonsterIcon.SendMessage("SetMonsterDeck", TempDeck);
				oMonsterIcon.SendMessage("SetViewUpgradeMaterial", TempDeck.GetMonsterInfo());

				var sIconScript = oMonsterIcon.GetComponent<MonsterInfoSlotScript>();
				// Routes a long press on this icon to LongPressPvp, which opens the detail popup.
				oMonsterIcon.GetComponent<LongTouch>().CallBackParam = this.LongPressPvp;
			}
			else
			{
				var oSlot = oTeam.transform.FindChild("Slot" + TempDeck.Slot.ToString()).gameObject;
				var oSlotOn = oSlot.transform.FindChild("OnSlot").gameObject;

				oSlotOn.gameObject.SetActive(true);

				oSlot.transform.FindChild("EmptySlot").gameObject.SetActive(false);

				// 몬스터 셋팅
				var oMonsterIcon = oSlotOn.transform.FindChild("Icon").gameObject;
				oMonsterIcon.SendMessage("InitMonsterDeck");
				oMonsterIcon.SendMessage("SetMonsterDeck", TempDeck);
				oMonsterIcon.SendMessage("SetViewUpgradeMaterial", TempDeck.GetMonsterInfo());

				MonsterInfoSlotScript sIconScript = oMonsterIcon.GetComponent<MonsterInfoSlotScript>();
				
				oMonsterIcon.SendMessage("SetMonsterDeck", TempDeck);
				// Resizes the icon sprite to its native pixel size after the deck data has set it.
				oMonsterIcon.GetComponent<UI2DSprite>().MakePixelPerfect();

				oMonsterIcon.GetComponent<LongTouch>().CallBackParam = this.LongPressPvp;

				var oSkillRoot = oMonsterIcon.transform.FindChild("SkillControl").gameObject;
				// Fills up to three skill icons from the slot script's Info. Unused positions are
				// set to null so they show nothing; with two skills, Skill0 and Skill1 get sprites
				// and Skill2 is cleared.
				for (int j = 0; j < 3; ++j)
				{
					var oTempSkill = oSkillRoot.transform.FindChild("Skill" + j).gameObject;
					if (sIconScript.Info.ContainSkill.Count > j)
					{
						var TempNormalSkill = sIconScript.Info.ContainSkill[j];
						oTempSkill.GetComponent<UI2DSprite>().sprite2D = Singleton<DataManager>.Instance.GetNormalSkill(TempNormalSkill.Skill.ToString());
					}
					else
					{
						oTempSkill.GetComponent<UI2DSprite>().sprite2D = null;
					}
				}
			}
		}

        // Fills the player's record board under "b3".
        SetInfo(true);
    }

    /// <summary>
    /// 적 데이터 세팅
    /// </summary>
    private void SetEnemyData()
    {
		var oTeam = ConstData.GetChildTransform(transform, "EnemyTeam").gameObject;

		var InfoPvpUserInfo = Singleton<GameManager>.Instance.PvpUser;
		var ArrDeck = InfoPvpUserInfo.ListDeck;

		for (int i = 0; i < 6; ++i)
		{
			var oSlot = oTeam.transform.FindChild(string.Format("Slot{0}", i)).gameObject;
			oSlot.transform.localScale = Vector3.one * 0.9f;

			// A value of -1 in ArrMachineLv marks a slot shown as OffSlot; any other value shows
			// it as empty. The array must hold at least six entries.
			if (InfoPvpUserInfo.ArrMachineLv[i] != -1)
			{
				var oSlotEmpty = oSlot.transform.FindChild("EmptySlot").gameObject;

				oSlot.transform.FindChild("OnSlot").gameObject.SetActive(false);
				oSlot.transform.FindChild("EmptySlot").gameObject.SetActive(true);
				oSlot.transform.FindChild("OffSlot").gameObject.SetActive(false);

				var tSlotLabel = oSlot.transform.FindChild("EmptySlot").transform.FindChild("Label").GetComponent<UILabel>();
				tSlotLabel.text = Language.Get("MonsterTeamPossible", "Ui");
				oSlot.transform.FindChild("EmptySlot").transform.FindChild("Label").GetComponent<UILabel>().text = string.Empty;
			}
			else
			{
				oSlot.transform.FindChild("EmptySlot").gameObject.SetActive(false);

				oSlot.transform.FindChild("OnSlot").gameObject.SetActive(false);

				oSlot.transform.FindChild("OffSlot").gameObject.SetActive(true);
			}
		}

		for (int i = 0; i < 3; ++i)
		{
			var oSlot = oTeam.transform.FindChild(string.Format("HeroSlot{0}", i)).gameObject;

			var oSlotEmpty = oSlot.transform.FindChild("EmptySlot").gameObject;
			var oSlotOn = oSlot.transform.FindChild("OnSlot").transform.FindChild("Icon").gameObject;
			oSlot.transform.localScale = Vector3.one * 0.9f;

			oSlot.transform.FindChild("EmptySlot").gameObject.SetActive(true);

			oSlot.transform.FindChild("OnSlot").gameObject.SetActive(false);

			var tSlotLabel = oSlot.transform.FindChild("EmptySlot").transform.FindChild("Label").GetComponent<UILabel>();
			tSlotLabel.text = Language.Get("MonsterTeamPossible", "Ui");
			oSlot.transform.FindChild("EmptySlot").transform.FindChild("Label").GetComponent<UILabel>().text = string.Empty;
		}

		int iSlotCount     = 0;
		int iHeroSlotCount = 0;
		for (int i = 0; i < ArrDeck.Count; ++i)
		{
			var Temp = ArrDeck[i];
			// Each opponent entry is rebuilt as a new MonsterInfo from its DNA type, element and
			// level. Its monster data is registered with DataManager before the icon uses it.
			var InfoTempMonster = new MonsterInfo();
			InfoTempMonster.strDnaType  = Temp.strDnaType;
			InfoTempMonster.strElement = Temp.m_strElement;
			InfoTempMonster.Lv = Temp.Lv;
			Singleton<DataManager>.Instance.AddDicMonster(InfoTempMonster.GetMonsterData());


			if (Temp.MonsterType == MONSTERTYPE.HERO)
			{
				//영웅 슬롯 수가 3을 넘으면 그냥 건너뜀
				if(iHeroSlotCount > 3)
					continue;

				InfoTempMonster.MonsterType = MONSTERTYPE.HERO;
				// Uses the same offset of 6 as the player's hero slots.
				var oSlot = oTeam.transform.FindChild("HeroSlot" + (Temp.Slot - 6).ToString()).gameObject;

				oSlot.transform.FindChild("OnSlot").gameObject.SetActive(true);

				oSlot.transform.FindChild("EmptySlot").gameObject.SetActive(false);

				// 몬스터 셋팅
				var oMonsterIcon = oSlot.transform.FindChild("OnSlot").FindChild("Icon").gameObject;
				// The opponent's icons get a MonsterInfo rather than a deck entry, so
				// SetMonsterInfo is sent before InitMonsterInfo.
				oMonsterIcon.SendMessage("SetMonsterInfo", InfoTempMonster);
				oMonsterIcon.SendMessage("InitMonsterInfo");
				oMonsterIcon.SendMessage("SetViewUpgradeMaterial", InfoTempMonster);

				var sIconScript = oMonsterIcon.GetComponent<MonsterInfoSlotScript>();

				oMonsterIcon.GetComponent<LongTouch>().CallBackParam = this.LongPressPvp;

				//영웅 슬롯 수 증가
				iHeroSlotCount++;
			}
			else
			{
				//슬롯 수가 6을 넘으면 건너뜀
				if(iSlotCount > 6)
					continue;

				InfoTempMonster.MonsterType = MONSTERTYPE.NORMAL;
				var oSlot = oTeam.transform.FindChild("Slot" + Temp.Slot.ToString()).gameObject;

				oSlot.transform.FindChild("OnSlot").gameObject.SetActive(true);

				oSlot.transform.FindChild("EmptySlot").gameObject.SetActive(false);

				// 몬스터 셋팅
				var oMonsterIcon = oSlot.transform.FindChild("OnSlot").FindChild("Icon").gameObject;
				oMonsterIcon.SendMessage("SetMonsterInfo", InfoTempMonster);
				oMonsterIcon.SendMessage("InitMonsterInfo");
				oMonsterIcon.SendMessage("SetViewUpgradeMaterial", InfoTempMonster);

				var sIconScript = oMonsterIcon.GetComponent<MonsterInfoSlotScript>();

				oMonsterIcon.GetComponent<LongTouch>().CallBackParam = this.LongPressPvp;

				//6슬롯 수 증가
				iSlotCount++;
			}
		}

		// Saves the data dictionary once, after every AddDicMonster call in the loop above.
		Singleton<GameManager>.Instance.SaveDictData();
		SetWaveData(ArrDeck);
        // Fills the opponent's record board under "e3".
        SetInfo(false);
    }

	// 유저 정보 보드
    // 전적,레벨,명성
    private void SetInfo(bool bMy)
    {
        // Both sides share one board layout; only the root differs, "b3" for the player and "e3"
        // for the opponent.
        Transform oGym = null;
        if (true == bMy)
        {
            oGym = ConstData.GetChildTransform(transform, "b3");
        }
        else
        {
            oGym = ConstData.GetChildTransform(transform, "e3");
        }

        var tRecord = ConstData.GetChildTransform(oGym, "txtVictory").GetComponent<UILabel>();
        var tRecordWin = ConstData.GetChildTransform(oGym, "txtVictoryNum").GetComponent<UILabel>();
        var tName = ConstData.GetChildTransform(oGym, "txtNickName").GetComponent<UILabel>();
        var tLv = ConstData.GetChildTransform(oGym, "txtLvNum").GetComponent<UILabel>();
        var tMp = ConstData.GetChildTransform(oGym, "txtMpNum").GetComponent<UILabel>();
        var tGage = ConstData.GetChildTransform(oGym, "txtGagePercent").GetComponent<UILabel>();
        var sMpGage = ConstData.GetChildTransform(oGym, "GageFront").GetComponent<UI2DSprite>();
        // The MP gauge maximum is fixed at 1000. For example, Mp 350 gives a fill of 0.35,
        // "350/1000" and "35%".
        int iTotalMp = 1000;
        if (true == bMy)
        {
            // Float division by zero gives NaN or infinity rather than an exception, so the check
            // below replaces the ratio with 0. With 7 wins out of 10, the label shows "70",
            // truncated by the int cast.
            float fRatio = (float)m_sUserInfo.PvpWin / (float)m_sUserInfo.PvpTotal;
            if (0 == m_sUserInfo.PvpTotal)
                fRatio = 0.0f;
            tRecord.text = string.Format(Language.Get("PvpWinAndLose", "Ui"), m_sUserInfo.PvpWin, m_sUserInfo.PvpLose);
			tRecordWin.text = ((int)(fRatio * 100.0f)).ToString();
            tName.text = m_sUserInfo.NAME;
			// Levels are stored from zero and shown plus one; the same zero-based value indexes
			// GetLevel.
			tLv.text = (m_sUserInfo.LEVEL + 1).ToString();
            LevelData InfoLevel = Singleton<DataManager>.Instance.GetLevel(m_sUserInfo.LEVEL);
            DeckInfo InfoDeck = Singleton<GameManager>.Instance.GetDeckInfo(4);
            float fMpGage = (float)InfoLevel.Mp / (float)iTotalMp;
            tMp.text = InfoLevel.Mp.ToString() + "/" + iTotalMp.ToString();
            tGage.text = string.Format("{0}%", (int)(fMpGage * 100.0f));
            sMpGage.fillAmount = fMpGage;
        }
        else
        {
            var InfoPvpUserInfo = Singleton<GameManager>.Instance.PvpUser;
            int iWin = InfoPvpUserInfo.PvpWin;
            int iLose = InfoPvpUserInfo.PvpLose;
            // The opponent's total is win plus lose, while the player's side uses PvpTotal.
            float fRatio = (float)iWin / (float)(iWin + iLose);
            if (iWin + iLose == 0)
                fRatio = 0.0f;
            tRecord.text = string.Format(Language.Get("PvpWinAndLose", "Ui"), iWin, iLose);
			tRecordWin.text = ((int)(fRatio * 100.0f)).ToString();
            tName.text = InfoPvpUserInfo.strNickName;
			tLv.text = (InfoPvpUserInfo.Lv + 1).ToString();
            LevelData InfoLevel = Singleton<DataManager>.Instance.GetLevel(InfoPvpUserInfo.Lv);
            float fMpGage = (float)InfoLevel.Mp / (float)iTotalMp;
            tMp.text = InfoLevel.Mp.ToString() + "/" + iTotalMp.ToString();
            tGage.text = string.Format("{0}%", (int)(fMpGage * 100.0f));
            sMpGage.fillAmount = fMpGage;
        }
    }

    // 웨이브 정보 세팅
    private void SetWaveData(List<PvpDeckInfo> ArrEnemyDeck)
    {

    }

    /// <summary>
    /// 버튼 터치
    /// </summary>
    /// <param name="oBtn"></param>
    public override void OnPress(GameObject oBtn)
    {
		// The click sound plays on every press, including repeated Start presses that do nothing.
		Singleton<SoundManager>.Instance.PlayBtn(SFXINDEX.BUTTONSELECT);
		if ("BtnStart" == oBtn.name)
        {
			if (m_bEnterPvp == false)
			{
				Singleton<DataManager>.Instance.TapjoyEvent(TapjoyCategory.Pvp, TapjoyEvent.PvpEnter, 1);
				Singleton<SoundManager>.Instance.Play(SFXINDEX.Ui_battle, false);
				// 전투 시작
				m_sManager.StartGame();
				m_bEnterPvp = true;
			}
        }
        else if ("BtnBack" == oBtn.name)
        {
            // Asks for confirmation first; only CallBackPvpReady leaves the screen.
            m_sManager.CreatePopupException(gameObject, this.CallBackPvpReady, OnTouch,
				Language.Get("PvpGiveupMessage", "Ui").Replace("\\n", "\n") );
        }
    }

    private void CallBackPvpReady()
    {
        // Leaving switches the manager back to the MonsterTeam state.
        m_sManager.SetState(STATE.MonsterTeam);
    }

    void Start()
    {
    }

    void Update()
    {
        // Polled every frame, since Escape is read with Input.GetKeyDown rather than through a
        // button.
        InputBack();
    }

    /// <summary>
    /// 뒤로 가기 입력
    /// </summary>
    private void InputBack()
    {
        if (Input.GetKeyDown(KeyCode.Escape) == true)
        {
            // Escape is ignored during the menu tutorial stage and whenever the inherited m_bTouch
            // is false; otherwise it opens the same popup as BtnBack.
            if (false == Singleton<GameManager>.Instance.IsMenuTutorialStage)
            {
                if (m_bTouch == true)
                {
                    m_sManager.CreatePopupException(gameObject, this.CallBackPvpReady, OnTouch,
				Language.Get("PvpGiveupMessage", "Ui").Replace("\\n", "\n") );
                }
            }
        }
    }

    /// <summary>
    /// 롱 터치 팝업 호출
    /// </summary>
    /// <param name="oBtn"></param>
    private void LongPressPvp(GameObject oBtn)
    {
        // A zero scale hides the panel while its GameObject stays active.
        transform.localScale = Vector3.zero;

        // MenuData is shared static state read by the popup. ConfirmMonster is only overwritten
        // when the slot has an Info, so otherwise it keeps its earlier value.
        MenuData.InfoMonsterData = oBtn.GetComponent<MonsterInfoSlotScript>().GetMonsterData;
		
		if( oBtn.GetComponent<MonsterInfoSlotScript>().Info != null )
		{
			MenuData.ConfirmMonster = oBtn.GetComponent<MonsterInfoSlotScript>().Info;
		}

        m_sManager.SetBtnHome(false);
        // ViewType chooses between the hero and the monster picture book popup.
        if (MONSTERTYPE.HERO == MenuData.InfoMonsterData.ViewType)
        {
            m_sManager.SetPopupState(PopupState.PictureBookHero);
        }
        else
        {
            m_sManager.SetPopupState(PopupState.PictureBookMonster);
        }
    }
}
