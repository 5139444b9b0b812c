/*
 * Shows the helpers the player can pick while building a deck. Awake loads the slot prefab, which
 * OnInit needs. OnInit clears the scroll panel's children, then SetList creates one HelperSlot per
 * HelperInfo from the GameManager's helper data and gives each slot its helper info and the
 * matching hero monster data. A tap on a slot stores that helper in GameManager.SelectHelper and
 * returns to the deck state. A long press hides this panel by scaling it to zero and opens a
 * picture-book popup for the helper's monster.
 */
using UnityEngine;
using System.Collections.Generic;

public class PanelHelperScript : PanelBaseScript
{
	private const int		MaxHelper = 3;
	
	private GameObject		HELPERSLOT;
	
	/// <summary>
	/// Replaced by the list from HelperData.GetHelper each time SetList runs.
	/// </summary>
	private List<HelperInfo>m_ListViewHelper	= new List<HelperInfo>();
	
	void	Awake()
	{
		HELPERSLOT = Resources.Load("MainUi/HelperSlot") as GameObject;
	}

	public override void OnInit()
	{
		base.gameObject.SetActive(true);
		// Restores the scale, since LongPressHelper shrinks the panel to zero to hide it.
		base.transform.localScale = Vector3.one;

		m_sManager.BtFadeIn();
		
		m_sManager.SetBtnHome(false);
		m_sManager.SetBtnHomeEvent("Press", this);

		UILabel	uSpace = ConstData.GetChildTransform(transform, "txtContent").GetComponent<UILabel>();
		uSpace.text = Language.Get("HelperContent", "Ui");
		
		GameObject	sPanel	= transform.FindChild("Panel").gameObject;
		
		if (Singleton<GameManager>.Instance.IsMenuTutorialStage == true)
		{
			// Scrolling is switched off during the menu tutorial, so the slots stay where the
			// tutorial expects them.
			sPanel.GetComponent<UIScrollView>().enabled = false;
		}

		// Destroy is deferred to the end of the frame, so the children stay in place and indexing
		// up to childCount reaches every old slot.
		for (int i = 0;i < sPanel.transform.childCount;i++)
		{
			Destroy(sPanel.transform.GetChild(i).gameObject);
		}
		
		SetList();
	}

	void	SetList()
	{
		HelperData	sHelperMng = Singleton<GameManager>.Instance.ManagerHelper;
		
		m_ListViewHelper = sHelperMng.GetHelper();
		
		for (int i = 0; i < m_ListViewHelper.Count; i++)
		{
			HelperInfo	sHelperInfo = m_ListViewHelper[i];

			GameObject	obj = Instantiate(HELPERSLOT) as GameObject;
			
			// Only during the Menu1 tutorial step does the first slot get its own UIPanel; other
			// slots and stages use the shared panel.
			if (Singleton<GameManager>.Instance.IsMenuTutorialStage == true && Singleton<GameManager>.Instance.CurTutorialState == TutorialState.Menu1 && i == 0)
			{
				obj.AddComponent<UIPanel>();
			}

			GameObject	sPanel	= transform.FindChild("Panel").gameObject;
			obj.transform.parent		= sPanel.transform;
			obj.transform.localScale	= Vector3.one;
			
			obj.name = "Slot" + i.ToString();
			
			// Slots step down 100 units from y = 85: slot 0 sits at 85, slot 1 at -15 and slot 2
			// at -115.
			obj.transform.localPosition = new Vector3( 0, (i * -100f ) - 15f + 100f, 0);
			
			HelperSlotScript	sSlotScript = obj.GetComponent<HelperSlotScript>();
			
			//Set base data
			sSlotScript.SetHelperInfo(sHelperInfo);

			MonsterData sMonsterData = Singleton<DataManager>.Instance.GetHeroMonster(sHelperInfo.strDnaType, sHelperInfo.strElement);

			// A helper whose DNA type and element have no hero entry keeps only its helper info,
			// and the miss is just logged.
			if (sMonsterData != null)
			{
				sSlotScript.SetMonsterData( sMonsterData);
			}
			else
			{
				D.log("Data Null");
			}
			
			// A tap calls "Press" with the slot object; OnPress recognises it by the "Slot" prefix
			// given to the name above.
			obj.GetComponent<UIEventTrigger>().onClick = ConstData.CreateDelegate(this, "Press", obj);
			
			// A long press goes to LongPressHelper with the slot object, separate from the tap
			// path.
			obj.GetComponent<LongTouch>().CallBackParam = LongPressHelper;
		}
		
		//Set Scroll event
		transform.FindChild("ScrollBar").GetComponent<UIScrollBar>().onChange = ConstData.CreateDelegate(this, "OnScrollChange", null);

		transform.FindChild("Panel").GetComponent<UIScrollView>().ResetPosition();
	}

