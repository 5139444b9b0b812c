/*
 * Lists the player's friends from GameManager's helper manager, one slot per friend, with a count
 * against the level's friend limit. Tapping or long-pressing a slot copies the friend's hero into
 * MenuData and opens the monster info view. This panel is hidden by scaling it to zero until
 * OnInit restores it. The delete button stores the friend's id, asks for confirmation, and on
 * confirmation sets the FriendDel network state. Other buttons switch to the main, search and
 * research-join states.
 */
using UnityEngine;

public class PanelFriendListScript : PanelBaseScript
{
    GameObject FRIENDLISTSLOT;
    /// <summary>
    /// Friend source, refreshed in each OnInit and read again by the delete branch of OnPress.
    /// </summary>
    HelperData MgrHelper;

    void Awake()
    {
        FRIENDLISTSLOT = (GameObject)Resources.Load("MainUi/FriendListSlot");
    }

    public override void OnInit()
    {
        MgrHelper = Singleton<GameManager>.Instance.ManagerHelper;

        gameObject.SetActive(true);
        // Restores the scale that LongPressFriendList sets to zero.
        transform.localScale = Vector3.one;

        m_sManager.SideFadeIn();
        m_sManager.SetBtnHome(true);
        m_sManager.SetBtnEvent("Press", this);
        m_sManager.SetFriendCategoryOn(MenuData.State);

        UILabel uTitleContent = ConstData.GetChildTransform(transform, "txtContent").GetComponent<UILabel>();
        UILabel uFriendMax = ConstData.GetChildTransform(transform, "txtMax").GetComponent<UILabel>();

        uTitleContent.text = string.Empty;

        GameObject oPanel = transform.FindChild("Panel").gameObject;

        // Old slots are removed; Destroy is deferred, so the indexes stay valid.
        for (int iCnt = 0; iCnt < oPanel.transform.childCount; iCnt++)
        {
            Destroy(oPanel.transform.GetChild(iCnt).gameObject);
        }

        GameObject oGuide = transform.FindChild("txtGuide").gameObject;
        // The guide is shown by default and hidden only when at least one friend exists.
        oGuide.SetActive(true);

        int iHelperCnt = MgrHelper.CntFriend();

        if (0 < iHelperCnt)
        {
            oGuide.SetActive(false);

            for (int i = 0; i < iHelperCnt; ++i)
            {
                HelperInfo sHelper = MgrHelper.GetFriend(i);
                
                MonsterData sTempMon = Singleton<DataManager>.Instance.GetTotalMonster(sHelper.strDnaType, sHelper.strElement);

                GameObject oFriend = Instantiate(FRIENDLISTSLOT);
                GameObject oDelBtn = oFriend.transform.FindChild("BtnDelete").gameObject;
                oDelBtn.name = "BtnDelete";
                // The index in "Slot{i}" is parsed back on delete to look up the same friend, so
                // it must follow MgrHelper's index order.
                oFriend.name = string.Format("Slot{0}", i);
                oFriend.transform.parent = oPanel.transform;
                // Slots step down 100 units: friend 0 at y 0, friend 3 at y -300.
                oFriend.transform.localPosition = new Vector3(0, i * -100, 0);
                oFriend.transform.localScale = Vector3.one;
                oFriend.SendMessage("SetMonsterData", sTempMon);
                oFriend.GetComponent<FriendListSlotScript>().SetHelperInfo(sHelper);

                // A tap and a long touch on a slot both lead to LongPressFriendList; the delete
                // button gets its own route into Press.
                oFriend.GetComponent<UIEventTrigger>().onClick = ConstData.CreateDelegate(this, "Press", oFriend);
                oDelBtn.GetComponent<UIEventTrigger>().onClick = ConstData.CreateDelegate(this, "Press", oDelBtn);
                oFriend.GetComponent<LongTouch>().CallBackParam = LongPressFriendList;
                
            }
        }
        else
        {
            // With no friends, the guide shows the NoFriend text.
            oGuide = ConstData.GetChildTransform(transform, "txtGuide").gameObject;
            oGuide.GetComponent<UILabel>().text = Language.Get("NoFriend", "Ui");
        }

        transform.FindChild("ScrollBar").GetComponent<UIScrollBar>().value = 0;
        // Shows count over limit; 3 friends at a level whose Friend value is 20 reads "3/20".
        uFriendMax.text = string.Format("{0}/{1}", iHelperCnt, Singleton<DataManager>.Instance.GetLevel(m_sUserInfo.LEVEL).Friend);

        transform.FindChild("ScrollBar").GetComponent<UIScrollBar>().onChange = ConstData.CreateDelegate(this, "OnScrollChange", null);
    }

