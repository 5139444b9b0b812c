/*
 * Runs one battle scene: on awake it picks the stage data, deck, return state and music, wires the
 * battle and UI controllers and may pause for a tutorial. Each frame it drives the battle, minimap
 * and UI until the result is decided. StartResult ends the fight and routes a win or loss to a
 * popup, a continue offer or the fail list, and records the result state and an analytics event.
 * Pause, Resume and the enabled flag gate Update, input and drags, and NextScene leaves the scene
 * through the GameManager singleton.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class GameManagerScript : Scene
{
    [HideInInspector]
    public ControlBattleScript m_sControlBattle;
    public GameControlPopup m_sControlPopup;
    public GameControlUi m_sControlUi;
    private GameObject m_oControlUi;
    /// <summary>
    /// Seconds of unpaused play, summed in Update; it also gates the app-pause handler, which
    /// freezes nothing before 5 seconds.
    /// </summary>
    float m_fTime = 0;
    private string m_sNextScene = string.Empty;

    private bool m_bEnd;
    private bool m_bPause;
    private bool m_bWin;
    /// <summary>
    /// Set on the first non-PvP loss, so the continue popup is offered at most once per battle.
    /// </summary>
    private bool m_bUseContinue;
    private bool m_bWarning = false;

    /// <summary>
    /// Keeps ClearData's CancelInvoke to a single run.
    /// </summary>
    bool m_bIsClear = false;
    /// <summary>
    /// Keeps NextScene from starting a second scene-change coroutine.
    /// </summary>
    bool m_bIsNextScene = false;

    public StageData m_sStageData;
    public DeckInfo m_sDeckInfo;
    /// <summary>
    /// While true, buttons, product presses and the app-pause popup are ignored; Continue resets
    /// it.
    /// </summary>
    bool m_bPorTalDestroy = false;
    public bool m_bSkillBeforeStop = false;
    public AudioClip m_aLastWave;

    /// <summary>
    /// Loaded in OnAwake, played in Start.
    /// </summary>
    AudioClip m_aBgm;

    public override void OnAwake()
    {
        // Starts as a loss, so leaving before StartResult runs still reads as a stage loss.
        m_sGameData.eResultState = ResultState.stageLose;
        SetGameReturn();
        // Stage data must be loaded here, before SetObject, because SetBtnMpFull reads its modes.
        SetGameData();
        SetData();        
        GameObject oBattle = transform.FindChild("PanelBattle").gameObject;
        m_sControlBattle = oBattle.GetComponent<ControlBattleScript>();
        oBattle.SetActive(true);

        m_oControlUi = transform.FindChild("PanelUi").gameObject;
        m_sControlPopup =  m_oControlUi.GetComponent<GameControlPopup>();
        m_sControlPopup.SetManager(this);
        m_sControlUi = m_oControlUi.GetComponent<GameControlUi>();
        m_sControlUi.SetManager(this);

        SetObject();//컨트롤러 셋팅
        
        // The battle controller is given this manager before its stage script is loaded.
        m_sControlBattle.Init(this);
        m_sControlBattle.LoadStageScript();
        m_sControlUi.SetBackground();

        SetTutorialData();//튜토리얼 데이터 셋팅

        // Tutorial stages begin paused and wait for the tutorial popup made just above; mana is
        // filled only until the sample stage is cleared.
        if (true == Singleton<GameManager>.Instance.IsGameTutorialStage)
        {
            //게임 스크립트 튜토리얼 설정
            Pause();
            if (false == Singleton<GameManager>.Instance.IsClearSampleStage)
            {
                m_sControlUi.MaxMp();
            }            
        }

        // PvP always starts at full mana and uses its own music track.
        if (Singleton<GameManager>.Instance.IsPvp)
        {
            m_sControlUi.MaxMp();
            m_aBgm = Resources.Load("Sound/BGM/Pvp", typeof(AudioClip)) as AudioClip;
        }else
        {
            m_aBgm = Resources.Load("Sound/BGM/Game", typeof(AudioClip)) as AudioClip;
        }
        
    }
    //==============================================================
    void OnApplicationPause(bool bPause)
    {
        // Freezing the time scale is skipped entirely during the first 5 seconds, e.g. at m_fTime
        // 3.2 nothing changes.
        if (bPause)
        {
            if (5 > m_fTime)
            {
                return;
            }                  
            Time.timeScale = 0;
        }
        else
        {
            // Resuming the app only restores the time scale; the pause popup, if shown, stays
            // until the player closes it.
            Time.timeScale = 1;
            return;
        }
        
        // Past here the time scale is already 0; these checks decide only whether the pause popup
        // is also shown.
        if (m_bPorTalDestroy)
            return;

        if (IsEnd)
            return;

        if (IsGamePause)
            return;

        if (1 == m_sGameData.ViewStage)
            return;

        if(false == Singleton<GameManager>.Instance.IsClearSampleStage)
            return;

        Pause();
        m_sControlPopup.CreatePause();
    }
    //==============================================================
    void SetGameReturn()
    {        
        // Both modes register the same scene-change callback; only the state to return to differs.
        if (Singleton<GameManager>.Instance.IsPvp)
        {
            m_sGameData.GameReturn = STATE.MonsterTeam;
            Singleton<GameManager>.Instance.CallBackSceneChange = CallBack;
        }
        else
        {
            m_sGameData.GameReturn = STATE.QuestMap;
            Singleton<GameManager>.Instance.CallBackSceneChange = CallBack;
        }
    }
    //==============================================================
    void Start()
    {
        Singleton<SoundManager>.Instance.PlayBgm(m_aBgm);
        m_sControlUi.BattleView();
        m_sControlUi.StartRefreshSlot();
    }
    //==============================================================
    void SetGameData()
    {
        // PvP replaces the looked-up stage with the shared PvP stage, so SelectStage does not
        // matter there.
        m_sStageData = Singleton<DataManager>.Instance.GetStageInfo(m_sGameData.SelectStage);
        if (Singleton<GameManager>.Instance.IsPvp)
            m_sStageData = Singleton<DataManager>.Instance.m_sPvpStage;
    }
    //==============================================================
    void SetTutorialData()
    {
        // Event stages never show the tutorial popup, even when the tutorial flag is set.
        if (StageType.eventStage == m_sGameData.GameType)
        {
            return;
        }

        if(true == Singleton<GameManager>.Instance.IsGameTutorialStage)
        {
            m_sControlPopup.CreateTutorialPopup(Singleton<GameManager>.Instance.IsPvp);
        }
    }
    //==============================================================
    void SetData()
    {
        m_bEnd = false;

        if (false == Singleton<GameManager>.Instance.IsClearSampleStage)
        {
            string sData2 = "Tables/Tutorial/TutorialGameSample";
            TextAsset textasset2 = Resources.Load(sData2) as TextAsset;
            // The parsed object is not kept; only its constructor runs.
            new ParsingTutorial(TutorialState.GameSample, textasset2.text);
        }

        m_sDeckInfo = Singleton<GameManager>.Instance.CurrentDeck;
    }
    //==============================================================
    void SetObject()
    {
        ConstData.SetBtn(m_oControlUi, "BtnPause", "PressGame", this);
        m_sControlUi.SetObject();
        SetBtnMpFull();
    }
    //==============================================================
    public void SetBtnMpFull()
    {
        // Looks up the button by name under ControlSlot inside PanelUi, so those names must match
        // the UI hierarchy.
        GameObject oFull = m_oControlUi.transform.FindChild("ControlSlot").transform.FindChild("BtnMpFull").gameObject;
        oFull.SetActive(true);
        ConstData.SetBtn(oFull, "BtnMpFull", "PressGame", this);

        ConfigData sConfig = Singleton<DataManager>.Instance.Config;
        // Hidden when the user's DP is below the configured cost, in PvP, or in LimitHero stages;
        // e.g. a cost of 100 with DP 80 hides the button.
        if (sConfig.GameManaFullDp > m_sUserInfo.DP || Singleton<GameManager>.Instance.IsPvp || m_sStageData.IsContainMode(STAGEMODE.LimitHero))
        { 
            oFull.SetActive(false);
        }
    }
    //==============================================================
    public void ViewLastWave()
    {
        // One-shot: the warning and last-wave music play only on the first call.
        if (false == m_bWarning)
        {
            m_sControlUi.ViewWarning();
            Singleton<SoundManager>.Instance.PlayBgm(m_aLastWave);
            Singleton<SoundManager>.Instance.PlayEffect(SFXINDEX.Warning, false);
            m_bWarning = true;
        }        
    }
	//==============================================================
    void Update()
    {
        // Pause disables this component, so Update stops and the timer holds while paused.
        m_fTime += Time.deltaTime;
        m_sControlUi.UpdateTime();

        // After the result, only the time display keeps updating.
        if (IsEnd) return;
        
        m_sControlBattle.UpdateBattle();
        m_sControlBattle.UpdateMiniMap();
        m_sControlUi.UpdateTotal();
        
        InputBack();
    }
    //==============================================================
	public float GameTime
	{
		// Settable, so other code can move the clock that OnApplicationPause's 5-second check
		// reads.
		get{return m_fTime;}
		set{m_fTime = value;}
	}
    //==============================================================
    public bool IsEnd
    {
        get { return m_bEnd; }
        set { m_bEnd = value; }
    }
    //==============================================================
    public bool IsWin
    {
        get { return m_bWin; }
        set { m_bWin = value; }
    }
    //==============================================================
    public bool IsGamePause
    { 
          get { return m_bPause; }
    }
    //==============================================================
    [System.Diagnostics.Conditional("UNITY_EDITOR")]
    void UpdateKeyTest()
    {
       if(Input.GetKeyDown(KeyCode.A))
       {
            StartResult(true);
       }
       else if( Input.GetKeyDown(KeyCode.S) )
       {
           m_sControlBattle.Shake(3, 5, "A");
       }
       else if (Input.GetKeyDown(KeyCode.B))
       {
          StartResult(false);
       }
       else if (Input.GetKeyDown(KeyCode.C))
       {
       }
       else if (Input.GetKeyDown(KeyCode.D))
       {           
           m_sControlBattle.TestBomb();
       }
       else if (Input.GetKeyDown(KeyCode.M))
       {
           m_sControlUi.MaxMp();
       }
       else if( Input.GetKeyDown(KeyCode.T) )
       {
       }
    }
    //==============================================================
    void InputBack()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape is ignored on stage 1 and during tutorials; the app-pause handler instead
            // checks ViewStage.
            if (1 != m_sGameData.SelectStage && false == Singleton<GameManager>.Instance.IsGameTutorialStage)
            {
                Pause();
                m_sControlPopup.PausePopup();
            }            
        }
    }
    //==============================================================
    void CallBackOk()
    {
       NextScene();
    }
    //==============================================================
    void AddFailStage()
    {
        if (Singleton<GameManager>.Instance.IsPvp)
            return;

        // Adds only while the count is 20 or less, so the list reaches at most 21 entries.
        if (20 < m_sGameData.ListStageFail.Count)
            return;
        m_sGameData.ListStageFail.Add(m_sStageData.iStageId);
    }
    //==============================================================
    void ClearFailStage()
    {
        m_sGameData.ListStageFail.Clear();
    }
    //==============================================================
    public void StartResult( bool bWin )
    {
        // Only the first call settles a result; later calls return until IsEnd is cleared by
        // Continue or the PvP loss branch.
        if (IsEnd)
            return;
        Singleton<SoundManager>.Instance.StopBgm();
        Singleton<GameManager>.Instance.SaveDictData();

        IsEnd = true;
        IsWin = bWin;
        // Pausing here disables Update, so the battle stops during the result popups.
        Pause();
        m_sControlUi.StartResult();

        if(bWin)
        {            
            // A win clears the fail list, so fail counts track consecutive losses.
            ClearFailStage();
            
            if (m_sStageData.IsContainMode(STAGEMODE.Expect))
            {
                m_sControlPopup.SuccessResult();
            }
            else
            {
                m_sControlPopup.StartExpPopup();
            }           
        }
        else
        {
            if (Singleton<GameManager>.Instance.IsPvp)
            {
                // A PvP loss clears IsEnd again, so a later StartResult is not blocked by the
                // guard above.
                IsEnd = false;
                m_sControlPopup.StartExpPopup();
            }
            else if (false == m_bUseContinue)
            {
                // The first non-PvP loss offers a continue instead of recording a failure;
                // Continue resumes from this state.
                m_sControlPopup.StartContinuePopup();
                   
                m_bUseContinue = true;
            }
            else
            {
                // Only a loss after the continue has been used reaches the fail list and a final
                // result popup.
                AddFailStage(); 
                if (m_sStageData.IsContainMode(STAGEMODE.Expect))
                {
                    m_sControlPopup.FailResult();
                }
                else
                {
                    m_sControlPopup.StartExpPopup();
                }           
            }
        }

        // Runs on every branch, including the continue offer, so the state already reads as a loss
        // if the player leaves from that popup.
        SetResultState();

        if (bWin)
        {
            Singleton<GameManager>.Instance.IsInGameVictory = true;
            if(Singleton<GameManager>.Instance.IsPvp)
            {
                // Analytics event, chosen by mode: PvP by the arena event, normal and expect
                // stages by stage number, event stages by event stage number.
                Singleton<DataManager>.Instance.TapjoyEventParamiter1(TapjoyCategory.Play, NewTapjoyEvt.Arena.ToString(), TapjoyEvent.Win.ToString(), 1);
            }
            else if (StageType.normalStage == m_sGameData.GameType || m_sGameData.GameType == StageType.stageExpect)
            {
                Singleton<DataManager>.Instance.TapjoyEventParamiter2(TapjoyCategory.Play, NewTapjoyEvt.Stage.ToString(),TapjoyEvent.Clear.ToString(), m_sGameData.SelectStage.ToString());
            }
            else if (StageType.eventStage == m_sGameData.GameType)
            {
                Singleton<DataManager>.Instance.TapjoyEventParamiter2(TapjoyCategory.Play, NewTapjoyEvt.EventStage.ToString(),TapjoyEvent.Win.ToString(), m_sGameData.SelectStage.ToString());
            }
            
            m_sControlUi.WinAni();
        }
        else
        {
            Singleton<GameManager>.Instance.IsInGameVictory = false;
            if (Singleton<GameManager>.Instance.IsPvp)
            {
                Singleton<DataManager>.Instance.TapjoyEventParamiter1(TapjoyCategory.Play, NewTapjoyEvt.Arena.ToString(), TapjoyEvent.Lose.ToString(), 1);
            }
            else if (StageType.normalStage == m_sGameData.GameType || m_sGameData.GameType == StageType.stageExpect)
            {
                Singleton<DataManager>.Instance.TapjoyEventParamiter2(TapjoyCategory.Play, NewTapjoyEvt.Stage.ToString(),TapjoyEvent.Fail.ToString(), m_sGameData.SelectStage.ToString());
            }
            else if (StageType.eventStage == m_sGameData.GameType)
            {
                Singleton<DataManager>.Instance.TapjoyEventParamiter2(TapjoyCategory.Play, NewTapjoyEvt.EventStage.ToString(), TapjoyEvent.Lose.ToString(), m_sGameData.SelectStage.ToString());
            }
            m_sControlUi.LoseAni();
        }
    }
    //==============================================================
    void SetResultState()
    {
        // An event-stage loss has no own state and stays stageLose.
        if(IsWin)
        {
            m_sGameData.eResultState = ResultState.stageWin;
            if (Singleton<GameManager>.Instance.IsPvp)
            {
                m_sGameData.eResultState = ResultState.pvpWin;
            }            
            else if (StageType.eventStage == m_sGameData.GameType)
            {
                m_sGameData.eResultState = ResultState.eventWin;
            }
        }
        else
        {
            m_sGameData.eResultState = ResultState.stageLose;
            if (Singleton<GameManager>.Instance.IsPvp)
            {
                m_sGameData.eResultState = ResultState.pvpLose;
            }            
        }
    }
    //==============================================================
    public bool IsDestoryPortal
    {
        get { return m_bPorTalDestroy; }
        set { m_bPorTalDestroy = value; }
    }
    //==============================================================
    public void Pause()
    {
        m_bPause = true;
        // Disabling the component stops Update and makes OnDrag ignore input, besides pausing the
        // battle.
        enabled = false;
        m_sControlBattle.Pause();
    }
    //==============================================================
    public void Resume()
    {
        m_bPause = false;
        enabled = true;
        m_sControlBattle.Resume();
    }
    //==============================================================
    bool IsBussonPass()
    {
        // True means a press is ignored: the portal is destroyed, the result has been decided, or
        // the game is paused.
        if (m_bPorTalDestroy) return true;
        if (IsEnd) return true;
        if (IsGamePause)    return true;

        return false;
    }
    //=============================================================
    public void PressEmptySlot(GameObject oBtn)
    {
        if (IsBussonPass())
            return;

        Singleton<SoundManager>.Instance.PlayBtn(SFXINDEX.MISS);
    }
    //==============================================================
    public void PressGame(GameObject oBtn)
    {
        // During tutorials every press goes to the tutorial popup, before the pause and end
        // checks.
        if (Singleton<GameManager>.Instance.IsGameTutorialStage)
        {
            m_sControlPopup.PressTutoInput(oBtn);
            return;
        }

        if (IsBussonPass())
            return;

        m_sControlUi.PressGame(oBtn);
    }
    //==============================================================
    public void PressProduct( INGAMEOBJECT eObject )
    {
        // Checks only the portal flag, not pause or end.
        if (m_bPorTalDestroy) return;
        
        // The UI object for the given slot carries the deck entry its product machine spawns.
        GameObject oJewel = m_sControlUi.GetDicObject(eObject);
        ProductMachineScript sData = oJewel.GetComponent<ProductMachineScript>();
        Deck sDeckData = sData.DeckData;

        m_sControlBattle.PressCreateMonster(sDeckData, false);
    }
    //==============================================================
    public void NextScene()
    {
        if(false == m_bIsNextScene)
        {
            m_bIsNextScene = true;
            // Always goes through the EmptyLoad scene.
            StartCoroutine(NextSceneStep("EmptyLoad"));
        }
        
    }
    private IEnumerator NextSceneStep( string strScene )
    {
        // Unused assets are unloaded and one frame passes before state is cleared and the scene
        // change is requested.
        Resources.UnloadUnusedAssets();
        yield return (0);
        ClearData();
        m_sNextScene = strScene;
        Singleton<GameManager>.Instance.ChangeState(false);
    }
    //============================================================
    void ClearData()
    {
        if (false == m_bIsClear)
        {
            m_bIsClear = true;
            // Cancels every pending Invoke on this component, so none fires during the scene
            // change.
            CancelInvoke();
        }
    }
    //==============================================================
    void CallBack()
    {
        // Registered in SetGameReturn as the GameManager's scene-change callback.
        Singleton<GameManager>.Instance.NextScene("EmptyLoad");
    }
    //==============================================================
    public void Continue()
    {
        // Undoes StartResult's end state: music, end and portal flags, and the pause.
        Singleton<SoundManager>.Instance.RestartBgm();
        IsEnd = false;
        m_bPorTalDestroy = false;

        Resume();

        MonsterData sData = Singleton<DataManager>.Instance.GetHeroMonster("BABD", "TTTT");
        // After resuming, a hero is spawned, the portal refreshed and the generator told the game
        // is no longer over.
        m_sControlBattle.PressCreateHero(sData, false, true);
        m_sControlBattle.RefreshPortal();

        m_sControlUi.GetDicObject(INGAMEOBJECT.Generator).SendMessage("SetGameOver",false);

        m_sControlUi.SkillBackInOut();

        m_sControlUi.MonsterCreateInit();

        // Time-attack stages also let the UI restore its timer state.
        if (m_sStageData.IsContainMode(STAGEMODE.TimeAttack))
        {
            m_sControlUi.Continue();
        }        
    }
    //==============================================================
    public void CreateFailTip( WWWObject.CompleteCallBack CallOk )
    {
        // The popup is parented under the UI controller and its local position and scale reset, so
        // it shows at the UI's origin at unit scale.
        GameObject oFailTip = Instantiate(Resources.Load("Game/Popup/PopupFailTip")) as GameObject;
        PopupFailTipScript oFailScirpt = oFailTip.GetComponent<PopupFailTipScript>();

        oFailTip.name = "PopupFailTip";
        oFailTip.transform.parent = this.m_sControlUi.transform;
        oFailTip.transform.localPosition = Vector3.zero;
        oFailTip.transform.localScale = Vector3.one;
        oFailScirpt.SetGameManager(this);
        oFailScirpt.Init();
        // The OK callback is assigned after Init, so Init cannot call it.
        oFailScirpt.CallOk = CallOk;
    }    
    public void OnDrag(Vector2 vPos)
    {
        // Drags are dropped while paused, since Pause disables this component.
        if (false == enabled)
            return;

        if (null == m_sStageData)
            return;

        m_sControlUi.UPdateDrag(vPos);
    }

    public bool IsFailTip
    {
        get
        {
            // PvP never shows fail tips; a stage without tip data shows none either.
            if (Singleton<GameManager>.Instance.IsPvp)
                return false;

            int iStageId = m_sStageData.iStageId;
            FailTip sTip = Singleton<DataManager>.Instance.GetFailTipData(iStageId);

            if (null == sTip)
                return false;

            return sTip.IsOnFailTip;
        }
    }
}
