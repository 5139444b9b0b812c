#define UNITY_EDITOR
using UnityEngine;
using System.IO;
using System;
using System.Collections;
using System.Collections.Generic;
using VoxelBusters.NativePlugins;

public enum AddPopup
{
    ChargeMessage,
    RewardList,
    RewardFriend,
    ControlStone,
    BuyMonsterSlot,
    BuyInventorySlot,
    BuySkillLevel,
    ContinueMessage,
    LimitedPurchase,
    BuyFriendLimit,
    DailyEvent,
    Warning, StageModeGuide, Sort, MessageTwoBtn, FriendSearchSuccess, CommunityList,
    Max
}

// 씬마다 존재하는 담당 스크립트
// 씬이 초기화될때 가장 먼저 실행이 된다.
public class MainMenuManagerScript : Scene
{
    [HideInInspector]
    public NetDataScript NetData;           // 서버와 통신하는 담당

    [HideInInspector]
    public GameObject m_oCommonBg;
    [HideInInspector]
    public Camera m_cCamera;
    [HideInInspector]
    public GameObject m_oResearchBg;        // 연구센터 배경

    private GameObject m_oPanelFront;
    private UpBarScript m_sUpBar;
    private RtBarScript m_sRtBar;
    [HideInInspector]
    public BtBarScript m_sBtBar;

    [HideInInspector]
    public GameObject m_oControlPopup;
    public WebView m_sWebView;

    private Dictionary<STATE, PanelBaseScript> DicPanel = new Dictionary<STATE, PanelBaseScript>();
    public MenuDataScript MenuData = new MenuDataScript();
    public ButtonData BtnData = new ButtonData();

    // Js Common String
    private LanguageCode m_eLanguageCode = LanguageCode.KO;

    #region Cache Resources
    private GameObject NEWBACK;
    [HideInInspector]
    public GameObject DNAOBJECT;
    #endregion

    #region Sound
    AudioClip m_aBgm;
    #endregion

    bool IsNextScene = false;

    private delegate void SetPopup();

    #region Awake Start

    public override void OnAwake()
    {
        NEWBACK = Resources.Load("MainUi/NewBack") as GameObject;
        DNAOBJECT = Resources.Load("Game/Dna") as GameObject;

        m_aBgm = Resources.Load("Sound/BGM/Lobby", typeof(AudioClip)) as AudioClip;

        BtnData.SetDictionary();

        // 텍스쳐를 가지고 있을때... init.

        // 텍스쳐데이터 초기화하는 시간을 기다려준다.
        SetLocalTexture(true);
    }

    void Start()
    {
        {
            MenuData.Init();
            SetObject();

            Singleton<GameManager>.Instance.ControlQuest.SetMenuManager(this);

            if (Singleton<GameManager>.Instance.IsMenuTutorialStage)
                m_sGameData.GameReturn = STATE.Main;

            SetState(m_sGameData.GameReturn);
            CreateTutorial();

            Singleton<SoundManager>.Instance.TotalSoundVolume(1);
            Singleton<SoundManager>.Instance.PlayBgm(m_aBgm);
        }

        // 맨 처음은 무조껀 갱신
        m_sUpBar.SetUi();

        // AD Pay.
        Singleton<GameManager>.Instance.CallAdPay = new WWWObject.CompleteReturnCallBack(CallAdBonus);

        if (Singleton<GameManager>.Instance.IsAskForReviw)
        {
#if UNITY_ANDROID
            Singleton<GameManager>.Instance.AskForReviewNow();  // 안드로이드를 실행했다면, 구글 리뷰
#endif
            Singleton<GameManager>.Instance.IsAskForReviw = false;
        }
    }

    void OnEnable()
    {
        WebView.DidFinishLoadEvent      += DidFinishLoadEvent;
        WebView.DidHideEvent            += DidHideEvent;
        WebView.DidFailLoadWithErrorEvent += DidFailLoadWithErrorEvent;
    }

    void OnDisable()
    {
        WebView.DidHideEvent            -= DidHideEvent;
        WebView.DidFinishLoadEvent      -= DidFinishLoadEvent;
        WebView.DidFailLoadWithErrorEvent -= DidFailLoadWithErrorEvent;
    }

