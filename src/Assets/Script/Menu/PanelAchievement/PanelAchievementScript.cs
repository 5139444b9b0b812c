/*
 * Achievement panel that lists one category's achievements as a vertical column of slot prefabs
 * under Control. OnInit highlights the selected tab, destroys the old slots and walks
 * DataManager's achievement list in order. It adds an unfinished achievement only when its type
 * differs from the last one added, and a completed achievement is re-added when the next entry has
 * a different type. It then adds new-count badges to the tabs. Tab presses set
 * m_eAchievementCategory and re-enter the Achievement state to rebuild. A bonus press on a cleared
 * slot records the reward and requests the claim through NetData.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public class PanelAchievementScript : PanelBaseScript
{
	/// <summary>
	/// Read by OnInit to filter the list and pick the lit tab; set by the tab handlers before the
	/// state reload.
	/// </summary>
	[HideInInspector]
	public AchievementCategory	m_eAchievementCategory;
	
	/// <summary>
	/// Slot prefab, loaded once in Awake and instantiated per listed achievement.
	/// </summary>
	private GameObject			ACHIEVEMENTSLOT;
	
	/// <summary>
	/// Passed to every slot so each slot can pick its own icon.
	/// </summary>
	private Sprite[]			AllAchievementIcon;

	public void Awake()
	{
		ACHIEVEMENTSLOT = (GameObject)Resources.Load("MainUi/Achievement");

		AllAchievementIcon	= Resources.LoadAll<Sprite>("Common/Icon/Achievement");
	}
	
	public override void OnInit()
	{
		gameObject.SetActive(true);
		m_sManager.BtFadeIn();
		m_sManager.SetBtnHome(true);
		m_sManager.SetBtnHomeEvent("Press", this);
		
		GameObject oControl = transform.FindChild("Control").gameObject;
		
		GameObject oDaily = transform.FindChild("BtnDaily").gameObject;
		GameObject oStory = transform.FindChild("BtnStory").gameObject;
		GameObject oBattle = transform.FindChild("BtnBattle").gameObject;
		GameObject oMonster = transform.FindChild("BtnMonster").gameObject;
		
		oDaily.transform.FindChild("Label").GetComponent<UILabel>().text = Language.Get("BtnTabDailyLabel", "Ui_Btn");
		oStory.transform.FindChild("Label").GetComponent<UILabel>().text = Language.Get("BtnTabStoryLabel", "Ui_Btn");
		oBattle.transform.FindChild("Label").GetComponent<UILabel>().text = Language.Get("BtnTabBattleLabel", "Ui_Btn");
		oMonster.transform.FindChild("Label").GetComponent<UILabel>().text = Language.Get("BtnTabMonLabel", "Ui_Btn");
		
		oDaily.GetComponent<UISprite>().spriteName = "BtnOffTab";
		oStory.GetComponent<UISprite>().spriteName = "BtnOffTab";
		oBattle.GetComponent<UISprite>().spriteName = "BtnOffTab";
		oMonster.GetComponent<UISprite>().spriteName = "BtnOffTab";
		
		// Only the matching tab is lit; a category outside these four leaves all tabs off.
		if(AchievementCategory.DAILY == m_eAchievementCategory)			oDaily.GetComponent<UISprite>().spriteName = "BtnOnTab";
		else if(AchievementCategory.STORY == m_eAchievementCategory)	oStory.GetComponent<UISprite>().spriteName = "BtnOnTab";
		else if(AchievementCategory.BATTLE == m_eAchievementCategory)	oBattle.GetComponent<UISprite>().spriteName = "BtnOnTab";
		else if(AchievementCategory.MONSTER == m_eAchievementCategory)	oMonster.GetComponent<UISprite>().spriteName = "BtnOnTab";
		
		ConstData.SetBtn(gameObject, "BtnDaily", 		"Press", this);
		ConstData.SetBtn(gameObject, "BtnStory", 		"Press", this);
		ConstData.SetBtn(gameObject, "BtnBattle", 		"Press", this);
		ConstData.SetBtn(gameObject, "BtnMonster", 		"Press", this);
		
		ConstData.GetChildTransform(transform, "txtContent").GetComponent<UILabel>().text = Language.Get("ArchivementContent");

		List<AchievementData> listAchievement = Singleton<DataManager>.Instance.ListAchievement;
		int iIdx = 0;
		// Destroy is deferred to the end of the frame, so the old slots are still counted as
		// children during this loop and every one of them is reached.
		for(int i = 0; i < oControl.transform.childCount; ++i) Destroy(oControl.transform.GetChild(i).gameObject);
		// Type of the last unfinished achievement added; completed re-entries do not update it.
		AchievementType oType = AchievementType.NONE;
		for(int i = 0; i < listAchievement.Count; i++)
		{
			AchievementData cAchievement = listAchievement[i];
			// Example: in this category, A (type 1, Complete) followed by B (type 2, Clear). At
			// i=1, A completes its type run, so slot 0 holds A, and B gets slot 1. A completed
			// last entry has no follower and is not shown.
			if(0 != i)
			{
				AchievementData cBeforeData = listAchievement[i-1];
				if(m_eAchievementCategory == cBeforeData.m_eCategory && AchievementState.Complete == cBeforeData.State && cBeforeData.m_eType != cAchievement.m_eType)
				{
					{		//완료스트리트를 찾아서 재도전으로 삽입
						GameObject cSlot = (GameObject)Instantiate(ACHIEVEMENTSLOT);
						cSlot.name = string.Format("Slot{0}", iIdx);
						cSlot.transform.parent = oControl.transform;
						cSlot.transform.localScale = Vector3.one;
						// Slots stack downward 110 units apart, so slot 3 sits at y = -330.
						cSlot.transform.localPosition = new Vector3(0.0f, iIdx * -110.0f, 0.0f);
						// SendMessage calls each method by name on the slot's components, passing
						// the manager before the data.
						cSlot.SendMessage("SetManager", m_sManager);
						cSlot.SendMessage("SetAchievement", cBeforeData);
						cSlot.SendMessage("SetAllIcon", AllAchievementIcon);
						
						// Only slots whose prefab contains a BtnBonus child get the bonus press
						// wired.
						Transform oBtnBonus = ConstData.GetChildTransform(cSlot.transform, "BtnBonus");
						if(null != oBtnBonus)
						{
							ConstData.SetBtn(cSlot, "BtnBonus", "Press", this);
						}
						iIdx++;
					}
				}
			}

			// Unfinished and in this category; a type repeated right after an added one is
			// skipped, so each run shows one unfinished slot.
			if(m_eAchievementCategory == cAchievement.m_eCategory && AchievementState.Complete != cAchievement.State && cAchievement.m_eType != oType)
			{
				GameObject cSlot = (GameObject)Instantiate(ACHIEVEMENTSLOT);
				cSlot.name = string.Format("Slot{0}", iIdx);
				cSlot.transform.parent = oControl.transform;
				cSlot.transform.localScale = Vector3.one;
				cSlot.transform.localPosition = new Vector3(0.0f, iIdx * -110.0f, 0.0f);
				cSlot.SendMessage("SetManager", m_sManager);
				cSlot.SendMessage("SetAchievement", cAchievement);
				cSlot.SendMessage("SetAllIcon", AllAchievementIcon);
				
				Transform oBtnBonus = ConstData.GetChildTransform(cSlot.transform, "BtnBonus");
				if(null != oBtnBonus)
				{
					ConstData.SetBtn(cSlot, "BtnBonus", "Press", this);
				}
				iIdx++;
				oType = cAchievement.m_eType;
			}
		}
		
		int iCntAchievementDaily = MenuData.ManagerNew.CntAchievementDaily;
		int iCntAchievementStory = MenuData.ManagerNew.CntAchievementStory;
		int iCntAchievementBattle = MenuData.ManagerNew.CntAchievementBattle;
		int iCntAchievementMonster = MenuData.ManagerNew.CntAchievementMonster;
		// Badges appear only for positive counts, offset 100 units left of the tab centre.
		if(0 < iCntAchievementDaily) m_sManager.CreateNewMark(iCntAchievementDaily, oDaily, new Vector3(-100.0f, 0.0f, 0.0f));
		if(0 < iCntAchievementStory) m_sManager.CreateNewMark(iCntAchievementStory, oStory, new Vector3(-100.0f, 0.0f, 0.0f));
		if(0 < iCntAchievementBattle) m_sManager.CreateNewMark(iCntAchievementBattle, oBattle, new Vector3(-100.0f, 0.0f, 0.0f));
		if(0 < iCntAchievementMonster) m_sManager.CreateNewMark(iCntAchievementMonster, oMonster, new Vector3(-100.0f, 0.0f, 0.0f));

		// Scrolling is routed to OnScrollChange by method name.
		transform.FindChild("ScrollBar").GetComponent<UIScrollBar>().onChange = ConstData.CreateDelegate(this, "OnScrollChange");
	}
	
	public void OnScrollChange(GameObject oBtn)
	{
		// The scroll sound plays only after touch is enabled, so scroll changes during setup stay
		// silent.
		if(m_bTouch) Singleton<SoundManager>.Instance.PlayOnPressBtn(SFXINDEX.BUTTONSELECT);
	}

	public override void OnPress(GameObject oBtn)
	{
		Singleton<SoundManager>.Instance.PlayBtn(SFXINDEX.BUTTONSELECT);
		
		if("BtnMain" == oBtn.name)
		{
			m_sManager.SetState(STATE.Main);
		}
		else if("BtnDaily" == oBtn.name)
		{
			m_eAchievementCategory = AchievementCategory.DAILY;
			// The category is set before SetState so the rebuild filters by it; ResetPosition then
			// scrolls the list back to its start.
			m_sManager.SetState(STATE.Achievement);
			transform.FindChild("Control").GetComponent<UIScrollView>().ResetPosition();
		}
		else if("BtnStory" == oBtn.name)
		{
			m_eAchievementCategory = AchievementCategory.STORY;
			m_sManager.SetState(STATE.Achievement);
			transform.FindChild("Control").GetComponent<UIScrollView>().ResetPosition();
		}
		else if("BtnBattle" == oBtn.name)
		{
			m_eAchievementCategory = AchievementCategory.BATTLE;
			m_sManager.SetState(STATE.Achievement);
			transform.FindChild("Control").GetComponent<UIScrollView>().ResetPosition();
		}
		else if("BtnMonster" == oBtn.name)
		{
			m_eAchievementCategory = AchievementCategory.MONSTER;
			m_sManager.SetState(STATE.Achievement);
			transform.FindChild("Control").GetComponent<UIScrollView>().ResetPosition();
		}
		else if(oBtn.name.Contains("BtnBonus"))
		{
			// Assumes the bonus button is a direct child of the slot that holds
			// AchievementSlotScript.
			AchievementData cAchievement = oBtn.transform.parent.GetComponent<AchievementSlotScript>().GetAchievement;
			// Only Clear and ViewClear states can be claimed; any other state shows the
			// not-cleared message.
			if(AchievementState.Clear == cAchievement.State || AchievementState.ViewClear == cAchievement.State)
			{
				Singleton<DataManager>.Instance.TapjoyEvent(TapjoyCategory.Achievement, TapjoyEvent.AchievementClearCount, 1);
				
				// The index is stored before the net state changes, because the GetAchievement
				// request needs it.
				MenuData.AchievementIdx = cAchievement.Index;
				NetData.SetNetState(NetState.GetAchievement);				
				
				// Both increases are reset, then only one is set: a nonzero Dp takes precedence.
				// Example: Dp 50 with Gold 1000 gives key Diamond_50, iIncreaseDp 50 and
				// iIncreaseGold 0.
				MenuData.iIncreaseDp = 0;
				MenuData.iIncreaseGold = 0;
				
				if(0 != cAchievement.Dp)
				{
					m_sManager.MenuData.AchievementKey = "Diamond_" + cAchievement.Dp;
					MenuData.iIncreaseDp = (cAchievement.Dp);	
				}
				else
				{
					m_sManager.MenuData.AchievementKey = "Gold_" + cAchievement.Gold;
					MenuData.iIncreaseGold = (cAchievement.Gold);		
				}
			}
			else
			{
				m_sManager.CreatePopupMessage(gameObject, Language.Get("NotClearAchievement", "Ui").Replace("\\n", "\n"));
			}
		}
	}

	private void Update()
	{
		InputBack();
	}

	private void InputBack()
	{
		// Same back handling as the settings panel: Escape returns to the main menu only outside
		// the tutorial and once touch is enabled.
		if (!Singleton<GameManager>.Instance.IsMenuTutorialStage)
		{
			if (Input.GetKeyDown(KeyCode.Escape) && m_bTouch == true)
			{
				m_sManager.SetState(STATE.Main);
			}
		}
	}
	
}
