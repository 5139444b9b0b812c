/*
 * Builds the in-menu help panel: five category tabs and a vertical list of chapter slots for the
 * selected category, fetched from DataManager. The chosen category lives in m_eEtcHelpCategory.
 * Tab presses in OnPress set it and request the EtcHelp state again, and OnInit reads it to
 * highlight the tab and rebuild the list. Pressing a closed chapter slot collapses the list to
 * that slot and shows its guide text in the shared Guide label. Pressing it again clears the guide
 * and requests the state again. Update only watches the back key.
 */
using UnityEngine;
using System.Collections;

public class PanelEtcHelpScript : PanelBaseScript
{
    /// <summary>
    /// Currently selected help category. OnInit compares its integer value with the tab index 0–4
    /// (Dna, Monster, Shop, Battle, Etc in the order added below) and passes it to
    /// DataManager.GetEtcHelp.
    /// </summary>
    EtcHelpCategory m_eEtcHelpCategory;
    GameObject ETCHELPSLOT;

	void Awake()
    {
        // Prefab template loaded once; OnInit instantiates one copy per chapter.
        ETCHELPSLOT = (GameObject)Resources.Load("MainUi/EtcHelpSlot");
    }

    public override void OnInit()
    {
        gameObject.SetActive(true);

        m_sManager.SideFadeIn();
        m_sManager.SetEtcCategoryOn(MenuData.State);
        m_sManager.SetBtnEvent("Press", this);

        GameObject oControl = transform.FindChild("Control").gameObject;
        GameObject oGuide = oControl.transform.FindChild("Guide").gameObject;

        GameObject oBtnDna = transform.FindChild("BtnDna").gameObject;
        GameObject oBtnMonster = transform.FindChild("BtnMonster").gameObject;
        GameObject oBtnShop = transform.FindChild("BtnShop").gameObject;
        GameObject oBtnBattle = transform.FindChild("BtnBattle").gameObject;
        GameObject oBtnEtc = transform.FindChild("BtnEtc").gameObject;

        oBtnDna.transform.FindChild("Label").GetComponent<UILabel>().text = Language.Get("BtnTabDnaLabel", "Ui_Btn");
        oBtnMonster.transform.FindChild("Label").GetComponent<UILabel>().text = Language.Get("BtnTabMonsterLabel", "Ui_Btn");
        oBtnShop.transform.FindChild("Label").GetComponent<UILabel>().text = Language.Get("BtnShopLabel", "Ui_Btn");
        oBtnBattle.transform.FindChild("Label").GetComponent<UILabel>().text = Language.Get("BtnBattleLabel", "Ui_Btn");
        oBtnEtc.transform.FindChild("Label").GetComponent<UILabel>().text = Language.Get("CategoryEtc", "Help");

        UILabel uTitleContent = ConstData.GetChildTransform(transform, "txtContent").GetComponent<UILabel>();
        uTitleContent.text = Language.Get("EtcHelpContent", "Ui");

        // The order of this list is the tab index compared against m_eEtcHelpCategory below, so
        // reordering the Add calls changes which tab lights up for a category.
        ArrayList arrBtn = new ArrayList();
        arrBtn.Add(oBtnDna);
        arrBtn.Add(oBtnMonster);
        arrBtn.Add(oBtnShop);
        arrBtn.Add(oBtnBattle);
        arrBtn.Add(oBtnEtc);

        for (int iCnt = 0; iCnt < arrBtn.Count; iCnt++)
        {
            GameObject oTab = (GameObject)arrBtn[iCnt];
            ConstData.SetBtn(gameObject, oTab.name, "Press", this);
            // Every tab is reset to the off sprite first, so only the tab matching the current
            // category ends up on, whatever an earlier visit highlighted.
            oTab.GetComponent<UISprite>().spriteName = "BtnOffTab";

            if((int)m_eEtcHelpCategory == iCnt)
            {
                oTab.GetComponent<UISprite>().spriteName = "BtnOnTab";
            }
        }

        // Removes slots left from an earlier OnInit or an opened chapter, keeping the Guide label
        // that the chapter view reuses. Unity's Destroy takes effect at the end of the frame, so
        // childCount and the child indexes stay stable during this loop.
        for (int iCnt = 0; iCnt < oControl.transform.childCount; iCnt++)
        {
            if ("Guide" != oControl.transform.GetChild(iCnt).gameObject.name)
            {
                Destroy(oControl.transform.GetChild(iCnt).gameObject);
            }
        }

        // The guide starts empty and untouchable; it only gets text and a collider once a chapter
        // is opened in OnPress.
        oGuide.GetComponent<UILabel>().text = string.Empty;
        ConstData.SetEnableBoxCollider(oGuide, false);

        ArrayList arrChapterList = Singleton<DataManager>.Instance.GetEtcHelp(m_eEtcHelpCategory);

        for (int iCnt = 0; iCnt < arrChapterList.Count; iCnt++)
        {
            EtcHelpData uEtcData = (EtcHelpData)arrChapterList[iCnt];

            GameObject oSlot = Instantiate(ETCHELPSLOT);
            oSlot.transform.parent = oControl.transform;
            // Slots stack downward 85 units apart: index 0 at y 0, index 2 at y -170.
            oSlot.transform.localPosition = new Vector3(0, iCnt * -85, 0);
            oSlot.transform.localScale = Vector3.one;
            oSlot.SendMessage("SetEtcHelp", uEtcData);
            // Clicks call Press with the slot itself; OnPress recognises it because an
            // instantiated copy keeps "EtcHelpSlot" in its name.
            oSlot.GetComponent<UIEventTrigger>().onClick = ConstData.CreateDelegate(this, "Press", oSlot);

            GameObject oExit = oSlot.transform.FindChild("Exit").gameObject;
            // The Exit marker stays hidden until the slot is opened.
            oExit.SetActive(false);
        }

        transform.FindChild("Control").GetComponent<UIScrollView>().ResetPosition();
        transform.FindChild("ScrollBar").GetComponent<UIScrollBar>().onChange = ConstData.CreateDelegate(this, "OnScrollChange", null);
    }

