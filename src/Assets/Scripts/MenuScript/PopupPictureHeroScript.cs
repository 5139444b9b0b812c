/*
 * Shows a popup with one hero monster's details: its animated model, grade stars, level and
 * experience gauge on the left, and a stats/skills tab and a backstory tab on the right. OnInit
 * takes the monster from MenuData and calls InitPictureBook, which fills the left panel, then the
 * right panel, then sets up the action buttons. Presses arrive through OnPress, which either
 * switches tabs, toggles protection, or destroys the popup and moves the menu to the research or
 * upgrade state. The research, upgrade and protect buttons are shown or disabled according to
 * ownership, the current menu state and whether research is allowed. Escape and the background
 * drag area close the popup through Exit and OnExit.
 */
using UnityEngine;
using System.Collections.Generic;

public class PopupPictureHeroScript : PopupBaseScript
{
    /// <summary>
    /// Which right-hand tab is visible; SetRtBtn reads it to choose the highlighted button and the
    /// shown panel.
    /// </summary>
    private enum PageState
    {
        Info,
        BackStory
    }


    /// <summary>
    /// Starts on Info, so the popup always opens on the stats tab.
    /// </summary>
    private PageState m_ePage = PageState.Info;


    /// <summary>
    /// Monster template taken from MenuData.InfoMonsterData; SetMonsterInfo changes its level in
    /// place before reading stats.
    /// </summary>
    private MonsterData m_sData;
    /// <summary>
    /// The player's owned instance, or null when none was passed in; null makes IsMyMonster false
    /// and zeroes the experience gauge.
    /// </summary>
    private MonsterInfo m_sInfo = null;
    /// <summary>
    /// Passed to IsCanHeroResearch and copied into MenuData.ListResearchDna when research starts.
    /// </summary>
    private List<DnaInfo> m_arrAllDna = new List<DnaInfo>();
    /// <summary>
    /// Cleared by SetResearchBtn; while false, pressing research only shows the "CannotResearch"
    /// message.
    /// </summary>
    private bool m_bResearch = true;
    /// <summary>
    /// Chooses in OnExit whether to return to the previous popup state or to the menu state.
    /// </summary>
    private bool IsExitPopup = false;


    public override void OnAwake()
    {
        // Registers the three action buttons so their presses reach OnPress.
        GameObject oMonsterInfoLtBack = this.transform.FindChild("MonsterInfoLtBack").gameObject;
        GameObject oBtnControl = oMonsterInfoLtBack.transform.FindChild("ControlBtn").gameObject;

        ConstData.SetBtn(oBtnControl, "BtnResearch", "Press", this);
        ConstData.SetBtn(oBtnControl, "BtnUpgrade", "Press", this);
        ConstData.SetBtn(oBtnControl, "BtnProtect", "Press", this);
    }

    void Start()
    {
        // Raises the fade bar as soon as the popup starts.
        m_sManager.FadeUpBar(true); 
    }

    /// <summary>
    /// Blocks touches on the popup's own collider while it opens.
    /// </summary>
    public override void OnStartSetTouch()
    { ConstData.SetEnableBoxCollider(this.gameObject, false); }
    /// <summary>
    /// Restores touch once opening ends, but keeps the upgrade button unclickable in league, PvP or
    /// deck context.
    /// </summary>
    public override void OffStartSetTouch()
    {
        ConstData.SetEnableBoxCollider(this.gameObject, true);

        if (Singleton<GameManager>.Instance.IsPvp || MenuData.IsState(STATE.Pvp) || MenuData.IsState(STATE.Deck))
        {
            GameObject oMonsterInfoLtBack = this.transform.FindChild("MonsterInfoLtBack").gameObject;
            GameObject oBtnControl = oMonsterInfoLtBack.transform.FindChild("ControlBtn").gameObject;
            GameObject oBtnUpgrade = oBtnControl.transform.FindChild("BtnUpgrade").gameObject;
            oBtnUpgrade.GetComponent<BoxCollider>().enabled = false;
        }
    }

