/*
 * Shows a grid of owned DNA of one star tier so the player can fill or replace an entry in
 * MenuData.ListResearchDna, then returns the manager to STATE.DnaMix. OnInit picks the tier from
 * how many DNA are already listed, capped by DnaGroupState, and lays out DnaScript slots,
 * sometimes preceded by a minus button that removes the last listed DNA. Clicks go through
 * OnPress, and a long press opens the DNA info popup. TutorialFindDnaCT and FindCTDna locate a
 * slot for tutorial code.
 */
using UnityEngine;
using System.Collections.Generic;

public class PopupDnaMixSelectScript : PopupBaseScript {

    private float m_fLastHeight;
    private GameObject m_oControl;
    /// <summary>
    /// Tier chosen in OnInit; it picks the sort group, the title and the slots TutorialFindDnaCT
    /// can match.
    /// </summary>
    private STAR m_eStar;

    public override void OnInit()
    {
        //메뉴에 상태바 바꿔주고
        m_sManager.BtFadeIn();
        m_sManager.SetBtnHomeEvent("Press", this);
        m_oControl = transform.FindChild("Control").gameObject;

        // 정리 먼저
        for (int i = 0; i < m_oControl.transform.childCount; ++i)
        {
            Destroy(m_oControl.transform.GetChild(i).gameObject);
        }

        // 보내는 별의 갯수가 현재 상태를 넘지 않는 지 확인 해 주는 Count 넘으면 별을 보내는 값이 최대로 되지 않도록
        int nState = (int)m_sManager.MenuData.DnaGroupState;
        int nCount = MenuData.ListResearchDna.Count;

        // The tier equals the listed count unless the count exceeds DnaGroupState, then it is
        // capped at that state. nCheckMinus becomes 2 only when the count is exactly one above a
        // nonzero state: state 2 with count 3 gives tier 2 plus a minus button, while state 0 with
        // count 1 gives tier 0 without one.
        m_eStar = (STAR)nCount;
        int nCheckMinus = 0;

        if (nCount > nState)
        {
            nCheckMinus = 1;
            
            m_eStar = (STAR)nState;
            if (nCount - 1 == nState)
            {
                nCheckMinus = 2;
            }

            if (nState == 0)
            {
                nCheckMinus = 1;
            }
        }

        List<DnaInfo> listDna = Singleton<GameManager>.Instance.GetDnaSortGroup(Singleton<GameManager>.Instance.DnaSortState, (DNAGROUP)m_eStar);

        float fWidthStart = -250f;
        float fHeightStart = 150f;
        int nAllCnt = 0;
        int nSlotCnt = 0;

        for (int i = 0; i < listDna.Count; ++i)
        {
            // Cells fill a 5-column grid: x = -250 + column*130, y = 150 - row*170, so cell 5 sits
            // at (-250, -20).
            int nX = nAllCnt % 5;
            int nY = nAllCnt / 5;
            DnaInfo sDna = listDna[i];

            // 마이너스일 경우 슬롯 하나 추가
            if (nCheckMinus == 2 && nAllCnt == 0)
            {
                // The minus button takes cell 0, pushing DNA slots to start at cell 1; it is
                // created inside the loop, so an empty tier gets none.
                GameObject oSlotMinus = (GameObject.Instantiate(Singleton<DataManager>.Instance.MONSTERINFOSLOT) as GameObject);
                oSlotMinus.name = "BtnMinus";
                oSlotMinus.transform.parent = m_oControl.transform;
                oSlotMinus.transform.localPosition = new Vector3(fWidthStart + nX * 130f, fHeightStart - nY * 170f, 0f);
                oSlotMinus.transform.localScale = Vector3.one;
                oSlotMinus.SendMessage("SetMinusBtn");
                oSlotMinus.GetComponent<UIEventTrigger>().onClick = ConstData.CreateDelegate(this, "Press", oSlotMinus);
                nAllCnt += 1;
                nX = nAllCnt % 5;
                nY = nAllCnt / 5;
            }

            nAllCnt += 1;
            GameObject oSlot = (GameObject.Instantiate(m_sManager.DNAOBJECT) as GameObject);
            // Names count DNA slots only (Slot0, Slot1, ...), ignoring the minus cell, which
            // TutorialFindDnaCT relies on.
            oSlot.name = "Slot"+nSlotCnt;
            oSlot.transform.parent = m_oControl.transform;
            oSlot.transform.localPosition = new Vector3(fWidthStart + nX * 130f, fHeightStart - nY * 170f, 0f);
            oSlot.transform.localScale = Vector3.one;
            oSlot.SendMessage("SetDnaInfo", sDna);
            oSlot.AddComponent<UIEventTrigger>();
            oSlot.SendMessage("ViewDnaSelect", m_sManager.MenuData.ListDnaSell);
            oSlot.GetComponent<UIEventTrigger>().onClick = ConstData.CreateDelegate(this, "Press", oSlot);
            oSlot.GetComponent<LongTouch>().CallBackParam = LongPressDnaMixSelect;
            nSlotCnt += 1;
            m_fLastHeight = oSlot.transform.localPosition.y;
        }

        UILabel sContent = ConstData.GetChildTransform(transform, "txtContent").GetComponent<UILabel>();

        // Only STAR_1 to STAR_4 set a title; any other tier leaves the label's text as it was.
        switch (m_eStar)
        {
            case STAR.STAR_1:
                sContent.text = string.Format(Language.Get("MonsterDnaMixSelectTitle", "Ui"), 1);
                break;
            case STAR.STAR_2:
                sContent.text = string.Format(Language.Get("MonsterDnaMixSelectTitle", "Ui"), 2);
                break;
            case STAR.STAR_3:
                sContent.text = string.Format(Language.Get("MonsterDnaMixSelectTitle", "Ui"), 3);
                break;
            case STAR.STAR_4:
                sContent.text = string.Format(Language.Get("MonsterDnaMixSelectTitle", "Ui"), 4);
                break;
        }

        transform.FindChild("ScrollBar").GetComponent<UIScrollBar>().value = 0f;

        // nAllCnt includes the minus cell, but that cell only appears alongside DNA, so zero means
        // the tier is empty; literal backslash-n sequences in the text become line breaks.
        if (nAllCnt == 0)
        {
            transform.FindChild("txtNoneDna").GetComponent<UILabel>().text = Language.Get("NoneDNA", "Ui").Replace("\\n", "\n");
        }
        else
        {
            transform.FindChild("txtNoneDna").GetComponent<UILabel>().text = string.Empty;
        }
    }

