/*
 * Drives a guided menu tutorial: open the monster list, start a DNA research with gold, collect
 * its bonus, buy a first product machine and place a monster into the deck. Each Arrow method
 * lifts one control above the rest. It gives the control its own UIPanel at sortingOrder 10 on the
 * "View" layer, then places m_oArrow over it. Most Press methods first check the pressed button's
 * name, then hide the arrow, move the MainMenuManagerScript to the next state or popup and call
 * SetView. SetInitState can end the tutorial before it begins. Later steps read data that earlier
 * ones left in MenuData, m_strBtnDna and m_tBtnMonster, so ArrowDna must run before PressDna and
 * Step before PressMonsterSelectNum2.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TutorialMenu2Script : TutorialBaseScript
{
    /// <summary>
    /// Cached in SetManager; every state and popup change in the steps below goes through it.
    /// </summary>
    private MainMenuManagerScript m_sManager;
    private MenuDataScript MenuData;
    private NetDataScript NetData;
    /// <summary>
    /// Monster slot picked in Step by FindATree; PressMonsterSelectNum2 reads it back to return its
    /// layer to "UI", so it only holds a slot once Step has reached that call.
    /// </summary>
    Transform m_tBtnMonster;
    /// <summary>
    /// Object name of the DNA button that ArrowDna pointed at; PressDna acts only when the pressed
    /// button has this name.
    /// </summary>
    string m_strBtnDna = string.Empty;

    /// <summary>
    /// Ends the tutorial early in three cases: no STAR1 DNA is owned, product 1 is already owned,
    /// or the current deck holds four or more monsters. Each case removes this stage from
    /// DicMenuState, stores ViewStage in CompleteTutorialMenu and destroys the object. The first
    /// and third cases also set HaveBaseProduct to 1, while the product case leaves it unchanged.
    /// For example, MonsterDeckCnt 4 meets 4 &lt;= 4 and skips the tutorial, while 3 lets it run.
    /// </summary>
    public override void SetInitState()
    {
        bool bContainDna = false;

        List<DnaInfo> ListDna = GameManager.Instance.GetDnaGroup(DNAGROUP.STAR1);
        if(0 < ListDna.Count)
        {
            bContainDna = true;
        }

        if (false == bContainDna)
        {
            D.log("bContainDna");
            GameManager.Instance.HaveBaseProduct = 1;
            GameManager.Instance.DicMenuState.Remove(m_sGameData.ViewStage);
            GameManager.Instance.CompleteTutorialMenu = m_sGameData.ViewStage;
            // Unity defers Destroy to the end of the frame, so the return is what keeps the later
            // checks from running.
            Destroy(gameObject);
            return;
        }
        if(GameManager.Instance.HaveProduct(1))
        {
            D.log("HaveProduct");
            GameManager.Instance.DicMenuState.Remove(m_sGameData.ViewStage);
            GameManager.Instance.CompleteTutorialMenu = m_sGameData.ViewStage;
            Destroy(gameObject);
            return;
        }

        DeckInfo Deck = GameManager.Instance.CurrentDeck;
        if (4 <= Deck.MonsterDeckCnt)
        {
            D.log("MonsterDeckCnt");
            GameManager.Instance.HaveBaseProduct = 1;
            GameManager.Instance.DicMenuState.Remove(m_sGameData.ViewStage);
            GameManager.Instance.CompleteTutorialMenu = m_sGameData.ViewStage;
            Destroy(gameObject);
            return;
        }
    }

    /// <summary>
    /// Runs the base setup first, then caches the manager's MainMenuManagerScript and its MenuData
    /// and NetData for the step methods.
    /// </summary>
    public override void SetManager(GameObject oManager)
    {
        base.SetManager(oManager);
        m_sManager = m_oManager.GetComponent<MainMenuManagerScript>();
        MenuData = m_sManager.MenuData;
        NetData = m_sManager.NetData;
    }

    /// <summary>
    /// Calls BackFadeOutBtn first, then gives BtnRt0 its own UIPanel at sortingOrder 10 on the
    /// "View" layer so it draws over the rest, and puts the arrow on it.
    /// </summary>
    void ArrowMonster()
    {
        BackFadeOutBtn();

        Transform Rt0 = m_oManager.transform.GetChildTransform("BtnRt0");
        Rt0.gameObject.AddComponent<UIPanel>();
        Rt0.GetComponent<UIPanel>().sortingOrder = 10; 
        Rt0.ChangeLayersRecursively("View");
        // Turning the object off and on again makes Unity run OnDisable and OnEnable on its
        // components, so the new panel and layer take effect right away.
        Rt0.gameObject.SetActive(false);
        Rt0.gameObject.SetActive(true);
        m_oArrow.SetActive(true);
        // The world position puts the arrow on the target. The local offset below then lifts it
        // 44.5 units in its parent's space so it sits above the button.
        m_oArrow.transform.position = Rt0.position;
        m_oArrow.transform.localPosition += new Vector3(0, 44.5f, 0);

    }

    void ArrowResearch()
    {
        BackFadeOutBtn();

        Transform Notify = m_oManager.transform.GetChildTransform("NotiResearch");
        Notify.gameObject.AddComponent<UIPanel>();
        Notify.GetComponent<UIPanel>().sortingOrder = 10; 
        Notify.ChangeLayersRecursively("View");
        Notify.gameObject.SetActive(false);
        Notify.gameObject.SetActive(true);
        m_oArrow.SetActive(true);
        m_oArrow.transform.position = Notify.position;
        m_oArrow.transform.localPosition += new Vector3(0, 44.5f, 0);
    }

    /// <summary>
    /// Accepts any button name; puts NotiResearch back on the "UI" layer, opens the DnaMix state
    /// and restores the background.
    /// </summary>
    void PressResearch(string strBtn)
    {
        m_oArrow.SetActive(false);

        GameObject oBtn = m_oManager.transform.GetChildTransform("NotiResearch").gameObject;
        oBtn.transform.ChangeLayersRecursively("UI");
        MainMenuManagerScript sManager = m_oManager.GetComponent<MainMenuManagerScript>();
        sManager.SetState(STATE.DnaMix);
        SetView();
        BackFadeInBtn();

    }

    /// <summary>
    /// Same highlight as ArrowMonster, aimed at slot0 under the DnaMiX object, with the arrow
    /// raised 50 units.
    /// </summary>
    void ArrowDnaMixSlot()
    {
        BackFadeOutBtn();

        Transform DnaMix = m_oManager.transform.GetChildTransform("DnaMiX");
        Transform slot0 = DnaMix.GetChildTransform("slot0");
        slot0.gameObject.AddComponent<UIPanel>();
        slot0.GetComponent<UIPanel>().sortingOrder = 10;
        slot0.ChangeLayersRecursively("View");
        slot0.gameObject.SetActive(false);
        slot0.gameObject.SetActive(true);
        m_oArrow.SetActive(true);
        m_oArrow.transform.position = slot0.position;
        m_oArrow.transform.localPosition += new Vector3(0, 50, 0);

    }

    /// <summary>
    /// Accepts any button name; returns slot0 to the "UI" layer and then opens the DnaMixSelect
    /// popup.
    /// </summary>
    void PressDnaMixSlot(string strBtn)
    {
        m_oArrow.SetActive(false);

        GameObject oSlot = m_oManager.transform.GetChildTransform("slot0").gameObject;
        oSlot.transform.ChangeLayersRecursively("UI");
        MainMenuManagerScript sManager = m_oManager.GetComponent<MainMenuManagerScript>();
        sManager.SetPopupState(PopupState.DnaMixSelect);
        SetView();
        BackFadeInBtn();
    }

    /// <summary>
    /// No UIPanel is added here; the one on the popup's "Control" child is read and raised instead.
    /// TutorialFindDnaCT supplies the button to point at, and that button's name is saved for
    /// PressDna. Scrolling in Control is turned off so the button stays under the arrow.
    /// </summary>
    void ArrowDna()
    {
        BackFadeOutBtn();

        Transform Popup = m_oManager.transform.GetChildTransform(PopupState.DnaMixSelect.ToString());

        Transform Mask = Popup.GetChildTransform("Control");
        Transform location = Popup.GetComponent<PopupDnaMixSelectScript>().TutorialFindDnaCT();
        Mask.GetComponent<UIPanel>().sortingOrder = 10;
        Mask.ChangeLayersRecursively("View");
        m_oArrow.SetActive(true);
        m_oArrow.transform.position = location.position;
        m_oArrow.transform.localPosition += new Vector3(0, 50, 0);
        m_strBtnDna = location.gameObject.name;


       GameObject Control = Popup.transform.FindChild("Control").gameObject;
       SetScroll(Control, false);
    }

    /// <summary>
    /// Presses whose name differs from m_strBtnDna are ignored and the arrow stays. On a match,
    /// scrolling comes back on and the first STAR1 DNA goes into MenuData.ListResearchDna, which
    /// PressGoldResearchStart later sends as JSON.
    /// </summary>
    void PressDna(string strBtn)
    {
        if (strBtn == m_strBtnDna)
        {
            Transform Popup = m_oManager.transform.GetChildTransform(PopupState.DnaMixSelect.ToString());

            GameObject Control = Popup.transform.FindChild("Control").gameObject;
            SetScroll(Control, true);
            m_oArrow.SetActive(false);
            BackFadeInBtn();

           List<DnaInfo> ListDna = GameManager.Instance.GetDnaGroup(DNAGROUP.STAR1);
           // The break ends the loop after its first pass, so at most one DNA is added, and none
           // when the list is empty.
           for (int i=0; i<ListDna.Count; i++)
           {
               DnaInfo Info = ListDna[i];
               MenuData.ListResearchDna.Add(Info);
               break;
           }

           m_sManager.SetState(STATE.DnaMix);
           SetView();
        }


    }

    /// <summary>
    /// Highlights BtnLab inside PanelDnaMix, with the arrow 38 units above it.
    /// </summary>
    void ArrowResearchStart()
    {
        BackFadeOutBtn();

        Transform DnaMix = m_oManager.transform.GetChildTransform("PanelDnaMix");
        Transform BtnStart = DnaMix.GetChildTransform("BtnLab");
        BtnStart.gameObject.AddComponent<UIPanel>();
        BtnStart.GetComponent<UIPanel>().sortingOrder = 10;
        BtnStart.ChangeLayersRecursively("View");
        BtnStart.gameObject.SetActive(false);
        BtnStart.gameObject.SetActive(true);
        m_oArrow.SetActive(true);
        m_oArrow.transform.position = BtnStart.position;
        m_oArrow.transform.localPosition += new Vector3(0, 38, 0);
    }

    /// <summary>
    /// Only a press of BtnLab moves on, opening the DnaMixPopup popup.
    /// </summary>
    void PressResearchStart(string strBtn)
    {
        if ("BtnLab" == strBtn)
        {
            m_oArrow.SetActive(false);
            m_sManager.SetPopupState(PopupState.DnaMixPopup);
            BackFadeInBtn();
            SetView();
        }
    }

    void ArrowGoldResearchStart()
    {
        BackFadeOutBtn();

        Transform DnaMixPopup = m_oManager.transform.GetChildTransform(PopupState.DnaMixPopup.ToString());
        Transform BtnGold = DnaMixPopup.GetChildTransform("BtnGold");
        BtnGold.gameObject.AddComponent<UIPanel>();
        BtnGold.GetComponent<UIPanel>().sortingOrder = 10;
        BtnGold.ChangeLayersRecursively("View");
        BtnGold.gameObject.SetActive(false);
        BtnGold.gameObject.SetActive(true);
        m_oArrow.SetActive(true);
        m_oArrow.transform.position = BtnGold.position;
        m_oArrow.transform.localPosition += new Vector3(0, 40, 0);
    }

    /// <summary>
    /// Only BtnGold counts. If a research is already running, no request is sent and the DnaMixing
    /// popup opens directly. Otherwise the method queues a research start request carrying
    /// ListResearchDna as JSON. The loading display stays on until CompleteResearchStart or
    /// NetLoadingFail runs.
    /// </summary>
    void PressGoldResearchStart(string strBtn)
    {

        if ("BtnGold" == strBtn)
        {
            if(m_sUserInfo.InfoResearch.IsResearch)
            {
                m_sManager.SetPopupState(PopupState.DnaMixing);
                SetView();
                return;
            }
            m_oArrow.SetActive(false);
            NetData.SetState(NetState.ResearchStart);
            m_sManager.InitPanel();
            GameManager.Instance.SetNetLoading(true);

            WWWResearchStart wwwData = new WWWResearchStart();
            wwwData.CallBack = CompleteResearchStart;
            wwwData.CallBackFail = NetLoadingFail;
            wwwData.CallBackFailTimeOver = NetLoadingFail;
            wwwData.RESEARCH = new JsonDna().ToJson(MenuData.ListResearchDna);
            WWWManager.Instance.AddQueue(wwwData);
        }
    }

    /// <summary>
    /// Success callback of the request queued in PressGoldResearchStart.
    /// </summary>
    void CompleteResearchStart()
    {
        BackFadeInBtn();        
        GameManager.Instance.SetNetLoading(false);
        ResearchInfo info = m_sUserInfo.InfoResearch;
        // Sets the completion time 3 seconds after GameManager's NowTime, so the research running
        // in the DnaMixing popup ends almost at once.
        info.CompleteDateTime = GameManager.Instance.NowTime.AddSeconds(3);
        m_sManager.SetPopupState(PopupState.DnaMixing);
        SetView();   
    }

    /// <summary>
    /// Shows no arrow. It queues the research complete request for the current ResearchId at once,
    /// and CompleteResearchComplete opens the bonus popup on success.
    /// </summary>
    void ArrowResearchComplete()
    {
        GameManager.Instance.SetNetLoading(true);
        WWWResearchComplete wwwData = new WWWResearchComplete();
        wwwData.CallBack = CompleteResearchComplete;
        wwwData.CallBackFail = NetLoadingFail;
        wwwData.CallBackFailTimeOver = NetLoadingFail;
        wwwData.MenuData = MenuData;
        wwwData.ResearchId = m_sUserInfo.InfoResearch.ResearchId;
        WWWManager.Instance.AddQueue(wwwData);
    }

    void CompleteResearchComplete()
    {
        BackFadeInBtn();
        SetView();
        GameManager.Instance.SetNetLoading(false);
        // Opens the Bonus popup, whose BtnOk ArrowBonusComplete highlights.
        m_sManager.SetPopupState(PopupState.Bonus);
    }

    void ArrowBonusComplete()
    {
        // Clears the loading display again before highlighting BtnOk of the Bonus popup.
        GameManager.Instance.SetNetLoading(false);
        BackFadeOutBtn();

        Transform PopupBonus = m_oManager.transform.GetChildTransform(PopupState.Bonus.ToString());
        Transform BtnOk = PopupBonus.GetChildTransform("BtnOk");
        BtnOk.gameObject.AddComponent<UIPanel>();
        BtnOk.GetComponent<UIPanel>().sortingOrder = 10;
        BtnOk.ChangeLayersRecursively("View");
        BtnOk.gameObject.SetActive(false);
        BtnOk.gameObject.SetActive(true);
        m_oArrow.SetActive(true);
        m_oArrow.transform.position = BtnOk.position;
        m_oArrow.transform.localPosition += new Vector3(0, 33, 0);

    }
    
    /// <summary>
    /// Only BtnOk counts; it returns the menu to the main state.
    /// </summary>
    void PressBonusComplete(string strBtn)
    {
        if("BtnOk" == strBtn)
        {
            m_oArrow.SetActive(false);
            m_sManager.SetState(STATE.Main);
            BackFadeInBtn();
            SetView();
        }
    }

    /// <summary>
    /// Highlights Machine1 inside PanelProductObject, with the arrow 60 units above it.
    /// </summary>
    void ArrowProduct()
    {
        BackFadeOutBtn();

        Transform PopupProductObject = m_oManager.transform.GetChildTransform("PanelProductObject");
        Transform BtnMachine1 = PopupProductObject.GetChildTransform("Machine1");
        BtnMachine1.gameObject.AddComponent<UIPanel>();
        BtnMachine1.GetComponent<UIPanel>().sortingOrder = 10;
        BtnMachine1.ChangeLayersRecursively("View");
        BtnMachine1.gameObject.SetActive(false);
        BtnMachine1.gameObject.SetActive(true);
        m_oArrow.SetActive(true);
        m_oArrow.transform.position = BtnMachine1.position;
        m_oArrow.transform.localPosition += new Vector3(0, 60, 0);
    }

    /// <summary>
    /// Only Machine1 counts. It stores Product1 in MenuData.SelectInGameObject and plays the
    /// machine sound before opening the ProductPurchase popup.
    /// </summary>
    void PressProduct(string strBtn)
    {
        if ("Machine1" == strBtn)
        {
            m_oArrow.SetActive(false);
            MenuData.SelectInGameObject = INGAMEOBJECT.Product1;
            SoundManager.Instance.Play(SFXINDEX.Ui_machine, false);
            m_sManager.SetPopupState(PopupState.ProductPurchase);
            BackFadeInBtn();
            SetView();

        }
    }

    void ArrowGoldPurchase()
    {
        BackFadeOutBtn();

        Transform Popup = m_oManager.transform.GetChildTransform(PopupState.ProductPurchase.ToString());
        Transform BtnPurchase = Popup.GetChildTransform("BtnGoldPurchase");
        BtnPurchase.gameObject.AddComponent<UIPanel>();
        BtnPurchase.GetComponent<UIPanel>().sortingOrder = 10;
        BtnPurchase.ChangeLayersRecursively("View");
        BtnPurchase.gameObject.SetActive(false);
        BtnPurchase.gameObject.SetActive(true);
        m_oArrow.SetActive(true);
        m_oArrow.transform.position = BtnPurchase.position;
        m_oArrow.transform.localPosition += new Vector3(0, 50, 0);
    }

    /// <summary>
    /// Sets HaveBaseProduct to 1, the same flag SetInitState sets when it skips, and returns to the
    /// main state; no request is queued here.
    /// </summary>
    void PressProductPurchase(string strBtn)
    {
        if ("BtnGoldPurchase" == strBtn)
        {
            m_oArrow.SetActive(false);
            GameManager.Instance.HaveBaseProduct = 1;
            m_sManager.SetState(STATE.Main);
            BackFadeInBtn();
            SetView();
        }

    }

    /// <summary>
    /// Accepts any button name. GetStateObject is read after SetState, so Control belongs to the
    /// MonsterInventory state object, and its scrolling stays off until PressTeamMonster.
    /// </summary>
    void PressCategoryMonster(string strBtn)
    {
        m_oArrow.SetActive(false);

        GameObject oBtn = m_oManager.transform.GetChildTransform("BtnRt0").gameObject;
        oBtn.transform.ChangeLayersRecursively("UI");
        m_sManager.SetState(STATE.MonsterInventory);
        SetView();
        BackFadeInBtn();
        GameObject Control = m_sManager.GetStateObject().transform.FindChild("Mask").transform.FindChild("Control").gameObject;
        SetScroll(Control, false);

    }

    void ArrowTeam()
    {
        BackFadeOutBtn();

        Transform BtnRt1 = m_oManager.transform.GetChildTransform("BtnRt1");
        BtnRt1.gameObject.AddComponent<UIPanel>();
        BtnRt1.GetComponent<UIPanel>().sortingOrder = 10;
        BtnRt1.ChangeLayersRecursively("View");
        BtnRt1.gameObject.SetActive(false);
        BtnRt1.gameObject.SetActive(true);
        m_oArrow.SetActive(true);
        m_oArrow.transform.position = BtnRt1.position;
        m_oArrow.transform.localPosition += new Vector3(0, 44.5f, 0);
    }

    /// <summary>
    /// Only BtnRt1 counts. Control is read before SetState, so it is still the MonsterInventory
    /// list whose scrolling PressCategoryMonster turned off. UpdateValue(0) runs after the arrow is
    /// hidden.
    /// </summary>
    void PressTeamMonster(string strBtn)
    {
        if("BtnRt1" == strBtn)
        {
            GameObject Control = m_sManager.GetStateObject().transform.FindChild("Mask").transform.FindChild("Control").gameObject;
            SetScroll(Control, true);
            m_sManager.SetState(STATE.MonsterTeam);
            SetView();
            m_oArrow.SetActive(false);
            UpdateValue(0);
        }
    }

    void ArrowHeroFirstSlot()
    {

    }

    void PressHeroFirstSlot(string strBtn)
    {

    }

    /// <summary>
    /// Only Slot1 counts; it opens the MonsterSelect popup.
    /// </summary>
    void PressEmptySlot(string strBtn)
    {
        if ("Slot1" == strBtn)
        {
            m_sManager.SetPopupState(PopupState.MonsterSelect);
            SetView();
            m_oArrow.SetActive(false);
        }
    }

    /// <summary>
    /// The team child is picked by SelectDeck. For example, SelectDeck 2 looks up "Team2", then its
    /// Slot1 and that slot's EmptySlot, which gets the arrow 30 units above it.
    /// </summary>
    void ArrowSlotNum2()
    {
        BackFadeOutBtn();

        Transform Team01 = m_oManager.transform.GetChildTransform("PanelMonsterTeam");

        int iSelect = GameManager.Instance.SelectDeck;


        Transform Deck = Team01.GetChildTransform("Team" + iSelect.ToString());
        Transform Slot = Deck.GetChildTransform("Slot1");
        Transform Empty = Slot.GetChildTransform("EmptySlot");
        Empty.gameObject.AddComponent<UIPanel>();
        Empty.GetComponent<UIPanel>().sortingOrder = 10;
        Empty.ChangeLayersRecursively("View");
        Empty.gameObject.SetActive(false);
        Empty.gameObject.SetActive(true);
        m_oArrow.SetActive(true);
        m_oArrow.transform.position = Empty.position;
        m_oArrow.transform.localPosition += new Vector3(0,30,0);
    }

    void PressSelectMonster(string strBtn)
    {
        if("SlotSelect" == strBtn)
        {
            SetView();
            m_oArrow.SetActive(false);
        }
    }

    void MonsterSelectNum3()
    {
        m_sManager.SetState(STATE.Main);
    }

    /// <summary>
    /// Starts Step as a coroutine because Step has to wait between opening the popup and
    /// highlighting a slot.
    /// </summary>
    void MonsterSelectNum2()
    {
        StartCoroutine(Step());

    }

    /// <summary>
    /// Opens MonsterSelect and lets FindATree choose the slot to point at. It also fills MenuData
    /// for PressMonsterSelectNum2: the slot's Info as ConfirmMonster, DeckIndex 1 and the Add
    /// select state. Scrolling is turned off, and the slot is lifted with the arrow 55 units up
    /// only after a 0.3 second wait.
    /// </summary>
    IEnumerator Step()
    {
        m_sManager.SetPopupState(PopupState.MonsterSelect);
        // Yielding one frame means the popup is searched for on the frame after SetPopupState, not
        // in the same call.
        yield return null;

        Transform PanelMonsterSelect = m_oManager.transform.GetChildTransform(PopupState.MonsterSelect.ToString());
        D.log(PanelMonsterSelect);
        m_tBtnMonster=PanelMonsterSelect.GetComponent<PopupMonsterSelectScript>().FindATree();

        MenuData.ConfirmMonster = m_tBtnMonster.GetComponent<MonsterInfoSlotScript>().Info;
        MenuData.DeckIndex = 1;
        MenuData.SelectMonsterState = MonsterSelectState.Add;

        GameObject oControl = PanelMonsterSelect.FindChild("Mask").transform.FindChild("Control").gameObject;
        SetScroll(oControl, false);

        yield return new WaitForSeconds(0.3f);

        m_tBtnMonster.gameObject.AddComponent<UIPanel>();
        m_tBtnMonster.GetComponent<UIPanel>().sortingOrder = 10;
        m_tBtnMonster.ChangeLayersRecursively("View");
        m_tBtnMonster.gameObject.SetActive(false);
        m_tBtnMonster.gameObject.SetActive(true);
        m_oArrow.SetActive(true);
        m_oArrow.transform.position = m_tBtnMonster.position;
        m_oArrow.transform.localPosition += new Vector3(0, 55, 0);
    }

    /// <summary>
    /// Only "Slot" counts, and it relies on Step having run. ChangeDeck puts ConfirmMonster's id at
    /// DeckIndex 1, and SaveDeck stores the deck only after the view and FadeinGirl have run.
    /// </summary>
    void PressMonsterSelectNum2(string strBtn)
    {
        if ("Slot" == strBtn)
        {
            Transform Popup = m_oManager.transform.GetChildTransform(PopupState.MonsterSelect.ToString());
            GameObject oControl = Popup.FindChild("Mask").transform.FindChild("Control").gameObject;
            SetScroll(oControl, true);
            m_tBtnMonster.transform.ChangeLayersRecursively("UI");
            GameManager.Instance.CurrentDeck.ChangeDeck(MenuData.ConfirmMonster.id, MenuData.DeckIndex);

            m_oArrow.SetActive(false);
            SetView();
            FadeinGirl();
            GameManager.Instance.SaveDeck();
        }
    }
}