    /// <summary>
    /// Set by the caller before Exit; read only in OnExit.
    /// </summary>
    public void SetExitPopup(bool bExit)
    {
        IsExitPopup = bExit;
    }

    /// <summary>
    /// Sets the action buttons from ownership and menu state; it is called at init and again after
    /// each protect toggle so the protect sprite matches IsLike.
    /// </summary>
    private void SetProtect()
    {
        GameObject oMonsterInfoLtBack = this.transform.FindChild("MonsterInfoLtBack").gameObject;
        GameObject oBtnControl = oMonsterInfoLtBack.transform.FindChild("ControlBtn").gameObject;
        GameObject oBtnProtect = oBtnControl.transform.FindChild("BtnProtect").gameObject;
        GameObject oBtnUpgrade = oBtnControl.transform.FindChild("BtnUpgrade").gameObject;
        GameObject oBtnResearch = oBtnControl.transform.FindChild("BtnResearch").gameObject;

        // Unowned monsters lose upgrade and protect and return early, so the research button is
        // left as SetLtInfo set it.
        if (false == IsMyMonster)
        {
            oBtnUpgrade.SetActive(false);
            oBtnProtect.SetActive(false);
            return;
        }

        // Outside the picture book, research is hidden and the protect button reflects IsLike,
        // with the effect child shown only when protected.
        if (false == MenuData.IsState(STATE.PictureBook))
        {
            oBtnResearch.SetActive(false);
            if (false == m_sInfo.IsLike)
            {
                oBtnProtect.GetComponent<UISprite>().spriteName = "BtnProtectOff";
                oBtnProtect.transform.FindChild("BtnEffect").gameObject.SetActive(false);
            }
            else
            {
                oBtnProtect.GetComponent<UISprite>().spriteName = "BtnProtectOn";
                oBtnProtect.transform.FindChild("BtnEffect").gameObject.SetActive(true);
            }
        }

        if (MenuData.IsState(STATE.MonsterUpgrade)) // 몬스터 강화에서
        {
            // In monster upgrade state the whole button group is hidden, so the protect sprite set
            // just above is not seen.
            oMonsterInfoLtBack.transform.FindChild("ControlBtn").gameObject.SetActive(false);
        }

        // 리서치 가능한 몬스터인지 판단
        if (false == Singleton<GameManager>.Instance.IsCanHeroResearch(m_sData.strDnaType, m_sData.BaseElement, m_arrAllDna, true))
            SetResearchBtn();

        // A monster with no picture book entry cannot be researched either; SetResearchBtn can run
        // twice with the same result.
        if (PictureBookState.None == m_sData.GetPictureBookState())
            SetResearchBtn();

        // 리그 또는 덱 상태에서 강화버튼은 숨김
        if (Singleton<GameManager>.Instance.IsPvp || MenuData.IsState(STATE.Pvp) || MenuData.IsState(STATE.Deck))
        {
            // Only dims the upgrade button; its collider is switched off in OffStartSetTouch.
            oBtnUpgrade.GetComponent<UISprite>().color = new Vector4(0f, 0f, 0f, 0.3f);
        }
    }

    /// <summary>
    /// Marks research unavailable and shows it by disabling the collider and tinting the button and
    /// icon solid black.
    /// </summary>
    private void SetResearchBtn()
    {
        m_bResearch = false;

        GameObject oMonsterInfoLtBack = this.transform.FindChild("MonsterInfoLtBack").gameObject;
        GameObject oBtnControl = oMonsterInfoLtBack.transform.FindChild("ControlBtn").gameObject;
        GameObject oBtnResearch = oBtnControl.transform.FindChild("BtnResearch").gameObject;

        oBtnResearch.GetComponent<BoxCollider>().enabled = false;
        oBtnResearch.GetComponent<UISprite>().color = new Vector4(0, 0, 0, 1);
        oBtnResearch.transform.FindChild("Icon").GetComponent<UI2DSprite>().color = new Vector4(0, 0, 0, 1);
    }


