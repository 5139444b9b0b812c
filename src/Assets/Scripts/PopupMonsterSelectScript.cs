/*
 * Shows a scrollable grid of the player's monsters for picking one: to swap into the current deck,
 * to choose as an upgrade target, or to mark as upgrade materials. OnInit calls
 * InitStateMonsterSelect, which picks a layout from MenuData's state and SelectMonsterState. It
 * then builds slots into the Mask/Control container from GameManager's sorted list, filtered by
 * m_MonsterGroup. Clicks reach OnPress with the clicked object, which edits shared MenuData
 * (material list, upgrade target, confirmed monster) or the current deck, then either rebuilds the
 * grid or destroys the popup and sets the manager's state. Long presses open a picture book popup
 * instead, and the Find methods search the built slots for particular monsters.
 */
using UnityEngine;
using System.Collections.Generic;

public class PopupMonsterSelectScript : PopupBaseScript
{
	/// <summary>
	/// Vertical step between grid rows, in local units of the Control container; rows go downward
	/// from y 150, so row 2 sits at 150 - 2 * 170 = -190.
	/// </summary>
	private const float SLOT_HEIGHT = 170.0f;
	/// <summary>
	/// Horizontal step between columns; with five columns starting at x -280, the last column sits
	/// at -280 + 4 * 130 = 240.
	/// </summary>
	private const float SLOT_WIDTH = 130.0f;

	void Start()
	{

	}

	/// <summary>
	/// Set once the popup starts closing through BtnMain or Escape, so a second press cannot clear
	/// the materials and change state a second time.
	/// </summary>
	bool bExit = false;

	/// <summary>
	/// Popup setup hook; all building is passed to InitStateMonsterSelect.
	/// </summary>
	public override void OnInit()
	{
		InitStateMonsterSelect();
	}

	/// <summary>
	/// Filter applied by IsMonsterType while building every grid, where ALL shows everything. The
	/// BtnTotal, BtnHero and BtnMonster presses change it and then rebuild the popup.
	/// </summary>
	private MONSTERGROUP m_MonsterGroup	= MONSTERGROUP.ALL;
	/// <summary>
	/// Returns whether a monster passes the current filter: MONSTER keeps only NORMAL view types,
	/// HERO keeps only HERO, and ALL or any other group keeps all.
	/// </summary>
	private bool IsMonsterType(MonsterData mData)
	{
		if(MONSTERGROUP.MONSTER == m_MonsterGroup)
		{
			if(MONSTERTYPE.NORMAL != mData.ViewType){
				return false;
			}
		}
		else if(MONSTERGROUP.HERO == m_MonsterGroup)
		{
			if(MONSTERTYPE.HERO != mData.ViewType){
				return false;
			}
		}	
		return true;
	}

	/// <summary>
	/// Builds the deck-swap layout. It labels the buttons, binds the sort button, and hides the
	/// group tabs and the ArrBtn row (OK and clear-all). It then fills the grid and scrolls to the
	/// top.
	/// </summary>
	private void InitDeckChange()
	{
		GameObject oMask		= transform.FindChild("Mask").gameObject;
		GameObject oBack		= transform.FindChild("UnderBack").gameObject;
		GameObject oTotal		= transform.FindChild("BtnTotal").gameObject;
		GameObject oHero		= transform.FindChild("BtnHero").gameObject;
		GameObject oMonster		= transform.FindChild("BtnMonster").gameObject;
		GameObject oSort		= transform.FindChild("BtnSort").gameObject;
        GameObject oArrBtn      = transform.FindChild("ArrBtn").gameObject;
        GameObject oOk			= oArrBtn.transform.FindChild ("BtnOk").gameObject;
        GameObject oCancel		= oArrBtn.transform.FindChild ("BtnAllCancel").gameObject;
        
		UILabel oMenuLabel		= ConstData.GetChildTransform(oBack.transform, "txtContent").GetComponent<UILabel>();
        UILabel oSortLabel		= ConstData.GetChildTransform(oSort.transform, "Label").GetComponent<UILabel>();
        UILabel oOkLabel		= oOk.transform.FindChild("Label").GetComponent<UILabel>();
        UILabel oCancelLabel		= oCancel.transform.FindChild("Label").GetComponent<UILabel>();
        
        
		oOkLabel.text	= Language.Get("BtnSelectLabel","Ui_Btn");
        oCancelLabel.text	= Language.Get("BtnClearAllLabel","Ui_Btn");
        oMenuLabel.text			= string.Empty;
		// The sort state's enum name is used as the language key, so the sort button shows the
		// name of the order the grid is built in.
		string sKey	= Language.Get(Singleton<GameManager>.Instance.MonsterSortState.ToString(), "Ui");
		oSortLabel.text = sKey;
		UIEventTrigger ctrl = oSort.GetComponent<UIEventTrigger>();
		ctrl.onClick = ConstData.CreateDelegate(this, "Press", oSort);

		oTotal.SetActive(false);
		oHero.SetActive(false);
		oMonster.SetActive(false);
		oArrBtn.SetActive(false);

		CreateDeckSlot();

		// Resetting to 0 after the rebuild puts the view back at the first row.
		transform.FindChild("ScrollBar").transform.GetComponent<UIScrollBar>().value = 0f;
	}

