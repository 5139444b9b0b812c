/*
 * Base behaviour for menu panels. SetManager must run before Init, because Init and the quest
 * methods read m_sManager and MenuData. Init wires the shared top-bar buttons to Press, runs the
 * quest-completion check and the derived OnInit hook, then, unless m_bOut is true, places the
 * shared quest notification marker and enables touch after a short delay. Press ignores input
 * until m_bTouch is set. It handles the shop, gacha and user-info buttons itself and passes any
 * other button to the derived OnPress. Exit hides the notification marker before calling the
 * OnExit hook.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class PanelBaseScript : MonoBehaviour
{
    /// <summary>
    /// Assigned in SetManager, which also derives MenuData, NetData and Config from it.
    /// </summary>
    protected MainMenuManagerScript m_sManager;
    protected MenuDataScript		MenuData;
    protected ConfigData			Config;
    protected NetDataScript			NetData;

	protected ControlUserInfo	m_sUserInfo;
	protected GameData			m_sGameData;

    /// <summary>
    /// Gates Press and the panels' Escape handling; false from Init until SetTouch or OnTouch sets
    /// it.
    /// </summary>
    public bool m_bTouch;
    public bool m_bOut;
	/// <summary>
	/// Once NotResetTouch sets this, SetTouch's delayed enable is skipped and touch stays off until
	/// OnTouch.
	/// </summary>
	public bool m_bOnNotTouch;

	/// <summary>
	/// The button the quest marker follows; cleared on each Init and resolved by SetQuestBtn.
	/// </summary>
	protected Transform			m_tBtn;

	public virtual void Init()
	{
		m_sUserInfo	= Singleton<GameManager>.Instance.ControlUser;
		m_sGameData	= Singleton<GameManager>.Instance.ControlGame;

		m_bTouch		= false;
		m_bOnNotTouch		= false;
		m_tBtn			= null;

		ConstData.SetBtn(m_sManager.gameObject, "AddThunder", "Press", this);
		ConstData.SetBtn(m_sManager.gameObject, "AddDiamond", "Press", this);
		ConstData.SetBtn(m_sManager.gameObject, "UserInfo", "Press", this);
		ConstData.SetBtn(m_sManager.gameObject, "NumHeart", "Press", this);
		
		// Completion is checked before InitBase and OnInit, so derived panels see the updated
		// QuestProgress.
		QuestComplte();
		InitBase();
		OnInit();
		
		// A panel that sets m_bOut in OnInit gets no quest marker and no delayed touch enable.
		if(m_bOut) return;
			
		QuestInit();

		StartCoroutine(SetTouch());
	}

	public virtual void InitBase()
	{
		m_bOut		= false;
	}
	
    /// <summary>
    /// Waits one frame before OnInitList, then 0.2 seconds before accepting touches, so presses
    /// right after the list is built are ignored.
    /// </summary>
    IEnumerator SetTouch()
    {
		yield return null;
		OnInitList();
		
        yield return new WaitForSeconds(0.2f);
		if(!m_bOnNotTouch)m_bTouch = true;
    }

	public virtual void OnInitList()
	{
	}

	public virtual void NotResetTouch()
	{
		m_bOnNotTouch = true;
	}

	public virtual void OnTouch()
	{
		m_bTouch = true;
	}

	public virtual void OffTouch()
	{
		m_bTouch = false;
	}

    public virtual void OnInit() { }
	
	/// <summary>
	/// Looks up the quest step for the current quest id and this menu state's name. The step either
	/// names a method to SendMessage to this GameObject or a child of the manager to use as the
	/// marker target. Returns without calling OnQuestInit when no quest is running or no step
	/// matches.
	/// </summary>
	public void SetQuestBtn()
	{
		if(!Singleton<GameManager>.Instance.IsQuestIng) return;
	
		QuestStep cQuestStep = Singleton<DataManager>.Instance.GetQuestStepState(Singleton<GameManager>.Instance.QuestId, MenuData.State.ToString());
		if(null == cQuestStep) return;
		
		if(cQuestStep.IsBtnFunc)
		{
			gameObject.SendMessage(cQuestStep.strBtnFunc);
		}
		else
		{
			m_tBtn = ConstData.GetChildTransform(m_sManager.transform, cQuestStep.strBtn);
		}
		
		OnQuestInit();
	}
	
	/// <summary>
	/// The marker is hidden first and shown again only if a target button is found.
	/// </summary>
	protected void QuestInit()
	{
		Singleton<GameManager>.Instance.m_oNoti.SetActive(false);
	
		Singleton<GameManager>.Instance.ControlQuest.SetMenuManager(m_sManager);
		
		OnQuestInit();
		QuestComplte();
		
		if(!Singleton<GameManager>.Instance.IsQuestIng) return;
		
		SetQuestBtn();	
		
		if(null == m_tBtn)return;
		
		Singleton<GameManager>.Instance.m_oNoti.SetActive(true);
		
		Singleton<GameManager>.Instance.ControlQuest.SetMenuManager(m_sManager);
		
		// Parenting to the button and zeroing local position and scale snaps the marker onto it.
		// Reparenting to the GameManager keeps that world position but stops the marker being
		// owned by the button.
		Singleton<GameManager>.Instance.m_oNoti.transform.parent = m_tBtn;
		Singleton<GameManager>.Instance.m_oNoti.transform.localPosition = Vector3.zero;
		Singleton<GameManager>.Instance.m_oNoti.transform.localScale = Vector3.one;
		Singleton<GameManager>.Instance.m_oNoti.transform.parent = Singleton<GameManager>.Instance.transform;
		
		// Runs until the panel's GameObject is deactivated or destroyed, because Unity stops its
		// coroutines then.
		StartCoroutine(SetNoti());
		
	}
	
	/// <summary>
	/// Each frame the marker tracks the button's position. While the button is null, including
	/// after it is destroyed, SetQuestBtn is retried once a second.
	/// </summary>
	IEnumerator SetNoti()
	{
		while(true)
		{
			if(null  != m_tBtn)
			{
				Singleton<GameManager>.Instance.m_oNoti.transform.position = m_tBtn.transform.position;
				yield return null;
			}
			else
			{
				SetQuestBtn();
				yield return new WaitForSeconds(1.0f);
			}		
		}
	}
	
	/// <summary>
	/// QuestProgress becomes Complete if either lookup matches; SetCompleteQuest is still called
	/// when the first lookup already matched.
	/// </summary>
	private void QuestComplte()
	{
		if(!Singleton<GameManager>.Instance.IsQuestIng) return;
	
		QuestStep cQuestStep = Singleton<DataManager>.Instance.GetQuestComplete(Singleton<GameManager>.Instance.QuestId, MenuData.State.ToString());
		if(null != cQuestStep)Singleton<GameManager>.Instance.QuestProgress = QuestState.Complete;
		
		if(Singleton<DataManager>.Instance.SetCompleteQuest(Singleton<GameManager>.Instance.QuestId, MenuData.State.ToString()))
		{			
			Singleton<GameManager>.Instance.QuestProgress = QuestState.Complete;
		}			
	}
	
	public virtual void OnQuestInit() { }
    
	/// <summary>
	/// During the menu tutorial every press goes to the tutorial popup, even on an inactive panel.
	/// </summary>
	public void PressUpBar(GameObject oBtn)
	{
        if (Singleton<GameManager>.Instance.IsMenuTutorialStage)
        {
            MenuData.SelectBtn = oBtn;
            MenuData.TutorialPopup.PressTuto(oBtn);
            return;
        }
        else if(!gameObject.activeInHierarchy)return;

		Singleton<SoundManager>.Instance.PlayBtn(SFXINDEX.BUTTONSELECT);

		// Any open control popup is destroyed before the press is handled.
		if(null != m_sManager.m_oControlPopup)Destroy(m_sManager.m_oControlPopup);
		
		// On the shop screen a currency button reloads Shop with the chosen category; elsewhere it
		// opens the shop as a popup.
		if(m_sManager.MenuData.IsState(STATE.Shop))
		{
			if("AddThunder" == oBtn.name)
			{
				MenuData.ShopCategory = ShopCategory.Thunder;
				m_sManager.SetState(STATE.Shop);
				return;
			}
			else if("AddGold" == oBtn.name)
			{
				MenuData.ShopCategory = ShopCategory.Gold;
				m_sManager.SetState(STATE.Shop);
				return;
			}
			else if("AddDiamond" == oBtn.name)
			{
				MenuData.ShopCategory = ShopCategory.Dp;
				m_sManager.SetState(STATE.Shop);
				return;
			}
		}
		else
		{
			if("AddThunder" == oBtn.name)
			{
				MenuData.ShopCategory = ShopCategory.Thunder;
				m_sManager.SetPopupState(PopupState.Shop);
				return;
			}
			else if("AddGold" == oBtn.name)
			{
				MenuData.ShopCategory = ShopCategory.Gold;
				m_sManager.SetPopupState(PopupState.Shop);
				return;
			}
			else if("AddDiamond" == oBtn.name)
			{
				MenuData.ShopCategory = ShopCategory.Dp;
				m_sManager.SetPopupState(PopupState.Shop);
				return;
			}
		}
		
		// The heart counter opens the gacha popup in friend mode.
		if("NumHeart" == oBtn.name)
		{
			MenuData.GachaState = GACHA.FRIEND;
			m_sManager.SetPopupState(PopupState.Gacha);	
		}
		else if("UserInfo" == oBtn.name)
		{
			m_sManager.SetPopupState(PopupState.UserInfo);
		}
		else
		{
			OnPress(oBtn);
			OnPressQuest(oBtn);
		}
	}

    /// <summary>
    /// SetBtn routes button presses here.
    /// </summary>
    public virtual void Press(GameObject oBtn)
	{
		if (!m_bTouch)
			return;
		
	    PressUpBar(oBtn);
	}

    public virtual void OnPress(GameObject oBtn)
    {
    }
	
	protected void OnPressQuest(GameObject oBtn)
	{
    }

    /// <summary>
    /// Must be called before Init.
    /// </summary>
    public virtual void SetManager(MainMenuManagerScript sManager)
    {
        m_sManager  = sManager;
        MenuData    = sManager.MenuData;
        NetData     = sManager.NetData;
        Config      = MenuData.Config;
		
		Singleton<DataManager>.Instance.SetChildFont(transform);
    }
    public virtual void OnDisable()
    {
    }
	
	public virtual void OnQuestExit()
	{
		Singleton<GameManager>.Instance.m_oNoti.SetActive(false);
	}

	/// <summary>
	/// OnQuestExit runs first, so an override that skips the base call leaves the marker visible.
	/// </summary>
	public void Exit()
	{
		OnQuestExit();
		OnExit();
	}

    public virtual void OnExit()
    {
    }
}