    /// <summary>
    /// False when no owned instance was given; otherwise asks GameManager whether the player holds
    /// a monster with this id.
    /// </summary>
    public bool IsMyMonster
    {
        get
        {
            if (null == m_sInfo) return false;

            return Singleton<GameManager>.Instance.ContainHaveAllMonster(m_sInfo.id);
        }
    }

    /// <summary>
    /// The order matters: SetLtInfo and SetRtInfo build the panels and SetProtect then adjusts the
    /// buttons that SetLtInfo has already labelled and may have hidden.
    /// </summary>
    private void InitPictureBook()
    {
        ConstData.SetBtn(this.gameObject, "DragBack", "Press", this);
        SetLtInfo();
        SetRtInfo();
        SetProtect();

        // 획득한 몬스터라면 도감에서 정보 삭제
        if (null != m_sInfo) MenuData.ManagerNew.DelMonster(m_sInfo.id);
    }

    /// <summary>
    /// The story text is looked up in the "Monster" table with key strDnaType + "_HERO".
    /// </summary>
    private void SetStory(GameObject oControl)
    {
        UILabel uLabel = oControl.transform.FindChild("txtStory").GetComponent<UILabel>();

        string strHeroKey = m_sData.strDnaType + "_HERO";
        uLabel.text = Language.Get(strHeroKey, "Monster");
    }