    #endregion

    #region UiSetting

    void SetObject()
    {
        NetData = GetComponent<NetDataScript>();
        NetData.SetManager(this);

        Singleton<GameManager>.Instance.CallBackSceneChange = ChangeState;
        Singleton<GameManager>.Instance.AfterCallBack       = AfterCallBack;

        m_cCamera = transform.FindChild("Camera").GetComponent<Camera>();

        // 배경 찾기.
        GameObject oBack = m_cCamera.transform.FindChild("PanelBack").gameObject;
        oBack.SetActive(true);

        m_oCommonBg = oBack.transform.FindChild("CommonBg").gameObject;
        m_oResearchBg = oBack.transform.FindChild("ResearchBg").gameObject;

        // 파트 찾기.
        m_oPanelFront = m_cCamera.transform.FindChild("PanelFrontUi").gameObject;

        // 파트 찾기.
        GameObject oDnBar = ConstData.GetChildTransform(m_cCamera.transform, "PanelDnBar").gameObject;
        oDnBar.SetActive(true);

        m_sUpBar = m_oPanelFront.transform.FindChild("PanelUpBar").GetComponent<UpBarScript>();

        // 파트 찾기.
        m_sRtBar = oDnBar.transform.FindChild("RtBar").GetComponent<RtBarScript>();
        m_sBtBar = oDnBar.transform.FindChild("BattleBar").GetComponent<BtBarScript>();

        m_sUpBar.SetManager(this);
        m_sRtBar.SetManager(this);
        m_sBtBar.SetManager(this);

        // object init
        m_sUpBar.SetObject();
        m_sBtBar.SetObject();
        m_sRtBar.SetObject();

        // 찾은 파트 Script 찾아서 설정.
        SetStateScript();

        // 서버에서 데이터 가져옴.
        NetData.SetNetInit();
    }

    void SetStateScript()
    {
        Dictionary<STATE, string> DicStrName = new Dictionary<STATE, string>()
        {
              { STATE.Main,             "PanelMain" }
            , { STATE.QuestMap,         "PanelMap" }
            , { STATE.QuestEvent,       "PanelQuestEvent" }
            , { STATE.Deck,             "PanelDeck" }
            , { STATE.Item,             "PanelItem" }
            , { STATE.MonsterTeam,      "PanelMonsterTeam" }
            , { STATE.Helper,           "PanelHelper" }
            , { STATE.MonsterInventory, "PanelInventory" }
            , { STATE.DnaInventory,     "PanelInventory" }
            , { STATE.MonsterUpgrade,   "PanelMonsterUpgrade" }
            , { STATE.MonsterSell,      "PanelMonsterSell" }
            , { STATE.FriendList,       "PanelFriendList" }
            , { STATE.GachaMain,        "PanelGachaMain" }
            , { STATE.Shop,             "PanelShop" }
            , { STATE.Costume,          "PanelCostume" }
            , { STATE.Notice,           "PanelNotice" }
            , { STATE.Achievement,      "PanelAchievement" }
            , { STATE.PictureBook,      "PanelPictureBook" }
            , { STATE.Config,           "PanelEtcConfig" }
            , { STATE.EtcHelp,          "PanelEtcHelp" }
            , { STATE.Message,          "PanelMessage" }
            , { STATE.DnaSell,          "PanelDnaSell" }
            , { STATE.FriendSearch,     "PanelFriendSearch" }
            , { STATE.DnaMix,           "PanelDnaMix" }
            , { STATE.ResearchJoin,     "PanelResearchJoin" }
            , { STATE.StageSelect,      "PanelStageSelect" }
            , { STATE.PvpSelect,        "PanelPvpSelect" }
            , { STATE.PvpRank,          "PanelPvpRank" }
            , { STATE.Pvp,              "PanelPvp" }
            , { STATE.FreeCharge,       "PanelFreeCharge" }
        };

        for (STATE eIdx = STATE.NONE; eIdx < STATE.Max; eIdx++)
        {
            if (true == DicStrName.ContainsKey(eIdx))
            {
                DicPanel[eIdx] = m_cCamera.transform.FindChild(DicStrName[eIdx]).GetComponent<PanelBaseScript>();
                DicPanel[eIdx].SetManager(this);
            }
        }
    }

