/*
 * Runs the friend search panel. On init it wires the side and home buttons to this panel's "Press"
 * handler, fills the localized labels and empties the search field. OnPress sends the navigation
 * buttons to other menu states. For the search button it checks the typed name against a fixed
 * order of rules and shows a localized popup for the first rule broken. Only input that passes
 * every rule sets the net state to a nickname search. Update polls Escape to go back to the main
 * menu.
 */
using UnityEngine;

public class PanelFriendSearchScript : PanelBaseScript
{
	private UIInput	m_uSerchId;
	private HelperData	MgrHelper;
	
	/// <summary>
	/// Holds the text passed to promptFinishedWithTextEvent; the search button reads the input
	/// widget, not this field.
	/// </summary>
	string	m_strSearchId	= "abc12";
	
	public PanelFriendSearchScript()
	{
	}

	public override void OnInit()
	{
		base.gameObject.SetActive(true);

		m_sManager.SetBtnRtEvent("Press", this);
		m_sManager.SideFadeIn();
		m_sManager.SetBtnHome(true);
		m_sManager.SetBtnEvent("Press", this);
		m_sManager.SetFriendCategoryOn(MenuData.State);

		MgrHelper = Singleton<GameManager>.Instance.ManagerHelper;
		
		//txtSearch Label
		Transform sBtn = transform.FindChild("BtnSearch");
		sBtn.FindChild("BtnSearch").FindChild ("Label").GetComponent<UILabel>().text = Language.Get ("BtnSearchLabel", "Ui_Btn");

		ConstData.SetBtn(gameObject, "BtnSearch", "Press", this);

		m_uSerchId		= ConstData.GetChildTransform(transform, "txtSearchId").GetComponent<UIInput>();
		
		UILabel	sGuide		= transform.FindChild("txtGuide").GetComponent<UILabel>();
		UILabel	sContent	= ConstData.GetChildTransform(transform, "txtContent").GetComponent<UILabel>();
		
		sGuide.text		= Language.Get("FriendSearchGuide", "Ui");
		sContent.text	= Language.Get("FriendSearchContent", "Ui");
		
		//Set default
		m_uSerchId.value = string.Empty;

		m_sManager.SetFriendCategoryOn(MenuData.State);
	}
	
	public void	TextUpper()
	{
	}

	public override void	OnPress (GameObject oBtn)
	{
		Singleton<SoundManager>.Instance.PlayBtn(SFXINDEX.BUTTONSELECT);
		
		//Home button
		if ("BtnMain" == oBtn.name)
		{
			m_sManager.SetState(STATE.Main);
		}
		//brave friend
		else if ("BtnRt0" == oBtn.name)
		{
		}
		//friend list
		else if ("BtnRt1" == oBtn.name)
		{
			m_sManager.SetState(STATE.FriendList);

			// The friend list panel is looked up after SetState, and its scroll is rebuilt so the
			// list is initialized on arrival.
			PanelFriendListScript sFriendList = m_sManager.GetPanelBase(STATE.FriendList).GetComponent<PanelFriendListScript>();
			sFriendList.InitScroll();
		}
		//find user
		else if ("BtnRt2" == oBtn.name)
		{
			m_sManager.SetState(STATE.ResearchJoin);
		}
		//Search button
		else if ("BtnSearch" == oBtn.name)
		{
			// This is stored before any check, so MenuData.NickName holds the typed text even when
			// a popup then rejects it.
			MenuData.NickName = m_uSerchId.value;
			bool Contain = MgrHelper.IsContainFriend(m_uSerchId.value);

			if (string.IsNullOrEmpty(m_uSerchId.value))
			{
				string	SearchNickName = Language.Get("InputSearchID", "Ui").Replace("\\n", "\n");
				
				m_sManager.CreatePopupMessage(gameObject, SearchNickName);
			}
			else if (Contain)
			{
				string	sMessage = Language.Get("FriendRegistError", "Ui").Replace("\\n", "\n");
				
				m_sManager.CreatePopupMessage(gameObject, sMessage);
			}
			else if (m_uSerchId.value.ToLower() == m_sUserInfo.NAME.ToLower())
			{
				string	sMessage = Language.Get("NotAddFriendMine", "Ui").Replace("\\n", "\n");
				
				m_sManager.CreatePopupMessage(gameObject, sMessage);
			}
			else if (2 > m_uSerchId.value.Length)
			{
				string	sMessage = Language.Get("BelowNickName", "Ui").Replace("\\n", "\n");
				
				m_sManager.CreatePopupMessage(gameObject, sMessage);
			}
			else if (10 < m_uSerchId.value.Length)
			{
				string	sMessage = Language.Get("ExcessNickName", "Ui").Replace("\\n", "\n");
				
				m_sManager.CreatePopupMessage(gameObject, sMessage);
			}
			else if (Singleton<DataManager>.Instance.GetLevel(m_sUserInfo.LEVEL).Friend <= MgrHelper.CntFriend())
			{
				string	sMessage = Language.Get("MoreNotAddFriend", "Ui").Replace("\\n", "\n");
				
				m_sManager.CreatePopupMessage(gameObject, sMessage);
			}
			else if (string.Empty != m_uSerchId.value)
			{
				// Reached only when every check above passes; the search is started by setting the
				// net state, not by a direct call.
				NetData.SetNetState(NetState.searchNickname);
			}

		}
		
		if ("txtSearchId" == oBtn.name)
		{
		}
	}

	void	OnEnable()
	{
	}

	public override void	OnDisable()
	{
	}

   //엔터키 입력
   void promptFinishedWithTextEvent (string param)
   {
        m_strSearchId = param;
   }
	
	void	Update()
	{
		InputBack();
	}
	
	void	InputBack()
	{
		// Escape works only outside the menu tutorial and while m_bTouch is true.
		if (Input.GetKeyDown(KeyCode.Escape) && !Singleton<GameManager>.Instance.IsMenuTutorialStage && m_bTouch == true)
		{
			m_sManager.SetState(STATE.Main);
		}
	}
}
