/*
 * Runs the main menu screen. OnInit resets menu state and fills the six product machines, the
 * generator and the MP generator from fixed sample entries until the sample stage is cleared, and
 * from the player's own machines after that. It then spawns the current deck's monsters, builds
 * the assist character and quest icon, and routes every button to OnPress under the "Press"
 * handler. A Spine skeleton drives the side submenu: SetSideMenu plays its open or hide animation,
 * and animation start/end callbacks keep m_bOpenSub and m_bCompleteSubAni in step; LateUpdate
 * closes the open submenu when a touch is released. Button wiring is spread over the next two
 * frames, and a coroutine polls research status every second while the menu state stays Main.
 */
using Spine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using VoxelBusters.NativePlugins;

public class PanelMainScript : PanelBaseScript
{
    private const string m_strQuestReadyAni = "A";
    private const string m_strQuestIngAni = "B";
    private const string m_strQuestCompleteAni = "C";
    private const string m_strQuestNoneAni = "00";
    /// <summary>
    /// Cleared when the display or hide animation starts and set when it ends. The arrow button and
    /// the auto-close in LateUpdate both require it, so the submenu cannot be toggled while it is
    /// still animating.
    /// </summary>
    public bool m_bCompleteSubAni;
    /// <summary>
    /// Becomes true only when the display animation has ended, and false when the hide animation
    /// has ended.
    /// </summary>
    public bool m_bOpenSub;
    private SkeletonAnimation m_sSub;
    /// <summary>
    /// Touch count from the previous LateUpdate. Comparing it with the current count detects the
    /// frame in which every touch was released.
    /// </summary>
    private int m_iPreTouch;
    /// <summary>
    /// Seconds left before the assist switches to another random idle. UpdateAssist counts it down
    /// and SetRandIdle resets it.
    /// </summary>
    private float m_fAssistTime;
    private SkeletonAnimation m_sAssist;
    private UILabel m_tPvpTime;
    private UILabel m_tUsbCnt;
    /// <summary>
    /// Set when the community list popup opens from the submenu. While it is true, SubMenuNewMark
    /// removes the arrow badge instead of creating one; only OnInit clears it here.
    /// </summary>
    public bool CommunityListOpen;
    private SkeletonAnimation m_sQuestIcon;
    private static GameServices.GameServiceViewClosed rd;

    public bool IsSubOpen
    {
        get
        {
            return this.m_bOpenSub;
        }
    }