    // 텍스쳐 초기화.
    public void SetLocalTexture(bool bForceInit = false)
    {
        BtnData.InitButtonData(bForceInit);
    }

    public void SetReturnNickName()
    {
        Resume();

        DicPanel[STATE.Main].gameObject.SetActive(false);
        Singleton<GameManager>.Instance.SetNetLoading(false);
        SetState(STATE.Main);
        m_sUpBar.SetUi();
        string strText = Language.Get("NickNameComplete", "Ui").Replace("\\n", "\n");

        // 정규 이벤트.
        if(DailyEventState.Non != Singleton<GameManager>.Instance.EventState)
            CreatePopupMessage(GetStateObject(), strText).GetComponent<PopupMessageScript>().CallBack = CreateDailyEvent;

        // 튜토리얼
        else
            CreatePopupMessage(GetStateObject(), strText).GetComponent<PopupMessageScript>().CallBack = CreateTutorial;
    }

    void CreateDailyEvent()
    {
        AddPopup(GetStateObject(), global::AddPopup.DailyEvent);
        Singleton<GameManager>.Instance.EventState = DailyEventState.Non;
    }

    #endregion
    #region ControlPanel

    // 상태변경함.
    public void SetState(STATE eState)
    {
        // 현재의 타입으로 셋팅합니다.
        Singleton<GameManager>.Instance.ClearFakeHaveMonster();
        Singleton<GameManager>.Instance.ClearFakeDeck();

        if (!MenuData.IsPreState(STATE.NONE))
            DicPanel[MenuData.PreState].Exit();

        if (!MenuData.IsState(STATE.NONE))
            DicPanel[MenuData.State].Exit();

        // .. 현재 이전상태 데이터에 셋팅
        MenuData.SetState(eState);

        // .. 공통패널 초기화.
        InitPanel();

        // 현재상태 저장해놓고 실행합니다.(생각)
        DicPanel[eState].Init();
        Singleton<DataManager>.Instance.SetChildFont(DicPanel[eState].transform);

        m_sUpBar.SetUi();
        m_sBtBar.SetBtnSpineEffect();
        m_sRtBar.SetBtnSpineEffect();

        SetNewMark(eState);
    }

    public GameObject GetStateObject()
    {
        return DicPanel[MenuData.State].gameObject;
    }

    // 실행될때 호출됨.
    public void Pause()
    {
        this.enabled = false;
        m_cCamera.GetComponent<UICamera>().enabled = false;
    }

    public void Resume()
    {
        this.enabled = true;
        m_cCamera.GetComponent<UICamera>().enabled = true;
    }

    #endregion

    void Update()
    {
    }

    public void SetBtnEvent(string strFunc, UnityEngine.MonoBehaviour cMono)
    {
        SetBtnHomeEvent(strFunc, cMono);
        SetBtnRtEvent(strFunc, cMono);
    }

    public void SetBtnHomeEvent(string strFunc, UnityEngine.MonoBehaviour cMono)
    {
        m_sBtBar.SetBtn(strFunc, cMono);
    }

    public void SetBtnRtEvent(string strFunc, UnityEngine.MonoBehaviour cMono)
    {
        m_sRtBar.SetBtn(strFunc, cMono);
    }

    public void SetBtnHome(bool bHome)
    {
        if (true == bHome) m_sBtBar.SetBtnHome();
        else m_sBtBar.SetBtnBack();
    }

    public void AllLayerChanger(Transform Root, string strLayer)                        // 레이어 변경
    {
        for (int i = 0; i < Root.childCount; i++)
        {
            Root.GetChild(i).gameObject.layer = LayerMask.NameToLayer(strLayer);
        }
    }

    public void FadeUpBar(bool bOut)
    {
        m_sUpBar.FadeUpBar(bOut);
    }

    public void RtFadeInOut()
    {
        m_sRtBar.FadeInOut();
    }

    public void RtFadeIn()
    {
        m_sRtBar.Fade(true);
    }

    public void RtFadeOut()
    {
        m_sRtBar.Fade(false);
    }

