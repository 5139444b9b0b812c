/*
 * Pause menu for the game scene. Start freezes game time, saves data, binds all eight buttons to
 * PressPause, sets labels and audio toggles, and greys out retry in PvP. PressPause branches on
 * the clicked object's name. Back, resume and Escape restore time, destroy the menu and send
 * Resume to the manager. Retry and exit open a confirmation popup whose action sets the return
 * state and result, then calls NextScene. The net-fail helpers show a retry panel that can requeue
 * a stored request. SetManager must run before any press, because the handlers use the manager and
 * its popup controller.
 */
using UnityEngine;
using System.Collections.Generic;

public class PauseScript : MonoBehaviour {
    GameManagerScript m_sManager;
	GameControlPopup  m_sGamePopup;

	WWWObject m_wNetFail;
	GameObject m_oNetFail;

    /// <summary>
    /// Gates PressPause; it is set true at the end of Start and false once a retry or exit is
    /// confirmed.
    /// </summary>
    bool m_bTouch;
    bool m_bOnNotTouch;

    GameData m_sGameData;

    public void NotResetTouch() {
    }
    /// <summary>
    /// Besides the flag, also turns the box colliders on this object on or off through ConstData.
    /// </summary>
    public virtual void OnTouch() {
        m_bTouch = true;
        ConstData.SetEnableBoxCollider(gameObject, m_bTouch);
    }
    public virtual void OffTouch() {
        m_bTouch = false;
        ConstData.SetEnableBoxCollider(gameObject, m_bTouch);
    }
    public void SetManager(GameManagerScript sManager) {
        m_sManager = sManager;
        m_sGamePopup = m_sManager.m_sControlPopup;
    }
	void Start () {
        m_sGameData = Singleton<GameManager>.Instance.ControlGame;
		// Stops scaled time for the whole game; every way out of the menu sets it back to 1.
		Time.timeScale = 0;
		Singleton<GameManager>.Instance.SaveDictData();

		GameObject oBtnExit			= transform.FindChild("BtnExit").gameObject;
		GameObject oBtnRetry		= transform.FindChild("BtnRetry").gameObject;
		GameObject oBtnContinue		= transform.FindChild("BtnResume").gameObject;
        UIEventTrigger sBtnBack     = transform.FindChild("BtnBack").GetComponent<UIEventTrigger>();

		UIEventTrigger sRetry		= oBtnRetry.GetComponent<UIEventTrigger>();
		UIEventTrigger sExit		= oBtnExit.GetComponent<UIEventTrigger>();
		UIEventTrigger sContinue	= oBtnContinue.GetComponent<UIEventTrigger>();

        UIEventTrigger sBtnBgmOn = transform.FindChild("BtnBgmOn").GetComponent<UIEventTrigger>();
        UIEventTrigger sBtnBgmOff = transform.FindChild("BtnBgmOff").GetComponent<UIEventTrigger>();
        UIEventTrigger sBtnSoundOn = transform.FindChild("BtnSoundOn").GetComponent<UIEventTrigger>();
        UIEventTrigger sBtnSoundOff = transform.FindChild("BtnSoundOff").GetComponent<UIEventTrigger>();
        // Every button calls the same handler, which chooses its action by GameObject name, so the
        // names in the prefab must match the strings in PressPause.
        sBtnBack.onClick = ConstData.CreateDelegate(this, "PressPause", sBtnBack.gameObject);
        sRetry.onClick = ConstData.CreateDelegate(this, "PressPause", sRetry.gameObject);
        sExit.onClick = ConstData.CreateDelegate(this, "PressPause", sExit.gameObject);
        sContinue.onClick = ConstData.CreateDelegate(this, "PressPause", sContinue.gameObject);

        sBtnBgmOn.onClick = ConstData.CreateDelegate(this, "PressPause", sBtnBgmOn.gameObject);
        sBtnBgmOff.onClick = ConstData.CreateDelegate(this, "PressPause", sBtnBgmOff.gameObject);
        sBtnSoundOn.onClick = ConstData.CreateDelegate(this, "PressPause", sBtnSoundOn.gameObject);
        sBtnSoundOff.onClick = ConstData.CreateDelegate(this, "PressPause", sBtnSoundOff.gameObject);
		
		List<StageData> vStage = Singleton<DataManager>.Instance.GetAllStage(m_sGameData.ViewStage);
        // Reads only the first stage in the list, so an empty list throws here.
        StageData sData =  vStage[0];
		int iStageDifff = 0;
		if(sData != null){
			iStageDifff = sData.iDifficult;
		}		

        oBtnExit.transform.FindChild("Label").GetComponent<UILabel>().text = Language.Get("BtnExitLabel", "Ui_Btn");
        oBtnRetry.transform.FindChild("Label").GetComponent<UILabel>().text = Language.Get("BtnReplayLabel", "Ui_Btn");
        oBtnContinue.transform.FindChild("Label").GetComponent<UILabel>().text = Language.Get("BtnResumeLabel", "Ui_Btn");

        // Shows exactly one button of each on/off pair, matching the current sound options.
        ButtonToggle();

        if (Singleton<GameManager>.Instance.IsPvp) {
            // Greys retry to 83/255 (about 0.33); PressPause separately answers a PvP retry with a
            // message.
            float fGray = 83.0f / 255.0f;
            oBtnRetry.GetComponent<UISprite>().color = new Vector4(fGray, fGray, fGray, 1);
        }

        // Presses only take effect once setup has finished.
        m_bTouch = true;
	}
    void ButtonToggle() {
        transform.FindChild("BtnBgmOn").gameObject.SetActive(Singleton<SoundManager>.Instance.OptionBgm);
        transform.FindChild("BtnBgmOff").gameObject.SetActive(!Singleton<SoundManager>.Instance.OptionBgm);
        transform.FindChild("BtnSoundOn").gameObject.SetActive(Singleton<SoundManager>.Instance.OptionEffect);
        transform.FindChild("BtnSoundOff").gameObject.SetActive(!Singleton<SoundManager>.Instance.OptionEffect);
    }
	void Update () {
		InputBack();
	}
	/// <summary>
	/// Destroy takes effect at the end of the frame, so calls made after Exit in the same handler
	/// still run.
	/// </summary>
	void Exit() {
		Time.timeScale = 1f;
		Destroy(gameObject);
	}
    public void PressPause(GameObject oBtn) {
		if(!m_bTouch){
			return;
		}

        Singleton<SoundManager>.Instance.PlayBtn(SFXINDEX.BUTTONSELECT);
        if ("BtnBack" == oBtn.name) {
			m_sManager.SendMessage("Resume");
			Exit();
		}
		else if("BtnRetry" == oBtn.name){
            if (Singleton<GameManager>.Instance.IsPvp) {
                m_sGamePopup.CreatePopupMessage(gameObject, "ImpossiblePvpRetry", false);
            }
            else {
                // Hands InGameRetryOk to the confirmation popup as its CallAction.
                CreatePopupException(Language.Get("InGameExit", "Ui")).GetComponent<PopupInGameSelectMessageScript>().CallAction = InGameRetryOk;
            }
		}
		else if("Label" == oBtn.name) {
		}
        else if ("BtnExit" == oBtn.name) {
            if (Singleton<GameManager>.Instance.IsPvp) {
                CreatePopupException(Language.Get("PvpExit", "Ui")).GetComponent<PopupInGameSelectMessageScript>().CallAction = NetPvpProcess;
            }
            else {
                CreatePopupException(Language.Get("InGameExit", "Ui")).GetComponent<PopupInGameSelectMessageScript>().CallAction = InGameExit;
            }
        }
        else if ("BtnResume" == oBtn.name) {
			Exit();
            m_sManager.SendMessage("Resume");
		}
        else if ("BtnBgmOn" == oBtn.name || "BtnBgmOff" == oBtn.name) {
            // Restarts the music so the new setting applies at once; the effect toggle below needs
            // no restart.
            Singleton<SoundManager>.Instance.OptionBgm = !Singleton<SoundManager>.Instance.OptionBgm;
            Singleton<SoundManager>.Instance.RestartBgm();
            ButtonToggle();
        }
        else if ("BtnSoundOn" == oBtn.name || "BtnSoundOff" == oBtn.name) {
            Singleton<SoundManager>.Instance.OptionEffect = !Singleton<SoundManager>.Instance.OptionEffect;
            ButtonToggle();
        }
	}
    /// <summary>
    /// Places the popup beside the menu under the same parent and far off at 99999. Literal
    /// backslash-n sequences in the localized text are turned into real line breaks.
    /// </summary>
    GameObject CreatePopupException(string strText) {
        GameObject pPopup = (GameObject)Instantiate(Resources.Load("Game/Popup/PopupInGameSelectMessage"));
        pPopup.transform.parent = transform.parent;
        pPopup.transform.localPosition = Vector3.one * 99999;
        pPopup.transform.localScale = Vector3.one;

        PopupInGameSelectMessageScript sPopupScript = pPopup.GetComponent<PopupInGameSelectMessageScript>();
        sPopupScript.SetControl(gameObject);
        sPopupScript.Init(strText.Replace("\\n", "\n"));
        return pPopup;
    }
    /// <summary>
    /// A PvP give-up: blocks input, restores time, removes the menu, and records a PvP loss that
    /// returns to the team screen. It then reports an Arena give-up event.
    /// </summary>
    public void NetPvpProcess() {
        OffTouch();
        Time.timeScale = 1f;
        Destroy(gameObject);
        m_sGameData.GameReturn = STATE.MonsterTeam;
        m_sGameData.eResultState = ResultState.pvpLose;
        m_sManager.NextScene();

        Singleton<DataManager>.Instance.TapjoyEventParamiter1(TapjoyCategory.Play, NewTapjoyEvt.Arena.ToString(), TapjoyEvent.Giveup.ToString(), 1);
    }
    /// <summary>
    /// Counts as a stage loss and returns to the deck screen, clearing the selected helper; the
    /// menu object is not destroyed here.
    /// </summary>
    void InGameRetryOk() {
        m_bTouch = false;
        Time.timeScale = 1f;
        m_sGameData.GameReturn = STATE.Deck;
		m_sGameData.eResultState = ResultState.stageLose;
        m_sManager.NextScene();
        Singleton<GameManager>.Instance.SelectHelper = null;
    }
    /// <summary>
    /// Counts as a stage loss and returns to the quest map. A give-up with the stage id is reported
    /// only for event, normal and expect stages.
    /// </summary>
    void InGameExit() {
		m_bTouch = false;
		Time.timeScale = 1f;
        m_sGameData.GameReturn = STATE.QuestMap;
		m_sGameData.eResultState = ResultState.stageLose;
		m_sManager.NextScene();
        if (m_sGameData.GameType == StageType.eventStage) {
            Singleton<DataManager>.Instance.TapjoyEventParamiter2(TapjoyCategory.Play, NewTapjoyEvt.EventStage.ToString(), TapjoyEvent.Giveup.ToString(), m_sGameData.SelectStage.ToString());
        } else if (m_sGameData.GameType == StageType.stage || m_sGameData.GameType == StageType.stageExpect) {
            Singleton<DataManager>.Instance.TapjoyEventParamiter2(TapjoyCategory.Play, NewTapjoyEvt.Stage.ToString(), TapjoyEvent.Giveup.ToString(), m_sGameData.SelectStage.ToString());
        }
    }
	

