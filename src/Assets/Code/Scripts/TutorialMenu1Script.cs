/*
 * Drives a step-by-step tutorial on the main menu by highlighting one control at a time and
 * reacting when the player presses it. Each ArrowX method lifts a target above the dimmed
 * background and points the shared arrow at it. It does this by adding a UIPanel with sortingOrder
 * 10, moving the target to the "View" layer and placing the arrow above it. The matching PressX
 * method moves the target back to the "UI" layer, hides the arrow, changes the menu or popup state
 * and calls SetView. Menu selections flow through the shared MenuData object into the current
 * deck, and NetData is switched to send the gacha request. SetManager must run before any other
 * method, because every step reads the manager, MenuData and NetData cached there.
 */
using UnityEngine;
using System.Collections.Generic;

public class TutorialMenu1Script : TutorialBaseScript
{
	/// <summary>
	/// Cached in SetManager from the manager object, along with MenuData and NetData, so the steps
	/// don't repeat the GetComponent lookup.
	/// </summary>
	private MainMenuManagerScript m_sManager;
	private MenuDataScript MenuData = null;
	private NetDataScript NetData = null;

	public override void SetManager(GameObject oManager)
	{
		// The base call comes first because the next line reads m_oManager.
		base.SetManager(oManager);
		m_sManager = m_oManager.GetComponent<MainMenuManagerScript>();
		MenuData = m_sManager.MenuData;
		NetData = m_sManager.NetData;
	}

	/// <summary>
	/// Jumps straight to step 33 when the deck's title hero is a HERO-type monster whose DNA type
	/// isn't "DA"; in every other case the index is left as it is.
	/// </summary>
	public override void SetInitState()
	{
		DeckInfo sDeck = GameManager.Instance.CurrentDeck;
		MonsterData sMonsterData = sDeck.TitleHero.GetMonsterData ();
		if(sMonsterData.ViewType == MONSTERTYPE.HERO && "DA" != sMonsterData.strDnaType)
		{
			m_iIndex = 33;
			SetView();
		}
	}

	/// <summary>
	/// The shop button and the team button share the name "BtnRt1", so ArrowTeam highlights the
	/// same control.
	/// </summary>
	void ArrowBtnShop()
	{
		BackFadeOutBtn();
		Transform oBtnShop = ConstData.GetChildTransform(m_oManager.transform, "BtnRt1");
		oBtnShop.gameObject.AddComponent<UIPanel>();
		oBtnShop.GetComponent<UIPanel>().sortingOrder = 10;
		ConstData.ChangeLayersRecursively (oBtnShop, "View");
		// Turning the object off and on again re-runs OnEnable on its components, so its widgets
		// are rebuilt under the panel just added.
		oBtnShop.gameObject.SetActive(false);
		oBtnShop.gameObject.SetActive(true);

		m_oArrow.SetActive(true);
		m_oArrow.transform.position = oBtnShop.position;
		// The arrow is first snapped to the button's world position, then raised 39 local units,
		// so it sits above the button rather than on top of it.
		m_oArrow.transform.localPosition += new Vector3(0.0f, 39f, 0f);
	}

	void PressCategoryShop(string strBtn)
	{
		Transform oBtnShop = ConstData.GetChildTransform(m_oManager.transform, "BtnRt1");
		// Putting the button back on "UI" undoes the layer change from ArrowBtnShop, so the button
		// is drawn normally again under the restored background.
		ConstData.ChangeLayersRecursively (oBtnShop, "UI");
		m_sManager.SetState (STATE.GachaMain);
		m_oArrow.SetActive (false);
		BackFadeInBtn ();
		SetView ();
	}

	void ArrowMonster()
	{
		BackFadeOutBtn();
		Transform oBtn = ConstData.GetChildTransform (m_oManager.transform, "BtnRt0");
		oBtn.gameObject.AddComponent<UIPanel>();
		oBtn.GetComponent<UIPanel>().sortingOrder = 10;
		ConstData.ChangeLayersRecursively (oBtn, "View");
		oBtn.gameObject.SetActive(false);
		oBtn.gameObject.SetActive(true);

		m_oArrow.SetActive(true);
		m_oArrow.transform.position = oBtn.position;
		m_oArrow.transform.localPosition += new Vector3(0.0f, 44.5f, 0f);
	}