    /// <summary>
    /// Fills the stat numbers, localized stat names, and the active and passive skill icons and
    /// names.
    /// </summary>
    private void SetMonsterInfo(GameObject oControl)
    {
        GameObject oStateControl = oControl.transform.FindChild("StateControl").gameObject;
        GameObject oSkillControl = oControl.transform.FindChild("SkillControl").gameObject;

        UILabel uHpNum = oStateControl.transform.FindChild("txtHpNum").GetComponent<UILabel>();
        UILabel uAtkNum = oStateControl.transform.FindChild("txtAtkNum").GetComponent<UILabel>();
        UILabel uDefNum = oStateControl.transform.FindChild("txtDefNum").GetComponent<UILabel>();
        UILabel uMpNum = oStateControl.transform.FindChild("txtManaNum").GetComponent<UILabel>();
        UILabel uCriNum = oStateControl.transform.FindChild("txtCriNum").GetComponent<UILabel>();
        UILabel uAspNum = oStateControl.transform.FindChild("txtAspNum").GetComponent<UILabel>();
        UILabel uCostNum = oStateControl.transform.FindChild("txtCostNum").GetComponent<UILabel>();

        UILabel uHp = uHpNum.transform.FindChild("txtHp").GetComponent<UILabel>();
        UILabel uAtk = uAtkNum.transform.FindChild("txtAtk").GetComponent<UILabel>();
        UILabel uDef = uDefNum.transform.FindChild("txtDef").GetComponent<UILabel>();
        UILabel uMp = uMpNum.transform.FindChild("txtMana").GetComponent<UILabel>();
        UILabel uCri = uCriNum.transform.FindChild("txtCri").GetComponent<UILabel>();
        UILabel uAsp = uAspNum.transform.FindChild("txtAsp").GetComponent<UILabel>();
        UILabel uCost = uCostNum.transform.FindChild("txtCost").GetComponent<UILabel>();

        // Recomputes m_sData's stats at the owned level, or at its own level when not owned,
        // before the values are read.
        if (null != m_sInfo)
        {
            m_sData.SetLv(m_sInfo.Lv);
        }
        else
        {
            m_sData.SetLv(m_sData.Lv);
        }

        // Float stats are cast to int, so they are truncated, not rounded: 12.7 attack is shown as
        // "12".
        uHpNum.text = ((int)m_sData.Hp).ToString();
        uAtkNum.text = ((int)m_sData.Attack).ToString();
        uDefNum.text = ((int)m_sData.Defence).ToString();
        uMpNum.text = m_sData.BaseMp.ToString();
        uCriNum.text = ((int)m_sData.Critical).ToString();
        uAspNum.text = ((int)m_sData.AttackSpeed).ToString();
        uCostNum.text = m_sData.Cost.ToString();

        uHp.text = Language.Get("Hp", "Ui");
        uAtk.text = Language.Get("Attack", "Ui");
        uDef.text = Language.Get("Defense", "Ui");
        uMp.text = Language.Get("CallMana", "Ui");
        uCri.text = Language.Get("Critical", "Ui");
        uAsp.text = Language.Get("AttackSpeed", "Ui");
        uCost.text = Language.Get("Cost", "Ui");

        // 스킬정보 표시
        UI2DSprite uActSkill = oSkillControl.transform.FindChild("ActiveSkill").GetComponent<UI2DSprite>();
        UI2DSprite uPasSkill = oSkillControl.transform.FindChild("PassiveSkill").GetComponent<UI2DSprite>();
        UILabel uActSkillName = oSkillControl.transform.FindChild("txtActiveSkill").GetComponent<UILabel>();
        UILabel uPasSkillName = oSkillControl.transform.FindChild("txtPassiveSkill").GetComponent<UILabel>();

        // Icons are loaded by DNA type; Resources.Load returns null when no sprite sits at that
        // path, which the fallback below checks.
        uActSkill.sprite2D = Resources.Load<Sprite>("Common/Icon/HeroSkill/" + m_sData.strDnaType.ToString());
        UILabel uTxtActSkillMp = uActSkill.transform.FindChild("txtMp").GetComponent<UILabel>();
        uTxtActSkillMp.text = string.Format("MP {0}", m_sData.SkillMp);
        uPasSkill.sprite2D = Resources.Load<Sprite>("Common/Icon/HeroSkill/PS_" + m_sData.strDnaType.ToString());
        uActSkillName.text = Language.Get(m_sData.strDnaType + "ATV", "Skill");
        uPasSkillName.text = Language.Get(m_sData.strDnaType + "PSV", "Skill");
        // White and left pivot are the defaults for a real skill; the fallback blocks override
        // them.
        uActSkillName.color = Color.white;
        uPasSkillName.color = Color.white;
        uActSkillName.pivot = UIWidget.Pivot.Left;
        uPasSkillName.pivot = UIWidget.Pivot.Left;

        // 스킬이 없는 몬스터 예외처리
        if (null == uActSkill.sprite2D)
        {
            // With no active skill icon, the popup shows the shared empty icon, a grey centered
            // "NoneSkill" label and a blank MP cost.
            uActSkill.sprite2D = Resources.Load<Sprite>("Common/Icon/HeroSkill/PS_NONEPS");
            uActSkillName.text = Language.Get("NoneSkill", "Ui");
            uActSkillName.color = Color.gray;
            UILabel uTxtMp = uActSkill.transform.FindChild("txtMp").GetComponent<UILabel>();
            uTxtMp.text = string.Empty;
            uActSkillName.pivot = UIWidget.Pivot.Center;
        }

        if (null == uPasSkill.sprite2D)
        {
            // The passive slot gets the same fallback but has no MP label to clear.
            uPasSkill.sprite2D = Resources.Load<Sprite>("Common/Icon/HeroSkill/PS_NONEPS");
            uPasSkillName.text = Language.Get("NoneSkill", "Ui");
            uPasSkillName.color = Color.gray;
            uPasSkillName.pivot = UIWidget.Pivot.Center;
        }


    }