    public void BtFadeIn()
    {
        FadeUpBar(false);
        m_sBtBar.Fade(true);
        m_sRtBar.Fade(false);
    }

    public void BtFade(bool bFade)
    {
        m_sBtBar.Fade(bFade);
    }

    public void SideFadeIn()
    {
        FadeUpBar(false);
        m_sBtBar.Fade(true);
        m_sRtBar.Fade(true);
    }

    public void SideFadeOut()
    {
        m_sBtBar.Fade(false);
        m_sRtBar.Fade(false);
    }

    public void TotalFade(bool bOut)
    {
        FadeUpBar(bOut);

        if (true == bOut)
        {
            m_sBtBar.Fade(false);
            m_sRtBar.Fade(false);
        }

        else
        {
            m_sBtBar.Fade(true);
            m_sRtBar.Fade(true);
        }
    }

    public void InitBtn()
    {
        GameObject oBtnHome = ConstData.GetChildTransform(m_sBtBar.transform, "BtnMain").gameObject;

        oBtnHome.GetComponent<UIEventTrigger>().onClick = null;
    }

    public void CloseNetLoading()
    {
        Singleton<GameManager>.Instance.SetNetLoading(false);
        m_sUpBar.SetUi();
    }

    public void SetPopupState(PopupState eState)
    {
        BtFadeIn();
        InitPanel();

        MenuData.PrePopupState = MenuData.CurPopupState;
        MenuData.CurPopupState = eState;
        m_oControlPopup = CommonCreatePopup("MainUi/PopUp/" + MenuData.CurPopupState.ToString());
        m_oControlPopup.SendMessage("SetManager", this);
        m_oControlPopup.name = MenuData.CurPopupState.ToString();
        m_sBtBar.SetBtnBack();
        m_oControlPopup.SendMessage("Init");
        Singleton<DataManager>.Instance.SetChildFont(m_oControlPopup.transform);
    }

    #region tutorial

    // Coroutine for Play Movie.
    IEnumerator PlayMovie()
    {
        if (File.Exists(PlatformConfig.videoFile))
        {
            Handheld.PlayFullScreenMovie(PlatformConfig.videoFile, Color.black, FullScreenMovieControlMode.Hidden, FullScreenMovieScalingMode.Fill);
            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();
        }
    }

    public void CreateTutorial()
    {
        if (true == Singleton<GameManager>.Instance.IsMenuTutorialStage)
        {
            GameObject oPopup = CommonCreatePopup("MainUi/AddPopUp/PopupTutorial");
            TutorialState eCurState = Singleton<GameManager>.Instance.CurTutorialState;
            
            if (TutorialState.MenuSample == eCurState)
            {
                oPopup.AddComponent<TutorialMenuSampleScript>();

                // Play Movie.
                StartCoroutine(PlayMovie());
            }

            else if (TutorialState.Menu1 == eCurState)
                oPopup.AddComponent<TutorialMenu1Script>();

            else if (TutorialState.Menu2 == eCurState)
                oPopup.AddComponent<TutorialMenu2Script>();

            else if (TutorialState.Menu5 == eCurState)
                oPopup.AddComponent<TutorialMenu5Script>();

            else if (TutorialState.Menu7 == eCurState)
                oPopup.AddComponent<TutorialMenu7Script>();

            else if (TutorialState.Menu8 == eCurState)
                oPopup.AddComponent<TutorialMenu8Script>();

            else if (TutorialState.Menu24 == eCurState)
                oPopup.AddComponent<TutorialMenu24Script>();

            else if (TutorialState.Pvp == eCurState)
                oPopup.AddComponent<TutorialPvpScript>();

            // State에 맞는 스크립트를 찾아서 붙임.
            oPopup.SendMessage("SetManager", gameObject);
            TutorialBaseScript cBaseScript = oPopup.GetComponent<TutorialBaseScript>();
            cBaseScript.SetInitState();

            MenuData.TutorialPopup = cBaseScript;

            // 튜토리얼이 끝나지 않았다면, 메뉴 열지 말아야.
            if (!Singleton<GameManager>.Instance.IsClearSampleStage)
                FadeUpBar(true);
        }
    }
    #endregion

