/*
 * Shows the player's single ongoing DNA mixing research and keeps it updated until it finishes.
 * OnInit caches the user's research info and calls SetInit, which fills the friend slots, the DNA
 * row, the type label and the skill icons, then starts the ViewDnaMixing coroutine. That coroutine
 * refreshes the remaining time, the progress bar and the diamond cost every frame. Completion can
 * come from the coroutine or from the confirmed commit-now purchase in DnaMixingNowComplete, and
 * both take the same branch. Non-hero research sends the ResearchComplete net state, while hero
 * research opens the hero monster selection popup. Long-pressing a DNA slot hides this popup and
 * opens the DNA info popup for that entry.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PopupDnaMixingScript : PopupBaseScript
{
    /// <summary>
    /// Cached in OnInit for SetInit. The coroutine and the press handlers read
    /// m_sUserInfo.InfoResearch again instead of using this field.
    /// </summary>
    ResearchInfo rInfo;
    public override void OnSide () { m_sManager.FadeUpBar(false); }

    public override void OnInit()
    {
        rInfo = m_sUserInfo.InfoResearch;
        SetInit();
    }

    void SetInit()
    {
        ConstData.SetBtn(gameObject, "BtnLab", "Press", this);

        GameObject oSlot = transform.FindChild("ResearchSlot").gameObject;
        GameObject oControlDna = transform.FindChild("ControlDna").gameObject;
        GameObject oType = transform.FindChild("Type").gameObject;
        GameObject oBtnLab = transform.FindChild("BtnLab").gameObject;
        GameObject oSkill = transform.FindChild("Skill").gameObject;
        GameObject oFriend = transform.FindChild("ControlFriend").gameObject;

        UILabel uResearching = ConstData.GetChildTransform(transform, "txtContent").GetComponent<UILabel>();
        UILabel uType = oType.transform.FindChild("Control").transform.FindChild("txtType").GetComponent<UILabel>();
        UILabel uDp = oBtnLab.transform.FindChild("Label").GetComponent<UILabel>();
        UISprite sType = oType.transform.FindChild("Control").transform.FindChild("Icon").GetComponent<UISprite>();
        UILabel uSkill = oSkill.transform.FindChild("txtSkill").GetComponent<UILabel>();
        UILabel uFriend = oFriend.transform.FindChild("txtFriend").GetComponent<UILabel>();

        // The button starts visible and is hidden again at the end of SetInit when fewer than two
        // DNA take part.
        oBtnLab.SetActive(true);
        // Cleared first so the join-friend heading only appears when the loop below shows at least
        // one friend.
        uFriend.text = string.Empty;

        transform.FindChild("txtDna").GetComponent<UILabel>().text = Language.Get("MonsterDnaMixCombined", "Ui");
        uResearching.text = Language.Get("Researching", "Ui");
        uDp.text  = Language.Get("Commit", "Ui");
        uSkill.text = Language.Get("Skill", "Ui");
        oType.transform.FindChild("txtType").GetComponent<UILabel>().text = Language.Get("MonsterDnaMixAttribute", "Ui");

        // Removes slots from an earlier SetInit so the row is not duplicated. Destroy takes effect
        // at the end of the frame, so childCount stays stable while this loop runs.
        for (int i = 0; i < oControlDna.transform.childCount; i++)
        {
            GameObject.Destroy(oControlDna.transform.GetChild(i).gameObject);
        }

        List<HelperInfo> ListFriend = rInfo.ListJoinFriend;
        // There are three fixed slots, Friend0 to Friend2. Slot i is shown only when
        // ListJoinFriend has more than i entries, so two friends show Friend0 and Friend1 and hide
        // Friend2. Entries beyond the third are not displayed.
        for (int i = 0; i < 3; i++)
        {
            GameObject obj = oFriend.transform.FindChild("Friend" + i.ToString()).gameObject;

            if (ListFriend.Count > i)
            {
                uFriend.text = Language.Get("MonsterDnaMixJoinFriend", "Ui");

                obj.SetActive(true);
                HelperInfo helpinfo = ListFriend[i];

                obj.transform.FindChild("txtGameid").GetComponent<UILabel>().text = helpinfo.strNickName;
                // The stored level is shown plus one, so an iLv of 0 displays as 1.
                obj.transform.FindChild("txtLvNum").GetComponent<UILabel>().text = (helpinfo.iLv + 1).ToString();
                obj.transform.FindChild("Texture").GetComponent<UI2DSprite>().sprite2D = Singleton<DataManager>.Instance.GetHeroMonsterIcon(helpinfo.HeroData);
            }
            else
            {
                obj.SetActive(false);
            }
        }

        // The loop walks ListDna from last to first. The x offset (iDnaCount - i) * -100 puts the
        // last entry at 0 and each earlier one 100 units further left. With three DNA, index 2
        // sits at 0, index 1 at -100 and index 0 at -200, so the list reads left to right.
        int iDnaCount = rInfo.ListDna.Count - 1;
        for (int i = iDnaCount; i >= 0; i--)
        {
            DnaInfo dna = rInfo.ListDna[i];

            GameObject obj = Instantiate(m_sManager.DNAOBJECT) as GameObject;

            obj.name = "Slot";
            obj.transform.parent = oControlDna.transform;

            obj.transform.localPosition = new Vector3((iDnaCount - i) * -100, 0, 0);
            obj.transform.localScale = Vector3.one * 0.8f;

            obj.SendMessage("SetDnaInfo", dna);
            // A long press on a slot calls LongPressDnaMixSelect with that slot, which opens the
            // DNA info popup.
            obj.GetComponent<LongTouch>().CallBackParam = LongPressDnaMixSelect;
        }

        // Started after the slots are built. The coroutine runs every frame until the research
        // completes.
        StartCoroutine(ViewDnaMixing());

        // The type label and icon come only from the first DNA, so ListDna must hold at least one
        // entry here or the index throws.
        DnaInfo info = rInfo.ListDna[0];
        string strElementName = Language.Get(info.GetResourceElement(), "Ui");

        uType.text = string.Format("{0}/{1}", strElementName, info.GetTribe());
        sType.spriteName = info.GetElementIcon();

        SetDnaMixingSkillInfo(rInfo.ListDna);

        // With a single DNA the commit-now button stays hidden.
        if (2 > rInfo.ListDna.Count)
        {
            oBtnLab.SetActive(false);
        }
    }

    /// <summary>
    /// Hides all three skill slots, then shows Skill0, Skill1 and so on in order, one for each DNA
    /// that has a skill; iViewCnt picks the next slot. If no DNA has a skill, Skill0 shows the
    /// NoneSkill text with its icon hidden.
    /// </summary>
    void SetDnaMixingSkillInfo(List<DnaInfo> list)
    {
        int iSlotCnt = 3;
        int iViewCnt = 0;

        GameObject oSkill = transform.FindChild("Skill").gameObject;
        for (int i = 0; i < iSlotCnt; i++)
        {
            GameObject obj = oSkill.transform.FindChild("Skill" + i.ToString()).gameObject;

            obj.SetActive(false);
        }

        bool isFind = true;

        for (int i = 0; i < list.Count; i++)
        {
            DnaInfo temp = list[i];

            if (null != temp.Skill)
            {
                GameObject obj = oSkill.transform.FindChild(string.Format("Skill{0}", iViewCnt)).gameObject;
                obj.gameObject.SetActive(true);
                obj.transform.FindChild("Sprite").gameObject.SetActive(true);
                obj.transform.FindChild("txtLabel").GetComponent<UILabel>().text = string.Format("SKILL", iViewCnt + 1);
                // The no-skill branch below also moves Skill0, to (-50, -50). Setting the position
                // here puts Skill0 back whenever it shows a real skill.
                if(0 == iViewCnt)
                    obj.transform.localPosition = new Vector3(-194, -53, 0);


                UI2DSprite icon = obj.transform.FindChild("Sprite").GetComponent<UI2DSprite>();
                icon.transform.localScale = Vector3.one * 0.4f;

                // DNA marked bGacha use the icon named after their skill value. All other DNA
                // share the "DnaSkill" icon.
                if (temp.bGacha)
                {
                    icon.sprite2D = Singleton<DataManager>.Instance.GetNormalSkill(temp.Skill.Skill.ToString());
                }
                else
                {
                    icon.sprite2D = Singleton<DataManager>.Instance.GetNormalSkill("DnaSkill");
                }

                isFind = false;
                iViewCnt++;
            }
        }

        // isFind stays true only when no DNA had a skill, and then iViewCnt is still 0, so Skill0
        // is used.
        if (isFind)
        {
            GameObject obj = oSkill.transform.FindChild(string.Format("Skill{0}", iViewCnt)).gameObject;
            obj.gameObject.SetActive(true);
            obj.transform.localPosition = new Vector3(-50, -50, 0);
            obj.transform.FindChild("Sprite").gameObject.SetActive(false);
            obj.transform.FindChild("txtLabel").GetComponent<UILabel>().text = Language.Get("NoneSkill", "Ui");
        }
    }

    /// <summary>
    /// Yields null each frame so the labels track progress live. The loop ends only through the
    /// yield break on completion.
    /// </summary>
    IEnumerator ViewDnaMixing()
    {
        GameObject oSlot = transform.FindChild("ResearchSlot").gameObject;
        GameObject oBtnLab = transform.FindChild("BtnLab").gameObject;

        UILabel uDp = oBtnLab.transform.FindChild("Dp").transform.FindChild("txtDp").GetComponent<UILabel>();
        UILabel uTime = oSlot.transform.FindChild("txtTime").GetComponent<UILabel>();

        UISprite OnSlot = oSlot.transform.FindChild("OnSlot").GetComponent<UISprite>();
        UISprite sFront = OnSlot.transform.FindChild("Front").GetComponent<UISprite>();

        ResearchInfo rInfo = m_sUserInfo.InfoResearch;
        while (null != rInfo)
        {
            uTime.text = rInfo.ViewTime;

            // The completion fraction drives the sprite's fillAmount directly. The same value at
            // 1.0 or above counts as finished below.
            sFront.fillAmount = rInfo.PercentComplete(Config);
            int iDp = rInfo.GetResearchRemainCash(Config);
            uDp.text = string.Format("{0}", iDp);

            // On completion the coroutine hides the commit button and returns the manager to Main
            // before dispatching on hero or non-hero research, the same split as
            // DnaMixingNowComplete.
            if (1.0f <= rInfo.PercentComplete(Config))
            {
                oBtnLab.SetActive(false);
                m_sManager.SetState(STATE.Main);
                if(false == rInfo.IsHero())
                {
                    NetData.SetNetState(NetState.ResearchComplete);
                }
                else
                {
                    m_sManager.SetPopupState(PopupState.HeroMonsterSelect);
                }
                yield break;
            }

            yield return null;
        }
    }

    /// <summary>
    /// BtnLab compares the remaining diamond cost with the user's DP. For example, a cost of 30
    /// with 40 DP opens a confirmation whose confirm callback is DnaMixingNowComplete. A cost of 30
    /// with 25 DP opens the charge popup on the Dp shop category instead.
    /// </summary>
    public override void OnPress(GameObject oBtn)
    {
        Singleton<SoundManager>.Instance.PlayBtn(SFXINDEX.BUTTONSELECT);

        if ("BtnMain" == oBtn.name)
        {
            m_sManager.SetState(STATE.Main);
        }
        else if ("BtnLab" == oBtn.name)
        {
            ResearchInfo rInfo = m_sUserInfo.InfoResearch;
            int iDp = rInfo.GetResearchRemainCash(Config);

            if (iDp <= m_sUserInfo.DP)
            {
                // The localized text holds a literal backslash-n, which is turned into a real line
                // break before it is shown.
                m_sManager.CreatePopupException(gameObject, DnaMixingNowComplete, OnTouch, string.Format(Language.Get("UseDiamondResearchComplete", "Ui"), iDp.ToString()).Replace("\\n", "\n"));
            }
            else
            {
                MenuData.ShopCategory = ShopCategory.Dp;
                m_sManager.AddPopup(this.gameObject, AddPopup.ChargeMessage);
            }
        }
    }

    void Update()
    {
        InputBack();
    }

    void InputBack()
    {
        // Escape does nothing during the menu tutorial or while m_bTouch is false. Otherwise it
        // returns to the main state.
        if(true == Input.GetKeyDown(KeyCode.Escape))
        {
            if (Singleton<GameManager>.Instance.IsMenuTutorialStage)
                return;

            if (false == m_bTouch)
                return;

            m_sManager.SetState(STATE.Main);
        }
    }

    /// <summary>
    /// Runs when the commit-now confirmation is accepted. It records a Tapjoy research event, then
    /// takes the same hero or non-hero branch as the coroutine.
    /// </summary>
    public void DnaMixingNowComplete()
    {
        ResearchInfo rInfo = m_sUserInfo.InfoResearch;

        Singleton<DataManager>.Instance.TapjoyEvent(TapjoyCategory.Research, TapjoyEvent.ResearchNowComplete, 1);

        if (false == rInfo.IsHero())
        {
            NetData.SetNetState(NetState.ResearchComplete);
        }
        else
        {
            m_sManager.SetPopupState(PopupState.HeroMonsterSelect);
        }
    }

    public override void OnExit()
    {
        GameObject.Destroy(gameObject);
    }

    /// <summary>
    /// Exit is called and the scale is set to zero to hide this popup. The pressed slot's DNA is
    /// stored in MenuData.SelectDna for the DnaInfo popup to read.
    /// </summary>
    void LongPressDnaMixSelect(GameObject oBtn)
    {
        Exit();
        transform.localScale = Vector3.zero;

        DnaInfo info = oBtn.GetComponent<DnaScript>().GetDnaInfo;

        MenuData.SelectDna = info;

        m_sManager.SetPopupState(PopupState.DnaInfo);
    }
}
