/*
 * Offers to refill the player's MP for a DP price during play. Start fills the labels from the
 * current level's data and the config, then enables input after 0.3 s unless NotResetTouch was
 * called first. A Yes press with enough DP queues a refresh request. Success fills MP through
 * GameControlUi and the manager; failure opens a net-fail panel whose retry queues the same
 * request again. Every way out goes through Exit, which resets the time scale, destroys the popup
 * and sends Resume to the manager.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PopupMpFullScript : MonoBehaviour
{
    private ControlUserInfo m_sUserInfo;
    private GameManagerScript m_sManager;
    private GameControlUi m_sControlUi;
    /// <summary>
    /// The failed request, kept so CallBackReload can queue the same object again.
    /// </summary>
    private WWWObject m_wNetFail;
    private ConfigData Config;

    /// <summary>
    /// Press is ignored while this is false; SetTouch or OnTouch sets it, and OffTouch clears it.
    /// </summary>
    private bool m_bTouch = false;
    /// <summary>
    /// Once set, SetTouch skips its delayed enable.
    /// </summary>
    private bool m_bOnNotTouch = false;

    public virtual void NotResetTouch()
    {
        m_bOnNotTouch = true;
    }

    public virtual void OnTouch()
    {
        m_bTouch = true;
    }

    public virtual void OffTouch()
    {
        m_bTouch = false;
    }

    /// <summary>
    /// Must be called before a purchase completes or the popup exits, because CompleteLoading and
    /// Exit use m_sManager.
    /// </summary>
    public void SetManager(GameManagerScript sManager)
    {
        m_sManager = sManager;
        m_sControlUi = m_sManager.m_sControlUi;
    }

    void Start()
    {
        m_sUserInfo = Singleton<GameManager>.Instance.ControlUser;
        Singleton<DataManager>.Instance.SetChildFont(transform);
        // WaitForSeconds in SetTouch uses scaled time and would never finish at a time scale of 0.
        Time.timeScale = 1f;

        GameObject oMp = transform.FindChild("Mp").gameObject;
        GameObject oGuide = transform.FindChild("Guide").gameObject;
        GameObject oBtnTabYes = transform.FindChild("BtnTabYes").gameObject;
        GameObject oBtnTabNo = transform.FindChild("BtnTabNo").gameObject;
        ConstData.SetBtn(oBtnTabYes, "BtnTabYes", "Press", this);
        ConstData.SetBtn(oBtnTabNo, "BtnTabNo", "Press", this);

        UILabel txtMp = oMp.transform.FindChild("txtMp").GetComponent<UILabel>();
        UILabel txtGuide = oGuide.transform.FindChild("txtGuide").GetComponent<UILabel>();
        UILabel txtDp = oGuide.transform.FindChild("txtDp").GetComponent<UILabel>();
        transform.FindChild("txtTitle").GetComponent<UILabel>().text = Language.Get("ManaFillupTitle", "Ui");        
        oBtnTabYes.transform.FindChild("Label").GetComponent<UILabel>().text = Language.Get("BtnYesLabel", "Ui_Btn");
        oBtnTabNo.transform.FindChild("Label").GetComponent<UILabel>().text = Language.Get("BtnNoLabel", "Ui_Btn");

        LevelData sData = Singleton<DataManager>.Instance.GetLevel(m_sUserInfo.LEVEL);

        // Shows the level's maximum MP as full, e.g. 100/100.
        txtMp.text = string.Format("{0}/{1}", sData.Mp, sData.Mp);
        // The localized template receives the current DP, and literal \n sequences in it become
        // line breaks.
        txtGuide.text = string.Format(Language.Get("MpFullGuide", "Ui"), m_sUserInfo.DP).Replace("\\n", "\n");
        Config = Singleton<DataManager>.Instance.Config;
        txtDp.text = Config.GameManaFullDp.ToString();

        StartCoroutine(SetTouch());
    }

    IEnumerator SetTouch()
    {
        yield return new WaitForSeconds(0.3f);
        if(false == m_bOnNotTouch)
            m_bTouch = true;
    }

    private void Press(GameObject oBtn)
    {
        if(false == m_bTouch)
            return;

        Singleton<SoundManager>.Instance.PlayBtn(SFXINDEX.BUTTONSELECT);
        if ("BtnTabYes" == oBtn.name)
        {
            // With less DP than GameManaFullDp, nothing happens and the popup stays open.
            if (Config.GameManaFullDp > m_sUserInfo.DP)
            {
            }
            else
            {
                // The loading indicator stays on until CompleteLoading turns it off.
                Singleton<GameManager>.Instance.SetNetLoading(true);

                WWWRefreshMp sWww = new WWWRefreshMp();
                sWww.CallBack = CompleteLoading;
                sWww.CallBackFail = LoadNetFail;
                Singleton<WWWManager>.Instance.AddQueue(sWww);
            }
        }
        else if ("BtnTabNo" == oBtn.name)
        {
            Exit();
        }
    }

    private void CompleteLoading()
    {
        Singleton<GameManager>.Instance.SetNetLoading(false);
        // Refills MP in the game UI and updates the manager's MP button before closing.
        m_sControlUi.FullMp();
        m_sManager.SetBtnMpFull();
        Exit();
    }

    private void LoadNetFail(WWWObject wObj)
    {
        GameObject oNetFail = CreateNetFail();
        NetFailScript sScript = oNetFail.GetComponent<NetFailScript>();
        m_wNetFail = wObj;
        sScript.CallBack = CallBackReload;
        sScript.CallBackFail = CallBackFail;
    }

    void CallBackFail()
    {
        Exit();
    }

    void CallBackReload()
    {
        Singleton<WWWManager>.Instance.AddQueue(m_wNetFail);
    }

    GameObject CreateNetFail()
    {
        GameObject oBtnTabBuy = (GameObject)Instantiate(Resources.Load("Common/PanelNetFail"));
        oBtnTabBuy.transform.localPosition = Vector3.one * 90000f;
        oBtnTabBuy.transform.localScale = Vector3.one;

        return oBtnTabBuy;
    }

    void Exit()
    {
        Time.timeScale = 1f;
        Destroy(gameObject);
        // Resume is sent after Destroy is requested; the object lasts until the end of the frame.
        m_sManager.SendMessage("Resume");
    }

    void Update()
    {
        InputBack();
    }

    void InputBack()
    {
        // Unlike Press, Escape is not gated by m_bTouch, so it works during the first 0.3 s.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Exit();
        }
    }
}
