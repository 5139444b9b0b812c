/*
 * Fills one shop slot's labels and sprites from a PaymentData in one of two modes. SetPayment
 * builds a paid offer with its cost button, bonus panel and discount panel, while SetFreePayment
 * builds a free offer whose BtnFree button is gated by a FreeChargeData cooldown. SetManager
 * caches the manager's menu and network data. SetIsPopup must be called before SetPayment to
 * decide whether the cost button shows. Once SetFreePayment has created the cooldown data, Update
 * polls it every frame.
 */
using UnityEngine;

public class ShopCardSlotScripts : MonoBehaviour {
	protected MainMenuManagerScript m_sManager;
	protected MenuDataScript MenuData;
	protected NetDataScript NetData;
	
	void Start () {
	
	}
	/// <summary>
	/// True by default, so SetPayment shows the cost button unless SetIsPopup(false) is called
	/// first.
	/// </summary>
	bool m_bNotPopup = true;

	public virtual void SetManager(MainMenuManagerScript sManager){
		m_sManager = sManager;
		MenuData = sManager.MenuData;
		NetData = sManager.NetData;
		Singleton<DataManager>.Instance.SetChildFont(this.transform);
	}

	public void SetIsPopup( bool able)
	{
		m_bNotPopup = able;
	}

	/// <summary>
	/// Only SetFreePayment assigns this, so for paid slots it stays null and Update does nothing.
	/// </summary>
	FreeChargeData m_fData;
	/// <summary>
	/// SetAdCash binds m_uTime on each call, and SetFreePayment binds m_tLabel only for the Free
	/// category.
	/// </summary>
	UILabel m_uTime;
	UILabel m_tLabel;
	