    /// <summary>
    /// Registers both tab buttons, fills both panels once, then lets SetRtBtn choose which one is
    /// visible.
    /// </summary>
    private void SetRtInfo()
    {
        GameObject oBack = this.transform.FindChild("MonsterInfoRtBack").gameObject;
        GameObject oBtnInfo = oBack.transform.FindChild("BtnInfo").gameObject;
        GameObject oBtnStory = oBack.transform.FindChild("BtnStory").gameObject;
        GameObject oControlInfo = oBack.transform.FindChild("InfoControl").gameObject;
        GameObject oControlStory = oBack.transform.FindChild("StoryControl").gameObject;


        ConstData.SetBtn(oBtnInfo, "BtnInfo", "Press", this);
        ConstData.SetBtn(oBtnStory, "BtnStory", "Press", this);

        SetMonsterInfo(oControlInfo);
        SetStory(oControlStory);
        SetRtBtn();
    }

    /// <summary>
    /// Resets both tabs to off and visible, then the switch turns one on and hides the other; for
    /// example BackStory lights the story button and hides InfoControl.
    /// </summary>
    private void SetRtBtn()
    {
        GameObject oBack = this.transform.FindChild("MonsterInfoRtBack").gameObject;
        GameObject oBtnInfo = oBack.transform.FindChild("BtnInfo").gameObject;
        GameObject oBtnStory = oBack.transform.FindChild("BtnStory").gameObject;
        GameObject oControlInfo = oBack.transform.FindChild("InfoControl").gameObject;
        GameObject oControlStory = oBack.transform.FindChild("StoryControl").gameObject;

        UISprite uIconInfo = oBtnInfo.GetComponent<UISprite>();
        UISprite uIconStory = oBtnStory.GetComponent<UISprite>();
        oControlInfo.SetActive(true);
        oControlStory.SetActive(true);
        uIconInfo.spriteName = "BtnMonsterInfoOff";
        uIconStory.spriteName = "BtnMonsterInfoOff";
        uIconInfo.transform.FindChild("Label").GetComponent<UILabel>().text = Language.Get("BtnInfoLabel", "Ui_Btn");
        uIconStory.transform.FindChild("Label").GetComponent<UILabel>().text = Language.Get("BtnStoryLabel", "Ui_Btn");

        switch (m_ePage)
        {
            case PageState.Info:
                uIconInfo.spriteName = "BtnMonsterInfoOn";
                oControlStory.SetActive(false);
                break;
            case PageState.BackStory:
                uIconStory.spriteName = "BtnMonsterInfoOn";
                oControlInfo.SetActive(false);
                break;
        }
    }