	void PressCategoryMonster(string strBtn)
	{
		m_oArrow.SetActive(false);
		GameObject oMonsterBtn = ConstData.GetChildTransform(m_oManager.transform, "BtnRt0").gameObject;
		ConstData.ChangeLayersRecursively (oMonsterBtn.transform, "UI");
		// The state is set before GetStateObject is read below, so the mask found there belongs to
		// the monster inventory that was just opened.
		m_sManager.SetState (STATE.MonsterInventory);
		SetView ();
		BackFadeInBtn ();

		GameObject oInvenMask = m_sManager.GetStateObject ().transform.FindChild ("Mask").transform.FindChild ("Control").gameObject;
		// Scrolling in the inventory stays off while the tutorial points at the team button, and
		// PressTeamMonster turns it back on.
		SetScroll (oInvenMask, false);
	}

	void ArrowTeam()
	{
		BackFadeOutBtn();
		Transform oBtn = ConstData.GetChildTransform (m_oManager.transform, "BtnRt1");
		oBtn.gameObject.AddComponent<UIPanel>();
		oBtn.GetComponent<UIPanel>().sortingOrder = 10;
		ConstData.ChangeLayersRecursively (oBtn, "View");
		oBtn.gameObject.SetActive(false);
		oBtn.gameObject.SetActive(true);

		m_oArrow.SetActive(true);
		m_oArrow.transform.position = oBtn.position;
		m_oArrow.transform.localPosition += new Vector3(0.0f, 44.5f, 0f);
	}


	/// <summary>
	/// Only a press of "BtnRt1" advances the step; any other button name is ignored.
	/// </summary>
	void PressTeamMonster(string a_strBtn)
	{
		if("BtnRt1" == a_strBtn)
		{
			Transform oMonsterBtn = ConstData.GetChildTransform(m_oManager.transform, "BtnRt1");
			ConstData.ChangeLayersRecursively (oMonsterBtn, "UI");

			// This runs before SetState(MonsterTeam), so GetStateObject still returns the
			// inventory whose scrolling PressCategoryMonster turned off.
			GameObject oInvenMask = m_sManager.GetStateObject ().transform.FindChild ("Mask").transform.FindChild ("Control").gameObject;
			SetScroll (oInvenMask, true);

			m_sManager.SetState (STATE.MonsterTeam);
			SetView ();
			m_oArrow.SetActive (false);
			// Called with 0.0f right after the state change, as PressOneGacha also does after its
			// own state change.
			UpdateValue(0.0f);
		}
	}

	void ArrowHeroFirstSlot()
	{
		BackFadeOutBtn();
		Transform oHeroSlot = ConstData.GetChildTransform (m_sManager.GetStateObject().transform, "Team0");
		Transform oFirstSlot = ConstData.GetChildTransform (oHeroSlot, "HeroSlot6");

		oFirstSlot.gameObject.AddComponent<UIPanel>();
		oFirstSlot.GetComponent<UIPanel>().sortingOrder = 10;
		ConstData.ChangeLayersRecursively (oFirstSlot, "View");
		oFirstSlot.gameObject.SetActive(false);
		oFirstSlot.gameObject.SetActive(true);

		m_oArrow.SetActive(true);
		m_oArrow.transform.position = oFirstSlot.position;
		m_oArrow.transform.localPosition += new Vector3(0, 44.5f, 0f);
	}

	void PressHeroFirstSlot(string a_strName)
	{
		// The icon is nested two levels under its slot, so the slot is taken as the grandparent of
		// the selected button. Deck index 6 matches the "HeroSlot6" slot that ArrowHeroFirstSlot
		// highlighted.
		if(a_strName.Contains("Icon"))
		{
			GameObject oSlot = m_oSelectBtn.transform.parent.transform.parent.gameObject;
			if("HeroSlot6" == oSlot.name)
			{
				MenuData.DeckIndex = 6;
				MenuData.DeckSelectMonster = m_oSelectBtn.GetComponent<MonsterInfoSlotScript>().MonsterDeck;
				MenuData.MonsterSelectGroup = MONSTERGROUP.HERO;
				// LeaderChange plus the HERO group tells the MonsterSelect popup to replace the
				// hero already in slot 6.
				MenuData.SelectMonsterState = MonsterSelectState.LeaderChange;
				m_sManager.SetPopupState (PopupState.MonsterSelect);
				SetView ();
				m_oArrow.SetActive (false);
			}
		}
	}