	/// <summary>
	/// Fills Control with one slot per owned monster for a deck swap, in GameManager's current sort
	/// order. In Change mode the first cell holds a BtnMinus slot for removing the deck member, so
	/// monsters start at cell 1.
	/// </summary>
	private void CreateDeckSlot()
	{
		GameObject oMask	= transform.FindChild("Mask").gameObject;
		GameObject oControl = oMask.transform.FindChild("Control").gameObject;

		List<MonsterInfo>	arrContainSlot	= Singleton<GameManager>.Instance.GetMonsterSort (Singleton<GameManager>.Instance.MonsterSortState);		
		// Unity's Destroy waits until the end of the frame, so childCount stays fixed while this
		// loop runs and every old slot is reached; the old slots stay under Control until then.
		for(int n = 0; n < oControl.transform.childCount; ++n)
		{
			Destroy(oControl.transform.GetChild(n).gameObject);
		}

		// Five slots per row: cell index ncnt maps to column ncnt % 5 and row ncnt / 5. For
		// example, ncnt 7 gives column 2, row 1, placed at (-280 + 2 * 130, 150 - 170) = (-20,
		// -20).
		const int iLineCnt	= 5;		
		float fXStart		= -280.0f;
		float fYStart		= 150.0f;
		// ncnt counts placed cells, not list entries, so monsters skipped by the filter leave no
		// gaps in the grid.
		int ncnt			= 0;

		int HaveCost		= Singleton<GameManager>.Instance.HaveCost;

		if( MenuData.SelectMonsterState == MonsterSelectState.Change ){
		
			// The loop runs one extra pass because pass 0 creates the BtnMinus cell; pass i then
			// shows list entry i - 1.
			for (int i = 0; i < arrContainSlot.Count + 1; i++) {
				int x = ncnt % iLineCnt;
				int y = ncnt / iLineCnt;

	
				if (0 == i) {
					GameObject oSlot = (GameObject)Instantiate (Singleton<DataManager>.Instance.MONSTERINFOSLOT);
					oSlot.name = "BtnMinus";
					oSlot.transform.parent = oControl.transform;
					oSlot.transform.localPosition = new Vector3 (fXStart + x * SLOT_WIDTH, fYStart - y * SLOT_HEIGHT, 0);
					oSlot.transform.localScale = Vector3.one;
					// Named BtnMinus so OnPress treats a press on it as removing the deck member,
					// not as a monster pick.
					oSlot.SendMessage ("SetMinusBtn");
					oSlot.GetComponent<UIEventTrigger> ().onClick = ConstData.CreateDelegate (this, "Press", oSlot);
				
					ncnt++;
				} else {
					int nIndex = i - 1;
					MonsterInfo oInfo = arrContainSlot [nIndex];
					if (!IsMonsterType (oInfo.GetMonsterData ()))
						continue;
					GameObject oSlot = (GameObject)Instantiate (Singleton<DataManager>.Instance.MONSTERINFOSLOT);
					oSlot.name = "Slot";
					oSlot.transform.parent = oControl.transform;
					oSlot.transform.localPosition = new Vector3 (fXStart + x * SLOT_WIDTH, fYStart - y * SLOT_HEIGHT, 0);
					oSlot.transform.localScale = Vector3.one;
					oSlot.SendMessage ("SetManager", m_sManager);
					oSlot.SendMessage ("SetMonsterInfo", oInfo);
					// ViewSelect receives the cost of the deck member being replaced, the same
					// figure OnPress later passes to IsCostOver.
					oSlot.SendMessage ("ViewSelect", MenuData.DeckSelectMonster.GetMonsterData ().Cost);

					oSlot.GetComponent<UIEventTrigger> ().onClick = ConstData.CreateDelegate (this, "Press", oSlot);

					// Long-pressing a slot opens its picture book entry through
					// LongPressMonsterSelect instead of selecting it.
					oSlot.GetComponent<LongTouch> ().CallBackParam = LongPressMonsterSelect;
					
					{
						MonsterInfoSlotScript oScript = oSlot.GetComponent<MonsterInfoSlotScript> ();
						// When MenuData.MonsterSelectGroup is HERO only heroes can be chosen;
						// otherwise only NORMAL monsters can. The rest stay visible but lose their
						// collider so they take no clicks, get a 0.3 gray icon and are marked
						// SetNotUse.
						if (MONSTERGROUP.HERO == MenuData.MonsterSelectGroup) {
							if (oInfo.GetMonsterData ().ViewType != MONSTERTYPE.HERO) {
								oSlot.GetComponent<BoxCollider> ().enabled = false;
								oSlot.transform.FindChild ("Icon").GetComponent<UI2DSprite> ().color = new Vector4 (0.3f, 0.3f, 0.3f, 1f);
								oScript.SetNotUse ();
							}
						} else {
							if (MONSTERTYPE.NORMAL != oInfo.GetMonsterData ().ViewType) {
								oSlot.GetComponent<BoxCollider> ().enabled = false;
								oSlot.transform.FindChild ("Icon").GetComponent<UI2DSprite> ().color = new Vector4 (0.3f, 0.3f, 0.3f, 1f);
								oScript.SetNotUse ();
							}
						}
					}	
					ncnt++;
				}
			}		
		}
		else{
			// Add and LeaderChange path: there is no minus cell, so monsters start at cell 0.
			for (int i = 0; i < arrContainSlot.Count; ++i) {		

				int x = ncnt % iLineCnt;
				int y = ncnt / iLineCnt;	

				MonsterInfo oInfo	= arrContainSlot [i];		
				if(!IsMonsterType(oInfo.GetMonsterData()))
					continue;			
	
				GameObject oSlot	= (GameObject)Instantiate (Singleton<DataManager>.Instance.MONSTERINFOSLOT);
				oSlot.name			= "Slot";		
				oSlot.transform.parent = oControl.transform;
				oSlot.transform.localPosition = new Vector3 (fXStart + x * SLOT_WIDTH, fYStart - y * SLOT_HEIGHT, 0);
				oSlot.transform.localScale = Vector3.one;		
				oSlot.SendMessage ("SetManager", m_sManager);
				oSlot.SendMessage ("SetMonsterInfo", oInfo);

				// A leader change passes the current member's cost; any other state passes 0,
				// matching OnPress, which uses 0 for Add.
				if( MenuData.SelectMonsterState == MonsterSelectState.LeaderChange ){
					oSlot.SendMessage ("ViewSelect", MenuData.DeckSelectMonster.GetMonsterData ().Cost);
				}
				else{
					int ncost = 0;
					oSlot.SendMessage ("ViewSelect", ncost);
				}

				oSlot.GetComponent<UIEventTrigger> ().onClick = ConstData.CreateDelegate (this, "Press", oSlot);

				{
					MonsterInfoSlotScript oScript = oSlot.GetComponent<MonsterInfoSlotScript> ();
					if (MONSTERGROUP.HERO == MenuData.MonsterSelectGroup) {
						if (oInfo.GetMonsterData ().ViewType != MONSTERTYPE.HERO) {
							oSlot.GetComponent<BoxCollider> ().enabled = false;
							// Same dimming as the Change path, done through the slot script's own
							// icon colour setter.
							oScript.SetMosnterIconColor (new Vector4 (0.3f, 0.3f, 0.3f, 1f));
							oScript.SetNotUse ();
						}
					} else {
						if (MONSTERTYPE.NORMAL != oInfo.GetMonsterData ().ViewType) {
							oSlot.GetComponent<BoxCollider> ().enabled = false;
							oScript.SetMosnterIconColor (new Vector4 (0.3f, 0.3f, 0.3f, 1f));
							oScript.SetNotUse ();
						}
					}
				}
				ncnt++;

				oSlot.GetComponent<LongTouch> ().CallBackParam = LongPressMonsterSelect;
			}
		}
	}

