/*
 * Builds the gacha menu. OnInit fills the localized description labels, then walks four gacha
 * buttons: it wires each to OnPress and starts its Spine animation at a random point. When
 * DataManager reports the matching operation event, it also attaches a clone of the Event prefab
 * to that button. The clones are kept in ListEvent and destroyed by OnExit, so each OnInit needs a
 * matching OnExit or the badges stack up. OnPress either switches the menu state or records the
 * chosen gacha type in MenuData.GachaState and opens the gacha popup.
 */
using UnityEngine;

public class PanelGachaMainScript : PanelBaseScript
{
	/// <summary>
	/// Prefab cloned as a badge over each gacha button whose operation event is active.
	/// </summary>
	public GameObject	Event;

	/// <summary>
	/// Badge instances created in OnInit; this panel owns them until OnExit destroys them.
	/// </summary>
	System.Collections.Generic.List<GameObject>	ListEvent	= new System.Collections.Generic.List<GameObject>();

	public PanelGachaMainScript()
	{
	}

	public override void OnInit()
	{
		base.gameObject.SetActive(true);

		m_sManager.SetShopCategoryOn(MenuData.State);
		m_sManager.SideFadeIn();
		m_sManager.SetBtnEvent("Press", this);
		
		//Gacha Desc
		UILabel sDesc1	= ConstData.GetChildTransform(transform, "2_3Pluck").GetComponent<UILabel>();
		sDesc1.text		= Language.Get("2_3Pluck", "Ui").Replace("\\n", "\n");
		
		UILabel sDesc2	= ConstData.GetChildTransform(transform, "3_4Pluck").GetComponent<UILabel>();
		sDesc2.text		= Language.Get("3_4Pluck", "Ui").Replace("\\n", "\n");
		
		UILabel sDesc3	= ConstData.GetChildTransform(transform, "Monster").GetComponent<UILabel>();
		sDesc3.text		= Language.Get("MonsterPluck", "Ui").Replace("\\n", "\n");
		
		UILabel sDesc4	= ConstData.GetChildTransform(transform, "MonsterPremium").GetComponent<UILabel>();
		sDesc4.text		= Language.Get("MonsterPremiumPluck", "Ui").Replace("\\n", "\n");
		
		//Content
		UILabel sDesc	= ConstData.GetChildTransform(transform, "txtContent").GetComponent<UILabel>();
		sDesc.text		= Language.Get("SubscriptionGuide0", "Ui").Replace("\\n", "\n");

		// The two arrays are parallel, so index i pairs a button name with the event type checked
		// for it. Reordering one without the other puts badges on the wrong buttons.
		string[]	sGachaObj		= {"GachaDna2_3", "GachaDna3_4", "GachaMonster", "GachaMonster_Premium"};
		OpeEventType[] arrOpe		= {OpeEventType.DNA23GACHA_PER, OpeEventType.DNA34GACHA_PER,
									   OpeEventType.MONSTER23GACHA_PER, OpeEventType.MONSTER34GACHA_PER };

		for (int i = 0;i < sGachaObj.Length;i++)
		{
			ConstData.SetBtn(gameObject, sGachaObj[i], "Press", this);
			
			SkeletonAnimation sAnim = transform.FindChild(sGachaObj[i]).GetComponent<SkeletonAnimation>();

			// A random start time on track 0 keeps the four idle animations from playing in step.
			sAnim.state.GetCurrent(0).time = Random.Range(0f, 1f);

			if ( Singleton<DataManager>.Instance.ContainEvent( arrOpe[i] ) == true)
			{
				//Create event
				GameObject	sEvent = (GameObject)Instantiate(Event);
				sEvent.transform.parent = sAnim.transform;
				// The offset is local to the animation's transform, because the badge was parented
				// there on the line above.
				sEvent.transform.localPosition = new Vector3( 85, 230, 0);
				sEvent.transform.localScale = Vector3.one;
				
				ListEvent.Add(sEvent);
			}
		}
	}
	
	public override void OnExit()
	{
		//Destroy event
		for (int i = 0;i < ListEvent.Count;i++)
		{
			Destroy(ListEvent[i]);
		}
		
		// Cleared after destroying so the next OnInit starts from an empty list.
		ListEvent.Clear();
	}

	public override void	OnPress (GameObject oBtn)
	{
		Singleton<SoundManager>.Instance.PlayBtn(SFXINDEX.BUTTONSELECT);

		//Home button
		if ("BtnMain" == oBtn.name)
		{
			m_sManager.SetState(STATE.Main);
		}
		else if ("BtnRt1" == oBtn.name)
		{
			m_sManager.SetState(STATE.Costume);
		}
		//Shop button
		else if ("BtnRt2" == oBtn.name)
		{
			m_sManager.SetState(STATE.Shop);
		}
		//User charge
		else if ("BtnRt3" == oBtn.name)
		{
			m_sManager.SetState(STATE.FreeCharge);
		}
		//Second gacha
		else if ("GachaDna2_3" == oBtn.name)
		{
			// The four gacha branches differ only in the GACHA value written here before the same
			// popup opens.
			MenuData.GachaState = GACHA.TWOTHREEDNA;
			m_sManager.SetPopupState(PopupState.Gacha);
		}
		//Third gacha
		else if ("GachaDna3_4" == oBtn.name)
		{
			MenuData.GachaState = GACHA.THREEFOURDNA;
			m_sManager.SetPopupState(PopupState.Gacha);
		}
		//Summmon monser
		else if ("GachaMonster" == oBtn.name)
		{
			MenuData.GachaState = GACHA.MONSTER;
			m_sManager.SetPopupState(PopupState.Gacha);
		}
		//Summmon monser
		else if ("GachaMonster_Premium" == oBtn.name)
		{
			MenuData.GachaState = GACHA.Monster_Premium;
			m_sManager.SetPopupState(PopupState.Gacha);
		}

		Singleton<SoundManager>.Instance.PlayBtn(SFXINDEX.BUTTONSELECT);
	}
	
	void	Update()
	{
		InputBack();
	}

	void	InputBack()
	{
		// Escape returns to the main menu only outside the menu tutorial and while m_bTouch is
		// true.
		if (Input.GetKeyDown(KeyCode.Escape) && !Singleton<GameManager>.Instance.IsMenuTutorialStage && m_bTouch == true)
		{
			m_sManager.SetState(STATE.Main);
		}
	}
}
