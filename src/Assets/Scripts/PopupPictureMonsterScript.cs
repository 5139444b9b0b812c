/*
 * Shows a detail popup for one monster. OnInit takes the monster's definition and, when present,
 * the player's owned instance from MenuData, and sets the level to match. It then fills the left
 * panel with the name, icons, stars, an animated Spine model, the level and experience gauge, and
 * the upgrade and protect buttons. It also fills the right panel, where two tabs switch between
 * stats with up to three skills and the back story. OnPress toggles the protect flag, hands the
 * monster to the upgrade screen, switches tabs or exits, and Escape exits too while touch is
 * enabled.
 */
using UnityEngine;
using System.Collections.Generic;

using Spine;

public class PopupPictureMonsterScript : PopupBaseScript
{
	/// <summary>
	/// Which right-panel tab is shown; it starts at Info because an enum field defaults to its
	/// first value, and only BtnInfo and BtnStory change it, each followed by SetRtBtn.
	/// </summary>
	enum PageState
	{
		Info,
		BackStory,
	}
	PageState m_ePage;
	
	/// <summary>
	/// Monster definition from MenuData.InfoMonsterData; SetLv is applied to it so the shown stats
	/// follow the owned instance's level, or level 0 in picture book mode.
	/// </summary>
	MonsterData m_sData;
	/// <summary>
	/// Owned instance, or null when the popup is opened without a specific owned monster; branches
	/// below test it before reading level, experience or the protect flag.
	/// </summary>
	MonsterInfo m_sInfo;
	
	/// <summary>
	/// Skill frame sprites, matched by name in GetBezelSkill against ICON_ plus the skill value, or
	/// ICON_NOSKILL.
	/// </summary>
	public Sprite[] AllBezelSkill;
	
	/// <summary>
	/// When true, OnExit restores MenuData.PrePopupState instead of MenuData.State; set from
	/// outside through SetExitPopup.
	/// </summary>
	bool IsExitPopup = false;
	
	void Start()
	{
		m_sManager.FadeUpBar(true);
	}

	public override void OnStartSetTouch()
	{
		ConstData.SetEnableBoxCollider(this.gameObject, false);
	}
	public override void OffStartSetTouch()
	{
		ConstData.SetEnableBoxCollider(this.gameObject, true);
		
		// In PvP and deck screens the upgrade button's collider is switched off again right after
		// the popup's colliders are re-enabled, so it stays visible, dimmed by SetProtect, but
		// cannot be pressed.
		if(Singleton<GameManager>.Instance.IsPvp || MenuData.IsState(STATE.Pvp) || MenuData.IsState(STATE.Deck))
		{
			GameObject oControl = transform.FindChild("MonsterInfoLtBack").gameObject;
			GameObject oControlBtn = oControl.transform.FindChild("ControlBtn").gameObject;
			GameObject oBtnUpgrade = oControlBtn.transform.FindChild("BtnUpgrade").gameObject;

			oBtnUpgrade.GetComponent<BoxCollider>().enabled = false;
		}
	}
	
	public void SetExitPopup(bool bExit)
	{
		IsExitPopup = bExit;
	}
	
	//******************************************
	public Sprite GetBezelSkill(string strIcon)
	{
		// Linear search by sprite name; returns null when nothing matches, which leaves the skill
		// slot without a sprite.
		for(int i=0; i<AllBezelSkill.Length; ++i)
		{
			Sprite sPrite = AllBezelSkill[i];
			if(sPrite.name == strIcon)
				return sPrite;
		}
		return null;
	}
	
