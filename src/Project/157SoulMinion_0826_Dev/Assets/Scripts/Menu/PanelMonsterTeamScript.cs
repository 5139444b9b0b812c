/*
 * Builds and drives the monster team screen: a horizontal strip of five team pages, each filled
 * with monster and hero slots, a cost gauge and an animated hammer. OnInit runs the whole build
 * from GameManager deck data and then shows either decks 0 to 3 for normal play or the single page
 * Team4 for PvP. Swipes in OnDrag move the strip, and Update later snaps it to the nearest deck.
 * The arrow buttons in OnPress tween the strip instead, and both paths end in StartTeamEffect.
 * Slot presses record the chosen slot in MenuData and open the monster select popup. In PvP, a
 * coroutine refreshes the regen timer and the count label once a second.
 */
using System;
using System.Collections;
using UnityEngine;

public class PanelMonsterTeamScript : PanelBaseScript
{
    /// <summary>
    /// Horizontal spacing between team pages. Team j sits at local x = j * TEAM_WIDTH, so moving
    /// the strip to -k * TEAM_WIDTH centres team k.
    /// </summary>
    const float TEAM_WIDTH = 1000.0f;
    GameObject m_oControlTeam       = null;
    UILabel m_tPvpTime              = null;
    UILabel m_tUsbCnt               = null;
    /// <summary>
    /// Deck index the strip should snap to after a drag. OnDrag clamps it to 0..3.
    /// </summary>
    int m_iTargetGo                 = 0;
    /// <summary>
    /// Seconds since the last drag event. Update waits until this passes 0.1 before snapping.
    /// </summary>
    float m_fDragTime               = 0.0f;
    /// <summary>
    /// False while a drag has moved the strip and the snap in Update has not yet reached its
    /// target.
    /// </summary>
    bool m_bCompleteMove            = true;

