/*
 * Guides the player through a monster upgrade in the main menu: open the monster list, enter the
 * upgrade state, pick a hero as base, add one material monster and press the upgrade button. Each
 * Arrow method lifts one control above the rest with its own UIPanel at sortingOrder 10 on the
 * "View" layer, then places m_oArrow on it. Most Press methods check the pressed button's name,
 * change the MainMenuManagerScript state or popup and call SetView. Choices move between steps
 * through MenuData: SelectBtn, SelectPopup, DeckUpgradeMonster and ListMonsterMaterial.
 */
using UnityEngine;

public class TutorialMenu5Script : TutorialBaseScript
{
    private MainMenuManagerScript m_sManager;
    private MenuDataScript MenuData;
    private NetDataScript NetData;

    public override void SetInitState()
    {
       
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

    void ArrowMonster()
    {
        BackFadeOutBtn();

        Transform Rt0 = m_oManager.transform.GetChildTransform("BtnRt0");
        Rt0.gameObject.AddComponent<UIPanel>();
        Rt0.GetComponent<UIPanel>().sortingOrder = 10; 
        Rt0.ChangeLayersRecursively("View"); 
        Rt0.gameObject.SetActive(false);
        Rt0.gameObject.SetActive(true);
        m_oArrow.SetActive(true);
        m_oArrow.transform.position = Rt0.position;
        m_oArrow.transform.localPosition += new Vector3(0, 44.5f, 0); 

    }

    /// <summary>
    /// Accepts any button name; returns BtnRt0 to the "UI" layer and opens MonsterInventory.
    /// </summary>
    void PressCategoryMonster(string strBtn)
    {
        m_oArrow.SetActive(false);

        GameObject oBtn = m_oManager.transform.GetChildTransform("BtnRt0").gameObject;
        oBtn.transform.ChangeLayersRecursively("UI");
        m_sManager.SetState(STATE.MonsterInventory);
        SetView();
        BackFadeInBtn();

    }

    /// <summary>
    /// Lifts BtnRt0 again, this time as the entry to the upgrade state. No offset is added, so the
    /// arrow sits on the button's own position.
    /// </summary>
    void ArrowMonsterUpgrade()
    {
        BackFadeOutBtn();

        Transform Rt0 = m_oManager.transform.GetChildTransform("BtnRt0");
        Rt0.gameObject.AddComponent<UIPanel>();
        Rt0.GetComponent<UIPanel>().sortingOrder = 10;
        Rt0.ChangeLayersRecursively("View");
        Rt0.gameObject.SetActive(false);
        Rt0.gameObject.SetActive(true);
        m_oArrow.SetActive(true);
        m_oArrow.transform.position = Rt0.position;
    }

    void PressMonsterUpgrade(string strBtn)
    {
        if ("BtnRt0" == strBtn)
        {
            m_oArrow.SetActive(false);
            m_sManager.SetState(STATE.MonsterUpgrade);
            BackFadeInBtn();
            SetView();
        }
    }

    /// <summary>
    /// Lifts LtSlot but points the arrow at InfoBack, and PressUpgradeBase waits for a press named
    /// InfoBack.
    /// </summary>
    void ArrowUpgradeBase()
    {
        BackFadeOutBtn();

        Transform PanelUpgrade = m_oManager.transform.GetChildTransform("PanelMonsterUpgrade");
        Transform BtnBase = PanelUpgrade.GetChildTransform("LtSlot");
        BtnBase.gameObject.AddComponent<UIPanel>();
        BtnBase.GetComponent<UIPanel>().sortingOrder = 10;
        BtnBase.ChangeLayersRecursively("View");
        BtnBase.gameObject.SetActive(false);
        BtnBase.gameObject.SetActive(true);
        Transform Hero = PanelUpgrade.GetChildTransform("InfoBack");
        m_oArrow.SetActive(true);
        m_oArrow.transform.position = Hero.position;
        
    }

    /// <summary>
    /// The HERO group and the Upgrade select state are set in MenuData before MonsterSelect opens.
    /// </summary>
    void PressUpgradeBase(string strBtn)
    {
        if ("InfoBack" == strBtn)
        {
            m_oArrow.SetActive(false);
            MenuData.MonsterSelectGroup = MONSTERGROUP.HERO;
            MenuData.SelectMonsterState = MonsterSelectState.Upgrade;
            m_sManager.SetPopupState(PopupState.MonsterSelect);
            BackFadeInBtn();
            SetView();
        }
    }

    void ArrowBaseMonster()
    {
        BackFadeOutBtn();

        Transform MonsterSelect = m_oManager.transform.GetChildTransform(PopupState.MonsterSelect.ToString());
        Transform Slot = MonsterSelect.GetChildTransform("Slot");
        Slot.gameObject.AddComponent<UIPanel>();
        Slot.GetComponent<UIPanel>().sortingOrder = 10;
        Slot.ChangeLayersRecursively("View");
        Slot.gameObject.SetActive(false);
        Slot.gameObject.SetActive(true);
        m_oArrow.SetActive(true);
        m_oArrow.transform.position = Slot.position;
    }

    /// <summary>
    /// Takes the monster deck entry from the slot in MenuData.SelectBtn as DeckUpgradeMonster,
    /// destroys MenuData.SelectPopup and returns to MonsterUpgrade; SelectBtn must hold the pressed
    /// slot.
    /// </summary>
    void PressBaseMonster(string strBtn)
    {
        if ("Slot" == strBtn)
        {
            m_oArrow.SetActive(false);
            MenuData.DeckUpgradeMonster = MenuData.SelectBtn.GetComponent<MonsterInfoSlotScript>().Info.GetMonsterDeck();
            Destroy(MenuData.SelectPopup);
            m_sManager.SetState(STATE.MonsterUpgrade);
            BackFadeInBtn();
            SetView();
        }
            
    }

    /// <summary>
    /// Lifts RtSlot, but places the arrow at the fixed local position (-51, 102, 0) rather than on
    /// a transform.
    /// </summary>
    void ArrowMatSlot()
    {
        BackFadeOutBtn();

        Transform PanelUpgrade = m_oManager.transform.GetChildTransform("PanelMonsterUpgrade");
        Transform BtnMat = PanelUpgrade.GetChildTransform("RtSlot");
        BtnMat.gameObject.AddComponent<UIPanel>();
        BtnMat.GetComponent<UIPanel>().sortingOrder = 10;
        BtnMat.ChangeLayersRecursively("View");
        BtnMat.gameObject.SetActive(false);
        BtnMat.gameObject.SetActive(true);
        Transform Slot0 = PanelUpgrade.GetChildTransform("Slot0");
        m_oArrow.SetActive(true);
        m_oArrow.transform.localPosition = new Vector3(-51,102,0);

    }

    /// <summary>
    /// A press of Slot0 switches MenuData to the Material select state, then opens MonsterSelect.
    /// </summary>
    void PressMatSlot(string strBtn)
    {
        if ("Slot0" == strBtn)
        {
            m_oArrow.SetActive(false);
            BackFadeInBtn();
            MenuData.SelectMonsterState = MonsterSelectState.Material;
            m_sManager.SetPopupState(PopupState.MonsterSelect);
            SetView();
        }
    }

    /// <summary>
    /// Walks the list children in order and takes the first one whose monster data has BaseDna C
    /// and BaseElement N. If none matches, nothing is lifted and no arrow is shown.
    /// </summary>
    void ArrowMatMonster()
    {
        BackFadeOutBtn();

        bool bExist = false;
        Transform Slot = null;
        Transform MonsterSelect = m_oManager.transform.GetChildTransform(PopupState.MonsterSelect.ToString());
        Transform Control = MonsterSelect.transform.FindChild("Mask").FindChild("Control");
        for(int i=0; i<Control.childCount; ++i)
        {

            Transform Child = Control.GetChild(i);
            MonsterInfoSlotScript Script = Child.GetComponent<MonsterInfoSlotScript>();
            MonsterData Data = Script.GetMonsterData;
            if (Data.BaseDna == DNA.C
                && Data.BaseElement == ELEMENT.N)
            {
                Slot = Child;
                bExist = true;
                break;
            }
        }


        if (bExist)
        {
            Slot.gameObject.AddComponent<UIPanel>();
            Slot.GetComponent<UIPanel>().sortingOrder = 10;
            Slot.ChangeLayersRecursively("View");
            Slot.gameObject.SetActive(false);
            Slot.gameObject.SetActive(true);
            m_oArrow.SetActive(true);
            m_oArrow.transform.position = Slot.position;
        }

    }

    /// <summary>
    /// Adds a Deck built from the selected slot's id to ListMonsterMaterial before sending
    /// SetMaterialMonster and SetUpgradeCost to SelectPopup, so both refreshes run with the new
    /// material already in the list.
    /// </summary>
    void PressMatMonster(string strBtn)
    {
        if ("Slot" == strBtn)
        {
            m_oArrow.SetActive(false);
            
            MonsterInfoSlotScript Script = MenuData.SelectBtn.GetComponent<MonsterInfoSlotScript>();
            Deck Material = new Deck(Script.Info.id);
            MenuData.ListMonsterMaterial.Add(Material);
            MenuData.SelectPopup.SendMessage("SetMaterialMonster");
            MenuData.SelectPopup.SendMessage("SetUpgradeCost");
            BackFadeInBtn();
            SetView();
        }
    }

    void ArrowOkMaterial()
    {
        BackFadeOutBtn();

        Transform MonsterSelect = m_oManager.transform.GetChildTransform("PanelMonsterSelect");
        Transform BtnOk= MonsterSelect.GetChildTransform("BtnOk");
        BtnOk.gameObject.AddComponent<UIPanel>();
        BtnOk.GetComponent<UIPanel>().sortingOrder = 10;
        BtnOk.ChangeLayersRecursively("View");
        BtnOk.gameObject.SetActive(false);
        BtnOk.gameObject.SetActive(true);
        m_oArrow.SetActive(true);
        m_oArrow.transform.position = BtnOk.position;
    }

    /// <summary>
    /// BtnOk sends QuitSelect to SelectPopup; any other name only hides the arrow.
    /// </summary>
    void PressOkMaterial(string strBtn)
    {
        if("BtnOk"==strBtn)
        {
            MenuData.SelectPopup.SendMessage("QuitSelect");
            BackFadeInBtn();
            SetView();
        }
        else
        {
            m_oArrow.SetActive(false);
        }
    }

    void ArrowUpgradeMonster()
    {
        BackFadeOutBtn();

        Transform PanelUpgrade = m_oManager.transform.GetChildTransform("PanelMonsterUpgrade");
        Transform BtnUpgrade = PanelUpgrade.GetChildTransform("BtnUpgrade");
        BtnUpgrade.gameObject.AddComponent<UIPanel>();
        BtnUpgrade.GetComponent<UIPanel>().sortingOrder = 10;
        BtnUpgrade.ChangeLayersRecursively("View");
        BtnUpgrade.gameObject.SetActive(false);
        BtnUpgrade.gameObject.SetActive(true);
        m_oArrow.SetActive(true);
        m_oArrow.transform.position = BtnUpgrade.position;

    }

    /// <summary>
    /// Only BtnUpgrade counts; it refreshes the view and then sets NetData to the MonsterUpgrade
    /// state, building no request here.
    /// </summary>
    void PressUpgradeMonster(string strBtn)
    {
        if ("BtnUpgrade" == strBtn)
        {
            BackFadeInBtn();
            SetView();
            NetData.SetNetState(NetState.MonsterUpgrade);
            m_oArrow.SetActive(false);
        }
    }

}