    void AddDnaSelectResearch(GameObject oBtn)
    {
        DnaInfo sDnaInfo = oBtn.GetComponent<DnaScript>().GetDnaInfo;

        if (MenuData.ListResearchDna.Count > 4)
        {
            D.log("Error Max Dna");
            return;
        }

        if (MenuData.ListResearchDna.Contains(sDnaInfo))
        {
            //이미 목록에 있으니 여기선 아무일도 일어나지 않는다.
            D.log("Select Dna");
            return;
        }

        int nStar = (int)sDnaInfo.eStar;
        
        // The DNA's star value is the list index: at or past the end it appends, otherwise it
        // replaces that entry. With two listed, star 1 replaces entry 1, while star 3 is appended
        // at index 2.
        if (nStar >= MenuData.ListResearchDna.Count)
        {
            MenuData.ListResearchDna.Add(sDnaInfo);
        }
        else
        {
            MenuData.ListResearchDna[nStar] = sDnaInfo;
        }

        MenuData.ManagerNew.DelDna(sDnaInfo.Id);
    }

    public override void OnPress(GameObject oBtn)
    {
        Singleton<SoundManager>.Instance.PlayBtn(SFXINDEX.BUTTONSELECT);
        if ("BtnMain" == oBtn.name)
        {
            //연구실 닫기.
            Exit();
            m_sManager.SetState(STATE.DnaMix);
        }
        else if ("BtnMinus" == oBtn.name)
        {
            Exit();
            // Removes the last listed DNA, shortening the list that OnInit derives the tier from.
            int nCount = MenuData.ListResearchDna.Count - 1;
            MenuData.ListResearchDna.RemoveAt(nCount);
            m_sManager.SetState(STATE.DnaMix);
        }
        else if (oBtn.name.Contains("Slot"))
        {
            Exit();
            AddDnaSelectResearch(oBtn);
            m_sManager.SetState(STATE.DnaMix);
        }
    }