	void ArrowGachaHero()
	{
		Transform oMonsterSelect = ConstData.GetChildTransform (m_oManager.transform, PopupState.MonsterSelect.ToString ());
		PopupMonsterSelectScript sMonsterSelect = oMonsterSelect.GetComponent<PopupMonsterSelectScript>();

		Transform oScroll = oMonsterSelect.FindChild("Mask").FindChild("Control");
		// Scrolling is turned off so the highlighted entry stays under the arrow. PressGachaHero
		// turns it back on through SetScroll.
		oScroll.GetComponent<UIScrollView>().enabled = false;
	
		Transform oGachaHero = sMonsterSelect.FindGachaHero ();
		oGachaHero.gameObject.AddComponent<UIPanel>();
		oGachaHero.GetComponent<UIPanel>().sortingOrder = 10;
		ConstData.ChangeLayersRecursively (oGachaHero, "View");
		oGachaHero.gameObject.SetActive(false);
		oGachaHero.gameObject.SetActive(true);

		m_oArrow.SetActive(true);
		m_oArrow.transform.position = oGachaHero.position;
		m_oArrow.transform.localPosition += new Vector3(0, 44.5f, 0f);
	}

	void PressGachaHero(string a_strName)
	{
		if("Slot" == a_strName)
		{
			MonsterInfoSlotScript sBtn = m_oSelectBtn.GetComponent<MonsterInfoSlotScript>();
			// A monster whose DNA type is "DA" is rejected here and stays reserved for the
			// PangPang step. The press is ignored and the tutorial waits for another pick.
			if("DA" == sBtn.GetMonsterData.strDnaType)
			{
				return;
			}

			Transform oMonsterSelect = ConstData.GetChildTransform (m_oManager.transform, PopupState.MonsterSelect.ToString ());
			GameObject oMonsterSelectMask = oMonsterSelect.transform.FindChild ("Mask").transform.FindChild ("Control").gameObject;
			SetScroll (oMonsterSelectMask, true);

			MenuData.ConfirmMonster = sBtn.Info;
			// The choice is written into the deck at the index that PressHeroFirstSlot stored,
			// which is 6.
			GameManager.Instance.CurrentDeck.ChangeDeck(MenuData.ConfirmMonster.id, MenuData.DeckIndex);

			m_oArrow.SetActive(false);
			m_sManager.SetState (STATE.MonsterTeam);
			SetView ();
		}
	}

	void ArrowHeroTwoSlot()
	{
		Transform oHeroSlot = ConstData.GetChildTransform (m_sManager.GetStateObject ().transform, "Team0");
		Transform oFirstSlot = ConstData.GetChildTransform (oHeroSlot, "HeroSlot7");

		oFirstSlot.gameObject.AddComponent<UIPanel>();
		oFirstSlot.GetComponent<UIPanel>().sortingOrder = 10;
		ConstData.ChangeLayersRecursively (oFirstSlot, "View");
		oFirstSlot.gameObject.SetActive(false);
		oFirstSlot.gameObject.SetActive(true);

		m_oArrow.SetActive(true);
		m_oArrow.transform.position = oFirstSlot.position;
		m_oArrow.transform.localPosition += new Vector3(0, 44.5f, 0f);
	}
	/// <summary>
	/// Here the slot is the direct parent of the selected button, unlike the icon in
	/// PressHeroFirstSlot, which sits one level deeper.
	/// </summary>
	void PressHeroTwoSlot(string a_strName)
	{
		D.log (a_strName);
		if(a_strName.Contains("EmptyHeroSlot"))
		{
			GameObject oSlot = m_oSelectBtn.transform.parent.gameObject;
			if("HeroSlot7" == oSlot.name)
			{
				MenuData.DeckIndex = 7;
				MenuData.MonsterSelectGroup = MONSTERGROUP.HERO;
				// The Add state is used because slot 7 is empty at this point, unlike the leader
				// change made for slot 6.
				MenuData.SelectMonsterState = MonsterSelectState.Add;
				m_sManager.SetPopupState (PopupState.MonsterSelect);
				SetView ();
				m_oArrow.SetActive (false);
			}
		}
	}

