/*
 * Builds the stage-failure result popup. Start marks the reward as failed, plays the Spine title's
 * fail animations, localizes and wires the retry and exit buttons, and starts NextAni. When the
 * first fail animation ends, FailData moves the level and experience labels under named children
 * and pairs each label with a skeleton slot, whose alpha UpdateColor copies to the label every
 * frame. In PvP, the popup instead shows the old level and experience, spawns the oDna object, and
 * lets StartGage animate the gauge up to the current level and EXP. Exit, retry and Escape lead to
 * NextScene or to a helper popup.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Spine;

public class PopupResultFail : MonoBehaviour
{
    /// <summary>
    /// Pairs a result label with a slot of the Title skeleton so the label can fade with that
    /// slot's alpha.
    /// </summary>
    struct txtData
    {
        public UILabel m_txt;
        public Slot m_TxtSlot;
        public txtData(UILabel label, Slot slot)
        {
            m_txt = label;
            m_TxtSlot = slot;
        }
    }

    /// <summary>
    /// Phases of the PvP gauge animation. InitPvp sets None, StartGage moves from Ready to GageUp,
    /// GageFinish sets GageFinish, and SetLevelUp or Update sets End.
    /// </summary>
    enum GageStage
    {
        None = 0,
        Ready,
        GageUp,
        GageFinish,
        End,
    }

    private ControlUserInfo m_sUserInfo;
    private GameData m_sGameData;
    private GameManagerScript m_sManager;

    private StageReward m_sStageReward;

    private GameObject PVPREWARD = null;
    public GameObject oDna;

    private GageStage m_eGageState = GageStage.Ready;
    /// <summary>
    /// Seconds the gauge stays still in Ready before it starts filling. m_fGageReadyTime
    /// accumulates toward this value.
    /// </summary>
    private float m_fGageStartTime = 2.0f;
    private float m_fGageReadyTime = 0.0f;
    private bool m_bLvUp = false;
    /// <summary>
    /// Seconds the Back2 level-up effect stays visible in Update before it is hidden and the state
    /// becomes End.
    /// </summary>
    private float m_fLevelUpEffectLimitTiem = 1.5f;
    private float m_fLevelUpEffectCurTiem = 0.0f;
    /// <summary>
    /// Level the PvP gauge animation has reached so far. It starts at the old level and goes up
    /// each time the gauge wraps.
    /// </summary>
    private int m_iCurLv = 0;

    private List<txtData> m_lTxtData = new List<txtData>();

    private AudioSource m_aLevelUp;
    private UISprite m_sGage;

    public void SetManager(GameManagerScript sManager)
    {
        m_sManager = sManager;
    }

    void Start()
    {
        m_sUserInfo = GameManager.Instance.ControlUser;
        m_sGameData = GameManager.Instance.ControlGame;
        m_sStageReward = GameManager.Instance.StageRewardInfo;
        // Marks the shared stage reward as a failure before the quest streak is updated and the
        // result state is set.
        m_sStageReward.bSuccess = false;

        CompleteQuest();

        m_sGameData.eResultState = ResultState.stageLose;
        // The prefab loaded here is only instantiated by CreatePvpBaseReward.
        PVPREWARD = Resources.Load("Game/PvpReward") as GameObject;
        SkeletonAnimation sAni = transform.FindChild("Title").GetComponent<SkeletonAnimation>();
        sAni.state.SetAnimation(0, "result_fail1", false);
        sAni.state.AddAnimation(0, "result_fail2", false, 0.0f);
        SoundManager.Instance.Play(SFXINDEX.GameOver, false);
        // Restores normal time scale so the deltaTime-driven gauge and level-up timers in this
        // popup run at real speed.
        Time.timeScale = 1.0f;

        m_sGage = transform.FindChild("LvGage").GetComponent<UISprite>();
        m_sGage.fillAmount = 0;

        StartCoroutine("NextAni");

        transform.FindChild("BtnRetry").FindChild("Label").GetComponent<UILabel>().text = Language.Get("BtnReplayLabel", "Ui_Btn");
        transform.FindChild("BtnExit").FindChild("Label").GetComponent<UILabel>().text = Language.Get("BtnExitLabel", "Ui_Btn");
        UIEventTrigger retry = transform.FindChild("BtnRetry").GetComponent<UIEventTrigger>();
        UIEventTrigger exit = transform.FindChild("BtnExit").GetComponent<UIEventTrigger>();

        retry.onClick = ConstData.CreateDelegate(this, "PressFail", retry.gameObject);
        exit.onClick = ConstData.CreateDelegate(this, "PressFail", exit.gameObject);

        // Both PvP blocks move the exit button. The second block runs last, so in PvP the button
        // ends at y = -240.
        if (GameManager.Instance.IsPvp)
        {
            retry.gameObject.SetActive(false);
            exit.transform.localPosition = new Vector3(0, -211, 0);
        }
        if(GameManager.Instance.IsPvp)
        {
            sAni.gameObject.transform.localPosition = new Vector3(0, 70, 0);
            exit.gameObject.transform.localPosition = new Vector3(0, -240, 0);
        }
        m_aLevelUp = GetComponent<AudioSource>();
    }

    /// <summary>
    /// Fills the result labels once the first fail animation has ended. PvP hands off to InitPvp;
    /// otherwise it shows LEVEL+1 and LEVEL+2 and sets the gauge straight to the experience
    /// fraction.
    /// </summary>
    void FailData()
    {
        if (GameManager.Instance.IsPvp)
        {
            InitPvp();
            return;
        }
        ObjectAddParent("gauge", "LvGage");
        LabelAddParent("text_Lv", "txtUserLv", "Lv." + (m_sUserInfo.LEVEL + 1), "4number2");
        LabelAddParent("text_exp", "txtLvPercent", ((int)(m_sUserInfo.GetExpPercent() * 100.0f)).ToString() + "%", "4number2");
        LabelAddParent("text_Exp_a", "txtUserExp", "EXP", "4number4");
        LabelAddParent("text_Exp_b", "txtUserExpNum", m_sUserInfo.EXP.ToString(), "4number6");
        LabelAddParent("text_MaxLv", "txtUserNextLv", "Lv." + (m_sUserInfo.LEVEL + 2), "4number3");
        LabelAddParent("text_Exp_c", "txtUserRemineExp", m_sUserInfo.GetExpRemanant().ToString(), "4number7");
        m_sGage.fillAmount = m_sUserInfo.GetExpPercent();
    }

    /// <summary>
    /// Takes labelName as a direct child, or through ConstData.GetChildTransform when it is not
    /// one. It activates the label, reparents it to zero offset under parentName and sets its text.
    /// Each call appends one entry to m_lTxtData, and nothing ever removes entries.
    /// </summary>
    void LabelAddParent(string parentName, string labelName, string strLabel, string slotName)
    {
        Transform sData = transform.FindChild(labelName);
        if (null == sData)
        {
            sData = ConstData.GetChildTransform(transform, labelName);
        }
        sData.gameObject.SetActive(true);
        sData.parent = ConstData.GetChildTransform(transform, parentName);
        sData.localPosition = Vector3.zero;
        sData.GetComponent<UILabel>().text = strLabel;
        m_lTxtData.Add(new txtData(sData.GetComponent<UILabel>(), transform.FindChild("Title").GetComponent<SkeletonAnimation>().skeleton.FindSlot(slotName)));
    }

    /// <summary>
    /// Same reparenting as LabelAddParent, for an object that has no text and no alpha slot.
    /// </summary>
    void ObjectAddParent(string parentName, string labelName)
    {
        Transform sData = transform.FindChild(labelName);
        if (null == sData)
        {
            sData = ConstData.GetChildTransform(transform, labelName);
        }
        sData.gameObject.SetActive(true);
        sData.parent = ConstData.GetChildTransform(transform, parentName);
        sData.localPosition = Vector3.zero;
    }

    /// <summary>
    /// The one-frame yield delays setup until after Start. The End handler calls FailData only when
    /// the state's string form equals result_fail1. result_fail2 is then queued to loop.
    /// </summary>
    IEnumerator NextAni()
    {
        yield return null;
        SkeletonAnimation sAni = transform.FindChild("Title").GetComponent<SkeletonAnimation>();
        sAni.state.SetAnimation(0, "result_fail1", false);
        sAni.state.End += delegate(Spine.AnimationState state, int trackIndex)
        {
            if (sAni.state.ToString() == "result_fail1")
            {
                FailData();
            }
        };
        sAni.state.AddAnimation(0, "result_fail2", true, 0);
    }

    /// <summary>
    /// Copies each paired slot's alpha to its label and keeps the label's RGB. For example, with a
    /// slot alpha of 0.4, a white label becomes white at 40% opacity.
    /// </summary>
    private void UpdateColor()
    {
        for (int i = 0; i < m_lTxtData.Count; i++)
        {
            UILabel sLabel = m_lTxtData[i].m_txt;
            Color t_col = new Color();
            t_col = sLabel.color;

            t_col.a = m_lTxtData[i].m_TxtSlot.a;

            sLabel.color = t_col;
        }
    }

    /// <summary>
    /// Retry clears the selected helper and returns to the deck. Exit in PvP removes this popup,
    /// then opens the helper popup if a helper is selected, else goes to the next scene. Outside
    /// PvP, exit returns to the quest map.
    /// </summary>
    public void PressFail(GameObject oBtn)
    {
        SoundManager.Instance.PlayBtn(SFXINDEX.BUTTONSELECT);
        if ("BtnRetry" == oBtn.name)
        {
            GameManager.Instance.SelectHelper = null;
            m_sGameData.GameReturn = STATE.Deck;
            m_sManager.NextScene();
        }
        else if ("BtnExit" == oBtn.name)
        {
            if (GameManager.Instance.IsPvp)
            {
                // Destroy takes effect at the end of the frame, so the later lines still run and
                // StartHelperPopUp can still read transform.parent.
                Destroy(gameObject);
                if (GameManager.Instance.SelectHelper != null)
                    StartHelperPopUp();
                else
                    m_sManager.NextScene();
            }
            else
            {
                m_sGameData.GameReturn = STATE.QuestMap;
                m_sManager.NextScene();
            }
        }
    }

    /// <summary>
    /// The Escape key takes the same route as the exit button.
    /// </summary>
    void InputBack()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (GameManager.Instance.IsPvp)
            {
                Destroy(gameObject);
                if (GameManager.Instance.SelectHelper != null)
                    StartHelperPopUp();
                else
                    m_sManager.NextScene();
            }
            else
            {
                m_sGameData.GameReturn = STATE.QuestMap;
                m_sManager.NextScene();
            }
        }
    }

    /// <summary>
    /// Creates the helper panel as a sibling of this popup. It passes the manager through
    /// SendMessage and binds both Yes and No to PressHelper on the panel's first MonoBehaviour.
    /// </summary>
    public void StartHelperPopUp()
    {
        HelperInfo info = GameManager.Instance.SelectHelper;
        GameObject sPopup = Instantiate(Resources.Load("Game/Popup/PanelHelper")) as GameObject;
        sPopup.transform.parent = transform.parent;
        sPopup.transform.localScale = Vector3.one;
        sPopup.transform.localPosition = Vector3.zero;
        sPopup.SendMessage("SetGameManager", m_sManager);
        ConstData.SetBtn(sPopup.gameObject, "BtnTabYes", "PressHelper", sPopup.GetComponent<MonoBehaviour>());
        ConstData.SetBtn(sPopup.gameObject, "BtnTabNo", "PressHelper", sPopup.GetComponent<MonoBehaviour>());
    }

    void Update()
    {
        UpdateColor();
        // While the PvP level-up flag is set, the early returns skip InputBack, so Escape is
        // ignored until the 1.5 s timer expires.
        if(GameManager.Instance.IsPvp && m_bLvUp)
        {
            m_fLevelUpEffectCurTiem += Time.deltaTime;
            if (m_fLevelUpEffectLimitTiem <= m_fLevelUpEffectCurTiem)
            {
                transform.FindChild("Back2").gameObject.SetActive(false);
                m_fLevelUpEffectCurTiem = 0.0f;
                m_bLvUp = false;
                m_eGageState = GageStage.End;
                return;
            }
            else if (m_iCurLv < m_sUserInfo.LEVEL)
            {
                // Re-enabled every frame while the gauge level is below the user's level, until
                // the timer branch hides it.
                transform.FindChild("Back2").gameObject.SetActive(true);
                return;
            }
        }
        InputBack();
    }

    /// <summary>
    /// Resets the level-up timers and shows the pre-match level and experience. For example, with
    /// iOldExp 30 and TotalExp 120, the label shows 25% and 90 remaining. StartGage rewrites these
    /// labels right away.
    /// </summary>
    void InitPvp()
    {
        m_eGageState = GageStage.None;
        m_fLevelUpEffectCurTiem = 0.0f;
        m_bLvUp = false;
        m_iCurLv = m_sStageReward.iOldLv;
        LevelData lInfo = DataManager.Instance.GetLevel(m_iCurLv);
        ObjectAddParent("gauge", "LvGage");
        LabelAddParent("text_Lv", "txtUserLv", "Lv." + (m_iCurLv), "4number2");
        LabelAddParent("text_exp", "txtLvPercent", ((int)((float)m_sStageReward.iOldExp / (float)lInfo.TotalExp * 100.0f)).ToString() + "%", "4number2");
        LabelAddParent("text_Exp_a", "txtUserExp", "EXP", "4number4");
        LabelAddParent("text_Exp_b", "txtUserExpNum", m_sStageReward.iOldExp.ToString(), "4number6");
        LabelAddParent("text_MaxLv", "txtUserNextLv", "Lv." + (m_iCurLv+1), "4number3");
        LabelAddParent("text_Exp_c", "txtUserRemineExp", (lInfo.TotalExp - m_sStageReward.iOldExp).ToString(), "4number7");
        StartCoroutine("SetReward");
    }

    /// <summary>
    /// Plays a sound and places an oDna copy at 80% scale below the centre, then starts the gauge
    /// coroutine.
    /// </summary>
    IEnumerator SetReward()
    {
        SoundManager.Instance.Play(SFXINDEX.run_title, false);
        GameObject oBaseReward = (GameObject)Instantiate(oDna);
        oBaseReward.transform.parent = transform;
        oBaseReward.transform.localPosition = new Vector3(0, -120, 0);
        oBaseReward.transform.localScale = Vector3.one * 0.8f;

        StartCoroutine("StartGage");
        yield return null;
    }

    /// <summary>
    /// Builds one PvpReward entry under dGo's dna_text child. It hides the Dna part and shows a
    /// Gold icon with iReward as its count.
    /// </summary>
    void CreatePvpBaseReward(GameObject dGo, int iReward)
    {
        GameObject oBaseReward = Instantiate(PVPREWARD) as GameObject;
        GameObject oDna = oBaseReward.transform.FindChild("Dna").gameObject;
        GameObject oReward = oBaseReward.transform.FindChild("Icon").gameObject;
        oReward.GetComponent<UISprite>().spriteName = "Gold";
        oReward.transform.FindChild("txtCount").GetComponent<UILabel>().text = iReward.ToString();
        oDna.SetActive(false);
        oBaseReward.transform.parent = ConstData.GetChildTransform(dGo.transform, "dna_text");
        oBaseReward.transform.localPosition = Vector3.zero;
        oBaseReward.transform.localScale = Vector3.one;
    }

    /// <summary>
    /// Animates the gauge from the old experience. After m_fGageStartTime seconds in Ready, GageUp
    /// adds deltaTime × TotalExp per frame, so a full level fills in about one second. For example,
    /// with TotalExp 200 at 50 fps, it adds 4 per frame.
    /// </summary>
    IEnumerator StartGage()
    {
        m_eGageState = GageStage.Ready;
        m_iCurLv = m_sStageReward.iOldLv;
        LevelData lInfo = DataManager.Instance.GetLevel(m_iCurLv);
        float fGage = (float)m_sStageReward.iOldExp / lInfo.TotalExp;

        float fExp = (float)m_sStageReward.iOldExp;
        float fRemainExp = lInfo.TotalExp - m_sStageReward.iOldExp;


        UILabel uLv = ConstData.GetChildTransform(transform, "txtUserLv").GetComponent<UILabel>();
        UILabel uNextLv = ConstData.GetChildTransform(transform, "txtUserNextLv").GetComponent<UILabel>();
        UILabel uExp = ConstData.GetChildTransform(transform, "txtUserExpNum").GetComponent<UILabel>();
        UILabel uExpRemain = ConstData.GetChildTransform(transform, "txtUserRemineExp").GetComponent<UILabel>();
        UILabel uLvPercent = ConstData.GetChildTransform(transform, "txtLvPercent").GetComponent<UILabel>();

        SkeletonAnimation ani = transform.FindChild("Title").GetComponent<SkeletonAnimation>();

        uLv.text = string.Format("LV.{0}", m_iCurLv + 1);
        uNextLv.text = string.Format("LV.{0}", m_iCurLv + 2);
        uExp.text = string.Format("{0}", (int)fExp);
        uExpRemain.text = string.Format("{0}", (int)fRemainExp);
        uLvPercent.text = string.Format("{0:N0}%", (int)(fGage * 100));
        m_sGage.fillAmount = fExp / lInfo.TotalExp;

        // The loop ends when GageFinish changes the state away from Ready or GageUp.
        while (m_eGageState == GageStage.Ready || m_eGageState == GageStage.GageUp)
        {
            if (m_eGageState == GageStage.Ready)
            {
                if (m_fGageStartTime <= m_fGageReadyTime)
                {
                    m_fGageReadyTime = 0.0f;
                    m_eGageState = GageStage.GageUp;
                }
                else
                {
                    m_fGageReadyTime += Time.deltaTime;
                }
            }
            else if (m_eGageState == GageStage.GageUp)
            {
                // Fetched again every frame so that, after a wrap, the next level's TotalExp sets
                // both the fill speed and the fraction.
                lInfo = DataManager.Instance.GetLevel(m_iCurLv);
                fExp += (Time.deltaTime * lInfo.TotalExp);
                fRemainExp = lInfo.TotalExp - fExp;
                fGage = fExp / lInfo.TotalExp;

                // Only the percent label and the fill update while rising. The level and EXP
                // labels keep their start values until GageFinish.
                uLvPercent.text = string.Format("{0:N0}%", (int)(fGage * 100));
                m_sGage.fillAmount = fExp / lInfo.TotalExp;

                if (fGage >= 1.0f)
                {
                    fGage = 0.0f;
                    // The overflow carries into the next level. For example, 205 of 200 becomes 5
                    // at the next level.
                    fExp -= lInfo.TotalExp;
                    ++m_iCurLv;
                    ani.state.SetAnimation(0, "monster_levelup", false);
                    ConstData.GetChildTransform(transform, "Title").GetComponent<MeshRenderer>().sortingOrder = 10;
                }

                // Stops once the animated level reaches the user's level and the accumulated
                // experience reaches the user's EXP.
                if (m_sUserInfo.LEVEL <= m_iCurLv && m_sUserInfo.EXP <= fExp)
                {
                    GageFinish();
                }
            }
            yield return null;
        }
    }

    /// <summary>
    /// Snaps every label and the fill to the user's final level and EXP. For example, EXP 50 of
    /// TotalExp 200 shows 25% and 150 remaining. It then decides on the level-up effect.
    /// </summary>
    void GageFinish()
    {
        m_eGageState = GageStage.GageFinish;
        LevelData lInfo = DataManager.Instance.GetLevel(m_sUserInfo.LEVEL);
        float fGage = (float)m_sUserInfo.EXP / lInfo.TotalExp;

        float fExp = m_sUserInfo.EXP;
        float fRemainExp = lInfo.TotalExp - m_sUserInfo.EXP;


        UILabel uLv = ConstData.GetChildTransform(transform, "txtUserLv").GetComponent<UILabel>();
        UILabel uNextLv = ConstData.GetChildTransform(transform, "txtUserNextLv").GetComponent<UILabel>();
        UILabel uExp = ConstData.GetChildTransform(transform, "txtUserExpNum").GetComponent<UILabel>();
        UILabel uExpRemain = ConstData.GetChildTransform(transform, "txtUserRemineExp").GetComponent<UILabel>();
        UILabel uLvPercent = ConstData.GetChildTransform(transform, "txtLvPercent").GetComponent<UILabel>();

        SkeletonAnimation ani = transform.FindChild("Title").GetComponent<SkeletonAnimation>();

        uLv.text = string.Format("LV.{0}", m_sUserInfo.LEVEL + 1);
        uNextLv.text = string.Format("LV.{0}", m_sUserInfo.LEVEL + 2);
        uExp.text = string.Format("{0}", m_sUserInfo.EXP);
        uExpRemain.text = string.Format("{0}", (int)fRemainExp);
        uLvPercent.text = string.Format("{0:N0}%", (int)(fGage * 100));
        m_sGage.fillAmount = fExp / lInfo.TotalExp;


        SetLevelUp();
    }

    /// <summary>
    /// If the gauge level is still below the user's level, it sets the flag that Update times and
    /// plays the attached AudioSource. Otherwise the gauge ends.
    /// </summary>
    void SetLevelUp()
    {
        if (m_iCurLv < m_sUserInfo.LEVEL)
        {
            m_bLvUp = true;
            SoundManager.Instance.PlaySfxAudioSource(m_aLevelUp, false);
        }
        else
        {
            m_eGageState = GageStage.End;
        }
    }

    /// <summary>
    /// Resets the popup's scale and hides the UserLevelUp child.
    /// </summary>
    void EndResult()
    {
        transform.localScale = Vector3.one;
        transform.FindChild("UserLevelUp").gameObject.SetActive(false);
    }

    /// <summary>
    /// Only a PvP match played while a quest is in progress reports to the quest controller,
    /// passing false to its streak method.
    /// </summary>
    void CompleteQuest()
    {
        if(GameManager.Instance.IsQuestIng && GameManager.Instance.IsPvp)
        {
            GameManager.Instance.ControlQuest.PvpStreakWin(false);
        }
    }

}
