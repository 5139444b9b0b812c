/*
 * An in-game shop popup that lists cash and free payment items as cards and runs a store purchase.
 * Awake loads the card prefab. The caller passes its control object through SetControl, which
 * disables that object's touch, and then calls Init to rebuild the cards and enable input. A card
 * press starts the purchase through GameManager callbacks, and the returned receipt is queued to
 * the server as a WWWPurchaseCash request. A network failure opens a retry panel that requeues the
 * same request. Exit hides net loading, re-enables touch on the control object and destroys the
 * popup.
 */
using UnityEngine;
using System.Collections.Generic;

public class PopupInGameShop : MonoBehaviour {
	ShopCategory m_eState;

	/// <summary>
	/// Exit sends "OnTouch" to this object, so SetControl must run before any exit path.
	/// </summary>
	GameObject m_oControl = null;
	GameObject SHOP = null;

	/// <summary>
	/// Gates PressShop: it becomes true after Init, false while a purchase runs, and true again in
	/// PurchaseFail.
	/// </summary>
	bool m_bTouch = false;

	WWWObject m_wNetFail = null;

	public void Awake() {
		SHOP = (GameObject)Resources.Load("MainUi/ShopCardSlot");
	}
	void SetControl(GameObject oControl) {
		m_oControl = oControl;
		m_oControl.SendMessage("OffTouch");
	}

	public void Init() {
		Singleton<DataManager>.Instance.SetChildFont(transform);
		
		GameObject oPanel = transform.FindChild("Panel").gameObject;
		ConstData.SetBtn(gameObject, "BtnMain", "PressShop", this);
		
		UILabel oLabelContent = ConstData.GetChildTransform (this.transform, "txtContent").GetComponent<UILabel> ();
		oLabelContent.text = Language.Get ("SubscriptionGuide0", "Ui");
		
		
		// Destroy is deferred to the end of the frame, so childCount stays the same during this
		// loop and every old child is reached.
		for (int i = 0; i < oPanel.transform.childCount; ++i) {
			Destroy(oPanel.transform.GetChild(i).gameObject);
		}
		
		List<PaymentData> listPayment = Singleton<DataManager>.Instance.GetAllPayment();
		int nIndex = 0;
		for(int i = 0; i < listPayment.Count; ++i) {
			PaymentData sData = listPayment[i];
			
			// Only Cash and Free entries get cards. nIndex counts placed cards, so x = 285·nIndex
			// − 430 gives -430, -145, 140, 425.
			if(PaymentCategory.Cash == sData.Catergory || PaymentCategory.Free == sData.Catergory) {
				GameObject oShop = Instantiate(SHOP) as GameObject;
				oShop.name = string.Format("ShopCard{0}", nIndex);
				oShop.transform.parent = transform.FindChild("Panel").transform;
				oShop.transform.localPosition = new Vector3(285f *nIndex - 430f, 20, 0);
				oShop.transform.localScale = Vector3.one;
				
				// Both buttons pass the card object itself, so PressShop sees the name
				// "ShopCardN".
				oShop.transform.FindChild("BtnCost").GetComponent<UIEventTrigger>().onClick = ConstData.CreateDelegate(this,"PressShop", oShop);
				oShop.transform.FindChild("BtnFree").GetComponent<UIEventTrigger>().onClick = ConstData.CreateDelegate(this,"PressShop", oShop);
				
				ShopCardSlotScripts scrpitShopCard = oShop.GetComponent<ShopCardSlotScripts>();
				if(PaymentCategory.Free == sData.Catergory) {
					scrpitShopCard.SetFreePayment(sData);
				} else {
					scrpitShopCard.SetPayment(sData);
				}
				
				nIndex++;
			}
		}
		
		m_bTouch = true;
	}
	public void PressShop(GameObject oBtn) {
		if(false == m_bTouch) return;

		Singleton<SoundManager>.Instance.PlayBtn(SFXINDEX.BUTTONSELECT);
		if("BtnMain" == oBtn.name) {
			Exit();
		} else if(oBtn.name.Contains("ShopCard")) {
			// "ShopCard3" becomes 3 after removing the prefix.
			int nIndex = int.Parse(oBtn.name.Replace("ShopCard", string.Empty));
			
			List<PaymentData> listPayment= Singleton<DataManager>.Instance.GetAllPayment();
			PaymentData sData = listPayment[nIndex];
			
			if(nIndex == 0) {
				Debug.Log (1);
			} else {
				PurchaseDp(sData.productId);
			}
			
		}
	}

	/// <summary>
	/// The callbacks and the product id are stored on GameManager before PurchaseItem runs. Failure
	/// and cancel are handled the same way.
	/// </summary>
	public void PurchaseDp(string strId) {
		m_bTouch = false;

		Singleton<GameManager>.Instance.SetNetLoading(true);
		Singleton<GameManager>.Instance.PurchaseCallBack = OnPurchaseDp;

		Singleton<GameManager>.Instance.PurchaseFail = PurchaseFail;
		Singleton<GameManager>.Instance.PurchaseCancel = PurchaseFail;
		Singleton<GameManager>.Instance.PurchaseId = strId;
		Singleton<GameManager>.Instance.PurchaseItem();
	}
	
	/// <summary>
	/// The store receipt is sent to the server. Success closes the popup, and failure opens the
	/// retry panel.
	/// </summary>
	private void OnPurchaseDp(string strPurchase) {
		WWWPurchaseCash wCash = new WWWPurchaseCash();
		wCash.CallBack = CallNetPurchase;
		wCash.CallBackFail = NetLoadingFail;
		wCash.strReceipt = strPurchase;
		
		Singleton<WWWManager>.Instance.AddQueue(wCash);
	}
	
	void NetLoadingFail(WWWObject wObj) {
		GameObject oFail = CreateNetFail();
		
		NetFailScript netFailScript = oFail.GetComponent<NetFailScript>();
		
		// The failed request object is kept so that the retry can queue it again unchanged.
		m_wNetFail = wObj;
		netFailScript.CallBack = CallBackReload;
		netFailScript.CallBackFail = CallBackFail;
	}
	
	GameObject CreateNetFail() {
		GameObject oPanel = (GameObject)Instantiate((UnityEngine.Object)Resources.Load("Common/PanelNetFail"));
		
		Vector3 vNewPos = Vector3.one*90000f;
		oPanel.transform.localPosition = vNewPos;
		oPanel.transform.localScale = Vector3.one;
		
		return oPanel;
	}
	
	void CallBackFail() {
	}
	
	void CallNetPurchase() {
		Exit();
	}

	void CallBackReload() {
		Singleton<WWWManager>.Instance.AddQueue(m_wNetFail);
	}
	
	void PurchaseFail() {
		m_bTouch = true;
		Exit();
	}

	/// <summary>
	/// Undoes the net loading set in PurchaseDp and the OffTouch sent in SetControl.
	/// </summary>
	void Exit() {
		Singleton<GameManager>.Instance.SetNetLoading(false);
		m_oControl.SendMessage("OnTouch");
		Destroy(gameObject);
	}
}