	void ArrowPangPang()
	{
		Transform oMonsterSelect = ConstData.GetChildTransform (m_oManager.transform, PopupState.MonsterSelect.ToString ());
		PopupMonsterSelectScript sMonsterSelect = oMonsterSelect.GetComponent<PopupMonsterSelectScript>();

		Transform oScroll = oMonsterSelect.FindChild("Mask").FindChild("Control");
		oScroll.GetComponent<UIScrollView>().enabled = false;

		Transform oPangPang = sMonsterSelect.FindPangPang ();
		oPangPang.gameObject.AddComponent<UIPanel>();
		oPangPang.GetComponent<UIPanel>().sortingOrder = 10;
		ConstData.ChangeLayersRecursively (oPangPang, "View");
		oPangPang.gameObject.SetActive(false);
		oPangPang.gameObject.SetActive(true);

		m_oArrow.SetActive(true);
		m_oArrow.transform.position = oPangPang.position;
		m_oArrow.transform.localPosition += new Vector3(0, 44.5f, 0f);
	}

	void PressPangPang(string a_strName)
	{
		if("Slot" == a_strName)
		{
			MonsterInfoSlotScript sBtn = m_oSelectBtn.GetComponent<MonsterInfoSlotScript>();
			// This is the reverse of the filter in PressGachaHero: only a "DA" monster moves the
			// tutorial on.
			if("DA" != sBtn.GetMonsterData.strDnaType)
			{
				return;
			}


			Transform oMonsterSelect = ConstData.GetChildTransform (m_oManager.transform, PopupState.MonsterSelect.ToString ());
			GameObject oMonsterSelectMask = oMonsterSelect.transform.FindChild ("Mask").transform.FindChild ("Control").gameObject;
			SetScroll (oMonsterSelectMask, true);

			// Index 7 is set again here, so the deck write targets the second hero slot that
			// PressHeroTwoSlot chose.
			MenuData.DeckIndex = 7;
			MenuData.ConfirmMonster = sBtn.Info;
			GameManager.Instance.CurrentDeck.ChangeDeck(MenuData.ConfirmMonster.id, MenuData.DeckIndex);

			m_oArrow.SetActive(false);
			m_sManager.SetState (STATE.MonsterTeam);
			SetView ();
		}
	}

	void ArrowMain()
	{
		BackFadeOutBtn();
		Transform oMain = ConstData.GetChildTransform (m_oManager.transform, "BtnMain");

		oMain.gameObject.AddComponent<UIPanel>();
		oMain.GetComponent<UIPanel>().sortingOrder = 10;
		ConstData.ChangeLayersRecursively (oMain, "View");
		oMain.gameObject.SetActive(false);
		oMain.gameObject.SetActive(true);

		m_oArrow.SetActive(true);
		m_oArrow.transform.position = oMain.position;
		m_oArrow.transform.localPosition += new Vector3(0.0f, 52f, 0f);
	}

	void PressMain(string strBtn)
	{
		m_oArrow.SetActive(false);
		GameObject oBtnMain = ConstData.GetChildTransform(m_oManager.transform, "BtnMain").gameObject;
		ConstData.ChangeLayersRecursively (oBtnMain.transform, "UI");
		m_sManager.SetState (STATE.Main);
		SetView ();
	}

	void ArrowGachaMonster()
	{
		BackFadeOutBtn();
		Transform oGacha = ConstData.GetChildTransform (m_oManager.transform, "PanelGachaMain");
		Transform oGachaMonster = ConstData.GetChildTransform (oGacha, "GachaMonster");
		oGachaMonster.gameObject.AddComponent<UIPanel>();
		oGachaMonster.GetComponent<UIPanel>().sortingOrder = 10;
		ConstData.ChangeLayersRecursively (oGachaMonster, "View");

		m_oArrow.SetActive(true);
		m_oArrow.transform.position = oGachaMonster.position;
		m_oArrow.transform.localPosition += new Vector3(0.0f, 228f, 0f);
	}

