/*
 * Shows the costume popup for the assist type stored in MenuData: it builds a scaled preview of
 * that assist, fills the texts, and sets the purchase button to one of three modes. The modes are
 * "wear" for an owned costume, "confirm purchase" when DP covers the price, and "go to charge"
 * otherwise. InitCostume records the choice in m_bAssist and m_bPassDp, and OnPress reads those
 * flags in that order. Closing by button, Back key or OnExit destroys the popup and returns the
 * manager to STATE.Costume.
 */
using UnityEngine; 
using System; 

public class PopupPurchaseCostumeScript : PopupBaseScript {
	/// <summary>
	/// Starting value only; InitCostume replaces it with the configured price before any button can
	/// use it.
	/// </summary>
	int PurchaseDp = 100;
	
	private GameObject m_oAssist;
	private AssistType m_eType;

	private bool m_bPassDp;
	private bool m_bAssist;

	public override void OnInit() {
		InitCostume();
	}

	private void InitCostume() {
		m_eType = MenuData.AssistType;

		UILabel txtName = ConstData.GetChildTransform(transform, "txtName").GetComponent<UILabel>();
		UILabel txtGuide = ConstData.GetChildTransform(transform, "txtGuide").GetComponent<UILabel>();
		UILabel txtContent = ConstData.GetChildTransform(transform, "txtContent").GetComponent<UILabel>();
		UILabel txtBonusState = ConstData.GetChildTransform(transform, "txtBonusState").GetComponent<UILabel>();
		UILabel txtAddCost = ConstData.GetChildTransform(transform, "txtAddCost").GetComponent<UILabel>();

		// The preview is instantiated from Resources by type name, parented under Control at 1.8x
		// scale, and reset to its setup pose; it is kept in m_oAssist so the charge path can
		// destroy it.
		GameObject oControl = transform.FindChild("Control").gameObject;
		GameObject oAssist = Instantiate(Resources.Load("Game/Assist/Assist" + m_eType.ToString())) as GameObject;
		oAssist.transform.parent = oControl.transform;
		oAssist.transform.localPosition = Vector3.zero;
		oAssist.transform.localScale = Vector3.one * 1.8f;
		oAssist.GetComponent<SkeletonAnimation>().skeleton.SetToSetupPose();
		m_oAssist = oAssist;

		GameObject btnPurchase = transform.FindChild("BtnPurchase").gameObject;
		// Clicks are routed by name to Press, and from there to OnPress with this button.
		btnPurchase.GetComponent<UIEventTrigger>().onClick = ConstData.CreateDelegate(this, "Press", btnPurchase);

		UILabel txtBase = btnPurchase.transform.FindChild("Label").GetComponent<UILabel>();

		txtGuide.text = Language.Get("CostumeIsBuy", "Ui");
		
		PurchaseDp = Config.GetCostume(m_eType);

		txtBase.text = PurchaseDp.ToString();

		// Walks A through F and acts only on the entry equal to m_eType, which indexes
		// ListAssistData by its enum value.
		for (AssistType eType = AssistType.A; (int)eType <= (int)AssistType.F; ++eType) {
			if (m_eType == eType) {
				int idx = (int)eType;
				AssistData data = Singleton<DataManager>.Instance.Config.ListAssistData[idx];
				txtAddCost.text = string.Format("{0} {1}", Language.Get("CostIncrease", "Ui"), data.iAddCost);
				txtAddCost.color = Color.red;


				// An owned costume turns the button into a wear button: the DP icon is hidden and
				// the label is recentred and shows the wear text instead of the price.
				if (m_sUserInfo.ListHaveAssist.Contains(eType)) {
					m_bAssist = true;
					btnPurchase.transform.FindChild("Dp").gameObject.SetActive(false);
					txtBase.text = Language.Get("BtnWearLabel", "Ui_Btn");
					txtBase.color = Color.white;
					txtBase.transform.localPosition = Vector3.zero;
				}
			}
		}

		// The red price only applies to unowned costumes. For example, with 80 DP and a price of
		// 100, an unowned costume keeps m_bPassDp false and shows the price in red. An owned one
		// keeps its white wear label, because m_bAssist is checked first in OnPress.
		if (m_sUserInfo.DP < PurchaseDp) {
			if (!m_bAssist) {
				m_bPassDp = false;
				txtBase.color = Color.red;
			}
		}
		else {
			m_bPassDp = true;
		}

		switch (m_eType) {
			case AssistType.A:
				txtName.text = Language.Get("CostumeName1", "Costume");
				txtBonusState.text = Language.Get("CostumeBouns1", "Costume");
				txtContent.text = Language.Get("CostumeStory1", "Costume");
				break;

			case AssistType.B:
				txtName.text = Language.Get("CostumeName2", "Costume");
				txtBonusState.text = Language.Get("CostumeBouns2", "Costume");
				txtContent.text = Language.Get("CostumeStory2", "Costume");
				break;

			case AssistType.C:
				txtName.text = Language.Get("CostumeName3", "Costume");
				txtBonusState.text = Language.Get("CostumeBouns3", "Costume");
				txtContent.text = Language.Get("CostumeStory3", "Costume");
				break;

			case AssistType.D:
				txtName.text = Language.Get("CostumeName4", "Costume");
				txtBonusState.text = Language.Get("CostumeBouns4", "Costume");
				txtContent.text = Language.Get("CostumeStory4", "Costume");
				break;

			case AssistType.E:
				txtName.text = Language.Get("CostumeName5", "Costume");
				txtBonusState.text = Language.Get("CostumeBouns5", "Costume");
				txtContent.text = Language.Get("CostumeStory5", "Costume");
				break;

			case AssistType.F:
				txtName.text = Language.Get("CostumeName6", "Costume");
				txtBonusState.text = Language.Get("CostumeBouns6", "Costume");
				txtContent.text = Language.Get("CostumeStory6", "Costume");
				break;
		}

		// Select 된 상태라면
		if (m_eType == Singleton<GameManager>.Instance.SelectAssist) {
			btnPurchase.SetActive(false);
			txtGuide.text = Language.Get("Wearing", "Ui");
		}
	}