    void Update()
    {
        InputBack();
    }

    void InputBack()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && !Singleton<GameManager>.Instance.IsMenuTutorialStage && m_bTouch)
        {
            m_sManager.SetState(STATE.DnaMix);
            Exit();
        }
    }

    public override void OnExit()
    {
        Destroy(this.gameObject);
    }

    void LongPressDnaMixSelect(GameObject oBtn)
    {
        Exit();
        // Scaled to zero to hide the list while the info popup shows MenuData.SelectDna; that
        // popup later restores MenuData.State.
        transform.localScale = Vector3.zero;
        DnaInfo sDnaInfo = oBtn.GetComponent<DnaScript>().GetDnaInfo;
        MenuData.SelectDna = sDnaInfo;
        m_sManager.SetPopupState(PopupState.DnaInfo);
    }

    public void FindCTDna()
    {
        GameObject oControl = transform.FindChild("Control").gameObject;
        for (int i = 0; i < oControl.transform.childCount; ++i)
        {
            GameObject oSlot = oControl.transform.GetChild(i).gameObject;
            DnaInfo sDnaInfo = oSlot.GetComponent<DnaScript>().GetDnaInfo;
            // Stores the first slot in child order with eDna B and element T in m_tBtn; with no
            // match m_tBtn keeps its value.
            if (sDnaInfo.eDna == DNA.B && sDnaInfo.eElement == ELEMENT.T)
            {
                m_tBtn = oSlot.transform;
                break;
            }
        }
    }

    public void SetScroll(float fPos)
    {
        transform.FindChild("ScrollBar").GetComponent<UIScrollBar>().value = fPos;
    }

    public Transform TutorialFindDnaCT()
    {
        // Uses the full sorted list, not the tier group from OnInit, and skips entries whose eStar
        // differs from m_eStar.
        List< DnaInfo> listDna = Singleton<GameManager>.Instance.GetDnaSort(Singleton<GameManager>.Instance.DnaSortState);

        bool bFind = false;
        int nFind = -1;
        int nOffSet = 0;

        for (int i = 0; i < listDna.Count; ++i)
        {
            DnaInfo sDnaInfo = listDna[i];

            if (m_eStar != sDnaInfo.eStar)
            {
                continue;
            }

            // Since entries are first filtered to m_eStar, a match happens only when m_eStar is 0,
            // on the first kept entry, so nFind is 0 and the name is Slot0; any other tier returns
            // null.
            if ((int)sDnaInfo.eStar == 0)
            {
                bFind = true;
                nFind = nOffSet;
                break;
            }
            else
            {
                ++nOffSet;
            }
        }

        if (bFind)
        {
            string strName = "Slot" + nFind.ToString();
            D.log(strName);
            Transform tSlot = m_oControl.transform.FindChild(strName);
            
            // Scrolls only when the grid reaches below -300; with y = 150 - row*170 that needs a
            // fourth row at -360. The bar value is the slot's y divided by the last slot's y.
            if (-300f > m_fLastHeight)
            {
                Vector3 vDnaPos = tSlot.localPosition;
                float fPos = vDnaPos.y / m_fLastHeight;
                UIScrollBar sScroll = transform.FindChild("ScrollBar").GetComponent<UIScrollBar>();
                sScroll.value = fPos;
            }

            return tSlot;
        }
        return null;
    }
}