	void PressMonsterGacha(string strBtn)
	{
		Transform oGacha = ConstData.GetChildTransform (m_oManager.transform, "GachaMonster");
		ConstData.ChangeLayersRecursively (oGacha, "UI");
		MenuData.GachaState = GACHA.MONSTER;
		// FreeMonster is set to 1 while the gacha popup is open and is cleared to 0 again in
		// PressOneGacha.
		m_sUserInfo.FreeMonster = 1;
		m_sManager.SetPopupState(PopupState.Gacha);
		m_oArrow.SetActive (false);
		BackFadeInBtn ();
		SetView ();
	}

	void ArrowBtnOneGacha()
	{
		BackFadeOutBtn ();
		Transform oPopupGacha = ConstData.GetChildTransform (m_oManager.transform, PopupState.Gacha.ToString ());
		Transform oBtn = ConstData.GetChildTransform (oPopupGacha, "BtnDp");

		oBtn.gameObject.AddComponent<UIPanel> ();
		oBtn.GetComponent<UIPanel> ().sortingOrder = 10;
		ConstData.ChangeLayersRecursively (oBtn, "View");
		oBtn.gameObject.SetActive (false);
		oBtn.gameObject.SetActive (true);

		m_oArrow.SetActive (true);
		m_oArrow.transform.position = oBtn.position;
		m_oArrow.transform.localPosition += new Vector3 (0, 40f, 0);
	}
	void PressOneGacha(string strBtn)
	{
		Transform oBtn = ConstData.GetChildTransform(m_oManager.transform, "BtnDp");
		ConstData.ChangeLayersRecursively (oBtn, "UI");
		MenuData.TenGacha = false;
		GameManager.Instance.PullCount = GachaCount.One;
		m_oArrow.SetActive(false);
		// The control popup is destroyed before NetData is switched to the gacha state.
		Destroy(m_sManager.m_oControlPopup);
		MenuData.GachaState = GACHA.MONSTER;
		NetData.SetState (NetState.Gacha);

		// Queues the first owned monster of grade STAR_3 as the gacha result and stops looking.
		// For owned grades [2, 3, 3], only the first 3-star monster is added. If none is 3-star,
		// the list is left unchanged.
		List<MonsterInfo> lsMonsters = GameManager.Instance.ListHaveMonster;
		int iCount = lsMonsters.Count;
		for(int i=0; i<iCount; i++)
		{
			MonsterInfo sMonster = lsMonsters [i];
			MonsterData sData = sMonster.GetMonsterData ();
			if(STAR.STAR_3 == sData.Grade)
			{
				MenuData.ListGachaMonster.Add (sData);
				break;
			}
		}
		m_sManager.SetPopupState (PopupState.GachaEffect);
		m_sUserInfo.FreeMonster = 0;
		UpdateValue (0.0f);
		SetView ();
	}

	void ArrowBonusComplete()
	{
		BackFadeOutBtn ();
		Transform oPopupGacha = ConstData.GetChildTransform (m_oManager.transform, PopupState.Bonus.ToString ());
		Transform oBtn = ConstData.GetChildTransform (oPopupGacha, "BtnOk");

		oBtn.gameObject.AddComponent<UIPanel> ();
		oBtn.GetComponent<UIPanel> ().sortingOrder = 10;
		ConstData.ChangeLayersRecursively (oBtn, "View");
		oBtn.gameObject.SetActive (false);
		oBtn.gameObject.SetActive (true);

		m_oArrow.SetActive (true);
		m_oArrow.transform.position = oBtn.position;
		m_oArrow.transform.localPosition += new Vector3 (0, 33f, 0);
	}
	/// <summary>
	/// Only "BtnOk" ends the bonus step and returns to the main menu.
	/// </summary>
	void PressGachaBonusComplete(string strBtn)
	{
		if("BtnOk" == strBtn)
		{
			m_oArrow.SetActive (false);
			m_sManager.SetState (STATE.Main);
			BackFadeInBtn ();
			SetView ();
		}
	}