    public GameObject CommonCreatePopup(string strName)
    {
        GameObject oObj = Instantiate(Resources.Load(strName)) as GameObject;
        oObj.transform.parent = transform;
        oObj.transform.localPosition = Vector3.zero;
        oObj.transform.localScale = Vector3.one;

        return oObj;
    }

    #region CreatePopupScript

    public PopupExceptionScript CreatePopupException(GameObject oControl, WWWObject.CompleteCallBack CallBack, WWWObject.CompleteCallBack CallBackFail, string strText)
    {
        GameObject oNewObj = CommonCreatePopup("MainUi/AddPopUp/PanelException");
        oNewObj.name = "PanelException";
        PopupExceptionScript cPopup = oNewObj.GetComponent<PopupExceptionScript>();
        oControl.SendMessage("OffTouch");

        cPopup.Init(strText.Replace("\\n", "\n"));
        Singleton<DataManager>.Instance.SetChildFont(oNewObj.transform);
        cPopup.CallAction = CallBack;
        cPopup.CallNoAction = CallBackFail;

        return cPopup;
    }

    public GameObject AddPopup(GameObject oControl, AddPopup ePopup)
    {
        if (global::AddPopup.ChargeMessage == ePopup) Pause();

        GameObject oNewObj = CommonCreatePopup("MainUi/AddPopUp/" + ePopup.ToString());
        AddPopupBaseScript cPopupBaseScript = oNewObj.GetComponent<AddPopupBaseScript>();
        cPopupBaseScript.SetManager(this);
        cPopupBaseScript.Init();
        cPopupBaseScript.SetControl(oControl);
        Singleton<DataManager>.Instance.SetChildFont(oNewObj.transform);

        return oNewObj;
    }

    public GameObject CreatePopupMessage(GameObject oControl, string strTxt)
    {
        Pause();
        GameObject oNewObj = CommonCreatePopup("MainUi/AddPopUp/Message");
        oNewObj.GetComponent<PopupMessageScript>().SetControl(oControl);
        oNewObj.GetComponent<PopupMessageScript>().InitMessage(strTxt);
        oNewObj.GetComponent<PopupMessageScript>().CallBack2 = Resume;

        return oNewObj;
    }

    public void CreatePopupEventPackage(GameObject oControl, PaymentData eData)
    {
        GameObject oNewObj = CommonCreatePopup("MainUi/AddPopUp/PurchaseEventPackage");
        PopupPurchasePackageScript cPopupPurchasePackageScript = oNewObj.GetComponent<PopupPurchasePackageScript>();
        cPopupPurchasePackageScript.SetData(eData);

        oNewObj.SendMessage("SetManager", this);
        oNewObj.SendMessage("Init");
        cPopupPurchasePackageScript.SetControl(oControl);
    }

    public void CreatePurchasePackage()
    {
        GameObject oNewObj = Instantiate(Resources.Load("Main/")) as GameObject;
    }
    #endregion
    // new마크
    public void SetNewMark(STATE eState)
    {
        NewMarkMonster(eState);
    }

    public void CreateNewMark(int iCnt, GameObject oParent, Vector3 pos)
    {
        GameObject oNew = (GameObject)Instantiate(NEWBACK);
        oNew.transform.parent = oParent.transform;
        oNew.name = "NewBack";
        oNew.transform.localPosition = pos;
        oNew.transform.localScale = Vector3.one;
        oNew.SendMessage("SetCount", iCnt);
    }