	/// <summary>
	/// Builds the upgrade material screen. It shows the ArrBtn row (OK, clear all and cost), labels
	/// it, highlights the tab for m_MonsterGroup and binds every button to Press. It then fills the
	/// grid with CreateMaterialSlot.
	/// </summary>
	private void InitMaterial()
	{
		GameObject oMask		= transform.FindChild("Mask").gameObject;
		GameObject oControl		= oMask.transform.FindChild("Control").gameObject;	
		GameObject oBack		= transform.FindChild("UnderBack").gameObject;
		GameObject oTotal		= transform.FindChild("BtnTotal").gameObject;
		GameObject oHero		= transform.FindChild("BtnHero").gameObject;
		GameObject oMonster		= transform.FindChild("BtnMonster").gameObject;
		GameObject oSort		= transform.FindChild("BtnSort").gameObject;
		GameObject oArrBtn		= transform.FindChild("ArrBtn").gameObject;
		GameObject oOk			= oArrBtn.transform.FindChild("BtnOk").gameObject;
		GameObject oCancel		= oArrBtn.transform.FindChild("BtnAllCancel").gameObject;
		GameObject oCostBack	= oArrBtn.transform.FindChild("CostBack").gameObject;
		UILabel oMenuLabel		= ConstData.GetChildTransform(oBack.transform, "txtContent").GetComponent<UILabel>();
		UILabel oSortLabel		= oSort.transform.FindChild("TabBack").transform.FindChild("Label").GetComponent<UILabel>();
		UILabel oOkLabel		= oOk.transform.FindChild("Label").GetComponent<UILabel>();
		UILabel oCancelLabel	= oCancel.transform.FindChild("Label").GetComponent<UILabel>();

		{
			UISprite oAllTab	= oTotal.transform.FindChild("TabBack").GetComponent<UISprite>();
			UISprite oHeroTab	= oHero.transform.FindChild("TabBack").GetComponent<UISprite>();
			UISprite oNormalTab	= oMonster.transform.FindChild("TabBack").GetComponent<UISprite>();	

			oArrBtn.SetActive (true);

			oOkLabel.text			= Language.Get("BtnSelectLabel","Ui_Btn");
			oCancelLabel.text		= Language.Get("BtnClearAllLabel","Ui_Btn");

			oMenuLabel.text			= string.Empty;
			string sKey				= Language.Get(Singleton<GameManager>.Instance.MonsterSortState.ToString(), "Ui");
			oSortLabel.text			= sKey;

			// All three tabs are first set to their Off sprites, then only the one matching
			// m_MonsterGroup is switched On.
			oTotal.GetComponent<UISprite> ().spriteName = Language.Get ("BtnTabAllOff", "Ui");
			oHero.GetComponent<UISprite> ().spriteName = Language.Get ("BtnTabHeroOff", "Ui");
			oMonster.GetComponent<UISprite> ().spriteName = Language.Get ("BtnTabNormalOff", "Ui");

			oAllTab.spriteName		= "TabVitalOff";
			oHeroTab.spriteName		= "TabVitalOff";
			oNormalTab.spriteName	= "TabVitalOff";

			switch(m_MonsterGroup){
			case MONSTERGROUP.ALL:	
				oTotal.GetComponent<UISprite> ().spriteName = Language.Get ("BtnTabAllOn", "Ui");
				
				oAllTab.spriteName = "TabVitalOn";
				break;
			case MONSTERGROUP.HERO:
				oHero.GetComponent<UISprite> ().spriteName = Language.Get ("BtnTabHeroOn", "Ui");
				
				oHeroTab.spriteName = "TabVitalOn";
				break;
			case MONSTERGROUP.MONSTER:
				oMonster.GetComponent<UISprite> ().spriteName = Language.Get ("BtnTabNormalOn", "Ui");
				
				oNormalTab.spriteName = "TabVitalOn";
				break;
			}
			
			oTotal.GetComponent<UIEventTrigger>().onClick   = ConstData.CreateDelegate(this, "Press", oTotal);
			oHero.GetComponent<UIEventTrigger>().onClick    = ConstData.CreateDelegate(this, "Press", oHero);
			oMonster.GetComponent<UIEventTrigger>().onClick = ConstData.CreateDelegate(this, "Press", oMonster);

			UIEventTrigger ctrl = oOk.GetComponent<UIEventTrigger>();
			ctrl.onClick = ConstData.CreateDelegate(this, "Press", oOk);

			UIEventTrigger ctrl2 = oCancel.GetComponent<UIEventTrigger>();
			ctrl2.onClick = ConstData.CreateDelegate(this, "Press", oCancel);

			UIEventTrigger ctrl3 = oSort.GetComponent<UIEventTrigger>();
			ctrl3.onClick = ConstData.CreateDelegate(this, "Press", oSort);

			// The tab buttons are bound and then deactivated; while inactive they receive no
			// clicks.
			oTotal.SetActive(false);
			oHero.SetActive(false);
			oMonster.SetActive(false);
		}

		CreateMaterialSlot();
	}
	/// <summary>
	/// Fills the grid for choosing upgrade materials. Each created slot is also recorded in
	/// MenuData.AllCreateObject, so later material toggles can refresh highlights without a
	/// rebuild.
	/// </summary>
	private void CreateMaterialSlot()
	{
		GameObject oMask	= transform.FindChild("Mask").gameObject;
		GameObject oControl = oMask.transform.FindChild("Control").gameObject;

		List<MonsterInfo>	arrContainSlot		= Singleton<GameManager>.Instance.GetMonsterSort (Singleton<GameManager>.Instance.MonsterSortState);
		List<MonsterInfo> arrGroupDeck					= Singleton<GameManager>.Instance.GetMonsterGroup(MenuData.MonsterSelectGroup);
		for(int n = 0; n < oControl.transform.childCount; ++n)
		{
			Destroy(oControl.transform.GetChild(n).gameObject);
		}
		
		float fXStart		= -280.0f;
		float fYStart		= 150.0f;
		int ncnt			= 0;
		
		int HaveCost		= Singleton<GameManager>.Instance.HaveCost;

		// Cleared before rebuilding so the list holds only the slots of this grid.
		MenuData.AllCreateObject.Clear();

		for(int i = 0; i < arrContainSlot.Count; ++i)
		{		
			int x = ncnt % 5;
			int y = ncnt / 5;
			MonsterInfo oInfo	= arrContainSlot [i];
			if(!IsMonsterType(oInfo.GetMonsterData()))
				continue;

			GameObject oSlot	= (GameObject)Instantiate (Singleton<DataManager>.Instance.MONSTERINFOSLOT);
			oSlot.name			= "Slot";		
			oSlot.transform.parent = oControl.transform;
			oSlot.transform.localPosition = new Vector3 (fXStart + x * SLOT_WIDTH, fYStart - y * SLOT_HEIGHT, 0);
			oSlot.transform.localScale = Vector3.one;		
			oSlot.SendMessage ("SetManager", m_sManager);

			// The monster chosen as the upgrade target is flagged on its slot; a null
			// DeckUpgradeMonster skips the flag.
			if(MenuData.DeckUpgradeMonster != null &&
			   oInfo.id == MenuData.DeckUpgradeMonster.GetMonsterInfo().id)
			{
				oSlot.SendMessage ("SetUpgradeMonster");
			}
			oSlot.SendMessage ("SetMonsterInfo", oInfo);
			oSlot.SendMessage ("ViewDontSelect");
			oSlot.GetComponent<UIEventTrigger>().onClick = ConstData.CreateDelegate(this, "Press", oSlot);	
			
			{
				MonsterInfoSlotScript oScript	= oSlot.GetComponent<MonsterInfoSlotScript>();
			}
			MenuData.AllCreateObject.Add(oSlot);
			ncnt++;

			oSlot.GetComponent<LongTouch> ().CallBackParam = LongPressMonsterSelect;
		}
		// Applies the current material selection to every slot just created, then resets scrolling
		// and recomputes the gold cost.
		SetMaterialMonster();
		UIScrollBar oScroll	= transform.FindChild("ScrollBar").transform.GetComponent<UIScrollBar>();
		// The scroll bar is shrunk vertically to 0.8 on this screen, where the ArrBtn row is
		// shown.
		oScroll.transform.localScale = new Vector3(1f,0.8f,1f);
		oScroll.value	= 0f;

		SetUpgradeCost(); 
	}