    public override void OnInit()
    {
        // Clears any monster left over from the deck upgrade flow before the screen is rebuilt.
        MenuData.DeckUpgradeMonster = null;
        gameObject.SetActive(true);
        transform.localPosition = Vector3.zero;
        transform.localScale    = Vector3.one;

        m_sGameData.GameType    = StageType.pvp;

        m_sManager.SetBtnHome(true);
        m_sManager.SetBtnEvent("Press", this);
        m_sManager.SetMonsterCategoryOn(MenuData.State);

        LevelData level         = Singleton<DataManager>.Instance.GetLevel(m_sUserInfo.LEVEL);
        GameObject oUpAnchor    = transform.FindChild("UpAnchor").gameObject;
        GameObject oBottomAnchor= transform.FindChild("BottomAnchor").gameObject;

        GameObject oUpBack      = oUpAnchor.transform.FindChild("UpBack").gameObject;
        GameObject oUnderBack   = oBottomAnchor.transform.FindChild("UnderBack").gameObject;

        GameObject oUpControl   = oUpAnchor.transform.FindChild("PvpControl").gameObject;
        GameObject oUnderControl= oBottomAnchor.transform.FindChild("PvpControl").gameObject;

        // These are switched on here so that SetPvpState below can switch off whichever part the
        // current mode does not use.
        oUpAnchor.SetActive(true);
        oUnderBack.SetActive(true);
        oUnderControl.SetActive(true);

        GameObject oBtnUsb      = oUpControl.transform.FindChild("BtnUsb").gameObject;
        GameObject oBtnPvpEnter = oUnderControl.transform.FindChild("BtnTabPvpEnter").gameObject;

        m_tPvpTime              = oBtnUsb.transform.FindChild("txtUsbTime").GetComponent<UILabel>();
        
        ConstData.SetBtn(oUpControl,  "BtnUsb", "Press", this);
        ConstData.SetBtn(oUnderControl,  "BtnTabPvpEnter", "Press", this);
        oBtnPvpEnter.transform.FindChild("Label").GetComponent<UILabel>().text = Language.Get("BtnArenaLabel", "Ui_Btn");
        UILabel tTitle          = oUpBack.transform.FindChild("txtUpPvpTitle").GetComponent<UILabel>();
        UILabel tUp             = oUpBack.transform.FindChild("txtUpContent").GetComponent<UILabel>();
        UILabel tUnder          = oUnderBack.transform.FindChild("txtContent").GetComponent<UILabel>();
        UILabel tPvpPart        = oUnderControl.transform.FindChild("txtPvpContent").GetComponent<UILabel>();
        m_tUsbCnt               = oBtnUsb.transform.FindChild("txtUsbCount").GetComponent<UILabel>();

        tTitle.text             = Language.Get("PVP", "Ui");
        tUp.text                = Language.Get("PvpTeamSelectTitle", "Ui").Replace("\\n","\n");
        tUnder.text             = Language.Get("MonsterTeamContent", "Ui").Replace("\\n", "\n");
        tPvpPart.text           = Language.Get("PvpContent", "Ui").Replace("\\n","\n");
        m_tUsbCnt.text          = m_sUserInfo.Usb.ToString();
           
        // Must run after the activations above: it hides UnderBack in PvP, or UpAnchor and the
        // bottom PvpControl outside PvP.
        SetPvpState(oBottomAnchor);

        // Example: SelectDeck 2 gives -2000, which moves Team2 (at local x 2000) to the strip
        // origin.
        float fDeckCondition    = Singleton<GameManager>.Instance.SelectDeck * -TEAM_WIDTH;
        m_oControlTeam          = transform.FindChild("ControlTeam").gameObject;

        if (Singleton<GameManager>.Instance.IsPvp)
        {
            // -4000 puts Team4, the page used for PvP, at the origin.
            fDeckCondition = -4000.0f;
        }
        else
        {
            m_oControlTeam.transform.localPosition = Vector3.zero;
        }

        m_oControlTeam.transform.localPosition = new Vector3(fDeckCondition, 0.0f, 0.0f);

        m_tPvpTime.text         = string.Empty;
        // Generator data supplies the trouble percentages shown for each cost band further down.
        GeneratorData gen       = Singleton<DataManager>.Instance.GetGeneratorInfo(Singleton<GameManager>.Instance.DicHaveMachine["Generator"]);
        // Builds all five team pages, 0 to 3 for normal decks and 4 for PvP. Each page is reset
        // and then filled from GetDeckInfo(j).
        for (int j = 0; j < 5; ++j)
        {
            GameObject child            = m_oControlTeam.transform.FindChild("Team" + j).gameObject;
            child.SetActive(true);
            GameObject bar              = child.transform.FindChild("Bar").gameObject;

            child.transform.localPosition = new Vector3(TEAM_WIDTH * j, 0.0f, 0.0f);
           
            DeckInfo info               = Singleton<GameManager>.Instance.GetDeckInfo(j);
            SkeletonAnimation hammer    = bar.transform.FindChild("Hammer").GetComponent<SkeletonAnimation>();

            child.name              = "Team" + j;
            child.transform.parent  = m_oControlTeam.transform;
            child.transform.localPosition = new Vector3(j * TEAM_WIDTH, 0.0f, 0.0f);
            child.transform.localScale = Vector3.one;

            string strTem           = info.DeckName;

            // PvP pages show no deck name.
            if(Singleton<GameManager>.Instance.IsPvp)
                strTem              = string.Empty;

            bar.transform.FindChild("txtTeam").GetComponent<UILabel>().text = strTem;
            bar.transform.FindChild("txtMpNum").GetComponent<UILabel>().text = level.Mp.ToString();

            // First resets the six monster slots. A slot whose product is owned shows a clickable
            // empty slot; any other slot shows OffSlot and gets no click handler here.
            for (int i = 0; i < 6; ++i)
            {
                GameObject slot     = child.transform.FindChild("Slot" + i).gameObject;
                if (Singleton<GameManager>.Instance.HaveProduct(i) == true)
                {
                    GameObject empty= slot.transform.FindChild("EmptySlot").gameObject;
                    empty.gameObject.SetActive(true);
                    slot.transform.FindChild("OnSlot").gameObject.SetActive(false);
                    slot.transform.FindChild("OffSlot").gameObject.SetActive(false);
                    // The delegate passes the slot object itself, so OnPress receives a name like
                    // "Slot3" and parses the index from it.
                    empty.GetComponent<UIEventTrigger>().onClick = ConstData.CreateDelegate(this, "Press", slot);
                    UILabel label   = ConstData.GetChildTransform(slot.transform, "Label").GetComponent<UILabel>();
                    label.text      = Language.Get("MonsterTeamPossible", "Ui");
                }
                else
                {
                    GameObject on   = slot.transform.FindChild("OnSlot").gameObject;
                    slot.transform.FindChild("EmptySlot").gameObject.SetActive(false);
                    slot.transform.FindChild("OnSlot").gameObject.SetActive(false);
                    slot.transform.FindChild("OffSlot").gameObject.SetActive(true);
                }
            }

            // Hero slots are numbered 6 to 8, after the six monster slots. OnPress parses these
            // numbers back out of the names.
            string[] sHeroSlot  = new string[] { "HeroSlot6", "HeroSlot7", "HeroSlot8" };
            for (int i = 0; i < 3; ++i)
            {
                GameObject slot = child.transform.FindChild(sHeroSlot[i]).gameObject;
                slot.transform.FindChild("EmptyHeroSlot").gameObject.SetActive(true);
                slot.transform.FindChild("OnHeroSlot").gameObject.SetActive(false);
                GameObject empty= slot.transform.FindChild("EmptyHeroSlot").gameObject;
                GameObject onSlot = slot.transform.FindChild("OnHeroSlot").transform.FindChild("Icon").gameObject;
                // The empty marker and the filled icon each pass themselves to Press. OnPress then
                // finds the HeroSlot name through their parents.
                empty.GetComponent<UIEventTrigger>().onClick = ConstData.CreateDelegate(this, "Press", empty);
                onSlot.GetComponent<UIEventTrigger>().onClick = ConstData.CreateDelegate(this, "Press", onSlot);
                UILabel label   = ConstData.GetChildTransform(slot.transform, "Label").GetComponent<UILabel>();
                label.text      = Language.Get("MonsterTeamPossible", "Ui");   
            }

            System.Collections.Generic.List<Deck> list = info.ListDeck;
            // Places each deck entry into the slot named by deck.Slot, overriding the empty state
            // set above.
            for (int i = 0; i < info.MonsterDeckCnt; ++i)
            {
                Deck deck       = info.GetMonsterDeck(i);
                MonsterData data= deck.GetMonsterData();

                if (deck.IsHero)
                {
                    // The hero slot is looked up by "HeroSlot" + deck.Slot, so a hero's Slot value
                    // must match one of the HeroSlot6..8 names.
                    GameObject heroSlot  = child.transform.FindChild("HeroSlot" + deck.Slot).gameObject;
                    GameObject onSlot    = heroSlot.transform.FindChild("OnHeroSlot").gameObject;
                    heroSlot.transform.FindChild("EmptyHeroSlot").gameObject.SetActive(false);
                    onSlot.SetActive(true);
                    GameObject heroSkill1   = ConstData.GetChildTransform(heroSlot.transform, "Slot1").gameObject;
                    GameObject heroSkill2   = ConstData.GetChildTransform(heroSlot.transform, "Slot2").gameObject;
                    // Shrinks the hero card and its two skill icons and stacks the skill icons at
                    // fixed heights above it.
                    onSlot.transform.localScale = new Vector3(0.9f, 0.9f, 1.0f);
                    heroSkill1.transform.localPosition = new Vector3(0.0f, 210.0f, 0.0f);
                    heroSkill2.transform.localPosition = new Vector3(0.0f, 110.0f, 0.0f);
                    heroSkill1.transform.localScale = new Vector3(0.9f, 0.9f, 1.0f);
                    heroSkill2.transform.localScale = new Vector3(0.9f, 0.9f, 1.0f);
                    onSlot.transform.FindChild("Icon").SendMessage("SetMonsterDeck", deck);
                    MonsterInfoSlotScript monInfo   = onSlot.transform.FindChild("Icon").GetComponent<MonsterInfoSlotScript>();
                    onSlot.transform.FindChild("Icon").GetComponent<LongTouch>().CallBackParam = LongPressMonsterTeam;
                    onSlot.transform.FindChild("txtCostNum").GetComponent<UILabel>().text = data.Cost.ToString();

                    // The active skill icon is loaded by DNA type, and the passive one by the same
                    // name with a "PS_" prefix.
                    heroSkill1.GetComponent<UI2DSprite>().sprite2D      = Resources.Load<Sprite>("Common/Icon/HeroSkill/" + data.strDnaType);
                    heroSkill2.GetComponent<UI2DSprite>().sprite2D = Resources.Load<Sprite>("Common/Icon/HeroSkill/PS_" + data.strDnaType);
                    if (null == heroSkill2.GetComponent<UI2DSprite>().sprite2D)
                    {
                        // A missing passive icon falls back to the PS_NONEPS sprite, so the slot
                        // never shows an empty image.
                        heroSkill2.GetComponent<UI2DSprite>().sprite2D = Resources.Load<Sprite>("Common/Icon/HeroSkill/PS_NONEPS");
                    }
                }
                else 
                {
                    GameObject slot     = child.transform.FindChild("Slot" + deck.Slot).gameObject;
                    GameObject onSlot   = slot.transform.FindChild("OnSlot").gameObject;
                    onSlot.gameObject.SetActive(true);
                    slot.transform.FindChild("EmptySlot").gameObject.SetActive(false);

                    GameObject icon     = onSlot.transform.FindChild("Icon").gameObject;
                    // Unlike hero icons, a monster icon click passes the enclosing slot. This
                    // routes it to the "Slot" branch of OnPress.
                    icon.GetComponent<UIEventTrigger>().onClick = ConstData.CreateDelegate(this, "Press", slot);
                    MonsterInfoSlotScript monInfo = onSlot.transform.FindChild("Icon").GetComponent<MonsterInfoSlotScript>();
                    icon.SendMessage("SetMonsterDeck", deck);
                    onSlot.transform.FindChild("Icon").GetComponent<LongTouch>().CallBackParam = LongPressMonsterTeam;
                    icon.GetComponent<UI2DSprite>().MakePixelPerfect();

                    GameObject skills = icon.transform.FindChild("SkillControl").gameObject;

                    // Fills up to three skill icons from the monster's skills. For example, two
                    // skills fill Skill0 and Skill1 and clear Skill2.
                    for (int k = 0; k < 3; ++k)
                    {
                        GameObject skillObj = skills.transform.FindChild("Skill" + k).gameObject;

                        if (monInfo.Info.ContainSkill.Count > k)
                        {
                            NormalSkillInfo sd = monInfo.Info.ContainSkill[k];
                            skillObj.GetComponent<UI2DSprite>().sprite2D = Singleton<DataManager>.Instance.GetNormalSkill(sd.Skill.ToString());
                        }
                        else
                        {
                            skillObj.GetComponent<UI2DSprite>().sprite2D = null;
                        }
                    }
                }
            }

            // Shows the deck's current cost over the total cost allowed, for example "12/20".
            bar.transform.FindChild("txtCostNum").GetComponent<UILabel>().text = info.CurrentDeckCost.ToString() + "/" + Singleton<GameManager>.Instance.TotalCost.ToString();

            UILabel[] gauge     = { bar.transform.FindChild("txtTrouble").GetComponent<UILabel>(),
                                    bar.transform.FindChild("txtCost").GetComponent<UILabel>(), 
                                    bar.transform.FindChild("txtTroubleNum").GetComponent<UILabel>() };
            bar.transform.FindChild("txtCost").GetComponent<UILabel>().text = Language.Get("Cost", "Ui");

            gauge[0].text       = Language.Get("TroublePercent", "Ui");

            // fPer is the deck cost as a ratio of the allowed cost. Bands: up to 0.8 normal
            // (green), up to 1.0 warning (yellow), up to 1.2 danger (red).
            float fPer          = Singleton<GameManager>.Instance.GetCostGage(info.CurrentDeckCost);
            UISprite gaugeBar   = bar.transform.FindChild("Gage").GetComponent<UISprite>();
            if (fPer <= 0.8f)
            {
                gaugeBar.spriteName = "GageNormal";
                gauge[2].color      = Color.green;
                bar.transform.FindChild("txtCost").GetComponent<UILabel>().color = Color.green;
                bar.transform.FindChild("txtCostNum").GetComponent<UILabel>().color = Color.green;
                gauge[2].text       = string.Format("{0}%", gen.iDeck80);
            }
            else if (fPer <= 1.0f)
            {
                gaugeBar.spriteName = "GageWarning";
                gauge[2].color      = Color.yellow;
                bar.transform.FindChild("txtCost").GetComponent<UILabel>().color = Color.yellow;
                bar.transform.FindChild("txtCostNum").GetComponent<UILabel>().color = Color.yellow;
                gauge[2].text       = string.Format("{0}%", gen.iDeck100);
                // When the generator gives no trouble percentage for the 80 to 100 percent band,
                // the gauge keeps the normal green look even though the text shows that value.
                if(0 >= gen.iDeck100)
                {
                    gaugeBar.spriteName = "GageNormal";
                    gauge[2].color      = Color.green;
                    bar.transform.FindChild("txtCost").GetComponent<UILabel>().color = Color.green;
                    bar.transform.FindChild("txtCostNum").GetComponent<UILabel>().color = Color.green;
                }
            }
            else if (fPer <= 1.2f)
            {
                gaugeBar.spriteName = "GageDanger";
                gauge[2].color      = Color.red;
                bar.transform.FindChild("txtCost").GetComponent<UILabel>().color = Color.red;
                bar.transform.FindChild("txtCostNum").GetComponent<UILabel>().color = Color.red;
                gauge[2].text       = string.Format("{0}%", gen.iDeck120);
            }

            // The bar is scaled so that 1.2 fills it. For example, fPer 0.6 gives fillAmount 0.5.
            gaugeBar.fillAmount = fPer / 1.20f;

            // The hammer speeds up linearly above 80 percent: TimeScale = 1 + (fPer - 0.8) * 22.5.
            // For example, 1.0 gives 5.5 and 1.2 gives 10.
            float fStartPer     = 0.80f;
            float fDestPer      = 40.0f - 17.5f;
            if (fPer <= 0.8f)
            {
                hammer.state.TimeScale = 1.0f;
            }
            else
            {
                hammer.state.TimeScale = 1.0f + (fPer - fStartPer) * fDestPer;
            }
        }

        // Saves the decks once all pages have been rebuilt from them.
        Singleton<GameManager>.Instance.SaveDeck();

        // In PvP only Team4 stays visible and the arrows are hidden, so the deck cannot be
        // switched. Otherwise Team4 is hidden and the arrows are set up for the selected deck.
        if (Singleton<GameManager>.Instance.IsPvp)
        {
            m_oControlTeam.transform.localPosition = new Vector3(-3947.4f, -13.15f, 0.0f);
            transform.FindChild("DirLt").gameObject.SetActive(false);
            transform.FindChild("DirRt").gameObject.SetActive(false);
           
            for (int i = 0; i < 4; i++)
            {
                m_oControlTeam.transform.FindChild("Team" + i).gameObject.SetActive(false);
            }
            
        }
        else
        {
            m_oControlTeam.transform.FindChild("Team4").gameObject.SetActive(false);
            StartTeamEffect();
        }

        // Started in both modes. The coroutine's loop only runs while IsPvp is true.
        StartCoroutine(ViewPvpTime());
    }