    /// <summary>
    /// Builds the left panel: name, type and element icons, DNA and tribe, level, grade stars, the
    /// animated model, the experience gauge and the research button state.
    /// </summary>
    private void SetLtInfo()
    {
        // Pack
        GameObject oMonsterInfoLtBack   = this.transform.FindChild("MonsterInfoLtBack").gameObject;
        GameObject oControlBtn          = oMonsterInfoLtBack.transform.FindChild("ControlBtn").gameObject;
        GameObject oMonsterControl      = oMonsterInfoLtBack.transform.FindChild("MonsterControl").gameObject;
        GameObject oControlStar         = oMonsterInfoLtBack.transform.FindChild("ControlStar").gameObject;
        GameObject oBtnResearch         = oControlBtn.transform.FindChild("BtnResearch").gameObject;
        GameObject oBtnUpgrade          = oControlBtn.transform.FindChild("BtnUpgrade").gameObject;

        // UI
        UI2DSprite uGage                = oMonsterInfoLtBack.transform.FindChild("GageFront").GetComponent<UI2DSprite>();
        UISprite uTypeIcon              = oMonsterInfoLtBack.transform.FindChild("TypeIcon").GetComponent<UISprite>();
        UISprite uElementIcon           = oMonsterInfoLtBack.transform.FindChild("ElementIcon").GetComponent<UISprite>();
        UILabel uResearch               = oBtnResearch.transform.FindChild("Label").GetComponent<UILabel>();
        UILabel uUpgrade                = oBtnUpgrade.transform.FindChild("Label").GetComponent<UILabel>();
        UILabel uName                   = oMonsterInfoLtBack.transform.FindChild("txtName").GetComponent<UILabel>();
        UILabel uLv                     = oMonsterInfoLtBack.transform.FindChild("txtLvNum").GetComponent<UILabel>();
        UILabel uTypeGuide              = oMonsterInfoLtBack.transform.FindChild("txtTypeGuide").GetComponent<UILabel>();
        UILabel uGageExp                = uGage.transform.FindChild("txtExp").GetComponent<UILabel>();
        UILabel uElementCount           = uElementIcon.transform.FindChild("txtElementCount").GetComponent<UILabel>();
        UILabel uDnaType                = uTypeIcon.transform.FindChild("txtTypeDNA").GetComponent<UILabel>();
        UILabel uTribe                  = uTypeIcon.transform.FindChild("txtTypeName").GetComponent<UILabel>();

        // do
        uName.text = m_sData.GetName;
        uTypeIcon.spriteName = string.Format("TypeIcon_{0}", m_sData.BaseDna);
        uElementIcon.spriteName = m_sData.GetElementIcon();
        uResearch.text = Language.Get("BtnResearchNowLabel", "Ui_Btn");
        uUpgrade.text = Language.Get("BtnUpgradeLabel", "Ui_Btn");

        // The element multiplier shows only when above one and not in the picture book, for
        // example "x3" for a count of 3.
        if (1 < m_sData.GetElementCount && false == MenuData.IsState(STATE.PictureBook))
            uElementCount.text = string.Format("x{0}", m_sData.GetElementCount);
        else
            uElementCount.text = string.Empty;

        uDnaType.text = m_sData.strDnaType;
        uTribe.text = m_sData.GetTribe();


        // Lv is displayed plus one, so Lv 4 with MaxLv 30 reads "5 /30"; the picture book branch
        // below replaces this with "MAX".
        uLv.text = (m_sData.Lv + 1).ToString() + " /" + m_sData.MaxLv.ToString();
        uTypeGuide.text = Language.Get(string.Format("{0}_HERO_GUIDE", m_sData.BaseDna), "Monster");



        

        // 등급만큼 별 갯수 표시
        int iGrade = (int)m_sData.Grade + 1;
        // fMinPosY is used as the horizontal step between stars, not as a height.
        float fMinPosX = -170;
        float fMinPosY = 20;
        // Grade + 1 stars are placed left to right; a grade value of 2 gives three stars at x =
        // -170, -150 and -130.
        for (int i = 0; i < iGrade; ++i)
        {
            GameObject oStar = (GameObject)Instantiate(Resources.Load("Common/Star"));
            oStar.transform.parent = oControlStar.transform;
            oStar.transform.localPosition = new Vector3(fMinPosX + i * fMinPosY, 0, 0);
            oStar.transform.localScale = Vector3.one;
        }

        // 몬스터
        GameObject oMonster = m_sManager.CreateMonster(m_sData);

        // 몬스터 애니메이션 보이기
        GameObject aniMonster = Instantiate(oMonster.transform.FindChild("Animation").gameObject) as GameObject;
        aniMonster.transform.parent = oMonsterControl.transform;
        aniMonster.transform.localPosition = new Vector3(0, -70, 0);
        aniMonster.transform.localScale = Vector3.one * m_sData.PopupSize;
        // Putting the clone on the "UI" sorting layer with order 10 draws it over the popup, and
        // "idle" loops on track 0.
        aniMonster.GetComponent<Renderer>().sortingLayerName = "UI";
        aniMonster.GetComponent<SkeletonAnimation>().state.SetAnimation(0, "idle", true);
        aniMonster.GetComponent<SkeletonAnimation>().GetComponent<MeshRenderer>().sortingOrder = 10;
        Destroy(oMonster);

        if (false == MenuData.IsState(STATE.PictureBook))
        {
            // Outside the picture book the research button is hidden and the gauge shows
            // experience progress.
            oBtnResearch.SetActive(false);

            if (null != m_sInfo)
            {
                // Lv is zero-based, so MaxLv - 1 is the last level and the gauge is pinned to
                // 100%.
                if (m_sData.MaxLv - 1 <= m_sData.Lv)
                {
                    float fFillAmount = 1f;

                    uGage.fillAmount = fFillAmount;
                    uGageExp.text = string.Format("{0}%", (int)(fFillAmount * 100f));
                }
                else
                {
                    // Progress is current Exp over the experience needed at this grade and level;
                    // 150 of 600 gives 0.25, shown as "25%".
                    float fFillAmount = (float)m_sInfo.Exp / (float)Singleton<DataManager>.Instance.GetMonsterLevelExp(m_sData.Grade, true, m_sInfo.Lv);

                    uGage.fillAmount = fFillAmount;
                    uGageExp.text = string.Format("{0}%", (int)(fFillAmount * 100f));
                }
            }
            else
            {
                // With no owned instance there is no experience to show, so the gauge is empty at
                // "0%".
                uGage.fillAmount = 0f;
                uGageExp.text = string.Format("{0}%", 0);
            }
        }
        else
        {
            // In the picture book the monster is shown at its maximum level, so both labels say
            // MAX.
            uLv.text = "MAX";
            uGageExp.text = string.Format("MAX Lv {0}", m_sData.MaxLv);
        }

        // 리서치 가능한 몬스터인지 판단
        if (false == Singleton<GameManager>.Instance.IsCanHeroResearch(m_sData.strDnaType, m_sData.BaseElement, m_arrAllDna, true))
            SetResearchBtn();

        // A monster with no picture book entry also hides its DNA type behind "?".
        if (PictureBookState.None == m_sData.GetPictureBookState())
        {
            SetResearchBtn();
            uDnaType.text = "?";
        }

            
    }