	/// <summary>
	/// Charges (target level + 1) * 100 gold per chosen material, then writes the count, the total
	/// and MenuData.UpgradeGold. For a target at Lv 4 with 3 materials, the total is 3 * 500 =
	/// 1500; an empty list gives 0. MenuData.DeckUpgradeMonster must be set, since its info
	/// supplies the level.
	/// </summary>
	private void SetUpgradeCost()
	{
		UILabel oCostLabel			= ConstData.GetChildTransform(transform, "txtSellGold").GetComponent<UILabel>();
		UILabel oSelectLabel		= ConstData.GetChildTransform(transform, "txtCheck").GetComponent<UILabel>();
		int nCost					= 0;
		{
			nCost						= 0;

			MonsterInfo oInfo			= MenuData.DeckUpgradeMonster.GetMonsterInfo ();
			for(int i = 0; i < MenuData.ListMonsterMaterial.Count; ++i)
			{		
				Deck oUse				= MenuData.ListMonsterMaterial[i];
				MonsterInfo oMaterial	= oUse.GetMonsterInfo();
				MonsterData oMData		= oUse.GetMonsterData();

                // The price depends only on the target's level; the material data read above does
                // not change it.
                nCost += ((oInfo.Lv + 1) * 100);
			}
		}
		
		oSelectLabel.text				= MenuData.ListMonsterMaterial.Count.ToString();
		oCostLabel.text					= nCost.ToString();
		MenuData.UpgradeGold			= nCost;
	}

	/// <summary>
	/// Sends the current material list to each slot recorded in AllCreateObject so they redraw
	/// their selected state. OnPress calls this after every material add or remove.
	/// </summary>
	private void SetMaterialMonster()
	{
		for(int i = 0; i < MenuData.AllCreateObject.Count; ++i)
		{
			GameObject oObject		= MenuData.AllCreateObject[i];
			oObject.SendMessage("ViewMaterialSelect", MenuData.ListMonsterMaterial);
			oObject.SendMessage("ViewMaterialDeckSelect");
		}
	}