	/// <summary>
	/// Runs during init and again after each protect toggle, so the on/off sprite and effect follow
	/// m_sInfo.IsLike.
	/// </summary>
	void SetProtect()
	{
		GameObject oControl = transform.FindChild("MonsterInfoLtBack").gameObject;
		GameObject oControlBtn = oControl.transform.FindChild("ControlBtn").gameObject;
		GameObject oBtnProtect = oControlBtn.transform.FindChild("BtnProtect").gameObject;
		GameObject oBtnUpgrade = oControlBtn.transform.FindChild("BtnUpgrade").gameObject;
		
		// Unowned monsters get neither button and skip the rest; this also keeps the IsLike read
		// below from running on a null m_sInfo, since IsMyMonster is false then.
		if(!IsMyMonster)
		{
			oBtnUpgrade.SetActive(false);
			oBtnProtect.SetActive(false);
			return;
		}
		
		if(!MenuData.IsState(STATE.PictureBook))
		{
			if(!m_sInfo.IsLike)
			{
				oBtnProtect.GetComponent<UISprite>().spriteName = "BtnProtectOff";
				oBtnProtect.transform.FindChild("BtnEffect").gameObject.SetActive(false);
			}
			else
			{
				oBtnProtect.GetComponent<UISprite>().spriteName = "BtnProtectOn";
				oBtnProtect.transform.FindChild("BtnEffect").gameObject.SetActive(true);
			}
		}
		
		// Opened from the upgrade screen itself, both buttons are hidden.
		if(MenuData.IsState(STATE.MonsterUpgrade))
		{
			oBtnProtect.SetActive(false);
			oBtnUpgrade.SetActive(false);
		}
		
		if(Singleton<GameManager>.Instance.IsPvp || MenuData.IsState(STATE.Pvp) || MenuData.IsState(STATE.Deck))
		{
			oBtnUpgrade.GetComponent<UI2DSprite>().color = new Vector4(0, 0, 0, 0.3f);
		}
		
	}
	
	/// <summary>
	/// True only when an owned instance exists and its id is in GameManager's set of all owned
	/// monsters.
	/// </summary>
	public bool IsMyMonster
	{
		get
		{
			if(m_sInfo == null)
				return false;
			return Singleton<GameManager>.Instance.ContainHaveAllMonster(m_sInfo.id);
		}
	}
	
	/// <summary>
	/// SetLtInfo and SetRtInfo read m_sData after OnInit set its level, and SetProtect runs last so
	/// its hiding and dimming apply to the buttons SetLtInfo just bound.
	/// </summary>
	void InitPictureBook()
	{
		ConstData.SetBtn(this.gameObject, "DragBack", "Press", this);
		
		SetLtInfo();
		SetRtInfo();
		SetProtect();
		
		//삭제할 항목을 관리합니다.
		if(m_sInfo != null)
			MenuData.ManagerNew.DelMonster(m_sInfo.id);
	}
	
	void SetStory(GameObject oControl)
	{
		UILabel oText = oControl.transform.FindChild("txtStory").GetComponent<UILabel>();
		// Story key is the DNA name plus _MONSTER in the Monster table; literal backslash-n
		// sequences become real line breaks.
		oText.text = Language.Get(string.Format("{0}_MONSTER", m_sData.MonsterDnaName), "Monster").Replace("\\n", "\n");
	}
	
