/*
 * Offers to buy the production machine selected in MenuData.SelectInGameObject, paid with gold or
 * diamonds. InitProduct shows a Machine0 preview and reads prices and the level requirement from
 * DataManager.GetProductPurchase. It colours unaffordable prices red and records affordability in
 * the m_b flags. OnPress uses those flags to confirm a purchase, redirect to charging, or show an
 * error. Both payment paths end by writing the selection and payment type to MenuData and setting
 * the buyMachine net state.
 */
using UnityEngine;

public class PopupProductPurchaseScript : PopupBaseScript
{
	private int m_iSelect;
	private int m_iPurchaseCash;
	private int m_iPurchaseGold;
	/// <summary>
	/// The three flags start true, and InitProduct only ever clears them.
	/// </summary>
	private bool m_bLv = true;	
	private bool m_bDp = true;
	private bool m_bGold = true;


	public override void OnInit()
	{
        InitProduct();
	}

    /// <summary>
    /// 제조기 초기화
    /// </summary>
    private void InitProduct()
    {
		GameObject oProductMachine = Instantiate(Resources.Load("Common/ProductMachine/Machine0")) as GameObject;
		SkeletonAnimation oSkeletonAnimation = oProductMachine.GetComponent<SkeletonAnimation>();

		oSkeletonAnimation.AnimationName = "idle";
		oSkeletonAnimation.transform.parent = transform;
		oSkeletonAnimation.transform.localScale = Vector3.one;
		oSkeletonAnimation.transform.localPosition = new Vector3(0, -40, 0);

		// 초기화
		m_iSelect = (int)MenuData.SelectInGameObject;
		// m_iSelect is the enum value cast to int. It serves as the lookup key and, plus one, as
		// the machine number shown in txtName.
		ProductLockData oProduct = Singleton<DataManager>.Instance.GetProductPurchase(m_iSelect);

		m_iPurchaseGold = oProduct.iGold;
		m_iPurchaseCash = oProduct.iCash;

		GameObject oBtnDpPurchase = transform.FindChild("BtnDpPurchase").gameObject;
		GameObject oBtnGoldPurchase = transform.FindChild("BtnGoldPurchase").gameObject;

		ConstData.SetBtn(gameObject, "BtnDpPurchase", "Press", this);
		ConstData.SetBtn(gameObject, "BtnGoldPurchase", "Press", this);
		ConstData.SetBtn(gameObject, "BackBtn", "Press", this);

		// Label
		UILabel oLabelBtnGold = oBtnGoldPurchase.transform.FindChild("Label").GetComponent<UILabel>();
		UILabel oLabelBtnDp = oBtnDpPurchase.transform.FindChild("Label").GetComponent<UILabel>();
		UILabel oLableLvGuide = oBtnGoldPurchase.transform.FindChild("txtBtnGuide").GetComponent<UILabel>();
		UILabel oLableGemGuide = oBtnDpPurchase.transform.FindChild("txtBtnGuide").GetComponent<UILabel>();
		UILabel oLabelGuide = transform.FindChild("txtGuide").GetComponent<UILabel>();
		UILabel oLabelLv = transform.FindChild("txtLv").GetComponent<UILabel>();
		UILabel oLabelName = transform.FindChild("txtName").GetComponent<UILabel>();
		UILabel oLabelAdd = transform.FindChild("txtAddCost").GetComponent<UILabel>();

		oLabelBtnGold.text = m_iPurchaseGold.ToString();
		oLabelBtnDp.text = m_iPurchaseCash.ToString();
		// The level shown is one above iLv, e.g. iLv 4 displays Lv.5.
		oLableLvGuide.text = string.Format("{0} Lv.{1}", Language.Get("LimitLevel", "Ui"), oProduct.iLv + 1);
		oLabelName.text = string.Format("NO.{0} {1}", m_iSelect + 1, Language.Get("Creaturegate", "Ui"));

		oLableGemGuide.text = Language.Get("NowPurchase", "Ui");
		oLabelGuide.text = Language.Get("proceed", "Ui");
		oLabelLv.text = string.Format("LV.{0}", 1);

		oLabelAdd.text = string.Format("{0} {1}", Language.Get("CostIncrease", "Ui"), oProduct.iAddCost);

		// A locked product turns the gold price red but clears no flag, unlike the checks below.
		if(Singleton<DataManager>.Instance.IsProductLock(m_iSelect))
		{
			oLableLvGuide.color = Color.red;
			oLabelBtnGold.color = Color.red;
		}

		if(m_sUserInfo.DP < m_iPurchaseCash)
		{
			m_bDp = false;
			oLableGemGuide.color = Color.red;
			oLabelBtnDp.color = Color.red;
		}

		if(m_sUserInfo.Gold < m_iPurchaseGold)
		{
			m_bGold = false;
			oLableLvGuide.color = Color.red;
			oLabelBtnGold.color = Color.red;
		}

		// The level gate only affects the gold button; the diamond path never reads m_bLv.
		if(m_sUserInfo.LEVEL < oProduct.iLv)
		{
			m_bLv = false;
		}

        if (Singleton<GameManager>.Instance.IsMenuTutorialStage)
        {
			// In the menu tutorial the gold price reads FREE, but m_bGold was already decided
			// against the real price above.
			oLabelBtnGold.text = "FREE";
        }
    }