    public override void OnInit()
    {
        // OnInit clears the PVP flag, which PvpEnterOk sets when the player goes to the PVP team
        // screen.
        Singleton<GameManager>.Instance.IsPvp = false;
        MenuData.InitData();
        this.CommunityListOpen = false;
        base.gameObject.SetActive(true);
        base.transform.localPosition = Vector3.zero;
        base.transform.localScale = Vector3.one;
        MenuData.DeckUpgradeMonster = null;
        this.m_sManager.m_oCommonBg.transform.FindChild("BackEffect").GetComponent<SkeletonAnimation>().enabled = true;
        this.m_sManager.TotalFade(false);
        this.m_sSub = base.transform.FindChild("MainSub").GetComponent<SkeletonAnimation>();
        this.m_bOpenSub = false;
        // The panel always starts with the submenu in its hidden idle pose.
        this.m_sSub.state.SetAnimation(0, "A_hide_idle", false);
        // The state's string form is compared with animation names. When display or hide starts,
        // the completion flag drops, and input that depends on it is ignored until the matching
        // End callback below.
        this.m_sSub.state.Start += ((Spine.AnimationState state, int trackIndex) => {
            string a = state.ToString();
            if ("B_display" == a || "D_hide" == a)
            {
                this.m_bCompleteSubAni = false;
            }
        });
        // Records whether the submenu finished opening or closing. SetSideMenu registers its own
        // End handler as well, which also refreshes the badges.
        this.m_sSub.state.End += ((Spine.AnimationState state, int trackIndex) => {
            string a = state.ToString();
            if ("B_display" == a)
            {
                this.m_bOpenSub = true;
                this.m_bCompleteSubAni = true;
            }
            if ("D_hide" == a)
            {
                this.m_bOpenSub = false;
                this.m_bCompleteSubAni = true;
            }
        });
        this.m_sManager.m_oCommonBg.SetActive(false);
        base.transform.FindChild("ControlField").gameObject.SetActive(true);
        ConstData.SetEnableBoxCollider(base.gameObject, true);
        GameObject oBottomAnchor = base.transform.FindChild("BottomAnchor").gameObject;
        GameObject oBtnEvent = oBottomAnchor.transform.FindChild("BtnEvent").gameObject;
        oBtnEvent.SetActive(true);
        ConstData.SetBtn(oBtnEvent, "BtnEvent", "Press", this);
        GameObject oLeftAncho = base.transform.FindChild("LeftAnchor").gameObject;
        GameObject oBtnGoogleAchieve = oLeftAncho.transform.FindChild("BtnGoogleAchieve").gameObject;
        // The achievements button is wired only when it is already active in the hierarchy.
        if (oBtnGoogleAchieve.activeInHierarchy)
        {
            ConstData.SetBtn(oLeftAncho, "BtnGoogleAchieve", "Press", this);
        }

        // This coroutine keeps running for as long as the menu state is Main.
        base.StartCoroutine(this.StartMainResearchInfo());
        GameObject oProductObject = base.transform.FindChild("PanelProductObject").gameObject;
        // Six slots, Machine0 to Machine5, matching the name-to-object map in OnPress.
        for (int i = 0; i < 6; i++)
        {
            GameObject oProduct = oProductObject.transform.FindChild("Machine" + i).gameObject;
            oProduct.transform.FindChild("Lock").gameObject.SetActive(false);
            oProduct.transform.FindChild("txtLv").transform.localPosition = new Vector3(0f, 52f, 0f);
            oProduct.transform.GetComponent<UIEventTrigger>().onClick = ConstData.CreateDelegate(this, "Press", oProduct);
            // Until the sample stage is cleared, every slot shows product entry 4 as a preview
            // instead of the player's own data.
            if (!Singleton<GameManager>.Instance.IsClearSampleStage)
            {
                ProductData _pData = Singleton<DataManager>.Instance.GetProductInfo(4);
                oProduct.SendMessage("SetProductInfo", _pData);
            }
            else
            {
                // Owned slots get their product data, an empty level text and green text; unowned
                // slots get the empty product look, "Lock" text and grey.
                if (Singleton<GameManager>.Instance.HaveProduct(i))
                {
                    ProductData _pData = Singleton<GameManager>.Instance.GetProduct(i);
                    oProduct.SendMessage("SetProductInfo", _pData);
                    oProduct.transform.FindChild("txtLv").GetComponent<UILabel>().text = string.Empty;
                    oProduct.transform.FindChild("txtLv").GetComponent<UILabel>().color = Color.green;
                }
                else
                {
                    if (Singleton<DataManager>.Instance.IsProductLock(i))
                    {
                        oProduct.transform.FindChild("Lock").gameObject.SetActive(false);
                    }
                    oProduct.SendMessage("SetProductNon");
                    oProduct.transform.FindChild("txtLv").GetComponent<UILabel>().text = "Lock";
                    oProduct.transform.FindChild("txtLv").GetComponent<UILabel>().color = new Color(0.5f, 0.5f, 0.5f);
                }
                oProduct.transform.FindChild("New").gameObject.SetActive(false);
                if (Singleton<DataManager>.Instance.IsProductLock(i) && !Singleton<GameManager>.Instance.HaveProduct(i))
                {
                    oProduct.transform.FindChild("Lock").gameObject.SetActive(false);
                }
                if (!Singleton<GameManager>.Instance.HaveProduct(i))
                {
                    oProduct.transform.FindChild("New").gameObject.SetActive(false);
                }
            }
        }
        GameObject oGenerator = oProductObject.transform.FindChild("Generator").gameObject;
        GeneratorData _gData;
        // Same preview rule as the products: fixed sample entries (generator 9, MP generator 4)
        // before the sample stage is cleared, otherwise the levels stored in DicHaveMachine.
        if (!Singleton<GameManager>.Instance.IsClearSampleStage)
        {
            _gData = Singleton<DataManager>.Instance.GetGeneratorInfo(9);
        }
        else
        {
            _gData = Singleton<DataManager>.Instance.GetGeneratorInfo(Singleton<GameManager>.Instance.DicHaveMachine["Generator"]);
        }
        oGenerator.SendMessage("SetGenerator", _gData);
        oGenerator.transform.GetComponent<UIEventTrigger>().onClick = ConstData.CreateDelegate(this, "Press", oGenerator);
        oGenerator.transform.FindChild("New").gameObject.SetActive(false);
        GameObject oMpGenerator = oProductObject.transform.FindChild("MpGenerator").gameObject;
        MpGeneratorData _mgData;
        if (!Singleton<GameManager>.Instance.IsClearSampleStage)
        {
            _mgData = Singleton<DataManager>.Instance.GetMpGeneratorInfo(4);
        }
        else
        {
            _mgData = Singleton<DataManager>.Instance.GetMpGeneratorInfo(Singleton<GameManager>.Instance.DicHaveMachine["MpGenerator"]);
        }
        oMpGenerator.SendMessage("SetMpGenerator", _mgData);
        oMpGenerator.transform.GetComponent<UIEventTrigger>().onClick = ConstData.CreateDelegate(this, "Press", oMpGenerator);
        oMpGenerator.transform.FindChild("New").gameObject.SetActive(false);
        // Removes monsters left from an earlier OnInit. Destroy is deferred to the end of the
        // frame, so childCount does not change during the loop and each old child is reached.
        GameObject oControlMonster = ConstData.GetChildTransform(base.transform, "ControlMonster").gameObject;
        for (int j = 0; j < oControlMonster.transform.childCount; j++)
        {
            UnityEngine.Object.Destroy(oControlMonster.transform.GetChild(j).gameObject);
        }
        this.CreateMainMonster(oControlMonster);
        this.SetAssistType(Singleton<GameManager>.Instance.SelectAssist);
        // Main buttons are wired one frame later, after the panel and manager have settled.
        base.StartCoroutine(this.NextSetBtn());
        base.transform.FindChild("ControlAssist").gameObject.SetActive(true);
        // BtnEvent was activated only so it could be wired; it is hidden again here.
        oBtnEvent.SetActive(false);
        // In the menu tutorial, the assist is hidden and the quest icon, new-mark and daily-event
        // steps are skipped.
        if (Singleton<GameManager>.Instance.IsMenuTutorialStage)
        {
            base.transform.FindChild("ControlAssist").gameObject.SetActive(false);
            return;
        }
        this.SubMenuNewMark();
        // The quest icon is looked up by a search first; if found, it is fetched by its direct
        // path under ControlAssist.
        if (null != ConstData.GetChildTransform(base.transform, "QuestIcon"))
        {
            this.m_sQuestIcon = base.transform.FindChild("ControlAssist").transform.FindChild("QuestIcon").GetComponent<SkeletonAnimation>();
            this.SetQeustAssist();
        }
        this.OnDailyEvent();
    }