	public void SetPayment(PaymentData pData){
		Singleton<DataManager>.Instance.SetChildFont(this.transform);
		
		GameObject oBG = this.gameObject;
		GameObject oBtnCost = oBG.transform.FindChild("BtnCost").gameObject;
		GameObject oBtnFree = oBG.transform.FindChild("BtnFree").gameObject;
		GameObject oProduct = oBG.transform.FindChild("Icon").gameObject;	//icon
		GameObject oReceiveMoney = this.transform.FindChild("ReceiveMoney").gameObject;
		GameObject oType = oBtnCost.transform.FindChild("Type").gameObject;
		
		UILabel uUpGold = oBG.transform.FindChild("Extra").transform.FindChild("txtUpGold").GetComponent<UILabel>();
		UILabel uName = oProduct.transform.FindChild("txtName").GetComponent<UILabel>();
		UILabel uOriginMoney = ConstData.GetChildTransform(this.transform,"OriginMoney").GetComponent<UILabel>();
		UILabel uReceiveMoney = ConstData.GetChildTransform(this.transform,"ReceiveMoney").GetComponent<UILabel>();
		UILabel uType = oType.transform.FindChild("Label").GetComponent<UILabel>();
		UILabel uG =  oBG.transform.FindChild("Extra").transform.FindChild("g").GetComponent<UILabel>();
		UILabel uReceiveSimble = oBtnCost.transform.FindChild("tPriceType").GetComponent<UILabel>();
		
		UISprite uBg = oBG.GetComponent<UISprite>();
		UISprite uBgSub = oBG.transform.FindChild("Extra").GetComponent<UISprite>();
		UISprite uSubIcon = oProduct.GetComponent<UISprite>();
		UISprite uReceiveSubIcon = oReceiveMoney.transform.FindChild("IconSub").GetComponent<UISprite>();
		
		uBg.spriteName = pData.GetPanelImage();
		uBgSub.spriteName = pData.GetExtraImage();
		uSubIcon.spriteName = pData.Icon;
		
		oProduct.transform.localScale = Vector3.one;
		
		// Clears the name, original price and currency symbol; only the Dol branch below refills
		// the symbol.
		uName.text = string.Empty;
		uOriginMoney.text = string.Empty;
		uReceiveSimble.text = string.Empty;
		uReceiveMoney.text = pData.GetAmount().ToString();
		
		// Paid slots always hide the free button.
		oBtnFree.SetActive(false);
		
		// Each category picks the sprite next to the received amount. Dol clears the Type sprite
		// and shows the currency symbol instead, while GOLD, ENERGY and rage set Type to
		// "Diamond". Any other category leaves both sprites unchanged.
		if (pData.Catergory == PaymentCategory.Dol)
		{
			oBtnCost.transform.FindChild("Type").GetComponent<UISprite>().spriteName = string.Empty;
			uReceiveSimble.text = pData.currencySymbol;
			uReceiveSubIcon.spriteName = "Dp1";
		}else if (pData.Catergory == PaymentCategory.GOLD){
			uReceiveSubIcon.spriteName = "Gold1";
			oBtnCost.transform.FindChild("Type").GetComponent<UISprite>().spriteName = "Diamond";
		}else if (pData.Catergory == PaymentCategory.ENERGY){
			uReceiveSubIcon.spriteName = "Thunder1";
			oBtnCost.transform.FindChild("Type").GetComponent<UISprite>().spriteName = "Diamond";
		}else if (pData.Catergory == PaymentCategory.rage){
			uReceiveSubIcon.spriteName = "Usb1";
			oBtnCost.transform.FindChild("Type").GetComponent<UISprite>().spriteName = "Diamond";
		}		
		
		uType.text = pData.Exchange.ToString();
		
		// Example: a Bonus of 50 shows "50" beside "B", while a Bonus of 0 or less hides the whole
		// Extra panel.
		if (0 < pData.Bonus)
		{
			uUpGold.text = pData.Bonus.ToString();
			uG.text = "B";
		}
		else
		{
			oBG.transform.FindChild("Extra").gameObject.SetActive(false);
		}
		
		oBG.transform.FindChild("Icon").GetComponent<UISprite>().MakePixelPerfect();
		
		// The cost button follows m_bNotPopup, so a slot set as a popup renders without it.
		oBtnCost.SetActive(m_bNotPopup);

		//할인
		Transform tDiscount = this.transform.FindChild("Discount");
		// Hidden first so the panel is visible only when IsDiscount is true for this call.
		tDiscount.gameObject.SetActive(false);
		if (pData.IsDiscount())
		{
			tDiscount.gameObject.SetActive(true);
			tDiscount.FindChild("txtTotal").GetComponent<UILabel>().text = pData.GetDiscountAmount().ToString();
			tDiscount.FindChild("txtBonus").GetComponent<UILabel>().text = pData.DiscountBonus.ToString();
		}
	}
	