	/// <summary>
	/// Entry point for building the popup, rerun after a tab press or clear-all. In the upgrade
	/// state, Material mode goes to InitMaterial and other modes build the target-pick grid inline;
	/// every other state goes to InitDeckChange.
	/// </summary>
	private void InitStateMonsterSelect()
	{
        UIScrollBar scbar = transform.FindChild("ScrollBar").GetComponent<UIScrollBar>();
        // Scroll changes go to OnScrollChange, which plays a sound only while m_bTouch is set.
        scbar.onChange = ConstData.CreateDelegate(this, "OnScrollChange", null);

		// During the menu tutorial the scroll bar component is disabled.
		if(Singleton<GameManager>.Instance.IsMenuTutorialStage){
			scbar.enabled = false;
		}

		if(MenuData.IsState(STATE.MonsterUpgrade))
		{
			if(MonsterSelectState.Material == MenuData.SelectMonsterState)
			{
				InitMaterial();
			}
			else
			{
				// Upgrade target pick: same tab and sort setup as InitMaterial, but the ArrBtn row
				// is hidden and the grid comes from CreateMonsterUpgrade.
				GameObject oMask			= transform.FindChild("Mask").gameObject;
				GameObject oBack			= transform.FindChild("UnderBack").gameObject;
				GameObject oTotal			= transform.FindChild("BtnTotal").gameObject;
				GameObject oHero			= transform.FindChild("BtnHero").gameObject;
				GameObject oMonster			= transform.FindChild("BtnMonster").gameObject;
				GameObject oSort			= transform.FindChild("BtnSort").gameObject;
				GameObject oArrBtn			= transform.FindChild("ArrBtn").gameObject;

						 
				GameObject oControl			= oMask.transform.FindChild("Control").gameObject;				
				UILabel oMenuLabel			= ConstData.GetChildTransform(oBack.transform, "txtContent").GetComponent<UILabel>();
				UILabel oSortLabel			= ConstData.GetChildTransform(oSort.transform, "Label").GetComponent<UILabel>();

			
				UISprite oAllTab			= oTotal.transform.FindChild("TabBack").GetComponent<UISprite>();
				UISprite oHeroTab			= oHero.transform.FindChild("TabBack").GetComponent<UISprite>();
				UISprite oNormalTab			= oMonster.transform.FindChild("TabBack").GetComponent<UISprite>();	

				oTotal.GetComponent<UISprite>().spriteName = Language.Get ("BtnTabAllOff", "Ui");
				oHero.GetComponent<UISprite>().spriteName = Language.Get ("BtnTabHeroOff", "Ui");
				oMonster.GetComponent<UISprite>().spriteName = Language.Get ("BtnTabNormalOff", "Ui");

				oAllTab.spriteName			= "TabVitalOff";
				oHeroTab.spriteName			= "TabVitalOff";
				oNormalTab.spriteName		= "TabVitalOff";

				
				oMenuLabel.text				= string.Empty;
				string sKey					= Language.Get(Singleton<GameManager>.Instance.MonsterSortState.ToString(), "Ui");
				oSortLabel.text				= sKey;

				switch(m_MonsterGroup){
				case MONSTERGROUP.ALL:	
					oTotal.GetComponent<UISprite>().spriteName = Language.Get ("BtnTabAllOn", "Ui");

					oAllTab.spriteName		= "TabVitalOn";
					break;
				case MONSTERGROUP.HERO:
					oHero.GetComponent<UISprite>().spriteName = Language.Get ("BtnTabHeroOn", "Ui");

					oHeroTab.spriteName		= "TabVitalOn";
					break;
				case MONSTERGROUP.MONSTER:
					oMonster.GetComponent<UISprite>().spriteName = Language.Get ("BtnTabNormalOn", "Ui");

					oNormalTab.spriteName	= "TabVitalOn";
					break;
				}
				
				oTotal.GetComponent<UIEventTrigger>().onClick	= ConstData.CreateDelegate(this, "Press", oTotal);
				oHero.GetComponent<UIEventTrigger>().onClick	= ConstData.CreateDelegate(this, "Press", oHero);
				oMonster.GetComponent<UIEventTrigger>().onClick	= ConstData.CreateDelegate(this, "Press", oMonster);
				oSort.GetComponent<UIEventTrigger>().onClick	= ConstData.CreateDelegate(this, "Press", oSort);

				transform.FindChild("ScrollBar").transform.GetComponent<UIScrollBar>().value = 0f;
				List<MonsterInfo>	arrContainSlot		= Singleton<GameManager>.Instance.GetMonsterSort (Singleton<GameManager>.Instance.MonsterSortState);

				oTotal.SetActive(false);
				oHero.SetActive(false);
				oMonster.SetActive(false);
				CreateMonsterUpgrade(oControl, arrContainSlot);
				oArrBtn.SetActive(false);
			}
		}
		else
		{
			InitDeckChange();	
		}
	}

	/// <summary>
	/// Destroy takes effect only at the end of the frame, so the SetState call after it still runs
	/// on this object.
	/// </summary>
	private void Quit(STATE eState)
	{
		Destroy(gameObject);
		m_sManager.SetState(eState);
	}
	/// <summary>
	/// Returns to whichever of Deck, MonsterTeam or MonsterUpgrade is current; in any other state
	/// nothing happens and the popup stays open.
	/// </summary>
	private void QuitSelect()
	{	
		if(MenuData.IsState(STATE.Deck)){			
			Quit(STATE.Deck);
		}
		else if(MenuData.IsState(STATE.MonsterTeam)){			
			Quit(STATE.MonsterTeam);
		}
		else if(MenuData.IsState(STATE.MonsterUpgrade)){			
			Quit(STATE.MonsterUpgrade);	
		}
	}

    public void OnScrollChange(GameObject oBtn)
    {
        if (m_bTouch)
        {
            Singleton<SoundManager>.Instance.PlayOnPressBtn(SFXINDEX.BUTTONSELECT);
        }
    }