    /// <summary>
    /// Runs at most once per login through the static ConstData.m_bLogin flag, and only when data
    /// has loaded and the sample stage is cleared. If a daily event is active, touch is blocked and
    /// the event popup is added.
    /// </summary>
    private void OnDailyEvent()
    {
        if (Singleton<DataManager>.Instance.IsLoadComplete && !ConstData.m_bLogin && Singleton<GameManager>.Instance.IsClearSampleStage)
        {
            ConstData.m_bLogin = true;
            Singleton<SoundManager>.Instance.Play(SFXINDEX.Game_start, false);
            if (Singleton<GameManager>.Instance.EventState != DailyEventState.Non)
            {
                this.m_bOnNotTouch = true;
                this.m_sManager.AddPopup(base.gameObject, AddPopup.DailyEvent);
            }
        }
    }

    /// <summary>
    /// Picks the looping quest icon animation: the tutorial gives "00"; progress with value 0 gives
    /// "A"; Ing gives "B"; Complete gives "C"; None gives "00". The first match wins.
    /// </summary>
    private void SetQeustAssist()
    {
        if (Singleton<GameManager>.Instance.IsMenuTutorialStage)
        {
            this.m_sQuestIcon.state.SetAnimation(0, "00", true);
            return;
        }
        if (int.Equals((int)Singleton<GameManager>.Instance.QuestProgress, 0))
        {
            this.m_sQuestIcon.state.SetAnimation(0, "A", true);
            return;
        }
        if (Singleton<GameManager>.Instance.QuestProgress == QuestState.Ing)
        {
            this.m_sQuestIcon.state.SetAnimation(0, "B", true);
            return;
        }
        if (Singleton<GameManager>.Instance.QuestProgress == QuestState.Complete)
        {
            this.m_sQuestIcon.state.SetAnimation(0, "C", true);
            return;
        }
        if (Singleton<GameManager>.Instance.QuestProgress == QuestState.None)
        {
            this.m_sQuestIcon.state.SetAnimation(0, "00", true);
        }
    }

