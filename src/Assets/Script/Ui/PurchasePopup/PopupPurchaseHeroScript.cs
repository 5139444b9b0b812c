/*
 * Shows a limited hero package for the current stage, with up to three animated heroes, a gold
 * amount and a gacha ticket count, and offers purchase or exit. OnInit wires both buttons and
 * fills everything from the view data chosen by m_sGameData.ViewStage. Purchase goes to the shop
 * when DP is short; otherwise it starts the purchaseHero network state. Exit may ask for
 * confirmation, and Close returns to the quest map.
 */
using UnityEngine;

public class PopupPurchaseHeroScript : PopupBaseScript {
	private ViewPurchaseHeroPopupData m_sViewData;
	/// <summary>
	/// Seconds of touch-enabled time. Backdrop presses are ignored until it passes 0.5, and BtnExit
	/// resets it when it opens the warning.
	/// </summary>
	public float m_fTime;

	public override void OnInit() {
		m_sManager.SideFadeOut();

		ConstData.SetBtn(gameObject, "BtnExit", "Press", this);
		ConstData.SetBtn(gameObject, "BtnPurchase", "Press", this);

		SetBonusData();
	}

	private void SetBonusData() {
		m_sViewData = Singleton<DataManager>.Instance.GetPurchaseHeroPopup(m_sGameData.ViewStage);
		transform.FindChild("Title").GetComponent<UILabel>().text = Language.Get("LimitedHeroPackage", "Ui");
		transform.FindChild("txtDia").GetComponent<UILabel>().text = m_sViewData.PurchaseDiamond.ToString();

		Transform Control = transform.FindChild("ControlGet");
		Transform SlotGold = Control.FindChild("Slot3");
		SlotGold.FindChild("txtNum").GetComponent<UILabel>().text = m_sViewData.Gold.ToString();
		SlotGold.FindChild("txtGold").GetComponent<UILabel>().text = Language.Get("Gold", "Ui");

		Transform SlotGacha = Control.FindChild("Slot4");
		SlotGacha.FindChild("txtName").GetComponent<UILabel>().text = Language.Get("FreeDna2_3", "Ui");
		SlotGacha.FindChild("txtCnt").GetComponent<UILabel>().text = string.Format("x{0}", m_sViewData.Dna23Gacha.ToString());

		transform.FindChild("BtnPurchase").FindChild("Label").GetComponent<UILabel>().text = Language.Get("BtnPurchaseLabel", "Ui_Btn");
		transform.FindChild("BtnExit").FindChild("Label").GetComponent<UILabel>().text = Language.Get("BtnExitLabel", "Ui_Btn");

		string[] strSlot = { "Slot0", "Slot1", "Slot2" };
		System.Collections.Generic.List<BonusHeroData> listHero = m_sViewData.listHeros;
		// Hero k fills slot "Slotk". A temporary monster is built only to clone its Animation
		// child into the slot, then destroyed.
		for (int k = 0; k < listHero.Count; k++) {
			BonusHeroData pHero = listHero[k];
			Transform Slot = Control.FindChild(strSlot[k]);
			Slot.FindChild("Name").GetComponent<UILabel>().text = pHero.MonsterName();
			Slot.FindChild("Element").GetComponent<UILabel>().text = string.Format("({0})", pHero.ElementName());

			GameObject oMonster = m_sManager.CreateMonster(pHero.GetHeroData());
			GameObject oAni = Instantiate(oMonster.transform.FindChild("Animation").gameObject) as GameObject;
			oAni.transform.parent = Slot;
			oAni.transform.localPosition = new Vector3(0f, 10f, 0f);
			// Scale is 70% of the hero's popup size; a PopupSize of 2 gives 1.4.
			oAni.transform.localScale = Vector3.one * (pHero.GetHeroData().PopupSize * 0.7f);
			oAni.GetComponent<Renderer>().sortingLayerName = "UI";
			oAni.GetComponent<SkeletonAnimation>().state.SetAnimation(0, "idle", true);
			oAni.GetComponent<SkeletonAnimation>().GetComponent<MeshRenderer>().sortingOrder = 10;
			Destroy(oMonster);
		}
	}

	void Update() {
		if (m_bTouch) {
			m_fTime += Time.deltaTime;
		}
	}


	public override void OnPress(GameObject oBtn) {
		if ("BtnExit" == oBtn.name) {
			BtnExit();
		}

		if ("BtnPurchase" == oBtn.name) {
			Exit();
			// Exit runs first on both paths. For example, a price of 300 against 250 DP opens the
			// shop instead of buying.
			if (m_sViewData.PurchaseDiamond > m_sUserInfo.DP) {
				m_sManager.SetPopupState(PopupState.Shop);
			}
			else {
				m_sGameData.StageClear = false;
				NetData.SetNetState(NetState.purchaseHero);
			}
		}
	}

	void BtnExit() {
		// Packages with id 3 or higher ask for confirmation before closing; OK on that message
		// calls Close.
		if (3 <= m_sViewData.iId) {
			GameObject oPopup = m_sManager.AddPopup(gameObject, AddPopup.MessageTwoBtn);
			PopupMessageTwoBtn pMessageTwo = oPopup.GetComponent<PopupMessageTwoBtn>();
			pMessageTwo.InitMessage(Language.Get("LimitedHeroPackageWarn", "Ui"));
			pMessageTwo.CallOk = Close;
			m_fTime = 0f;
		}
		else {
			Close();
		}
	}

	/// <summary>
	/// Handles a press on this popup's own object. Within 0.5 s of input being enabled, or of the
	/// warning opening, the press is ignored so one tap cannot close twice.
	/// </summary>
	void OnPress(bool on) {
		if (on) {
			if (0.5f > m_fTime) { return; }
			BtnExit();
		}
	}

	void OnClick() {}

	public override void OnExit() {
		Destroy(gameObject);
	}

	public void Close() {
		// Clearing StageClear here and before purchasing keeps the stage-clear flow from reopening
		// on the quest map.
		m_sGameData.StageClear = false;
		Exit();
		m_sManager.SetState(STATE.QuestMap);
	}

}