	void SetMonsterInfo(GameObject oControl)
	{
		GameObject oStateControl = oControl.transform.FindChild("StateControl").gameObject;
		GameObject oSkillControl = oControl.transform.FindChild("SkillControl").gameObject;
		
		UILabel oHpN = oStateControl.transform.FindChild("txtHpNum").GetComponent<UILabel>();
		UILabel oAtkN = oStateControl.transform.FindChild("txtAtkNum").GetComponent<UILabel>();
		UILabel oDefN = oStateControl.transform.FindChild("txtDefNum").GetComponent<UILabel>();
		UILabel oCriN = oStateControl.transform.FindChild("txtCriNum").GetComponent<UILabel>();
		UILabel oAspN = oStateControl.transform.FindChild("txtAspNum").GetComponent<UILabel>();
		UILabel oCostN = oStateControl.transform.FindChild("txtCostNum").GetComponent<UILabel>();
		
		UILabel oHp = oHpN.transform.FindChild("txtHp").GetComponent<UILabel>();
		UILabel oAtk = oAtkN.transform.FindChild("txtAtk").GetComponent<UILabel>();
		UILabel oDef = oDefN.transform.FindChild("txtDef").GetComponent<UILabel>();
		UILabel oCri = oCriN.transform.FindChild("txtCri").GetComponent<UILabel>();
		UILabel oAsp = oAspN.transform.FindChild("txtAsp").GetComponent<UILabel>();
		UILabel oCost = oCostN.transform.FindChild("txtCost").GetComponent<UILabel>();
		
		
		// Sets the level again before stats are read: the owned instance's level, or the data's
		// own current level when there is no instance.
		if(m_sInfo != null)
		{
			m_sData.SetLv(m_sInfo.Lv);
		}
		else //모든 리스트에서 세팅하는 경우.
		{
			m_sData.SetLv(m_sData.Lv);
		}
		
		// Casting to int truncates, e.g. an attack of 12.9 shows as 12.
		oHpN.text = ((int)m_sData.Hp).ToString();
		oAtkN.text = ((int)m_sData.Attack).ToString();
		oDefN.text = ((int)m_sData.Defence).ToString();
		oCriN.text = ((int)m_sData.Critical).ToString();
		oAspN.text = ((int)m_sData.AttackSpeed).ToString();
		oCostN.text = m_sData.Cost.ToString();
		
		oHp.text = Language.Get("Hp", "Ui");
		oAtk.text = Language.Get("Attack", "Ui");
		oDef.text = Language.Get("Defense", "Ui");
		oCri.text = Language.Get("Critical", "Ui");
		oAsp.text = Language.Get("AttackSpeed", "Ui");
		oCost.text = Language.Get("Cost", "Ui");
		
		SetSkillInfo(oSkillControl);
	}
	
	/// <summary>
	/// Both tabs are reset to off and both panels enabled, then the selected tab turns on and the
	/// other panel is hidden.
	/// </summary>
	void SetRtBtn()
	{
		GameObject oControl = transform.FindChild("MonsterInfoRtBack").gameObject;
		
		GameObject oInfoBtn = oControl.transform.FindChild("BtnInfo").gameObject;
		GameObject oStoryBtn = oControl.transform.FindChild("BtnStory").gameObject;
		
		GameObject oInfo = oControl.transform.FindChild("InfoControl").gameObject;
		GameObject oStory = oControl.transform.FindChild("StoryControl").gameObject;
		
		UISprite sInfo = oInfoBtn.GetComponent<UISprite>();
		UISprite sStory = oStoryBtn.GetComponent<UISprite>();
		
		oInfo.SetActive(true);
		oStory.SetActive(true);
		
		sInfo.spriteName = "BtnMonsterInfoOff";
		sStory.spriteName = "BtnMonsterInfoOff";
		sInfo.transform.FindChild("Label").GetComponent<UILabel>().text = Language.Get("BtnInfoLabel", "Ui_Btn");
		sStory.transform.FindChild("Label").GetComponent<UILabel>().text = Language.Get("BtnStoryLabel", "Ui_Btn");
		
		if(m_ePage == PageState.Info)
		{
			sInfo.spriteName = "BtnMonsterInfoOn";
			oStory.SetActive(false);
		}
		else if(m_ePage == PageState.BackStory)
		{
			sStory.spriteName = "BtnMonsterInfoOn";
			oInfo.SetActive(false);
		}
	}
	
	//버튼을 설정하고 두개의 스프라이트를 변경합니다.
	void SetRtInfo()
	{
		// Binds both tabs and fills both panels once; later tab switches call only SetRtBtn, so
		// panel content is not rebuilt.
		GameObject oControl = transform.FindChild("MonsterInfoRtBack").gameObject;
		
		GameObject oInfoBtn = oControl.transform.FindChild("BtnInfo").gameObject;
		GameObject oStoryBtn = oControl.transform.FindChild("BtnStory").gameObject;
		
		GameObject oInfo = oControl.transform.FindChild("InfoControl").gameObject;
		GameObject oStory = oControl.transform.FindChild("StoryControl").gameObject;
		
		ConstData.SetBtn(oInfoBtn, "BtnInfo", "Press", this);
		ConstData.SetBtn(oStoryBtn, "BtnStory", "Press", this);
		
		SetMonsterInfo(oInfo);
		SetStory(oStory);
		
		SetRtBtn();
	}

