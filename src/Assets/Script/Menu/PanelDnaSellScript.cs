/*
 * Runs the DNA selling screen. OnInit destroys the old slots and builds a five-column grid from
 * the GameManager's sorted DNA list, wiring each slot's click to OnPress and recording the slots
 * in MenuData.AllCreateObject. Tapping a slot toggles it in MenuData.ListDnaSell, with a cap of
 * eight, and SetDnaSell then refreshes the count, each slot's selection display and the gold
 * total. Selling copies that total into MenuData.GetGold and asks for confirmation. The selection
 * list lives in MenuData and is cleared when leaving by the monster tab, BtnMain or Escape.
 */
using UnityEngine;
using System.Collections.Generic;

public class PanelDnaSellScript : PanelBaseScript
{
    /// <summary>
    /// Gold total of the current selection. OnInit resets it to zero, SetDnaSell rebuilds it from
    /// the list, and BtnSell hands it to MenuData.GetGold.
    /// </summary>
    private int m_iSellGold;

    public override void OnInit()
    {
        gameObject.SetActive(true);
        m_sManager.BtFadeIn();

        // 홈버튼 없앰
        m_sManager.SetBtnHome(false);
        m_sManager.SetBtnHomeEvent("Press", this);


        GameObject oBtnM = transform.FindChild("BtnMonster").gameObject;
        GameObject oBtnD = transform.FindChild("BtnDna").gameObject;
        GameObject oBtnSell = transform.FindChild("BtnSell").gameObject;
        GameObject oBtnAllDeselect = transform.FindChild("BtnAllDeselect").gameObject;

        UILabel uMax = ConstData.GetChildTransform(transform, "txtMax").GetComponent<UILabel>();
        UILabel uContent = ConstData.GetChildTransform(transform, "UnderBack").transform.FindChild("txtContent").GetComponent<UILabel>();

        ConstData.SetBtn(gameObject, "BtnMonster", "Press", this);
        ConstData.SetBtn(gameObject, "BtnSell", "Press", this);
        ConstData.SetBtn(gameObject, "BtnAllDeselect", "Press", this);

        uContent.text = Language.Get("DnaSellContent", "Ui");
        oBtnM.GetComponent<UISprite>().spriteName = "BtnOffTab";
        oBtnD.GetComponent<UISprite>().spriteName = "BtnOnTab";
        oBtnM.transform.FindChild("Label").GetComponent<UILabel>().text = Language.Get("BtnTabMonsterLabel", "Ui_Btn");
        oBtnD.transform.FindChild("Label").GetComponent<UILabel>().text = Language.Get("BtnTabDnaLabel", "Ui_Btn");
        transform.FindChild("BtnSell").FindChild("Label").GetComponent<UILabel>().text = Language.Get("BtnSellLabel", "Ui_Btn");
        transform.FindChild("BtnAllDeselect").FindChild("Label").GetComponent<UILabel>().text = Language.Get("BtnClearAllLabel", "Ui_Btn");

        GameObject oControl = transform.FindChild("Control").gameObject;
        // Indexing by i works because Unity defers Destroy to the end of the frame, so childCount
        // does not shrink during this loop. The old slots linger beside the new ones until then.
        for (int i = 0; i < oControl.transform.childCount; i++)
        {
            Destroy(oControl.transform.GetChild(i).gameObject);
        }

        UILabel uSellGold = transform.FindChild("SellBack").transform.FindChild("txtSellGold").GetComponent<UILabel>();
        UILabel uCheck = transform.FindChild("SellBack").transform.FindChild("txtCheck").GetComponent<UILabel>();

        uSellGold.text = "0";
        uCheck.text = "0";
        // These start at zero here and are recomputed from ListDnaSell only when SetDnaSell runs.
        m_iSellGold = 0;

        List<DnaInfo> arrSortData = Singleton<GameManager>.Instance.GetDnaSort(Singleton<GameManager>.Instance.DnaSortState);

        int iCountColum = 5;
        float startX = -50f;
        float startY = 150.0f;

        MenuData.AllCreateObject.Clear();
        for (int i = 0; i < arrSortData.Count; i++)
        {
            // Slots fill row by row, five across. For example, index 7 gives column 2, row 1, so
            // its position is (-50 + 2*130, 150 - 1*170) = (210, -20).
            int iColum = (int)(i % iCountColum);
            int iRaw = (int)(i / iCountColum);

            DnaInfo dInfo = arrSortData[i];
            // 생성할곳의 오브젝트 + 포지션 + 스케일 세팅
            GameObject oDISPLAY = GameObject.Instantiate(m_sManager.DNAOBJECT);
            oDISPLAY.name = "Slot";
            oDISPLAY.transform.parent = oControl.transform;
            oDISPLAY.transform.localPosition = new Vector3(startX + (iColum * 130.0f), startY - (iRaw * 170.0f), 0);
            oDISPLAY.transform.localScale = Vector3.one;
            // SendMessage hands the DnaInfo to whichever component on the prefab implements
            // SetDnaInfo. OnPress later reads it back through DnaScript.GetDnaInfo.
            oDISPLAY.SendMessage("SetDnaInfo", dInfo);
            // 터치 이벤트 부착
            oDISPLAY.AddComponent<UIEventTrigger>();
            // The click delegate calls Press with the slot object itself, and OnPress recognises
            // it because its name contains "Slot".
            oDISPLAY.GetComponent<UIEventTrigger>().onClick = ConstData.CreateDelegate(this, "Press", oDISPLAY);
            // AllCreateObject was cleared before the loop, so it holds only this build's slots,
            // and SetDnaSell notifies each of them on every change.
            MenuData.AllCreateObject.Add(oDISPLAY);
        }

        transform.FindChild("ScrollBar").GetComponent<UIScrollBar>().value = 0.0f;
        // Shows the ALL group count over MaxDnaInventory. The red check below compares the sorted
        // list's count instead, and turns red only when that count exceeds the maximum.
        uMax.text = string.Format("{0} / {1}", Singleton<GameManager>.Instance.GetDnaGroup(DNAGROUP.ALL).Count, Singleton<GameManager>.Instance.MaxDnaInventory);
        uMax.color = Color.grey;

        if (Singleton<GameManager>.Instance.MaxDnaInventory < arrSortData.Count)
        {
            uMax.color = Color.red;
        }
        transform.FindChild("ScrollBar").GetComponent<UIScrollBar>().onChange = ConstData.CreateDelegate(this, "OnScrollChange", null);
    }
    public void OnScrollChange(GameObject oBtn)
    {
        if (m_bTouch == true)
        {
            Singleton<SoundManager>.Instance.PlayOnPressBtn(SFXINDEX.BUTTONSELECT);
        }
    }