    /// <summary>
    /// 버튼 클릭
    /// </summary>
    /// <param name="oBtn"></param>
    public override void OnPress(GameObject oBtn)
	{
        Singleton<SoundManager>.Instance.PlayBtn(SFXINDEX.BUTTONSELECT);

		if("BtnMain" == oBtn.name || "BackBtn" == oBtn.name)
		{
			Destroy(gameObject);
			m_sManager.SetState(STATE.Main);
		}
        else if ("BtnDpPurchase" == oBtn.name)
        {
			// With enough diamonds, a confirmation is raised with PurchaseDpOk first and OnTouch
			// second. Otherwise the shop category is set to Dp and the charge message is added.
			if(true == m_bDp)
			{
				string message = Language.Get("UseDiamondPurchase", "Ui");

				message = string.Format(message, m_iPurchaseCash).Replace("\\n", "\n");
				
				m_sManager.CreatePopupException(gameObject, PurchaseDpOk, OnTouch, message);
			}
			else
			{
				MenuData.ShopCategory = ShopCategory.Dp;
				// 충전하러 가기
				m_sManager.AddPopup(gameObject, AddPopup.ChargeMessage);
			}
        }
        else if ("BtnGoldPurchase" == oBtn.name)
        {
			// Level is checked before gold, so a player lacking both sees LackLevel.
			if(false == m_bLv)
			{
				string error = Language.Get("LackLevel", "Ui");
				m_sManager.CreatePopupMessage(gameObject, error.Replace("\\n", "\n"));
			}
			else if(true == m_bGold)
			{
				// The gold path sets the net state straight away, without a confirmation popup.
				Destroy(gameObject);
				MenuData.PurchaseProduct = m_iSelect;
				MenuData.PurchaseProductType = "gold";
				NetData.SetNetState(NetState.buyMachine);
			}
			else
			{
				string error = Language.Get("LackGold", "Ui");
				m_sManager.CreatePopupMessage(gameObject, error);
			}
        }
	}

	/// <summary>
	/// 다이아 구입
	/// </summary>
	public void PurchaseDpOk()
	{
		// Same hand-off as the gold path, with the type "cash".
		MenuData.PurchaseProduct = m_iSelect;
		MenuData.PurchaseProductType = "cash";
		NetData.SetNetState(NetState.buyMachine);

		Destroy(gameObject);
	}

    private void Update()
    {
		InputBack();
    }

	private void InputBack()
	{
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			if(false == Singleton<GameManager>.Instance.IsMenuTutorialStage &&
					m_bTouch)
			{
				Destroy(gameObject);
				m_sManager.SetState(STATE.Main);
			}
		}
	}
}