	void SetLtInfo()
	{
		GameObject oControl = transform.FindChild("MonsterInfoLtBack").gameObject;
		GameObject oMonsterControl = oControl.transform.FindChild("MonsterControl").gameObject;
		GameObject oControlStar = oControl.transform.FindChild("ControlStar").gameObject;
		GameObject oControlBtn = oControl.transform.FindChild("ControlBtn").gameObject;
		
		GameObject oBtnUpgrade = oControlBtn.transform.FindChild("BtnUpgrade").gameObject;
		
		UI2DSprite sGage = oControl.transform.FindChild("GageFront").GetComponent<UI2DSprite>();
		UISprite sTypeIcon = oControl.transform.FindChild("TypeIcon").GetComponent<UISprite>();
		UISprite sElementIcon = oControl.transform.FindChild("ElementIcon").GetComponent<UISprite>();
		
		UILabel txtLevel = oBtnUpgrade.transform.FindChild("Label").GetComponent<UILabel>();
		UILabel txtName = oControl.transform.FindChild("txtName").GetComponent<UILabel>();
		UILabel txtLv = oControl.transform.FindChild("txtLvNum").GetComponent<UILabel>();
		UILabel txtReason = oControl.transform.FindChild("txtTypeGuide").GetComponent<UILabel>();
		
		UILabel txtExp = sGage.transform.FindChild("txtExp").GetComponent<UILabel>();
		UILabel txtElementCount = sElementIcon.transform.FindChild("txtElementCount").GetComponent<UILabel>();
		UILabel txtTreeName = sTypeIcon.transform.FindChild("txtTypeDNA").GetComponent<UILabel>();
		UILabel txtTreeTribe = sTypeIcon.transform.FindChild("txtTypeName").GetComponent<UILabel>();
		
		ConstData.SetBtn(oControlBtn, "BtnUpgrade", "Press", this);
		ConstData.SetBtn(oControlBtn, "BtnProtect", "Press", this);
		
		txtName.text = m_sData.GetName;
		sTypeIcon.spriteName = string.Format("TypeIcon_{0}", m_sData.BaseDna.ToString());
		sElementIcon.spriteName = m_sData.GetElementIcon();
		txtLevel.text = Language.Get("BtnUpgradeLabel", "Ui_Btn");
		// The element count shows only above one and outside picture book mode, e.g. 3 shows x3
		// while 1 leaves the label empty.
		if(1 < m_sData.GetElementCount && !MenuData.IsState(STATE.PictureBook))
		{
			txtElementCount.text = string.Format("x{0}", m_sData.GetElementCount);
		}
		else
		{
			txtElementCount.text = string.Empty;
		}
		
		txtTreeName.text = m_sData.strDnaType;
		txtTreeTribe.text = m_sData.GetTribe();
		// Lv is zero-based, so Lv 4 with MaxLv 10 shows 5 /10; picture book mode overwrites this
		// with MAX below.
		txtLv.text = (m_sData.Lv +1).ToString() + " /"+m_sData.MaxLv.ToString();
		txtReason.text = Language.Get(string.Format("{0}_MONSTER_GUIDE",m_sData.MonsterDnaName), "Monster");

		// Grade is zero-based as well: grade 2 gives 3 stars at x = -170, -150 and -130 under
		// ControlStar.
		int iStar = ((int)m_sData.Grade + 1);
		
		float fSetX = -170f;
		float fAddX = 20f;
		
		for(int i=0; i<iStar; ++i)
		{
			GameObject oObject = (GameObject)Instantiate(Resources.Load("Common/Star"));
			oObject.transform.parent = oControlStar.transform;
			oObject.transform.localPosition = new Vector3(fSetX + (i * fAddX), 0, 0);
			oObject.transform.localScale = Vector3.one;
		}
		
		// A full monster object is built only to copy its Animation child into MonsterControl; the
		// copy loops idle on the UI sorting layer at order 10, and the source is destroyed.
		GameObject oMonster = m_sManager.CreateMonster(m_sData);
		
		GameObject oAnimationMonster = (GameObject)Instantiate(oMonster.transform.FindChild("Animation").gameObject);
		oAnimationMonster.transform.parent = oMonsterControl.transform;
		oAnimationMonster.transform.localPosition = new Vector3(0, -70f, 0);
		oAnimationMonster.transform.localScale = Vector3.one * m_sData.PopupSize;
		
		oAnimationMonster.GetComponent<Renderer>().sortingLayerName = "UI";
		oAnimationMonster.GetComponent<SkeletonAnimation>().state.SetAnimation(0, "idle", true);
		oAnimationMonster.GetComponent<SkeletonAnimation>().GetComponent<MeshRenderer>().sortingOrder = 10;
		Destroy(oMonster);
		
		if(!MenuData.IsState(STATE.PictureBook))
		{
			if(m_sInfo != null)
			{
				// At the last level (Lv reaching MaxLv - 1) the gauge is full; otherwise the fill
				// is Exp over the level's required experience, e.g. 30 of 120 gives 0.25 and 25%,
				// with the float cast avoiding integer division.
				if(m_sData.MaxLv -1 <= m_sData.Lv)
				{
					float fSetAmount = 1.0f;
					sGage.fillAmount = fSetAmount;
					txtExp.text = string.Format("{0}%", (int)(fSetAmount * 100));
				}
				else
				{
					int iMaxExp = Singleton<DataManager>.Instance.GetMonsterLevelExp(m_sData.Grade, true, m_sInfo.Lv);
					float fSetAmount = m_sInfo.Exp / (float)iMaxExp;
					sGage.fillAmount = fSetAmount;
					txtExp.text = string.Format("{0}%", (int)(fSetAmount * 100));
				}
			}
			else
			{
				// No owned instance means no experience to show.
				sGage.fillAmount = 0f;
				txtExp.text = string.Format("{0}%", 0);
			}
		}
		else
		{
			// Picture book entries show MAX and the max level here, even though OnInit set the
			// data to level 0.
			txtLv.text = "MAX";
			txtExp.text = string.Format("MAX Lv {0}", m_sData.MaxLv);
		}
		
		// A Gray picture book state hides the DNA type name behind a question mark.
		if(m_sData.GetPictureBookState() == PictureBookState.Gray)
		{
			txtTreeName.text = "?";
		}
	}
	