	/// <summary>
	/// Dispatches on the clicked object's name. Tab and clear-all presses rebuild the popup, while
	/// OK and BtnMain close it. Slot presses are handled one way in the upgrade state (target pick
	/// or material toggle) and another way in the deck states (swap a monster in).
	/// </summary>
	public override void OnPress(GameObject oBtn)
	{
        Singleton<SoundManager>.Instance.PlayBtn(SFXINDEX.BUTTONSELECT);

        // bExit lets the close run once; the material list is cleared so a cancelled selection is
        // not carried back.
        if ("BtnMain" == oBtn.name && (false == bExit)){

			bExit = true;
			MenuData.ListMonsterMaterial.Clear();
			QuitSelect();			
		}
		else if("BtnMinus" == oBtn.name){
			
			// With the ALL group, a member can be removed only while IsNormalMonster finds at
			// least two entries in slots below 6; other groups remove without this check.
			if( MONSTERGROUP.ALL == MenuData.MonsterSelectGroup ){
			
				if(IsNormalMonster()){
				
					Singleton<GameManager>.Instance.CurrentDeck.DelDeck(MenuData.DeckSelectMonster.id);			
					QuitSelect();
					
				}
				else{

					string sMessage		= Language.Get("NotMonsterDel", "Ui").Replace("\\n", "\n");
					m_sManager.CreatePopupMessage(gameObject, sMessage);
				}		
			}
			else{
				Singleton<GameManager>.Instance.CurrentDeck.DelDeck(MenuData.DeckSelectMonster.id);			
				QuitSelect();
			}
	        	    	
		}
		else if ("BtnConfirm" == oBtn.name)
		{
			QuitSelect();
		}
		else if("BtnTotal" == oBtn.name){
			m_MonsterGroup	= MONSTERGROUP.ALL;			
			InitStateMonsterSelect();
		}
		else if("BtnHero" == oBtn.name){
			m_MonsterGroup	= MONSTERGROUP.HERO;									
			InitStateMonsterSelect();
		}
		else if("BtnMonster" == oBtn.name){
			m_MonsterGroup	= MONSTERGROUP.MONSTER;
			InitStateMonsterSelect();
		}
		else if("BtnSort" == oBtn.name){
			m_sManager.AddPopup(gameObject, AddPopup.Sort);
		}
		else if("BtnOk" == oBtn.name){
			// OK closes only once at least one material is chosen; with none it shows a message
			// instead.
			if(0 < MenuData.ListMonsterMaterial.Count)
			{
				QuitSelect();
			}
			else
			{
				m_sManager.CreatePopupMessage(gameObject, Language.Get("EnrollPopUp", "Ui").Replace("\\n", "\n"));
			}
		}
		else if("BtnAllCancel" == oBtn.name){
            // Clear-all empties the shared material list and rebuilds the whole popup so every
            // slot redraws.
            if (0 < MenuData.ListMonsterMaterial.Count)
            {
                MenuData.ListMonsterMaterial.Clear();
                InitStateMonsterSelect();
            }
            else
            {
                m_sManager.CreatePopupMessage(gameObject, Language.Get("ClearMonsterPopUp", "Ui").Replace("\\n", "\n"));
            }
		}

		else if(oBtn.name.Contains("Slot")){
			if(MenuData.IsState(STATE.MonsterUpgrade)){
				// Upgrade mode: the press picks the upgrade target. A hero not accepted by
				// ConstData.IsContainHeroMosnter is ignored with no message, and a monster already
				// in the material list cannot become the target.
				if(MonsterSelectState.Upgrade == MenuData.SelectMonsterState){
			   		MonsterInfoSlotScript oScript = oBtn.GetComponent<MonsterInfoSlotScript>();
					if(oScript.Info.MonsterType == MONSTERTYPE.HERO && !ConstData.IsContainHeroMosnter(oScript.Info.GetMonsterData())){
						return;
					}
				   	MenuData.ConfirmMonster	= oScript.Info;			
				   	if(false == MenuData.IsContainSelectDeck(MenuData.ConfirmMonster.GetMonsterDeck(), MenuData.ListMonsterMaterial))
				   	{
				   		MenuData.DeckUpgradeMonster			= oScript.Info.GetMonsterDeck();
				
				   		// On success the popup closes and the manager returns to MonsterUpgrade
				   		// with DeckUpgradeMonster set.
				   		Destroy(gameObject);
				   		m_sManager.SetState(STATE.MonsterUpgrade);				
				   	}
				   	else
				   	{
				   		string sMessage	=  Language.Get("NotSelect", "Ui").Replace("\\n", "\n");
				   		m_sManager.CreatePopupMessage(gameObject, sMessage);
				   	}
				}
				else{
					// Material mode: the press toggles the monster. An already chosen monster is
					// removed. The upgrade target, an IsSelect slot or a liked monster is refused.
					// Any pick once 8 are chosen is refused. Because removal is checked first, a
					// full list can still be trimmed.
					MonsterInfoSlotScript oScript	= oBtn.GetComponent<MonsterInfoSlotScript>();		
					// A Deck is built from the monster id so it can be compared with the list
					// entries and the target.
					Deck oDeck							= new Deck(oScript.Info.id);
					MonsterInfo oDontMonster			= oScript.Info;

					if(MenuData.IsContainSelectDeck(oDeck, MenuData.ListMonsterMaterial)){
						
						MenuData.RemoveContainSelectDeck(oDeck, MenuData.ListMonsterMaterial);
						SetMaterialMonster();
						SetUpgradeCost();
					}
					else if(MenuData.DeckUpgradeMonster != null && MenuData.DeckUpgradeMonster.IsSame(oDeck))
					{					
						string sMessage	=  Language.Get("NotSelect", "Ui").Replace("\\n", "\n");;
						m_sManager.CreatePopupMessage(gameObject, sMessage);
					}
					else if(8 <= MenuData.ListMonsterMaterial.Count)
					{			
						string sMessage	=  Language.Get("OverSelect", "Ui").Replace("\\n", "\n");;
						m_sManager.CreatePopupMessage(gameObject, sMessage);
					}
					else if(oScript.IsSelect())
					{				
						string sMessage	=  Language.Get("NotSelect", "Ui").Replace("\\n", "\n");;
						m_sManager.CreatePopupMessage(gameObject, sMessage);
					}				
					else if(oDontMonster != null && oDontMonster.IsLike)
					{					
						string sMessage	=  Language.Get("NotSelect", "Ui").Replace("\\n", "\n");;
						m_sManager.CreatePopupMessage(gameObject, sMessage);
					}
					else
					{
						MenuData.ListMonsterMaterial.Add(oDeck);
						SetMaterialMonster();
						SetUpgradeCost();
					}
				}
			}
			else{
				// Deck states: the allowance is the replaced member's cost, or 0 in Add state. A
				// slot passes if it is not already in the current deck and IsCostOver does not
				// reject it.
				int ncost					= 0;
				if(MonsterSelectState.Add != MenuData.SelectMonsterState){
						
					ncost					= MenuData.DeckSelectMonster.GetMonsterData().Cost;
				}
				
				MonsterInfoSlotScript oScript	= oBtn.GetComponent<MonsterInfoSlotScript>();		
				if(false == oScript.IsCurDeckSelect() && 
				  		false == oScript.IsCostOver(ncost))
				{
					// Heroes not accepted by ConstData.IsContainHeroMosnter are ignored without a
					// message.
					if(MONSTERTYPE.HERO == oScript.GetMonsterData.ViewType && !ConstData.IsContainHeroMosnter(oScript.GetMonsterData)){
						return;
					}
					MenuData.ConfirmMonster		= oScript.Info;
					
					// Destroy is deferred to the end of the frame, so the deck change and
					// QuitSelect below still run.
					Destroy(gameObject);
					
					if(MenuData.ConfirmMonster == null) return;
					
					// The chosen monster goes into deck position MenuData.DeckIndex, and its id is
					// then passed to ManagerNew.DelMonster.
					Singleton<GameManager>.Instance.CurrentDeck.ChangeDeck(MenuData.ConfirmMonster.id, MenuData.DeckIndex);
					MenuData.ManagerNew.DelMonster(oScript.Info.id);
					
					QuitSelect();
				}
				else{
					
					string sMessage		=  Language.Get("NotSelect", "Ui").Replace("\\n", "\n");;
					m_sManager.CreatePopupMessage(gameObject, sMessage);
				}		
			}
	    }   
	}

