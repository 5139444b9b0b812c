/*
 * Shows one payment entry and runs its purchase. The entry is chosen by MenuData.SelectPay, used
 * as an index into DataManager's payment list. OnAwake loads the ShopCardSlot prefab, and OnInit
 * builds a card from it and fills the price and currency labels. OnPress handles the buy button in
 * one of two ways: the DP category starts a store purchase through GameManager, and every other
 * category asks for a diamond confirmation whose first callback is PurchaseDpOk. The stored index
 * is looked up in the list again on every press, so the list has to keep the same order while the
 * popup is open.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 크리스탈 충전 팝업을 처리하는 스크립트
/// </summary>
public class PopupChargeScript : PopupBaseScript
{
    /// <summary>
    /// 팝업에 할당될 프리팹
    /// </summary>
    private GameObject SHOP;

    /// <summary>
    /// 팝업에 창조된 프리팹
    /// </summary>
    private GameObject m_oCard;

    private Vector3 m_vPos;

    /// <summary>
    /// Index into GetAllPayment's list. It is copied from MenuData.SelectPay in OnInit, then reused
    /// by OnPress and PurchaseDpOk to reach the same entry.
    /// </summary>
    private int m_iIdx;

    private STATE m_eState = STATE.MonsterInventory;

    public override void OnAwake()
    {
        // 프리팹을 프레임 시작전 값 할당
        SHOP = (GameObject)Resources.Load("MainUi/ShopCardSlot");
    }

    /// <summary>
    /// 팝업 초기화
    /// </summary>
    public override void OnInit()
    {
        // Read before any lookup below. An index outside the payment list makes
        // listPayment[m_iIdx] throw, so SelectPay has to be set before this popup is initialised.
        m_iIdx = MenuData.SelectPay;

        GameObject Control = transform.FindChild("Control").gameObject;
        GameObject BtnBuy = transform.FindChild("BtnBuy").gameObject;

        // Routes BtnBuy clicks to the Press handler on this script.
        ConstData.SetBtn(gameObject, "BtnBuy", "Press", this);

        UILabel VoTitle = transform.FindChild("txtGuide").GetComponent<UILabel>();
        UILabel Price = BtnBuy.transform.FindChild("Label").GetComponent<UILabel>();
        UILabel PriceType = BtnBuy.transform.FindChild("tPriceType").GetComponent<UILabel>();
        UISprite DP = BtnBuy.transform.FindChild("Dp").GetComponent<UISprite>();

        List<PaymentData> listPayment = Singleton<DataManager>.Instance.GetAllPayment();
        PaymentData DpData = listPayment[m_iIdx];

        // Position and scale are set after parenting because assigning transform.parent keeps the
        // world transform, which would otherwise carry into the popup. The instance is kept in
        // m_oCard.
        GameObject newShop = GameObject.Instantiate(SHOP) as GameObject;
        newShop.transform.parent = Control.transform;
        newShop.transform.localPosition = new Vector3(0,45,0);
        newShop.transform.localScale = Vector3.one;
        ShopCardSlotScripts SCardSlot = newShop.GetComponent<ShopCardSlotScripts>();
        SCardSlot.SetIsPopup(false);
        SCardSlot.SetPayment(DpData);
        m_oCard = newShop;

        VoTitle.text = Language.Get("BuyTitle", "Ui");
        // Exchange is the price in both branches. For DP it is a money amount shown next to
        // currencySymbol; for every other category it is a diamond cost compared with the player's
        // DP.
        Price.text = DpData.Exchange.ToString();
        
        // DP entries are paid with store currency, so the diamond sprite is blanked and the
        // currency symbol takes its place.
        if (PaymentCategory.DP == DpData.Catergory)
        {
            DP.spriteName = "";
            PriceType.text = DpData.currencySymbol;
        }
        else
        {
            DP.spriteName = "Diamond";
            PriceType.text = "";
            // Red only warns the player, e.g. 50 DP against an Exchange of 80. The press is still
            // accepted, and OnPress sends it to the charge message.
            if (m_sUserInfo.DP < DpData.Exchange) { Price.color = Color.red; }
        }
    }

    /// <summary>
    /// 버튼 터치 시
    /// </summary>
    /// <param name="oBtn"></param>
    public override void OnPress(GameObject oBtn)
    {
        // Destroy is deferred to the end of the frame, so the state changes below still run on
        // this object.
        if ("BtnMain" == oBtn.name) // 메뉴로 가기
        {
            Destroy(this.gameObject);
            if (null != m_sManager)
            {
                // If the menu is already in the Shop state, that state is set again. Otherwise the
                // shop popup is opened on its Dp category.
                if (m_sManager.MenuData.IsState(STATE.Shop))
                {
                    m_sManager.SetState(STATE.Shop);
                }
                else
                {
                    MenuData.ShopCategory = ShopCategory.Dp;
                    m_sManager.SetPopupState(PopupState.Shop);
                }
            }
        }
        else if ("BtnBuy" == oBtn.name)
        {

            List<PaymentData> listPayment = Singleton<DataManager>.Instance.GetAllPayment();
            PaymentData DpData = listPayment[m_iIdx];

            if (null != m_sManager)
            {
                // DP category is a store purchase. OffTouch is called here, and OnTouch is called
                // again in both PurchaseDp and PurchaseFail, so the two pair up around the pending
                // purchase. All three GameManager callbacks are assigned before PurchaseItem runs.
                // Success goes to PurchaseDp, while failure and cancel share PurchaseFail.
                if (DpData.Catergory == PaymentCategory.DP)
                {
                    OffTouch();
                    MenuData.PurchaseDp = DpData.GetAmount();
                    Singleton<GameManager>.Instance.PurchaseCallBack = new WWWObject.CompleteReturnCallBack(PurchaseDp);
                    Singleton<GameManager>.Instance.PurchaseFail = new WWWObject.CompleteCallBack(PurchaseFail);
                    Singleton<GameManager>.Instance.PurchaseCancel = new WWWObject.CompleteCallBack(PurchaseFail);
                    // The product id is written to both MenuData and GameManager before
                    // PurchaseItem starts.
                    m_sManager.MenuData.PurchaseIdx = DpData.productId;
                    Singleton<GameManager>.Instance.PurchaseId = DpData.productId;
                    Singleton<GameManager>.Instance.PurchaseItem();
                }
                else
                {
                    // Other categories are paid in diamonds. With enough DP a confirmation is
                    // raised with PurchaseDpOk first and OnTouch second. The three branches differ
                    // only in their message key, and a category not listed here raises nothing.
                    if (m_sUserInfo.DP >= DpData.Exchange)
                    {
                        if (DpData.Catergory == PaymentCategory.GOLD)
                        {
                            // The message's {0} is filled with the diamond cost, and literal \n
                            // sequences in the localized text become real line breaks.
                            m_sManager.CreatePopupException(
                                            this.gameObject,
                                            new WWWObject.CompleteCallBack(PurchaseDpOk),
                                            new WWWObject.CompleteCallBack(OnTouch),
                                            string.Format(Language.Get("UseDiamondPurchaseGold", "Ui"), DpData.Exchange.ToString()).Replace("\\n", "\n")
                                            );
                        }
                        else if (DpData.Catergory == PaymentCategory.ENERGY)
                        {
                            m_sManager.CreatePopupException(
                                            this.gameObject,
                                            new WWWObject.CompleteCallBack(PurchaseDpOk),
                                            new WWWObject.CompleteCallBack(OnTouch),
                                            string.Format(Language.Get("UseDiamondPurchaseThunder", "Ui"), DpData.Exchange.ToString()).Replace("\\n", "\n")
                                            );
                        }
                        else if (DpData.Catergory == PaymentCategory.rage)
                        {
                            m_sManager.CreatePopupException(
                                            this.gameObject,
                                            new WWWObject.CompleteCallBack(PurchaseDpOk),
                                            new WWWObject.CompleteCallBack(OnTouch),
                                            string.Format(Language.Get("UseDiamondPurchaseRage", "Ui"), DpData.Exchange.ToString()).Replace("\\n", "\n")
                                            );
                        }
                    }
                    else
                    {
                        // Too few diamonds: the shop category is set to Dp before the charge
                        // message is added over this popup.
                        MenuData.ShopCategory = ShopCategory.Dp;
                        m_sManager.AddPopup(this.gameObject, AddPopup.ChargeMessage);
                    }
                }
            }
        }
    }

    /// <summary>
    /// 팝업창
    /// </summary>
    private void Update()
    {
        // Escape is polled every frame while the popup exists.
        InputBack();
    }

    /// <summary>
    /// 뒤로가기 버튼
    /// </summary>
    private void InputBack()
    {
        // Escape is ignored during the menu tutorial and while m_bTouch is false. Otherwise it
        // closes the popup exactly as BtnMain does.
        if (Input.GetKeyDown(KeyCode.Escape) && (false == Singleton<GameManager>.Instance.IsMenuTutorialStage))
        {
            if (true == m_bTouch)
            {
                Destroy(this.gameObject);
                if (null != m_sManager)
                {
                    if (m_sManager.MenuData.IsState(STATE.Shop))
                    {
                        m_sManager.SetState(STATE.Shop);
                    }
                    else
                    {
                        MenuData.ShopCategory = ShopCategory.Dp;
                        m_sManager.SetPopupState(PopupState.Shop);
                    }
                }
            }
        }
    }

    /// <summary>
    /// 결재 확인창에서 Yes 누를시
    /// </summary>
    public void PurchaseDpOk()
    {
        // Re-reads the entry by m_iIdx, stores its product id and sets the Purchase net state.
        // Everything after that only calls DataManager's Tapjoy methods for the entry's category.
        List<PaymentData> listPayment = Singleton<DataManager>.Instance.GetAllPayment();
        PaymentData DpData = listPayment[m_iIdx];
        MenuData.PurchaseIdx = DpData.productId;
        NetData.SetNetState(NetState.Purchase);
        NetData.OnFailLoad = new WWWObject.CompleteCallBack(CompleteNetFail);

        if (DpData.Catergory == PaymentCategory.GOLD) //골드구매
        {
            // The tier comes from the icon name with its prefix removed, e.g. an Icon of "Gold3"
            // parses to 3 and reports ChargeGold3. int.Parse throws if anything other than digits
            // remains, and values outside 1 to 5 report no tier event.
            int iValue = int.Parse(DpData.Icon.Replace("Gold", ""));

            if (iValue == 1)
            {
                Singleton<DataManager>.Instance.TapjoyEvent(TapjoyCategory.Shop, TapjoyEvent.ChargeGold1, 1);
            }
            else if (iValue == 2)
            {
                Singleton<DataManager>.Instance.TapjoyEvent(TapjoyCategory.Shop, TapjoyEvent.ChargeGold2, 1);
            }
            else if (iValue == 3)
            {
                Singleton<DataManager>.Instance.TapjoyEvent(TapjoyCategory.Shop, TapjoyEvent.ChargeGold3, 1);
            }
            else if (iValue == 4)
            {
                Singleton<DataManager>.Instance.TapjoyEvent(TapjoyCategory.Shop, TapjoyEvent.ChargeGold4, 1);
            }
            else if (iValue == 5)
            {
                Singleton<DataManager>.Instance.TapjoyEvent(TapjoyCategory.Shop, TapjoyEvent.ChargeGold5, 1);
            }
        }
        else if (DpData.Catergory == PaymentCategory.ENERGY) //번개구매
        {
            // Thunder icons report tiers 1 to 4. Two further events follow: one reports the
            // diamonds spent (Exchange) and one the amount gained from GetAmount.
            int iValue = int.Parse(DpData.Icon.Replace("Thunder", ""));

            if (iValue == 1)
            {
                Singleton<DataManager>.Instance.TapjoyEvent(TapjoyCategory.Shop, TapjoyEvent.ChargeThunder1, 1);
            }
            else if (iValue == 2)
            {
                Singleton<DataManager>.Instance.TapjoyEvent(TapjoyCategory.Shop, TapjoyEvent.ChargeThunder2, 1);
            }
            else if (iValue == 3)
            {
                Singleton<DataManager>.Instance.TapjoyEvent(TapjoyCategory.Shop, TapjoyEvent.ChargeThunder3, 1);
            }
            else if (iValue == 4)
            {
                Singleton<DataManager>.Instance.TapjoyEvent(TapjoyCategory.Shop, TapjoyEvent.ChargeThunder4, 1);
            }

            Singleton<DataManager>.Instance.TapjoyEventParamiter1(TapjoyCategory.Dp, NewTapjoyEvt.CashConsume.ToString(), TapjoyEvent.Thunder.ToString(), (int)(DpData.Exchange));
            Singleton<DataManager>.Instance.TapjoyEventParamiter1(TapjoyCategory.Stamina, NewTapjoyEvt.StaminaGet.ToString(), TapjoyEvent.Purchase.ToString(), DpData.GetAmount());
        }
        else if (DpData.Catergory == PaymentCategory.rage) //분노구매
        {
            // Rage entries use icons with a Usb prefix, e.g. "Usb2" parses to 2, and report tiers
            // 1 to 5 before the spent and gained events.
            int iValue = int.Parse(DpData.Icon.Replace("Usb", ""));

            if (iValue == 1)
            {
                Singleton<DataManager>.Instance.TapjoyEvent(TapjoyCategory.Shop, TapjoyEvent.ChargeUsb1, 1);
            }
            else if (iValue == 2)
            {
                Singleton<DataManager>.Instance.TapjoyEvent(TapjoyCategory.Shop, TapjoyEvent.ChargeUsb2, 1);
            }
            else if (iValue == 3)
            {
                Singleton<DataManager>.Instance.TapjoyEvent(TapjoyCategory.Shop, TapjoyEvent.ChargeUsb3, 1);
            }
            else if (iValue == 4)
            {
                Singleton<DataManager>.Instance.TapjoyEvent(TapjoyCategory.Shop, TapjoyEvent.ChargeUsb4, 1);
            }
            else if (iValue == 5)
            {
                Singleton<DataManager>.Instance.TapjoyEvent(TapjoyCategory.Shop, TapjoyEvent.ChargeUsb5, 1);
            }

            Singleton<DataManager>.Instance.TapjoyEventParamiter1(TapjoyCategory.Dp, NewTapjoyEvt.CashConsume.ToString(), TapjoyEvent.USB.ToString(), (int)(DpData.Exchange));
            Singleton<DataManager>.Instance.TapjoyEventParamiter1(TapjoyCategory.Usb, NewTapjoyEvt.USBGet.ToString(), TapjoyEvent.Purchase.ToString(), DpData.GetAmount());
        }
    }

    private void CompleteNetLoad()
    {
        Destroy(this.gameObject);
    }
    private void CompleteNetFail()
    {
    }

    /// <summary>
    /// Shared by failure and cancel. It restores touch, closes the popup and returns the manager to
    /// the Shop state.
    /// </summary>
    private void PurchaseFail()
    {
        OnTouch();
        Destroy(this.gameObject);
        m_sManager.SetState(STATE.Shop);
    }

    /// <summary>
    /// Success callback for the store purchase. The purchase string is not read; the manager's net
    /// state is set to PurchaseCash before the popup is destroyed.
    /// </summary>
    private void PurchaseDp(string strPurchase)
    {
        OnTouch();
        m_sManager.NetData.SetNetState(NetState.PurchaseCash);
        Destroy(this.gameObject);
    }

    void Start()
    {

    }
}
