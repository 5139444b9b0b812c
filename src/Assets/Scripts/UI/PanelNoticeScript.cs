/*
 * Runs the notice list panel. OnInit labels and wires the four category tabs, clears the "Control"
 * container and starts a coroutine that spawns one slot per notice from DataManager. The list is
 * filtered by MenuData.NoticeCategory and grows by one slot per frame. A tab press stores a new
 * category and requests STATE.Notice again through the manager. A slot press copies that slot's
 * data into MenuData.SelectNotice, hides the panel and opens the notice popup.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PanelNoticeScript : PanelBaseScript
{
    /// <summary>
    /// Prefab loaded once in Awake and cloned for every visible notice in CreateNotice.
    /// </summary>
    GameObject NOTICESLOT;

    void Awake()
    {
        NOTICESLOT = Resources.Load("MainUi/Notice") as GameObject;
    }

    public override void OnInit()
    {
        gameObject.SetActive(true);
        m_sManager.BtFadeIn();
        m_sManager.SetBtnHome(true);
        m_sManager.SetBtnHomeEvent("Press", this);

        UILabel lContent = ConstData.GetChildTransform(transform, "txtContent").GetComponent<UILabel>();
        lContent.text = Language.Get("NoticeContent", "Ui");
        ConstData.SetBtn(gameObject, "BtnTotal", "Press", this);
        ConstData.SetBtn(gameObject, "BtnNotice", "Press", this);
        ConstData.SetBtn(gameObject, "BtnEvent", "Press", this);
        ConstData.SetBtn(gameObject, "BtnUpdate", "Press", this);

        GameObject oControl = transform.FindChild("Control").gameObject;
        // Destroy only takes effect at the end of the frame, so childCount and the child indices
        // stay fixed while this loop runs.
        for (int i = 0; i < oControl.transform.childCount; i++)
            Destroy(oControl.transform.GetChild(i).gameObject);

        StartCoroutine(CreateNotice(oControl));
        transform.FindChild("ScrollBar").GetComponent<UIScrollBar>().value = 0;
        SetNoticeBtn();

        transform.FindChild("ScrollBar").GetComponent<UIScrollBar>().onChange = ConstData.CreateDelegate(this, "OnScrollChange", null);
    }

    IEnumerator CreateNotice(GameObject oControl)
    {
        List<NoticeData> ListNotice = DataManager.Instance.ListCurNotice();

        int iCnt = 0;
        int iRef = 0;
        // Because each pass yields a frame, the loop rechecks the state and stops spawning once
        // the menu has left STATE.Notice.
        while (MenuData.IsState(STATE.Notice) && iRef < ListNotice.Count)
        {
            NoticeData nData = ListNotice[iRef];
            // iRef moves on before the filter test so that continue still advances. iCnt counts
            // only shown slots, so their names and positions stay consecutive: with filter Event
            // and a list of Notice, Event, Event, the two events become Slot0 at y 0 and Slot1 at
            // y -85.
            iRef++;
            // With the Total category the test is false for every entry, so all notices are
            // listed.
            if (MenuData.NoticeCategory != NoticeType.Total && nData.eCategory != MenuData.NoticeCategory)
            {
                continue;
            }

            GameObject oNotice = Instantiate(NOTICESLOT) as GameObject;
            oNotice.transform.parent = oControl.transform;
            oNotice.transform.localScale = Vector3.one;
            oNotice.transform.localPosition = new Vector3(0, -85 * iCnt, 0);
            oNotice.SendMessage("SetNoticeData", nData);
            // Clicks return to Press with the slot itself, and its "Slot" name is what OnPress
            // matches.
            oNotice.GetComponent<UIEventTrigger>().onClick = ConstData.CreateDelegate(this, "Press", oNotice);
            oNotice.name = "Slot" + iCnt.ToString();
            iCnt++;

            yield return null;
        }
    }

    public void OnScrollChange(GameObject oBtn)
    {
        // The sound plays only while the base class's m_bTouch is set.
        if (m_bTouch)
        {
            SoundManager.Instance.PlayOnPressBtn(SFXINDEX.BUTTONSELECT);
        }
    }

    void SetNoticeBtn()
    {
        // These three arrays are parallel by index. Every tab is first reset to the off sprite,
        // and only the tab whose type equals the current category gets the on sprite.
        string[] strBtnName = new string[] { "BtnTotal", "BtnNotice", "BtnEvent", "BtnUpdate" };
        string[] strLabel = new string[] { "BtnTabAllLabel", "BtnTabNewsLabel", "BtnTabEventLabel", "BtnTabUpdateLabel" };
        NoticeType[] eType = new NoticeType[] { NoticeType.Total, NoticeType.Notice, NoticeType.Event, NoticeType.Update };
        for (int i = 0; i < strBtnName.Length; i++)
        {
            Transform tBtn = ConstData.GetChildTransform(transform, strBtnName[i]);
            tBtn.FindChild("Label").GetComponent<UILabel>().text = Language.Get(strLabel[i], "Ui_Btn");
            tBtn.GetComponent<UISprite>().spriteName = "BtnOffTab";
            if (MenuData.NoticeCategory == eType[i])
            {
                tBtn.GetComponent<UISprite>().spriteName = "BtnOnTab";
            }
        }
    }

    public override void OnPress(GameObject oBtn)
    {
        SoundManager.Instance.PlayBtn(SFXINDEX.BUTTONSELECT);
        if (oBtn.name == "BtnMain")
        {
            m_sManager.SetState(STATE.Main);
        }
        else if (oBtn.name == "BtnTotal")
        {
            MenuData.NoticeCategory = NoticeType.Total;
            m_sManager.SetState(STATE.Notice);
        }
        else if (oBtn.name == "BtnNotice")
        {
            MenuData.NoticeCategory = NoticeType.Notice;
            m_sManager.SetState(STATE.Notice);
        }
        else if (oBtn.name == "BtnEvent")
        {
            MenuData.NoticeCategory = NoticeType.Event;
            m_sManager.SetState(STATE.Notice);
        }
        else if (oBtn.name == "BtnUpdate")
        {
            MenuData.NoticeCategory = NoticeType.Update;
            m_sManager.SetState(STATE.Notice);
        }
        else if (oBtn.name.Contains("Slot"))
        {
            MenuData.SelectNotice = oBtn.GetComponent<NoticeSlotScript>().GetNoticeData();
            gameObject.SetActive(false);
            m_sManager.SideFadeOut();
            m_sManager.SetPopupState(PopupState.Notice);
        }
    }

    void Update()
    {
        InputBack();
    }

    void InputBack()
    {
        // Escape goes back to Main only outside the menu tutorial stage and only while m_bTouch is
        // set.
        if (Input.GetKeyDown(KeyCode.Escape) && !GameManager.Instance.IsMenuTutorialStage)
        {
            if (m_bTouch)
                m_sManager.SetState(STATE.Main);
        }
    }
}