    /// <summary>
    /// Waits one frame before wiring the main buttons. SetMainBtn waits another frame for the sub
    /// buttons, so those are live two frames after OnInit.
    /// </summary>
    private IEnumerator NextSetBtn()
    {
        yield return null;

        this.SetMainBtn();
    }

    public void SetMainBtn()
    {
        this.m_sManager.SetMainCategoryOn();
        this.m_sManager.SetBtnEvent("Press", this);
        // Button captions come from the "Ui_Btn" language table.
        ConstData.GetChildTransform(base.transform, "BtnPvpName").GetComponent<UILabel>().text = Language.Get("BtnPvpLabel", "Ui_Btn");
        ConstData.GetChildTransform(base.transform, "BtnPictureBookName").GetComponent<UILabel>().text = Language.Get("BtnDicLabel", "Ui_Btn");
        base.StartCoroutine(this.SetSubBtn());
    }

    /// <summary>
    /// PVP and picture book live on the panel itself; the rest are children of the submenu
    /// skeleton. All of them call OnPress through "Press".
    /// </summary>
    private IEnumerator SetSubBtn()
    {
        yield return null;

        ConstData.SetBtn(base.gameObject, "BtnPvp", "Press", this);
        ConstData.SetBtn(base.gameObject, "BtnPictureBook", "Press", this);
        ConstData.SetBtn(this.m_sSub.gameObject, "BtnNotice", "Press", this);
        ConstData.SetBtn(this.m_sSub.gameObject, "BtnAchievement", "Press", this);
        ConstData.SetBtn(this.m_sSub.gameObject, "BtnCommunity", "Press", this);
        ConstData.SetBtn(this.m_sSub.gameObject, "BtnMessage", "Press", this);
        ConstData.SetBtn(this.m_sSub.gameObject, "BtnDic", "Press", this);
        ConstData.SetBtn(this.m_sSub.gameObject, "BtnEtc", "Press", this);
        ConstData.SetBtn(this.m_sSub.gameObject, "BtnArrow", "Press", this);
    }
    /// <summary>
    /// During the menu tutorial, before the sample stage is cleared, the sample tutorial table is
    /// parsed first; the parser is built only for what its constructor does. Deck entries with no
    /// monster info are skipped.
    /// </summary>
    private void CreateMainMonster(GameObject oControlMonster)
    {
        if (Singleton<GameManager>.Instance.IsMenuTutorialStage && !Singleton<GameManager>.Instance.IsClearSampleStage)
        {
            UnityEngine.TextAsset _Table = (UnityEngine.TextAsset)Resources.Load("Tables/Tutorial/TutorialGameSample");
            new ParsingTutorial(TutorialState.GameSample, _Table.text);
        }
        List<Deck> DeckList = Singleton<GameManager>.Instance.CurrentDeck.ListDeck;
        for (int i = 0; i < DeckList.Count; i++)
        {
            Deck deck = DeckList[i];
            MonsterInfo _monsterInfo = deck.GetMonsterInfo();
            if (_monsterInfo == null)
            {
                continue;
            }
            MonsterData monsterData = deck.GetMonsterData();
            // The template monster data takes the owned monster's level before the display object
            // is created.
            monsterData.SetLv(_monsterInfo.Lv);
            GameObject _m = this.m_sManager.CreateMonster(monsterData);
            _m.transform.parent = oControlMonster.transform;
            // Each monster is dropped at a random spot: x in -400..400, y in -80..80 local units.
            _m.transform.localPosition = new Vector3(UnityEngine.Random.Range(-400f, 400f), UnityEngine.Random.Range(-80f, 80f), 0f);
            _m.transform.localScale = Vector3.one;
            UiMonsterScript _mcs = _m.AddComponent<UiMonsterScript>();
            _mcs.Init();
            _mcs.SetMonsterInfo(_monsterInfo);
            // With the collider set, a tap on the monster reaches OnPress, where it is recognised
            // by its parent ControlMonster.
            _mcs.SetCollider(this);
        }
    }
    /// <summary>
    /// If the submenu is fully open when the panel is disabled, the hide animation starts so the
    /// menu does not come back open.
    /// </summary>
    public override void OnDisable()
    {
        if (this.m_bCompleteSubAni && this.m_bOpenSub && null != this.m_sSub)
        {
            this.SetSideMenu(true);
        }
    }