    /// <summary>
    /// Recomputes everything from MenuData.ListDnaSell alone: the selected count, each slot's look
    /// via ViewDnaSelect, and the gold sum. For example, two DNA worth 100 and 250 show 350, and an
    /// empty list shows 0 for both.
    /// </summary>
    void SetDnaSell()
    {
        UILabel uSellGold = transform.FindChild("SellBack").transform.FindChild("txtSellGold").GetComponent<UILabel>();
        UILabel uCheck = transform.FindChild("SellBack").transform.FindChild("txtCheck").GetComponent<UILabel>();

        uSellGold.text = string.Empty;
        uCheck.text = MenuData.ListDnaSell.Count.ToString();

        for (int i = 0; i < MenuData.AllCreateObject.Count; i++)
        {
            GameObject oSub = MenuData.AllCreateObject[i];
            oSub.SendMessage("ViewDnaSelect", MenuData.ListDnaSell);
        }

        m_iSellGold = 0;
        for (int i = 0; i < MenuData.ListDnaSell.Count; i++)
        {
            DnaInfo dInfo = MenuData.ListDnaSell[i];
            m_iSellGold += Singleton<DataManager>.Instance.GetDnaGold(dInfo);
        }
        uSellGold.text = m_iSellGold.ToString();
    }
    /// <summary>
    /// Removes only the first entry with a matching Id and stops. With no match, the list is left
    /// unchanged.
    /// </summary>
    public void RemoveContainSelectDdna(DnaInfo dInfo, List<DnaInfo> arrContain)
    {
        for (int i = 0; i < arrContain.Count; i++)
        {
            DnaInfo tempInfo = arrContain[i];

            if (tempInfo.Id == dInfo.Id)
            {
                arrContain.RemoveAt(i);
                return;
            }
        }
    }