    /// <summary>
    /// Refreshes the PvP timer and count labels once per second while in PvP. Each pass calls
    /// ViewStringPvpTime, which can also advance the count.
    /// </summary>
    IEnumerator ViewPvpTime()
    {
        // Waits one frame so that OnInit finishes before the first refresh.
        yield return null;

        while (Singleton<GameManager>.Instance.IsPvp)
        {
            m_tPvpTime.text = ViewStringPvpTime();
            if (Singleton<DataManager>.Instance.Config.PvpMaxRage <= m_sUserInfo.Usb)
            {
                m_tPvpTime.text = "MAX";
            }

            // Counts above 99 show "+99" instead of the exact value, for example "+99/10" when the
            // max is 10.
            if (99 < m_sUserInfo.Usb)
            {
                m_tUsbCnt.text = string.Format("+99/{0}", MenuData.Config.PvpMaxRage);
            }
            else
            {
                m_tUsbCnt.text = string.Format("{0}/{1}", m_sUserInfo.Usb, MenuData.Config.PvpMaxRage);
            }

            yield return new WaitForSeconds(1.0f);
        }
    }

    /// <summary>
    /// Returns "mm:ss" until the next point regenerates, "MAX" when the count is at the configured
    /// max, or empty when no regen is pending. It also applies a due regen: it adds one point and
    /// moves the next regen an hour later. Since ViewPvpTime calls it once per second, at most one
    /// point is added per call.
    /// </summary>
    public string ViewStringPvpTime()
    {
        if (Singleton<GameManager>.Instance.PvpRegenStart <= 0)
        {
            return string.Empty;
        }

        // PvpRegenStart is read as Unix seconds, converted from the 1970 epoch and compared with
        // the current time in UTC.
        DateTime regenTime = new DateTime(1970, 1, 1, 0, 0, 0).AddSeconds(Singleton<GameManager>.Instance.PvpRegenStart);
        DateTime nowTime = Singleton<GameManager>.Instance.NowTime.ToUniversalTime();

        if (nowTime >= regenTime)
        {
            if (Singleton<DataManager>.Instance.Config.PvpMaxRage <= m_sUserInfo.Usb)
            {
                // At max, the regen timestamp is cleared, so later calls return empty until
                // something sets it again.
                Singleton<GameManager>.Instance.PvpRegenStart = 0;
            }
            else
            {
                m_sUserInfo.Usb++;
                Singleton<GameManager>.Instance.PvpRegenStart += (60 * 60);
            }
        }

        // The span uses the regen time read on entry, before any one-hour advance above.
        TimeSpan span = regenTime - nowTime;
        // Only minutes and seconds are formatted. For example, 59 min 5 s shows "59:05", and any
        // hours part is not shown.
        string strTime = string.Format("{0:00}:{1:00}", span.Minutes, span.Seconds);

        if (Singleton<DataManager>.Instance.Config.PvpMaxRage <= m_sUserInfo.Usb)
        {
            strTime = "MAX";
        }

        return strTime;
    }