    /// <summary>
    /// Auto-close. When the previous frame had touches (say 1) and this frame has 0, an open,
    /// settled submenu is hidden and the click sound plays. The count is then stored for the next
    /// frame.
    /// </summary>
    private void LateUpdate()
    {
        if (this.m_bCompleteSubAni && 0 < this.m_iPreTouch && Singleton<iPhoneToMouse>.Instance.touchCount == 0 && this.m_bOpenSub)
        {
            this.SetSideMenu(true);
            Singleton<SoundManager>.Instance.Play(SFXINDEX.BUTTONSELECT, false);
        }
        this.m_iPreTouch = Singleton<iPhoneToMouse>.Instance.touchCount;
    }

    /// <summary>
    /// Leaving the menu: pauses the manager, plays the map sound, then changes game state.
    /// </summary>
    private void NextChange()
    {
        this.m_sManager.Pause();
        Singleton<SoundManager>.Instance.Play(SFXINDEX.Ui_map, false);
        Singleton<GameManager>.Instance.ChangeState(true);
    }

    /// <summary>
    /// Every press first plays the select sound. It then runs the first branch whose button name
    /// matches, and each branch returns.
    /// </summary>
    public override void OnPress(GameObject oBtn)
    {
        Singleton<SoundManager>.Instance.Play(SFXINDEX.BUTTONSELECT, false);
        if ("BtnMain" == oBtn.name)
        {
            this.NextChange();
            return;
        }
        // Research notice. A full monster inventory shows a warning. Research in progress and
        // complete goes to hero selection for hero research, otherwise to the network completion
        // request. Research in progress but not complete opens the mixing popup. No research opens
        // the DNA mix screen.
        if ("NotiResearch" == oBtn.name)
        {
            if (Singleton<GameManager>.Instance.IsInvenMonsterOver(true))
            {
                MenuData.WarningState = PopupWarning.MonsterInventory;
                this.m_sManager.AddPopup(base.gameObject, AddPopup.Warning);
                return;
            }
            ResearchInfo Info = this.m_sUserInfo.InfoResearch;
            if (Info.IsResearch)
            {
                if (Info.IsComplete())
                {
                    if (Info.IsHero())
                    {
                        this.m_sManager.SetPopupState(PopupState.HeroMonsterSelect);
                    }
                    else
                    {
                        NetData.SetNetState(NetState.ResearchComplete);
                    }
                }
                else
                {
                    this.m_sManager.SetPopupState(PopupState.DnaMixing);
                }
            }
            else
            {
                this.m_sManager.SetState(STATE.DnaMix);
            }
            return;
        }
        if ("BtnEvent" == oBtn.name)
        {
            this.m_sManager.SetPopupState(PopupState.PackageList);
            return;
        }
        // The BtnRt0 to BtnRt3 shortcuts fade and switch state. The inventory and friend list
        // screens also have their scroll reset.
        if ("BtnRt0" == oBtn.name)
        {
            this.m_sManager.RtFadeInOut();
            this.m_sManager.SetState(STATE.MonsterInventory);
            this.m_sManager.GetPanelBase(STATE.MonsterInventory).GetComponent<PanelInventoryScript>().InitScroll();
            Singleton<SoundManager>.Instance.Play(SFXINDEX.Ui_mon, false);
            return;
        }
        if ("BtnRt1" == oBtn.name)
        {
            this.m_sManager.RtFadeInOut();
            this.m_sManager.SetState(STATE.GachaMain);
            return;
        }
        if ("BtnRt2" == oBtn.name)
        {
            this.m_sManager.RtFadeInOut();
            this.m_sManager.SetState(STATE.FriendList);
            this.m_sManager.GetPanelBase(STATE.FriendList).GetComponent<PanelFriendListScript>().InitScroll();
            return;
        }
        if ("BtnRt3" == oBtn.name)
        {
            this.m_sManager.RtFadeInOut();
            this.m_sManager.SetState(STATE.FreeCharge);
            return;
        }
        if ("ControlAssist" == oBtn.name)
        {
            this.m_sManager.SetPopupState(PopupState.QuestMessage);
            return;
        }
        // The arrow only opens the submenu, and only when no animation is running; closing is
        // handled by LateUpdate on touch release.
        if ("BtnArrow" == oBtn.name)
        {
            if (this.m_bCompleteSubAni && !this.m_bOpenSub)
            {
                this.SetSideMenu(false);
            }
            return;
        }
        if ("Doctor" == oBtn.name)
        {
            oBtn.SendMessage("SetRandState");
            return;
        }
        if ("BtnNotice" == oBtn.name)
        {
            this.m_sManager.SetState(STATE.Notice);
            return;
        }
        if ("BtnAchievement" == oBtn.name)
        {
            this.m_sManager.SetState(STATE.Achievement);
            return;
        }
        if ("BtnCommunity" == oBtn.name)
        {
            this.CommunityListOpen = true;
            this.m_sManager.AddPopup(base.gameObject, AddPopup.CommunityList);
            return;
        }
        if ("BtnMessage" == oBtn.name)
        {
            this.m_sManager.SetState(STATE.Message);
            return;
        }
        if ("BtnDic" == oBtn.name || "BtnPictureBook" == oBtn.name)
        {
            this.m_sManager.SetState(STATE.PictureBook);
            return;
        }
        if ("BtnEtc" == oBtn.name)
        {
            this.m_sManager.RtFadeInOut();
            this.m_sManager.SetState(STATE.Config);
            return;
        }
        if ("FirstPurchase" == oBtn.name)
        {
            MenuData.ShopCategory = ShopCategory.Dp;
            this.m_sManager.SetState(STATE.Shop);
            return;
        }
        // PVP checks run in order: monster inventory, DNA inventory, then the player level against
        // Config.PvpOpenLevel. The first failure shows its popup and stops.
        if ("BtnPvp" == oBtn.name)
        {
            if (Singleton<GameManager>.Instance.IsInvenMonsterOver(true))
            {
                MenuData.WarningState = PopupWarning.MonsterInventory;
                this.m_sManager.AddPopup(base.gameObject, AddPopup.Warning);
                return;
            }
            if (Singleton<GameManager>.Instance.IsInvenDnaOver(true))
            {
                MenuData.WarningState = PopupWarning.DnaInventory;
                this.m_sManager.AddPopup(base.gameObject, AddPopup.Warning);
                return;
            }
            if (MenuData.Config.PvpOpenLevel > this.m_sUserInfo.LEVEL)
            {
                this.m_sManager.CreatePopupMessage(base.gameObject, Language.Get("PvpMessage", "Ui"));
                return;
            }
            this.PvpEnterOk();
            return;
        }
        else if ("UsbCount" == oBtn.name)
        {
            MenuData.ShopCategory = ShopCategory.USB;
            this.m_sManager.SetPopupState(PopupState.Shop);
            return;
        }
        else
        {
            // The button name maps to a product object, whose integer value is then used as the
            // slot index for the stage checks, HaveProduct and DelMachine.
            if (oBtn.name.Contains("Machine"))
            {
                Dictionary<string, INGAMEOBJECT> _btns = new Dictionary<string, INGAMEOBJECT>();
                _btns["Machine0"] = INGAMEOBJECT.Product0;
                _btns["Machine1"] = INGAMEOBJECT.Product1;
                _btns["Machine2"] = INGAMEOBJECT.Product2;
                _btns["Machine3"] = INGAMEOBJECT.Product3;
                _btns["Machine4"] = INGAMEOBJECT.Product4;
                _btns["Machine5"] = INGAMEOBJECT.Product5;
                MenuData.SelectInGameObject = _btns[oBtn.name];
                int i = (int)MenuData.SelectInGameObject;
                Singleton<SoundManager>.Instance.Play(SFXINDEX.Ui_machine, false);
                oBtn.SendMessage("SetSelectView", true);
                MenuData.SelectBtn = oBtn;
                // Slot value 1 needs ViewStage of at least 2, and value 2 needs at least 7.
                // Otherwise a "NotUsing" message appears, and closing it reloads the Main state
                // through Refresh.
                if (i == 1 && !(2 <= this.m_sGameData.ViewStage))
                {
                    this.m_sManager.CreatePopupMessage(base.gameObject, Language.Get("NotUsing", "Ui")).GetComponent<PopupMessageScript>().CallBack = new WWWObject.CompleteCallBack(this.Refresh);
                }
                else
				if (i == 2 && !(7 <= this.m_sGameData.ViewStage))
				{
					this.m_sManager.CreatePopupMessage(base.gameObject, Language.Get("NotUsing", "Ui")).GetComponent<PopupMessageScript>().CallBack = new WWWObject.CompleteCallBack(this.Refresh);
				}
				else if (Singleton<GameManager>.Instance.HaveProduct(i))
				{
					Singleton<GameManager>.Instance.ManagerNew.DelMachine(i);
					oBtn.transform.FindChild("New").gameObject.SetActive(false);
					MenuData.ProductEffect = false;
					m_sManager.SetPopupState(PopupState.MachineUpgrade);
					return;
				}
				else
				{
					m_sManager.SetPopupState(PopupState.ProductPurchase);
					return;
				}
            }
            else if ("Generator" == oBtn.name)
            {
                MenuData.SelectInGameObject = INGAMEOBJECT.Generator;
                oBtn.SendMessage("SetSelectView", true);
                MenuData.SelectBtn = oBtn;
				// The generator and MP generator use new-mark indices 6 and 7, after the product
				// slots 0 to 5.
				Singleton<GameManager>.Instance.ManagerNew.DelMachine(6);
                oBtn.transform.FindChild("New").gameObject.SetActive(false);
                MenuData.ProductEffect = false;
                this.m_sManager.SetPopupState(PopupState.MachineUpgrade);
                return;
            }
            else if ("MpGenerator" == oBtn.name)
            {
                MenuData.SelectInGameObject = INGAMEOBJECT.MpGenarator;
                oBtn.SendMessage("SetSelectView", true);
                MenuData.SelectBtn = oBtn;
				Singleton<GameManager>.Instance.ManagerNew.DelMachine(7);
                oBtn.transform.FindChild("New").gameObject.SetActive(false);
                MenuData.ProductEffect = false;
                this.m_sManager.SetPopupState(PopupState.MachineUpgrade);
                return;
            }
            else if ("ControlMonster" == oBtn.transform.parent.name)
            {
                base.gameObject.SetActive(false);
                MenuData.ConfirmMonster = oBtn.GetComponent<UiMonsterScript>().GetMonsterInfo();
                this.m_sManager.GoMonsterInfo(oBtn.GetComponent<UiMonsterScript>().GetMonsterData());
                return;
            }
            else if ("BtnGoogleAchieve" == oBtn.name)
            {
                // Opens the platform achievements UI; any error string is only logged.
                NPBinding.GameServices.ShowAchievementsUI(delegate(string _error)
                {
                    D.log(_error);
                });
                return;
            }
            return;
        }
    }