    void NewMarkMonster(STATE eState)
    {
        ArrayList oList = new ArrayList();
        Transform oBtnRt0 = ConstData.GetChildTransform(m_oPanelFront.transform, "BtnRt0");
        Transform oBtnRt1 = ConstData.GetChildTransform(m_oPanelFront.transform, "BtnRt1");
        Transform oBtnRt2 = ConstData.GetChildTransform(m_oPanelFront.transform, "BtnRt2");
        Transform oBtnRt3 = ConstData.GetChildTransform(m_oPanelFront.transform, "BtnRt3");
        Transform oBtnArrow = ConstData.GetChildTransform(DicPanel[STATE.Main].transform, "BtnArrow");

        oList.Add(oBtnRt0);            // Dna + Monster
        oList.Add(oBtnRt1);            // Item
        oList.Add(oBtnRt2);            // Dna + Monster
        oList.Add(oBtnRt3);            // Office
        oList.Add(oBtnArrow);          // Dna + Monster

        for (int j = 0; j < oList.Count; j++)
        {
            Transform oSrc = (Transform)oList[j];
            if (null != oSrc && null != oSrc.FindChild("NewBack")) Destroy(oSrc.FindChild("NewBack").gameObject);
        }

        // 메인
        if (STATE.Main == eState)
        {
            // 몬스터, 오피스 정보
            GameObject oRtBtnMonster = ConstData.GetChildTransform(m_oPanelFront.transform, "BtnRt0").gameObject;
            CreateNewMark(MenuData.ManagerNew.CntDnaAndMonster, oRtBtnMonster, new Vector3(-35.0f, 35.0f, 0.0f));

            // 아이템.
            GameObject oRtBtnItem = ConstData.GetChildTransform(m_oPanelFront.transform, "BtnRt2").gameObject;
            CreateNewMark(0, oRtBtnItem, new Vector3(-35.0f, 35.0f, 0.0f));

            // 확장 버튼.
            if (false == GetPanelBase(STATE.Main).GetComponent<PanelMainScript>().m_bOpenSub)
            {
                GameObject oExarrowBtn = ConstData.GetChildTransform(DicPanel[STATE.Main].transform, "BtnArrow").gameObject;
                int iTotal = MenuData.ManagerNew.CntAchievement + MenuData.ManagerNew.CntMessage;
                CreateNewMark(iTotal, oExarrowBtn, new Vector3(20.0f, -35.0f, 0.0f));
            }
            
            // 업적
            {
                GameObject oBtnAc = ConstData.GetChildTransform(DicPanel[STATE.Main].transform, "BtnAchievement").gameObject;
                CreateNewMark(MenuData.ManagerNew.CntAchievement, oBtnAc, new Vector3(0.0f, 35.0f, 0.0f));
            }

            // 메일
            {
                GameObject oBtnMg = ConstData.GetChildTransform(DicPanel[STATE.Main].transform, "BtnMessage").gameObject;
                CreateNewMark(MenuData.ManagerNew.CntMessage, oBtnMg, new Vector3(0.0f, -35.0f, 0.0f));
            }
        }

        else if (STATE.MonsterInventory == eState
              || STATE.DnaInventory     == eState 
              || STATE.MonsterTeam      == eState
              || STATE.MonsterUpgrade   == eState)
        {
            // 몬스터, 오피스 정보
            GameObject oRtBtnMonster = ConstData.GetChildTransform(m_oPanelFront.transform, "BtnRt2").gameObject;
            CreateNewMark(MenuData.ManagerNew.CntDnaAndMonster, oRtBtnMonster, new Vector3(-35.0f, 35.0f, 0.0f));
        }
        
        else if(STATE.ResearchJoin  == eState
            ||  STATE.FriendList    == eState
            ||  STATE.FriendSearch  == eState)
        {
            GameObject oRtBtnFriend = ConstData.GetChildTransform(m_oPanelFront.transform, "BtnRt2").gameObject;
            CreateNewMark(0, oRtBtnFriend, new Vector3(-35.0f, 35.0f, 0.0f));
        }
    }

    public void GoMonsterInfo(MonsterData mData)
    {
        MenuData.InfoMonsterData = mData;
        m_sBtBar.SetBtnBack();
        m_oCommonBg.SetActive(true);
        SideFadeOut();

        if (mData.ViewType == MONSTERTYPE.HERO)
            SetPopupState(PopupState.PictureBookHero);

        else
            SetPopupState(PopupState.PictureBookMonster);
    }

    public void SetMainCategoryOn()
    {
        m_sRtBar.SetMainCategoryOn();
        m_sBtBar.SetBtnBattle();
    }

    public void SetMonsterCategoryOn(STATE eState)
    {
        m_sRtBar.SetMonsterCategoryOn(eState);
        m_sBtBar.SetBtnHome();
    }

    public void SetShopCategoryOn(STATE eState)
    {
        m_sRtBar.SetShopCategoryOn(eState);
        m_sBtBar.SetBtnHome();
    }

