/*
 * Spawns the in-game popups (tutorial, start banner, message, pause, MP-full, continue, result,
 * exp and network failure) from Resources prefabs, parents them under this object or a given one,
 * and hands each the game manager it needs. SetManager has to run before most other calls, because
 * they read the manager fields it fills. Network failure runs as a loop over shared state:
 * LoadNetFail stores the failed request, its panel either re-queues that request or opens the
 * failure message, and that message's No callback opens the panel again with the same request.
 */
using System;
using UnityEngine;

public class GameControlPopup : MonoBehaviour
{
    /// <summary>
    /// Filled by SetManager from the manager passed in.
    /// </summary>
    private GameObject m_oManager;
    /// <summary>
    /// Taken from the manager's own battle controller in SetManager; StartContinuePopup reads the
    /// bonus list from it.
    /// </summary>
    private ControlBattleScript m_sControlBattle;
    private GameManagerScript m_sManager;
    // 튜토리얼
    TutorialBaseScript m_sTutoriall;
    /// <summary>
    /// The failed request kept between LoadNetFail, CallBackNo and CallBackReload, so a retry
    /// resends the same object.
    /// </summary>
    private WWWObject m_wNetFail;
    /// <summary>
    /// Once true, FailResult skips the tip, so the tip appears at most once for each instance of
    /// this component.
    /// </summary>
    private bool IsViewFailTip = false;
    public void SetManager(GameManagerScript sManager)
    {
        m_sManager = sManager;
        m_oManager = sManager.gameObject;
        m_sControlBattle = m_sManager.m_sControlBattle;
    }

    public void CreateTutorialPopup(bool IsPvp)
    {
        GameObject oPopup = (GameObject)GameObject.Instantiate(Resources.Load("MainUi/AddPopUp/PopupTutorial"));
        oPopup.transform.parent = this.transform;
        oPopup.transform.localPosition = Vector3.zero;
        oPopup.transform.localScale = Vector3.one;

        TutorialState eState = GameManager.Instance.CurTutorialState;

        // The PvP tutorial wins when the in-game PvP tutorial count is zero or below and the
        // caller asks for PvP; otherwise the current tutorial state picks the script.
        if (0 >= GameManager.Instance.CompleteTutorialInGamePvp && IsPvp)
        {
            m_sTutoriall = oPopup.AddComponent<TutorialPvpGameScript>();
        }
        else if (eState == TutorialState.Game1)
        {
            m_sTutoriall = oPopup.AddComponent<TutorialGameSampleScript>();
        }
        else if (eState == TutorialState.Game9)
        {
            m_sTutoriall = oPopup.AddComponent<TutorialGame9Script>();
        }
        else if (eState == TutorialState.Game16)
        {
            m_sTutoriall = oPopup.AddComponent<TutorialGame16Script>();
        }


        // When no case matches, the field is left as it was before this call, and that value is
        // what gets the manager.
        m_sTutoriall.SetManager(m_oManager);
    }

    public void StartPopup(GameObject oParent)
    {
        GameObject oPopup = (GameObject)GameObject.Instantiate(Resources.Load("Game/Popup/PopupStart"));
        oPopup.transform.parent = oParent.transform;
        oPopup.transform.localScale = Vector3.one;
        oPopup.transform.localPosition = Vector3.zero;
        // The start banner removes itself two seconds after it is created.
        GameObject.Destroy(oPopup, 2.0f);

        AudioSource sAudio = oPopup.GetComponent<AudioSource>();
        // Plays the AudioSource that comes on the prefab through the sound manager, so no clip is
        // chosen here.
        SoundManager.Instance.PlaySfxAudioSource(sAudio, false);
    }
    public GameObject CreatePopupMessage(GameObject oControl, string strKey = "", bool bGoMain = true)
    {
        GameObject oPopup = (GameObject)GameObject.Instantiate(Resources.Load("MainUi/AddPopup/Message"));
        // The message becomes a sibling of the control it belongs to, not a child of this object.
        oPopup.transform.parent = oControl.transform.parent;
        // Placed 99999 units out on every axis, away from other UI at the origin.
        oPopup.transform.localPosition = Vector3.one * 99999;
        oPopup.transform.localScale = Vector3.one;

        PopupMessageScript scriptMess = oPopup.GetComponent<PopupMessageScript>();
        // Localized strings hold a literal backslash followed by n; this turns each one into a
        // real line break.
        string strMessage = Language.Get(strKey, "Ui").Replace ("\\n", "\n");
        scriptMess.InitMessage(strMessage);

        scriptMess.SetControl(oControl);
        // With bGoMain true, pressing OK runs CallBackOk and the manager moves to the next scene.
        if (bGoMain)
        {
            scriptMess.CallBack = CallBackOk;
        }

        return oPopup;
    }
    public void PausePopup()
    {
        GameObject oPopup = (GameObject)GameObject.Instantiate(Resources.Load("Game/PopUp/PanelPause"));
        oPopup.transform.parent = this.transform;
        oPopup.transform.localPosition = Vector3.zero;
        oPopup.transform.localScale = Vector3.one;

        PauseScript script = oPopup.GetComponent<PauseScript>();
        script.SetManager(m_sManager);
    }
    public void MpFailPopup()
    {
        GameObject oPopup = (GameObject)GameObject.Instantiate(Resources.Load("Game/PopUp/PopupMpFull"));
        oPopup.transform.parent = this.transform;
        oPopup.transform.localPosition = Vector3.zero;
        oPopup.transform.localScale = Vector3.one;
        PopupMpFullScript script = oPopup.GetComponent<PopupMpFullScript>();
        script.SetManager(m_sManager);
    }

    private void CallBackOk()
    {
        m_sManager.NextScene();
    }