	public override void OnInitList()
	{
	}

	public override void OnExit()
	{
	}

	public void OnScrollChange(GameObject oBtn)
	{
		if (m_bTouch == true)
		{
			Singleton<SoundManager>.Instance.PlayOnPressBtn(SFXINDEX.BUTTONSELECT);
		}
	}

	void Start()
	{
		
	}

	public override void	OnPress (GameObject oBtn)
	{
		Singleton<SoundManager>.Instance.PlayBtn(SFXINDEX.BUTTONSELECT);

		if ("BtnMain" == oBtn.name)
		{	
			m_sManager.SetState(STATE.Deck);
		}
		else if (oBtn.name.Contains("Slot"))
		{	
			HelperSlotScript	sTemp = oBtn.GetComponent<HelperSlotScript>();
			
			Singleton<GameManager>.Instance.SelectHelper = sTemp.GetHelperInfo();
			
			m_sManager.SetState(STATE.Deck);
		}
	}
	
	void	Update()
	{
		InputBack();
	}
	
	void	InputBack()
	{
		if (Input.GetKeyDown(KeyCode.Escape) && !Singleton<GameManager>.Instance.IsMenuTutorialStage && m_bTouch == true)
		{
			m_sManager.SetState(STATE.Deck);
		}
	}

	private void LongPressHelper(GameObject oBtn)
	{
		//Hide parent
		transform.localScale = Vector3.zero;
		
		MonsterData sData = oBtn.GetComponent<HelperSlotScript>().GetMonsterData();		
		
		HelperInfo	sHelperInfo = oBtn.GetComponent<HelperSlotScript>().GetHelperInfo();
		
		//Create info
		MonsterInfo sInfoTemp	= new MonsterInfo();
		
		sInfoTemp.strElement	= sHelperInfo.strElement;
		sInfoTemp.strDnaType	= sHelperInfo.strDnaType;
		sInfoTemp.Lv			= sHelperInfo.iHeroLv;
		sInfoTemp.MonsterType	= MONSTERTYPE.HERO;
		
		MenuData.ConfirmMonster = sInfoTemp;
		
		MenuData.InfoMonsterData	= sData;
		// Overwrites the level on the MonsterData taken from the slot with the helper's hero
		// level.
		MenuData.InfoMonsterData.Lv	= sHelperInfo.iHeroLv;
		
		m_sManager.SetBtnHome(false);
		
		// The monster's ViewType picks the hero or the monster picture book.
		if (MenuData.InfoMonsterData.ViewType == MONSTERTYPE.HERO)
		{
			m_sManager.SetPopupState(PopupState.PictureBookHero);
		}
		else
		{
			m_sManager.SetPopupState(PopupState.PictureBookMonster);
		}
	}
	
	public void FindHelper()
	{
		
	}

	public void	SetScrollBar( float	fPos = 0f)
	{
		transform.FindChild("ScrollBar").GetComponent<UIScrollBar>().value = fPos;
	}
}