	public void SetFreePayment(PaymentData ePayment){
		Singleton<DataManager>.Instance.SetChildFont(this.transform);
		
		GameObject oBG = this.gameObject;
		GameObject oBtnCost = oBG.transform.FindChild("BtnCost").gameObject;
		GameObject oBtnFree = oBG.transform.FindChild("BtnFree").gameObject;
		GameObject oProduct = oBG.transform.FindChild("Icon").gameObject;	//icon
		GameObject oReceiveMoney = this.transform.FindChild("ReceiveMoney").gameObject;
		GameObject oType = oBtnCost.transform.FindChild("Type").gameObject;
		
		UILabel uUpGold = oBG.transform.FindChild("Extra").transform.FindChild("txtUpGold").GetComponent<UILabel>();
		UILabel uName = oProduct.transform.FindChild("txtName").GetComponent<UILabel>();
		UILabel uOriginMoney = ConstData.GetChildTransform(this.transform,"OriginMoney").GetComponent<UILabel>();
		UILabel uReceiveMoney = ConstData.GetChildTransform(this.transform,"ReceiveMoney").GetComponent<UILabel>();
		UILabel uType = oType.transform.FindChild("Label").GetComponent<UILabel>();
		UILabel uG =  oBG.transform.FindChild("Extra").transform.FindChild("g").GetComponent<UILabel>();
		UILabel uReceiveSimble = oBtnCost.transform.FindChild("tPriceType").GetComponent<UILabel>();
		
		UISprite uBg = oBG.GetComponent<UISprite>();
		UISprite uBgSub = oBG.transform.FindChild("Extra").GetComponent<UISprite>();
		UISprite uSubIcon = oProduct.GetComponent<UISprite>();
		UISprite uReceiveSubIcon = oReceiveMoney.transform.FindChild("IconSub").GetComponent<UISprite>();
		
		uBg.spriteName = ePayment.GetPanelImage();
		uBgSub.spriteName = ePayment.GetExtraImage();
		uSubIcon.spriteName = ePayment.Icon;
		
		oProduct.transform.localScale = Vector3.one;
		
		oBtnCost.GetComponent<UISprite>().spriteName = "BtnOnTab";
		
		uName.text = string.Empty;
		uOriginMoney.text = string.Empty;
		uReceiveSimble.text = string.Empty;
		// Free slots show Cost as the received amount, where paid slots use GetAmount.
		uReceiveMoney.text = ePayment.Cost.ToString();
		// Hidden whatever m_bNotPopup holds, since free slots use BtnFree instead.
		oBtnCost.SetActive(false);
		
		if (ePayment.Catergory == PaymentCategory.Free){
			m_tLabel = oBtnFree.transform.FindChild("Label").GetComponent<UILabel>();
			m_tLabel.text = Language.Get("BtnGetFreeLabel","Ui_Btn");
			uReceiveSubIcon.spriteName = "Dp1";
		}
		
		uType.text = ePayment.Exchange.ToString();
		oBG.transform.FindChild("Extra").gameObject.SetActive(false);
		
		oBG.transform.FindChild("Icon").GetComponent<UISprite>().MakePixelPerfect();
		
		// Each call makes a new FreeChargeData with its ReplayTime taken from GameManager's
		// AdCachTime. Assigning m_fData is what starts the polling in Update.
		m_fData = new FreeChargeData();
		m_fData.eType = FreeChargeType.Dp;
		m_fData.iCnt = 1;
		m_fData.ReplayTime = Singleton<GameManager>.Instance.AdCachTime;
		// Must run after m_fData is set, since SetAdCash reads its IsPlay and ReplayTimeView.
		SetAdCash();
		
		Transform tDiscount = this.transform.FindChild("Discount");
		tDiscount.gameObject.SetActive(false);
	}
	/// <summary>
	/// Switches BtnFree between two states. While IsPlay is false, the collider is off, the sprite
	/// is BtnOffTab and txtTime shows ReplayTimeView. Once it is true, the timer text hides, the
	/// collider turns on and the sprite becomes BtnOnTab.
	/// </summary>
	void SetAdCash(){
		GameObject oBtnFree = transform.FindChild("BtnFree").gameObject;
		GameObject oTime = oBtnFree.transform.FindChild("txtTime").gameObject;
		m_uTime = oTime.GetComponent<UILabel>();
		
		oTime.SetActive(true);
		if (!m_fData.IsPlay){
			oBtnFree.GetComponent<BoxCollider>().enabled = false;
			oBtnFree.GetComponent<UISprite>().spriteName = "BtnOffTab";
			m_uTime.text = m_fData.ReplayTimeView;
		}else{
			oTime.SetActive(false);
			oBtnFree.GetComponent<BoxCollider>().enabled = true;
			oBtnFree.GetComponent<UISprite>().spriteName = "BtnOnTab";
		}
	}
	void Update () {
		if (m_fData != null){
			// While waiting, the countdown text refreshes every frame and the button label is
			// blanked. Once IsPlay turns true, SetAdCash runs every frame to re-enable the button,
			// but nothing here restores the label text.
			if (!m_fData.IsPlay){
				m_uTime.text = m_fData.ReplayTimeView;
				m_tLabel.text = string.Empty;
			}else{
				SetAdCash();
			}
		}
	}
}
