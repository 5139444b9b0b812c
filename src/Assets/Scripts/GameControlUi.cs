/*
 * Runs the in-battle HUD and control panel. It wires up the machine objects, hero slots and labels
 * under its transform, tracks MP, bonus counters and the stage timer, and turns taps into hero
 * spawns, hero skills and monster production through the battle controller. SetManager must run
 * before SetObject, because SetObject and its helpers read the stage, deck and battle references
 * that SetManager stores. UpdateTotal advances MP regeneration, the timed-mode countdown, camera
 * scrolling and the skill backdrop fade by one frame's deltaTime, while UpdateTime ticks the skill
 * cooldown separately. Camera moves from scrolling, dragging and skill zooms all clamp x to the
 * same stage range and then realign the background.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class GameControlUi : MonoBehaviour
{
    /// <summary>
    /// Cooldown in seconds that PressGame puts into m_fSkillTime after a hero skill fires; while
    /// the cooldown is above zero, skill presses are ignored and skill icons stay off.
    /// </summary>
    const float MaxSkillTime = 1.5f;
    /// <summary>
    /// Seconds without camera following after which UpdateAutoScroll turns following back on, and
    /// it does so only once per battle.
    /// </summary>
    const float MAXSCROLLTIME = 5.0f;
    ControlUserInfo m_sUserInfo;
    GameData m_sGameData;
    GameManagerScript m_sManager = null;
    ControlBattleScript m_sControlBattle = null;
    GameControlPopup m_sControlPopup = null;
    StageData m_sStageData = null;
    DeckInfo m_sDeckInfo = null;
    /// <summary>
    /// Maps each machine role to its scene object and is filled in SetProductMachine. Several loops
    /// cast 0 to 5 to INGAMEOBJECT to reach Product0 to Product5, so those enum members must keep
    /// the values 0 to 5.
    /// </summary>
    public Dictionary<INGAMEOBJECT,GameObject> DicInGameObject = new Dictionary<INGAMEOBJECT, GameObject>();
    /// <summary>
    /// Inverse of DicInGameObject, used by PressGame to turn a tapped machine object back into the
    /// role that the doctor and assistant walk to.
    /// </summary>
    public Dictionary<GameObject, INGAMEOBJECT> DicObjectEnum = new Dictionary<GameObject, INGAMEOBJECT>();
	/// <summary>
	/// Hero slot scripts in the fixed order HeroSlot_6, HeroSlot_7, HeroSlot_8, HeroSlot_3; index 0
	/// is the slot that the tutorial arrow belongs to.
	/// </summary>
	public List<HeroSlotScript> ListDeck = new List<HeroSlotScript>();
    BackGoundScrollScript m_sBackGround = null;
    GameObject m_oControlSlot;
    DoctorScript m_sDoctor;
    AssistantScript m_sAssistant;
    GameObject m_oControlInfo;
    public GameObject GoldEffect;
    public GameObject m_oTarget;
    /// <summary>
    /// Current MP kept as a float so fractional regeneration accumulates; labels and price checks
    /// truncate it to an int.
    /// </summary>
    float m_fCurMp = 0;
    int m_iDna = 0;
    int m_iGold = 0;
    int m_iMonster = 0;
    int m_iMaxMp = 0;
    int m_iMaxUnit = 0;
    /// <summary>
    /// While true, UpdateMpGage stops regenerating and PressGame rejects, with a miss sound, every
    /// press that gets past the pause and movement handling.
    /// </summary>
    bool m_bTrouble = false;
    bool m_bTimeLast;
    bool m_bOnRunningMachine;
    /// <summary>
    /// When true, UpdteScroll moves the camera toward m_oTarget; when false, the idle timer in
    /// UpdateAutoScroll runs instead.
    /// </summary>
    public bool m_bScroll = true;
    public AssistType SelectAssist;

    /// <summary>
    /// Remaining skill cooldown, counted down by UpdateTime and reset to MaxSkillTime after a skill
    /// press.
    /// </summary>
    float m_fSkillTime = 0;
    /// <summary>
    /// Set while the dark skill backdrop is shown. UpdateSkillBack only counts toward the fade-out
    /// while it is true, and SkillBackInAlpha will not start a second fade-in while it is set.
    /// </summary>
    bool m_bSkillAlphaFlag = false;
    float m_fSkillAlphaDelayTime;
    float m_fSkillAlphaTime = 0;
	
    /// <summary>
    /// Makes the automatic return to following happen only the first time the idle timer passes
    /// MAXSCROLLTIME.
    /// </summary>
    bool m_bFirstScroll = false;
    float m_fScrollTime = 0;
    /// <summary>
    /// Seconds left in TimeDefense or TimeAttack stages; it is overwritten from stage data in
    /// SetGameData and extended by Continue.
    /// </summary>
    float m_fGameLimitTime = 50.0f;
    UILabel m_tHp=null;
    UILabel m_tEnemyHp=null;
    UILabel m_tMp=null;
    UILabel m_tTime=null;
    UILabel m_tDna=null;
    UILabel m_tGold=null;
    UILabel m_tMonster=null;
    UILabel m_tCost = null;
    UISprite m_sMp = null;
    UISprite m_sHpGage = null;
    UISprite m_sEnemyHpGage = null;
    UITexture m_sPreviewMiniEnemy = null;
    GameObject m_oSkillBack = null;
    GameObject m_oArrow = null;

    UISprite m_sTimeBack = null;
    SpriteRenderer m_sBack = null;
    Camera m_cBattle;
    SkeletonAnimation m_sBattleViewAni;
    SkeletonAnimation m_sBattleViewAni2;
    AudioSource m_aSelectMonster = null;
    AudioSource m_aSelectHero = null;

    bool m_bIsTutorial = false;
    /// <summary>
    /// Caches the shared game singletons and the manager's battle, popup, stage and deck objects,
    /// then loads the MP cap and time limit through SetGameData. Call it before SetObject, which
    /// dereferences these references.
    /// </summary>
    public void SetManager(GameManagerScript sManager)
    {
        m_sUserInfo = Singleton<GameManager>.Instance.ControlUser;
        m_sGameData = Singleton<GameManager>.Instance.ControlGame;
        m_sManager = sManager;
        m_sControlBattle = sManager.m_sControlBattle;
        m_sControlPopup = sManager.m_sControlPopup;
        m_sStageData = sManager.m_sStageData;
        m_sDeckInfo = sManager.m_sDeckInfo;
        SelectAssist = Singleton<GameManager>.Instance.SelectAssist;
        m_bIsTutorial = Singleton<GameManager>.Instance.IsGameTutorialStage;
        SetGameData();
    }
    public void SetObject()
    {
        // Every HUD element is found by child name, so if a child is renamed in the scene,
        // FindChild returns null and the following gameObject access throws.
        m_oControlSlot = transform.FindChild("ControlSlot").gameObject;
        m_oControlInfo = transform.FindChild("UpInfo").gameObject;
        m_sBattleViewAni = m_oControlInfo.transform.FindChild("UpAni").GetComponent<SkeletonAnimation>();
        m_sBattleViewAni.gameObject.SetActive(false);
        m_sBattleViewAni = m_oControlInfo.transform.FindChild("UpAni").GetComponent<SkeletonAnimation>();
        m_sBattleViewAni2 = m_oControlInfo.transform.FindChild("UpAni2").GetComponent<SkeletonAnimation>();
        m_sBattleViewAni2.gameObject.SetActive(false);
        // On view stage 1 the pause button is hidden. The tutorial arrow is created under
        // HeroSlot_6 only when the sample stage is already cleared, and SetHeroSlotMp later
        // toggles it.
        if (m_sGameData.ViewStage == 1)
        {
            m_oControlInfo.transform.FindChild("BtnPause").gameObject.SetActive(false);
            if (Singleton<GameManager>.Instance.IsClearSampleStage)
            {
                m_oArrow = Instantiate(Resources.Load("Game/Arrow")) as GameObject;
                m_oArrow.transform.parent = transform.FindChild("ControlSlot").transform.FindChild("HeroSlot_6");
                m_oArrow.transform.localPosition = Vector3.zero;
                m_oArrow.transform.localScale = Vector3.one;
                m_oArrow.SetActive(false);
			}
        }

        // Only Korean and English get a matching skin on the banner animation; other languages
        // keep the skeleton's default skin.
        if (Language.CurrentLanguage() == LanguageCode.KO)
        {
            m_sBattleViewAni.skeleton.SetSkin("Korea");
        }
        else if (Language.CurrentLanguage() == LanguageCode.EN)
        {
            m_sBattleViewAni.skeleton.SetSkin("English");
        }

        GameObject oMp = transform.FindChild("Mp").gameObject;
        m_tMp = oMp.transform.FindChild("txtMp").GetComponent<UILabel>();
        m_sMp = oMp.transform.FindChild("MpGauge").GetComponent<UISprite>();

        m_sHpGage = m_oControlInfo.transform.FindChild("HpGage").GetComponent<UISprite>();
        m_tHp = m_oControlInfo.transform.FindChild("txtHpNum").GetComponent<UILabel>();

        Transform oBouns = m_oControlInfo.transform.FindChild("BonusBack");
        m_tDna = oBouns.FindChild("txtDna").GetComponent<UILabel>();
        m_tDna.text = "0";
        m_tGold = oBouns.FindChild("txtGold").GetComponent<UILabel>();
        m_tGold.text = "0";
        m_tMonster = oBouns.FindChild("txtMonster").GetComponent<UILabel>();
        m_tMonster.text = "0";

        GameObject oEnemy = m_oControlInfo.transform.FindChild("Enemy").gameObject;
        m_tEnemyHp = oEnemy.transform.FindChild("txtHpNum").GetComponent<UILabel>();
        m_sEnemyHpGage = oEnemy.transform.FindChild("EnemyHpGage").GetComponent<UISprite>();

        m_tCost = m_oControlInfo.transform.FindChild("txtCost").GetComponent<UILabel>();

        m_cBattle = m_sControlBattle.transform.FindChild("BattleCamera").GetComponent<Camera>();
        // The battle camera stays disabled until the game start animation ends in BattleView, and
        // the skill backdrop starts fully transparent.
        m_cBattle.enabled = false;
        m_sBack = m_cBattle.transform.FindChild("SkillBack").GetComponent<SpriteRenderer>();
        m_sBack.color = new Color(1,1,1,0);

        GameObject oInfrontBack = transform.FindChild("InFrontBack").gameObject;
        oInfrontBack.SetActive(true);

        // The order matters here. SetProductMachine fills DicInGameObject and ListDeck, which
        // SetMp, SetHeroSlotMp and SetUnit rely on, and SetGameMode needs the m_oControlInfo found
        // above.
        SetProductMachine();
        SetMp();
        SetHeroSlotMp();
        SetUnit(0);
        StartCoroutine(SetIcon());
        SetGameMode();

        // Two dedicated audio sources are added, one for the monster summon clip and one for the
        // hero summon clip, so PressGame can play each through SoundManager on its own source.
        m_aSelectMonster = gameObject.AddComponent<AudioSource>();
        m_aSelectMonster.volume = 1.0f;
        m_aSelectMonster.loop = false;
        m_aSelectMonster.playOnAwake = false;
        m_aSelectMonster.Stop();
        m_aSelectMonster.clip = Resources.Load("Sound/Game/unit_summon", typeof(AudioClip)) as AudioClip;

        m_aSelectHero = gameObject.AddComponent<AudioSource>();
        m_aSelectHero.volume = 1.0f;
        m_aSelectHero.loop = false;
        m_aSelectHero.playOnAwake = false;
        m_aSelectHero.Stop();
        m_aSelectHero.clip = Resources.Load("Sound/Game/hero_summon", typeof(AudioClip)) as AudioClip;
    }
    /// <summary>
    /// Registers the eight machine objects in both maps, configures the production machines and
    /// deck slots through SetCombineData, then feeds the generator and MP generator their data and
    /// hooks their taps to PressGame.
    /// </summary>
    private void SetProductMachine()
    {
        GameObject oProducnt = transform.FindChild("ProductObject").gameObject;
        GameObject oFDobject = oProducnt.transform.FindChild("FrontObject").gameObject;
        GameObject oBDobject = oProducnt.transform.FindChild("BackObject").gameObject;

        DicInGameObject.Clear();
        DicInGameObject[INGAMEOBJECT.Generator] = oBDobject.transform.FindChild("Fusebox").gameObject;
        DicInGameObject[INGAMEOBJECT.Product0] = oFDobject.transform.FindChild("Combine0").gameObject;
        DicInGameObject[INGAMEOBJECT.Product1] = oFDobject.transform.FindChild("Combine1").gameObject;
        DicInGameObject[INGAMEOBJECT.Product2] = oFDobject.transform.FindChild("Combine2").gameObject;
        DicInGameObject[INGAMEOBJECT.Product3] = oBDobject.transform.FindChild("Combine3").gameObject;
        DicInGameObject[INGAMEOBJECT.Product4] = oBDobject.transform.FindChild("Combine4").gameObject;
        DicInGameObject[INGAMEOBJECT.Product5] = oBDobject.transform.FindChild("Combine5").gameObject;
        DicInGameObject[INGAMEOBJECT.MpGenarator] = oBDobject.transform.FindChild("RunningMachine").gameObject;

        DicObjectEnum[DicInGameObject[INGAMEOBJECT.Generator]] = INGAMEOBJECT.Generator;
        DicObjectEnum[DicInGameObject[INGAMEOBJECT.Product0]] = INGAMEOBJECT.Product0;
        DicObjectEnum[DicInGameObject[INGAMEOBJECT.Product1]] = INGAMEOBJECT.Product1;
        DicObjectEnum[DicInGameObject[INGAMEOBJECT.Product2]] = INGAMEOBJECT.Product2;
        DicObjectEnum[DicInGameObject[INGAMEOBJECT.Product3]] = INGAMEOBJECT.Product3;
        DicObjectEnum[DicInGameObject[INGAMEOBJECT.Product4]] = INGAMEOBJECT.Product4;
        DicObjectEnum[DicInGameObject[INGAMEOBJECT.Product5]] = INGAMEOBJECT.Product5;
        DicObjectEnum[DicInGameObject[INGAMEOBJECT.MpGenarator]] = INGAMEOBJECT.MpGenarator;

        SetCombineData();

        GameObject oGameObject = DicInGameObject[INGAMEOBJECT.Generator];
        oGameObject.GetComponent<UIEventTrigger>().onClick = ConstData.CreateDelegate(this, "PressGame", oGameObject);
        GeneratorData sGenerator;
        // Before the sample stage is cleared, a fixed generator entry is used instead of the owned
        // machine level from DicHaveMachine; the MP generator below follows the same pattern.
        if (Singleton<GameManager>.Instance.IsClearSampleStage)
        {
            sGenerator = Singleton<DataManager>.Instance.GetGeneratorInfo(Singleton<GameManager>.Instance.DicHaveMachine["Generator"]);
        }
        else
        {
            sGenerator = Singleton<DataManager>.Instance.GetGeneratorInfo(9);
        }
        oGameObject.SendMessage("SetManager", this);
        oGameObject.SendMessage("SetGenerator", sGenerator);
        // The generator's iMaxUser is the base unit cap; MaxUnit adds one to it when assist B is
        // selected.
        m_iMaxUnit = sGenerator.iMaxUser;

        GameObject oMpObject = DicInGameObject[INGAMEOBJECT.MpGenarator];
        oMpObject.GetComponent<UIEventTrigger>().onClick = ConstData.CreateDelegate(this, "PressGame", oMpObject);
        MpGeneratorData sMpGenerator;
        if (Singleton<GameManager>.Instance.IsClearSampleStage)
        {
            sMpGenerator = Singleton<DataManager>.Instance.GetMpGeneratorInfo(Singleton<GameManager>.Instance.DicHaveMachine["MpGenerator"]);
        }
        else
        {
            sMpGenerator = Singleton<DataManager>.Instance.GetMpGeneratorInfo(4);            
        }
        oMpObject.SendMessage("SetMpGenerator", sMpGenerator);

        // The assistant and the doctor both receive this script, and the doctor also gets the MP
        // generator data.
        m_sAssistant = transform.FindChild("Assistant").GetComponent<AssistantScript>();
        m_sAssistant.SetManager(this);

        m_sDoctor = transform.FindChild("Doctor").GetComponent<DoctorScript>();
        m_sDoctor.SetManager(this);
        m_sDoctor.SetMpGenerator(sMpGenerator);
        
    }
    /// <summary>
    /// Instantiates the stage background under the battle's move root, 15 units below the origin,
    /// and keeps its scroll script so UpdateBg and SetBack can follow the camera. SetBack assumes
    /// this method has already run.
    /// </summary>
    public void SetBackground()
    {
        GameObject oBackGound = (GameObject)Instantiate(Resources.Load(m_sStageData.LoadBackName()));
        oBackGound.name = m_sStageData.BackGround;
        oBackGound.transform.parent = m_sControlBattle.m_oControlMove.transform;
        oBackGound.transform.localScale = Vector3.one;
        oBackGound.transform.localPosition = new Vector3(0, -15, 0);
        m_sBackGround = oBackGound.GetComponent<BackGoundScrollScript>();            
    }
    /// <summary>
    /// Plays the gold pickup effect over the bonus panel and destroys it after one second; the
    /// bonus type is not read.
    /// </summary>
    public void CompleteReward(WaveBonus.BONUSTYPE eBonus)
    {
        GameObject oGoldEffect = Instantiate(GoldEffect) as GameObject;
        oGoldEffect.transform.parent = m_oControlInfo.transform.FindChild("BonusBack");
        oGoldEffect.transform.localPosition = Vector3.zero;
        oGoldEffect.transform.localScale = Vector3.one;
        Destroy(oGoldEffect, 1);
    }
    public void SetSkillAlphaDelayTime(float time)
    {
        // Keeps the longer of the two backdrop hold times. Example: with a delay of 3 and 1 second
        // elapsed, 2 seconds remain; a new time of 1.5 is ignored, while 2.5 replaces the delay
        // and restarts the elapsed count at 0.
        if (m_fSkillAlphaDelayTime - m_fSkillAlphaTime > time)
            return;
        m_fSkillAlphaDelayTime = time;
        m_fSkillAlphaTime = 0.0f;        
    }
    /// <summary>
    /// An unknown role falls back to the Product0 machine rather than throwing.
    /// </summary>
    public GameObject GetDicObject(INGAMEOBJECT eObject)
    {
        if ( DicInGameObject.ContainsKey(eObject) )
            return DicInGameObject[eObject];
       
        return DicInGameObject[INGAMEOBJECT.Product0];
    }
    /// <summary>
    /// Sets up the six production machines and the four hero slots. Every machine and slot starts
    /// with its mode icon hidden, then deck entries activate slots, and product data is pushed to
    /// each machine.
    /// </summary>
    void SetCombineData()
    {
        INGAMEOBJECT[] eArray = new INGAMEOBJECT[]{
            INGAMEOBJECT.Product0, INGAMEOBJECT.Product1, INGAMEOBJECT.Product2,
            INGAMEOBJECT.Product3, INGAMEOBJECT.Product4, INGAMEOBJECT.Product5};
        for (int i = 0; i < eArray.Length; ++i)
        {
            GameObject oProduct = DicInGameObject[eArray[i]];
            GameObject oSlot = oProduct.transform.FindChild("Slot").gameObject;
            oProduct.transform.FindChild("ModeIcon").gameObject.SetActive(false);
            // Until a deck entry claims a machine, tapping it goes to the manager's
            // PressEmptySlot; the loop below rebinds claimed machines to PressGame.
            oProduct.GetComponent<UIEventTrigger>().onClick = ConstData.CreateDelegate(m_sManager, "PressEmptySlot", oProduct);
        }

        string[] arSlot = new string[] { "HeroSlot_6", "HeroSlot_7", "HeroSlot_8", "HeroSlot_3" };
        for (int i = 0; i < 4; ++i )
        {
            GameObject oDeck = m_oControlSlot.transform.FindChild(arSlot[i]).gameObject;
            HeroSlotScript sScript = oDeck.GetComponent<HeroSlotScript>();
            ListDeck.Add(sScript);
            oDeck.transform.FindChild("ModeIcon").gameObject.SetActive(false);
            // Each hero slot is built and then hidden; only slots named by hero deck entries, and
            // the helper slot, are shown again below.
            oDeck.SendMessage("SetObject");
            oDeck.SetActive(false);
        }

        // Hero slots are laid out right-aligned, 115 units apart, so the last hero always ends at
        // x 395.7. Example: with HeroDeckCnt 3, fStart is 395.7 − 230 = 165.7 and the slots sit at
        // 165.7, 280.7 and 395.7.
        float fWidth = 115.0f;
        int iCnt = 0;
        float fStart = 395.7f - (m_sDeckInfo.HeroDeckCnt-1) * fWidth;
        for (int i = 0; i < m_sDeckInfo.MonsterDeckCnt; ++i )
        {
            Deck sData = m_sDeckInfo.GetMonsterDeck(i);
            // A hero entry goes to the HeroSlot named by the deck's slot number; a non-hero entry
            // goes to the production machine whose enum value equals that slot number.
            if (sData.IsHero)
            {
                MonsterInfo sMonster = sData.GetMonsterInfo();
                string strSlot = "HeroSlot_"+sData.Slot.ToString();
                GameObject oDeck = m_oControlSlot.transform.FindChild(strSlot).gameObject;
                oDeck.SetActive(true);
                oDeck.transform.localPosition = new Vector3(fStart + iCnt * fWidth, 46.27f, 0);
                oDeck.GetComponent<UIEventTrigger>().onClick = ConstData.CreateDelegate(m_sManager, "PressGame", oDeck);
                oDeck.SendMessage("SetHeroInfo", sMonster);
                ++iCnt;
                if (m_sStageData.IsContainMode(STAGEMODE.LimitHero))
                {
                    oDeck.transform.FindChild("ModeIcon").gameObject.SetActive(true);
                }
            }
            else
            {
                MonsterData sMonster = sData.GetMonsterData();
                GameObject oSlot = DicInGameObject[(INGAMEOBJECT)sData.Slot];
                GameObject oDeck = oSlot.transform.FindChild("Slot").gameObject;
                oSlot.GetComponent<UIEventTrigger>().onClick = ConstData.CreateDelegate(m_sManager, "PressGame", oSlot);
                oDeck.SetActive(true);
                ProductMachineScript sProduct = oSlot.GetComponent<ProductMachineScript>();
                sProduct.SetMonsterDeck(sData);
                // The machine is given the deck index i, not the slot number.
                sProduct.SetSlotIdx(i);
                if (IsNormalLimit(sData.Slot))
                {
                    oSlot.transform.FindChild("ModeIcon").gameObject.SetActive(true);
                }               
            }
        }

        GameObject oControlSlot = transform.FindChild("ControlSlot").gameObject;
        GameObject oHeroSlotBack = oControlSlot.transform.FindChild("HeroSlotBack").gameObject;
        // The backing panel moves left as more hero slots are shown; with 3 heroes it sits at 654
        // − 345 = 309.
        oHeroSlotBack.transform.localPosition = new Vector3(654 - (m_sDeckInfo.HeroDeckCnt*fWidth), 46.27f, 0);

        // Before the sample stage is cleared, every machine gets the same fixed product entry.
        // Afterwards each machine gets the player's product for that index, or is marked as having
        // none, and all of them receive the manager.
        for (int i = 0; i < 6; ++i )
        {
            if (!Singleton<GameManager>.Instance.IsClearSampleStage)
            {
                ProductData sProduct = Singleton<DataManager>.Instance.GetProductInfo(4);
                DicInGameObject[(INGAMEOBJECT)i].SendMessage("SetProductInfo", sProduct);
                DicInGameObject[(INGAMEOBJECT)i].SendMessage("SetManager", m_sManager);
            }
            else
            {
                if (Singleton<GameManager>.Instance.HaveProduct(i))
                {
                    ProductData product = Singleton<GameManager>.Instance.GetProduct(i);
                    DicInGameObject[(INGAMEOBJECT)i].SendMessage("SetProductInfo", product);
                }
                else
                {
                    DicInGameObject[(INGAMEOBJECT)i].SendMessage("SetProductNon");
                }

                DicInGameObject[(INGAMEOBJECT)i].SendMessage("SetManager", m_sManager);
            }
               
        }

        // HeroSlot_3 holds a borrowed helper hero. It is shown only when a helper is selected and
        // the match is not PvP, and it is built as a HERO monster from the helper's element, DNA
        // type and level.
        GameObject oHelper = m_oControlSlot.transform.FindChild("HeroSlot_3").gameObject;
        oHelper.transform.FindChild("ModeIcon").gameObject.SetActive(false);
        if (Singleton<GameManager>.Instance.SelectHelper != null && !Singleton<GameManager>.Instance.IsPvp)
        {
            oHelper.SetActive(true);
            MonsterInfo sMonster = new MonsterInfo();
            sMonster.strElement = Singleton<GameManager>.Instance.SelectHelper.strElement;
            sMonster.strDnaType = Singleton<GameManager>.Instance.SelectHelper.strDnaType;
            sMonster.Lv = Singleton<GameManager>.Instance.SelectHelper.iLv;
            sMonster.MonsterType = MONSTERTYPE.HERO;
            oHelper.SetActive(true);
            oHelper.GetComponent<UIEventTrigger>().onClick = ConstData.CreateDelegate(this, "PressGame", oHelper);
            oHelper.SendMessage("SetHeroInfo", sMonster);
            if (m_sStageData.IsContainMode(STAGEMODE.LimitHero))
            {
                oHelper.transform.FindChild("ModeIcon").gameObject.SetActive(true);
            }
        }
        else
        {
            oHelper.SetActive(false);
        }
    }
    /// <summary>
    /// True only when the stage has the LimitNormal mode and the product index appears in
    /// ProductLimit; such machines show a mode icon and refuse production in PressGame.
    /// </summary>
    bool IsNormalLimit(int iProduct)
    {
        bool bFlag = m_sStageData.IsContainMode(STAGEMODE.LimitNormal);
        if (bFlag)
        {
            if (m_sStageData.ProductLimit.Contains(iProduct))
                return true;
        }
        return false;
    }
    /// <summary>
    /// Ticks the skill cooldown. It is not part of UpdateTotal, so the caller drives it separately,
    /// and the value keeps falling below zero, which counts as ready.
    /// </summary>
    public void UpdateTime()
    {
        m_fSkillTime -= Time.deltaTime;
    }
    /// <summary>
    /// Once the backdrop is up, counts elapsed time and starts the fade-out when the count reaches
    /// the hold time set by SetSkillAlphaDelayTime.
    /// </summary>
    void UpdateSkillBack()
    {
        //레이어가 올라가 있는 상태
        if (m_bSkillAlphaFlag)
        {
            m_fSkillAlphaTime += Time.deltaTime;
 
            if (m_fSkillAlphaTime >= m_fSkillAlphaDelayTime)
            {
                SkillBackInOut();
            }
        }
    }
    public void SkillBackInOut()
    {
        // The shown flag is cleared first so UpdateSkillBack stops calling this; the alpha then
        // tweens from 0.6 to 0 over half a second through SkillBackAlpahUpdate.
        m_bSkillAlphaFlag = false; 
        Hashtable hash = new Hashtable();
        hash.Add("from", 0.6f);
        hash.Add("to", 0);
        hash.Add("time", 0.5f);
        hash.Add("easeType", iTween.EaseType.linear);
        hash.Add("onupdate", "SkillBackAlpahUpdate");
        hash.Add("oncomplete", string.Empty);
        iTween.ValueTo(gameObject, hash);
    }
    void SkillBackAlpahUpdate(float value)
    {
        m_sBack.color = new Color(1, 1, 1, value);
    }
    public StageData GetStageData()
    {
        return m_sStageData;
    }
    IEnumerator SetIcon()
    {
        // Waits one frame before touching the icons, then in PvP matches switches the player and
        // enemy HP icons to their PvP idle animations.
        yield return null;

        if (Singleton<GameManager>.Instance.IsPvp)
        {
            GameObject oPlayer = m_oControlInfo.transform.FindChild("Icon").gameObject;
            oPlayer.GetComponent<SkeletonAnimation>().AnimationName = "hp_d_idle";

            GameObject oEnemy = m_oControlInfo.transform.FindChild("Enemy").gameObject;
            oEnemy.transform.FindChild("EnemyIcon").GetComponent<SkeletonAnimation>().AnimationName = "hp_e_idle";
        }
    }
    /// <summary>
    /// Starts a coroutine that refreshes the hero slot MP state every 0.1 seconds for as long as
    /// the coroutine runs.
    /// </summary>
    public void StartRefreshSlot()
    {
        StartCoroutine(UpdateDelay());
    }
    IEnumerator UpdateDelay()
    {
        while(true)
        {
            SetHeroSlotMp();
            yield return new WaitForSeconds(0.1f);
        }
    }
    /// <summary>
    /// Sets the stage time limit and takes the MP cap from the player's level table entry; before
    /// the sample stage is cleared the cap is fixed at 300.
    /// </summary>
    void SetGameData()
    {
        m_fGameLimitTime = m_sStageData.StageLimitTime;
        LevelData sLevel = Singleton<DataManager>.Instance.GetLevel(m_sUserInfo.LEVEL);
        m_iMaxMp = sLevel.Mp;
        if (!Singleton<GameManager>.Instance.IsClearSampleStage)
        {
            m_iMaxMp = 300;
        }
    }
    /// <summary>
    /// Grants 60 more seconds and restores the normal timer look. Clearing m_bTimeLast lets the
    /// last-ten-seconds styling trigger again, and SetGameMode resets the label size and color.
    /// </summary>
    public void Continue()
    {
        m_bTimeLast = false;
        m_fGameLimitTime += 60;

        SetGameMode();
    }
    /// <summary>
    /// Chooses what the top bar shows. PvP hides the mode icon, and an uncleared sample stage hides
    /// both icon and timer. Otherwise the first matching stage mode, in the order TimeDefense,
    /// TimeAttack, LimitHero, LimitNormal, Normal, decides the icon, timer and mode text.
    /// </summary>
    void SetGameMode()
    {
        GameObject oTimeBack = m_oControlInfo.transform.FindChild("TimeBack").gameObject;
        m_tTime = oTimeBack.transform.FindChild("txtTime").GetComponent<UILabel>();
        

        m_tTime.fontSize = 35;
        m_tTime.color = Color.white;
        UILabel tMode = oTimeBack.transform.FindChild("txtMode").GetComponent<UILabel>();
        tMode.text = string.Empty;
        Transform oIcon = m_oControlInfo.transform.FindChild("Icon").transform.FindChild("Mode");
        UISprite sModeIcon = oIcon.transform.FindChild("Image").GetComponent<UISprite>();
        sModeIcon.gameObject.SetActive(true);
        if(Singleton<GameManager>.Instance.IsPvp)
        {
            sModeIcon.gameObject.SetActive(false);
        }
        else if(Singleton<GameManager>.Instance.IsClearSampleStage == false)
        {
      
            sModeIcon.gameObject.SetActive(false);
            oTimeBack.SetActive(false);
        }
        else
        {
            oTimeBack.SetActive(false);
            // Time defense hides the mode icon and the enemy HP panel and shows the timer instead.
            if (m_sStageData.IsContainMode(STAGEMODE.TimeDefense))
            {
                oIcon.gameObject.SetActive(false);
                oTimeBack.SetActive(true);
                m_oControlInfo.transform.FindChild("Enemy").gameObject.SetActive(false);
                m_sTimeBack = oTimeBack.GetComponent<UISprite>();
                m_sTimeBack.MakePixelPerfect();
                tMode.text = "DEFENCE";
            }
            else if(m_sStageData.IsContainMode(STAGEMODE.TimeAttack))
            {
                sModeIcon.spriteName = "TimeAttack";
                oTimeBack.SetActive(true);
                m_sTimeBack = oTimeBack.GetComponent<UISprite>();
                m_sTimeBack.enabled = true;
                m_sTimeBack.MakePixelPerfect();
                tMode.text = "TIME ATTACK";
            }
            else if (m_sStageData.IsContainMode(STAGEMODE.LimitHero))
            {
                sModeIcon.spriteName = "LimitHero";
            }
            else if (m_sStageData.IsContainMode(STAGEMODE.LimitNormal))
            {
                sModeIcon.spriteName = "LimitNormal";
            }
            else if (m_sStageData.IsContainMode(STAGEMODE.Normal))
            {
                oIcon.gameObject.SetActive(false);
            }
        }
    }
    public bool IsTrouble
    {
        get { return m_bTrouble; }
        set { m_bTrouble = value; }
    }
    /// <summary>
    /// Unit cap shown as the denominator of the cost label. Assist B adds one, so a generator with
    /// iMaxUser 10 allows 11.
    /// </summary>
    public int MaxUnit
    {
        get 
        {
            if (SelectAssist == AssistType.B)
                return m_iMaxUnit + 1;
            return m_iMaxUnit;
        }
    }
    void SetRunningMachine(bool bOn)
    {
        m_bOnRunningMachine = bOn;
    }
    /// <summary>
    /// Switches the HUD to its trouble look. Production slots and machines go to their off state,
    /// and the banner moves from sorting order -2 to -1 to loop the warning while a second layer
    /// plays its background. SetIdle reverses this.
    /// </summary>
    public void SetTroubleShow()
    {
        SetCombineIcon(false);
        m_sBattleViewAni.GetComponent<MeshRenderer>().sortingOrder = -1;
        m_sBattleViewAni.state.SetAnimation(0, "Warning_over2", true);
        m_sBattleViewAni2.gameObject.SetActive(true);
        m_sBattleViewAni2.state.SetAnimation(0, "Warning_overback2", true);
    }
    public void SetIdle()
    {
        SetCombineIcon(true);
        m_sBattleViewAni.GetComponent<MeshRenderer>().sortingOrder = -2;
        m_sBattleViewAni.state.AddAnimation(0, "B_Idle", true, 0.0f);
        m_sBattleViewAni2.gameObject.SetActive(false);
    }
    public bool IsRunning
    {
        get { return m_bOnRunningMachine;}
    }

    public float Mp
    {
        get { return m_fCurMp; }
        set { m_fCurMp = value; }
    }
    /// <summary>
    /// Shows the current unit cost against MaxUnit, for example "4/11".
    /// </summary>
    public void SetUnit(int iCost)
    {
        m_tCost.text = iCost.ToString() + "/" + MaxUnit.ToString();
    }
    /// <summary>
    /// Adds 1000 MP, clamps it to TotalMp, then refreshes the gauge and the hero slots; MaxMp below
    /// does the same.
    /// </summary>
    public void FullMp()
    {
        m_fCurMp += 1000;
        if(TotalMp < (int)m_fCurMp)
        {
            m_fCurMp = TotalMp;
        }
        SetMp();
        SetHeroSlotMp();
    }
    /// <summary>
    /// Redraws the MP label and gauge. Example: 150.7 of 300 shows "150/300" and fills the gauge to
    /// about 0.50.
    /// </summary>
    void SetMp()
    {
        int iMp = (int)m_fCurMp;
        m_tMp.text = iMp.ToString() + "/" + TotalMp.ToString();
        float fPer = m_fCurMp / TotalMp;
        m_sMp.fillAmount = fPer;     
    }
    /// <summary>
    /// Adds MP without clamping it to TotalMp and without refreshing the hero slots.
    /// </summary>
    public void AddMp(float fAddMp)
    {
        m_fCurMp += fAddMp;
        SetMp();
    }
    /// <summary>
    /// MP cap set in SetGameData.
    /// </summary>
    public int TotalMp
    {
        get {
            return  m_iMaxMp;
            
        }
    }
    public void MaxMp()
    {
        m_fCurMp += 1000;
        if(TotalMp < (int)m_fCurMp)
        {
            m_fCurMp = TotalMp;
        }
        SetMp();
        SetHeroSlotMp();

    }
    public void AddDna()
    {
        ++m_iDna;
        string strText = m_iDna.ToString();
        m_tDna.text = strText;
    }
    public void AddGold(int iGold)
    {
        m_iGold += iGold;
        m_tGold.text = m_iGold.ToString();
    }
    public void AddMonster()
    {
        ++m_iMonster;
        m_tMonster.text = m_iMonster.ToString();       
    }
    /// <summary>
    /// The write-only setters below clamp negative values to zero before updating the enemy and
    /// player HP labels and gauges.
    /// </summary>
    public int EnemyHp
    {
        set
        {
            int iHp = value;
            if (0 > iHp)
                iHp = 0;
            m_tEnemyHp.text = iHp.ToString();
        }
    }
    public float EnemyHpGage
    {
        set
        {
            float fHp = value;
            if (0 > fHp)
                fHp = 0;
            m_sEnemyHpGage.fillAmount = fHp;
        }
    }
    public int Hp
    {
        set
        {
            int iHp = value;
            if (0 > iHp)
                iHp = 0;
            m_tHp.text = iHp.ToString();
           
        }
    }
    public float HpGage
    {
        set
        {
            float fHp = value;
            if (0 > fHp)
                fHp = 0;
            m_sHpGage.fillAmount = fHp;

        }
    }

    /// <summary>
    /// Marks the first slot whose spawned hero is oHero as empty again and redraws its icon; a hero
    /// not found in any slot is ignored.
    /// </summary>
    public void OffHeroSlot(GameObject oHero)
    {
        for (int i = 0; i < ListDeck.Count; i++)
        {
            if (ListDeck[i].Monster == oHero)
            {
                ListDeck[i].OnMonster = false;
                ListDeck[i].SetSlotIcon();
                return;
            }
        }
    }
    /// <summary>
    /// True for either timed mode; only these stages run the countdown in UpdateTimdeMode.
    /// </summary>
    bool IsTimeMode()
    {
        if (m_sStageData.IsContainMode(STAGEMODE.TimeDefense))
        {
            return true;
        }
        if (m_sStageData.IsContainMode(STAGEMODE.TimeAttack))
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Regenerates MP only while the running machine is on and the HUD is not in trouble, and never
    /// in PvP. The rate is 2 MP per second times fAdd, and 10% more with assist F: about 0.033 per
    /// frame at 60 fps, or 2.2 per second with assist F. Hero slots are refreshed only when the
    /// integer part of MP changes, for example from 149.98 to 150.01.
    /// </summary>
    public void UpdateMpGage(float fAdd=1.0f)
    {
        if (IsTrouble)
            return;
        if (Singleton<GameManager>.Instance.IsPvp)
            return;
        if (m_bOnRunningMachine)
        {
            int iBefore = (int)m_fCurMp;
            const float fAddMp = 2;
            float fValue = Time.deltaTime * fAddMp * fAdd;
            if ( SelectAssist == AssistType.F)
            {
                fValue *= 1.1f;
            }
            m_fCurMp += fValue;
            if (TotalMp < (int)m_fCurMp)
            {
                m_fCurMp = TotalMp;
            }
            int iAfter = (int)m_fCurMp;
            SetMp();
            if (iBefore != iAfter)
            {
                SetHeroSlotMp();
            }
        }
    }
    /// <summary>
    /// Hides the tutorial arrow and tells the generator that the game is over.
    /// </summary>
    public void StartResult()
    {
        if (null != m_oArrow)
        {
            m_oArrow.gameObject.SetActive(false);
        }
        DicInGameObject[INGAMEOBJECT.Generator].SendMessage("SetGameOver", true);
    }
    public void WinAni()
    {
        m_sDoctor.AnimationWin();
        m_sAssistant.AnimationWin();
    }
    public void LoseAni()
    {
        m_sDoctor.AnimationLose();
        m_sAssistant.AnimationLose();
    }
    /// <summary>
    /// Returns the world position of the machine's child named Point; the object's own position is
    /// read first but then replaced.
    /// </summary>
    public Vector3 GetPosInGameObject(INGAMEOBJECT eObject)
    {
        GameObject oObject = DicInGameObject[eObject];
        Vector3 vPos = oObject.transform.position;
        vPos = oObject.transform.FindChild("Point").transform.position;
        return vPos;
    }
    /// <summary>
    /// Counts down the stage timer in timed modes and stops counting once a portal is destroyed.
    /// When the timer goes below zero it is clamped to 0 and the battle ends: a win at the enemy
    /// portal for TimeDefense, a loss at our portal for TimeAttack.
    /// </summary>
    void UpdateTimdeMode()
    {
        if (false == IsTimeMode())
            return;


        if (m_sManager.IsDestoryPortal)
        {
            return;
        }
        m_fGameLimitTime -= Time.deltaTime;

        if (0 > m_fGameLimitTime)
        {
            m_fGameLimitTime = 0;
            if (m_sStageData.IsContainMode(STAGEMODE.TimeDefense))
            {
                m_sControlBattle.GameEndState(true, m_sControlBattle.GetEnemyPortal());
            }
            else
            {
                m_sControlBattle.GameEndState(false, m_sControlBattle.GetOurPortal());
            }
        }

        // Under 10 seconds the label switches once to a larger green style and adds hundredths.
        // Example: 7.25 seconds shows "00:07:25", while 75 seconds in the normal format shows
        // "01:15".
        if (10.0f > m_fGameLimitTime)
        {
            if (false == m_bTimeLast)
            {
                m_bTimeLast = true;
                m_tTime.fontSize = 45;
                m_tTime.color = Color.green;
                m_sTimeBack.spriteName = "TimeBack";
                m_sTimeBack.enabled = false;
                UILabel tMode = m_sTimeBack.transform.FindChild("txtMode").GetComponent<UILabel>();
                tMode.text = string.Empty;
            }

            m_tTime.text = string.Format("{0:00}:{1:00}:{2:00}",
                                                    (int)(m_fGameLimitTime / 60),
                                                    (m_fGameLimitTime % 60),
                                                    (m_fGameLimitTime * 100 % 100)
                );
        }
        else
        {
            if (m_tTime != null)
            {
                m_tTime.text = string.Format("{0:00}:{1:00}",
                                                        (int)(m_fGameLimitTime / 60),
                                                        (m_fGameLimitTime % 60)
                        );
            }
        }
    }
    //나의 HeroSlot은 마나에 따라 작동 여부가 달라짐
    public void SetHeroSlotMp()
    {
        //모든 슬롯을 체크한다.
        for (int i = 0; i < ListDeck.Count; i++)
        {
            // Slots with no hero info or no monster data are skipped.
            HeroSlotScript sSlot = ListDeck[i];

            //영웅이 없는 슬롯이다.
            if ( null == sSlot.InfoData )
                continue;
            //몬스터의 데이터를 받아온다.
            MonsterData sMonster = sSlot.InfoData.GetMonsterData();
            if ( null == sMonster )
                continue;

            // In LimitHero stages, the icon of the first slot that has monster data is turned off
            // and the whole method returns there, leaving later slots unchanged.
            if (m_sStageData.IsContainMode(STAGEMODE.LimitHero))
            {
                sSlot.SetIcon(false);
                return;
            }

            // For a hero already on the field, the slot shows its skill icon only when the
            // cooldown has run out and the hero reports CanSkill; otherwise the MP check below is
            // skipped for that slot.
            if (sSlot.OnMonster)
            {
                HeroScript sHero = sSlot.Monster.GetComponent<HeroScript>();
                if (0 < m_fSkillTime || false == sHero.CanSkill())
                {
                    sSlot.SetSkillIcon(false);
                    continue;
                }
                else
                {
                    sSlot.SetSkillIcon(true);                
                }
            }

            // The slot compares its price with the truncated MP and returns whether it can be
            // afforded. While the game has not ended, that result shows or hides the tutorial
            // arrow for the first slot.
            bool bArrow = sSlot.SetMp((int)m_fCurMp);
            if ( false == m_sManager.IsEnd )
            {
                if (null != m_oArrow && i == 0)
                {
                    if (bArrow)
                    {
                        m_oArrow.gameObject.SetActive(true);
                    }
                    else
                    {
                        m_oArrow.gameObject.SetActive(false);
                    }
                }
            }    
        }
    }
    /// <summary>
    /// True when any hero slot currently holds oHero as its spawned unit.
    /// </summary>
    public bool ContainDeck(GameObject oHero)
    {
        for (int i = 0; i < ListDeck.Count; i++)
        {
            if (ListDeck[i].Monster == oHero )
                return true;
        }
        return false;
    }
    /// <summary>
    /// Plays the game start banner and queues the idle loop. The End handler opens the start popup,
    /// enables the battle camera and swaps the backgrounds once the start animation finishes, and
    /// the Start handler resets the pose when the idle begins. Each call adds another pair of
    /// handlers.
    /// </summary>
    public void BattleView()
    {
        GameObject oInfrontBack = transform.FindChild("InFrontBack").gameObject;
        GameObject oBaseBack = transform.FindChild("BaseBack").gameObject;
        m_sBattleViewAni.gameObject.SetActive(true);
        m_sBattleViewAni.state.SetAnimation(0, "A_GameStart", false);
        m_sBattleViewAni.state.AddAnimation(0, "B_Idle", true, 0.0f);
        m_sBattleViewAni.state.Start += delegate(Spine.AnimationState state, int trackIndex)
        {
            string strName = state.ToString();
            if (strName == "B_Idle")
            {
                m_sBattleViewAni.skeleton.SetToSetupPose();
            }
        };

        m_sBattleViewAni.state.End += delegate(Spine.AnimationState state, int trackIndex)
        {
            string strName = state.ToString();
            
            if (strName == "A_GameStart")
            {
                m_sControlPopup.StartPopup(gameObject);
                m_cBattle.enabled = true;
                oInfrontBack.SetActive(true);
                oBaseBack.SetActive(false);
                ConstData.GetChildTransform(m_sBattleViewAni.transform, "BattleBack").gameObject.SetActive(false);
                m_sBattleViewAni.skeleton.SetSlotsToSetupPose();
            }
        };
    }
    /// <summary>
    /// Turns all six production machines on or off: their slots are shown or hidden and their
    /// animations set to idle or idle_off. The doctor, assistant and MP generator are tinted and
    /// animated to match.
    /// </summary>
    public void SetCombineIcon(bool flag)
    {
        for( int i=0; i<6; ++i )
        {
            GameObject oProduct = DicInGameObject[(INGAMEOBJECT)i];
            GameObject oSlot = oProduct.transform.FindChild("Slot").gameObject;

            oSlot.SetActive(flag);
            SkeletonAnimation sAni = oProduct.GetComponent<ProductMachineScript>().sAni();
            if (flag)
            {
                sAni.state.SetAnimation(0, "idle", true);
                sAni.Reset();
            }
            else
            {
                sAni.state.SetAnimation(0, "idle_off", true);
            }
        }
        if (flag)
        {
            Color sColor = Color.white;
            m_sDoctor.SetColor(sColor);
            m_sAssistant.SetColor(sColor);
            GameObject oMpObject = DicInGameObject[INGAMEOBJECT.MpGenarator];

            oMpObject.GetComponent<MpGeneratorScript>().sAni().state.SetAnimation(0, "idle", true);
            oMpObject.GetComponent<MpGeneratorScript>().sAni().Reset();
        }
        else
        {
            Color sColor = new Color(20.0f, 0, 0, 1);
            m_sDoctor.SetColor(sColor);
            m_sDoctor.sAni().state.SetAnimation(0, "idle", true);
            m_sAssistant.SetColor(sColor);
            GameObject oMpObject = DicInGameObject[INGAMEOBJECT.MpGenarator];
            oMpObject.GetComponent<MpGeneratorScript>().sAni().state.SetAnimation(0, "idle_off", true);
        }
    }
    /// <summary>
    /// Plays the warning sound and loops the C_Warning banner until another animation replaces it.
    /// </summary>
    public void ViewDanger()
    {
        Singleton<SoundManager>.Instance.Play(SFXINDEX.Warning, false);
        m_sBattleViewAni.state.SetAnimation(0, "C_Warning", true);
    }

    /// <summary>
    /// Points the camera at a target and starts following it at once; SetTarget changes the target
    /// without turning following on.
    /// </summary>
    public void SetForceTarget(GameObject oTarget)
    {
        m_oTarget = oTarget;
        SetScroll(true);
    }
    public void SetTarget(GameObject oTarget)
    {
        m_oTarget = oTarget;
    }
    /// <summary>
    /// Plays the final warning three times in a row, then returns to the idle loop.
    /// </summary>
    public void ViewWarning()
    {
        m_sBattleViewAni.state.SetAnimation(0, "Warning_final", false);
        m_sBattleViewAni.state.AddAnimation(0, "Warning_final", true, 0.0f);
        m_sBattleViewAni.state.AddAnimation(0, "Warning_final", true, 0.0f);
        m_sBattleViewAni.state.AddAnimation(0, "B_Idle", true, 0.0f);
        m_sBattleViewAni.skeleton.SetToSetupPose();
    }
    /// <summary>
    /// Fires the hero's skill and starts the camera zoom toward it; a null monster does nothing,
    /// and bMove is not read.
    /// </summary>
    public void ActiveSkill(GameObject oMonster,bool bMove=false)
    {
        if ( null != oMonster )
        {
            HeroScript sHero = oMonster.GetComponent<HeroScript>();
            sHero.SkillAttack();
            SkillMoveFirst(oMonster);
        }
    }
    /// <summary>
    /// Fades the backdrop in from 0 to 0.6 over half a second, unless it is already marked as
    /// shown.
    /// </summary>
    public void SkillBackInAlpha()
    {
        if (m_bSkillAlphaFlag)
            return;
        Hashtable hash = new Hashtable();
        hash.Add("from", 0);
        hash.Add("to", 0.6f);
        hash.Add("time", 0.5f);
        hash.Add("easeType", iTween.EaseType.linear);
        hash.Add("onupdate", "SkillBackAlpahUpdate");
        hash.Add("oncomplete", string.Empty);
        iTween.ValueTo(gameObject, hash);
    }
    /// <summary>
    /// Runs the skill zoom. It fades in the backdrop, marks it shown and makes the hero the scroll
    /// target. Over 0.07 seconds it then moves the camera to 50 units right of the hero and shrinks
    /// the orthographic size from 360 to 288, after which CompleteMove triggers the hero's skill
    /// effect. SkillReturnView undoes the zoom.
    /// </summary>
    void SkillMoveFirst(GameObject oMonster)
    {
        // Must run before the flag is set below, because SkillBackInAlpha does nothing once the
        // flag is true.
        SkillBackInAlpha();

        m_bSkillAlphaFlag = true;
        SetTarget(oMonster);
        float fSkillMoveTime = 0.07f;
        Hashtable hash = new Hashtable();
        hash.Add("from", m_cBattle.transform.localPosition);
        Vector3 vTo = oMonster.transform.localPosition;
        vTo.x+=50;
        hash.Add("to", vTo);
        hash.Add("time", fSkillMoveTime);
        hash.Add("looptype", iTween.LoopType.none);
        hash.Add("onupdate", "UpdateMove");
        hash.Add("onupdatetarget", gameObject);
        hash.Add("oncomplete", "CompleteMove");
        hash.Add("oncompletetarget", gameObject);
        hash.Add("oncompleteparams", oMonster);
        iTween.ValueTo(gameObject, hash);

        Hashtable sizehash = new Hashtable();
        sizehash.Add("from", 360.0f);
        sizehash.Add("to", 360.0f * 0.8f);
        sizehash.Add("time", fSkillMoveTime);
        sizehash.Add("looptype", iTween.LoopType.none);
        sizehash.Add("onupdate", "UpdateSize");
        sizehash.Add("onupdatetarget", gameObject);
        iTween.ValueTo(gameObject, sizehash);
    }
    void CompleteMove(GameObject oMonster)
    {
        HeroScript sHero = oMonster.GetComponent<HeroScript>();
        sHero.BaseSkillEffect();
    }   
    /// <summary>
    /// Central tap handler. The pause button returns early, and tapping a listed machine moves the
    /// doctor and assistant to it. In trouble, every later action fails with a miss sound.
    /// Otherwise hero slots spawn a hero or cast its skill, production machines create a monster,
    /// and the MP button opens its popup.
    /// </summary>
    public void PressGame(GameObject oBtn)
    {
        ArrayList arMove;

        arMove = new ArrayList() { 
            "Fusebox", "Combine0", "Combine1", "Combine2", 
            "Combine3", "Combine4", "Combine5", "Hammer" 
        };

        if (oBtn.name == "BtnPause")
        {
            Singleton<SoundManager>.Instance.PlayBtn(SFXINDEX.BUTTONSELECT);
            m_sManager.Pause();
            m_sControlPopup.PausePopup();
            return;
        }
        
        // Only buttons whose names are in this list reach the DicObjectEnum lookup.
        if (arMove.Contains(oBtn.name))
        {
            INGAMEOBJECT eMove = DicObjectEnum[oBtn];
            m_sDoctor.SetMove(eMove);
            m_sAssistant.SetMove(eMove);
        }

        if (IsTrouble)
        {
            Singleton<SoundManager>.Instance.PlayBtn(SFXINDEX.MISS);
            return;
        }
        // LimitHero stages ignore every hero slot press.
        if (oBtn.name.Contains("HeroSlot"))
        {
            //영웅 생산 불가능 모드
            if (m_sStageData.IsContainMode(STAGEMODE.LimitHero))
                return;
            SetHeroSlotMp();

            HeroSlotScript sHero = oBtn.GetComponent<HeroSlotScript>();
            MonsterInfo sMonsterInfo = sHero.InfoData;
            if (null == sMonsterInfo)
                return;
            MonsterData sMonster = sMonsterInfo.GetMonsterData();
            // The price depends on whether the slot's hero is on the field: BaseMp to spawn it,
            // SkillMp to cast its skill. Example: with 120 MP and a price of 150, the press fails
            // with the mana warning.
            int iPrice = sHero.OnMonster ? sMonster.SkillMp : sMonster.BaseMp;

            if (iPrice > (int)Mp)
            {
                Singleton<SoundManager>.Instance.PlayBtn(SFXINDEX.MISS);
                m_sBattleViewAni.state.SetAnimation(0, "Warning_mana", false);
                m_sBattleViewAni.state.AddAnimation(0, "B_Idle", true, 0.0f);
                return;
            }
            // Spawning deducts MP and marks the slot occupied before the hero is created; a hero
            // spawned from HeroSlot_3 is tagged as the helper.
            if (false == sHero.OnMonster)
            {
                Mp -= iPrice;
                SetMp();
                sHero.OnMonster = true;
                sHero.SetSlotIcon();
                sHero.Monster = m_sControlBattle.PressCreateHero(sMonster, false, false);
                Singleton<SoundManager>.Instance.PlaySfxAudioSource(m_aSelectHero, false);
                
                if ( "HeroSlot_3" == oBtn.name )
                {
                    sHero.Monster.SendMessage("SetHelper");
                }
            }
            else
            {
                // A skill press also needs the cooldown to be over and the hero to allow a skill;
                // only then is MP spent and the cooldown restarted at 1.5 seconds.
                if (0 < m_fSkillTime)
                    return;
                if (null == sHero)
                    return;
                HeroScript sHeroScript = sHero.Monster.GetComponent<HeroScript>();
                if ( false == sHeroScript.CanSkill() )
                    return;
                Mp -= iPrice;
                SetMp();
                ActiveSkill(sHero.Monster);
                m_fSkillTime = MaxSkillTime;

            }
            SetHeroSlotMp();
        }
        // Every press that gets this far, hero slots included, plays the miss sound and stops here
        // when the battle's IsEmptyMonster flag is set.
        if (m_sControlBattle.IsEmptyMonster)
        {
            Singleton<SoundManager>.Instance.PlayBtn(SFXINDEX.MISS);
            return;
        }
        string strName = oBtn.name;
        // A production press is refused with a warning at the unit cap. It also does nothing when
        // the machine has no deck entry, or when LimitNormal blocks its index, which is parsed
        // from the name ("Combine3" gives 3). Otherwise a ready slot creates the monster and is
        // marked not ready.
        if (strName.Contains("Combine"))
        {
            if (m_sControlBattle.IsMaxUnit)
            {
                m_sBattleViewAni.state.SetAnimation(0, "Warning_can", false);
                m_sBattleViewAni.state.AddAnimation(0, "B_Idle", true, 0.0f);
                Singleton<SoundManager>.Instance.PlayBtn(SFXINDEX.Unit_max);
                return;
            }

            ProductMachineScript sProduct = oBtn.GetComponent<ProductMachineScript>();
            if (null == sProduct.DeckData)
                return;
            int iIndex = int.Parse(strName.Replace("Combine", string.Empty));
            if (IsNormalLimit(iIndex))
                return;
            Deck sDeck = sProduct.DeckData;
            if (sProduct.OnSlot)
            {
                Singleton<SoundManager>.Instance.PlaySfxAudioSource(m_aSelectMonster, false);
                m_sControlBattle.PressCreateMonster(sDeck, false);
                sProduct.OnSlot = false;
            }
        }

        if ("BtnMpFull" == oBtn.name)
        {
            Singleton<SoundManager>.Instance.PlayBtn(SFXINDEX.BUTTONSELECT);
            m_sManager.Pause();
            m_sControlPopup.MpFailPopup();
        }
    }
    /// <summary>
    /// Turning following on or off always restarts the idle timer used by UpdateAutoScroll.
    /// </summary>
    public void SetScroll(bool bScroll)
    {
        m_bScroll = bScroll;
        m_fScrollTime = 0;
    }
    /// <summary>
    /// While following, moves the camera toward the target's x at 2000 units per second, clamped to
    /// the range 0 to −fEnemyPos. On arrival it stops following and returns true; without a target
    /// it returns false and does nothing.
    /// </summary>
    bool UpdteScroll()
    {
        if (m_bScroll)
        {
            if (null == m_oTarget)
                return false;
            Vector3 vPos = m_oTarget.transform.localPosition;
            Vector3 vPosCam = m_cBattle.transform.localPosition;
            vPosCam.x = vPos.x;
            if (0 > vPosCam.x)
                vPosCam.x = 0;
            // Example: with fEnemyPos −1800 and a target at x 2100, the destination becomes 1800.
            if (-m_sStageData.fEnemyPos < vPosCam.x)
            {
                vPosCam.x = -m_sStageData.fEnemyPos;
            }
            m_cBattle.transform.localPosition = Vector3.MoveTowards(m_cBattle.transform.localPosition, vPosCam, Time.deltaTime * 2000);
            SetBack();
            if (vPosCam == m_cBattle.transform.localPosition)
            {
                SetScroll(false);
                return true;
            }
        }
        else
        {
            UpdateAutoScroll();
        }
        return false;
    }
    /// <summary>
    /// Keeps the background's local x equal to the camera's; this needs SetBackground to have run.
    /// </summary>
    void SetBack()
    {
        Vector3 vPosCam = m_cBattle.transform.localPosition;
        Vector3 vPosBg = m_sBackGround.transform.localPosition;
        vPosBg.x = vPosCam.x;
        m_sBackGround.transform.localPosition = vPosBg;

    }
    /// <summary>
    /// Skipped in tutorials. Otherwise, after 5 seconds without following, it turns following back
    /// on, one time only.
    /// </summary>
    public void UpdateAutoScroll()
    {
        if (m_bIsTutorial)
        {
            return;
        }
        m_fScrollTime += Time.deltaTime;
       
        if (MAXSCROLLTIME < m_fScrollTime && !m_bFirstScroll)
        {
            SetScroll(true);
            m_bFirstScroll = true;
        }
    }
    /// <summary>
    /// One frame of HUD work, in this order: background offset, MP regeneration at the normal rate,
    /// timed-mode countdown, camera scroll, then the backdrop fade.
    /// </summary>
    public void UpdateTotal()
    {
        UpdateBg();
        UpdateMpGage(1.0f);
        UpdateTimdeMode();
        UpdteScroll();
        UpdateSkillBack();
    }
    /// <summary>
    /// Passes the negated camera x to the background's own SetPosition, separately from the local
    /// position that SetBack assigns.
    /// </summary>
    void UpdateBg()
    {
        if (null == m_sBackGround)
            return;
        Vector3 vPosBg = Vector3.zero;
        float fX = -m_cBattle.transform.localPosition.x;
        vPosBg.x = fX;
        m_sBackGround.SetPosition(vPosBg.x);
    }

    /// <summary>
    /// Undoes the skill zoom over 0.15 seconds, tweening the size back to 360 and the position
    /// toward y 0. UpdateMove copies only the tweened x, clamped, onto the camera.
    /// </summary>
    public void SkillReturnView(GameObject oMonster)
    {
        float fSize = 0.15f;
        Hashtable sizehash = new Hashtable();
        sizehash.Add("from", m_cBattle.orthographicSize);
        sizehash.Add("to", 360.0f);
        sizehash.Add("time", fSize);
        sizehash.Add("looptype", iTween.LoopType.none);
        sizehash.Add("onupdate", "UpdateSize");
        sizehash.Add("onupdatetarget", gameObject);
        iTween.ValueTo(gameObject, sizehash);

        Vector3 vPos = m_cBattle.transform.localPosition;
        vPos.y = 0;

        Hashtable hash = new Hashtable();
        hash.Add("from", m_cBattle.transform.localPosition);
        hash.Add("to", vPos);
        hash.Add("time", fSize);
        hash.Add("looptype", iTween.LoopType.none);
        hash.Add("onupdate", "UpdateMove");
        hash.Add("onupdatetarget", gameObject);
        iTween.ValueTo(gameObject, hash);
    }
    void UpdateSize(float fSize)
    {
        m_cBattle.orthographicSize = fSize;
    }
    /// <summary>
    /// iTween callback for camera moves. It takes only x from the tweened vector, clamps it to the
    /// stage range like the scroll and drag code, and realigns the background.
    /// </summary>
    void UpdateMove(Vector3 vMove)
    {
        Vector3 vPos = m_cBattle.transform.localPosition;
        vPos.x = vMove.x;
        if (0 > vPos.x)
            vPos.x = 0;
        if (-m_sStageData.fEnemyPos < vPos.x)
        {
            vPos.x = -m_sStageData.fEnemyPos;
        }
        m_cBattle.transform.localPosition = vPos;
        SetBack();
    }
    /// <summary>
    /// Dragging moves the camera opposite to the finger's x delta, within the same clamp.
    /// </summary>
    public void UPdateDrag(Vector2 vPos)
    {
        Vector3 vCamPos = m_cBattle.transform.localPosition;
        vCamPos.x -= vPos.x;
        if (0 > vCamPos.x)
            vCamPos.x = 0;
        if (-m_sStageData.fEnemyPos < vCamPos.x)
        {
            vCamPos.x = -m_sStageData.fEnemyPos;
        }
        m_cBattle.transform.localPosition = vCamPos;
        SetBack();
    }
    /// <summary>
    /// Spawns the hero in the named slot, charging its BaseMp without the price, trouble or
    /// LimitHero checks that PressGame makes; it does nothing once a portal is destroyed.
    /// </summary>
    public void PressHero(string strSlot)
    {
        if ( m_sManager.IsDestoryPortal )
        {
            return;
        }
        GameObject oSlot = m_oControlSlot.transform.FindChild(strSlot).gameObject;
        HeroSlotScript sHero = oSlot.GetComponent<HeroSlotScript>();
        MonsterInfo sMonsterInfo = sHero.InfoData;
        MonsterData sMonster = sMonsterInfo.GetMonsterData();
        int iPrice = sMonster.BaseMp;
        Mp -= iPrice;
        SetMp();
        sHero.OnMonster = true;
        sHero.SetSlotIcon();
        sHero.Monster = m_sControlBattle.PressCreateHero(sMonster, false, false);
        SetHeroSlotMp();
    }
    /// <summary>
    /// Casts the skill of the hero in the slot named "HeroSlot_" plus the deck index, spending
    /// SkillMp without checking the cooldown or the available MP.
    /// </summary>
    public void PressSkill(int iIdx)
    {
        Deck sDeck = m_sDeckInfo.GetMonsterDeck(iIdx);
        MonsterInfo sMonsterInfo = sDeck.GetMonsterInfo();
        MonsterData sMonster = sMonsterInfo.GetMonsterData();
        int iPrice = sMonster.SkillMp;
        Mp -= iPrice;
        SetMp();
        string strSlot = "HeroSlot_" + iIdx.ToString();
        GameObject oSlot = m_oControlSlot.transform.FindChild(strSlot).gameObject;
        HeroSlotScript sHero = oSlot.GetComponent<HeroSlotScript>();
        ActiveSkill(sHero.Monster);
        SetHeroSlotMp();
    }
    /// <summary>
    /// Re-arms the production machine of every non-hero deck entry: it rebinds the tap to the
    /// manager, shows the slot and resets the combine state.
    /// </summary>
    public void MonsterCreateInit()
    {
        for( int i=0; i<m_sDeckInfo.MonsterDeckCnt; ++i )
        {
            Deck sDeck = m_sDeckInfo.GetMonsterDeck(i);
            MonsterData sMonster = sDeck.GetMonsterData();
            if (sMonster.ViewType == MONSTERTYPE.HERO)
                continue;
            GameObject oProduct = DicInGameObject[(INGAMEOBJECT)sDeck.Slot];
            GameObject oSlot = oProduct.transform.FindChild("Slot").gameObject;
            oProduct.GetComponent<UIEventTrigger>().onClick = ConstData.CreateDelegate(m_sManager, "PressGame", oProduct);
            oSlot.SetActive(true);
            ProductMachineScript sProduct = oProduct.GetComponent<ProductMachineScript>();          
            sProduct.initCombine();
        }
    }
}