	/// <summary>
	/// Checks for the Escape key every frame.
	/// </summary>
	void Update()
	{
		InputBack();
	}

	/// <summary>
	/// Escape acts like BtnMain, but not during the menu tutorial or while m_bTouch is unset, and
	/// only once per popup because of bExit.
	/// </summary>
	private void InputBack()
	{
		if(Input.GetKeyDown(KeyCode.Escape)){
			if(!Singleton<GameManager>.Instance.IsMenuTutorialStage && m_bTouch){
				if(false ==bExit){

					bExit = true;
					MenuData.ListMonsterMaterial.Clear();
					QuitSelect();
				}
			}
		}
	}

	/// <summary>
	/// Builds the target-pick grid from the given list with the same five-column layout and filter
	/// as the other grids. These slots show the material selection but are not recorded in
	/// AllCreateObject.
	/// </summary>
	private void CreateMonsterUpgrade(GameObject oControl, List<MonsterInfo> arrContainSlot)
	{
		GameObject oMask		= transform.FindChild("Mask").gameObject;

		for(int n = 0; n < oControl.transform.childCount; ++n)
		{
			Destroy(oControl.transform.GetChild(n).gameObject);
		}
		
		float fXStart			= -280.0f;
		float fYStart			= 150.0f;
		
		int HaveCost			= Singleton<GameManager>.Instance.HaveCost;

		int i					= 0;
		int ncnt				= 0;
		for(; i < arrContainSlot.Count; ++i)
		{
			int x				= ncnt % 5;
			int y				= ncnt / 5;
			
			MonsterInfo oInfo	= arrContainSlot [i];	
			if(!IsMonsterType(oInfo.GetMonsterData()))
				continue;
			
			GameObject oSlot	= (GameObject)Instantiate (Singleton<DataManager>.Instance.MONSTERINFOSLOT);
			oSlot.name			= "Slot";	
			
			oSlot.transform.parent = oControl.transform;
			oSlot.transform.localPosition = new Vector3 (fXStart + x * SLOT_WIDTH, fYStart - y * SLOT_HEIGHT, 0);
			oSlot.transform.localScale = Vector3.one;
			
			oSlot.SendMessage ("SetManager", m_sManager);
			oSlot.SendMessage ("SetMonsterInfo", oInfo);
			
			oSlot.SendMessage ("ViewMaterialSelect", MenuData.ListMonsterMaterial);
			oSlot.GetComponent<UIEventTrigger>().onClick = ConstData.CreateDelegate(this, "Press", oSlot);
			
			MonsterInfoSlotScript oScript	= oSlot.GetComponent<MonsterInfoSlotScript>();
			
			oSlot.GetComponent<LongTouch>().CallBackParam = LongPressMonsterSelect;
			ncnt++;
		}	

		transform.FindChild("ScrollBar").transform.GetComponent<UIScrollBar>().value = 0f;
	}