    /// <summary>
    /// Used as a popup callback to rebuild the main screen by entering the Main state again.
    /// </summary>
    private void Refresh()
    {
        this.m_sManager.SetState(STATE.Main);
    }

    /// <summary>
    /// Fades the side out, marks the session as PVP, then opens team selection.
    /// </summary>
    private void PvpEnterOk()
    {
        this.m_sManager.SideFadeOut();
        Singleton<GameManager>.Instance.IsPvp = true;
        this.m_sManager.SetState(STATE.MonsterTeam);
    }

    /// <summary>
    /// Opens the shop popup on the gold category.
    /// </summary>
    private void ChargeGold()
    {
        MenuData.ShopCategory = ShopCategory.Gold;
        this.m_sManager.SetPopupState(PopupState.Shop);
    }

    /// <summary>
    /// Starts with the idle animation and the arrow hidden. Each second, while the state is Main,
    /// research in progress switches to "B_ing" and completed research shows the arrow with "C_ok";
    /// the completion check comes second, so it wins.
    /// </summary>
    private IEnumerator StartMainResearchInfo()
    {
        GameObject oNotiResearch = ConstData.GetChildTransform(base.transform, "NotiResearch").gameObject;
        SkeletonAnimation sNotiAni = oNotiResearch.transform.FindChild("Animation").GetComponent<SkeletonAnimation>();
        sNotiAni.AnimationName = "A_idle";
        oNotiResearch.transform.FindChild("Arrow").gameObject.SetActive(false);
        while (MenuData.IsState(STATE.Main))
        {
            ResearchInfo rInfo = this.m_sUserInfo.InfoResearch;
            if (rInfo.IsResearch)
            {
                sNotiAni.AnimationName = "B_ing";
            }
            if (rInfo.IsComplete())
            {
                oNotiResearch.transform.FindChild("Arrow").gameObject.SetActive(true);
                sNotiAni.AnimationName = "C_ok";
            }
            yield return new WaitForSeconds(1f);
        }
        yield return new WaitForSeconds(1f);
    }

