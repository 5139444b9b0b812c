/*
 * Runs the stage-clear result popup. Start marks the stage cleared for Normal or stageExpect
 * stages when ViewStage does not exceed SelectStage, runs the quest checks, and caches prefabs and
 * labels. It then moves the EXP labels under named children and reveals one to five reward icons
 * in sequence before ProcessGage starts the EXP gauge. Each frame, Update copies Spine slot alpha
 * onto the registered labels and advances the gauge while m_bOnGage is set. When EXP passes the
 * level total, SetLevelUp pauses the gauge, opens a level-up popup and hides this one; that
 * popup's OK callback shows it again and resumes the gauge. Once the gauge finishes, a touch or
 * Escape leaves through ComplteGage.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Spine;

public class PopupSuccessScript : MonoBehaviour
{
    #region private variable
    /// <summary>
    /// Pairs a label with a slot on the Title skeleton. UpdateColor copies the slot's alpha onto
    /// the label every frame, so the text fades with the Spine animation.
    /// </summary>
    struct txtData
    {
        public UILabel m_txt;
        public Spine.Slot m_TxtSlot;

        public txtData(UILabel label, Spine.Slot slot)
        {
            m_txt = label;
            m_TxtSlot = slot;
        }
    }

    /// <summary>
    /// Seconds the gained EXP is spread over, not counting level-up pauses: SetTxt turns 400 gained
    /// EXP into a rate of 400 / 0.8 = 500 EXP per second.
    /// </summary>
    private const float GageTime = 0.8f;

    private ControlUserInfo m_sUserInfo;
    private GameData m_sGameData;
    private GameManagerScript m_sManager;
    private StageData m_sData;
    private StageReward m_sStageReward;

    private List<GameObject> m_ListItem = new List<GameObject>();
    /// <summary>
    /// Selected stage numbers that set IsAskForReviw when the clear check in Start passes for them.
    /// </summary>
    private List<int> ListReviewStage = new List<int>() { 17, 30, 41 };//리뷰가 뜨는 스테이지

    /// <summary>
    /// Icon positions keyed by reward count, spaced 140 units apart and centred on x = 0 at y =
    /// -120. With three rewards they sit at -140, 0 and 140. A count outside 1 to 5 has no entry,
    /// so Start draws no icons at all.
    /// </summary>
    private Dictionary<int, List<Vector3>> DicItemPos = new Dictionary<int, List<Vector3>>()
    {
        {1,new List<Vector3>(){new Vector3(0, -120, 0)}},
        {2,new List<Vector3>(){new Vector3(-70, -120, 0),new Vector3(70, -120, 0)}},
        {3,new List<Vector3>(){new Vector3(-140, -120, 0),new Vector3(0, -120, 0),new Vector3(140, -120, 0)}},
        {4,new List<Vector3>(){new Vector3(-210, -120, 0),new Vector3(-70, -120, 0),new Vector3(70, -120, 0),new Vector3(210, -120, 0)}},
        {5,new List<Vector3>(){new Vector3(-280, -120, 0),new Vector3(-140, -120, 0),new Vector3(0, -120, 0),new Vector3(140, -120, 0),new Vector3(280, -120, 0)}}
    };

    private GameObject ObjAniEff;
    private GameObject ObjDna;
    private GameObject ObjPvpReward;
    private GameObject ObjMonster;
    private GameObject ObjEffectGold;
    private GameObject ObjEffectItem;
    private GameObject objLevelUp;

    private AudioSource m_aLevelUp;

    private UISprite m_sGage;
    private UILabel m_tRemainExp;
    private UILabel m_tExpNum;
    private UILabel m_tUserLv;
    private UILabel m_tUserNext;
    private UILabel m_tPercent;

    private Transform m_tUserLevelUp;

    /// <summary>
    /// m_bOnGage lets UpdateGage run each frame; m_bIsComplete is set once the gauge reaches the
    /// final EXP and only then is touch or Escape input read.
    /// </summary>
    private bool m_bOnGage = false;
    private bool m_bIsComplete = false;

    /// <summary>
    /// Total EXP gained this stage. m_fChangeExp is that amount per second of gauge time, and
    /// m_fExp is the EXP currently shown within the current level.
    /// </summary>
    private float m_fAddExp;
    private float m_fChangeExp;
    public float m_fExp;

    /// <summary>
    /// Level index passed to DataManager.GetLevel; the labels display it plus one.
    /// </summary>
    private int m_iLv;
    private int m_iNextLv;

    private LevelData LvData;
    private LevelData LvNextData;

    private List<txtData> m_lTxtData = new List<txtData>();

    /// <summary>
    /// One reward entry from StageRewardInfo.GetEffectList. Its Type picks the burst prefab, the
    /// icon path and the skin.
    /// </summary>
    public class itemEffect
    {
        public float Time = 0;
        public WaveBonus wData;
        public WaveBonus.BONUSTYPE Type = WaveBonus.BONUSTYPE.Gold;
    }
    private List<itemEffect> m_lItemEffect = new List<itemEffect>();

    #endregion

    #region private method

    #region Init

    /// <summary>
    /// Awake caches the controllers and the level-up prefab. SetGameManager must also be called
    /// before Start runs, because Start reads m_sStageReward and m_sData, which only that method
    /// sets.
    /// </summary>
    void Awake()
    {
        m_sUserInfo = Singleton<GameManager>.Instance.ControlUser;
        m_sGameData = Singleton<GameManager>.Instance.ControlGame;

        objLevelUp = (GameObject)Resources.Load("Game/Popup/UserLevelUp");
    }

    /// <summary>
    /// Supplies the stage data and the shared reward record. Start, SetTxt, UpdateGage and
    /// CompleteQuest all read that record.
    /// </summary>
    public void SetGameManager(GameManagerScript sManager)
    {
        m_sManager = sManager;

        m_sData = m_sManager.m_sStageData;

        m_sStageReward = Singleton<GameManager>.Instance.StageRewardInfo;
    }

    /// <summary>
    /// Loads the reward prefabs and caches the gauge sprite and EXP labels. It has to run before
    /// SetGageObject, because SetTxt writes to these labels.
    /// </summary>
    private void SetObject()
    {
        ObjAniEff = (GameObject)Resources.Load("Game/Effect/Ui/ResultDnaAni");
        ObjDna = (GameObject)Resources.Load("Game/Dna");
        ObjPvpReward = (GameObject)Resources.Load("Game/PvpReward");
        ObjMonster = (GameObject)Resources.Load("MainUi/MonsterInfoSlot");
        ObjEffectGold = (GameObject)Resources.Load("Game/Effect/ResultGoldEffect");
        ObjEffectItem = (GameObject)Resources.Load("Game/Effect/ResultDnaEffect");

        m_aLevelUp = GetComponent<AudioSource>();

        m_sGage = transform.FindChild("LvGageFront").GetComponent<UISprite>();
        m_tRemainExp = ConstData.GetChildTransform(transform, "txtUserRemineExp").GetComponent<UILabel>();
        m_tExpNum = ConstData.GetChildTransform(transform, "txtUserExpNum").GetComponent<UILabel>();
        m_tUserLv = ConstData.GetChildTransform(transform, "txtUserLv").GetComponent<UILabel>();
        m_tUserNext = ConstData.GetChildTransform(transform, "txtUserNextLv").GetComponent<UILabel>();
        m_tPercent = ConstData.GetChildTransform(transform, "txtLvPercent").GetComponent<UILabel>();
    }

    #endregion

    #region Start

    IEnumerator Start()
    {
        // WaitForSeconds and Time.deltaTime follow the time scale, so a paused scale would freeze
        // the reward sequence, the gold count and the gauge.
        Time.timeScale = 1;

        // The PvP score label is hidden by default and only shown, with the next win point value,
        // in PvP.
        GameObject oPvpScore = transform.FindChild("txtPvpScore").gameObject;
        oPvpScore.SetActive(false);
        if (Singleton<GameManager>.Instance.IsPvp)
        {
            oPvpScore.SetActive(true);
            UILabel tPvpScore = oPvpScore.GetComponent<UILabel>();
            tPvpScore.text = m_sStageReward.iNextPvpWinPoint.ToString();
        }
        else if (m_sGameData.GameType == StageType.Normal || m_sGameData.GameType == StageType.stageExpect)
        {
            // Only non-PvP Normal or stageExpect stages reach this check, so no other mode marks
            // StageClear or requests a review.
            if (m_sGameData.ViewStage <= m_sGameData.SelectStage)
            {
                m_sGameData.StageClear = true;

                if (ListReviewStage.Contains(m_sGameData.SelectStage))
                {
                    Singleton<GameManager>.Instance.IsAskForReviw = true;
                }
            }
        }

        // Quest flags are evaluated from the reward data before any display work starts.
        CompleteQuest();

        transform.localPosition = Vector3.zero;

        // The labels cached here are reparented and filled by SetGageObject, so this must come
        // first.
        SetObject();

        ((UILabel)transform.FindChild("txtUserBonus").GetComponent("UILabel")).text = Language.Get("GetBonus", "Ui");

        Singleton<SoundManager>.Instance.Play(SFXINDEX.GameClear, false);

        // The Title skeleton is the one whose slots LabelAddParent looks up for alpha syncing.
        transform.FindChild("Title").GetComponent<SkeletonAnimation>().state.SetAnimation(0, "result_success2", true);

        SetGageObject();

        yield return null;

        // A reward count of 1 to 5 lays icons out with DicItemPos; any other count skips straight
        // to the 0.5 second wait and the gauge.
        m_lItemEffect.AddRange(m_sStageReward.GetEffectList());

        int iTotalCnt = m_lItemEffect.Count;

        if (DicItemPos.ContainsKey(iTotalCnt))
        {
            List<Vector3> ListPos = DicItemPos[iTotalCnt];
            List<GameObject> ListReward = new List<GameObject>();
            for (int i = 0; i < m_lItemEffect.Count; i++)
            {
                // Gold uses the gold burst and every other type uses the item burst. Each burst is
                // destroyed after 1 second, and the icon appears 0.2 seconds after it.
                GameObject oRefEffect = m_lItemEffect[i].Type != WaveBonus.BONUSTYPE.Gold ? ObjEffectItem : ObjEffectGold;
                GameObject oEffect = (GameObject)Instantiate(oRefEffect);
                oEffect.transform.parent = transform;
                oEffect.transform.localPosition = ListPos[i];
                oEffect.transform.localScale = Vector3.one;

                Destroy(oEffect, 1);

                yield return new WaitForSeconds(0.2f);

                GameObject oAni = (GameObject)Instantiate(ObjAniEff);
                oAni.GetComponent<MeshRenderer>().sortingOrder = 65;
                oAni.transform.parent = transform;
                oAni.transform.localPosition = ListPos[i];
                oAni.transform.localScale = Vector3.one;

                // Gold is filled in right away. Any other type plays dna_idle with the skin from
                // SetRewardSkin and gets its icon after the dna animation below.
                if (m_lItemEffect[i].Type == WaveBonus.BONUSTYPE.Gold)
                {
                    SetObjItem(oAni, m_lItemEffect[i].wData);
                }
                else
                {
                    oAni.GetComponent<SkeletonAnimation>().loop = false;
                    oAni.GetComponent<SkeletonAnimation>().initialSkinName = SetRewardSkin(m_lItemEffect[i]);
                    oAni.GetComponent<SkeletonAnimation>().AnimationName = "dna_idle";
                    oAni.GetComponent<SkeletonAnimation>().Reset();
                }

                ListReward.Add(oAni);

                yield return m_lItemEffect[i].Time;
            }

            yield return new WaitForSeconds(0.5f);

            // ListReward[i] matches m_lItemEffect[i] because both were filled in the same loop, so
            // the type check lines up with the object.
            for (int i = 0; i < ListReward.Count; i++)
            {
                if (m_lItemEffect[i].Type != WaveBonus.BONUSTYPE.Gold)
                {
                    ListReward[i].GetComponent<SkeletonAnimation>().AnimationName = "dna";
                    ListReward[i].GetComponent<SkeletonAnimation>().Reset();
                }
            }

            yield return new WaitForSeconds(0.5f);

            // Half a second after switching to the dna animation, the non-gold icons are attached
            // under each animation's dna_text child.
            for (int i = 0; i < ListReward.Count; i++)
            {
                if (m_lItemEffect[i].Type != WaveBonus.BONUSTYPE.Gold)
                {
                    SetObjItem(ListReward[i], m_lItemEffect[i].wData);
                }
            }
        }

        yield return new WaitForSeconds(0.5f);

        // All reward display has finished here; the gauge only starts moving from this point.
        ProcessGage();
    }

    /// <summary>
    /// Builds a Spine skin name. For a Monster type it is 6Monster when the monster is a HERO and
    /// 5Monster otherwise. Any other type becomes the eStar value plus one followed by Star, so a
    /// value of 2 gives 3Star, or 3StarSkill when the DNA has a skill.
    /// </summary>
    private string SetRewardSkin(itemEffect efData)
    {
        string strName = "Star";

        if (efData.Type == WaveBonus.BONUSTYPE.Monster)
        {
            if (efData.wData.MonsterInfo.MonsterType == MONSTERTYPE.HERO)
            {
                strName = "6Monster";
            }
            else
            {
                strName = "5Monster";
            }
        }
        else
        {
            int iStar = (int)efData.wData.DnaInfo.eStar;
            strName = (iStar + 1).ToString() + strName;

            if (efData.wData.DnaInfo.Skill != null)
            {
                strName += "Skill";
            }
        }

        return strName;
    }

    #region 경험치 셋팅

    /// <summary>
    /// Moves the gauge and EXP labels under named children of the popup. The three labels added
    /// through LabelAddParent are also registered for alpha syncing. SetTxt later overwrites
    /// txtUserLv and txtUserNextLv using the reward's old level.
    /// </summary>
    private void SetGageObject()
    {
        ObjectAddParent("gauge", "LvGageFront");
        ObjectAddParent("text_Exp_c", "txtUserRemineExp");
        ObjectAddParent("text_Exp_b", "txtUserExpNum");
        ObjectAddParent("text_exp", "txtLvPercent");

        LabelAddParent("text_Lv", "txtUserLv", "Lv." + m_sUserInfo.LEVEL.ToString(), "4number2");
        LabelAddParent("text_Exp_a", "txtUserExp", "EXP", "4number4");
        LabelAddParent("text_MaxLv", "txtUserNextLv", "Lv." + ((int)(m_sUserInfo.LEVEL + 1)).ToString(), "4number3");

        // The starting fill comes from the user's current EXP. UpdateGage replaces it every frame
        // once the gauge runs.
        m_sGage.fillAmount = m_sUserInfo.GetExpPercent();

        SetTxt();
    }

    /// <summary>
    /// Loads the old level and its neighbour and sets the EXP rate. Example: old EXP 30 with a
    /// TotalExp of 120 shows 25%, and 400 gained EXP shows as 400 with a rate of 500 per second.
    /// </summary>
    private void SetTxt()
    {
        m_iLv = m_sStageReward.iOldLv;
        m_iNextLv = m_iLv + 1;
        m_fAddExp = m_sStageReward.AddExp;
        LvData = Singleton<DataManager>.Instance.GetLevel(m_iLv);
        LvNextData = Singleton<DataManager>.Instance.GetLevel(m_iNextLv);

        m_fChangeExp = m_fAddExp / GageTime;

        m_fExp = m_sStageReward.iOldExp;

        m_tUserLv.text = string.Format("LV.{0}", m_iLv + 1);
        m_tUserNext.text = string.Format("LV.{0}", m_iNextLv + 1);
        m_tExpNum.text = string.Format("{0}", (int)m_fAddExp);

        m_tRemainExp.text = string.Empty;
        // The int cast truncates, so 29.9% displays as 29%.
        m_tPercent.text = string.Format("{0}%", (int)((m_fExp / LvData.TotalExp) * 100));
    }

    /// <summary>
    /// A missing label is skipped without error. A found one is activated, moved under the named
    /// child and centred on it.
    /// </summary>
    private void ObjectAddParent(string parentName, string labelName)
    {
        Transform tObj = transform.FindChild(labelName);

        if (null != tObj)
        {
            tObj.gameObject.SetActive(true);
            tObj.parent = ConstData.GetChildTransform(transform, parentName);
            tObj.localPosition = Vector3.zero;
        }
    }

    /// <summary>
    /// 스파인애니매이션 글자 변경
    /// </summary>
    private void LabelAddParent(string parentName, string labelName, string strLabel, string slotName)
    {
        // A missing label is ignored. A found one is reparented and centred, given its text, and
        // paired with the named slot of the Title skeleton for UpdateColor.
        Transform tObj = transform.FindChild(labelName);

        if (null == tObj)
        {
            return;
        }

        tObj.gameObject.SetActive(true);
        tObj.parent = ConstData.GetChildTransform(transform, parentName);
        tObj.localPosition = Vector3.zero;
        tObj.GetComponent<UILabel>().text = strLabel;

        m_lTxtData.Add(new txtData(tObj.GetComponent<UILabel>(),
            transform.FindChild("Title").GetComponent<SkeletonAnimation>().skeleton.FindSlot(slotName)));
    }

    #endregion 경험치 셋팅

    /// <summary>
    /// Attaches the visual for one reward under the animation's dna_text child and reports a Tapjoy
    /// event. Gold and Cash reuse the popup's own Gold object at y = -10; DNA and monster rewards
    /// instantiate a prefab at y = -22. Every path ends scaled to 0.8.
    /// </summary>
    private void SetObjItem(GameObject oAni, WaveBonus wData)
    {
        Vector3 vPos = new Vector3(0, -22, 0);
        GameObject obj;

        if (wData.eType == WaveBonus.BONUSTYPE.Gold)
        {
            Transform tGoldBg = transform.FindChild("Gold");
            obj = tGoldBg.gameObject;
            vPos = new Vector3(0, -10, 0);
            tGoldBg.gameObject.SetActive(true);
            tGoldBg.localScale = tGoldBg.localScale * 0.7f;

            UILabel uGold = ConstData.GetChildTransform(transform, "txtGold").GetComponent<UILabel>();
            // Gold counts up on the label through GoldCount. Cash, below, shows its Dp value at
            // once.
            StartCoroutine(GoldCount(uGold, wData.Gold));

            if (Singleton<GameManager>.Instance.IsPvp)
            {
                Singleton<DataManager>.Instance.TapjoyEventParamiter1(TapjoyCategory.Gold, NewTapjoyEvt.GoldGet.ToString(), TapjoyEvent.PvP.ToString(), wData.Gold);
            }
            else if (m_sGameData.GameType == StageType.Normal || m_sGameData.GameType == StageType.stageExpect)
            {
                Singleton<DataManager>.Instance.TapjoyEventParamiter1(TapjoyCategory.Gold, NewTapjoyEvt.GoldGet.ToString(), TapjoyEvent.Stage.ToString(), wData.Gold);
            }
        }
        else if (wData.eType == WaveBonus.BONUSTYPE.Cash)
        {
            Transform tGoldBg = transform.FindChild("Gold");
            obj = tGoldBg.gameObject;
            // Cash swaps the Gold sprite for Diamond. Its Tapjoy event is only sent in PvP.
            obj.GetComponent<UISprite>().spriteName = "Diamond";
            vPos = new Vector3(0, -10, 0);
            tGoldBg.gameObject.SetActive(true);
            tGoldBg.localScale = tGoldBg.localScale * 0.7f;

            UILabel uGold = ConstData.GetChildTransform(transform, "txtGold").GetComponent<UILabel>();
            uGold.text = string.Format("{0}", wData.Dp);

            if (Singleton<GameManager>.Instance.IsPvp)
            {
                Singleton<DataManager>.Instance.TapjoyEventParamiter1(TapjoyCategory.Dp, NewTapjoyEvt.CashGet.ToString(), TapjoyEvent.Achievement.ToString(), wData.Dp);
            }
        }
        else if (wData.eType == WaveBonus.BONUSTYPE.Dna)
        {
            obj = (GameObject)Instantiate(ObjDna);
            // The DNA prefab gets its data by message, and its collider is turned off so the icon
            // does not receive touches.
            obj.SendMessage("SetDnaInfo", wData.DnaInfo);
            obj.GetComponent<BoxCollider>().enabled = false;

            if (Singleton<GameManager>.Instance.IsPvp)
            {
                // Star grades map to their own event names for PvP and for stage modes. A grade
                // outside STAR_1 to STAR_4 sends nothing.
                if (wData.DnaInfo.eStar == STAR.STAR_1)
                {
                    Singleton<DataManager>.Instance.TapjoyEventParamiter1(TapjoyCategory.Dna, NewTapjoyEvt.DNAGet.ToString(), TapjoyEvent.PvP1Star.ToString(), 1);
                }
                else if (wData.DnaInfo.eStar == STAR.STAR_2)
                {
                    Singleton<DataManager>.Instance.TapjoyEventParamiter1(TapjoyCategory.Dna, NewTapjoyEvt.DNAGet.ToString(), TapjoyEvent.PvP2Star.ToString(), 1);
                }
                else if (wData.DnaInfo.eStar == STAR.STAR_3)
                {
                    Singleton<DataManager>.Instance.TapjoyEventParamiter1(TapjoyCategory.Dna, NewTapjoyEvt.DNAGet.ToString(), TapjoyEvent.PvP3Star.ToString(), 1);
                }
                else if (wData.DnaInfo.eStar == STAR.STAR_4)
                {
                    Singleton<DataManager>.Instance.TapjoyEventParamiter1(TapjoyCategory.Dna, NewTapjoyEvt.DNAGet.ToString(), TapjoyEvent.PvP4Star.ToString(), 1);
                }
            }
            else if (m_sGameData.GameType == StageType.Normal || m_sGameData.GameType == StageType.stageExpect)
            {
                if (wData.DnaInfo.eStar == STAR.STAR_1)
                {
                    Singleton<DataManager>.Instance.TapjoyEventParamiter1(TapjoyCategory.Dna, NewTapjoyEvt.DNAGet.ToString(), TapjoyEvent.Stage1Star.ToString(), 1);
                }
                else if (wData.DnaInfo.eStar == STAR.STAR_2)
                {
                    Singleton<DataManager>.Instance.TapjoyEventParamiter1(TapjoyCategory.Dna, NewTapjoyEvt.DNAGet.ToString(), TapjoyEvent.Stage2Star.ToString(), 1);
                }
                else if (wData.DnaInfo.eStar == STAR.STAR_3)
                {
                    Singleton<DataManager>.Instance.TapjoyEventParamiter1(TapjoyCategory.Dna, NewTapjoyEvt.DNAGet.ToString(), TapjoyEvent.Stage3Star.ToString(), 1);
                }
                else if (wData.DnaInfo.eStar == STAR.STAR_4)
                {
                    Singleton<DataManager>.Instance.TapjoyEventParamiter1(TapjoyCategory.Dna, NewTapjoyEvt.DNAGet.ToString(), TapjoyEvent.Stage4Star.ToString(), 1);
                }
            }
        }
        else
        {
            // Any type that is not Gold, Cash or Dna is shown as a monster slot, graded by
            // m_eGrade in the same way as DNA stars.
            obj = (GameObject)Instantiate(ObjMonster);
            MonsterInfo mInfo = wData.MonsterInfo;
            obj.SendMessage("SetMonsterInfo", mInfo);
            obj.GetComponent<BoxCollider>().enabled = false;

            if (Singleton<GameManager>.Instance.IsPvp)
            {
                if (mInfo.m_eGrade == STAR.STAR_1)
                {
                    Singleton<DataManager>.Instance.TapjoyEventParamiter1(TapjoyCategory.Monster, NewTapjoyEvt.MonsterGet.ToString(), TapjoyEvent.PvP1Star.ToString(), 1);
                }
                else if (mInfo.m_eGrade == STAR.STAR_2)
                {
                    Singleton<DataManager>.Instance.TapjoyEventParamiter1(TapjoyCategory.Monster, NewTapjoyEvt.MonsterGet.ToString(), TapjoyEvent.PvP2Star.ToString(), 1);
                }
                else if (mInfo.m_eGrade == STAR.STAR_3)
                {
                    Singleton<DataManager>.Instance.TapjoyEventParamiter1(TapjoyCategory.Monster, NewTapjoyEvt.MonsterGet.ToString(), TapjoyEvent.PvP3Star.ToString(), 1);
                }
                else if (mInfo.m_eGrade == STAR.STAR_4)
                {
                    Singleton<DataManager>.Instance.TapjoyEventParamiter1(TapjoyCategory.Monster, NewTapjoyEvt.MonsterGet.ToString(), TapjoyEvent.PvP4Star.ToString(), 1);
                }
            }
            else if (m_sGameData.GameType == StageType.Normal || m_sGameData.GameType == StageType.stageExpect)
            {
                if (mInfo.m_eGrade == STAR.STAR_1)
                {
                    Singleton<DataManager>.Instance.TapjoyEventParamiter1(TapjoyCategory.Monster, NewTapjoyEvt.MonsterGet.ToString(), TapjoyEvent.Stage1Star.ToString(), 1);
                }
                else if (mInfo.m_eGrade == STAR.STAR_2)
                {
                    Singleton<DataManager>.Instance.TapjoyEventParamiter1(TapjoyCategory.Monster, NewTapjoyEvt.MonsterGet.ToString(), TapjoyEvent.Stage2Star.ToString(), 1);
                }
                else if (mInfo.m_eGrade == STAR.STAR_3)
                {
                    Singleton<DataManager>.Instance.TapjoyEventParamiter1(TapjoyCategory.Monster, NewTapjoyEvt.MonsterGet.ToString(), TapjoyEvent.Stage3Star.ToString(), 1);
                }
                else if (mInfo.m_eGrade == STAR.STAR_4)
                {
                    Singleton<DataManager>.Instance.TapjoyEventParamiter1(TapjoyCategory.Monster, NewTapjoyEvt.MonsterGet.ToString(), TapjoyEvent.Stage4Star.ToString(), 1);
                }
            }
        }

        // All branches share this placement, so obj is assigned in every branch above.
        obj.transform.parent = ConstData.GetChildTransform(oAni.transform, "dna_text");
        obj.transform.localPosition = vPos;
        obj.transform.localScale = Vector3.one * 0.8f;
    }

    /// <summary>
    /// Counts the label up by iGold times deltaTime per frame, so it takes about one second
    /// whatever the amount. At 60 fps, 300 gold grows by 5 per frame, and the last step is clamped
    /// to exactly iGold. For an amount of zero or less the loop never runs and the label is left as
    /// it was.
    /// </summary>
    IEnumerator GoldCount(UILabel uGold, int iGold)
    {
        float CountGold = 0;

        while (iGold > CountGold)
        {
            CountGold += iGold * Time.deltaTime;

            if (iGold <= CountGold)
            {
                CountGold = iGold;
            }

            uGold.text = string.Format("{0}", (int)CountGold);

            yield return null;
        }
    }

    #endregion

    #region Update

    /// <summary>
    /// UpdateColor runs every frame so the labels follow the Spine fade. Touch and Escape only lead
    /// to ComplteGage after the gauge has finished.
    /// </summary>
    void Update()
    {
        UpdateColor();

        if (m_bIsComplete)
        {
            if (0 < Singleton<iPhoneToMouse>.Instance.touchCount)
            {
                ComplteGage();
            }

            InputBack();
        }

        if (m_bOnGage)
        {
            UpdateGage();
        }
    }

    private void InputBack()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            ComplteGage();
        }
    }

    /// <summary>
    /// Advances the shown EXP by the rate times the frame time. When the target level and EXP are
    /// reached, it stops and snaps to iUserExp. Example: TotalExp 100, m_fExp 98 and a step of 8
    /// gives 106, which is over the total, so SetLevelUp runs.
    /// </summary>
    private void UpdateGage()
    {
        m_fExp += (m_fChangeExp * Time.deltaTime);

        if (IsCompleteExp())
        {
            m_bOnGage = false;
            m_bIsComplete = true;
            m_fExp = m_sStageReward.iUserExp;

            D.log(m_iLv);
            D.log(m_fExp);
        }

        m_sGage.fillAmount = m_fExp / LvData.TotalExp;
        m_tRemainExp.text = string.Format("{0}", m_sUserInfo.GetExpRemanant((int)m_fExp));
        m_tPercent.text = string.Format("{0}%", (int)((m_fExp / LvData.TotalExp) * 100));

        // The comparison is strict, so EXP exactly equal to TotalExp fills the bar without
        // levelling up.
        if (LvData.TotalExp < m_fExp)
        {
            SetLevelUp();
        }
    }

    /// <summary>
    /// Both the level and the EXP must reach their targets. With iUserLv 5 and m_iLv 4, any EXP
    /// returns false, so the gauge keeps rising until a level-up brings m_iLv to 5.
    /// </summary>
    private bool IsCompleteExp()
    {
        if (m_sStageReward.iUserLv <= m_iLv
            && m_sStageReward.iUserExp <= m_fExp)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Only the alpha is copied from the slot; the label keeps its own RGB.
    /// </summary>
    private void UpdateColor()
    {
        for (int i = 0; i < m_lTxtData.Count; i++)
        {
            UILabel uTxt = m_lTxtData[i].m_txt;

            Color cColor = uTxt.color;
            cColor.a = m_lTxtData[i].m_TxtSlot.a;
            uTxt.color = cColor;
        }
    }

    #endregion

    #region 경험치 게이지, 레벨업 처리

    /// <summary>
    /// Resets EXP and level to the old values that SetTxt also used, reloads that level's data and
    /// sets the flag that lets UpdateGage run.
    /// </summary>
    private void ProcessGage()
    {
        m_bOnGage = true;

        m_fExp = m_sStageReward.iOldExp;
        m_iLv = m_sStageReward.iOldLv;

        m_tUserLv.text = string.Format("LV.{0}", m_iLv + 1);
        LvData = Singleton<DataManager>.Instance.GetLevel(m_iLv);
    }

    /// <summary>
    /// 레벨업 처리
    /// </summary>
    private void SetLevelUp()
    {
        // Stops the gauge until the level-up popup is closed. It then moves to the next level,
        // reloads both level records and restarts EXP at 0 for the new level.
        m_bOnGage = false;

        m_sGage.fillAmount = 1.0f;

        m_iLv++;
        m_iNextLv = m_iLv + 1;

        LvData = Singleton<DataManager>.Instance.GetLevel(m_iLv);
        LvNextData = Singleton<DataManager>.Instance.GetLevel(m_iNextLv);

        m_tUserLv.text = string.Format("LV.{0}", m_iLv + 1);
        m_tUserNext.text = string.Format("LV.{0}", m_iNextLv + 1);

        m_fExp = 0;

        GameObject oLevelUp = (GameObject)Instantiate(objLevelUp);
        m_tUserLevelUp = oLevelUp.transform;
        m_tUserLevelUp.parent = transform;
        m_tUserLevelUp.localScale = new Vector3(20000, 20000, 0);

        Singleton<SoundManager>.Instance.PlaySfxAudioSource(m_aLevelUp, false);

        // The popup opens by name after 1.5 seconds, the same delay after which the level-up
        // effect object is destroyed.
        Invoke("CreateLevelUpPopUp", 1.5f);

        Destroy(oLevelUp, 1.5f);
    }

    /// <summary>
    /// Called through Invoke. It places the popup beside this one, wires its OK callback to
    /// ReturnLvUp and passes the new level. Hiding this object also stops Update, and with it the
    /// gauge, while the popup is shown.
    /// </summary>
    private GameObject CreateLevelUpPopUp()
    {
        GameObject objPopupLaveUp = (GameObject)Instantiate(Resources.Load("Game/Popup/PopupLevelUp"));
        objPopupLaveUp.name = "PopupLevelUp";
        objPopupLaveUp.transform.parent = transform.parent;
        objPopupLaveUp.transform.localPosition = Vector3.zero;
        objPopupLaveUp.transform.localScale = Vector3.one;

        objPopupLaveUp.GetComponent<PopupLevelUpScript>().CallOk = new PopupLevelUpScript.CallBackOk(ReturnLvUp);

        objPopupLaveUp.SendMessage("SetLv", m_iLv);

        AudioSource aLevelUp = objPopupLaveUp.GetComponent<AudioSource>();
        Singleton<SoundManager>.Instance.PlaySfxAudioSource(aLevelUp, false);

        gameObject.SetActive(false);

        return objPopupLaveUp;
    }


    private void ReturnLvUp()
    {
        // The object is activated first because a coroutine cannot start on an inactive
        // GameObject. The gauge then resumes after 0.2 seconds.
        gameObject.SetActive(true);
        StartCoroutine(OnGage());
    }

    IEnumerator OnGage()
    {
        yield return new WaitForSeconds(0.2f);
        m_bOnGage = true;
    }

    private void PlayLevelUpEffect()
    {
        // Enables every disabled NcAttachPrefab under the level-up instance that SetLevelUp
        // created, so m_tUserLevelUp must already be set.
        NcAttachPrefab[] a_Attach = m_tUserLevelUp.GetComponentsInChildren<NcAttachPrefab>();

        for (int i = 0; i < a_Attach.Length; i++)
        {
            if (!a_Attach[i].enabled)
            {
                a_Attach[i].enabled = true;
            }
        }
    }

    #endregion

    private void ComplteGage()
    {
        // With a selected helper that is not a friend, this popup is destroyed and the helper
        // panel is shown; otherwise the manager moves to the next scene. Destroy takes effect at
        // the end of the frame, so StartHelperPopUp can still use transform.parent.
        HelperInfo hInfo = Singleton<GameManager>.Instance.SelectHelper;

        if (hInfo != null && !hInfo.IsFriend)
        {
            Destroy(gameObject);

            StartHelperPopUp();
        }
        else
        {
            m_sManager.NextScene();
        }
    }


    public void StartHelperPopUp()
    {
        // Opens the helper panel under the same parent, gives it the game manager and routes both
        // the yes and no buttons to its PressHelper.
        HelperInfo hInfo = Singleton<GameManager>.Instance.SelectHelper;

        GameObject objPopup = (GameObject)Instantiate(Resources.Load("Game/Popup/PanelHelper"));
        objPopup.transform.parent = transform.parent;
        objPopup.transform.localScale = Vector3.one;
        objPopup.transform.localPosition = Vector3.zero;
        objPopup.SendMessage("SetGameManager", m_sManager);

        ConstData.SetBtn(objPopup.gameObject, "BtnTabYes", "PressHelper", objPopup.GetComponent<MonoBehaviour>());
        ConstData.SetBtn(objPopup.gameObject, "BtnTabNo", "PressHelper", objPopup.GetComponent<MonoBehaviour>());
    }

    /// <summary>
    /// 퀘스트 진행사항에 따라 퀘스트 처리
    /// </summary>
    private void CompleteQuest()
    {
        // All checks run only while a quest is active. Each one sets a ControlQuest flag from the
        // quest ID, the stage type, the current deck or the wave bonuses, and in PvP the win
        // streak is advanced.
        if (Singleton<GameManager>.Instance.IsQuestIng)
        {
            // 이벤트던전 보스몬스터 처치
            if (m_sGameData.GameType == StageType.eventStage && Singleton<GameManager>.Instance.IsQuestIng)
            {
                if (Singleton<DataManager>.Instance.SetCompleteQuest(Singleton<GameManager>.Instance.QuestId, Quest.eventType.EventClear.ToString()))
                {
                    Singleton<GameManager>.Instance.ControlQuest.m_bEventStageClear = true;
                }
            }

            // 스테이지 클리어
            if (Singleton<DataManager>.Instance.SetCompleteQuest(Singleton<GameManager>.Instance.QuestId, Quest.eventType.StageClear.ToString()))
            {
                DeckInfo CurrenctDeck = Singleton<GameManager>.Instance.CurrentDeck;
                // Scans the current deck's monster slots and stops at the first one with DNA type
                // CC and base element W.
                for (int i = 0; i < CurrenctDeck.MonsterDeckCnt; ++i)
				{
					Deck slotDeck = CurrenctDeck.GetMonsterDeck(i);
					MonsterInfo slotMonsterInfo = slotDeck.GetMonsterInfo();

                    // 울프피
                    if ("CC" == slotMonsterInfo.strDnaType && ELEMENT.W == slotMonsterInfo.GetMonsterData().BaseElement)
                    {
                        Singleton<GameManager>.Instance.ControlQuest.m_bWoolpeeInGame = true;
                        break;
                    }
				}
            }

            // Get Dna Type1 2 Star AN 퀘스트 타입
            if (Singleton<GameManager>.Instance.QuestId == 20)
            {
                // Scans every wave bonus's DnaInfo and sets the flag at the first DNA_1, element
                // N, two-star DNA.
                for (int i = 0; i < m_sStageReward.ListWaveBonus.Count; i++)
                {
                    WaveBonus sBonus = m_sStageReward.ListWaveBonus[i];
                    if (sBonus.DnaInfo.eDna == DNA.DNA_1 && sBonus.DnaInfo.eElement == ELEMENT.N
                        && sBonus.DnaInfo.eStar == STAR.STAR_2)
                    {
                        Singleton<GameManager>.Instance.ControlQuest.m_bGet_ANDna = true;
                        break;
                    }
                }
            }

            // 다나스킬 또는 효과몬스터 획득 퀘스트
            if (Singleton<GameManager>.Instance.QuestId == 40 || Singleton<GameManager>.Instance.QuestId == 46)
            {
                // For quest 40 or 46, any wave bonus whose DNA carries a skill sets the flag.
                for (int i = 0; i < m_sStageReward.ListWaveBonus.Count; i++)
                {
                    WaveBonus sBonus = m_sStageReward.ListWaveBonus[i];
                    if (sBonus.DnaInfo.Skill != null)
                    {
                        Singleton<GameManager>.Instance.ControlQuest.m_bGetSkillDna = true;
                        break;
                    }
                }
            }

            // PVP 연승 처리
            if (Singleton<GameManager>.Instance.IsPvp)
            {
                // Only a PvP win reaches this point, so the streak is recorded as a win.
                Singleton<GameManager>.Instance.ControlQuest.PvpStreakWin(true);
            }
        }
    }

    #endregion

}