    public void SetEtcCategoryOn(STATE eState)
    {
        m_sRtBar.SetEtcCategoryOn(eState);
        m_sBtBar.SetBtnHome();
    }

    public void SetFriendCategoryOn(STATE eState)
    {
        m_sRtBar.SetFriendCategoryOn(eState);
        m_sBtBar.SetBtnHome();
    }

    public void InitPanel()
    {
        if (null != m_oControlPopup) { Destroy(m_oControlPopup); }

        m_oCommonBg.SetActive(true);
        m_oResearchBg.SetActive(false);

        for (STATE i = STATE.NONE; i < STATE.Max; i++)
        {
            if (true == DicPanel.ContainsKey(i))
                DicPanel[i].gameObject.SetActive(false);
        }
    }

    // Scene Change
    void NextGame()
    {
        if (false == IsNextScene)
        {
            Singleton<GameManager>.Instance.NextScene("Loading");
            IsNextScene = true;
        }
    }

    void ChangeState()
    {
        // Title -> Stage
        if (true == MenuData.IsState(STATE.Main))
            SetState(STATE.QuestMap);

        // Title -> Deck
        else if (true == MenuData.IsState(STATE.QuestMap))
            SetState(STATE.Main);

        // Title -> Deck
        else if (true == MenuData.IsState(STATE.Deck))
            NextGame();

        // Title -> PvP
        else if (true == MenuData.IsState(STATE.Pvp))
            NextGame();
    }

    void AfterCallBack()
    {
        Resume();
    }

    #region Battle Bar Event

    public void StartGame()
    {
        // 메인씬 튜토리얼이 완료 되지 않았다면 바로 게임 씬으로 보낸다.
        if (!Singleton<GameManager>.Instance.IsClearSampleStage)
        {
            Singleton<GameManager>.Instance.AfterCallBack = null;
            Singleton<GameManager>.Instance.CallBackSceneChange = NextGame;
            Singleton<GameManager>.Instance.ChangeState();
            return;
        }

        // 튜토리얼이라면 처리 필요없음.
        if (Singleton<GameManager>.Instance.IsMenuTutorialStage)
        {
            Singleton<GameManager>.Instance.AfterCallBack = null;
            Singleton<GameManager>.Instance.CallBackSceneChange = NextGame;
            Singleton<GameManager>.Instance.ChangeState();
            return;
        }

        // PvP라면 처리 필요없음.
        if (Singleton<GameManager>.Instance.IsPvp)
        {
            Singleton<GameManager>.Instance.AfterCallBack = null;
            Singleton<GameManager>.Instance.ChangeState();
            return;
        }

        // 필요 체력 초기 셋팅.
        int iRequireStage   = 0;
        int iEnterInGame    = MenuData.EnterInGameThunder;
        int iViewLife       = MenuData.EnterInGameThunder;

        // 스테이지 선택시 소모체력 변경
        if (StageType.stage == m_sGameData.GameType)
        {
            StageData sStageData = Singleton<DataManager>.Instance.GetStageInfo(m_sGameData.SelectStage);
            iRequireStage = sStageData.iThunder;
            iEnterInGame = iRequireStage;
        }

        // 뇌전 없음
        if (m_sUserInfo.ViewLife < iEnterInGame && StageType.stage == m_sGameData.GameType)
        {
            MenuData.ShopCategory = ShopCategory.Thunder;
            AddPopup(GetStateObject(), global::AddPopup.ChargeMessage);
        }

        // 자유롭게 입장조건부
        else if (m_sUserInfo.ViewLife < iViewLife && StageType.eventStage == m_sGameData.GameType)
        {
            MenuData.ShopCategory = ShopCategory.Thunder;
            AddPopup(GetStateObject(), global::AddPopup.ChargeMessage);
        }

        // 스테이지 입장.
        else if (m_sUserInfo.ViewLife >= iEnterInGame)
        {
            Singleton<GameManager>.Instance.AfterCallBack = null;
            m_sUserInfo.Life -= iEnterInGame;
            Singleton<GameManager>.Instance.ChangeState();

            // 일반 스테이지
            if (StageType.stage == m_sGameData.GameType || StageType.stageExpect == m_sGameData.GameType)
            {
                Singleton<DataManager>.Instance.TapjoyEvent(TapjoyCategory.Stage, TapjoyEvent.StageEnter, 1);
                Singleton<DataManager>.Instance.TapjoyEvent(TapjoyCategory.Thunder, TapjoyEvent.ThunderStageUse, MenuData.EnterInGameThunder);
            }

            // 이벤트 스테이지
            else if (StageType.eventStage == m_sGameData.GameType)
            {
                Singleton<DataManager>.Instance.TapjoyEventParamiter1(TapjoyCategory.Stamina, NewTapjoyEvt.StaminaConsume.ToString(), TapjoyEvent.EventStage.ToString(), MenuData.EnterInGameThunder);
            }
        }

        // 입장 실패
        else
        {
            MenuData.ShopCategory = ShopCategory.Thunder;
            AddPopup(GetStateObject(), global::AddPopup.ChargeMessage);
        }
    }
    #endregion