    /// <summary>
    /// bHide false plays the display animation once, then queues the looping open idle; true plays
    /// hide, then the hidden idle. Each call adds an End handler that refreshes the arrow badge and
    /// quest button once the change finishes.
    /// </summary>
    private void SetSideMenu(bool bHide)
    {
        if (!bHide)
        {
            this.m_sSub.state.SetAnimation(0, "B_display", false);
            this.m_sSub.state.AddAnimation(0, "C_display_idle", true, 0f);
        }
        else
        {
            this.m_sSub.state.SetAnimation(0, "D_hide", false);
            this.m_sSub.state.AddAnimation(0, "A_hide_idle", true, 0f);
        }
        this.m_sSub.state.End += delegate(Spine.AnimationState state, int trackIndex)
        {
            string animationName = state.ToString();
            if ("B_display" == animationName)
            {
                this.m_bOpenSub = true;
                this.m_bCompleteSubAni = true;
                this.SubMenuNewMark();
                this.SetQuestBtn();
            }
            if ("D_hide" == animationName)
            {
                this.m_bOpenSub = false;
                this.m_bCompleteSubAni = true;
                this.SubMenuNewMark();
                this.SetQuestBtn();
            }
        };
    }
    /// <summary>
    /// Replaces whatever sits under ControlAssist/Control with the prefab at "Game/Assist/Assist"
    /// followed by the type name, at 1.2 times scale. It resets the pose and starts a random idle.
    /// </summary>
    private void SetAssistType(AssistType eType)
    {
        GameObject oControl = base.transform.FindChild("ControlAssist").transform.FindChild("Control").gameObject;
        for (int i = 0; i < oControl.transform.childCount; i++)
        {
            UnityEngine.Object.Destroy(oControl.transform.GetChild(i).gameObject);
        }
        GameObject _obj = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Game/Assist/Assist" + eType.ToString()));
        _obj.transform.parent = oControl.transform;
        _obj.transform.localPosition = Vector3.zero;
        _obj.transform.localScale = Vector3.one * 1.2f;
        this.m_sAssist = _obj.GetComponent<SkeletonAnimation>();
        this.m_sAssist.skeleton.SetToSetupPose();
        this.SetRandIdle();
    }