	/// <summary>
	/// Highlights the same "BtnMain" control as ArrowMain, with the same 52-unit arrow offset.
	/// </summary>
	void ArrowBtnBattle()
	{
		BackFadeOutBtn();
		Transform oMain = ConstData.GetChildTransform (m_oManager.transform, "BtnMain");

		oMain.gameObject.AddComponent<UIPanel>();
		oMain.GetComponent<UIPanel>().sortingOrder = 10;
		ConstData.ChangeLayersRecursively (oMain, "View");
		oMain.gameObject.SetActive(false);
		oMain.gameObject.SetActive(true);

		m_oArrow.SetActive(true);
		m_oArrow.transform.position = oMain.position;
		m_oArrow.transform.localPosition += new Vector3(0.0f, 52f, 0f);
	}

	void StateWorldMap(string strBtn)
	{
		// The game manager switches state before the tutorial restores the button layer and the
		// background.
		GameManager.Instance.ChangeState (true);
		Transform oBtn = ConstData.GetChildTransform(m_oManager.transform, "BtnMain");
		ConstData.ChangeLayersRecursively (oBtn, "UI");
		m_oArrow.SetActive (false);
		BackFadeInBtn ();
		SetView ();
	}

	/// <summary>
	/// The "LA" child of "World" is moved to the View layer without adding a UIPanel, and the arrow
	/// sits 70 units above it.
	/// </summary>
	void ArrowQuest()
	{
		BackFadeOutBtn();

		GameObject oWorld = ConstData.GetChildTransform (m_oManager.transform, "World").gameObject;
		GameObject oFirstMap = oWorld.transform.FindChild ("LA").gameObject;
		ConstData.ChangeLayersRecursively (oFirstMap.transform, "View");

		m_oArrow.SetActive(true);
		m_oArrow.transform.position = oFirstMap.transform.position;
		m_oArrow.transform.localPosition += new Vector3(0.0f, 70f, 0f);
	}


	void SetStartDeck()
	{
		// SelectStage is set to 1 and SetStage is called with 0 before the deck screen opens.
		m_sGameData.SelectStage = 1;
		m_sGameData.SetStage (0);
		m_sManager.SetState (STATE.Deck);
		SetView ();
		m_oArrow.SetActive(false);
	}

	void ArrowHelper()
	{
		Transform oPanelDeck = ConstData.GetChildTransform(m_oManager.transform, "PanelDeck");
		Transform oDnBack = ConstData.GetChildTransform(oPanelDeck, "Dn0");
		Transform oDeckTeam = ConstData.GetChildTransform(oDnBack, "Team");
		// The friend slot is found through the path PanelDeck, Dn0, Team, FriendSlot. The last
		// step is a direct FindChild under Team.
		Transform oFriendSlot = oDeckTeam.FindChild("FriendSlot");

		ConstData.ChangeLayersRecursively (oFriendSlot, "View");

		m_oArrow.SetActive(true);
		m_oArrow.transform.position = oFriendSlot.position;
		m_oArrow.transform.localPosition += new Vector3 (0, 38f, 0);
	}

	void SetHelper()
	{
		m_sManager.SetState (STATE.Helper);
		SetView ();
		m_oArrow.SetActive (false);
	}

	void ArrowHelperList()
	{
		Transform oPanelHelper = ConstData.GetChildTransform(m_oManager.transform, "PanelHelper");
		Transform oFirstSlot = ConstData.GetChildTransform(oPanelHelper, "Slot0");

		ConstData.ChangeLayersRecursively (oFirstSlot, "View");

		m_oArrow.SetActive(true);
		m_oArrow.transform.position = oFirstSlot.position;
		m_oArrow.transform.localPosition += new Vector3 (0, 40f, 0);
	}

	/// <summary>
	/// The helper always comes from "Slot0", the slot ArrowHelperList pointed at, whatever name is
	/// passed in. StartGame then runs with that helper selected.
	/// </summary>
	void PressHelper(string strName)
	{
		Transform oPanelHelper = ConstData.GetChildTransform(m_oManager.transform, "PanelHelper");
		GameObject oSlot = ConstData.GetChildTransform(oPanelHelper, "Slot0").gameObject;
		HelperSlotScript sSlot = oSlot.GetComponent<HelperSlotScript>();
		GameManager.Instance.SelectHelper = sSlot.GetHelperInfo ();

		m_sManager.StartGame ();
	}
}