    /// <summary>
    /// Chooses which half of the panel is used. PvP keeps the top controls and hides the lower
    /// description. Normal play hides the top anchor and the lower PvP controls and fades the side
    /// menu in.
    /// </summary>
    private void SetPvpState(GameObject oBottomAnchor)
    {
        if (Singleton<GameManager>.Instance.IsPvp)
        {
            GameObject oUnderBack = oBottomAnchor.transform.FindChild("UnderBack").gameObject;
            oUnderBack.SetActive(false);
            m_sManager.TotalFade(true);
            m_sManager.SetBtnHome(true);
            m_sManager.BtFade(true);
            
        }
        else
        {
            GameObject oUpAnchor = transform.FindChild("UpAnchor").gameObject;
            GameObject oUnderAnchor = oBottomAnchor.transform.FindChild("PvpControl").gameObject;
            oUpAnchor.SetActive(false);
            oUnderAnchor.SetActive(false);
            m_sManager.SideFadeIn();
        }
    }

    /// <summary>
    /// Runs after the strip settles on a deck, whether from a snap in Update, the end of an arrow
    /// tween, or OnInit. It plays the team effect once and sets the arrows for the current deck:
    /// DirRt is hidden at deck 3 and DirLt at deck 0.
    /// </summary>
    public void StartTeamEffect()
    {
        GameObject objEffect    = transform.FindChild("TeamEffect").gameObject;
        // Plays animation "A" once on track 0, without looping.
        objEffect.GetComponent<SkeletonAnimation>().state.SetAnimation(0, "A", false);
        transform.FindChild("DirLt").gameObject.SetActive(true);
        transform.FindChild("DirRt").gameObject.SetActive(true);
        transform.FindChild("DirLt").GetComponent<BoxCollider>().size = new Vector3(100, 100, 0);
        transform.FindChild("DirRt").GetComponent<BoxCollider>().size = new Vector3(100, 100, 0);
        if (3 <= Singleton<GameManager>.Instance.SelectDeck)
        {
            transform.FindChild("DirRt").gameObject.SetActive(false);
        }

        if (0 >= Singleton<GameManager>.Instance.SelectDeck)
        {
            transform.FindChild("DirLt").gameObject.SetActive(false);
        }

        SetQuestBtn();
    }