    public void StartContinuePopup()
    {
        GameObject oPopup = (GameObject)GameObject.Instantiate(Resources.Load("Game/Popup/PopupContinue"));
        oPopup.transform.parent = this.transform;

        oPopup.transform.localScale = Vector3.one;
        oPopup.transform.localPosition = Vector3.zero;
        PopupContinueScript script = oPopup.GetComponent<PopupContinueScript>();
        script.SetManager(m_sManager);
        // Relies on SetManager having set the battle controller.
        script.SetBonusData(m_sControlBattle.GetCurrentBonusList());
        // Yes and No both call PressContinue on the first MonoBehaviour found on the popup root.
        ConstData.SetBtn(oPopup.gameObject, "BtnTabYes", "PressContinue", oPopup.GetComponent<MonoBehaviour>());
        ConstData.SetBtn(oPopup.gameObject, "BtnTabNo", "PressContinue", oPopup.GetComponent<MonoBehaviour>());
    }

    public void SuccessResult()
    {
        GameObject oPopup = (GameObject)GameObject.Instantiate(Resources.Load("Game/Popup/PopupResultSuccess"));
        oPopup.name = "PopupResultSuccess";
        oPopup.transform.parent = this.transform;
        oPopup.transform.localPosition = Vector3.zero;
        oPopup.transform.localScale = Vector3.one;

        PopupSuccessScript script = oPopup.GetComponent<PopupSuccessScript>();
        script.SetGameManager(m_sManager);
    }

    public void FailResult()
    {
        // On the first failure with the manager's tip flag set, the tip is shown with this method
        // as its callback, and the flag makes the repeat call build the real fail popup.
        if (IsViewFailTip == false && m_sManager.IsFailTip == true)
        {
            m_sManager.CreateFailTip(FailResult);
            IsViewFailTip = true;

            return;
        }
        GameObject oPopup = (GameObject)GameObject.Instantiate(Resources.Load("Game/Popup/PopupResultFail"));
        oPopup.name = "PopupResultFail";
        oPopup.transform.parent = this.transform;
        oPopup.transform.localPosition = Vector3.zero;
        oPopup.transform.localScale = Vector3.one;
        PopupResultFail script = oPopup.GetComponent<PopupResultFail>();
        script.SetManager(m_sManager);
    }

    public void StartExpPopup()
    {
        GameObject oPopup = (GameObject)GameObject.Instantiate(Resources.Load("Game/Popup/PopupExp"));
        oPopup.transform.parent = this.transform;
        oPopup.transform.localPosition = Vector3.zero;
        oPopup.transform.localScale = Vector3.one;
        PopupExpScript script = oPopup.GetComponent<PopupExpScript>();
        script.SetGameManager(m_sManager);
    }

    public void CreateNetFailMessage()
    {
        // Clears the network loading state before the failure message appears.
        GameManager.Instance.SetNetLoading(false);
        GameObject oPopup = (GameObject)GameObject.Instantiate(Resources.Load("Game/Popup/PopupNetFailMessage"));
        PopupNetFailMessageScript script = oPopup.GetComponent<PopupNetFailMessageScript>();
        script.SetManager(m_sManager);
        script.CallBackNo = CallBackNo;
        oPopup.transform.parent = this.transform;
        oPopup.transform.localPosition = Vector3.zero;
        oPopup.transform.localScale = Vector3.one;
    }

    private GameObject CreateNetFail()
    {
        GameObject oUi = (GameObject)GameObject.Instantiate(Resources.Load("Common/PanelNetFail"));
        // Offset 90000 on every axis and, unlike the other popups, not parented here.
        oUi.transform.localPosition = Vector3.one * 90000;
        oUi.transform.localScale = Vector3.one;
        return oUi;
    }

    public void CreatePause()
    {
        // Pauses the game before showing the panel; PausePopup builds the same prefab without
        // pausing.
        m_sManager.Pause();
        GameObject oPause = (GameObject)GameObject.Instantiate(Resources.Load("Game/PopUp/PanelPause"));
        oPause.transform.parent = this.transform;
        oPause.transform.localPosition = Vector3.zero;
        oPause.transform.localScale = Vector3.one;

        PauseScript script = oPause.GetComponent<PauseScript>();
        script.SetManager(m_sManager);
    }

    public void CreatePopupMpFull()
    {
        // Same as MpFailPopup but pauses the game first.
        m_sManager.Pause();
        GameObject oPopup = (GameObject)GameObject.Instantiate(Resources.Load("Game/PopUp/PopupMpFull"));
        oPopup.transform.parent = this.transform;
        oPopup.transform.localPosition = Vector3.zero;
        oPopup.transform.localScale = Vector3.one;
        PopupMpFullScript script = oPopup.GetComponent<PopupMpFullScript>();
        script.SetManager(m_sManager);
    }

    public void PressTutoInput(GameObject oBtn)
    {
        // Works only after CreateTutorialPopup has assigned the tutorial script.
        m_sTutoriall.PressTuto(oBtn);
    }

    private void LoadNetFail(WWWObject wObj)
    {
        GameObject oUi = CreateNetFail();
        NetFailScript script = oUi.GetComponent<NetFailScript>();
        m_wNetFail = wObj;
        // Retry re-queues the stored request, and giving up opens the failure message, whose No
        // button comes back here.
        script.CallBack = CallBackReload;
        script.CallBackFail = CreateNetFailMessage;
    }

    void CallBackNo()
    {
        // Reopens the retry panel with the request stored by the last LoadNetFail.
        LoadNetFail(m_wNetFail);
    }

    private void CallBackReload()
    {
        // Sends the same failed request back to the download queue.
        WWWManager.Instance.AddQueue(m_wNetFail);
    }
}