	/// <summary>
	/// Opens the picture book for the long-pressed slot after destroying this popup. Hero view
	/// types go to PictureBookHero and others to PictureBookMonster; the home button is hidden and
	/// the new popup is sent SetExitPopup true.
	/// </summary>
	private void LongPressMonsterSelect(GameObject oBtn)
	{
		Destroy(gameObject);
		
		MonsterData sMonsterData		= oBtn.GetComponent<MonsterInfoSlotScript>().GetMonsterData;	
		MenuData.InfoMonsterData		= sMonsterData;
		MenuData.ConfirmMonster			= oBtn.GetComponent<MonsterInfoSlotScript>().Info;
		
		m_sManager.SetBtnHome(false);
		if(MONSTERTYPE.HERO == MenuData.InfoMonsterData.ViewType)
		{
			m_sManager.SetPopupState(PopupState.PictureBookHero);
			m_sManager.m_oControlPopup.SendMessage("SetExitPopup", true);
		}
		else
		{
			m_sManager.SetPopupState(PopupState.PictureBookMonster);
			m_sManager.m_oControlPopup.SendMessage("SetExitPopup", true);
		}
	}

	/// <summary>
	/// Returns the first slot in grid order that shows a hero IsSelect reports as not selected, or
	/// null if none does.
	/// </summary>
	public Transform FindGachaHero()
    {
        GameObject oControl	= ConstData.GetChildTransform(transform, "Control").gameObject;

        for (int i = 0; i < oControl.transform.childCount; ++i)
        {
            GameObject oSlot					= oControl.transform.GetChild (i).gameObject;
                
            MonsterInfoSlotScript oScript		= oSlot.GetComponent<MonsterInfoSlotScript>();
            MonsterInfo oInfo					= oScript.Info;
            MonsterData oData					= oInfo.GetMonsterData();

            if(MONSTERTYPE.HERO == oData.ViewType && false == oScript.IsSelect())
            {
                return oSlot.transform;
            }
            
        }
        return null;
    }

	/// <summary>
	/// Returns the first hero slot whose strDnaType is "DA", or null; IsSelect is not checked here.
	/// </summary>
	public Transform FindPangPang()
    {
		GameObject oControl	= ConstData.GetChildTransform(transform, "Control").gameObject;
        
		for (int i = 0; i < oControl.transform.childCount; ++i)
        {
			GameObject oSlot					= oControl.transform.GetChild (i).gameObject;
					
        	MonsterInfoSlotScript oScript		= oSlot.GetComponent<MonsterInfoSlotScript>();
        	MonsterInfo oInfo					= oScript.Info;
        	MonsterData oData					= oInfo.GetMonsterData();

			if(MONSTERTYPE.HERO == oData.ViewType && oData.strDnaType == "DA")
        	{
				return oSlot.transform;
			}
			
		}
		return null;
   }


	/// <summary>
	/// Stores in m_tBtn the first hero slot with strDnaType "CC" and BaseElement W, skipping the
	/// BtnMinus cell. With no match, m_tBtn keeps its previous value.
	/// </summary>
	public void FindWoolpee()
	{
		GameObject oControl	= ConstData.GetChildTransform(transform, "Control").gameObject;
		
		for (int i = 0; i < oControl.transform.childCount; ++i)
		{
			GameObject oSlot					= oControl.transform.GetChild (i).gameObject;
			if("BtnMinus" == oSlot.name)continue;
							
			MonsterInfo oInfo					= oSlot.GetComponent<MonsterInfoSlotScript>().Info;
			MonsterData oData					= oInfo.GetMonsterData();
			if(oData.strDnaType == "CC" && oData.BaseElement == ELEMENT.W && oData.ViewType == MONSTERTYPE.HERO){
				
				m_tBtn	= oSlot.transform;
				return;
			}						
		}
	}

	/// <summary>
	/// Stores in m_tBtn the first NORMAL slot of element T whose IsUseDeck is set, or null when
	/// none matches.
	/// </summary>
	public void FindTreeMonster()
	{
		GameObject oControl	= ConstData.GetChildTransform(transform, "Control").gameObject;
		
		for (int i = 0; i < oControl.transform.childCount; ++i)
		{
			GameObject oSlot					= oControl.transform.GetChild (i).gameObject;
			if("BtnMinus" == oSlot.name)continue;
							
			MonsterInfoSlotScript oScript		= oSlot.GetComponent<MonsterInfoSlotScript>();
			MonsterInfo oInfo					= oSlot.GetComponent<MonsterInfoSlotScript>().Info;
			MonsterData oData					= oInfo.GetMonsterData();

			if(oData.BaseElement == ELEMENT.T && MONSTERTYPE.NORMAL == oData.ViewType && oScript.IsUseDeck){
				
				m_tBtn	= oSlot.transform;
				return;
			}						
		}
		m_tBtn	= null;
	}

	/// <summary>
	/// Returns the first NORMAL slot of element T with BaseDna 0, or null; it reaches Control
	/// through the direct Mask/Control path.
	/// </summary>
	public Transform FindATree()
	{
		GameObject oMask	= transform.FindChild("Mask").gameObject;
		GameObject oControl = oMask.transform.FindChild("Control").gameObject;
		
		for (int i = 0; i < oControl.transform.childCount; ++i)
		{
			Transform oSlot					= oControl.transform.GetChild (i);
			
			MonsterInfoSlotScript oScript		= oSlot.GetComponent<MonsterInfoSlotScript>();
			MonsterData oInfo					= oScript.GetMonsterData;

			if(0 == oInfo.BaseDna && ELEMENT.T == oInfo.BaseElement && MONSTERTYPE.NORMAL == oInfo.ViewType){
				
				return oSlot;
			}			
		}
		return null;
	}

	/// <summary>
	/// Counts current deck entries whose Slot is below 6 and returns true when there are at least
	/// two. For example, slots 0, 3 and 8 give n = 2, so true; a lone entry in slot 2 gives false.
	/// </summary>
	private bool IsNormalMonster()
	{
		int n	= 0;
		for( int i = 0;i < Singleton<GameManager>.Instance.CurrentDeck.ListDeck.Count;i++ ){

			if( Singleton<GameManager>.Instance.CurrentDeck.ListDeck[i].Slot < 6 ){
				n++;
			}
		}	

		if(1 < n){
			return true;
		}
		return false;
	}
}