	void SetSkillInfo(GameObject oControl)
	{
		List<NormalSkillInfo> _lisMonsterSkill = m_sData.ContainMonsterSkill;
		
		// Always fills three slots, Skill0 to Skill2; slots past the monster's skill count get the
		// no-skill icon, grey centred NoneSkill text and an empty percent.
		int iMaxCount = 3;
		for(int i=0; i<iMaxCount; ++i)
		{
			UI2DSprite sSkill = oControl.transform.FindChild("Skill"+i).GetComponent<UI2DSprite>();
			UILabel txtSkill = oControl.transform.FindChild("txtSkill"+i).GetComponent<UILabel>();
			UILabel txtPer = sSkill.transform.FindChild("txtPer").GetComponent<UILabel>();
			
			if(_lisMonsterSkill.Count > i)
			{
				NormalSkillInfo monsterSkill = _lisMonsterSkill[i];
				string strFormat = string.Format("ICON_{0}", monsterSkill.Skill.ToString());
				sSkill.sprite2D = GetBezelSkill(strFormat);
				txtSkill.text = monsterSkill.GetNormalSkillComment.Replace("\\n", "\n");
				// Percent is (skill grade + 1) × 10, e.g. grade 2 shows 30%.
				txtPer.text = string.Format("{0}%", (monsterSkill.Grade+1) * 10);
				txtSkill.pivot = UIWidget.Pivot.Left;
			}
			else
			{
				sSkill.sprite2D = GetBezelSkill("ICON_NOSKILL");
				txtSkill.text = Language.Get("NoneSkill", "Ui");
				txtSkill.color = Color.gray;
				txtPer.text = string.Empty;
				
				txtSkill.pivot = UIWidget.Pivot.Center;
			}
		}
	}
	//데이터를 바인딩합니다.
	//버튼을 바인드합니다.
	