    private void Update()
    {
        this.UpdateAssist();
        this.InputBack();
    }

    /// <summary>
    /// The Escape key (the Android back button) opens a quit confirmation when not in the tutorial
    /// and touch is enabled. Confirming calls Application.Quit; cancelling calls OnTouch.
    /// </summary>
    private void InputBack()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && !Singleton<GameManager>.Instance.IsMenuTutorialStage && this.m_bTouch)
        {
            this.m_sManager.CreatePopupException(base.gameObject, new WWWObject.CompleteCallBack(Application.Quit), new WWWObject.CompleteCallBack(this.OnTouch), Language.Get("IsGameExit", "Ui"));
        }
    }

    /// <summary>
    /// When the countdown goes below zero, a new idle is picked, and that also resets the timer.
    /// </summary>
    private void UpdateAssist()
    {
        this.m_fAssistTime -= Time.deltaTime;
        if (0f > this.m_fAssistTime)
        {
            this.SetRandIdle();
        }
    }

    private void SetRandIdle()
    {
        string[] strAniName = new string[]
        {
            "idle",
            "idle2",
            "idle3"
        };
        // The integer Random.Range excludes its maximum, so the index is 0, 1 or 2. The next
        // switch comes after 2 to 5 seconds, since the float version includes both ends.
        int iRand = UnityEngine.Random.Range(0, strAniName.Length);
        this.m_sAssist.state.SetAnimation(0, strAniName[iRand], true);
        this.m_sAssist.skeleton.SetToSetupPose();
        this.m_fAssistTime = UnityEngine.Random.Range(2f, 5f);
    }

    /// <summary>
    /// When the submenu is closed and the community list is not open, the arrow gets a badge with
    /// the achievement plus message count at offset (20, -35); for example, 2 achievements and 3
    /// messages show 5. In every other case, children named "NewBack" are removed from the arrow.
    /// </summary>
    private void SubMenuNewMark()
    {
        GameObject oBtnArrow = ConstData.GetChildTransform(this.m_sSub.transform, "BtnArrow").gameObject;
        if (!this.m_bOpenSub && !this.CommunityListOpen)
        {
            int iMailCnt = MenuData.ManagerNew.CntAchievement + MenuData.ManagerNew.CntMessage;
            this.m_sManager.CreateNewMark(iMailCnt, oBtnArrow, new Vector3(20f, -35f, 0f));
            return;
        }
        for (int i = 0; i < oBtnArrow.transform.childCount; i++)
        {
            if ("NewBack" == oBtnArrow.transform.GetChild(i).name)
            {
                UnityEngine.Object.Destroy(oBtnArrow.transform.GetChild(i).gameObject);
            }
        }
    }
}