    /// <summary>
    /// Snaps the strip after a drag. Once 0.1 s pass with no drag event, it moves toward the target
    /// page at 3000 units per second. On arrival it commits SelectDeck and replays the team effect.
    /// </summary>
    private void Update()
    {
        m_fDragTime += Time.deltaTime;
        if (m_fDragTime > 0.1f)
        {
            if (false == m_bCompleteMove)
            {
                Vector3 start = m_oControlTeam.transform.localPosition;
                Vector3 dest = new Vector3(m_iTargetGo * -TEAM_WIDTH, 0.0f, 0.0f);
                m_oControlTeam.transform.localPosition = Vector3.MoveTowards(start, dest, Time.deltaTime * 3000.0f);
                // MoveTowards returns the exact target once it is within one step, so this check
                // ends the snap.
                if (dest == m_oControlTeam.transform.localPosition)
                {
                    m_bCompleteMove = true;
                    Singleton<GameManager>.Instance.SelectDeck = m_iTargetGo;
                    D.log(Singleton<GameManager>.Instance.SelectDeck);
                    StartTeamEffect();
                }
            }
        }

        // The back key is checked every frame, whether or not a snap is running.
        InputBack();
    }

    /// <summary>
    /// Escape returns to the main menu only while m_bTouch is true and not during the menu tutorial
    /// stage.
    /// </summary>
    private void InputBack()
    {
        if (false == Input.GetKeyDown(KeyCode.Escape))
            return;

        if (false == m_bTouch)
            return;

        if (true == Singleton<GameManager>.Instance.IsMenuTutorialStage)
            return;

        m_sManager.SetState(STATE.Main);
    }

