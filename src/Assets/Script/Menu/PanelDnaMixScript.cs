/*
 * Builds the DNA mix (research) panel from MenuData.ListResearchDna and routes its button presses.
 * OnInit redraws everything in a fixed order: the lab button, the four Spine slots with their
 * animation and type bar, the info texts, the free-DNA ad button and the skill icons. Every slot,
 * long touch and button funnels into OnPress or LongPressDnaMix, which set shared MenuData fields
 * before asking the manager for a popup or state. A coroutine polls the free-DNA charge data each
 * frame until the ad reward becomes playable again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PanelDnaMixScript : PanelBaseScript
{
    /********************
     * FreeCoin
     ********************/
    private FreeChargeData m_fData;
    enum FreeDnaState { Play, Wait };
    /// <summary>
    /// Play lets BtnFreeDna request an ad; Wait keeps ViewFreeDnaTime looping and makes presses on
    /// the button do nothing.
    /// </summary>
    private FreeDnaState m_eFreeDna;

    public override void OnInit()
    {
        gameObject.SetActive(true);
        // Restores the scale that LongPressDnaMix sets to zero when it hides the panel.
        transform.localScale = Vector3.one;
        m_sManager.BtFadeIn();

        m_sManager.SetBtnHome(false);
        m_sManager.SetBtnHomeEvent("Press", this);

        ConstData.SetBtn(gameObject, "BtnLab", "Press", this);

        // 연구 버튼
        SetBtnLab();
        // 스킬 그리기
        SetDnaMix();
        // 텍스트 효과설명.
        SetInfoTxt();
        //  광고 프리다이아
        SetBtnFreeDna();
        // 스킬 아이콘
        SetSkill();
    }
    /// <summary>
    /// Resets all four slots, then fills slot i with the i-th researched DNA, so slot order matches
    /// list order.
    /// </summary>
    void SetDnaMix()
    {

        GameObject oSpine = transform.FindChild("DnaMiX").gameObject;
        SkeletonAnimation aSpine = oSpine.GetComponent<SkeletonAnimation>();



        // Marker for the next empty slot; hidden here and shown only if a slot index equals the
        // list count.
        GameObject oMixDelEffect = oSpine.transform.FindChild("slotEffect").gameObject;
        oMixDelEffect.SetActive(false);

        // 오른쪽에서 부터 슬롯 DnaMix
        for (int i = 0; i < 4; i++)
        {
            GameObject oSubDna = oSpine.transform.FindChild("slot" + i.ToString()).gameObject;
            UIEventTrigger uEvent = oSubDna.GetComponent<UIEventTrigger>();
            uEvent.onClick = ConstData.CreateDelegate(this, "Press", oSubDna);

            // Each slot is reset to its empty look before any DNA info is applied in the second
            // loop.
            oSubDna.SendMessage("SetDnaInit");

            GameObject oStar = oSubDna.transform.FindChild("ControlStar").gameObject;
            // Destroy is deferred to the end of the frame, so childCount stays stable while this
            // loop runs.
            for (int j = 0; j < oStar.transform.childCount; j++)
            {
                Destroy(oStar.transform.GetChild(j).gameObject);
            }

            UISprite uBtn = oSubDna.GetComponent<UISprite>();
            // Only the first free slot gets the insert sprite, e.g. with 2 researched DNA slot2
            // shows InsertDna and the marker moves onto it; with 4 none does and the marker stays
            // hidden.
            if (MenuData.ListResearchDna.Count == i)
            {
                uBtn.spriteName = "InsertDna";
                oMixDelEffect.SetActive(true);
                oMixDelEffect.transform.localPosition = oSubDna.transform.localPosition;
            }
            else
            {
                uBtn.spriteName = "NotDna";
            }
            oSubDna.SendMessage("SetNoDna");

        }

        // 연구 보유한 DnaLit을 그려준다
        DnaInfo dMain = null;
        System.Collections.ArrayList alSkill = new System.Collections.ArrayList();
        for (int i = 0; i < MenuData.ListResearchDna.Count; i++)
        {
            GameObject oSubDna = oSpine.transform.FindChild("slot" + i.ToString()).gameObject;
            DnaInfo dInfo = MenuData.ListResearchDna[i];
            oSubDna.SendMessage("SetDnaInfo", dInfo);
            // Only filled slots get the long-press handler, so long touches open the info popup
            // only for slots holding DNA.
            oSubDna.GetComponent<LongTouch>().CallBackParam = LongPressDnaMix;
            if (dInfo.Skill != null)
            {
                alSkill.Add(dInfo.Skill);
            }
            if (i == 0)
            {
                dMain = dInfo;
            }
            // Clears the new-item mark for each DNA now shown in the mix.
            MenuData.ManagerNew.DelDna(dInfo.Id);
        }

        // Resetting to "A" and the setup pose first makes each redraw start clean; with an empty
        // list the panel stays on "A".
        aSpine.state.SetAnimation(0, "A", false);
        aSpine.skeleton.SetToSetupPose();
        // 보유한 DnaLit에 따른 애니메이션 처리.
        if (MenuData.ListResearchDna.Count == 1)
        {
            // Each count plays a one-shot intro (x1) and then queues its looping clip (x2); the
            // link sound plays only for 2 to 4 DNA.
            aSpine.state.SetAnimation(0, "B1", false);
            aSpine.state.AddAnimation(0, "B2", true, 0f);
        }
        else if (MenuData.ListResearchDna.Count == 2)
        {
            aSpine.state.SetAnimation(0, "C1", false);
            aSpine.state.AddAnimation(0, "C2", true, 0f);

            Singleton<SoundManager>.Instance.Play(SFXINDEX.Mix_link, false);
        }
        else if (MenuData.ListResearchDna.Count == 3)
        {
            aSpine.state.SetAnimation(0, "D1", false);
            aSpine.state.AddAnimation(0, "D2", true, 0f);

            Singleton<SoundManager>.Instance.Play(SFXINDEX.Mix_link, false);
        }
        else if (MenuData.ListResearchDna.Count == 4)
        {
            aSpine.state.SetAnimation(0, "E1", false);
            aSpine.state.AddAnimation(0, "E2", true, 0f);

            Singleton<SoundManager>.Instance.Play(SFXINDEX.Mix_link, false);
        }

        // 연구바에
        GameObject oSub = transform.FindChild("Type").transform.FindChild("Control").gameObject;
        // The type bar shows the element and tribe of the first DNA only, and is hidden when the
        // list is empty.
        if (dMain != null)
        {
            oSub.SetActive(true);

            string sType = Language.Get(dMain.GetResourceElement(), "Ui");
            oSub.transform.FindChild("txtType").GetComponent<UILabel>().text = string.Format("{0}/{1}", sType, dMain.GetTribe());
            oSub.transform.FindChild("Icon").GetComponent<UISprite>().spriteName = dMain.GetElementIcon();
        }
        else
        {
            oSub.SetActive(false);
        }

    }
    void SetBtnLab()
    {
        int iCnt = MenuData.ListResearchDna.Count;
        UISprite uBtn = transform.FindChild("BtnLab").GetComponent<UISprite>();

        transform.FindChild("BtnLab").FindChild("Label").GetComponent<UILabel>().text = Language.Get("BtnResearchStartLabel", "Ui_Btn");
        // The button looks disabled with no DNA, but OnPress still handles it by showing a message
        // instead of the popup.
        if (iCnt <= 0)
        {
            uBtn.spriteName = "BtnOffTab";
        }
        else
        {
            uBtn.spriteName = "BtnOnTab";
        }
    }
    /// <summary>
    /// Fills up to three skill icons in order, skipping DNA without a skill so shown icons stay
    /// packed from Skill0.
    /// </summary>
    void SetSkill()
    {
        int iCount = 3;
        int RealCnt = 0;
        GameObject oThis = transform.FindChild("Skill").gameObject;
        for (int i = 0; i < iCount; i++)
        {
            GameObject b = oThis.transform.FindChild("Skill" + i.ToString()).gameObject;
            b.SetActive(false);
        }
        for (int i = 0; i < MenuData.ListResearchDna.Count; i++)
        {
            DnaInfo dInfo = MenuData.ListResearchDna[i];
            if (dInfo.Skill != null)
            {
                GameObject oSub = oThis.transform.FindChild("Skill" + RealCnt.ToString()).gameObject;
                oSub.SetActive(true);
                UI2DSprite uThis = oSub.transform.FindChild("Sprite").GetComponent<UI2DSprite>();
                uThis.transform.localScale = Vector3.one * 0.4f;
                // Gacha DNA show their own skill art; all others share the generic "DnaSkill"
                // sprite.
                if (dInfo.bGacha == true)
                {
                    uThis.sprite2D = Singleton<DataManager>.Instance.GetNormalSkill(dInfo.Skill.Skill.ToString());
                }
                else
                {
                    uThis.sprite2D = Singleton<DataManager>.Instance.GetNormalSkill("DnaSkill");
                }

                RealCnt++;
            }
        }
    }
    void SetInfoTxt()
    {
        UILabel uContent = ConstData.GetChildTransform(transform, "txtContent").GetComponent<UILabel>();
        uContent.text = Language.Get("MonsterDnaMixContent", "Ui");

        UILabel uType = ConstData.GetChildTransform(transform, "txtType").GetComponent<UILabel>();
        uType.text = Language.Get("MonsterDnaMixAttribute", "Ui");

        UILabel uSkill = ConstData.GetChildTransform(transform, "txtSkill").GetComponent<UILabel>();
        uSkill.text = Language.Get("Skill", "Ui");

        UILabel uReTime = ConstData.GetChildTransform(transform, "txtTime").GetComponent<UILabel>();
        UILabel uTimeTxt2 = ConstData.GetChildTransform(transform, "txtRemain").GetComponent<UILabel>();
        uTimeTxt2.text = Language.Get("CountDown", "Ui");


        // The countdown text comes from config and depends on how many DNA are in the mix.
        uReTime.text = MenuData.Config.GetResearchTime(MenuData.ListResearchDna.Count);
    }
    void SetBtnFreeDna()
    {
        GameObject oBtn = transform.FindChild("BtnFreeDna").gameObject;
        UISprite uBtn = oBtn.GetComponent<UISprite>();
        oBtn.transform.FindChild("Label").GetComponent<UILabel>().text = Language.Get("BtnGetFreeLabel", "Ui_Btn");

        m_fData = new FreeChargeData();
        m_fData.eType = FreeChargeType.Dna;
        m_fData.iCnt = 1;
        m_fData.ReplayTime = Singleton<GameManager>.Instance.AdDnaTime;

        // Stopping before starting keeps at most one name-based countdown coroutine running when
        // this is called again.
        if (m_fData.IsPlay == false)
        {
            m_eFreeDna = FreeDnaState.Wait;
            StopCoroutine("ViewFreeDnaTime");
            StartCoroutine("ViewFreeDnaTime");
        }
        else
        {
            m_eFreeDna = FreeDnaState.Play;
        }
        ConstData.SetBtn(gameObject, "BtnFreeDna", "Press", this);
    }
    // 충전소 시간 계산기.
    IEnumerator ViewFreeDnaTime()
    {
        GameObject oBtnFreeDna = transform.FindChild("BtnFreeDna").gameObject;
        GameObject oTime = oBtnFreeDna.transform.FindChild("Time").gameObject;
        UILabel uTime = oTime.transform.FindChild("txtTime").GetComponent<UILabel>();

        // Runs once per frame; when the charge is ready it switches to Play and calls
        // SetBtnFreeDna, which takes the Play branch, so the loop ends.
        while (m_eFreeDna == FreeDnaState.Wait)
        {
            uTime.text = m_fData.ReplayTimeView;
            if (m_fData.IsPlay == true)
            {
                m_eFreeDna = FreeDnaState.Play;
                SetBtnFreeDna();
            }
            yield return null;
        }
    }

    public override void OnPress(GameObject oBtn)
    {
        Singleton<SoundManager>.Instance.PlayBtn(SFXINDEX.BUTTONSELECT);

        if (oBtn.name == "BtnMain")
        {
            m_sManager.SetState(STATE.Main);
        }
        else if (oBtn.name == "BtnLab")
        {
            if (0 < MenuData.ListResearchDna.Count)
            {
                m_sManager.SetPopupState(PopupState.DnaMixPopup);
            }
            else
            {
                // The localized message is formatted with the current gold amount.
                string sMessage = string.Format(Language.Get("NoneResearchDna", "Ui"), MenuData.GetGold.ToString());
                m_sManager.CreatePopupMessage(gameObject, sMessage);
            }
        }
        else if (oBtn.name.Contains("slot0") == true)
        {
            MenuData.DnaGroupState = DNAGROUP.STAR1;
            m_sManager.SetPopupState(PopupState.DnaMixSelect);
        }
        else if (oBtn.name.Contains("slot1") == true)
        {
            MenuData.DnaGroupState = DNAGROUP.STAR2;
            m_sManager.SetPopupState(PopupState.DnaMixSelect);
        }
        else if (oBtn.name.Contains("slot2") == true)
        {
            MenuData.DnaGroupState = DNAGROUP.STAR3;
            m_sManager.SetPopupState(PopupState.DnaMixSelect);
        }
        else if (oBtn.name.Contains("slot3") == true)
        {
            MenuData.DnaGroupState = DNAGROUP.STAR4;
            m_sManager.SetPopupState(PopupState.DnaMixSelect);
        }
        else if (oBtn.name == "BtnFreeDna")
        {
            // Ignored while waiting; the bonus type is set before the ad request so the reward can
            // be applied to DNA.
            if (m_eFreeDna == FreeDnaState.Play)
            {
                MenuData.NetAdBonus = AdBonus.Dna;
                // 프리 DnaMix
                Singleton<GameManager>.Instance.requestMBEOffers(false);
            }
        }
    }
    void Update()
    {
        InputBack();
    }
    void InputBack()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && Singleton<GameManager>.Instance.IsMenuTutorialStage == false)
        {
            // Escape returns to the previous state only when m_bTouch is set and no menu tutorial
            // is running.
            if (m_bTouch == true)
            {
                m_sManager.SetState(MenuData.PreState);
            }
        }
    }

    void LongPressDnaMix(GameObject oBtn)
    {
        DnaInfo sDnaInfo = oBtn.GetComponent<DnaScript>().GetDnaInfo;
        if (sDnaInfo != null)
        {
            // Scaling to zero hides the panel under the info popup; OnInit sets it back to one.
            transform.localScale = Vector3.zero;
            GameObject oMixDelEffect = transform.FindChild("DnaMiX").transform.FindChild("slotEffect").gameObject;
            oMixDelEffect.SetActive(false);
            MenuData.SelectDna = sDnaInfo;
            m_sManager.SetPopupState(PopupState.DnaInfo);
        }
    }
}
