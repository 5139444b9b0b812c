/*
 * Runs the monster upgrade panel: the player picks a target monster and material monsters shown in
 * eight slots, sees the gold cost and experience they give, and then watches an animated
 * experience gauge as the upgrade is applied. OnInit caches the right-side labels and gauges, then
 * rebuilds the left stat view, the material slots, the gauge area and the cost area in that order,
 * because SetRtTop reads the experience that SetRtMaterial sums into m_fMonsterUpgradeExp.
 * Confirming the upgrade runs GrowthOk, which hands the work to the network layer with
 * UpgradeStart and UpgradeCancel as callbacks. UpgradeStart plays a Spine growth animation, and
 * its end event starts the ViewMonsterUpgrade coroutine, which fills the gauge level by level
 * until MonsterUpgradeFinish resets the panel. The m_eMonsterUpgradeState field is the shared
 * switch: None allows input, Effect gates PlayEffect, and GageUp and Pause keep the coroutine
 * looping.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Spine;

public class PanelMonsterUpgradeScript : PanelBaseScript {
	/// <summary>
	/// Number of material slot objects, named Slot0 through Slot7, that SetRtMaterial fills;
	/// materials past this index are neither shown nor counted in m_fMonsterUpgradeExp.
	/// </summary>
	private const int MAXSLOT		= 8;

	private GameObject m_oInfoViewMonster;

	/// <summary>
	/// Sum of the upgrade experience of the displayed materials, added to on every SetRtMaterial
	/// pass and set back to zero only in MonsterUpgradeFinish; SetRtTop casts it to int for the
	/// middle gauge.
	/// </summary>
	private float m_fMonsterUpgradeExp 		 = 0;
	/// <summary>
	/// Phase of the upgrade sequence. None lets buttons and Escape act, Effect lets PlayEffect run,
	/// GageUp advances the gauge each frame, and Pause holds it after a level-up until
	/// BtnReStartGage sets GageUp again.
	/// </summary>
	private MonsterUpgradeState m_eMonsterUpgradeState = MonsterUpgradeState.None;

	private bool m_bAddValue = false;
	/// <summary>
	/// Stat values captured before a SetLv call, so SetMonsterState can print how much each stat
	/// grew on a level-up.
	/// </summary>
	private float m_fHp	= 0;
	private float m_fAtk = 0;
	private float m_fDef = 0;
	private float m_fCri = 0;
	private float m_fAsp = 0;

	private int m_iAddLv = 0;

	private GameObject m_oControlRt;
	private UILabel m_tNextExp;
	private UILabel m_tNextExpNum;
	private UILabel m_tLv;
	private UILabel m_tNextLv;
	private UISprite m_sMiddleGage;
	private UISprite m_sFrontGage;

	/// <summary>
	/// Resets the add flags, shows the panel and wires the shared manager buttons to this panel's
	/// Press handler before rebuilding every section. It does not touch m_eMonsterUpgradeState,
	/// which UpgradeStart relies on when it calls this between setting Effect and calling
	/// PlayEffect.
	/// </summary>
	public override void OnInit() {
		m_bAddValue = false;
		m_iAddLv 	= 0;
		gameObject.SetActive(true);
		m_sManager.SideFadeIn();

		m_sManager.SetBtnHome(true);
		m_sManager.SetBtnEvent("Press",  this);			
		m_sManager.SetMonsterCategoryOn(MenuData.State);

		//강화.
		transform.FindChild("GrowthLvUpLoop").gameObject.SetActive(false);
		// All gauge and level labels live under RtSlot; they are looked up once here because
		// SetRtTop, PlayEffect, the coroutine and MonsterUpgradeFinish all write to them.
		m_oControlRt 	= transform.FindChild("RtSlot").gameObject;
		m_tNextExp		= m_oControlRt.transform.FindChild("txtNextExp").GetComponent<UILabel>();
		m_tNextExpNum	= m_oControlRt.transform.FindChild("txtNextExpNum").GetComponent<UILabel>();
		m_tLv			= m_oControlRt.transform.FindChild("txtLv").GetComponent<UILabel>();		
		m_tNextLv		= m_oControlRt.transform.FindChild("txtNextLv").GetComponent<UILabel>();
		m_sMiddleGage	= m_oControlRt.transform.FindChild("LvGageMiddle").GetComponent<UISprite>();
		m_sFrontGage	= m_oControlRt.transform.FindChild("LvGageFront").GetComponent<UISprite>();

		// Order matters: SetRtMaterial accumulates the material experience that SetRtTop then uses
		// for the middle gauge.
		SetLt();			
		SetRtMaterial();
		SetRtTop();			
		SetRtBottom();	
	}

	//강화.
	private void PlayEffect() {
		// Only acts in the Effect state set by UpgradeStart. The level gain is shown as, for
		// example, OldLv 4 and new Lv 7 giving "+3". A monster already at its top level skips the
		// animation and finishes at once; otherwise the gauge, level text and stats are set back
		// to the pre-upgrade values, and one of three growth animations plays, chosen by Lucky: 0
		// picks A, 1 picks B, any other value picks C.
		MonsterInfo mInfo 	= MenuData.DeckUpgradeMonster.GetMonsterInfo();
		MonsterData mData 	= MenuData.DeckUpgradeMonster.GetMonsterData();
		if (m_eMonsterUpgradeState == MonsterUpgradeState.Effect) {
			SkeletonAnimation sGrowth = transform.FindChild("Growth").GetComponent<SkeletonAnimation>();
			var fAddAsp = MenuData.GrowthUp.AddTotalExp;
			m_sManager.TotalFade(true);
			var iMonsterLevelExp = Singleton<DataManager>.Instance.GetMonsterLevelExp(mData.Grade, MONSTERTYPE.HERO == mData.ViewType, mInfo.Lv);
			int iSubLv = mData.Lv - MenuData.GrowthUp.OldLv;
			if (0 < iSubLv) {
				m_tNextLv.text = string.Format("+{0:N0}", iSubLv);
			} else {
				m_tNextLv.text = string.Empty;
			}

			if (mData.MaxLv <= mData.Lv) {
				MonsterUpgradeFinish();
			} else {
				m_sFrontGage.fillAmount = (MenuData.GrowthUp.OldExp / iMonsterLevelExp);
				m_tLv.text = string.Format("LV.{0}", (MenuData.GrowthUp.OldLv + 1));
				SetMonsterState(mData, MenuData.GrowthUp.OldLv);
				if (0 == MenuData.GrowthUp.Lucky) {
					Singleton<SoundManager>.Instance.Play(SFXINDEX.PowerUp_end1, false);
					sGrowth.state.SetAnimation(0, "A", false);
				} else if (1 == MenuData.GrowthUp.Lucky) {
					Singleton<SoundManager>.Instance.Play(SFXINDEX.PowerUp_end2, false);
					sGrowth.state.SetAnimation(0, "B", false);
					fAddAsp = fAddAsp * 2;
				} else {
					Singleton<SoundManager>.Instance.Play(SFXINDEX.PowerUp_end3, false);
					sGrowth.state.SetAnimation(0, "C", false);
					fAddAsp = (fAddAsp * 1.5f);
				}

				// Removing before adding keeps a single OnGrowthEnd subscription on this Spine
				// state, so repeated upgrades do not start the gauge coroutine more than once per
				// animation end.
				sGrowth.state.End -= OnGrowthEnd;
				sGrowth.state.End += OnGrowthEnd;
			}
		}
	}

	/// <summary>
	/// Fires when the growth animation track ends. Switching to GageUp first is required, since
	/// ViewMonsterUpgrade loops only while the state is GageUp or Pause; starting it by name lets
	/// StopCoroutine with the same name end it.
	/// </summary>
	private void OnGrowthEnd(Spine.AnimationState state, int trackIndex) {
		m_eMonsterUpgradeState = MonsterUpgradeState.GageUp;
		StartCoroutine("ViewMonsterUpgrade");
	}

	/// <summary>
	/// Builds the left panel: localized stat captions, element stars and icon, and, when a target
	/// monster is set, its animated model and current stats; with no target it shows the Empty
	/// group and blanks every value.
	/// </summary>
	private void SetLt() {
		UILabel uBottom = transform.FindChild("BottomAnchor").FindChild("UnderBack").FindChild("txtContent").GetComponent<UILabel>();
		uBottom.text = Language.Get("PowerUpDescription", "Ui");

		GameObject oLtGroup = transform.FindChild("LtSlot").gameObject;
		GameObject oElementImg  = transform.FindChild("ElementImg").gameObject;
		GameObject oControl		= oLtGroup.transform.FindChild("Control").gameObject;
		GameObject oInfoGroup 	= oLtGroup.transform.FindChild("Info").gameObject;
		GameObject oEmptyGroup	= oLtGroup.transform.FindChild("Empty").gameObject;
		UILabel uHp				= oInfoGroup.transform.FindChild("txtHp").GetComponent<UILabel>();
		UILabel uAtk			= oInfoGroup.transform.FindChild("txtAttack").GetComponent<UILabel>();
		UILabel uDef			= oInfoGroup.transform.FindChild("txtDefence").GetComponent<UILabel>();
		UILabel uCri			= oInfoGroup.transform.FindChild("txtCritical").GetComponent<UILabel>();
		UILabel uAsp			= oInfoGroup.transform.FindChild("txtAttackSpeed").GetComponent<UILabel>();

		UILabel uMonsterName	= oInfoGroup.transform.FindChild("txtName").GetComponent<UILabel>();
		UILabel uHpNum			= oInfoGroup.transform.FindChild("txtHpNum").GetComponent<UILabel>();
		UILabel uAtkNum			= oInfoGroup.transform.FindChild("txtAttackNum").GetComponent<UILabel>();
		UILabel uDefNum			= oInfoGroup.transform.FindChild("txtDefenceNum").GetComponent<UILabel>();
		UILabel uCriNum			= oInfoGroup.transform.FindChild("txtCriticalNum").GetComponent<UILabel>();
		UILabel uAspNum			= oInfoGroup.transform.FindChild("txtAttackSpeedNum").GetComponent<UILabel>();
		UILabel uMonsterType	= transform.FindChild("txtType").GetComponent<UILabel>();

		uHp.text				= Language.Get("Hp", "Ui");
		uAtk.text				= Language.Get("Attack", "Ui");
		uDef.text				= Language.Get("Defense", "Ui");
		uCri.text				= Language.Get("Critical", "Ui");
		uAsp.text				= Language.Get("AttackSpeed", "Ui");

		//MonsterElement
		for(int i = 0; i < 4; i++) {
			oElementImg.transform.FindChild("Star" + i).gameObject.SetActive(false);
		}

		// Removes the model spawned for a previous target; Unity defers Destroy to the end of the
		// frame, so indexing up to childCount here stays valid.
		for (int i = 0; i < oControl.transform.childCount; i++) {
			Destroy(oControl.transform.GetChild(i).gameObject);
		}

		if (MenuData.DeckUpgradeMonster != null) {
			oEmptyGroup.SetActive(false);
			oElementImg.SetActive(true);
			MonsterData mData = MenuData.DeckUpgradeMonster.GetMonsterData();
			uMonsterName.text = mData.GetName;
			SetUpgradeMonster(mData);
			SetMonsterState(mData, mData.Lv);

			UISprite uElement = oElementImg.GetComponent<UISprite>();
			uElement.spriteName = mData.GetElementIcon();
			// The count label appears only above one, e.g. a count of 3 reads "x3" and a count of
			// 1 leaves the label empty.
			if (1 < mData.GetElementCount) {
				oElementImg.transform.FindChild("txtElementCount").GetComponent<UILabel>().text = string.Format("x{0}", mData.GetElementCount);	//별모습 더하기.
			} else {
				oElementImg.transform.FindChild("txtElementCount").GetComponent<UILabel>().text = string.Empty;
			}
			// Grade is zero-based: grade 2 lights Star0 through Star2.
			for(int i = 0; i < (int)(mData.Grade + 1); i++) {
				oElementImg.transform.FindChild("Star" + i).gameObject.SetActive(true);
			}
			if (mData.ViewType == MONSTERTYPE.HERO) {
				uMonsterType.text = "HERO";
			} else {
				uMonsterType.text = "NORMAL";
			}
		} else {
			oEmptyGroup.SetActive(true);
			uMonsterName.text = string.Empty;
			uHpNum.text = string.Empty;
			uAtkNum.text = string.Empty;
			uDefNum.text = string.Empty;
			uCriNum.text = string.Empty;
			uAspNum.text = string.Empty;
			uMonsterType.text = string.Empty;

			oElementImg.SetActive(false);
		}
	}

	/// <summary>
	/// Creates a full monster view through the manager only to copy its Animation child, places the
	/// copy under the Control node 80 units down, scales it by PopupSize, moves its renderer to the
	/// UI sorting layer so it draws with the panel, and loops idle; the temporary view is destroyed
	/// afterwards.
	/// </summary>
	private void SetUpgradeMonster(MonsterData mData) {
		GameObject oLtGroup = transform.FindChild("LtSlot").gameObject;
		GameObject oControl		= oLtGroup.transform.FindChild("Control").gameObject;

		GameObject oView = m_sManager.CreateMonster(mData);
		this.m_oInfoViewMonster = (GameObject)Instantiate(oView.transform.FindChild("Animation").gameObject);
		m_oInfoViewMonster.transform.parent 	   = oControl.transform;
		m_oInfoViewMonster.transform.localPosition = new Vector3(0f, -80f, 0f);
		m_oInfoViewMonster.transform.localScale    = Vector3.one * mData.PopupSize;
		m_oInfoViewMonster.GetComponent<Renderer>().sortingLayerName = "UI";
		m_oInfoViewMonster.GetComponent<SkeletonAnimation>().state.SetAnimation(0, "idle",	true);
		Destroy(oView);
	}

	/// <summary>
	/// Rebuilds the eight material slots from MenuData.ListMonsterMaterial. Every slot, filled or
	/// empty, gets its click routed to Press with the slot itself as argument, which OnPress
	/// recognizes by the name containing Slot.
	/// </summary>
	private void SetRtMaterial() {
		GameObject oMaterial	 = m_oControlRt.transform.FindChild("ControlMonster").gameObject;
		for(int i = 0; i < MAXSLOT; i++) {
			GameObject oSlot 		   	= oMaterial.transform.FindChild("Slot" + i.ToString()).gameObject;
			GameObject oOnSlot			= oSlot.transform.FindChild("OnSlot").gameObject;
			GameObject oEmptyGroup		= oSlot.transform.FindChild("Empty").gameObject;

			// The Add marker appears only once a target exists; without one, OnPress shows a
			// message instead of opening material selection.
			if (MenuData.DeckUpgradeMonster != null) {	//대상이 있을때.
				oEmptyGroup.transform.FindChild("Add").gameObject.SetActive(true);
			} else {
				oEmptyGroup.transform.FindChild("Add").gameObject.SetActive(false);
			}

			// Old slot clones are cleared each pass so rebuilding after a removal does not stack
			// cards.
			for (int j = 0; j < oOnSlot.transform.childCount; j++) {
				Destroy(oOnSlot.transform.GetChild(j).gameObject);
			}
			
			oSlot.GetComponent<UIEventTrigger>().onClick = ConstData.CreateDelegate(this, "Press", oSlot);		

			if (MenuData.ListMonsterMaterial.Count > i) {	//슬롯의 갯수를 벗어나지 않을 경우.
				oOnSlot.gameObject.SetActive(true);
				oEmptyGroup.SetActive(false);
				Deck deck = MenuData.ListMonsterMaterial[i];
				MonsterInfo mMonster = deck.GetMonsterInfo();
				MonsterData mData = mMonster.GetMonsterData();

				int iMonsterExp = mData.GetUpgradeExp(mMonster.Lv);	
				m_fMonsterUpgradeExp += iMonsterExp;
				
				GameObject oSlotClone = (GameObject)Instantiate(Singleton<DataManager>.Instance.MONSTERINFOSLOT);
				MonsterInfoSlotScript uScript = oSlotClone.GetComponent<MonsterInfoSlotScript>();
				// The clone's collider is switched off so it cannot take the click that the slot's
				// own trigger handles.
				oSlotClone.GetComponent<BoxCollider>().enabled = false;
				
				oSlotClone.transform.parent							= oOnSlot.transform;
				oSlotClone.transform.localPosition					= Vector3.zero;
				oSlotClone.transform.localScale						= Vector3.one;
				// SetViewUpgradeMaterial is invoked by message on the clone's components with the
				// material's MonsterInfo.
				oSlotClone.SendMessage("SetViewUpgradeMaterial", mMonster);
			} else {
				oEmptyGroup.SetActive(true);
				oOnSlot.gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Shows how much experience the target still needs, its level, and two gauges: front for
	/// current experience, middle for experience after the materials. For example, a level
	/// requiring 500 with 120 earned shows 380. Levels are stored zero-based and shown plus one.
	/// With no materials the middle gauge keeps its previous fill; with no target both gauges and
	/// all labels are cleared.
	/// </summary>
	private void SetRtTop() {
		m_tNextLv.text = string.Empty;
		if (MenuData.DeckUpgradeMonster != null) {
			m_tNextExp.text = Language.Get("MonsterUpgradeNextExp", "Ui");
			
			MonsterInfo mInfo = MenuData.DeckUpgradeMonster.GetMonsterInfo();
			MonsterData mData = MenuData.DeckUpgradeMonster.GetMonsterData();

			int iMonsterLevelExp = Singleton<DataManager>.Instance.GetMonsterLevelExp(mData.Grade, MONSTERTYPE.HERO == mData.ViewType, mInfo.Lv);
			m_tNextExpNum.text = string.Format("{0}", (iMonsterLevelExp - mInfo.Exp));
			m_tLv.text = string.Format("{0}", (mInfo.Lv + 1));
			
			m_sFrontGage.fillAmount = mData.GetExpFill(mInfo.Lv, mInfo.Exp);
			
			if (0 < MenuData.ListMonsterMaterial.Count) {
				m_sMiddleGage.fillAmount = mData.GetExpMiddleFill(mInfo.Lv, mInfo.Exp, (int)m_fMonsterUpgradeExp);
			}
		} else {
			m_sMiddleGage.fillAmount = 0f;
			m_sFrontGage.fillAmount = 0f;
			
			m_tNextExp.text = string.Empty;
			m_tNextExpNum.text = string.Empty;
			m_tLv.text = string.Empty;
		}
	}
	/// <summary>
	/// Sets the hint text, the Skip and refill buttons, and the cost box. The two buttons are wired
	/// here but left hidden in every branch; ViewMonsterUpgrade shows them while the gauge runs.
	/// </summary>
	private void SetRtBottom() {
		//안내메세지.
		GameObject oRtLabel		   = m_oControlRt.transform.FindChild("Empty").gameObject;
		//다시채우기.
		GameObject oBtnReStartGage = transform.FindChild("BtnReStartGage").gameObject;
		GameObject oBtnSkip 		   = transform.FindChild("Skip").gameObject;
		oBtnSkip.transform.FindChild("Label").GetComponent<UILabel>().text = Language.Get("BtnSkipLabel", "Ui_Btn");
		//총경험치.
		GameObject oContain		   = m_oControlRt.transform.FindChild("Contain").gameObject;
		UILabel	uTotalExp		   = oContain.transform.FindChild("txtTotalExp").GetComponent<UILabel>();
		oRtLabel.transform.FindChild("txtRtLabel").GetComponent<UILabel>().text = Language.Get("NoPowerUpTargetMonster", "Ui");
		oBtnReStartGage.SetActive(true);
		oBtnSkip.SetActive(true);
		oContain.SetActive(true);

		if (MenuData.DeckUpgradeMonster != null) {
			MonsterInfo mInfo = MenuData.DeckUpgradeMonster.GetMonsterInfo();
			MonsterData mData = MenuData.DeckUpgradeMonster.GetMonsterData();

			oRtLabel.transform.FindChild("txtRtLabel").GetComponent<UILabel>().text = Language.Get("EnrollPopUp", "Ui");
			oBtnReStartGage.transform.FindChild("Label").GetComponent<UILabel>().text = Language.Get("BtnOkLabel", "Ui_Btn");
			oBtnReStartGage.GetComponent<UIEventTrigger>().onClick = ConstData.CreateDelegate(this, "Press", oBtnReStartGage);		
			oBtnSkip.GetComponent<UIEventTrigger>().onClick = ConstData.CreateDelegate(this, "Press", oBtnSkip);

			oBtnReStartGage.SetActive(false);
			oBtnSkip.SetActive(false);

			int iGold = 0;//몬스터 강화할 때 필요한 골드값.
			float fTotalExp = 0;	//총 경험치.
			
			// Each material costs the same amount, based on the target's displayed level: a target
			// at Lv 4 costs 500 per material, so three materials cost 1500.
			int iGoldCheck = (mInfo.Lv + 1) * 100;	//강화할 골드 식.

			if (0 < MenuData.ListMonsterMaterial.Count) {
				oRtLabel.transform.FindChild("txtRtLabel").GetComponent<UILabel>().text = string.Empty;
				for (int i = 0; i < MenuData.ListMonsterMaterial.Count; i++) {
					Deck dMon = MenuData.ListMonsterMaterial[i];
					MonsterData mMonster = dMon.GetMonsterData();
					//몬스터강화값.
					iGold += iGoldCheck;
					//재료가 되는 몬스터가 받아올 경험치.
					if (mData.BaseElement == mMonster.BaseElement) {
						// A material sharing the target's base element counts 1.5 times, e.g. 200
						// experience becomes 300; the total is truncated to int for display.
						fTotalExp += (mMonster.GetUpgradeExp(dMon.GetMonsterData().Lv) * 1.5f);
					} else {
						fTotalExp += (mMonster.GetUpgradeExp(dMon.GetMonsterData().Lv));
					}		
				}
				
				// The localized template receives the total, backslash-n sequences in it become
				// real line breaks, and the TweenAlpha is reset to its start.
				uTotalExp.text = string.Format(Language.Get("MonsterUpgradeTotalExp", "Ui"), (int)fTotalExp).Replace("\\n", "\n");
				uTotalExp.GetComponent<TweenAlpha>().ResetToBeginning();
				oContain.transform.FindChild("Label").GetComponent<UILabel>().text = iGold.ToString();

			} else {
				uTotalExp.text = string.Empty;
				oContain.transform.FindChild("Label").GetComponent<UILabel>().text = string.Empty;
				oContain.SetActive(false);
			}
		} else {
			oRtLabel.transform.FindChild("txtRtLabel").GetComponent<UILabel>().text = Language.Get("NoPowerUpTargetMonster", "Ui");
			uTotalExp.text = string.Empty;
			oContain.transform.FindChild("Label").GetComponent<UILabel>().text = string.Empty;
			oContain.SetActive(false);
			oBtnReStartGage.SetActive(false);
			oBtnSkip.SetActive(false);
		}
	}

	/// <summary>
	/// Animates the gauge from the pre-upgrade level and experience stored in MenuData.GrowthUp up
	/// to the monster's new values. Each GageUp frame adds the current level's full requirement
	/// times deltaTime, so any level takes about one second: with 1000 needed at 60 frames per
	/// second, CExp grows by roughly 16.7 per frame. Crossing the requirement triggers a level-up
	/// pause; reaching the stored level and experience, or the top level, calls
	/// MonsterUpgradeFinish, whose None state ends the loop.
	/// </summary>
	private IEnumerator ViewMonsterUpgrade() {
		//강화할 몬스터.
		MonsterInfo 	mInfo 			= MenuData.DeckUpgradeMonster.GetMonsterInfo();
		MonsterData		mUpgradeData	= mInfo.GetMonsterData();
		//강화전 정보.
		int Lv						= MenuData.GrowthUp.OldLv;
		float CExp 					= MenuData.GrowthUp.OldExp;

		int MaxExp					= 0;
		int iAddLv					= mUpgradeData.Lv - MenuData.GrowthUp.OldLv;
		
		GameObject oGrowthLvUpLoop 	= transform.FindChild("GrowthLvUpLoop").gameObject;
		GameObject oBtnReStartGage  = transform.FindChild("BtnReStartGage").gameObject;
		GameObject oSkip			= transform.FindChild("Skip").gameObject;
		SkeletonAnimation sGrowthLvUp= transform.FindChild("GrowthLvUp").GetComponent<SkeletonAnimation>();
		m_tNextExp.text 			= Language.Get("MonsterUpgradeNextExp", "Ui");	//"다음 레벨까지"
		UILabel uRtLabel			= ConstData.GetChildTransform(transform, "txtRtLabel").GetComponent<UILabel>();
		oBtnReStartGage.SetActive(true);
		oSkip.SetActive(true);
		uRtLabel.text 				= string.Empty;
		
		// Sets the shared data back to the old level so stats start from the pre-upgrade values;
		// each level-up then moves it forward one level.
		mUpgradeData.SetLv(Lv);

        m_fHp = mUpgradeData.Hp;
        m_fAtk = mUpgradeData.Attack;
        m_fDef = mUpgradeData.Defence;
        m_fCri = mUpgradeData.Critical;
        m_fAsp = mUpgradeData.AttackSpeed;

		SetMonsterState(mUpgradeData, Lv);
		while (m_eMonsterUpgradeState == MonsterUpgradeState.GageUp || m_eMonsterUpgradeState == MonsterUpgradeState.Pause) {
			if (m_eMonsterUpgradeState != MonsterUpgradeState.Pause) {
				Singleton<SoundManager>.Instance.PlayEffect(SFXINDEX.GageLoop, false);

				MaxExp = Singleton<DataManager>.Instance.GetMonsterLevelExp(mUpgradeData.Grade, MONSTERTYPE.HERO == mUpgradeData.ViewType, Lv);
				CExp += (MaxExp * Time.deltaTime);

				// Done once the displayed level has reached the real level and the filled
				// experience has reached the real experience.
				if (mInfo.Lv <= Lv && mInfo.Exp <= CExp) {
					m_bAddValue = false;
					m_iAddLv = 0;
					MonsterUpgradeFinish();
				}

				m_sFrontGage.fillAmount = (CExp / MaxExp);	//미들게이지는 강화 재료.	

				// At MaxLv - 1 the monster is capped, so the remaining-experience label is cleared
				// instead of counted.
				if (mUpgradeData.MaxLv - 1 <= Lv) {	//최고 레벨일 경우.
					MonsterUpgradeFinish();
					m_tNextExpNum.text = string.Empty;
				} else {
					// Clamped at zero because CExp may already exceed MaxExp here; the level-up
					// branch below subtracts it later in the same frame.
					int iNextExp = MaxExp - (int)CExp;
					if (0 > iNextExp) {
						iNextExp = 0;
					}
					m_tNextExpNum.text = iNextExp.ToString();
				}

				m_tLv.text = string.Format("LV.{0}", (Lv + 1));					
				
				// On overflow: a short wait, the level steps up, the new stats show their gains,
				// the leftover experience carries into the next level (1010 of 1000 leaves 10),
				// and the loop pauses until BtnReStartGage resumes it.
				if (MaxExp < CExp) {					
					yield return new WaitForSeconds(0.2f);	//잠시 멈춤.
					Singleton<SoundManager>.Instance.StopEffect(SFXINDEX.GageLoop);
					Lv++;
					iAddLv--;
					SetMonsterState(mUpgradeData, Lv, true);

					CExp -= MaxExp;
					m_sFrontGage.fillAmount = 1f;
					sGrowthLvUp.state.SetAnimation(0, "Levelup", false);
					oGrowthLvUpLoop.SetActive(true);

					//잠시 멈춤.
					m_eMonsterUpgradeState = MonsterUpgradeState.Pause;
					Singleton<SoundManager>.Instance.Play (SFXINDEX.MonsterLvUp, false);
				}	
			}

			// Leaving the upgrade menu mid-animation resets the state and stops this coroutine by
			// name.
			if (!MenuData.IsState(STATE.MonsterUpgrade)) {
				m_eMonsterUpgradeState = MonsterUpgradeState.None;
				StopCoroutine("ViewMonsterUpgrade");
			}

			yield return null;
		}

		yield break;
	}

	//설정할 몬스터, 레벨.
	private void SetMonsterState(MonsterData mData, int iLv, bool bLevelup = false) {
		// Captures the stats before SetLv moves the shared data to iLv, then prints the new stats.
		// With bLevelup, HP, attack and defense also show the gain in an NGUI color tag, e.g. 1200
		// rising to 1300 prints "1,300[FFE400](+100)[-]"; critical and attack speed show only the
		// new value.
		m_fHp = mData.Hp;
		m_fAtk = mData.Attack;
		m_fDef = mData.Defence;
		m_fCri = mData.Critical;
		m_fAsp = mData.AttackSpeed;

		mData.SetLv(iLv);
		GameObject oLtGroup 	   = transform.FindChild("LtSlot").gameObject;
		GameObject oInfoGroup 	   = oLtGroup.transform.FindChild("Info").gameObject;
		UILabel uHpNum			   = oInfoGroup.transform.FindChild("txtHpNum").GetComponent<UILabel>();
		UILabel uAtkNum			   = oInfoGroup.transform.FindChild("txtAttackNum").GetComponent<UILabel>();
		UILabel uDefNum			   = oInfoGroup.transform.FindChild("txtDefenceNum").GetComponent<UILabel>();
		UILabel uCriNum			   = oInfoGroup.transform.FindChild("txtCriticalNum").GetComponent<UILabel>();
		UILabel uAspNum			   = oInfoGroup.transform.FindChild("txtAttackSpeedNum").GetComponent<UILabel>();

		uHpNum.color = Color.white;
		uAtkNum.color = Color.white;
		uDefNum.color = Color.white;
		uCriNum.color = Color.white;
		uAspNum.color = Color.white;
		if (bLevelup) {
			uHpNum.text  = string.Format("{0:N0}[FFE400](+{1:N0})[-]", mData.Hp, (mData.Hp - m_fHp));
			uAtkNum.text = string.Format("{0:N0}[FFE400](+{1:N0})[-]", mData.Attack, (mData.Attack - m_fAtk));
			uDefNum.text = string.Format("{0:N0}[FFE400](+{1:N0})[-]", mData.Defence, (mData.Defence - m_fDef));
			uCriNum.text = string.Format("{0:N0}", mData.Critical);
			uAspNum.text = string.Format("{0:N1}", mData.AttackSpeed);
		} else {
			uHpNum.text = string.Format("{0:N0}", mData.Hp);
			uAtkNum.text = string.Format("{0:N0}", mData.Attack);
			uDefNum.text = string.Format("{0:N0}", mData.Defence);
			uCriNum.text = string.Format("{0:N0}", mData.Critical);
			uAspNum.text = string.Format("{0:N1}", mData.AttackSpeed);
		}
	}

	/// <summary>
	/// Writes either the added amounts in parentheses or the plain current stats to the stat
	/// labels, chosen by m_bAddValue; iLv is not read.
	/// </summary>
	private void LabelValueChange(MonsterData mData, int iLv) {
		GameObject oLtGroup 	   = transform.FindChild("LtSlot").gameObject;
		GameObject oInfoGroup 	   = oLtGroup.transform.FindChild("Info").gameObject;
		UILabel uHpNum			   = oInfoGroup.transform.FindChild("txtHpNum").GetComponent<UILabel>();
		UILabel uAtkNum			   = oInfoGroup.transform.FindChild("txtAttackNum").GetComponent<UILabel>();
		UILabel uDefNum			   = oInfoGroup.transform.FindChild("txtDefenceNum").GetComponent<UILabel>();
		UILabel uCriNum			   = oInfoGroup.transform.FindChild("txtCriticalNum").GetComponent<UILabel>();
		UILabel uAspNum			   = oInfoGroup.transform.FindChild("txtAttackSpeedNum").GetComponent<UILabel>();

		if (m_bAddValue) {
			uHpNum.text				   = string.Format("(+{0:N0})", mData.AddHp.ToString());
			uAtkNum.text			   = string.Format("(+{0:N0})", mData.AddAttack.ToString());
			uDefNum.text			   = string.Format("(+{0:N2})", mData.AddDefence.ToString());
			uCriNum.text			   = string.Format("(+{0:N2})", mData.AddCritical.ToString());
			uAspNum.text			   = string.Format("(+{0:N2})", mData.AddAttackSpeed.ToString());			
		} else {
			uHpNum.text = string.Format("{0:N0}", mData.Hp);
			uAtkNum.text = string.Format("{0:N0}", mData.Attack);
			uDefNum.text = string.Format("{0:N0}", mData.Defence);
			uCriNum.text = string.Format("{0:N0}", mData.Critical);
			uAspNum.text = string.Format("{0:N1}", mData.AttackSpeed);
		}
	}

	/// <summary>
	/// Polls the Escape key once per frame.
	/// </summary>
	private void Update() {
		InputBack();
	}
	
	//뒤로가기.
	private void InputBack() {
		// Escape returns to the main menu and drops the chosen materials, but only when no upgrade
		// sequence is running, no menu tutorial stage is active and m_bTouch is set.
		if (Input.GetKeyDown(KeyCode.Escape)) {
			if (m_eMonsterUpgradeState == MonsterUpgradeState.None) {	//블록이 재생중이지 않을 경우.
				if (!Singleton<GameManager>.Instance.IsMenuTutorialStage) {
					if (m_bTouch) {
						MenuData.ListMonsterMaterial.Clear();
						m_sManager.SetState(STATE.Main);
					}
				}
			}
		}
	}

	/// <summary>
	/// Ends the sequence from any path (target reached, top level or Skip): stops the loop sound,
	/// hides the refill and Skip buttons, sets None so input works and ViewMonsterUpgrade's loop
	/// exits, clears the summed material experience, and redraws the gauge and stats from the
	/// monster's stored values.
	/// </summary>
	private void MonsterUpgradeFinish() {
		Singleton<SoundManager>.Instance.StopEffect(SFXINDEX.GageLoop);
		GameObject oBtnReStartGage 		= transform.FindChild("BtnReStartGage").gameObject;//다시채우기.
		GameObject oSkip			    = transform.FindChild("Skip").gameObject;
		oBtnReStartGage.SetActive(false);
		oSkip.SetActive(false);
		m_eMonsterUpgradeState 		 = MonsterUpgradeState.None;
		m_sManager.SideFadeIn();

		m_fMonsterUpgradeExp		 = 0;
		UILabel uRtLabel			 = ConstData.GetChildTransform(transform, "txtRtLabel").GetComponent<UILabel>();
		m_tNextExp.text 			 = string.Empty;
		m_tNextExpNum.text			 = string.Empty;

		MonsterInfo mInfo 	= MenuData.DeckUpgradeMonster.GetMonsterInfo();
		MonsterData mData 	= mInfo.GetMonsterData();

		uRtLabel.text = Language.Get("NoPowerUpTargetMonster", "Ui");

		m_tNextLv.text = string.Empty;
		
		//몬스터 슬롯 경험치 갱신.
		float fLevelExp = (float)mInfo.Exp / (float)Singleton<DataManager>.Instance.GetMonsterLevelExp(mData.Grade, MONSTERTYPE.HERO == mData.ViewType, mData.Lv);
		m_sFrontGage.fillAmount		 = fLevelExp;
		m_sMiddleGage.fillAmount	 = 0f;
		m_tLv.text			 		 = string.Format("LV.{0}", (mData.Lv + 1));		
		if (mData.MaxLv - 1 <= mData.Lv) {
			m_sFrontGage.fillAmount		 = 1f;
		}

		SetMonsterState(mData, mData.Lv);
	}

	/// <summary>
	/// Routes every button by GameObject name. Navigation buttons clear the material list before
	/// switching state; choosing a target or material and starting the upgrade are accepted only in
	/// the None state.
	/// </summary>
	public override void OnPress (GameObject oBtn) {
		Singleton<SoundManager>.Instance.PlayBtn(SFXINDEX.BUTTONSELECT);
		MenuData.ListMonsterSell.Clear();
		//메인.
		if ("BtnMain" == oBtn.name) {
			MenuData.ListMonsterMaterial.Clear();
			m_sManager.SetState(STATE.Main);
		//팀.	
		} else if ("BtnRt1" == oBtn.name) {
			MenuData.ListMonsterMaterial.Clear();
			m_sManager.SetState(STATE.MonsterTeam);
		//인벤.
		} else if ("BtnRt2" == oBtn.name) {
			MenuData.ListMonsterMaterial.Clear();
			m_sManager.SetState(STATE.MonsterInventory);
		//강화할 몬스터 선택.
		} else if ("InfoBack" == oBtn.name) {
			//몬스터 강화 중이 아닐 때.
			if (m_eMonsterUpgradeState == MonsterUpgradeState.None) {
				MenuData.MonsterSelectGroup = MONSTERGROUP.HERO;
				MenuData.SelectMonsterState = MonsterSelectState.Upgrade;
				m_sManager.SetPopupState(PopupState.MonsterSelect);
			}
		//강화할 몬스터 슬롯. 
		} else if (oBtn.name.Contains("Slot")) {
			//몬스터 강화 중이 아닐 때.
			if (m_eMonsterUpgradeState == MonsterUpgradeState.None) {
				//강화할 몬스터를 선택하지 않았을 때.
				if (oBtn.transform.FindChild("Empty").gameObject.activeSelf) {
					//대상 몬스터를 선택했을 경우.
					if (MenuData.DeckUpgradeMonster != null) {
						MenuData.SelectMonsterState = MonsterSelectState.Material;
						m_sManager.SetPopupState(PopupState.MonsterSelect);
					//대상 몬스터를 선택하지 않았을 때.
					} else {
						string sMessage = Language.Get("EmptyUpgradeMonster", "Ui").Replace("\\n", "\n");//대상을 먼저 선택해 주세요.
						m_sManager.CreatePopupMessage(gameObject, sMessage);
					}
				//몬스터를 선택했을 때.
				} else {
					// A filled slot removes that material by id, first match only; SetState then
					// reloads the upgrade menu state and SetGrowthupGold recomputes the stored
					// cost.
					MonsterInfo mInfo = oBtn.GetComponentInChildren<MonsterInfoSlotScript>().Info;
					
					for (int i = 0; i < MenuData.ListMonsterMaterial.Count; i++) {
						Deck deck = MenuData.ListMonsterMaterial[i];
						if (deck.id == mInfo.id) {
							MenuData.ListMonsterMaterial.RemoveAt(i);
							break;
						}
					}
				
					m_sManager.SetState(STATE.MonsterUpgrade);

					SetGrowthupGold();
				}
			}
		//강화하기 버튼.	
		} else if ("BtnUpgrade" == oBtn.name) {
			if (m_eMonsterUpgradeState == MonsterUpgradeState.None) {	//블록이 재생중이지 않을 경우.
				// Nothing happens without materials; gold is then checked against
				// MenuData.UpgradeGold, which SetGrowthupGold writes.
				if (0 >= MenuData.ListMonsterMaterial.Count) return;

				if (m_sUserInfo.Gold < MenuData.UpgradeGold) {
					m_sManager.CreatePopupMessage(gameObject, Language.Get("LackGold", "Ui"));
				} else {
					MonsterInfo mInfo 	= MenuData.DeckUpgradeMonster.GetMonsterInfo();
					MenuData.UpgradeMonterId = mInfo.id;
					MonsterData mData 	= mInfo.GetMonsterData();
					//강화할 수 없는 레벨일 때.
					if (mData.MaxLv - 1 <= mData.Lv) {
						string sMessage = Language.Get("AlreadyMaxLevel", "Ui").Replace("\\n", "\n");//더 이상 강화할 수 없습니다.
						m_sManager.CreatePopupMessage(gameObject, sMessage);
						return;					
					}
					Singleton<SoundManager>.Instance.Play(SFXINDEX.PowerUp_run, false);
					// The confirmation popup runs GrowthOk on acceptance; the upgrade itself waits
					// for that.
					m_sManager.CreatePopupException(gameObject, GrowthOk, OnTouch, Language.Get("GrowthGuide", "Ui").Replace("\\n", "\n"));
				}
			}
		//다시채우기.
		} else if ("BtnReStartGage" == oBtn.name) {
			// Resuming only from Pause keeps a running gauge from being altered.
			if (m_eMonsterUpgradeState == MonsterUpgradeState.Pause) {
				m_eMonsterUpgradeState = MonsterUpgradeState.GageUp;
			}
		//스킵하기 버튼.		
		} else if ("Skip" == oBtn.name) {
			// Stopping the coroutine before MonsterUpgradeFinish prevents another frame from
			// advancing the gauge after the panel is reset.
			StopCoroutine("ViewMonsterUpgrade");
			
			m_eMonsterUpgradeState = MonsterUpgradeState.None;
			MonsterUpgradeFinish();
		}
	}
	
	/// <summary>
	/// Removes each material monster from MenuData.ManagerNew, puts the network layer into the
	/// MonsterUpgrade state with UpgradeStart as success and UpgradeCancel as failure callback, and
	/// then checks the upgrade quest.
	/// </summary>
	public void GrowthOk() {
		for (int i = 0; i < MenuData.ListMonsterMaterial.Count; i++) {
			Deck deck = MenuData.ListMonsterMaterial[i];
			MenuData.ManagerNew.DelMonster(deck.GetMonsterInfo().id);
		}

		NetData.SetNetState(NetState.MonsterUpgrade);
		NetData.OnFailLoad = UpgradeCancel;
		NetData.OnCompleteLoad = UpgradeStart;
		QuestComplete();
	}

	//강화 시작.
	public void UpgradeStart() {
		// Effect must be set before PlayEffect, which does nothing in any other state; OnInit
		// rebuilds the panel from the current data in between.
		m_eMonsterUpgradeState 	 = MonsterUpgradeState.Effect;
		OnInit();
		PlayEffect();
	}

	//강화 취소.
	public void UpgradeCancel() {
		// On failure only the state returns to None, so the panel accepts input again.
		m_eMonsterUpgradeState 		 = MonsterUpgradeState.None;
	}

	//강화할 재료와 몬스터를 선택할 때마다 불림.
	private void SetGrowthupGold() {
		// Cost is (target level + 1) * 100 per material, so a Lv 2 target with four materials
		// stores 1200; with no target or no materials MenuData.UpgradeGold keeps its previous
		// value.
		if(MenuData.DeckUpgradeMonster != null) {
			if(0 < MenuData.ListMonsterMaterial.Count) {
				GameObject oContain		   = m_oControlRt.transform.FindChild("Contain").gameObject;
				int iGold = 0;//몬스터 강화할 때 필요한 골드값.
				MonsterInfo mUInfo = MenuData.DeckUpgradeMonster.GetMonsterInfo();//강화할 몬스터.

				//몬스터강화값.
				for (int i = 0; i < MenuData.ListMonsterMaterial.Count; i++) {
					int iGoldCheck = (mUInfo.Lv + 1) * 100;	//강화할 골드 식.
					iGold += iGoldCheck;
				}
				MenuData.UpgradeGold = iGold;
				oContain.transform.FindChild("Label").GetComponent<UILabel>().text = MenuData.UpgradeGold.ToString();
			}
		}
	}

	/// <summary>
	/// Marks the UpgradeMonster objective of the current quest through DataManager; when that call
	/// returns true and the target is a HERO, the quest controller's growth-up flag is set.
	/// </summary>
	public void QuestComplete() {
		MonsterInfo mInfo 	= MenuData.DeckUpgradeMonster.GetMonsterInfo();
		MonsterData mData 	= mInfo.GetMonsterData();

		//현재 진행중인 퀘스트가 있다면. 퀘스트 아이디가 값을 가지고 있다면 true
		if (Singleton<GameManager>.Instance.IsQuestIng) {
			if (Singleton<DataManager>.Instance.SetCompleteQuest(Singleton<GameManager>.Instance.QuestId, "UpgradeMonster")) {
				mData 	= mInfo.GetMonsterData();

				//히어로만 플레이 할 수 있다.
				if (mData.ViewType == MONSTERTYPE.HERO) {
					Singleton<GameManager>.Instance.ControlQuest.m_bMonsterGrowthup = true;
				}
			}
		}
	}
}