    /// <summary>
    /// Drags move the strip by the horizontal delta only outside PvP and the tutorial. It then
    /// picks the nearest deck as the snap target: f = x/1000 - 0.5, truncated toward zero and
    /// negated. For example, x -1600 gives f -2.1 and target 2, while x -1400 gives -1.9 and target
    /// 1.
    /// </summary>
    public void OnDrag(Vector2 vPos)
    {
        if (true == Singleton<GameManager>.Instance.IsMenuTutorialStage)
        {
            return;
        }

        if (false == Singleton<GameManager>.Instance.IsPvp)
        {
            Vector3 currentPos = m_oControlTeam.transform.localPosition;
            currentPos.x += vPos.x;
            m_oControlTeam.transform.localPosition = currentPos;

            float f = (currentPos.x / TEAM_WIDTH) - 0.5f;
            m_iTargetGo = ((int)f) * -1;
            if (0 >= m_iTargetGo)
            {
                m_iTargetGo = 0;
            }
            if (3 <= m_iTargetGo)
            {
                m_iTargetGo = 3;
            }
            // Each drag event resets the timer, so Update only snaps after dragging pauses.
            m_fDragTime = 0.0f;
            m_bCompleteMove = false;
        }        
    }

    /// <summary>
    /// Handles every button and slot press on this panel. It saves the decks first and plays the
    /// button sound, then branches on the pressed object's name.
    /// </summary>
    public override void OnPress(GameObject oBtn)
    {
        Singleton<GameManager>.Instance.SaveDeck();
        Singleton<SoundManager>.Instance.PlayBtn(SFXINDEX.BUTTONSELECT);

        // The arrows are re-enabled on any press outside PvP. The arrow branches below and
        // StartTeamEffect hide them again at the ends.
        if (false == Singleton<GameManager>.Instance.IsPvp)
        {
            transform.FindChild("DirLt").gameObject.SetActive(true);
            transform.FindChild("DirRt").gameObject.SetActive(true);
            transform.FindChild("DirLt").GetComponent<BoxCollider>().size = new Vector3(100, 100, 0);
            transform.FindChild("DirRt").GetComponent<BoxCollider>().size = new Vector3(100, 100, 0);
        }
     
        if ("BtnMain" == oBtn.name)
        {
            m_sManager.SetState(STATE.Main);
        }
        else if ("BtnRt0" == oBtn.name)
        {
            m_sManager.SetState(STATE.MonsterUpgrade);
        }
        else if ("BtnRt2" == oBtn.name)
        {
            m_sManager.SetState(STATE.MonsterInventory);
        }
        else if ("DirRt" == oBtn.name)
        {
            // Moves one deck right. Reaching deck 3 hides DirRt. A press past 3 clamps back to 3
            // and returns without a tween.
            Singleton<GameManager>.Instance.SelectDeck++;
            if (3 <= Singleton<GameManager>.Instance.SelectDeck)
            {
                transform.FindChild("DirRt").gameObject.SetActive(false);
            }
            if (4 <= Singleton<GameManager>.Instance.SelectDeck)
            {
                Singleton<GameManager>.Instance.SelectDeck = 3;
                return;
            }

            // Tweens the strip's local position over 0.5 s, and StartTeamEffect is called on this
            // panel when it finishes.
            Hashtable moveto = new Hashtable();
            moveto["position"] = new Vector3(Singleton<GameManager>.Instance.SelectDeck * -TEAM_WIDTH, 0.0f, 0.0f);
            moveto["islocal"] = true;
            moveto["time"] = 0.5f;
            moveto["oncomplete"] = "StartTeamEffect";
            moveto["oncompletetarget"] = gameObject;
            iTween.MoveTo(m_oControlTeam, moveto);            
        }
        else if ("DirLt" == oBtn.name)
        {
            // Mirror of DirRt: reaching deck 0 hides DirLt, and going below 0 clamps to 0 without
            // a tween.
            Singleton<GameManager>.Instance.SelectDeck--;
            if (0 >= Singleton<GameManager>.Instance.SelectDeck)
            {
                transform.FindChild("DirLt").gameObject.SetActive(false);
            }
            if (0 > Singleton<GameManager>.Instance.SelectDeck)
            {
                Singleton<GameManager>.Instance.SelectDeck = 0;
                return;
            }

            Hashtable moveto = new Hashtable();
            moveto["position"] = new Vector3(Singleton<GameManager>.Instance.SelectDeck * -TEAM_WIDTH, 0.0f, 0.0f);
            moveto["islocal"] = true;
            moveto["time"] = 0.5f;
            moveto["oncomplete"] = "StartTeamEffect";
            moveto["oncompletetarget"] = gameObject;
            iTween.MoveTo(m_oControlTeam, moveto);           
        }
        else if ("BtnTabPvpEnter" == oBtn.name)
        {
            m_sManager.SetState(STATE.PvpSelect);
        }
        else if ("BtnUsb" == oBtn.name)
        {
            MenuData.ShopCategory = ShopCategory.USB;
            m_sManager.SetPopupState(PopupState.Shop);
        }
        else
        {
            // Order matters here: "EmptyHeroSlot" and "Icon" names also contain "Slot", so they
            // must be tested before the generic slot branch.
            if (oBtn.name.Contains("EmptyHeroSlot"))
            {
                GameObject parentSlot = oBtn.transform.parent.gameObject;
                // The index comes from the parent's name, for example "HeroSlot7" gives 7.
                string sSlotNumber = parentSlot.name.Replace("HeroSlot", string.Empty);
                MenuData.DeckIndex = int.Parse(sSlotNumber);

                MenuData.MonsterSelectGroup = MONSTERGROUP.HERO;
                MenuData.SelectMonsterState = MonsterSelectState.Add;

            }
            else if (oBtn.name.Contains("Icon"))
            {
                // A hero icon sits under OnHeroSlot, so its grandparent is the HeroSlotN object
                // that carries the index.
                GameObject parentSlot = oBtn.transform.parent.transform.parent.gameObject;
                string sSlotNumber = parentSlot.name.Replace("HeroSlot", string.Empty);
                MenuData.DeckIndex = int.Parse(sSlotNumber);

                MenuData.MonsterSelectGroup = MONSTERGROUP.HERO;
                Transform tHs       = oBtn.transform;
                MenuData.DeckSelectMonster = tHs.GetComponent<MonsterInfoSlotScript>().MonsterDeck;
                // Hero slot 6 is treated as the leader, so pressing its icon selects a leader
                // change rather than a plain change.
                if ("6" == sSlotNumber)
                {
                    MenuData.SelectMonsterState = MonsterSelectState.LeaderChange;
                }
                else
                {
                    MenuData.SelectMonsterState = MonsterSelectState.Change;
                }
            }
            else if (oBtn.name.Contains("Slot"))
            {
                // Monster slots arrive as the slot object itself, so "Slot3" gives index 3. An
                // active EmptySlot means an add, otherwise the current monster is recorded for a
                // change.
                string sSlotNumber  = oBtn.name.Replace("Slot", string.Empty);
                MenuData.DeckIndex  = int.Parse(sSlotNumber);

                MenuData.MonsterSelectGroup = MONSTERGROUP.MONSTER;
                if (true == oBtn.transform.FindChild("EmptySlot").gameObject.activeSelf)
                {
                    MenuData.SelectMonsterState = MonsterSelectState.Add;
                }
                else
                {

                    Transform trans = ConstData.GetChildTransform(oBtn.transform.FindChild("OnSlot"), "Icon");
                    MenuData.DeckSelectMonster = trans.GetComponent<MonsterInfoSlotScript>().MonsterDeck;
                    MenuData.SelectMonsterState = MonsterSelectState.Change;
                }
            }
            // The monster select popup opens after any press that reaches this branch, including
            // one whose name matched none of the tests above.
            m_sManager.SetPopupState(PopupState.MonsterSelect);
        }
    }