    /// <summary>
    /// ConfirmMonster is cleared after use so a later popup opened without a selection gets null
    /// rather than this stale monster.
    /// </summary>
    public override void OnInit()
    {
        m_sData = MenuData.InfoMonsterData;
        m_sInfo = MenuData.ConfirmMonster;
        InitPictureBook();
        MenuData.ConfirmMonster = null;
    }

    
    /// <summary>
    /// "BtnMain" and "BtnResearch" match any name containing them; the other buttons must match the
    /// name exactly.
    /// </summary>
    public override void OnPress(GameObject oBtn)
    {
        Singleton<SoundManager>.Instance.PlayBtn(SFXINDEX.BUTTONSELECT);

        if (oBtn.name.Contains("BtnMain"))
        {
            Exit();
        }
        else if (oBtn.name.Contains("BtnResearch"))
        {
            // The checks run in order: research disallowed, monster inventory full, then research
            // slot busy; each shows its own message and leaves the popup open.
            if (false == m_bResearch)
            {
                // Localized text stores line breaks as a literal backslash-n, which is turned into
                // a real newline here.
                string strMsg = Language.Get("CannotResearch", "Ui").Replace("\\n", "\n");
                m_sManager.CreatePopupMessage(this.gameObject, strMsg);
                return;
            }

            if (Singleton<GameManager>.Instance.IsInvenMonsterOver(false))
            {
                MenuData.WarningState = PopupWarning.MonsterInventory;
                m_sManager.AddPopup(this.gameObject, AddPopup.Warning);
                return;
            }
            // 리서치 슬롯에 리서치 중인 몬스터가 있을 경우
            ResearchInfo info = m_sUserInfo.InfoResearch;
            if (info.IsResearch)
            {
                string strMsg = Language.Get("ResearchSlotFull", "Ui");
                m_sManager.CreatePopupMessage(this.gameObject, strMsg);
                return;
            }

            
            // 가지고있는 재료 리스트를 담는다.
            MenuData.ListResearchDna.Clear();

            // The DNA list is copied into MenuData.ListResearchDna for the research screen to read
            // after the state change.
            for (int i = 0; i < m_arrAllDna.Count; i++)
            {
                DnaInfo info2 = m_arrAllDna[i];

                MenuData.ListResearchDna.Add(info2);
            }
            


            // The popup is destroyed before the switch to DnaMix, and InfoMonsterData is set to
            // this monster afterwards.
            Destroy(this.gameObject);
            m_sManager.SetState(STATE.DnaMix);
            MenuData.InfoMonsterData = m_sData;
            m_sInfo = MenuData.ConfirmMonster;
        }
        else if ("BtnUpgrade" == oBtn.name)
        {
            // Only an owned monster has a deck entry to hand to the upgrade screen; otherwise
            // DeckUpgradeMonster is left as it was.
            if (null != m_sInfo)
                MenuData.DeckUpgradeMonster = m_sInfo.GetMonsterDeck();
            
            Destroy(this.gameObject);
            m_sManager.SetState(STATE.MonsterUpgrade);
        }        
        else if ("DragBack" == oBtn.name)
        {
            Exit();
        }
        else if ("BtnProtect" == oBtn.name)
        {
            if (false == IsMyMonster)
                return;

            // The manager stays paused until the message popup's callback, ProtectOk, resumes it.
            m_sManager.Pause();

            // Each press flips IsLike and shows the matching message; both messages use the same
            // callback.
            if (false == m_sInfo.IsLike)
            {
                m_sInfo.IsLike = true;
                string strMsg = Language.Get("ProtectOk", "Ui").Replace("\\n", "\n");
                GameObject oPopupMessage = m_sManager.CreatePopupMessage(this.gameObject, strMsg);
                oPopupMessage.GetComponent<PopupMessageScript>().CallBack = ProtectOk;
            }
            else
            {
                m_sInfo.IsLike = false;
                string strMsg = Language.Get("ProtectNo", "Ui").Replace("\\n", "\n");
                GameObject oPopupMessage = m_sManager.CreatePopupMessage(this.gameObject, strMsg);
                oPopupMessage.GetComponent<PopupMessageScript>().CallBack = ProtectOk;
            }
            
            // Refreshes the protect sprite and effect to match the new IsLike value.
            SetProtect();
        }
        else if ("BtnInfo" == oBtn.name)
        {
            // Tab buttons only change m_ePage and redraw the tab state; the panel contents are not
            // rebuilt.
            m_ePage = PageState.Info;
            SetRtBtn();
        }
        else if ("BtnStory" == oBtn.name)
        {
            m_ePage = PageState.BackStory;
            SetRtBtn();
        }
    }

   
    
    /// <summary>
    /// Polls every frame for the back key.
    /// </summary>
    void Update()
    {
        InputBack();
    }
    void InputBack()
    {
        // Escape is ignored during the menu tutorial stage and while touch is disabled through
        // m_bTouch.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (Singleton<GameManager>.Instance.IsMenuTutorialStage)
                return;
            if (m_bTouch == false)
                return;
            
            Exit();
        }
    }
    /// <summary>
    /// After destroying itself, the popup restores the popup state it came from or the current menu
    /// state, according to IsExitPopup.
    /// </summary>
    public override void OnExit()
    {
        Destroy(this.gameObject);

        if(IsExitPopup == true)
            m_sManager.SetPopupState(m_sManager.MenuData.PrePopupState);
        else
            m_sManager.SetState(m_sManager.MenuData.State);
    }

    /// <summary>
    /// Message popup callback that undoes the Pause from the protect toggle.
    /// </summary>
    void ProtectOk()
    {
        m_sManager.Resume();
    }
}