	public override void OnInit ()
	{
		// Reads the selection shared through MenuData; ConfirmMonster is cleared at the end once
		// consumed, so the next opening must set it again.
		m_sData = MenuData.InfoMonsterData;
		m_sInfo = MenuData.ConfirmMonster;
		
		// Owned monsters use their own level; in picture book mode the data is reset to level 0.
		if(!m_sManager.MenuData.IsState(STATE.PictureBook))
		{
			if(m_sInfo!=null)
				m_sData.SetLv(m_sInfo.Lv);
		}
		else
		{
			m_sData.SetLv(0);
		}
		
		InitPictureBook();
		
		MenuData.ConfirmMonster = null;
	}
	
	void ProtectOk()
	{
		m_sManager.Resume();
	}
	
	public override void OnPress (GameObject oBtn)
	{
		Singleton<SoundManager>.Instance.PlayBtn(SFXINDEX.BUTTONSELECT);
		
		if(oBtn.name.Contains("BtnMain"))
		{
			Exit();
		}
		else if(oBtn.name == "BtnUpgrade")
		{
			if(m_sInfo !=null)
			{
				// Upgrade passes the owned instance's deck entry through MenuData, then destroys
				// this popup and moves to the upgrade state.
				MenuData.DeckUpgradeMonster = m_sInfo.GetMonsterDeck();
			}
			//여기는 들어오는 곳에 STATE가 따라 다름.
			Destroy(this.gameObject);
			m_sManager.SetState(STATE.MonsterUpgrade);
		}
		else if(oBtn.name == "DragBack")
		{
			Exit();
		}
		else if(oBtn.name == "BtnProtect")
		{
			//자기몬스터가 아니면 안됨.
			if(!this.IsMyMonster)
				return;
			
			m_sManager.Pause();
			
			if(!m_sInfo.IsLike)
			{
				m_sInfo.IsLike = true;
				string strTitleContent = Language.Get("ProtectOk", "Ui").Replace("\\n", "\n");
				m_sManager.CreatePopupMessage(this.gameObject, strTitleContent).GetComponent<PopupMessageScript>().CallBack = this.ProtectOk;
			}
			else
			{
				m_sInfo.IsLike = false;
				string strTitleContent = Language.Get("ProtectNo", "Ui").Replace("\\n", "\n");
				m_sManager.CreatePopupMessage(this.gameObject, strTitleContent).GetComponent<PopupMessageScript>().CallBack = this.ProtectOk;
			}
			
			// Redraws the protect sprite and effect for the new flag.
			SetProtect();
		}
		else if(oBtn.name == "BtnInfo")
		{
			// Tabs change only m_ePage and redraw through SetRtBtn.
			m_ePage = PageState.Info;
			SetRtBtn();
		}
		else if(oBtn.name == "BtnStory")
		{
			m_ePage = PageState.BackStory;
			SetRtBtn();
		}
	}
	
	//ESC 버튼을 사용합니다.
	void Update()
	{
		//Popup창이 떠있지 않을 때만.
		InputBack();
	}
	
	void InputBack()
	{
		// Escape is ignored during the menu tutorial and exits only while the inherited m_bTouch
		// flag is true.
		if(Input.GetKeyDown(KeyCode.Escape) && !Singleton<GameManager>.Instance.IsMenuTutorialStage)
		{
			if(m_bTouch)
				Exit();
		}
	}
	
	public override void OnExit()
	{
		// Unity delays Destroy to the end of the frame, so the state change below still runs.
		Destroy(this.gameObject);
		
		//돌아갈때.
		if(IsExitPopup)
		{
			m_sManager.SetPopupState(m_sManager.MenuData.PrePopupState);
		}
		else
		{
			m_sManager.SetState(m_sManager.MenuData.State);
		}
	}
}