    private void ChargeGold()
    {
        MenuData.ShopCategory = ShopCategory.Gold;
        m_sManager.SetPopupState(PopupState.Shop);
    }

    /// <summary>
    /// Hooked to LongTouch on slot icons. It hides the panel by scaling it to zero instead of
    /// deactivating it, and records the monster's data and info in MenuData. It then opens the
    /// monster info view without the home button.
    /// </summary>
    void LongPressMonsterTeam(GameObject oBtn)
    {
        transform.localScale = Vector3.zero;
        MenuData.InfoMonsterData = oBtn.GetComponent<MonsterInfoSlotScript>().GetMonsterData;
        MenuData.ConfirmMonster = oBtn.GetComponent<MonsterInfoSlotScript>().Info;
        m_sManager.SetBtnHome(false);
        m_sManager.GoMonsterInfo(MenuData.InfoMonsterData);
    }

    /// <summary>
    /// Stores in m_tBtn the "EmptySlot" transform that ConstData.GetChildTransform finds under the
    /// currently selected team page.
    /// </summary>
    public void EmptySlot()
    {
        Transform team = ConstData.GetChildTransform(transform, "Team" + Singleton<GameManager>.Instance.SelectDeck);
        Transform btComp = ConstData.GetChildTransform(team, "EmptySlot");
        m_tBtn = btComp;
    }

    /// <summary>
    /// Checks the first three monster slots of the selected team, or only two when product 2 is not
    /// owned. It stores in m_tBtn the first slot that has no Icon or holds a monster whose base
    /// element is not ELEMENT.T.
    /// </summary>
    public void NotTreeSlot()
    {
        int iSlotCnt = 3;
        if (false == Singleton<GameManager>.Instance.HaveProduct(2))
        {
            iSlotCnt = 2;
        }

        Transform team = ConstData.GetChildTransform(transform, "Team" + Singleton<GameManager>.Instance.SelectDeck);
        for (int i = 0; i < iSlotCnt; ++i)
        {
            Transform slot = ConstData.GetChildTransform(team, "Slot" + i);
            Transform icon = ConstData.GetChildTransform(slot, "Icon");
            if (null != icon)
            {
                MonsterInfo info = icon.GetComponent<MonsterInfoSlotScript>().Info;
                MonsterData data = info.GetMonsterData();
                if (ELEMENT.T != data.BaseElement)
                {
                    m_tBtn = slot;
                    return;
                }

            }
            else
            {
                m_tBtn = slot;
                return;
            }
        }

        // Every checked slot held an ELEMENT.T monster, so no slot is stored.
        m_tBtn = null;
    }
}