    public void OnScrollChange(GameObject oBtn)
    {
        if (true == m_bTouch)
            Singleton<SoundManager>.Instance.PlayOnPressBtn(SFXINDEX.BUTTONSELECT);
    }

    /// <summary>
    /// Builds a HERO MonsterInfo from the friend's element, DNA type and hero level, and stores it
    /// with the monster data in MenuData for the info view. The panel is hidden by zero scale while
    /// staying active, and OnInit brings it back.
    /// </summary>
    void LongPressFriendList(GameObject oData)
    {
        MonsterData sTempMon = oData.GetComponent<FriendListSlotScript>().GetMonsterData();
        HelperInfo sHelper = oData.GetComponent<FriendListSlotScript>().GetHelperInfo();
        MonsterInfo sInfo = new MonsterInfo();
        sInfo.strElement = sHelper.strElement;
        sInfo.strDnaType = sHelper.strDnaType;
        sInfo.Lv = sHelper.iHeroLv;
        sInfo.MonsterType = MONSTERTYPE.HERO;

        MenuData.ConfirmMonster = sInfo;
        MenuData.InfoMonsterData = sTempMon;
        MenuData.InfoMonsterData.Lv = sHelper.iHeroLv;
        transform.localScale = Vector3.zero;

        m_sManager.GoMonsterInfo(sTempMon);
    }

    public override void OnPress(GameObject oBtn)
    {
        Singleton<SoundManager>.Instance.PlayBtn(SFXINDEX.BUTTONSELECT);

        if ("BtnMain" == oBtn.name)
        {
            m_sManager.SetState(STATE.Main);
        }
        else if ("BtnRt0" == oBtn.name)
        {
            m_sManager.SetState(STATE.FriendSearch);
        }
        else if ("BtnRt2" == oBtn.name)
        {
            m_sManager.SetState(STATE.ResearchJoin);
        }
        else if (oBtn.name.Contains("Slot"))
        {
            int iFriendInx = int.Parse(oBtn.name.Replace("Slot", string.Empty));
            
            // Plain taps on a slot are handled the same as a long press.
            LongPressFriendList(oBtn);
        }
        else if (oBtn.name.Contains("BtnDelete"))
        {
            // The slot index comes from the delete button's parent name. The friend's id is stored
            // in MenuData.DelFriendId before the confirmation popup opens.
            int iFriendInx = int.Parse(oBtn.transform.parent.name.Replace("Slot", string.Empty));
            HelperInfo sHelper = MgrHelper.GetFriend(iFriendInx);
            MenuData.DelFriendId = sHelper.iId;

            m_sManager.CreatePopupException(gameObject, CallBackDelFriend, OnTouch, Language.Get("IsDeleteFriend", "Ui").Replace("\\n", "\n"));
        }
    }

    //----------------------------------------------------------------------------------------------------
    // Update
    //----------------------------------------------------------------------------------------------------
    void Update()
    {
        InputBack();
    }

    void InputBack()
    {
        if (Input.GetKeyDown(KeyCode.Escape) == true &&
            Singleton<GameManager>.Instance.IsMenuTutorialStage == false &&
            true == m_bTouch)
        {
            m_sManager.SetState(STATE.Main);
        }
    }

    public void CallBackDelFriend()
    {
        // Confirming the popup only sets the network state; the id to delete was stored in
        // MenuData.DelFriendId when the popup opened.
        NetData.SetNetState(NetState.FriendDel);
    }
        
    public void InitScroll()
    {
        // Returns the friend scroll view to its start position.
        transform.FindChild("Panel").GetComponent<UIScrollView>().ResetPosition();
    }
}
