/*
 * Shows the in-game offer to continue for diamonds. On start it fills the localized labels and
 * shows the cost from config. It lays out the wave bonus rewards as DNA icons plus one summed gold
 * counter. Input stays blocked until a short delay has passed. Yes checks the user's diamonds and
 * opens a confirm popup that leads either to the in-game shop or to a continue request on the web
 * queue; No or Escape ends the game with a result. SetManager and SetBonusData must run before
 * Start, since Start reads the bonus list's Count and the exit paths use the manager.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PopupContinueScript : MonoBehaviour {
    GameManagerScript	        m_sManager			= null;
    ConfigData                  Config              = null;
    List<WaveBonus>             ListBonusData       = null;
    /// <summary>
    /// Diamond cost of continuing. Start overwrites this default with Config.InGameContinueDp.
    /// </summary>
    int                         m_iRewardCount      = 10;
    List<GameObject>            m_lDnaIcon          = new List<GameObject>();
    /// <summary>
    /// Starting positions for rows of one to five rewards, indexed by bonus count minus one.
    /// </summary>
    Vector3[]                   m_vDnaIconOffser    = new Vector3[5];
    WWWObject                   m_wNetFail;
    GameObject                  m_oNetFailPopup     = null;

    /// <summary>
    /// m_bTouch gates both the buttons and Escape. m_bOnNotTouch, once set by NotResetTouch, stops
    /// the delayed SetTouch from turning input on.
    /// </summary>
    bool                        m_bTouch            = false;
    bool                        m_bOnNotTouch       = false;

    UILabel                     m_tNoneReward       = null;

    public ControlUserInfo      m_sUserInfo         = null;
    public GameData             m_sGameData         = null;

    public virtual void         NotResetTouch()
    {
        m_bOnNotTouch = true;
    }
    public virtual void         OnTouch()
    {
        m_bTouch = true;
    }
    public virtual void         OffTouch()
    {
        m_bTouch = false;
    }

    void    Start()
	{
        Config = Singleton<DataManager>.Instance.Config;
        m_sUserInfo = Singleton<GameManager>.Instance.ControlUser;
        m_sGameData = Singleton<GameManager>.Instance.ControlGame;

        m_iRewardCount = Config.InGameContinueDp;

        Singleton<DataManager>.Instance.SetChildFont(transform);

        // Resets the time scale to 1 so the scaled-time wait in SetTouch actually elapses.
        Time.timeScale = 1.0f;

        Singleton<SoundManager>.Instance.Play(SFXINDEX.GameClear);

        transform.FindChild("BtnTabYes").FindChild("Label").GetComponent<UILabel>().text  = Language.Get("BtnContinueLabel", "Ui_Btn");
        transform.FindChild("BtnTabNo").FindChild("Label").GetComponent<UILabel>().text   = Language.Get("BtnExitLabel",     "Ui_Btn");

        ConstData.GetChildTransform(transform, "txtReward").GetComponent<UILabel>().text        = Language.Get("ContinueTitle",     "Ui");
        ConstData.GetChildTransform(transform, "txtDPUse").GetComponent<UILabel>().text         = Language.Get("DiamondUse",        "Ui");
        ConstData.GetChildTransform(transform, "txtDPUseCount").GetComponent<UILabel>().text    = string.Format(Language.Get("DiamondConsumption", "Ui"), m_iRewardCount);

		// Shows the cost as a negative number; a cost of 10 shows "-10".
		ConstData.GetChildTransform(transform, "DPUseCount").GetComponent<UILabel>().text      	= (m_iRewardCount * -1).ToString();

        m_tNoneReward = transform.FindChild("NoneReward").GetComponent<UILabel>();

        // An empty bonus list shows the localized "no reward" text instead of a blank label.
        if (0 < ListBonusData.Count)
        {
            m_tNoneReward.text = string.Empty;
        }
        else
        {
            m_tNoneReward.text = Language.Get("NoneReward", "Ui");
        }

        RewardDnaInit();

        // Keeps input off until the coroutine turns it on, so a tap during the popup's first
        // frames is ignored.
        m_bTouch = false;

        StartCoroutine(SetTouch());
	}
    IEnumerator SetTouch()
    {
        yield return new WaitForSeconds(0.3f);
        if (false == m_bOnNotTouch)
        {
            m_bTouch = true;
        }
    }

    void    RewardDnaInit()
    {
        m_vDnaIconOffser[0] = new Vector3(0,    133, 0);
        m_vDnaIconOffser[1] = new Vector3(-50,  133, 0);
        m_vDnaIconOffser[2] = new Vector3(-130, 133, 0);
        m_vDnaIconOffser[3] = new Vector3(-190, 133, 0);
        m_vDnaIconOffser[4] = new Vector3(-260, 133, 0);

        GameObject oGold = transform.FindChild("Gold").gameObject;

        GameObject oResourceDna = (GameObject)Resources.Load("Game/Dna");

        int iGoldCount = 0;
        for (int i = 0; i < ListBonusData.Count; i++)
        {
            WaveBonus sBonusData = ListBonusData[i];

            if (WaveBonus.BONUSTYPE.DNA == sBonusData.eType)
            {
                //Dna
                GameObject oDna = (GameObject)Instantiate(oResourceDna);
                oDna.transform.parent     = transform;
                oDna.transform.localScale = Vector3.one;
                // The row starts at the offset for the whole list's size and steps 130 per list
                // index. With three DNA bonuses the start is -130, so the icons land at -130, 0
                // and 130. Gold entries also use up an index.
                Vector3 vPos    = m_vDnaIconOffser[ListBonusData.Count - 1];
                oDna.transform.localPosition = new Vector3(vPos.x + (i * 130), vPos.y, vPos.z);

                DnaInfo sDnaInfo = sBonusData.DnaInfo;
                // Hands the DNA data to whichever components on the prefab take a SetDnaInfo
                // message.
                oDna.SendMessage("SetDnaInfo", sDnaInfo);

                m_lDnaIcon.Add(oDna);
            }
            else if (WaveBonus.BONUSTYPE.Gold == sBonusData.eType)
            {
                //Gold
                iGoldCount += sBonusData.Gold;
            }
        }

        // The gold panel is hidden when the total is zero or less.
        if (0 >= iGoldCount)
        {
            oGold.SetActive(false);
        }
        else
        {
            oGold.SetActive(true);

            // Gold sits at the row's start position, the same slot as list index 0.
            oGold.transform.localPosition = m_vDnaIconOffser[ListBonusData.Count - 1];

            oGold.transform.FindChild("txtGold").GetComponent<UILabel>().text = iGoldCount.ToString();
        }
    }

    /// <summary>
    /// Sets the sprite name on every child UISprite whose object name matches strObject; no match
    /// changes nothing.
    /// </summary>
    private void SetChangeSprite(GameObject oControl, string strObject, string strSpr)
    {
        UISprite[] sprs = oControl.GetComponentsInChildren<UISprite>();

        for (int i = 0; i < sprs.Length; ++i)
        {
            if (sprs[i].name == strObject)
            {
                sprs[i].spriteName = strSpr;
            }
        }
    }

    // Update is called once per frame
    void Update ()
    {
        InputBack();	
	}

    private void InputBack()
    {
        if (false == m_bTouch)
            return;
		
        // Escape acts like the No button: it ends without continuing and removes this popup.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            m_sManager.IsEnd = false;
            m_sManager.StartResult(false);
            Destroy(this.gameObject);
		}
    }

    //Interface
    public void         SetManager(GameManagerScript sManager)
    {
        m_sManager = sManager;
    }
    public void         SetBonusData(List<WaveBonus> ltBonus)
    {
        ListBonusData = ltBonus;
    }

    public void         PressContinue(GameObject oBtn)
    {
        if (false == m_bTouch)
            return;
        
        Singleton<SoundManager>.Instance.PlayBtn(SFXINDEX.BUTTONSELECT);

        // The two buttons are told apart only by their GameObject names.
        if ("BtnTabYes" == oBtn.name)
        {

            // If the user has fewer diamonds than the cost, the confirm popup's action opens the
            // shop instead of buying.
            if (Config.InGameContinueDp > m_sUserInfo.DP)
            {
                // The localized text holds literal "\n" sequences, and these become real line
                // breaks.
                string strMessage = string.Format(Language.Get("DiamondLow", "Ui"), Config.InGameContinueDp).Replace("\\n", "\n");

                PopupInGameSelectMessageScript sCommonPopup = CommonPopup();

                sCommonPopup.SetControl(gameObject);
                sCommonPopup.Init(strMessage);
                sCommonPopup.CallAction = CreateInGamePopupShop;
            }
            else
            {
                string strMessage = string.Format(Language.Get("UseDiamondContinue", "Ui"), Config.InGameContinueDp).Replace("\\n", "\n");

                PopupInGameSelectMessageScript sCommonPopup = CommonPopup();

                sCommonPopup.SetControl(gameObject);
                sCommonPopup.Init(strMessage);
                sCommonPopup.CallAction = PurchaseDpOk;
            }
        }
        else
        {
            m_sManager.IsEnd = false;
            m_sManager.StartResult(false);
            Destroy(this.gameObject);
        }
    }
    public void         CreateInGamePopupShop()
    {
        // Turns input off while the shop is open. The shop gets this object through SetControl, so
        // it can reach back.
        OffTouch();
        GameObject PopupInGameShop = (GameObject)Instantiate(Resources.Load("Game/Popup/PopupInGameShop"));
        PopupInGameShop.name = "PopupInGameShop";
        PopupInGameShop.transform.parent           = transform.parent; //전역으로 가기 위해
        PopupInGameShop.transform.localPosition    = Vector3.zero;
        PopupInGameShop.transform.localScale       = Vector3.one;

        PopupInGameShop.SendMessage("SetControl", gameObject);
        PopupInGameShop.SendMessage("Init");
    }

    PopupInGameSelectMessageScript 	        CommonPopup()
	{		
		GameObject oObject  = (GameObject)Instantiate(Resources.Load("Game/Popup/PopupInGameSelectMessage"));
        
        // Placed under this popup's parent, so the confirm popup is a sibling of this one and not
        // its child.
        oObject.transform.parent        = transform.parent;
        oObject.transform.localPosition = Vector3.zero;
        oObject.transform.localScale    = Vector3.one;

		return oObject.GetComponent<PopupInGameSelectMessageScript>();
	}

    public void     PurchaseDpOk()
    {
        OffTouch();

        // The loading indicator stays up until the success or failure callback clears it.
        Singleton<GameManager>.Instance.SetNetLoading(true);

        WWWContinue oWWW        = new WWWContinue();
        oWWW.CallBack        = CompletePurchaseDp;
        oWWW.CallBackFail    = FailNetWork;
		// A timeout and a failure share one handler.
		oWWW.CallBackFailTimeOver = FailNetWork;

        Singleton<WWWManager>.Instance.AddQueue(oWWW);
    }
    void    FailNetWork(WWWObject wObj)
    {
        Singleton<GameManager>.Instance.SetNetLoading(false);
        m_oNetFailPopup     = CreateNetFail();
        NetFailScript sFail = m_oNetFailPopup.GetComponent<NetFailScript>();
        // Keeps the failed request so a retry can queue the same object again.
        m_wNetFail          = wObj;
        sFail.CallBack      = CallBackReload;
        sFail.CallBackFail  = CallBackFail;
    }
    void    CallBackFail()
    {
        // Giving up turns input back on and removes the failure panel, so the player can choose
        // again.
        m_bTouch = true;
        Destroy(m_oNetFailPopup);
    }
    void    CallBackReload()
    {
        Singleton<GameManager>.Instance.SetNetLoading(true);

        // A retry leaves the failure panel in place and just requeues the stored request.
        Singleton<WWWManager>.Instance.AddQueue(m_wNetFail);
    }
    GameObject  CreateNetFail()
    {
        GameObject gPanel           = (GameObject)Instantiate(Resources.Load("Common/PanelNetFail"));
        // The panel is not parented and is placed at 90000 on every axis.
        gPanel.transform.localPosition       = Vector3.one * 90000;
        gPanel.transform.localScale          = Vector3.one;

        return gPanel;
    }
    void    CompletePurchaseDp()
    {
        Singleton<GameManager>.Instance.SetNetLoading(false);

        // Destroy takes effect only after the current frame, so Continue and the tracking calls
        // below still run.
        Destroy(gameObject);
        m_sManager.Continue();

        //tapjoy
        if (m_sGameData.GameType == StageType.eventStage)
        {
            Singleton<DataManager>.Instance.TapjoyEventParamiter2(TapjoyCategory.Play, NewTapjoyEvt.Continue.ToString(), TapjoyEvent.EventStage.ToString(), m_sGameData.SelectStage.ToString());
        }
        else if (StageType.stage == m_sGameData.GameType || StageType.stageExpect == m_sGameData.GameType)
        {
            Singleton<DataManager>.Instance.TapjoyEventParamiter2(TapjoyCategory.Play, NewTapjoyEvt.Continue.ToString(), TapjoyEvent.Stage.ToString(), m_sGameData.SelectStage.ToString());        
        }
    }
}