	/// <summary>
	/// The panel is not parented and sits far off at 90000.
	/// </summary>
	GameObject CreateNetFail(){
		GameObject oPopup = (GameObject)Instantiate(Resources.Load("Common/PanelNetFail"));
		oPopup.transform.localPosition = Vector3.one * 90000;
		oPopup.transform.localScale = Vector3.one;

		return oPopup;
	}
	void LoadNetFail(WWWObject wObj){
		m_oNetFail = CreateNetFail();
		NetFailScript sScript = m_oNetFail.GetComponent<NetFailScript>();
		// Keeps the failed request so CallBackReload can put the same object back in the queue.
		m_wNetFail = wObj;
		sScript.CallBack = this.CallBackReload;
		sScript.CallBackFail = this.CallBackFail;
	}
	void CallBackReload(){
		Singleton<WWWManager>.Instance.AddQueue(m_wNetFail);
	}
	/// <summary>
	/// Gives up on the request: input comes back, the loading state is cleared and the panel is
	/// removed.
	/// </summary>
	void CallBackFail(){
		OnTouch();
		Singleton<GameManager>.Instance.SetNetLoading(false);
		Destroy(m_oNetFail);
	}
	void InputBack(){
		// Update keeps running at timeScale 0, so Escape resumes the game even while paused,
		// without checking m_bTouch.
		if(Input.GetKeyDown(KeyCode.Escape)){
			Exit();
			m_sManager.SendMessage("Resume");
		}
	}
}