    public void OnScrollChange(GameObject oBtn)
    {
        // The scroll sound plays only while the panel accepts touches.
        if(true == m_bTouch)
            Singleton<SoundManager>.Instance.PlayOnPressBtn(SFXINDEX.BUTTONSELECT);
    }

    public override void OnPress(GameObject oBtn)
    {
        if ("BtnMain" == oBtn.name)
        {
            m_sManager.SetState(STATE.Main);
        }
        else if ("BtnRt1" == oBtn.name)
        {
            m_sManager.SendPlainTextMail();
        }
        else if ("BtnRt2" == oBtn.name)
        {
            m_sManager.SetState(STATE.Config);
        }
        else if (oBtn.name.Contains("EtcHelpSlot"))
        {
            EtcHelpScripts uSlotScript = oBtn.GetComponent<EtcHelpScripts>();

            GameObject oControl = transform.FindChild("Control").gameObject;
            GameObject oGuide = oControl.transform.FindChild("Guide").gameObject;

            // The scroll bar returns to the top before the list is rearranged.
            transform.FindChild("ScrollBar").GetComponent<UIScrollBar>().value = 0;

            // Closed slot: the pressed slot moves to y 0 and shows its Exit marker. The Guide is
            // placed at x -370, y 0 - 50 = -50 just below it, and gets the slot's guide text and a
            // collider sized to that text. Every other child except the Guide is destroyed.
            if (uSlotScript.IsOpen == false)
            {
                for (int iCnt = 0; iCnt < oControl.transform.childCount; iCnt++)
                {
                    if (oBtn == oControl.transform.GetChild(iCnt).gameObject)
                    {
                        oBtn.transform.localPosition = new Vector3(0, 0, 0);
                        oBtn.transform.FindChild("Exit").gameObject.SetActive(true);

                        oGuide.transform.localPosition = new Vector3(-370, oBtn.transform.localPosition.y - 50, 0);

                        ConstData.SetEnableBoxCollider(oGuide, true);
                        oGuide.GetComponent<UILabel>().text = uSlotScript.GetGuide();
                        oGuide.GetComponent<UILabel>().ResizeCollider();
                    }
                    else if (oGuide != oControl.transform.GetChild(iCnt).gameObject)
                    {
                        Destroy(oControl.transform.GetChild(iCnt).gameObject);
                    }
                }
            }
            else
            {
                // Open slot: the guide is cleared and disabled, then the EtcHelp state is
                // requested again for the current category.
                oGuide.GetComponent<UILabel>().text = string.Empty;
                ConstData.SetEnableBoxCollider(oGuide, false);
                m_sManager.SetState(STATE.EtcHelp);
            }

            // Runs in both branches, after the layout has been changed.
            uSlotScript.PageOpen();
        }

        else if ("BtnDna" == oBtn.name)
        {
            // Category tabs only store the new category and request EtcHelp again; the chapter
            // list is built from m_eEtcHelpCategory in OnInit.
            m_eEtcHelpCategory = EtcHelpCategory.CategoryDna;
            m_sManager.SetState(STATE.EtcHelp);
        }
        else if ("BtnMonster" == oBtn.name)
        {
            m_eEtcHelpCategory = EtcHelpCategory.CategoryMonster;
            m_sManager.SetState(STATE.EtcHelp);
        }
        else if ("BtnShop" == oBtn.name)
        {
            m_eEtcHelpCategory = EtcHelpCategory.CategoryShop;
            m_sManager.SetState(STATE.EtcHelp);
        }
        else if ("BtnBattle" == oBtn.name)
        {
            m_eEtcHelpCategory = EtcHelpCategory.CategoryBattle;
            m_sManager.SetState(STATE.EtcHelp);
        }
        else if ("BtnEtc" == oBtn.name)
        {
            m_eEtcHelpCategory = EtcHelpCategory.CategoryEtc;
            m_sManager.SetState(STATE.EtcHelp);
        }
    }

    //----------------------------------------------------------------------------------------------------
    // Update
    //----------------------------------------------------------------------------------------------------
	void Update ()
    {
        InputBack();
	}

    void InputBack()
    {
        // Back key returns to Main, but not during the menu tutorial or while touches are blocked.
        if(Input.GetKeyDown(KeyCode.Escape) == true && 
            Singleton<GameManager>.Instance.IsMenuTutorialStage == false &&
            true == m_bTouch)
        {
            m_sManager.SetState(STATE.Main);
        }
    }
}
