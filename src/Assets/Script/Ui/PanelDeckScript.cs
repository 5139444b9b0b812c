/*
 * Runs the pre-battle deck screen for the selected stage. PanelDeckScript loads the stage in
 * InitBase, then OnInit lays out the enemy preview rows and passes each of four decks to a
 * DeckTeamScript. That script fills nine slots and a friend slot, colours the cost readout and
 * speeds up a hammer animation as cost rises. Slot and button clicks go back to the panel through
 * ConstData.CreateDelegate with "Press", and long presses go to LongPressDeck. The arrow buttons
 * slide the deck strip according to GameManager.SelectDeck. Expect-mode stages use fake owned
 * monsters that are cleared on exit; other stages save the deck on exit.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DeckTeamScript : MonoBehaviour
{
    /// <summary>
    /// Cost gauge ratio at or below which the deck is shown green and the hammer runs at normal
    /// speed.
    /// </summary>
    private const float AniSpdTroubleBase = 0.8f;
	/// <summary>
	/// Time-scale gain per unit of gauge above the base: a gauge of 1.0 gives 1 + (1.0 - 0.8) *
	/// 22.5 = 5.5.
	/// </summary>
	private const float AniSpdTroubleIncrease = 22.5f;

	private ControlUserInfo m_sUserInfo;
	private GameData m_sGameData;
	private StageData m_sStageData;
    private DeckInfo m_sDeck;
    /// <summary>
    /// Panel that receives this deck's slot clicks and long presses.
    /// </summary>
    private PanelDeckScript m_sManager;

    /// <summary>
    /// Caches the user and game controllers. SetDeck reads m_sGameData, so Awake must have run
    /// before it.
    /// </summary>
    void Awake()
	{
		m_sUserInfo = Singleton<GameManager>.Instance.ControlUser;
		m_sGameData = Singleton<GameManager>.Instance.ControlGame;
	}

    /// <summary>
    /// Entry point called by PanelDeckScript.SetDeck. InitSlot runs first so that every slot is
    /// reset to empty or locked; SetMonster, reached through InitDeck, then draws filled slots over
    /// that reset state.
    /// </summary>
    public void SetDeck(PanelDeckScript sManager,DeckInfo dInfo)
    {
        m_sManager = sManager;
        m_sDeck = dInfo;
		m_sStageData = Singleton<DataManager>.Instance.GetStageInfo(m_sGameData.SelectStage);

		InitSlot();
		InitDeck();
    }

    private void InitDeck()
    {
		LevelData sLevelInfo = Singleton<DataManager>.Instance.GetLevel(m_sUserInfo.LEVEL);
		// Looks up the generator data for the owned "Generator" machine; it supplies the trouble
		// percentages shown for each cost band.
		GeneratorData sGenInfo = Singleton<DataManager>.Instance.GetGeneratorInfo(Singleton<GameManager>.Instance.DicHaveMachine["Generator"]);

        UILabel txtTeam = transform.FindChild("txtTeam").GetComponent<UILabel>();
        UILabel txtCost = transform.FindChild("txtCost").GetComponent<UILabel>();
        UILabel txtCostNum = transform.FindChild("txtCostNum").GetComponent<UILabel>();
		UILabel txtTroubleNum = transform.FindChild("txtTroubleNum").GetComponent<UILabel>();

        txtTeam.text = m_sDeck.DeckName;
        // Shows "current/total", where current is the deck cost computed for this stage.
        txtCostNum.text = m_sDeck.CurrentStageDeckCost(m_sStageData).ToString() + "/" + Singleton<GameManager>.Instance.TotalCost.ToString();
        txtCost.text = Language.Get("Cost", "Ui");

        // The cost gauge picks a band: up to 0.8 is green with iDeck80, up to 1.0 is yellow with
        // iDeck100, up to 1.2 is red with iDeck120. For example, 0.9 shows yellow and iDeck100.
        // Above 1.2 no branch runs, so the labels keep their previous colour and text.
        float fCostPross = Singleton<GameManager>.Instance.GetCostGage(m_sDeck.CurrentStageDeckCost(m_sStageData));
		if(fCostPross <= AniSpdTroubleBase)
		{
			txtCost.color = Color.green;
			txtCostNum.color = Color.green;
			txtTroubleNum.color = Color.green;
			txtTroubleNum.text = string.Format("{0}%",sGenInfo.iDeck80);
		}
		else if(fCostPross <= 1f)
		{
			txtCost.color = Color.yellow;
			txtCostNum.color = Color.yellow;
			txtTroubleNum.color = Color.yellow;;
			txtTroubleNum.text = string.Format("{0}%",sGenInfo.iDeck100);
		}
		else if(fCostPross <= 1.2f)
		{
			txtCost.color = Color.red;
			txtCostNum.color = Color.red;
			txtTroubleNum.color = Color.red;
			txtTroubleNum.text = string.Format("{0}%",sGenInfo.iDeck120);
		}

		SkeletonAnimation sSkeletonAni = transform.FindChild("Hammer").GetComponent<SkeletonAnimation>();

		// The hammer speeds up linearly past the base. For example, a gauge of 1.1 gives 1 + 0.3 *
		// 22.5 = 7.75.
		if(fCostPross <= AniSpdTroubleBase)
		{
			sSkeletonAni.state.TimeScale = 1f;
		}
		else
		{
			sSkeletonAni.state.TimeScale = 1+((fCostPross-AniSpdTroubleBase) * AniSpdTroubleIncrease);
		}

        SetMonster();
    }

	/// <summary>
	/// Slots 0 to 5 are product slots that unlock per HaveProduct, Slots 6 to 8 are hero slots and
	/// are always open, and FriendSlot holds a helper.
	/// </summary>
	private void InitSlot()
    {
        for (int i = 0; i < 6; i++)
        {
            Transform sItem = transform.FindChild(string.Format("Slot{0}", i));
            Transform tEmpty = sItem.FindChild("EmptySlot");
            Transform tOn = sItem.FindChild("OnSlot");
            Transform tOff = sItem.FindChild("OffSlot");
			Transform tIcon = tOn.FindChild("Icon");
			Transform tModeIcon = sItem.FindChild("ModeIcon");

			// The mode icon is hidden first and shown again only for Expect stages, so no icon
			// carries over from an earlier setup.
			tModeIcon.gameObject.SetActive(false);

			if(m_sStageData.IsContainMode(STAGEMODE.Expect))
			{
				tModeIcon.gameObject.SetActive(true);
				tModeIcon.GetComponent<UISprite>().spriteName = "ExpectIcon";
			}

			// An unlocked product slot shows its empty state with a click handler. The prompt
			// label is left blank in Expect mode, where slots can't be edited.
			if(Singleton<GameManager>.Instance.HaveProduct(i))
			{
				tOn.gameObject.SetActive(false);
				tOff.gameObject.SetActive(false);
				tEmpty.gameObject.SetActive(true);
				tEmpty.GetComponent<UIEventTrigger>().onClick = ConstData.CreateDelegate(m_sManager, "Press", sItem.gameObject);
				tEmpty.GetComponent<UISprite>().spriteName = "IconBack";
				if(m_sStageData.IsContainMode(STAGEMODE.Expect))
				{
					tEmpty.FindChild("Label").GetComponent<UILabel>().text = string.Empty;
				}
				else
				{
					tEmpty.FindChild("Label").GetComponent<UILabel>().text = Language.Get("MonsterTeamPossible","Ui");
				}
			}
			else
			{
				// A locked slot shows OffSlot and gets no click handler here.
				tOn.gameObject.SetActive(false);
				tOff.gameObject.SetActive(true);
				tEmpty.gameObject.SetActive(false);
			}
        }

		string[] arsSlot = {"Slot6","Slot7","Slot8"};

		for(int i=0;i<3;++i)
		{
			Transform tSlot = transform.FindChild(arsSlot[i]);
			Transform tEmpty = tSlot.FindChild("EmptySlot");
			Transform tOn = tSlot.FindChild("OnSlot");
			Transform tIcon = tOn.FindChild("Icon");
			Transform tModeIcon = tSlot.FindChild("ModeIcon");

			tEmpty.FindChild("Label").GetComponent<UILabel>().text = Language.Get("MonsterTeamPossible","Ui");
			// Collider is turned back on because a reused slot may have had it off.
			tEmpty.GetComponent<BoxCollider>().enabled = true; 

			tModeIcon.gameObject.SetActive(false);

			if(m_sStageData.IsContainMode(STAGEMODE.Expect))
			{
				tModeIcon.gameObject.SetActive(true);
				tModeIcon.GetComponent<UISprite>().spriteName = "ExpectIcon";
				tEmpty.FindChild("Label").GetComponent<UILabel>().text = string.Empty;
			}

			tEmpty.gameObject.SetActive(true);
			tEmpty.GetComponent<UISprite>().spriteName = "IconBack";

			// The empty frame and the filled icon both get a handler bound to the slot object, so
			// either click reports the slot itself.
			SetBtnEvent(tEmpty,tSlot.gameObject);
			tOn.gameObject.SetActive(false);

			SetBtnEvent(tIcon,tSlot.gameObject);

		}

		// Friend slot is reset to empty; SetMonster later fills it if a helper is selected.
		Transform tFrindSlot = transform.FindChild("FriendSlot");
		tFrindSlot.FindChild("ModeIcon").gameObject.SetActive(false);
		tFrindSlot.FindChild("EmptySlot").gameObject.SetActive(true);
		tFrindSlot.FindChild("OnSlot").gameObject.SetActive(false);

		SetBtnEvent(tFrindSlot,tFrindSlot.gameObject);
		tFrindSlot.FindChild("EmptySlot").FindChild("Label").GetComponent<UILabel>().text = Language.Get("MonsterTeamPossible","Ui");
    }

	/// <summary>
	/// Binds a click on tObj to m_sManager's "Press" callback with oGo as the argument. Callers
	/// pass the slot root so that a name like "Slot7" or "FriendSlot" is what the panel gets.
	/// </summary>
	private void SetBtnEvent(Transform tObj,GameObject oGo)
	{
		tObj.GetComponent<UIEventTrigger>().onClick = ConstData.CreateDelegate(m_sManager, "Press", oGo);
	}
    /// <summary>
    /// Draws each deck entry into the slot named by its Slot number and applies the stage's hero
    /// and normal limits. It then fills or clears the friend slot.
    /// </summary>
    private void SetMonster()
    {
        for (int i = 0; i < m_sDeck.MonsterDeckCnt; i++)
        {
            Deck TempDeck = m_sDeck.GetMonsterDeck(i);
            string sSlot = "Slot" + TempDeck.Slot.ToString();
            Transform tSlot = transform.FindChild(sSlot);

            Transform tEmpty = tSlot.FindChild("EmptySlot");
            Transform tOn = tSlot.FindChild("OnSlot");
            Transform tIcon = tOn.FindChild("Icon");
			Transform tModeIcon = tSlot.FindChild("ModeIcon");
            tOn.gameObject.SetActive(true);
            tEmpty.gameObject.SetActive(false);
            MonsterInfoSlotScript sInfoSlot = tIcon.GetComponent<MonsterInfoSlotScript>();
            sInfoSlot.SetMonsterDeck(TempDeck);

            SetBtnEvent(tIcon, tSlot.gameObject);
			// A long press on a filled icon opens the monster's info through the panel's
			// LongPressDeck.
			tIcon.GetComponent<LongTouch>().CallBackParam = new WWWObject.CompleteCallBackParam(m_sManager.LongPressDeck);
			tIcon.GetComponent<UI2DSprite>().MakePixelPerfect();

			// Filled slots hide the Expect icon that InitSlot showed.
			if(m_sStageData.IsContainMode(STAGEMODE.Expect))
			{
				tModeIcon.gameObject.SetActive(false);
			}

			// In a LimitHero stage every hero is marked with the LimitHero icon and greyed to
			// 100/255 of full brightness (about 0.39).
			if(TempDeck.IsHero)
			{
				if(m_sStageData.IsContainMode(STAGEMODE.LimitHero))
				{
					tModeIcon.gameObject.SetActive(true);
					tModeIcon.GetComponent<UISprite>().spriteName = STAGEMODE.LimitHero.ToString();
					float fColor = 100f/255f;
					tIcon.GetComponent<UI2DSprite>().color = new Vector4(fColor,fColor,fColor,1f);
				}
			}
			else
			{
				if(m_sStageData.IsContainMode(STAGEMODE.LimitNormal))
				{
					// ProductLimit entries are read as slot numbers. A normal monster in a listed
					// slot gets the LimitNormal icon and the same grey tint. int.Parse throws if
					// an entry's text isn't numeric.
					for(int k=0;k<m_sStageData.ProductLimit.Count;++k)
					{
						int iSlot = int.Parse(m_sStageData.ProductLimit[k].ToString());

						if(TempDeck.Slot == iSlot)
						{
							tModeIcon.gameObject.SetActive(true);
							tModeIcon.GetComponent<UISprite>().spriteName = STAGEMODE.LimitNormal.ToString();
							float fColor = 100f/255f;
							tIcon.GetComponent<UI2DSprite>().color = new Vector4(fColor,fColor,fColor,1f);
						}
					}
				}

				Transform tControl = tIcon.FindChild("SkillControl");

				// Fills three skill icons and sets unused ones to null, so a monster with one
				// skill shows nothing in Skill1 and Skill2.
				for (int j = 0; j < 3; j++)
				{
					GameObject oSkill = tControl.FindChild("Skill" + j).gameObject;

					if (sInfoSlot.Info.ContainSkill.Count > j)
					{
						NormalSkillInfo sSkillInfo = sInfoSlot.Info.ContainSkill[j];
						oSkill.GetComponent<UI2DSprite>().sprite2D = Singleton<DataManager>.Instance.GetNormalSkill(sSkillInfo.Skill.ToString());
					}
					else
					{
						oSkill.GetComponent<UI2DSprite>().sprite2D = null;
					}
				}
			}
        }

		Transform tFriend = transform.FindChild("FriendSlot");
		Transform tFriendMode = tFriend.FindChild("ModeIcon");
		// Here tFriendEmpty refers to OnSlot and tFriendOn to EmptySlot, so activating
		// tFriendEmpty shows the filled view.
		Transform tFriendEmpty = tFriend.FindChild("OnSlot");
		Transform tFriendOn = tFriend.FindChild("EmptySlot");
		Transform tFriendIcon = tFriendEmpty.FindChild("Icon");

		tFriend.GetComponent<BoxCollider>().enabled = true;
		tFriendMode.gameObject.SetActive(false);

		// Expect and LimitHero can both apply. When they do, the LimitHero block runs after and
		// replaces the sprite.
		if(m_sStageData.IsContainMode(STAGEMODE.Expect))
		{
			tFriend.FindChild("ModeIcon").gameObject.SetActive(true);
			tFriendMode.GetComponent<UISprite>().spriteName = "ExpectIcon";
			tFriend.FindChild("EmptySlot").FindChild("Label").GetComponent<UILabel>().text = string.Empty;
		}

		// LimitHero turns off the friend slot's collider and skips the helper display entirely.
		if(m_sStageData.IsContainMode(STAGEMODE.LimitHero))
		{
			tFriend.GetComponent<BoxCollider>().enabled = false;
			tFriendMode.gameObject.SetActive(true);
			tFriendMode.GetComponent<UISprite>().spriteName = STAGEMODE.LimitHero.ToString();
			tFriend.FindChild("EmptySlot").FindChild("Label").GetComponent<UILabel>().text = string.Empty;
		}

		else if(Singleton<GameManager>.Instance.SelectHelper != null)
        {
			tFriend.GetComponent<LongTouch>().CallBackParam = new WWWObject.CompleteCallBackParam(m_sManager.LongPressDeck);
            tFriendEmpty.gameObject.SetActive(true);
            tFriendOn.gameObject.SetActive(false);
            HelperInfo sInfo = Singleton<GameManager>.Instance.SelectHelper;
            tFriendIcon.GetComponent<UI2DSprite>().sprite2D = Singleton<DataManager>.Instance.GetHeroMonsterIcon(sInfo.HeroData);
            tFriendIcon.GetComponent<UIEventTrigger>().onClick = ConstData.CreateDelegate(m_sManager, "Press", tFriend.gameObject);
			tFriendIcon.GetComponent<UI2DSprite>().MakePixelPerfect();
			// Stored level is zero-based: iHeroLv 0 is shown as "1".
			tFriendIcon.transform.FindChild("txtLv").GetComponent<UILabel>().text = (sInfo.iHeroLv+1).ToString();
			// Registers the helper's hero in the monster dictionary and saves it, so the selected
			// helper stays in the saved dictionary data.
			Singleton<DataManager>.Instance.AddDicMonster(sInfo.HeroData);
			Singleton<GameManager>.Instance.SaveDictData();
        }
    }

    void Update()
    {

    }
}

public class PanelDeckScript : PanelBaseScript {

    /// <summary>
    /// Blocks a second StartGame from repeated Start presses; InitBase clears it for each visit.
    /// </summary>
    private bool m_bEnterIngame;
    /// <summary>
    /// Enemy preview objects made in SetEnemyView; OnExit destroys them.
    /// </summary>
    private List<GameObject> ListObject = new List<GameObject>();
	private StageData m_sStageData;

	/// <summary>
	/// Prepares the panel before OnInit. OnInit and the other methods read m_sStageData, which is
	/// loaded here. Expect stages get fake owned monsters and the stageExpect game type.
	/// </summary>
	public override void InitBase()
	{
		gameObject.SetActive(true);
		transform.localScale = Vector3.one;

		Singleton<GameManager>.Instance.IsPvp = false;
		m_sManager.m_oCommonBg.SetActive(true);
		m_sManager.SideFadeOut();
		m_sManager.FadeUpBar(false);
		m_bEnterIngame = false;

		m_sStageData = Singleton<DataManager>.Instance.GetStageInfo(m_sGameData.SelectStage);
		// The stage's thunder cost is handed on through MenuData for the game that follows.
		MenuData.EnterInGameThunder = m_sStageData.iThunder;

		ListObject.Clear();

		if(m_sStageData.IsContainMode(STAGEMODE.Expect))
		{
			m_sStageData.SetFakeHaveMonster();
			m_sGameData.GameType = StageType.stageExpect;
		}
	}
	/// <summary>
	/// Arrow buttons and the strip holding the four decks. SetObject assigns them, and SetDeckPos,
	/// SetDeck and OnPress use them afterwards.
	/// </summary>
	private GameObject m_oRt;
	private GameObject m_oLt;
	private GameObject m_oCtDeck;
    private void SetObject()
    {
        SkeletonAnimation up = transform.FindChild("Up").GetComponent<SkeletonAnimation>();
		SkeletonAnimation vs = transform.FindChild("Vs").GetComponent<SkeletonAnimation>();
		// Plays animation "A" on Up and "C" on Vs once each, without looping.
		up.state.SetAnimation(0, "A", false);
		vs.state.SetAnimation(0, "C", false);

		UILabel txt = ConstData.GetChildTransform(up.transform, "txtMission").GetComponent<UILabel>();

		// The mission text key is the mode icon name with "Mode" appended; the icon name itself is
		// the sprite.
		string sModeIconKey = m_sStageData.GameModeIcon + "Mode";

		txt.text = Language.Get(sModeIconKey,"Ui");
		txt.gameObject.transform.FindChild("ModeIcon").GetComponent<UISprite>().spriteName = m_sStageData.GameModeIcon;

		m_oRt = transform.FindChild("DirRt").gameObject;
		m_oLt = transform.FindChild("DirLt").gameObject;
		m_oCtDeck = transform.FindChild("ArrDeck").gameObject;
	}

	private void SetBtn()
	{
		ConstData.SetBtn(gameObject, "BtnBack", "Press", this);
		ConstData.SetBtn(gameObject, "BtnStart", "Press", this);

		// Each arrow is wired only if its child exists.
		Transform tRtBtn = ConstData.GetChildTransform(transform,"DirRt");
		Transform tLtBtn = ConstData.GetChildTransform(transform,"DirLt");

		if(null != tRtBtn)
		{
			ConstData.SetBtn(gameObject, "DirRt", "Press", this);
		}

		if(null != tLtBtn)
		{
			ConstData.SetBtn(gameObject, "DirLt", "Press", this);
		}
	}

	/// <summary>
	/// Each deck is 1800 units wide, so the selected index n puts the strip at x = -1800n. For
	/// example, deck 2 gives -3600. Unlike the arrow presses, this places it instantly.
	/// </summary>
	private void SetDeckPos()
	{
		m_oCtDeck.transform.localPosition = new Vector3(-1800f * Singleton<GameManager>.Instance.SelectDeck,0f,0f);
	}

	public override void OnInit()
    {
		// SetObject must come before SetDeckPos and SetDeck because it assigns m_oCtDeck.
		SetObject();
		SetBtn();

		Transform tTextStart = ConstData.GetChildTransform(transform,"LabelStart");
		tTextStart.GetComponent<UILabel>().text = Language.Get("GameStart","Ui");

		Transform tTextBack = ConstData.GetChildTransform(transform,"LabelBack");
		tTextBack.GetComponent<UILabel>().text = Language.Get("Back","Ui");

		Transform tTextThunder = ConstData.GetChildTransform(transform,"LabelThunder");
		// Thunder cost is shown as a deduction, with a leading minus sign.
		tTextThunder.GetComponent<UILabel>().text = string.Format("-{0}",m_sStageData.iThunder);

		SetEnemyView();
		SetDeckPos();
        SetDeck();

		Singleton<SoundManager>.Instance.Play(SFXINDEX.Ui_vs, false);
    }

    /// <summary>
    /// Creates one preview per stage enemy. Heroes go in the hero row and others in the normal row,
    /// each spaced 130 units, so the third hero sits at x = 260.
    /// </summary>
    private void SetEnemyView()
    {
		bool IsHaveHero = false;
        int iIndex = 0;
        int iHeroIndex = 0;
		Transform tContorlNormal = ConstData.GetChildTransform(transform, "ControlNormal");
        Transform tContorlHero = ConstData.GetChildTransform(transform, "ControlHero");

		for (int i = 0; i < m_sStageData.TotalView.Count; i++)
        {
			ViewMonsterData sData = m_sStageData.TotalView[i];
            GameObject Obj = Instantiate(Singleton<DataManager>.Instance.MONSTERINFOSLOT);
            MonsterInfoSlotScript sInfo = Obj.GetComponent<MonsterInfoSlotScript>();
			Obj.GetComponent<LongTouch>().CallBackParam = new WWWObject.CompleteCallBackParam(LongPressDeck);
            ListObject.Add(Obj);

			if(sData.IsHero)
			{
				Obj.transform.parent = tContorlHero;
				Obj.transform.localPosition = new Vector3(iHeroIndex * 130, 0f, 0f);
				iHeroIndex++;
				IsHaveHero = true;
			}
			else
			{
				Obj.transform.parent = tContorlNormal;
				Obj.transform.localPosition = new Vector3(iIndex * 130, 0f, 0f);
				iIndex++;
			}

			Obj.transform.localScale = Vector3.one;
			MonsterInfo sMonsterInfo = sData.Info();

			// Messages are sent in this order: the info is set before it is initialised and before
			// upgrade materials are shown.
			Obj.SendMessage("SetMonsterInfo", sMonsterInfo);
			Obj.SendMessage("SetNoInfo");
			Obj.SendMessage("InitMonsterInfo");
			Obj.SendMessage("SetViewUpgradeMaterial", sMonsterInfo);

			// A hero still locked in the picture book shows the plain hero texture for its
			// BaseDna. Its level is hidden and its long press is removed, so no info popup opens.
			if(sMonsterInfo.GetMonsterData().GetPictureBookState() == PictureBookState.Lock &&  
			   sData.eType == MONSTERTYPE.HERO)
			{         
				string sPath = "Textures/Hero" + sMonsterInfo.GetMonsterData().BaseDna.ToString();
				sInfo.SetMosnterIcon(Resources.Load<Sprite>(sPath));

				Obj.transform.FindChild("txtLv").gameObject.SetActive(false);
				Obj.GetComponent<LongTouch>().CallBackParam = null;
			}
        }

		// The label reads "NO HERO" only when no enemy entry is a hero.
		if(IsHaveHero == false)
		{
			ConstData.GetChildTransform(transform,"txtNoHero").GetComponent<UILabel>().text = "NO HERO";
		}
		else
		{
			ConstData.GetChildTransform(transform,"txtNoHero").GetComponent<UILabel>().text = string.Empty;
		}
    }

    /// <summary>
    /// Sets up decks Dn0 to Dn3 with small offsets of 5 units each and gives each its DeckInfo
    /// through DeckTeamScript.
    /// </summary>
    private void SetDeck()
    {
		for (int i = 0; i < 4; i++)
		{
            DeckInfo TempDeck = Singleton<GameManager>.Instance.GetDeckInfo(i);

			Transform sDeck = m_oCtDeck.transform.FindChild(string.Format("Dn{0}",i));
			Transform DNTeam = ConstData.GetChildTransform(sDeck, "Team");
			sDeck.localPosition = new Vector3(5f * i, -0.45f, 0);
			DeckTeamScript sDn = DNTeam.GetComponent<DeckTeamScript>();
            sDn.SetDeck(this, TempDeck);
        }
    }

    public override void OnPress(GameObject oBtn)
    {
        Singleton<SoundManager>.Instance.PlayBtn(SFXINDEX.BUTTONSELECT);
		// Every press shows both arrows and sets their colliders to 100 by 100. The DirRt and
		// DirLt branches below may hide one again at the ends.
		m_oLt.SetActive(true);   m_oRt.SetActive(true);
		m_oLt.GetComponent<BoxCollider>().size = new Vector3(100,100,0); m_oRt.GetComponent<BoxCollider>().size = new Vector3(100,100,0);
		if (oBtn.name == "BtnStart")
        {
			// Start needs a ready deck; otherwise a popup about the empty leader slot is shown.
			if(IsGameReady == false)
			{
				m_sManager.CreatePopupMessage(gameObject, Language.Get("EmptyLeaderSlot","Ui"));
			}
			else
			{
				if (m_bEnterIngame == false)
				{
					Singleton<SoundManager>.Instance.Play(SFXINDEX.Ui_battle, false);
					m_sManager.StartGame();
					m_bEnterIngame = true;
				}
			}
			
        }

        if (oBtn.name == "BtnBack")
        {
			// Back returns to whichever screen led here: stage select, or else the quest map.
			if (MenuData.PreState == STATE.StageSelect)
            {
                m_sManager.SetState(STATE.StageSelect);
            }
            else m_sManager.SetState(STATE.QuestMap);
        }

		if(oBtn.name == "DirRt")
		{
			// SelectDeck stays within 0 to 3. Going from 1 to 2 tweens the strip to x = -3600 over
			// 0.5 seconds, and reaching 3 hides the right arrow.
			if(Singleton<GameManager>.Instance.SelectDeck < 3)
			{
				Singleton<GameManager>.Instance.SelectDeck++;

				GameObject oCtDeck = transform.FindChild("ArrDeck").gameObject;
				Hashtable hash = new Hashtable();
				hash["position"] = new Vector3(-1800f * Singleton<GameManager>.Instance.SelectDeck, 0f, 0f);
				hash["islocal"] = true;
				hash["time"] = 0.5f;

				iTween.MoveTo(oCtDeck, hash);
			}

			if(Singleton<GameManager>.Instance.SelectDeck >= 3)
			{
				transform.FindChild("DirRt").gameObject.SetActive(false);
			}
		}

		if(oBtn.name == "DirLt")
		{
			// Mirror of DirRt: decreases toward 0 and hides the left arrow at 0.
			if(Singleton<GameManager>.Instance.SelectDeck > 0)
			{
				Singleton<GameManager>.Instance.SelectDeck--;
				
				GameObject oCtDeck = transform.FindChild("ArrDeck").gameObject;
				Hashtable hash = new Hashtable();
				hash["position"] = new Vector3(-1800f * Singleton<GameManager>.Instance.SelectDeck, 0f, 0f);
				hash["islocal"] = true;
				hash["time"] = 0.5f;
				
				iTween.MoveTo(oCtDeck, hash);
			}
			
			if(Singleton<GameManager>.Instance.SelectDeck <= 0)
			{
				transform.FindChild("DirLt").gameObject.SetActive(false);
			}
		}

        // "FriendSlot" also contains "Slot", so it is checked first. Expect stages ignore all slot
        // clicks.
        if (oBtn.name.Contains("Slot"))
        {
			if(m_sStageData.IsContainMode(STAGEMODE.Expect))
			{
				return;
			}

            if (oBtn.name.Contains("FriendSlot"))
            {
                m_sManager.SetState(STATE.Helper);
            }
            else
            {
                // "Slot7" becomes "7", which gives index 7 and is stored as the deck index for the
                // selection popup.
                string sIndex = oBtn.name.Replace("Slot", string.Empty);
                int iIndex = int.Parse(sIndex);
                MenuData.DeckIndex = iIndex;

                // Indexes 6 and above are hero slots. An empty one adds a hero. A filled Slot6 is
                // a leader change, which IsGameReady requires, and a filled Slot7 or Slot8 is a
                // plain change.
                if (iIndex >= 6)
                {
                    MenuData.MonsterSelectGroup = MONSTERGROUP.HERO;

                    if (oBtn.transform.FindChild("EmptySlot").gameObject.activeSelf)
                    {
                        MenuData.SelectMonsterState = MonsterSelectState.Add;
                    }
                    else
                    {
                        Transform Icon = ConstData.GetChildTransform(oBtn.transform.FindChild("OnSlot"), "Icon");
                        MenuData.DeckSelectMonster = Icon.GetComponent<MonsterInfoSlotScript>().MonsterDeck;
                        if (oBtn.name.Contains("6"))
                        {
                            MenuData.SelectMonsterState = MonsterSelectState.LeaderChange;
                        }
                        else
                        {
                            MenuData.SelectMonsterState = MonsterSelectState.Change;
                        }
                    }

                    m_sManager.SetPopupState(PopupState.MonsterSelect);
                }
                else
                {
                    MenuData.MonsterSelectGroup = MONSTERGROUP.MONSTER;

					// Product slots open the selection popup only when unlocked, so clicks on
					// locked slots do nothing.
					if (Singleton<GameManager>.Instance.HaveProduct(MenuData.DeckIndex))
                    {
                        if (oBtn.transform.FindChild("EmptySlot").gameObject.activeSelf)
                        {
                            MenuData.SelectMonsterState = MonsterSelectState.Add;
                        }
                        else
                        {
                            Transform Icon = ConstData.GetChildTransform(oBtn.transform.FindChild("OnSlot"), "Icon");
                            MenuData.DeckSelectMonster = Icon.GetComponent<MonsterInfoSlotScript>().MonsterDeck;
                            MenuData.SelectMonsterState = MonsterSelectState.Change;
                        }
                        m_sManager.SetPopupState(PopupState.MonsterSelect);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Opens the picture-book popup for a long-pressed monster. The panel is hidden by scaling it
    /// to zero before the popup is chosen.
    /// </summary>
    public void LongPressDeck(GameObject oBtn)
    {
        if (oBtn.name == "FriendSlot")
        {
            HelperInfo sInfo = Singleton<GameManager>.Instance.SelectHelper;

            // With no helper selected, a long press on the friend slot does nothing.
            if (sInfo == null)
            {
                return;
            }

            transform.localScale = Vector3.zero;
            MonsterData sMonster = Singleton<DataManager>.Instance.GetHeroMonster(sInfo.strDnaType, sInfo.strElement);
			MenuData.InfoMonsterData = sMonster;
			// The helper's level is copied onto the hero data shown in the popup.
			MenuData.InfoMonsterData.Lv = sInfo.iHeroLv;
        }
        else
        {
            transform.localScale = Vector3.zero;
            MenuData.InfoMonsterData = oBtn.GetComponent<MonsterInfoSlotScript>().GetMonsterData;

			// ConfirmMonster is updated only when the slot carries an Info; otherwise it keeps its
			// previous value.
			if(oBtn.GetComponent<MonsterInfoSlotScript>().Info != null)
			{
				MenuData.ConfirmMonster = oBtn.GetComponent<MonsterInfoSlotScript>().Info;
			}
        }

		m_sManager.SetBtnHome(false);

        // The popup type comes from the monster's ViewType: hero or normal monster.
        if (MenuData.InfoMonsterData.ViewType == MONSTERTYPE.HERO)
        {
            m_sManager.SetPopupState(PopupState.PictureBookHero);
        }
        else
        {
            m_sManager.SetPopupState(PopupState.PictureBookMonster);
        }
    }

    void Update()
    {
        // Checks the back key every frame.
        InputBack();
    }

    private void InputBack()
    {
		// Escape acts like Back, but only outside the menu tutorial and while the inherited
		// m_bTouch flag is set.
		if(Input.GetKeyDown(KeyCode.Escape) && Singleton<GameManager>.Instance.IsMenuTutorialStage == false && m_bTouch)
        {
            if (MenuData.PreState == STATE.StageSelect)
            {
                m_sManager.SetState(STATE.StageSelect);
            }
            else m_sManager.SetState(STATE.QuestMap);
        }
    }
		
    /// <summary>
    /// Destroys the enemy previews. Expect stages then remove their fake monsters; all other stages
    /// save the deck. The null check covers an exit before InitBase loaded a stage.
    /// </summary>
    public override void OnExit()
    {
		for (int i = 0; i < ListObject.Count; i++)
		{
			Destroy(ListObject[i]);
		}

		if(m_sStageData != null)
		{
			if(m_sStageData.IsContainMode(STAGEMODE.Expect))
			{
				m_sStageData.ClearFakeHaveMonster();
			}
			else
			{
				Singleton<GameManager>.Instance.SaveDeck();
			}
		}
    }

    /// <summary>
    /// Expect stages are always ready. Otherwise the selected deck must have an entry in Slot 6,
    /// the leader slot, and an empty deck returns false.
    /// </summary>
    private bool IsGameReady
    {
        get 
        {
			if(m_sStageData.IsContainMode(STAGEMODE.Expect))
			{
				return true;
			}

			DeckInfo sInfo = Singleton<GameManager>.Instance.GetDeckInfo(Singleton<GameManager>.Instance.SelectDeck);

            for (int i = 0; i < sInfo.ListDeck.Count; i++)
            {
                if (sInfo.ListDeck[i].Slot == 6)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