    public override void OnPress(GameObject oBtn)
    {
        Singleton<SoundManager>.Instance.PlayBtn(SFXINDEX.BUTTONSELECT);


        if (oBtn.name.Contains("Slot") == true)
        {
            DnaInfo dInfo = oBtn.GetComponent<DnaScript>().GetDnaInfo;
            // Membership is tested with Contains, while the removal below matches entries by Id.
            if (MenuData.ListDnaSell.Contains(dInfo) == true)
            {
                RemoveContainSelectDdna(dInfo, MenuData.ListDnaSell);
                SetDnaSell();
            }
            else
            {
                // At most eight DNA can be selected. A ninth tap shows the OverSelect message and
                // leaves the selection unchanged.
                if (MenuData.ListDnaSell.Count >= 8)
                {
                    string sMessage = Language.Get("OverSelect", "Ui").Replace("\\n", "\n");

                    m_sManager.CreatePopupMessage(gameObject, sMessage);
                    return;
                }
                else
                {
                    MenuData.ListDnaSell.Add(dInfo);

                    // Selecting also passes the Id to MenuData.ManagerNew.DelDna; deselecting does
                    // not.
                    MenuData.ManagerNew.DelDna(dInfo.Id);
                    SetDnaSell();
                }


            }
        }
        else if (oBtn.name == "BtnMonster")
        {
            MenuData.ListDnaSell.Clear();
            m_sManager.SetState(STATE.MonsterSell);
        }
        else if (oBtn.name == "BtnAllDeselect")
        {
            // With nothing selected there is nothing to clear, so a message is shown instead.
            if (0 < MenuData.ListDnaSell.Count)
            {
                MenuData.ListDnaSell.Clear();
                SetDnaSell();
            }
            else
            {
                m_sManager.CreatePopupMessage(gameObject, Language.Get("ClearDnaPopUp", "Ui").Replace("\\n", "\n"));
            }
        }
        else if (oBtn.name == "BtnSell")
        {
            if (0 < MenuData.ListDnaSell.Count)
            {
                // The total is stored before the confirmation popup opens, and CallBackDnaSell and
                // OnTouch are handed to that popup as its callbacks.
                MenuData.GetGold = m_iSellGold;

                m_sManager.CreatePopupException(gameObject,
                    CallBackDnaSell,OnTouch,
                    Language.Get("SellMessage", "Ui").Replace("\\n", "\n"));
            }
            else
            {
                // Selling with an empty selection only shows a message and sets no network state.
                m_sManager.CreatePopupMessage(gameObject, Language.Get("SellDnaPopUp", "Ui").Replace("\\n", "\n"));
            }

        }
        else if (oBtn.name == "BtnMain")
        {
            MenuData.ListDnaSell.Clear();
            m_sManager.SetState(STATE.DnaInventory);
        }
    }
    void Update()
    {
        InputBack();
    }
    void InputBack()
    {
        // Escape acts like BtnMain: it clears the selection and returns to the DNA inventory, but
        // only outside the menu tutorial and while m_bTouch is true.
        if (Input.GetKeyDown(KeyCode.Escape) && Singleton<GameManager>.Instance.IsMenuTutorialStage == false)
        {
            if (m_bTouch == true)
            {
                MenuData.ListDnaSell.Clear();
                m_sManager.SetState(STATE.DnaInventory);
            }
        }
    }
    /// <summary>
    /// Only sets the network state to DnaSell. The gold value was already placed in
    /// MenuData.GetGold by the sell button.
    /// </summary>
    void CallBackDnaSell()
    {
        NetData.SetNetState(NetState.DnaSell);
    }
}