    public PanelBaseScript GetPanelBase(STATE eState)
    {
        return DicPanel[eState];
    }

    public GameObject CreateMonster(MonsterData mData)
    {
        return Instantiate(Resources.Load(mData.LoadMonsterAddress)) as GameObject;
    }

    public void UpBarAni()
    {
        m_sUpBar.PlayIncreaseAni();
    }

    #region Ad Call

    // 광고 보기 완료 체크.
    private void CallAdBonus(string strMessage)
    {
        if(true == strMessage.Contains("FINISH"))
        {
            // 서버에서 보는 광고 타입으로 보냄.
            NetData.SetNetState(NetState.AdBonus);
        }
        else
        {
            // 최종 상태 끝.
            Singleton<GameManager>.Instance.SetNetLoading(false);
        }
    }

    private void HandleVideoComplete()
    {
        D.log("HandleVideoComplete");
        NetData.SetNetState(NetState.AdBonus);
    }

    #endregion

    #region Send Message.

    public void SendPlainTextMail()
    {
        string strTitle = "os : " + SystemInfo.operatingSystem.ToString();
        strTitle += "\nnick  : " + m_sUserInfo.NAME;

        string strBody = "ver  : " + PlatformConfig.Version.ToString();
        strBody += "\nid  : " + Singleton<GameManager>.Instance.Id.ToString();

        MailShareComposer _shareContent = new MailShareComposer();

        _shareContent.Subject   = strTitle;
        _shareContent.Body      = strBody;
        _shareContent.IsHTMLBody = false;
        _shareContent.ToRecipients  = new string[] { "help@studio.example" };
        _shareContent.CCRecipients  = new string[] { };
        _shareContent.BCCRecipients = new string[] { };

        NPBinding.Sharing.ShowView(_shareContent, null);
    }

    #endregion Send Message

    #region WebViewTest

    public void ShowWebView(WebViewType eView)
    {
        InitPanel();
        TotalFade(true);
        Singleton<GameManager>.Instance.SetNetLoading(true);
        m_sWebView.SetFullScreenFrame();

        string strAddress = string.Empty;

        if      (WebViewType.Facebook == eView)
            strAddress = "https://m.facebook.com/monsterbuildergame";

        else if (WebViewType.YouTube == eView)
            strAddress = "https://www.youtube.com/channel/UCsIcjlb7-cEI4XozyyyGOnQ";

        else if (WebViewType.Board == eView)
            strAddress = "https://forum.example";

        else if (WebViewType.AccessTerm == eView)
            strAddress = "http://studio.example/en/terms-of-use";

        else if (WebViewType.PersonalInfo == eView)
            strAddress = "http://studio.example/en/privacy-policy/MB";

        m_sWebView.LoadRequest(strAddress);
    }

    public void ExitWebView()
    {
        Singleton<GameManager>.Instance.SetNetLoading(false);
        SetState(MenuData.State);
    }

    void DidFinishLoadEvent(WebView _webview)
    {
        Singleton<GameManager>.Instance.SetNetLoading(false);
    }

    void DidHideEvent(WebView _webview)
    {
        ExitWebView();
    }

    void DidFailLoadWithErrorEvent(WebView _webview, string _error)
    {        
        ExitWebView();
    }

    #endregion
}