	public override void OnPress(GameObject oBtn) {
		Singleton<SoundManager>.Instance.PlayBtn(SFXINDEX.BUTTONSELECT);
		if ("BtnMain" == oBtn.name) {
			Destroy(gameObject);
			m_sManager.SetState(STATE.Costume);
		}
		else if ("BtnPurchase" == oBtn.name) {
			// The flags are checked in priority order: equip an owned costume, then confirm a
			// purchase the player can afford, then send the player to the DP shop.
			if (m_bAssist) {
				Singleton<GameManager>.Instance.SelectAssist = m_eType;
				m_sManager.SetState(STATE.Costume);
				Destroy(gameObject);
			}
			else if (m_bPassDp) {
				// The confirm popup calls PurchaseDpOk on OK. Literal "\n" sequences in the
				// localized text become real line breaks.
				m_sManager.CreatePopupException(gameObject, PurchaseDpOk, OnTouch, string.Format(Language.Get("UseDiamondPurchaseCostume", "Ui"), PurchaseDp.ToString()).Replace("\\n", "\n"));
			}
			else {
				MenuData.ShopCategory = ShopCategory.Dp;			

				// The shop opens on the DP category. The preview is destroyed because this popup
				// stays alive behind the charge message.
				m_sManager.AddPopup(gameObject, AddPopup.ChargeMessage);
				Destroy(m_oAssist);
			}
		}
	}

	public override void OnExit() {
		Destroy(gameObject);
		m_sManager.SetState(STATE.Costume);
	}

	void NewPopup() {
		Destroy(gameObject);
	}

	public void PurchaseDpOk() {
		// The purchase itself runs through the network state machine. This popup only triggers it
		// and closes.
		NetData.SetNetState(NetState.CostumePurchase);
		Destroy(gameObject);
	}

	void Update() {
		InputBack();
	}

	void InputBack() {
		// Back works only outside the menu tutorial and while m_bTouch allows input.
		if (Input.GetKeyDown(KeyCode.Escape) && Singleton<GameManager>.Instance.IsMenuTutorialStage == false && m_bTouch) {
			Destroy(gameObject);
			m_sManager.SetState(STATE.Costume);
		}
	}
	
}
