/*
 * Runs one battle between the player's portal and the enemy portal. Awake loads effect and minimap
 * prefabs. Init wires up the UI, skill and PvP helpers, places both portals, and creates the
 * monster and effect spawn pools and the sound sources. LoadStageScript then preloads the monsters
 * that the deck, helper, PvP deck or stage waves can spawn. Each frame UpdateBattle runs screen
 * shake, a timed pause, then either the PvP update or the scripted wave spawner. Spawned units
 * live in ListEnemys, ListUserMonsters, ListTowers and AllNormalMonster, each paired with a
 * minimap marker in DicMini. HitPortal lowers portal HP and, once a portal drops below zero,
 * GameEndState ends the battle and reports the result four seconds later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PathologicalGames;
using UnityEngine.UI;
using Spine;
public class ControlBattleScript : MonoBehaviour
{
    /// <summary>
    /// Added to the absolute stage enemy offset to get the enemy portal's local x, so the enemy
    /// portal always sits at least this far to the right of the move root.
    /// </summary>
    const float BASE_SCROLLPOS = 430.0f;
    /// <summary>
    /// Hidden from the Inspector but public so monsters and helpers can reach the game manager
    /// through this controller; it is only assigned in Init.
    /// </summary>
    [HideInInspector] public GameManagerScript m_sManager;
    GameControlUi m_sControlUi;
    ControlPvpScript m_sControlPvp;
    ControlSkillScript m_sControlSkill;
    StageReward m_sStageReward;
    Camera m_cCamera;
    
    /// <summary>
    /// The two portal roots found under m_oControlMove in Init; each must have "Control" and
    /// "DamagePoint" children, which the portal effects, shakes and damage labels look up by name.
    /// </summary>
    GameObject m_oPlayerBattle;
    GameObject m_oEnemyBattle;
    /// <summary>
    /// Spawn origins for each side; Init moves them onto their portal's position, and their local x
    /// values set both spawn x and the minimap scale.
    /// </summary>
    public GameObject m_oContainPlayMonster;
    public GameObject m_oContainEnemyMonster;
    
    /// <summary>
    /// Spine animations of the two portal bases, driven by PortalAni to show HP stage and summon
    /// animations.
    /// </summary>
    SkeletonAnimation m_aPlayerBattleBase;
    SkeletonAnimation m_aEnemyBattleBase;

    public GameObject m_oControlMove;
    StageData m_sInfo;
    DeckInfo m_sDeckInfo;
    /// <summary>
    /// Set true when a reward pickup is spawned and cleared again by that reward animation's End
    /// callback.
    /// </summary>
    bool m_bLastReward = false;
    /// <summary>
    /// Result of the finished battle, stored by GameEndState and handed to StartResult when
    /// EndResult fires.
    /// </summary>
    bool m_bWin = false;
    /// <summary>
    /// Local offset from the player spawn container to the enemy spawn container, computed once in
    /// Init; UpdateMiniMap divides by its x, so a zero x would give non-finite marker positions.
    /// </summary>
    Vector3 MOVEDISTANCE = Vector3.zero;
    /// <summary>
    /// Length in seconds of the portal shake tweens started by EffectPortal and HitPortal.
    /// </summary>
    public float SHAKETIME = 0.2f;
    public bool IsOnSkill;
    public GameObject GAGE;
    public GameObject HelperLabel;
    public GameObject SkillIcon;
    
    public ControlSkillScript ControlSkill
    {
        get{ return m_sControlSkill; }
    }

    /// <summary>
    /// Loads prefabs by Resources path into DicMonsterEffect under fixed keys that the monster and
    /// skill scripts later look up by name. Two keys, SkillBack and State_back, point to the same
    /// prefab path. Awake runs before Init, so the table is filled before any effect is requested.
    /// </summary>
    public void Awake()
    {
        REWARD = (GameObject)Resources.Load("Game/Reward");

        DicMonsterEffect["SkillBack"] = (GameObject)Resources.Load("Game/Effect/Hitmarker/State_back");
        DicMonsterEffect["PortalExplosion"] = (GameObject)Resources.Load("Game/Effect/Hitmarker/Potal_destroy");
        DicMonsterEffect["EffCri"] = (GameObject)Resources.Load("Game/Effect/Damage/EffCri");
        DicMonsterEffect["EffElement"] = (GameObject)Resources.Load("Game/Effect/Damage/EffElement");
        DicMonsterEffect["Spawn"] = (GameObject)Resources.Load("Game/Effect/Hitmarker/Spawn");
        DicMonsterEffect["Stun"] = (GameObject)Resources.Load("Game/Effect/Hitmarker/State_stun");
        DicMonsterEffect["Confusion"] = (GameObject)Resources.Load("Game/Effect/Hitmarker/State_confuz");
        DicMonsterEffect["Reflect"] = (GameObject)Resources.Load("Game/Effect/Hitmarker/Hit_returndmg");
        DicMonsterEffect["Blade"] = (GameObject)Resources.Load("Game/Effect/Hitmarker/Hit_blade");
        DicMonsterEffect["Blunt"] = (GameObject)Resources.Load("Game/Effect/Hitmarker/Hit_blunt");
        DicMonsterEffect["CriBlade"] = (GameObject)Resources.Load("Game/Effect/Hitmarker/Hit_blade_critical");
        DicMonsterEffect["CriBlunt"] = (GameObject)Resources.Load("Game/Effect/Hitmarker/Hit_blunt_critical");
        DicMonsterEffect["BaseEffect"] = (GameObject)Resources.Load("Game/Effect/Active/all");
        DicMonsterEffect["DefenseUp"] = (GameObject)Resources.Load("Game/Effect/Hitmarker/Buff_defense");
        DicMonsterEffect["DefenseDown"] = (GameObject)Resources.Load("Game/Effect/Hitmarker/Debuff_defense");
        DicMonsterEffect["AttackUp"] = (GameObject)Resources.Load("Game/Effect/Hitmarker/Buff_attack");
        DicMonsterEffect["AttackDown"] = (GameObject)Resources.Load("Game/Effect/Hitmarker/Debuff_attack");
        DicMonsterEffect["State_back"] = (GameObject)Resources.Load("Game/Effect/Hitmarker/State_back");
        DicMonsterEffect["State_bleed"] = (GameObject)Resources.Load("Game/Effect/Hitmarker/State_bleed");
        DicMonsterEffect["State_fire"] = (GameObject)Resources.Load("Game/Effect/Hitmarker/State_fire");
        DicMonsterEffect["State_freez"] = (GameObject)Resources.Load("Game/Effect/Hitmarker/State_freez");
        DicMonsterEffect["State_love"] = (GameObject)Resources.Load("Game/Effect/Hitmarker/State_love");
        DicMonsterEffect["State_slow"] = (GameObject)Resources.Load("Game/Effect/Hitmarker/State_slow");
        DicMonsterEffect["State_song"] = (GameObject)Resources.Load("Game/Effect/Hitmarker/State_song");
        DicMonsterEffect["State_web"] = (GameObject)Resources.Load("Game/Effect/Hitmarker/State_web");
        DicMonsterEffect["State_poison"] = (GameObject)Resources.Load("Game/Effect/Hitmarker/State_poison");
        DicMonsterEffect["State_midboss"] = (GameObject)Resources.Load("Game/Effect/Hitmarker/State_midboss");
        DicMonsterEffect["Hit_heal"] = (GameObject)Resources.Load("Game/Effect/Hitmarker/Hit_heal");
        DicMonsterEffect["Hit_death"] = (GameObject)Resources.Load("Game/Effect/Hitmarker/Hit_death");
        DicMonsterEffect["Hit_buff"] = (GameObject)Resources.Load("Game/Effect/Hitmarker/Hit_buff");
        DicMonsterEffect["Hit_debuff"] = (GameObject)Resources.Load("Game/Effect/Hitmarker/Hit_debuff");
        DicMonsterEffect["Hit_shield"] = (GameObject)Resources.Load("Game/Effect/Hitmarker/Hit_shield");
        DicMonsterEffect["Hit_strike"] = (GameObject)Resources.Load("Game/Effect/Hitmarker/Hit_strike");
        DicMonsterEffect["Hit_truedmg"] = (GameObject)Resources.Load("Game/Effect/Hitmarker/Hit_truedmg");
        DicMonsterEffect["Hit_mana"] = (GameObject)Resources.Load("Game/Effect/Hitmarker/Hit_mana");
        DicMonsterEffect["Hit_deathbomb"] = (GameObject)Resources.Load("Game/Effect/Hitmarker/Hit_deathbomb");
        DicMonsterEffect["Hit_revival"] = (GameObject)Resources.Load("Game/Effect/Hitmarker/Hit_revival");
        
        DicMonsterEffect["StateLabel"] = (GameObject)Resources.Load("Game/Effect/StateLabel");
        DicMonsterEffect["LightBall"] = (GameObject)Resources.Load("Game/Effect/Arrow");
        DicMonsterEffect["Hit_fire"] = (GameObject)Resources.Load("Game/Effect/Hitmarker/Hit_fire");
        DicMonsterEffect["Hit_water"] = (GameObject)Resources.Load("Game/Effect/Hitmarker/Hit_water");
        DicMonsterEffect["Hit_wood"] = (GameObject)Resources.Load("Game/Effect/Hitmarker/Hit_wood");
        DicMonsterEffect["Hit_speedup"] = (GameObject)Resources.Load("Game/Effect/Hitmarker/Hit_speedup");
        
        // PoolManager.Pools["minimap"] must already exist when Awake runs. The four marker prefabs
        // are read from its prefab pools by name and are later spawned by CreateMonster and
        // CreateHeroMonster.
        MiniMapPool = PoolManager.Pools["minimap"];
        MiniMonster    = MiniMapPool.prefabPools["Monster"].prefab;
        MiniEnemyMonster = MiniMapPool.prefabPools["Enemy"].prefab;
        MiniHero        = MiniMapPool.prefabPools["MonsterHero"].prefab;
        MiniEnemyHero   = MiniMapPool.prefabPools["EnemyHero"].prefab;
        // Replaces whatever SkillIcon was assigned in the Inspector with the loaded Common/Skill
        // prefab.
        SkillIcon =  (GameObject)Resources.Load("Common/Skill");       
    }

    void Start()
    {

    }
    /// <summary>
    /// Sets up the battle once the manager exists. Order matters: SetGameData must fill m_sInfo
    /// before the enemy portal is placed; the containers must be moved before MOVEDISTANCE is
    /// measured; SetData and SetHp need the stage HP values; and EffectUiPool must exist before
    /// CreateEffectPool adds prefab pools to it. LoadStageScript is a separate call and relies on
    /// MonsterPool, which is created here.
    /// </summary>
    public void Init( GameManagerScript sManager )
    {
        m_sManager = sManager;

        m_sControlUi = m_sManager.m_sControlUi;        
        SetGameData();

        m_sStageReward = Singleton<GameManager>.Instance.StageRewardInfo;
        
        m_sControlSkill = GetComponent<ControlSkillScript>();
        m_sControlSkill.SetManager(this);

        // Transform.FindChild returns null for a missing child, so a missing BattleCamera,
        // EnemyBattle, PlayerBattle or container child makes the following accesses throw.
        m_cCamera = transform.FindChild("BattleCamera").GetComponent<Camera>();

        m_oEnemyBattle  = m_oControlMove.transform.FindChild("EnemyBattle").gameObject;
        m_oPlayerBattle = m_oControlMove.transform.FindChild("PlayerBattle").gameObject;

        m_oContainPlayMonster = m_oControlMove.transform.FindChild("ContainPlayMonster").gameObject;
        m_oContainEnemyMonster = m_oControlMove.transform.FindChild("ContainEnemyMonster").gameObject;

        // Worked example: with fEnemyPos -200 the enemy portal's local x becomes 200 + 430 = 630.
        // Only x changes; y and z keep their scene values.
        Vector3 vPos = m_oEnemyBattle.transform.localPosition;
        vPos.x = Mathf.Abs(m_sInfo.fEnemyPos) + BASE_SCROLLPOS;
        m_oEnemyBattle.transform.localPosition = vPos;

        // Uses world positions, so each spawn container ends up exactly on its portal whatever
        // their parents are.
        m_oContainPlayMonster.transform.position = m_oPlayerBattle.transform.position;
        m_oContainEnemyMonster.transform.position = m_oEnemyBattle.transform.position;   
         
        // PvP battles use different base prefabs for both portals; the enemy PvP base is also
        // placed higher, at y 135 instead of 70.
        string sLoadBase = "Game/PlayerBase";
        if(Singleton<GameManager>.Instance.IsPvp)
        {
            sLoadBase = "Game/PlayerPvp";
        }      

        // The instantiated base is parented under the portal's Control child, so PortalOff hiding
        // Control also hides the base, and the Control shakes move it.
        GameObject bg = (GameObject)Instantiate(Resources.Load(sLoadBase));
        bg.name = "PlayerBase";
        bg.transform.parent = m_oPlayerBattle.transform.FindChild("Control");
        bg.transform.localScale = Vector3.one;
        bg.transform.localPosition = new Vector3(-63,17,0);
        m_aPlayerBattleBase = bg.GetComponent<SkeletonAnimation>();

        sLoadBase = "Game/EnemyBase";
        Vector3 vDecol = new Vector3( 106.5f,70,0);
        if(Singleton<GameManager>.Instance.IsPvp)
        {
            sLoadBase = "Game/EnemyPvp";
            vDecol = new Vector3( 106.5f,135,0);
        }   

        GameObject bg2 = (GameObject)Instantiate(Resources.Load(sLoadBase));
        bg2.name = "EnemyBase";
        bg2.transform.parent = m_oEnemyBattle.transform.FindChild("Control");
        bg2.transform.localScale = Vector3.one;
        bg2.transform.localPosition = vDecol;
        m_aEnemyBattleBase = bg2.GetComponent<SkeletonAnimation>();

        // Measured after both containers were snapped onto their portals, so this is the
        // portal-to-portal distance in m_oControlMove's local space that the minimap scales
        // against.
        MOVEDISTANCE = m_oContainEnemyMonster.transform.localPosition - m_oContainPlayMonster.transform.localPosition;
        SetData();
        // Creates the random-number helper that IsProb delegates to; IsProb is only valid after
        // this call.
        m_pAbility.Create();    
        SetHp();              
        
        // Both pools are parented under m_oControlMove so spawned monsters and effects move with
        // it during screen shake.
        MonsterPool = PoolManager.Pools.Create("monsterpool");
        MonsterPool.group.parent = m_oControlMove.transform;
        MonsterPool.transform.localPosition = Vector3.zero;

        EffectUiPool = PoolManager.Pools.Create("effect");
        EffectUiPool.group.parent = m_oControlMove.transform;
        EffectUiPool.transform.localPosition = Vector3.zero;  
        CreateEffectPool();
            
        m_sControlPvp = GetComponent<ControlPvpScript>();
        m_sControlPvp.SetControlBattle(this);

        // A single AudioSource shared by every hero skill sound; PlaySkillSound swaps its clip, so
        // a new skill sound cuts off the one playing.
        m_aSkill = gameObject.AddComponent<AudioSource>();
        m_aSkill.volume = 1f;
        m_aSkill.loop = false;
        m_aSkill.playOnAwake = false;
        m_aSkill.Stop();

        Dictionary<SfxGame,string> SfxAddress = new Dictionary<SfxGame, string>{ 
            { SfxGame.Attack_Human,"Sound/Game/attack02" },
            { SfxGame.Attack_Animal,"Sound/Game/attack03" },
            { SfxGame.Attack_Giant,"Sound/Game/attack04" },
            { SfxGame.Attack_Critical,"Sound/Game/attack05" },
            { SfxGame.Range_Arrow,"Sound/Game/range_arrow" },
            { SfxGame.Explosion,"Sound/Game/Sfx/Explosion" },
            { SfxGame.Bomb,"Sound/Game/Sfx/Bomb" },            
            { SfxGame.HpDamage,"Sound/Game/hpdamage" },            
        };
        
        // Walks the SfxGame values from Attack_Human while the integer value is below 8. Each
        // visited value must be a key of SfxAddress or the lookup throws. Each gets its own
        // AudioSource on m_oControlMove, so different effect sounds can overlap.
        for(SfxGame Sfx = SfxGame.Attack_Human;(int)Sfx < 8;Sfx++)
        {
            int iEnum = (int)Sfx;
            AudioSource asGame = m_oControlMove.AddComponent<AudioSource>();
            asGame.volume = 1;
            asGame.loop = false;
            asGame.playOnAwake = false;
            asGame.Stop();
            
            asGame.clip = (AudioClip)Resources.Load( SfxAddress[Sfx], typeof(AudioClip));
            DicSfxGamge[Sfx] = asGame;
        }        
    }

    /// <summary>
    /// Prefabs keyed by MonsterDataName, filled by AddRefMonster. They are the keys CreateMonster
    /// and CreateHeroMonster use to spawn from MonsterPool, so a name missing here throws
    /// KeyNotFoundException at spawn time.
    /// </summary>
    Dictionary<string,GameObject> DicMonsterRef = new Dictionary<string, GameObject>();
    Dictionary<string,GameObject> DicHeroRef = new Dictionary<string, GameObject>();

    /// <summary>
    /// Effect prefabs keyed by name. It is filled in Awake and extended by AddSkill, and it is
    /// public so monster scripts can instantiate effects by name.
    /// </summary>
    public Dictionary<string,GameObject> DicMonsterEffect = new Dictionary<string, GameObject>();
    GameObject REWARD;
    
    /// <summary>
    /// Random helper created in Init and used through IsProb.
    /// </summary>
    Probability m_pAbility = new Probability();
    
    /// <summary>
    /// Towers are kept apart from both unit lists by AddMonster; the minimap still tracks them.
    /// </summary>
    public List<GameObject> ListTowers = new List<GameObject>();
    public List<GameObject> ListEnemys = new List<GameObject>();
    public List<GameObject> ListUserMonsters = new List<GameObject>();
    /// <summary>
    /// Only normal monsters the player summons through PressCreateMonster go here. Its count drives
    /// the unit display and IsMaxUnit, so heroes and enemies never count toward the unit cap.
    /// </summary>
    public ArrayList AllNormalMonster = new ArrayList();

    /// <summary>
    /// Maps each spawned unit to its minimap marker; DestoryMini despawns the marker and removes
    /// the pair.
    /// </summary>
    Dictionary<GameObject,GameObject> DicMini = new Dictionary<GameObject,GameObject>();
    
    /// <summary>
    /// Preloads the pooled UI effects: 6 damage labels, 4 soft stars and 7 of each skill ring. The
    /// ring prefabs get sorting order -3 on the loaded asset itself, so every instance spawned from
    /// it inherits that order.
    /// </summary>
    void CreateEffectPool()
    {        
        GameObject obj = (GameObject)Resources.Load("Game/Effect/LabelDamage");
        DAMAGELABEL = obj.transform;
        AddEffectSoft(DAMAGELABEL,6);                
        
        GameObject obj3 = (GameObject)Resources.Load("Game/Effect/SoftStar");
        EFF_SOFTSTAR = obj3.transform;
        AddEffectSoft(EFF_SOFTSTAR,4);
        
        GameObject obj4 = (GameObject)Resources.Load("Game/Effect/NormalSkill/Skill_circle_1");
        ConstData.ChangeSortingOrderRecursively(obj4.transform,-3);
        EFF_NORMALSKILL1 = obj4.transform;
        AddEffectSoft(EFF_NORMALSKILL1,7);
        
        GameObject obj5 = (GameObject)Resources.Load("Game/Effect/NormalSkill/Skill_circle_2");
        ConstData.ChangeSortingOrderRecursively(obj5.transform,-3);
        EFF_NORMALSKILL2 = obj5.transform;
        AddEffectSoft(EFF_NORMALSKILL2,7);
        
        GameObject obj6 = (GameObject)Resources.Load("Game/Effect/NormalSkill/Skill_circle_3");
        ConstData.ChangeSortingOrderRecursively(obj6.transform,-3);
        EFF_NORMALSKILL3 = obj6.transform;
        AddEffectSoft(EFF_NORMALSKILL3,7);
    }
    
    /// <summary>
    /// Wraps one prefab in a PrefabPool with the given preload count and registers it in
    /// EffectUiPool. GetEffect can then spawn it by that Transform.
    /// </summary>
    void AddEffectSoft(Transform tEffect,int iCnt)
    {
        PrefabPool pPool = new PrefabPool(tEffect);
        pPool.preloadAmount = iCnt;
        EffectUiPool.CreatePrefabPool(pPool);
    }
    
    [HideInInspector] public Transform DAMAGELABEL;
    [HideInInspector] public Transform EFF_SOFTSTAR;
    [HideInInspector] public Transform EFF_NORMALSKILL1;
    [HideInInspector] public Transform EFF_NORMALSKILL2;
    [HideInInspector] public Transform EFF_NORMALSKILL3;

    private PathologicalGames.SpawnPool EffectUiPool;
    private PathologicalGames.SpawnPool MiniMapPool;
    private PathologicalGames.SpawnPool MonsterPool;
    Transform MiniMonster;
    Transform MiniHero;
    Transform MiniEnemyMonster;
    Transform MiniEnemyHero;
    
    /// <summary>
    /// True once the player's summoned normal monsters reach the UI's MaxUnit, for example MaxUnit
    /// 10 with 10 in AllNormalMonster.
    /// </summary>
    public bool IsMaxUnit
    {
        get
        {
            return m_sControlUi.MaxUnit <= AllNormalMonster.Count;
        }
    }
    
    /// <summary>
    /// Timed pause state used by UpdateBattle; it is separate from Pause and Resume, which disable
    /// this component and freeze the monsters.
    /// </summary>
    private bool m_bPause = false;
    private float m_fMaxPauseTime = 0.0f;
    private float m_fPauseTime = 0.0f;
    
    /// <summary>
    /// Starts or clears a timed pause of fTime seconds. Calling it again restarts the timer from
    /// zero.
    /// </summary>
    public void SetPause(bool bPause,float fTime = 10.0f)
    {
        m_bPause = bPause;
        m_fMaxPauseTime = fTime;
        m_fPauseTime = 0.0f;
    }

    /// <summary>
    /// Disables this component and pauses every live monster in both unit lists; null entries are
    /// skipped. Towers are not in either list, so they are not paused here.
    /// </summary>
    public void Pause()
    {
        enabled = false;    
        for(int i = 0; i < ListEnemys.Count; i++)
        {
            GameObject Monster = ListEnemys[i];
            if(null != Monster)
            {
                BaseMonsterScript m_sScript = Monster.GetComponent<BaseMonsterScript>();                
                m_sScript.Pause();
            }
        }
        for(int i = 0; i < ListUserMonsters.Count; i++)
        {
            GameObject Monster = ListUserMonsters[i];
            if(null != Monster)
            {
                BaseMonsterScript m_sScript = Monster.GetComponent<BaseMonsterScript>();                
                m_sScript.Pause();
            }
        }
    }
    /// <summary>
    /// Mirror of Pause: enables this component and resumes every live monster in both unit lists.
    /// </summary>
    public void Resume()
    {
        enabled = true; 
        for(int i = 0; i < ListEnemys.Count; i++)
        {
            GameObject Monster = ListEnemys[i];
            if(null != Monster)
            {
                BaseMonsterScript m_sScript = Monster.GetComponent<BaseMonsterScript>();                
                m_sScript.Resume();
            }
        }
        for(int i = 0; i < ListUserMonsters.Count; i++)
        {
            GameObject Monster = ListUserMonsters[i];
            if(null != Monster)
            {
                BaseMonsterScript m_sScript = Monster.GetComponent<BaseMonsterScript>();                
                m_sScript.Resume();
            }
        }
    }
    
    /// <summary>
    /// Deals 999999 blade damage to each live enemy.
    /// </summary>
    public void TestBomb()
    {        
        for(int i = 0; i < ListEnemys.Count; i++)
        {
            GameObject Monster = ListEnemys[i];
            if(null != Monster)
            {
                BaseMonsterScript m_sScript = Monster.GetComponent<BaseMonsterScript>();                
                m_sScript.Damage(AttackEffectType.Blade,999999.0f,ELEMENT.F,true,ElementAttackState.FOUR,false);
            }
        }
    }
    
    /// <summary>
    /// Pushes the current portal HP into the UI as whole numbers; the cast to int truncates, so
    /// 29999.7 shows as 29999.
    /// </summary>
    private void SetHp()
    {
        m_sControlUi.Hp = (int)m_fPortalMonster;
        m_sControlUi.EnemyHp = (int)m_fPortalEnemy;
    }

    /// <summary>
    /// Copies the stage's portal HP into the current and maximum HP fields. If the sample stage is
    /// not cleared yet, it first forces both portals to 30000 HP and turns infinite waves off.
    /// </summary>
    private void SetGameData()
    {        
        
        m_sInfo = m_sManager.m_sStageData;
        if(!Singleton<GameManager>.Instance.IsClearSampleStage)
        {
            m_sInfo.Infinity = false;
            m_sInfo.fPortalHp = 30000.0f;
            m_sInfo.fEnemyHp = 30000.0f;
        }
        InfinityWave = m_sInfo.Infinity;

        m_fMaxPortalMonster = m_sInfo.fPortalHp;
        m_fPortalMonster = m_sInfo.fPortalHp;

        m_fMaxPortalEnemy = m_sInfo.fEnemyHp;
        m_fPortalEnemy = m_sInfo.fEnemyHp;
    }

    /// <summary>
    /// Reactivates the player portal's Control, which PortalOff hides, and restores the player
    /// portal to the stage's full HP in both the numbers and the gauge.
    /// </summary>
    public void RefreshPortal()
    {
        m_oPlayerBattle.transform.FindChild("Control").gameObject.SetActive(true);
        m_fPortalMonster = m_sInfo.fPortalHp;
        SetHp();
        m_sControlUi.HpGage = 1.0f;
        PortalAni(BATTLEIDENTY.ENEMY,false);
    }
    
    /// <summary>
    /// Deals 9999 damage without effects to each live unit on one side. GameEndState passes the
    /// battle result, so a win clears the enemies and a loss clears the player's units.
    /// </summary>
    public void ContinueBomb(bool Enemy = true)
    {
        List<GameObject> ListBomb = new List<GameObject>();
        
        if(Enemy)
        {
            // Assigns the chosen list itself rather than a copy.
            ListBomb = ListEnemys;
        }
        else
        {
            ListBomb = ListUserMonsters;
        }
                
        for(int i = 0; i < ListBomb.Count; i++)
        {
            GameObject Monster = ListBomb[i];
            if(null != Monster)
            {
                BaseMonsterScript m_sScript = Monster.GetComponent<BaseMonsterScript>();                
                m_sScript.NoEffectDamage(9999.0f,true);
            }
        }
    }
    
    /// <summary>
    /// Delegates to the Probability helper created in Init.
    /// </summary>
    public bool IsProb(int iRate)
    {
        return m_pAbility.IsProb(iRate);
    }

    /// <summary>
    /// Resets the wave counter and records the wave count and the current deck. m_iMaxWave is the
    /// number of waves, so the last wave index is m_iMaxWave - 1.
    /// </summary>
    private void SetData()
    {
        m_iWave = 0;
        m_iMaxWave = m_sInfo.TotalWave.Count;
        m_sDeckInfo = Singleton<GameManager>.Instance.CurrentDeck;
    }
    
    /// <summary>
    /// Preloads the unit pools first so later spawns find their prefabs. In PvP the scripted wave
    /// schedule is never built; otherwise the schedule for wave 0 is built.
    /// </summary>
    public void LoadStageScript()
    {
        InitMonster();
                if(Singleton<GameManager>.Instance.IsPvp)
        {
            return;
        }
        SetCurStage();
    }

    /// <summary>
    /// Zero-based index of the running wave; it also selects which stage bonus CreateReward looks
    /// up.
    /// </summary>
    public int m_iWave = 0;
    int m_iMaxWave = 0;

    /// <summary>
    /// One-based wave number for display, for example index 2 shows as wave 3.
    /// </summary>
    int GetViewWave()
    {
        return m_iWave + 1;
    }

    /// <summary>
    /// Scales how fast shake time runs down; at 1 a 3 second shake lasts 3 seconds of scaled time.
    /// </summary>
    float m_fDecreaseFactor = 1.0f;

    bool m_bShake = false;
    float m_fShakeTime = 0.0f;
    float m_fShakeAmount = 5.0f;
    private string m_sShakeDir = "W";
    
    /// <summary>
    /// Resets the move root to the origin and starts a shake. "W" shakes only along x, "H" only
    /// along y, and any other value, such as the default "A", shakes in all three axes.
    /// </summary>
    public void Shake(float fTime = 3.0f, float fAmount = 5.0f, string sDir = "A")
    {
        m_oControlMove.transform.localPosition = Vector3.zero;
        m_fShakeTime = fTime;
        m_fShakeAmount = fAmount;
        m_sShakeDir = sDir;
        m_bShake = true;
    }

    /// <summary>
    /// Shake runs first, so the screen still shakes during a timed pause. A running pause skips
    /// both the PvP update and the wave spawner until it expires.
    /// </summary>
    public void UpdateBattle()
    {        
        UpdateShake();
        
        if(m_bPause)
        {
            UpdatePauseTime();
            return;
        }
        if(Singleton<GameManager>.Instance.IsPvp)
        {
            m_sControlPvp.UpdatePvp();
            return ;
        }
        
        UpdateStage();
    }
    
    /// <summary>
    /// Counts scaled frame time and clears the pause once it exceeds the limit. Example: fTime 10
    /// ends on the first frame where the total passes 10 seconds.
    /// </summary>
    private void UpdatePauseTime()
    {
        m_fPauseTime += Time.deltaTime;
        if(m_fMaxPauseTime < m_fPauseTime)
        {
            m_bPause = false;
            m_fPauseTime = 0.0f;
        }
    }
    
    /// <summary>
    /// Each frame places the move root at a new random offset within m_fShakeAmount and counts the
    /// time down by scaled deltaTime. When time runs out, the root snaps back to the origin and
    /// shaking stops.
    /// </summary>
    private void UpdateShake()
    {
        if(m_bShake)
        {
            Vector3 vDir = Vector3.zero;

            if (m_fShakeTime > 0)
            {
                if (m_sShakeDir.Equals("W"))
                {
                    vDir.x = Random.insideUnitSphere.x * m_fShakeAmount;
                    m_oControlMove.transform.localPosition = vDir;
                }
                else if( m_sShakeDir.Equals("H") )
                {
                    vDir.y = Random.insideUnitSphere.y * m_fShakeAmount;
                    m_oControlMove.transform.localPosition = vDir;
                }
                else
                {
                    m_oControlMove.transform.localPosition = Random.insideUnitSphere * m_fShakeAmount;
                }
                
                m_fShakeTime -= Time.deltaTime * m_fDecreaseFactor;
            }
            else
            {
                m_fShakeTime = 0f;
                m_oControlMove.transform.localPosition = Vector3.zero;
                m_bShake = false;
            }
        }
    }
    
    /// <summary>
    /// Spawns another enemy from existing monster data at a random spot in the enemy container's
    /// row for its position type, sets it up as an enemy and registers it. Its prefab must already
    /// be in DicMonsterRef.
    /// </summary>
    public GameObject CloneEnemy(MonsterData Data)
    {
        GameObject oMonster = null;
        MonsterData pMonsterData = null;
        {
            pMonsterData = Data;
            oMonster = CreateMonster(Data,true);
        }
        oMonster.transform.localPosition = GetMonsterPosRnd(m_oContainEnemyMonster,pMonsterData.POS);
        oMonster.transform.localScale = Vector3.one;

        BaseMonsterScript MonsterScript = oMonster.GetComponent<BaseMonsterScript>();

        MonsterScript.SetManager(this);
        MonsterScript.SetIdenty(BATTLEIDENTY.ENEMY);
        MonsterScript.SetMonsterData(pMonsterData);
        MonsterScript.SetLevel( pMonsterData.Lv);

        AddMonster(oMonster,true,Data);
        
        return oMonster;
    }
    
    float m_fPortalEnemy;
    float m_fMaxPortalEnemy;
    
    float m_fPortalMonster;
    float m_fMaxPortalMonster;
    
    /// <summary>
    /// Pending spawns for the current wave, built by SetCurStage. UpdateStage spawns and removes
    /// each entry once the game clock passes its time.
    /// </summary>
    List<InGameMosnterData> m_arrTotalScriptEnemy = new List<InGameMosnterData>();

    /// <summary>
    /// When true, NextWave restarts from wave 0 after the last wave instead of ending the stage.
    /// </summary>
    private bool InfinityWave = false;
    
    /// <summary>
    /// Spawns every scheduled entry whose time has passed. Non-enemy entries use the regular
    /// monster or hero tables; enemy entries use the enemy table by index. Nothing spawns after a
    /// portal is destroyed. The next wave starts only when no entries remain, the sample stage is
    /// cleared and no enemy is alive.
    /// </summary>
    void UpdateStage()
    {
        if(null == m_sManager)
        {
            return ;
        }
        if(m_sManager.IsDestoryPortal)
        {
            return;
        }
            
        for(int i = 0; i < m_arrTotalScriptEnemy.Count; i++)
        {
            InGameMosnterData sData = m_arrTotalScriptEnemy[i];

            if(m_sManager.GameTime > sData.fTime)
            {                
                GameObject oMonster = null;
                
                MonsterData pMonsterData = null;
                if( !sData.bEnemy )
                {                    
                    if( sData.bHero)
                    {
                        // Player-side data looked up by DNA type and element is spawned here on
                        // the enemy side; the create call always gets bEnemy true.
                        pMonsterData = Singleton<DataManager>.Instance.GetHeroMonster(sData.strDnaType,sData.strElement);
                        oMonster = CreateHeroMonster(sData.strDnaType,sData.strElement,true);
                    }
                    else
                    {
                        pMonsterData = Singleton<DataManager>.Instance.GetMonster(sData.strDnaType,sData.strElement);
                        // Normal monsters carry their wave skill list before creation, because
                        // CreateMonster attaches a skill ring sized by this list's count.
                        pMonsterData.ContainMonsterSkill = sData.ContainSkill;
                        oMonster = CreateMonster(pMonsterData,true);
                    }
                    
                }
                else
                {
                    if( sData.bHero )//몬스터 타입이 히어로
                    {
                        pMonsterData = Singleton<DataManager>.Instance.GetEnemyMonster(sData.iEnemyIdx);
                        oMonster = CreateHeroMonster(sData.strDnaType,sData.strElement,true);
                    }
                    else
                    {
                        pMonsterData = Singleton<DataManager>.Instance.GetEnemyMonster(sData.iEnemyIdx);
                        pMonsterData.ContainMonsterSkill = sData.ContainSkill;
                        oMonster = CreateMonster(pMonsterData,true);
                    }
                    
                }
                // Plays the enemy portal's summon animation, picked by the enemy portal's current
                // HP share.
                PortalAni(BATTLEIDENTY.ENEMY,true);
                Singleton<DataManager>.Instance.AddDicMonster(pMonsterData);
                
                // The wave entry's level, skill timing, boss flag and element overwrite the
                // fetched data before it is handed to the monster script.
                pMonsterData.SetLv( sData.iLv );
                pMonsterData.SkillTime = sData.StartCoolTime;
                pMonsterData.CoolTime = sData.fCoolTime;
                pMonsterData.Boss = sData.bBoss;
                pMonsterData.m_strElement = sData.strElement;
                
                //몬스터 비율
                {                    
                    {
                        // Places the unit at a random row spot on the enemy container's x; see
                        // GetMonsterPosRnd for the ranges.
                        oMonster.transform.localPosition = GetMonsterPosRnd(m_oContainEnemyMonster,pMonsterData.POS);                        
                    }                    
                    oMonster.transform.localScale = Vector3.one;                   
                    
                    pMonsterData.ContainMonsterSkill = sData.ContainSkill;
                    BaseMonsterScript MonsterScript = oMonster.GetComponent<BaseMonsterScript>();
                    pMonsterData.strDnaType = sData.strDnaType;
                    MonsterScript.SetManager(this);
                    MonsterScript.SetIdenty(BATTLEIDENTY.ENEMY);
                    MonsterScript.SetMonsterData(pMonsterData);
                    MonsterScript.SetLevel( sData.iLv );
                    
                    if(sData.bEnemy)
                    {
                        // Only enemy-table entries are rescaled, by the size SetCurStage copied
                        // from their data; other spawns keep scale 1.
                        float fSize = sData.fSize;
                        oMonster.transform.localScale = Vector3.one * fSize;
                    }
                    
                    //최초에몬스터가 나올경우 효과음 출력
                    if(ListEnemys.Count == 0)
                    {
                        Singleton<SoundManager>.Instance.Play(SFXINDEX.SUMMON);
                    }
                    
                    if(sData.bBoss)
                    {
                        MonsterScript.SetBoss(true);
                    }
                }
                
                // Removing the entry guarantees each scheduled spawn happens at most once.
                m_arrTotalScriptEnemy.Remove(sData);
                
                AddMonster(oMonster,true,pMonsterData);
            }
        }
        if(m_arrTotalScriptEnemy.Count != 0 )
        {
            return;
        }
        if(!Singleton<GameManager>.Instance.IsClearSampleStage)
        {
            return ;
        }

        // Example: with 3 waves and m_iWave 1, clearing the field calls NextWave; with m_iWave 3
        // the count check fails and nothing more happens.
        if(ListEnemys.Count == 0 )
        {
            if(m_sInfo.TotalWave.Count > m_iWave )
            {
                NextWave();
            }
        }
    }
    
    /// <summary>
    /// Resets the game clock so the next wave's spawn times count from zero. Example with 5 waves:
    /// at index 3 it shows the last-wave notice, grants wave 3's bonus and moves to index 4. At
    /// index 4 it either loops to wave 0 in infinite mode or deals 9999999 damage to the enemy
    /// portal to end the stage.
    /// </summary>
    public void NextWave()
    {
        m_sManager.GameTime = 0.0f;

        // True when the wave about to start is the last one, for example 5 waves and index 3.
        if(m_sInfo.TotalWave.Count == m_iWave +2 )
        {
            m_sManager.ViewLastWave();
        }

        if(m_sInfo.TotalWave.Count <= m_iWave + 1)
        {
            if(InfinityWave)
            {
                m_iWave = 0;
                SetCurStage();
            }
            else            
                HitPortal(BATTLEIDENTY.User,9999999);
            
            return ;
        }
        
        // The reward belongs to the wave just cleared, so it is created before the index moves on.
        CreateReward();
        m_iWave++;
        SetCurStage();
    }

    /// <summary>
    /// Returns a new list with enemies first, then the player's units; towers are not included.
    /// </summary>
    public List<GameObject> GetAllMonsters()
    {
        List<GameObject> list = new List<GameObject>();
        list.AddRange(ListEnemys);
        list.AddRange(ListUserMonsters);

        return list;
    }
    
    public GameObject GetEnemyPortal()
    {
        return m_oEnemyBattle;
    }
    
    public GameObject GetOurPortal()
    {
        return m_oPlayerBattle;
    }
    
    /// <summary>
    /// Plays the explosion sound and instantiates the named effect 50 units above the portal's
    /// DamagePoint with sorting order 15. It hides the portal's Control after 2.2 seconds and
    /// destroys the effect after 5.
    /// </summary>
    void PortalExplosionEffect(GameObject oPortal,string effectName)
    {
        PlayGameSound(SfxGame.Explosion);
        
        GameObject Control = oPortal.transform.FindChild("Control").gameObject;
        GameObject effect = Instantiate(DicMonsterEffect[effectName]) as GameObject;
        ConstData.ChangeSortingOrderRecursively(effect.transform,15);
        effect.transform.parent = oPortal.transform;
        effect.transform.localScale = Vector3.one;
        Vector3 vSetPos = oPortal.transform.FindChild("DamagePoint").transform.position;
        effect.transform.position = vSetPos + new Vector3(0,50,0);
        
        StartCoroutine(PortalOff(Control,2.2f));
        
        Destroy(effect,5f);
    }
    
    /// <summary>
    /// The key must be one of the sounds Init created, or the lookup throws.
    /// </summary>
    public void PlayGameSound(SfxGame eSfx)
    {
        Singleton<SoundManager>.Instance.PlaySfxAudioSource(DicSfxGamge[eSfx]);
    }
    
    void TimeScale()
    {
        Time.timeScale = 0.2f;
    }
    
    /// <summary>
    /// Waits two seconds, then plays once the AudioSource GetComponent finds first on this object,
    /// but only if background music is on in the options.
    /// </summary>
    IEnumerator VictoryAdventureSound()
    {
        yield return new WaitForSeconds(2f);

        if(Singleton<SoundManager>.Instance.OptionBgm)
        {
            this.gameObject.GetComponent<AudioSource>().loop = false;
            this.gameObject.GetComponent<AudioSource>().Play();
        }
    }
    
    /// <summary>
    /// Hides the portal's Control, which carries its base animation, after the delay so the
    /// explosion can show first.
    /// </summary>
    private IEnumerator PortalOff(GameObject oControl,float time)
    {
        yield return new WaitForSeconds(time);
     
        oControl.gameObject.SetActive(false);
        yield return null;
    }
    
    /// <summary>
    /// Collects the bonuses for the waves already completed, indexes 0 to m_iWave - 1, skipping
    /// waves with none. Example: at index 3 it can return up to three bonuses.
    /// </summary>
    public List<WaveBonus> GetCurrentBonusList()
    {
        List<WaveBonus> retArray = new List<WaveBonus>();
        
        for(int i = 0; i < m_iWave; i++)
        {
            WaveBonus wData = m_sStageReward.GetBonus(i);
            if(null != wData)
            {
                retArray.Add(wData);
            }
        }
        
        return retArray;
    }
    
    /// <summary>
    /// Grants the bonuses from the current wave through m_iMaxWave at the end of a won stage,
    /// advancing m_iWave past the end. Example: index 2 with 5 waves calls CreateReward for indexes
    /// 2, 3, 4 and 5; any index without a bonus is skipped.
    /// </summary>
    void ResultRewardCheck()
    {
        int iStart = m_iWave;
        for(int i = iStart; i <= m_iMaxWave; i++)
        {
            CreateReward(true);
            m_iWave++;
        }
    }
    
    /// <summary>
    /// Spawns the reward pickup for the current wave's bonus, or does nothing if that wave has
    /// none. At stage end the pickup sits on the enemy portal, shifted 50 units left per wave
    /// index. Mid-battle it starts near the last killed enemy. Its Spine skin shows the bonus type,
    /// or the DNA star grade.
    /// </summary>
    public void CreateReward(bool EndResult = false)
    {
        WaveBonus wData = m_sStageReward.GetBonus( m_iWave );        
        if(wData == null)
        {
            return;
        }        
        
        Singleton<SoundManager>.Instance.PlayEffect(SFXINDEX.COMPLETE);
        
        GameObject oReward = Instantiate(REWARD) as GameObject;
        m_bLastReward = true;
        if(EndResult)
        {            
            oReward.transform.parent = m_oEnemyBattle.transform;
            oReward.transform.localPosition = new Vector3(m_iWave * -50.0f,-60,500);
        }
        else
        {            
            // Parenting to the camera first and then to m_oControlMove keeps the world position
            // set from the last kill, because setting transform.parent keeps world position.
            oReward.transform.parent = m_cCamera.transform;
            var a = m_vLastMonsterPos;
            a.y-=9934;
            oReward.transform.position = a;
        }
        
        oReward.transform.localScale = Vector3.one;
        oReward.transform.parent = m_oControlMove.transform;

        // The animation queue always runs "00", then "01normal" or "02skill", then "03Light"; the
        // Start handler below reacts to the "03Light" step.
        SkeletonAnimation sAnimation = oReward.GetComponent<SkeletonAnimation>();
        
        if( wData.eType == WaveBonus.BONUSTYPE.Gold )
        {
            sAnimation.skeleton.SetSkin("ITEM01");
            sAnimation.state.SetAnimation( 0 , "00",false);
            sAnimation.state.AddAnimation( 0 , "01normal",false,0);
        }
        else if( wData.eType == WaveBonus.BONUSTYPE.Monster )
        {
            sAnimation.skeleton.SetSkin("ITEM06");
            sAnimation.state.SetAnimation( 0 , "00",false);
            sAnimation.state.AddAnimation( 0 , "01normal",false,0);
        }
        else
        {            
            DnaInfo pDnaInfo = wData.DnaInfo;            
            
            string sSkinName = "ITEM02";                    
            // STAR_1 to STAR_4 select ITEM02 to ITEM05; any other grade keeps the default ITEM02.
            switch( pDnaInfo.eStar )
            {
            case STAR.STAR_1:
                sSkinName = "ITEM02";
                break;
            case STAR.STAR_2:
                sSkinName = "ITEM03";
                break;
            case STAR.STAR_3:
                sSkinName = "ITEM04";
                break;
            case STAR.STAR_4:
                sSkinName = "ITEM05";
                break;
            }
            
            sAnimation.skeleton.SetSkin(sSkinName);
            sAnimation.state.SetAnimation( 0 , "00",false);
            
            if(null == pDnaInfo.Skill)//스킬 안테이
            {                
                sAnimation.state.AddAnimation( 0 , "01normal",false,0);
            }
            else//스킬 있는데
            {                
                sAnimation.state.AddAnimation( 0 , "02skill",false,0);
            }
        }
        
        sAnimation.state.AddAnimation( 0 , "03Light",false,0);
        
        // When the state's text matches "03Light", the pickup moves under the camera and tweens
        // over 0.3 seconds to the camera's GoldPos child. On completion the pickup is destroyed
        // and the bonus is credited to the UI as DNA, a monster or gold.
        sAnimation.state.Start += delegate(Spine.AnimationState state,int trackIndex) { 
            string sState = state.ToString();
            if("03Light" == sState)
            {
                Vector3 vPos = Vector3.zero;
                oReward.transform.parent = m_cCamera.transform;
                vPos = m_cCamera.transform.FindChild("GoldPos").transform.localPosition;
                GoTween tween = Go.to( sAnimation.transform, 0.3f, new GoTweenConfig()
                    .localPosition(vPos, true));
                tween.setOnCompleteHandler(c=>{
                    Destroy(sAnimation.gameObject);
    
                    m_sControlUi.CompleteReward( wData.eType );
                    //보상 계산
                    if(wData.eType == WaveBonus.BONUSTYPE.DNA)
                    {
                        m_sControlUi.AddDna();
                    }
                    else if(wData.eType == WaveBonus.BONUSTYPE.Monster)
                    {
                        m_sControlUi.AddMonster();
                    }
                    else
                    {
                        m_sControlUi.AddGold(wData.Gold);
                    }});
            }
        };
        // Clears the last-reward flag when the animation ends.
        sAnimation.state.End += delegate(Spine.AnimationState state,int trackIndex) { 
            m_bLastReward = false;
        };
    }
    
    /// <summary>
    /// Picks the portal animation tier from the portal's remaining HP share: at least 60% uses A,
    /// at least 30% uses B, anything lower uses C. Example with max 30000: 20000 (67%) gives A,
    /// 12000 (40%) gives B, 5000 gives C. A summon plays once, then the matching idle loops.
    /// </summary>
    public void PortalAni(BATTLEIDENTY eType,bool bSummon = false)
    {
        float fPotral = 0;
        float fMaxPotral = 0;        
        
        SkeletonAnimation aHp = null;
        if(BATTLEIDENTY.User == eType)
        {
            fPotral = m_fPortalMonster;
            fMaxPotral = m_fMaxPortalMonster;
            aHp = m_aPlayerBattleBase;
        }
        else
        {
            fPotral = m_fPortalEnemy;
            fMaxPotral = m_fMaxPortalEnemy;
            aHp = m_aEnemyBattleBase;
        }

        if(bSummon)
        {
            if(fPotral >= fMaxPotral * 0.6f)
            {
                aHp.state.SetAnimation(0, "summon_A", false);            
                aHp.state.AddAnimation(0, "idle_A", true, 0);            
            }
            else if(fPotral >= fMaxPotral * 0.3f)
            {
                aHp.state.SetAnimation(0, "summon_B", false);            
                aHp.state.AddAnimation(0, "idle_B", true, 0);            
            }
            else
            {
                aHp.state.SetAnimation(0, "summon_C", false);            
                aHp.state.AddAnimation(0, "idle_C", true, 0);            
            }            
        }
        else
        {
            if(fPotral >= fMaxPotral * 0.6f)
            {
                aHp.state.SetAnimation(0, "idle_A", true);            
            }
            else if(fPotral >= fMaxPotral * 0.3f)
            {
                aHp.state.SetAnimation(0, "idle_B", true);            
            }
            else
            {
                aHp.state.SetAnimation(0, "idle_C", true);            
            }
        }
    }
    
    /// <summary>
    /// Shakes the portal's Control and shows a hit effect at its DamagePoint, scaled 1.4 and
    /// removed after 2 seconds. Only Blade, CriBlade, Blunt and CriBlunt have names here; any other
    /// type throws KeyNotFoundException.
    /// </summary>
    public void EffectPortal(GameObject oPortal,AttackEffectType eType)
    {
        GameObject Control = oPortal.transform.FindChild("Control").gameObject;
        Go.to( Control.transform, SHAKETIME, new GoTweenConfig().shake( ConstData.TempShake, GoShakeType.Position,1,true ) );
        Dictionary<AttackEffectType,string> eft_name = new Dictionary<AttackEffectType, string>{ 
            { AttackEffectType.Blade,"Blade" },
            { AttackEffectType.CriBlade,"CriBlade" },
            { AttackEffectType.Blunt,"Blunt" },
            { AttackEffectType.CriBlunt,"CriBlunt" },            
        };
        GameObject effect = Instantiate(DicMonsterEffect[eft_name[eType]]) as GameObject;
        ConstData.ChangeSortingOrderRecursively(effect.transform,15);
        effect.transform.parent = oPortal.transform;
        Vector3 vSetPos = oPortal.transform.FindChild("DamagePoint").transform.localPosition;
        effect.transform.localPosition = vSetPos;
        effect.transform.localScale = Vector3.one * 1.4f;
        Destroy(effect,2f);
    }
    
    /// <summary>
    /// The identity names the attacker's side: User damage lowers the enemy portal and ENEMY damage
    /// lowers the player's. Either way it refreshes the portal animation, shakes that portal,
    /// updates its gauge, shows a damage label and refreshes the HP text. It does nothing once a
    /// portal is already destroyed.
    /// </summary>
    public void HitPortal(BATTLEIDENTY eType,float fDamage)
    {
        if(m_sManager.IsDestoryPortal)
        {
            return ;
        }
        
        if(BATTLEIDENTY.User == eType)
        {
            float fPotral = m_fPortalEnemy;
            m_fPortalEnemy -= fDamage;        
            PortalAni(eType,false);
            // The end only triggers when HP goes below zero; a portal left at exactly 0 keeps the
            // battle running.
            if(0 > m_fPortalEnemy)
            {
                GameEndState(true,m_oEnemyBattle);                
            }   
            
            GameObject Control = m_oEnemyBattle.transform.FindChild("Control").gameObject;
            Go.to( Control.transform, SHAKETIME, new GoTweenConfig().shake( ConstData.TempShake, GoShakeType.Position,1,true ) );
            
            float fData = m_fPortalEnemy / m_fMaxPortalEnemy;        
            m_sControlUi.EnemyHpGage = fData;
        }
        else
        {            
            float fPotral = m_fPortalMonster;
            m_fPortalMonster -= fDamage;
            
            PortalAni(eType,false);
            if(0 > m_fPortalMonster)
            {
                // On the stage the game shows as stage 1, the player's portal is held at 1 HP
                // instead of losing.
                if(Singleton<GameManager>.Instance.ControlGame.ViewStage == 1)
                {
                    m_fPortalMonster = 1;
                }
                else
                {
                    GameEndState(false,m_oPlayerBattle);
                }
            }
            GameObject Control = m_oPlayerBattle.transform.FindChild("Control").gameObject;
            Go.to( Control.transform, SHAKETIME, new GoTweenConfig().shake( ConstData.TempShake, GoShakeType.Position,1,true ) );

            float fData = m_fPortalMonster / m_fMaxPortalMonster;
            m_sControlUi.HpGage = fData;
        }
        
        //포탈 데미지 출력
        PortalDamageView(eType,fDamage);
        SetHp();
    }

    /// <summary>
    /// Ends the battle once. On a win it schedules the victory sound and, outside PvP, grants the
    /// remaining wave bonuses. It idles all units, targets the destroyed portal in the UI and
    /// explodes it, marks the portal destroyed so later hits and ends are ignored, bombs the losing
    /// side, shakes the view for 4 seconds at amplitude 15, and calls EndResult after 4 seconds.
    /// </summary>
    public void GameEndState(bool bWin,GameObject Portal)
    {
        if(m_sManager.IsDestoryPortal)
        {
            return;
        }
        
        if(bWin)
        {
            StartCoroutine (VictoryAdventureSound());
            if(!Singleton<GameManager>.Instance.IsPvp)
            {
                ResultRewardCheck();                                                                                          
            }
        }
        
        AllMonsterSetAnimation(MONSTERSTATE.IDLE);
        m_bWin = bWin;
        
        m_sControlUi.SetForceTarget( Portal );
        
        PortalExplosionEffect(Portal,"PortalExplosion");
        
        m_sManager.IsDestoryPortal = true;
        
        ContinueBomb(m_bWin);
        m_sControlUi.SetSkillAlphaDelayTime(4.0f);
        m_sControlUi.SkillBackInAlpha();
        Invoke("EndResult",4.0f);
        
        Shake(4f,15);
    }
    
    /// <summary>
    /// Sets every live unit on both sides to the given state with zero delay; towers are not
    /// touched.
    /// </summary>
    void AllMonsterSetAnimation(MONSTERSTATE state)
    {
        for(int i = 0; i < ListUserMonsters.Count;i++)
        {
            GameObject oMonster = ListUserMonsters[i];
            if(oMonster == null)
            {
                continue;
            }
            BaseMonsterScript m_sMonsters = oMonster.GetComponent<BaseMonsterScript>();
            m_sMonsters.SetState(state, 0.0f);
        }
        
        for(int i = 0; i < ListEnemys.Count;i++)
        {
            GameObject oMonster = ListEnemys[i];
            
            if(oMonster == null)
            {
                continue;
            }
        
            BaseMonsterScript m_sMonsters = oMonster.GetComponent<BaseMonsterScript>();
            m_sMonsters.SetState(state, 0.0f);
        }
    }

    /// <summary>
    /// Restores normal time scale before handing the stored result to the manager's result screen.
    /// </summary>
    void EndResult()
    {
        Time.timeScale = 1.0f;
        m_sManager.StartResult(m_bWin);
    }
    
    /// <summary>
    /// Spawns a pooled instance of a prefab registered in CreateEffectPool. The caller returns it
    /// with DespawnEffect.
    /// </summary>
    public Transform GetEffect(Transform tEffect)
    {
        Transform tSpwan1 = EffectUiPool.Spawn(tEffect);
        return tSpwan1;
    }

    /// <summary>
    /// ENEMY damage is shown in red over the player portal and User damage in white over the enemy
    /// portal, 10 units above DamagePoint. The label goes back to the pool after 0.5 seconds.
    /// </summary>
    void PortalDamageView(BATTLEIDENTY eType,float fDamage)
    {
        Transform tLabel = GetEffect(DAMAGELABEL);
        Transform tPoint;
        if(BATTLEIDENTY.ENEMY == eType)
        {
            tPoint = m_oPlayerBattle.transform.FindChild("DamagePoint");
            tLabel.GetComponent<LabelDamageScript>().SetText((int)fDamage,Color.red);
        }
        else
        {
            tPoint = m_oEnemyBattle.transform.FindChild("DamagePoint");
            tLabel.GetComponent<LabelDamageScript>().SetText((int)fDamage,Color.white);
        }
        tLabel.position = tPoint.position + new Vector3(0,10,0);
        tLabel.localScale = Vector3.one;
        DespawnEffect(tLabel,0.5f);
    }

    public void DespawnEffect(Transform tLabel,float fTime)
    {
        StartCoroutine(DespawnUi(tLabel,fTime));
    }

    /// <summary>
    /// After the wait, the Transform is checked first, so a label already destroyed is not
    /// despawned.
    /// </summary>
    IEnumerator DespawnUi(Transform tLabel,float fTime)
    {
        yield return new WaitForSeconds(fTime);
        if(tLabel)
        {
            EffectUiPool.Despawn(tLabel);
        }
    }
    
    /// <summary>
    /// Rebuilds the spawn schedule for every wave entry whose Wave equals m_iWave. Each data row is
    /// expanded into iCount entries, each with its own random time between the row's start and end.
    /// Example: count 3 over 2 to 5 seconds gives three spawns at random times in that span.
    /// </summary>
    void SetCurStage()
    {        
        m_arrTotalScriptEnemy.Clear();
        
        for(int i = 0; i < m_sInfo.TotalWave.Count; i++)
        {
            WaveData wData = m_sInfo.TotalWave[i];
            
            if(wData.Wave == m_iWave)
            {
                for(int j = 0; j < wData.AllMonsters.Count; j++)
                {
                    WaveMonsterData pData = wData.AllMonsters[j];
                    
                    float fStart = pData.fStartTime;
                    float fEnd = pData.fEndTime;
                    
                    MonsterData mData = Singleton<DataManager>.Instance.GetMonster(pData.strDnaType,pData.strElementType);
                                          
                    for(int k = 0; k < pData.iCount; k++)
                    {
                        InGameMosnterData iData = new InGameMosnterData();
                        iData.bBoss = pData.bBoss;
                        iData.bHero = false;
                        iData.strDnaType = pData.strDnaType;
                        iData.strElement = pData.strElementType;
                        
                        iData.fTime = Random.Range(fStart,fEnd);
                        iData.iLv = pData.iLv;
                        
                        // Each entry gets its own copy of the skill list, so the entries do not
                        // share one list instance.
                        iData.ContainSkill.Clear();
                        for(int p = 0; p < pData.ContainSkill.Count; p++)
                        {
                            NormalSkillInfo data = pData.ContainSkill[p];
                            iData.ContainSkill.Add(data);
                        }                        
                        
                        m_arrTotalScriptEnemy.Add(iData);
                    }
                }
                for(int j = 0; j < wData.AllHeros.Count; j++)
                {
                    WaveMonsterData pData = wData.AllHeros[j];
                    
                    float fStart = pData.fStartTime;
                    float fEnd = pData.fEndTime;
                    
                    MonsterData mData = Singleton<DataManager>.Instance.GetHeroMonster(pData.strDnaType,pData.strElementType);
                                          
                    for(int k = 0; k < pData.iCount; k++)
                    {
                        InGameMosnterData iData = new InGameMosnterData();
                        iData.bBoss = pData.bBoss;
                        // Hero entries carry their skill start and cool times, which UpdateStage
                        // copies onto the spawned data.
                        iData.bHero = true;
                        iData.strDnaType = pData.strDnaType;
                        iData.strElement = pData.strElementType;
                        
                        iData.fTime = Random.Range(fStart,fEnd);
                        iData.iLv = pData.iLv;
                        iData.StartCoolTime = pData.fStartSkillTime;
                        iData.fCoolTime = pData.fCoolTime;
                        m_arrTotalScriptEnemy.Add(iData);
                    }
                }

                for(int j = 0; j < wData.AllEnemy.Count; j++)
                {
                    WaveMonsterData pData = wData.AllEnemy[j];
                                 
                    float fStart = pData.fStartTime;
                    float fEnd = pData.fEndTime;
                    
                    MonsterData mData = Singleton<DataManager>.Instance.GetEnemyMonster(pData.iEnemyIdx);
                                                                                  
                    for(int k = 0; k < pData.iCount; k++)
                    {
                        InGameMosnterData iData = new InGameMosnterData();
                        iData.iEnemyIdx = pData.iEnemyIdx;
                        iData.bBoss = pData.bBoss;
                        iData.bEnemy = true;
                        // Enemy-table entries take size, DNA type and element from the enemy data
                        // itself; a HERO view type marks the entry as a hero so UpdateStage spawns
                        // it from the hero pool.
                        iData.fSize = mData.Size;
                        if( mData.ViewType == MONSTERTYPE.HERO )
                        {
                            iData.bHero = true;
                            iData.StartCoolTime = pData.fStartSkillTime;
                            iData.fCoolTime = pData.fCoolTime;
                        }
                        iData.strDnaType = mData.strDnaType;
                        iData.strElement = mData.TotalElement;
                        iData.fTime = Random.Range(fStart,fEnd);
                        iData.iLv = pData.iLv;
                        m_arrTotalScriptEnemy.Add(iData);
                    }
                }
            }
        }
    }
    
    /// <summary>
    /// Critical hits always use the critical sound. Otherwise the base DNA selects the sound: DNA.A
    /// plays Range_Arrow, DNA.D plays Attack_Giant, and anything else plays Attack_Animal.
    /// </summary>
    public void PlayAttackSound(bool bCritical,DNA BaseDna)
    {
        if(bCritical)
        {
            PlayGameSound(SfxGame.Attack_Critical);
        }
        else
        {
            if(DNA.A == BaseDna)
                PlayGameSound(SfxGame.Range_Arrow);            
            else if(DNA.D == BaseDna)
                PlayGameSound(SfxGame.Attack_Giant);
            else
                PlayGameSound(SfxGame.Attack_Animal);
        }   
    }

    /// <summary>
    /// Returns a unit to MonsterPool if its Transform still exists.
    /// </summary>
    public void DespawnMonster(Transform tObj)
    {
        if(tObj)
        {                
            MonsterPool.Despawn(tObj);
        }
    }

    /// <summary>
    /// Registers the prefab under its data name and adds a MonsterPool prefab pool preloading iCnt
    /// copies. Callers check DicHeroRef or DicMonsterRef first, so each name gets one pool.
    /// </summary>
    public void AddRefMonster(MonsterData mData,int iCnt,bool bHero)
    {
        if(bHero)
        {
            DicHeroRef[mData.MonsterDataName] = InitCreateMonster(mData);
            PrefabPool pPool = new PrefabPool(DicHeroRef[mData.MonsterDataName] .transform);
            pPool.preloadAmount = iCnt;
            MonsterPool.CreatePrefabPool(pPool);
        }
        else
        {
            DicMonsterRef[mData.MonsterDataName] = InitCreateMonster(mData);
            PrefabPool pPool = new PrefabPool(DicMonsterRef[mData.MonsterDataName] .transform);
            pPool.preloadAmount = iCnt;
            MonsterPool.CreatePrefabPool(pPool);
        }
    }
    
    /// <summary>
    /// Loads only the prefab asset from its Resources path; spawning happens through MonsterPool.
    /// </summary>
    public GameObject InitCreateMonster(MonsterData mData)
    {
        GameObject oMonster = (GameObject)Resources.Load(mData.LoadMonsterAddress);
        return oMonster;
    }
    
    /// <summary>
    /// Loads every effect prefab a hero skill can need into DicMonsterEffect, once per name. Active
    /// effects load from the Active folder, ranged normal attacks from Projectile, and damage child
    /// effects from Hitmarker. A null skill returns without loading anything.
    /// </summary>
    void AddSkill(HeroSkillData sData)
    {
        if(sData == null)
        {
            return ;
        }
        for(int j = 0 ; j < sData.ListSkillEffect.Count;j++)
        {
            EffectData pSkillEffect = sData.ListSkillEffect[j];
            if(!DicMonsterEffect.ContainsKey( pSkillEffect.Name ) )
            {
                string sLoadSkillEffect = "Game/Effect/Active/" + pSkillEffect.Name;
                DicMonsterEffect[pSkillEffect.Name] = (GameObject)Resources.Load(sLoadSkillEffect);
            }
        }
        // An empty ranged attack name means the hero has no projectile to load.
        if(!sData.RangeNormalAttackName.Equals(string.Empty))
        {
            if(!DicMonsterEffect.ContainsKey( sData.RangeNormalAttackName ) )
            {
                string sLoadSkillEffect = "Game/Effect/Projectile/" + sData.RangeNormalAttackName;
                DicMonsterEffect[sData.RangeNormalAttackName] = (GameObject)Resources.Load(sLoadSkillEffect);
            }
        }
        
        if(sData.IsDamageChild)
        {
            for(int i = 0; i < sData.ListDamageChild.Count;i++)
            {
                
                DamageChildInfo pData = sData.ListDamageChild[i];
                string Name = pData.strName;
                if(!DicMonsterEffect.ContainsKey( pData.strName ) )
                {
                    string sLoad = "Game/Effect/Hitmarker/" + pData.strName;                
                    DicMonsterEffect[pData.strName] = (GameObject)Resources.Load(sLoad);
                }
            }
        }
               
        if(sData.IsActiveChild)
        {
            if(!string.IsNullOrEmpty(sData.ActiveChildInfo.strName))
            {
                if(!DicMonsterEffect.ContainsKey( sData.ActiveChildInfo.strName ) )
                {
                    string sLoad = "Game/Effect/Active/" + sData.ActiveChildInfo.strName;                
                    DicMonsterEffect[sData.ActiveChildInfo.strName] = (GameObject)Resources.Load(sLoad);
                }
            }   
            
            if(!string.IsNullOrEmpty(sData.ActiveChildInfo.strAddName))
            {
                if(!DicMonsterEffect.ContainsKey( sData.ActiveChildInfo.strAddName ) )
                {
                    string sLoad = "Game/Effect/Active/" + sData.ActiveChildInfo.strAddName;                
                    DicMonsterEffect[sData.ActiveChildInfo.strAddName] = (GameObject)Resources.Load(sLoad);
                }
            }
        }
    }
    
    /// <summary>
    /// Preloads pools before any spawn: normal monsters with 5 copies, heroes with 2, plus their
    /// skill effects and sounds. It covers the current deck, the selected helper hero, and then
    /// either the PvP opponent's deck or every unit listed in any stage wave. In PvP the stage
    /// waves are skipped.
    /// </summary>
    void InitMonster()
    {
        for(int i = 0; i < m_sDeckInfo.MonsterDeckCnt;i++)
        {
            Deck pDeck = m_sDeckInfo.GetMonsterDeck(i);
            if(null != pDeck)
            {
                MonsterData pData = pDeck.GetMonsterData();
                if(pDeck.IsHero)
                {
                    if(!DicHeroRef.ContainsKey( pData.MonsterDataName ) )
                    {
                        AddRefMonster(pData,2,true);
                        
                        HeroSkillData sData = Singleton<DataManager>.Instance.GetHeroSkill(pData.HeroActiveSkill);
                        // The skill data's element is set from the hero's base element before its
                        // effects load.
                        sData.SkillElement = pData.BaseElement;
                        AddSkill(sData);
                        InitSkillSound(sData.eType);
                        
                    }
                }
                else
                {
                    if(!DicMonsterRef.ContainsKey( pData.MonsterDataName ) )
                    {
                        AddRefMonster(pData,5,false);
                    }
                }
            }
        }

        //추천히어로
        if(Singleton<GameManager>.Instance.SelectHelper != null)
        {
            HelperInfo pInfo = Singleton<GameManager>.Instance.SelectHelper;
            MonsterData pData = Singleton<DataManager>.Instance.GetHeroMonster(pInfo.strDnaType,pInfo.strElement);
            if(!DicHeroRef.ContainsKey( pData.MonsterDataName ) )
            {
                AddRefMonster(pData,2,true);

                HeroSkillData sData = Singleton<DataManager>.Instance.GetHeroSkill(pData.HeroActiveSkill);
                sData.SkillElement = pData.BaseElement;
                AddSkill(sData);
                InitSkillSound(sData.eType);                
            }   
        }
        
        if(Singleton<GameManager>.Instance.IsPvp)
        {
            PvpUserInfo pUser = Singleton<GameManager>.Instance.PvpUser;
            List<PvpDeckInfo> arrDeck = pUser.ListDeck;
            
            for(int i = 0; i < arrDeck.Count; i++)
            {
                PvpDeckInfo pData = arrDeck[i];
                
                if(pData.MonsterType == MONSTERTYPE.MONSTER)
                {
                    MonsterData pMonsterData = Singleton<DataManager>.Instance.GetMonster(pData.strDnaType,pData.m_strElement);
                    if(!DicMonsterRef.ContainsKey( pMonsterData.MonsterDataName ) )
                    {
                        AddRefMonster(pMonsterData,5,false);
                    }
                }
                else
                {
                    MonsterData pMonsterData = Singleton<DataManager>.Instance.GetHeroMonster(pData.strDnaType,pData.m_strElement);
                    if(!DicHeroRef.ContainsKey( pMonsterData.MonsterDataName ) )
                    {
                        AddRefMonster(pMonsterData,2,true);
                        
                        HeroSkillData sData = Singleton<DataManager>.Instance.GetHeroSkill(pMonsterData.HeroActiveSkill);
                        sData.SkillElement = pMonsterData.BaseElement;
                        AddSkill(sData);
                        InitSkillSound(sData.eType);
                    }  
                }
            }
        }
        else//일반스테이지 스크립트는 고정
        {
            for(int i = 0; i < m_sInfo.TotalWave.Count; i++)
            {
                WaveData wData = m_sInfo.TotalWave[i];
                
                for(int j = 0; j < wData.AllMonsters.Count; j++)
                {
                    WaveMonsterData pData = wData.AllMonsters[j];
                    
                    MonsterData mData = Singleton<DataManager>.Instance.GetMonster(pData.strDnaType,pData.strElementType);
                    if(!DicMonsterRef.ContainsKey( mData.MonsterDataName ) )
                    {
                        AddRefMonster(mData,5,false);
                    }
                }
                for(int j = 0; j < wData.AllHeros.Count; j++)
                {
                    WaveMonsterData pData = wData.AllHeros[j];
                    
                    MonsterData pMonsterData = Singleton<DataManager>.Instance.GetHeroMonster(pData.strDnaType,pData.strElementType);
                    if(!DicHeroRef.ContainsKey( pMonsterData.MonsterDataName ) )
                    {
                        AddRefMonster(pMonsterData,2,true);

                        HeroSkillData sData = Singleton<DataManager>.Instance.GetHeroSkill(pMonsterData.HeroActiveSkill);
                        sData.SkillElement = pMonsterData.BaseElement;
                        AddSkill(sData);
                        InitSkillSound(sData.eType);
                    }                    
                }

                for(int j = 0; j < wData.AllEnemy.Count; j++)
                {
                    WaveMonsterData pData = wData.AllEnemy[j];
                                       
                    MonsterData mData = Singleton<DataManager>.Instance.GetEnemyMonster(pData.iEnemyIdx);
                    if( mData.ViewType != MONSTERTYPE.HERO)
                    {
                        if(!DicMonsterRef.ContainsKey( mData.MonsterDataName ) )
                        {
                            AddRefMonster(mData,5,false);
                        }    
                    }     
                    else
                    {
                        if(!DicHeroRef.ContainsKey( mData.MonsterDataName ) )
                        {
                            AddRefMonster(mData,2,true);
                            
                            HeroSkillData sData = Singleton<DataManager>.Instance.GetHeroSkill(mData.HeroActiveSkill);
                            sData.SkillElement = mData.BaseElement;
                            AddSkill(sData);
                            InitSkillSound(sData.eType);
                        }
                    }                    
                }
            }
            
            // Stage battles always preload one copy of this specific hero, with its skill effects
            // and sound, whether or not a wave lists it.
            MonsterData mVisual = Singleton<DataManager>.Instance.GetHeroMonster("BABD","TTTT");//비주얼피스 혹시몰라서 하나 넣어놓자
            if(!DicHeroRef.ContainsKey( mVisual.MonsterDataName ) )
            {
                AddRefMonster(mVisual,1,true);
                            
                HeroSkillData sData = Singleton<DataManager>.Instance.GetHeroSkill(mVisual.HeroActiveSkill);
                sData.SkillElement = mVisual.BaseElement;
                AddSkill(sData);
                InitSkillSound(sData.eType);
            }
        }       
    }
    
    AudioSource m_aSkill;
    
    
    
    /// <summary>
    /// Loads a skill's clip once into DicSkill. Skills without an entry in the table get the
    /// generic skill sound, and several skills share the same clip.
    /// </summary>
    void InitSkillSound(HeroSkill eSkill)
    {
        if( !DicSkill.ContainsKey(eSkill))
        {
            Dictionary<HeroSkill,string> DicSkillAdress = new Dictionary<HeroSkill, string>{ 
            { HeroSkill.ACMULTI,"Sound/Game/Skill/sk_ac" },
            { HeroSkill.SMASH,"Sound/Game/Skill/sk_ba" },           
            { HeroSkill.DAATV,"Sound/Game/Skill/sk_da" },
            { HeroSkill.CBCONSM,"Sound/Game/Skill/sk_cb" },  
            { HeroSkill.CLONE,"Sound/Game/Skill/sk_cc" },       
            { HeroSkill.NAIL,"Sound/Game/Skill/sk_aab"},       
            { HeroSkill.SWEB,"Sound/Game/Skill/sk_abd" },       
            { HeroSkill.ACACOLD,"Sound/Game/Skill/sk_aca" },       
            { HeroSkill.ADCFIREWL,"Sound/Game/Skill/sk_adc" },       
            { HeroSkill.ASPUP,"Sound/Game/Skill/sk_cc" },       
            { HeroSkill.BBAORB,"Sound/Game/Skill/sk_bba" },       
            { HeroSkill.CBREATH,"Sound/Game/Skill/sk_bbb"},       
            { HeroSkill.TIMESTOP,"Sound/Game/Skill/sk_bcd" },       
            { HeroSkill.ESHOCK,"Sound/Game/Skill/sk_bdb" },            
            { HeroSkill.PSTAIL,"Sound/Game/Skill/sk_ba" },       
            { HeroSkill.CBBCONSM,"Sound/Game/Skill/sk_cb" },       
            { HeroSkill.MAGMA,"Sound/Game/Skill/sk_ccc" },       
            { HeroSkill.HEALNOVER,"Sound/Game/Skill/sk_cdd" },            
            { HeroSkill.DADKBHD,"Sound/Game/Skill/sk_ba" },       
            { HeroSkill.YELL,"Sound/Game/Skill/sk_dbc" },       
            { HeroSkill.DBLSNAKE,"Sound/Game/Skill/sk_ba" },       
            { HeroSkill.HSHOT,"Sound/Game/Skill/sk_dda" },       
            { HeroSkill.NOTME,"Sound/Game/Skill/sk_bcd" },       
            { HeroSkill.SONG,"Sound/Game/Skill/sk_dda"},            
            { HeroSkill.THORN,"Sound/Game/Skill/sk_aaca" },       
            { HeroSkill.TAKEHP,"Sound/Game/Skill/sk_aadd" },       
            { HeroSkill.GIANTUP,"Sound/Game/Skill/sk_abbb" },       
            { HeroSkill.HKICK,"Sound/Game/Skill/sk_ba" },       
            { HeroSkill.FZARROW,"Sound/Game/Skill/sk_aca" },       
            { HeroSkill.TEMPT,"Sound/Game/Skill/sk_acbd" },            
            { HeroSkill.STOPNMP,"Sound/Game/Skill/sk_bcd" },       
            { HeroSkill.FIREWHIP,"Sound/Game/Skill/sk_accc" },       
            { HeroSkill.WARP,"Sound/Game/Skill/sk_adda" },       
            { HeroSkill.SBREATH,"Sound/Game/Skill/sk_babd" },       
            { HeroSkill.CRIALL,"Sound/Game/Skill/sk_baca" },            
            { HeroSkill.FBREATH,"Sound/Game/Skill/sk_bbac" },       
            { HeroSkill.UFORB,"Sound/Game/Skill/sk_bbbb" },       
            { HeroSkill.TSHOCK,"Sound/Game/Skill/sk_bcbc" },       
            { HeroSkill.OSOK,"Sound/Game/Skill/sk_ba" },       
            { HeroSkill.SHOVEL,"Sound/Game/Skill/sk_bdaa"},            
            { HeroSkill.FSCARF,"Sound/Game/Skill/sk_bdca" },       
            { HeroSkill.BSHIELD,"Sound/Game/Skill/sk_bdda" },       
            { HeroSkill.ASPDOWN,"Sound/Game/Skill/sk_cadb" },       
            { HeroSkill.TONGUE,"Sound/Game/Skill/sk_cbaa" },       
            { HeroSkill.MBOUT,"Sound/Game/Skill/sk_ccbc" },       
            
            { HeroSkill.FIRESPLASH,"Sound/Game/Skill/sk_cccc" },       
            { HeroSkill.MADROAR,"Sound/Game/Skill/sk_ccdc" },       
            { HeroSkill.HPISMINE,"Sound/Game/Skill/sk_cb" },       
            { HeroSkill.SATTACK,"Sound/Game/Skill/sk_cdbb" },       
            { HeroSkill.SRANDOM,"Sound/Game/Skill/sk_cdcc" },            
            { HeroSkill.XLFIST,"Sound/Game/Skill/sk_ba" },       
            { HeroSkill.RPUNCH,"Sound/Game/Skill/sk_ba"},       
            { HeroSkill.FSPIN,"Sound/Game/Skill/sk_dbba" },       
            { HeroSkill.WDROP,"Sound/Game/Skill/sk_dcaa" },       
            { HeroSkill.NEEDLE,"Sound/Game/Skill/sk_dccc" },            
            { HeroSkill.FISTROCK,"Sound/Game/Skill/sk_dddd" },       
            { HeroSkill.RUSH,"Sound/Game/Skill/sk_run" },       
            { HeroSkill.PTONLY,"Sound/Game/Skill/sk_run" },       
            { HeroSkill.KBRUSH,"Sound/Game/Skill/sk_run"}, };
            
            if(DicSkillAdress.ContainsKey(eSkill))                                  
                DicSkill[eSkill] = (AudioClip)Resources.Load(DicSkillAdress[eSkill], typeof(AudioClip));
            else
                DicSkill[eSkill] = (AudioClip)Resources.Load("Sound/Game/Sfx/skill", typeof(AudioClip));
        }
    }
    
    /// <summary>
    /// The skill's clip must have been loaded by InitSkillSound, otherwise the lookup throws. The
    /// shared source is reused, so this replaces any skill sound already playing.
    /// </summary>
    public void PlaySkillSound(HeroSkill eSkill,bool bLoop = false)
    {
        m_aSkill.clip = DicSkill[eSkill];
        m_aSkill.loop = bLoop;
        Singleton<SoundManager>.Instance.PlaySfxAudioSource(m_aSkill);
    }
    
    /// <summary>
    /// Stops the shared skill source whatever it is playing; the clip swap only decides which clip
    /// the source is left holding.
    /// </summary>
    public void StopSkillSound(HeroSkill eSkill)
    {
        m_aSkill.clip = DicSkill[eSkill];
        m_aSkill.Stop();
    }
    
    Dictionary<HeroSkill,AudioClip> DicSkill = new Dictionary<HeroSkill, AudioClip>();
    Dictionary<SfxGame,AudioSource> DicSfxGamge = new Dictionary<SfxGame, AudioSource>();
    
    /// <summary>
    /// For the player's heroes in the deck, frees their UI slot first. Hero MP slots are then
    /// refreshed, and the hero leaves the unit list through DestoryMonster.
    /// </summary>
    public void DestoryHero(GameObject oHero,bool bUser)
    {        
        if(bUser && m_sControlUi.ContainDeck(oHero))
        {
            m_sControlUi.OffHeroSlot(oHero);
        }
        m_sControlUi.SetHeroSlotMp();

        DestoryMonster(oHero);
    }
    
    /// <summary>
    /// Towers go only to ListTowers and never into the enemy or player lists, so they are excluded
    /// from wave-clear checks, pause and bombing.
    /// </summary>
    public void AddMonster(GameObject oMonster,bool bEnemy,MonsterData mData)
    {
        if(mData.IsTower)
        {
            ListTowers.Add(oMonster);
            return ;
        }
            
        if(bEnemy)
        {
            ListEnemys.Add(oMonster);
        }
        else
        {
            ListUserMonsters.Add(oMonster);
        }
    }

    /// <summary>
    /// Only meaningful in PvP, where the PvP helper decides; in stage battles it is always false.
    /// </summary>
    public bool IsEmptyMonster
    {
        get
        {
            if(Singleton<GameManager>.Instance.IsPvp)
            {
                return m_sControlPvp.IsUserPvpEmptyMonster;
            }
            return false;
        }
    }
    
    /// <summary>
    /// Summons one of the player's normal monsters from a deck slot at a random row spot on the
    /// player's container. It registers the monster, counts it toward the unit cap and updates the
    /// unit display. The PvP helper's DelUserMonster runs before anything else. Clones skip the
    /// portal summon animation and the sound.
    /// </summary>
    public GameObject PressCreateMonster(Deck mDeck,bool clone = false)
    {
        m_sControlPvp.DelUserMonster();
            
        MonsterInfo sInfo = mDeck.GetMonsterInfo();

        MonsterData mData = sInfo.GetMonsterData();

        GameObject oMonster = CreateMonster(mData,false);
        Vector3 vPos = GetMonsterPosRnd(m_oContainPlayMonster,mData.POS);
        oMonster.transform.localPosition = vPos;
        oMonster.transform.localScale = Vector3.one;

        BaseMonsterScript MonsterScript = oMonster.GetComponent<BaseMonsterScript>();

        MonsterScript.SetManager(this);
        MonsterScript.SetIdenty(BATTLEIDENTY.User);
        MonsterScript.SetMonsterData(mData);
        MonsterScript.SetLevel( sInfo.Lv);

        AddMonster(oMonster,false,mData);
        
        AllNormalMonster.Add(oMonster);
        
        if(!clone)
        {            
            PortalAni(BATTLEIDENTY.User,true);
            Singleton<SoundManager>.Instance.PlayEffect(SFXINDEX.COMPLETE);
        }
        
        m_sControlUi.SetUnit(AllNormalMonster.Count);
        
        return oMonster;
    }
    
    /// <summary>
    /// Spawns an enemy hero from existing data at the enemy container. The level is not set here,
    /// so the hero script keeps whatever level SetMonsterData gives it.
    /// </summary>
    public GameObject CloneEnemyHero(MonsterData data)
    {
        MonsterData mData = data;
        
        GameObject oMonster = CreateHeroMonster(mData.strDnaType,mData.m_strElement,true);
                      
        Vector3 vPos = GetMonsterPosRnd(m_oContainEnemyMonster,mData.POS);
        oMonster.transform.localPosition = vPos;
        oMonster.transform.localScale = Vector3.one;

        HeroScript MonsterScript = oMonster.GetComponent<HeroScript>();

        MonsterScript.SetManager(this);
        MonsterScript.SetIdenty(BATTLEIDENTY.ENEMY);
        MonsterScript.SetMonsterData(mData);
        
        AddMonster(oMonster,true,data);
        
        return oMonster;
    }
    
    /// <summary>
    /// Summons a player hero from its data. It is registered as a user unit but not added to
    /// AllNormalMonster, so heroes do not count toward the unit cap. isContinue marks the hero
    /// script before setup; clones skip the summon sound and portal animation.
    /// </summary>
    public GameObject PressCreateHero(MonsterData mData,bool clone = false,bool isContinue = false)
    {
        GameObject oMonster = CreateHeroMonster(mData.strDnaType,mData.m_strElement);
        if(isContinue) oMonster.GetComponent<HeroScript>().IsContinue = true;
        Vector3 vPos = GetMonsterPosRnd(m_oContainPlayMonster,mData.POS);
        oMonster.transform.localPosition = vPos;
        oMonster.transform.localScale = Vector3.one;

        BaseMonsterScript MonsterScript = oMonster.GetComponent<BaseMonsterScript>();

        MonsterScript.SetManager(this);
        MonsterScript.SetIdenty(BATTLEIDENTY.User);
        MonsterScript.SetMonsterData(mData);
        MonsterScript.SetLevel( mData.Lv );

        if(!clone)
        {
            Singleton<SoundManager>.Instance.Play(SFXINDEX.HeroInt);
            PortalAni(BATTLEIDENTY.User,true);
        }
        
        AddMonster(oMonster,false,mData);
        
        return oMonster;
    }
    /// <summary>
    /// Spawns a pooled copy of the monster's registered prefab and adds a MonsterScript if the
    /// pooled copy lacks one. It also pairs the monster with a side-colored minimap marker. The
    /// prefab needs an "Animation" child for the lookup that follows.
    /// </summary>
    public GameObject CreateMonster(MonsterData mData,bool bEnemy)
    {        
        GameObject oMonster = DicMonsterRef[mData.MonsterDataName];
        Transform pFakeGO = MonsterPool.Spawn(oMonster.transform);
        if( null == pFakeGO.GetComponent<MonsterScript>())
        {
            pFakeGO.gameObject.AddComponent<MonsterScript>();            
        }

        SkeletonAnimation aMonster = pFakeGO.FindChild("Animation").GetComponent<SkeletonAnimation>();
        
        // Monsters with contained skills get a pooled ring: one skill uses ring 1, two use ring 2,
        // and three or more use ring 3. The ring is parented to the monster, scaled by
        // HitMakerSize and passed to the monster through SetMonsterSkill.
        if(0 < mData.ContainMonsterSkill.Count)
        {
            Transform pFakeGO2 = null;
            if(mData.ContainMonsterSkill.Count == 1)
            {
                pFakeGO2 = GetEffect(EFF_NORMALSKILL1);
            }
            else if(mData.ContainMonsterSkill.Count == 2)
            {
                pFakeGO2 = GetEffect(EFF_NORMALSKILL2);
            }
            else
            {
                pFakeGO2 = GetEffect(EFF_NORMALSKILL3);
            }

            pFakeGO2.transform.parent = pFakeGO.transform;
            pFakeGO2.transform.localPosition = Vector3.zero;
            pFakeGO2.transform.localScale = Vector3.one * mData.HitMakerSize;

            pFakeGO.SendMessage("SetMonsterSkill",pFakeGO2.gameObject);
        }
        
        if(bEnemy)
        {
            Transform mMiniObj = MiniMapPool.Spawn(MiniEnemyMonster);
            // Each spawn sets its own marker; DestoryMonster or DestoryEnemy later despawns it
            // through DestoryMini.
            DicMini[pFakeGO.gameObject] = mMiniObj.gameObject;
            mMiniObj.localScale = Vector3.one;        
        }
        else
        {
            Transform mMiniObj = MiniMapPool.Spawn(MiniMonster);
            DicMini[pFakeGO.gameObject] = mMiniObj.gameObject;
            mMiniObj.localScale = Vector3.one;        
        }   
        
        if(null == pFakeGO)
        {
            D.log("nullerror");
        }
        return pFakeGO.gameObject;
    }
    
    /// <summary>
    /// Looks up hero data by DNA type and element and spawns its pooled prefab, adding a HeroScript
    /// if missing. The prefab must already be registered by InitMonster.
    /// </summary>
    public GameObject CreateHeroMonster(string strDnaType,string strElement,bool bEnemy = false)
    {
        MonsterData mData = Singleton<DataManager>.Instance.GetHeroMonster(strDnaType,strElement);
        GameObject oMonster = DicHeroRef[mData.MonsterDataName];
        
        Transform pFakeGO = MonsterPool.Spawn(oMonster.transform);
        
        if( null == pFakeGO.GetComponent<HeroScript>())
        {
            pFakeGO.gameObject.AddComponent<HeroScript>();            
        }
        
        if(bEnemy)
        {
            Transform mMiniObj = MiniMapPool.Spawn(MiniEnemyHero);
            DicMini[pFakeGO.gameObject] = mMiniObj.gameObject;
            mMiniObj.localScale = Vector3.one;   
                     
        }
        else
        {
            Transform mMiniObj = MiniMapPool.Spawn(MiniHero);
            DicMini[pFakeGO.gameObject] = mMiniObj.gameObject;
            mMiniObj.localScale = Vector3.one;   
        }
        
        if(null == pFakeGO)
        {
            D.log("nullerror");
        }
        return pFakeGO.gameObject;
    }
    
    /// <summary>
    /// Returns a spawn position on the container's local x, with y drawn at random from a band set
    /// by the row: UP from -7 to 3, MD from -20 to -10, DN from -35 to -27. Any other value gives y
    /// 0. z is y - 100, so lower rows sit at lower z. Example: MD with a draw of -15 gives (x, -15,
    /// -115).
    /// </summary>
    public Vector3 GetMonsterPosRnd(GameObject oBase,MONSTERPOSITION ePos)
    {
        float fBaseX = oBase.transform.localPosition.x;        
        
        float halfY = 0.0f;
        float fValY = 0.0f;
        
        if(MONSTERPOSITION.UP == ePos)
        {
            halfY = 3.0f;
            fValY = -7.0f;
        }
        else if(MONSTERPOSITION.MD == ePos)
        {
            halfY = -10.0f;
            fValY = -20.0f;
        }
        else if(MONSTERPOSITION.DN == ePos)
        {
            halfY = -27.0f;
            fValY = -35.0f;
        }
        float fRnd = UnityEngine.Random.Range(fValY, halfY);
        float fMonsterZ = fRnd;
                
        float fMonsterZ2 = fMonsterZ - 100;
        Vector3 vPos = new Vector3(fBaseX,fMonsterZ,fMonsterZ2);
        return vPos;
    }
    
    /// <summary>
    /// Only acts for the player's units. It removes the unit from the lists, updates the unit count
    /// if it was a summoned normal monster, and despawns its minimap marker.
    /// </summary>
    public void DestoryMonster(GameObject oMonster)
    {
        if(ListUserMonsters.Contains(oMonster))
        {
            ListUserMonsters.Remove(oMonster);
            if(AllNormalMonster.Contains(oMonster))
            {
                AllNormalMonster.Remove(oMonster);
                m_sControlUi.SetUnit(AllNormalMonster.Count);             
            }
            DestoryMini(oMonster);
        }
    }
    
    Vector3 m_vLastMonsterPos = new Vector3();
    
    /// <summary>
    /// Stores the enemy's world position for the next mid-battle reward, counts a kill toward
    /// achievements and removes the enemy from the list. It also despawns its minimap marker and
    /// tells the PvP helper. Enemies not in the list are ignored.
    /// </summary>
    public void DestoryEnemy(GameObject oEnemy)
    {
        if(ListEnemys.Contains(oEnemy))
        {
            m_vLastMonsterPos = oEnemy.transform.position;
            
            CheckAchievement(oEnemy);
            
            ListEnemys.Remove(oEnemy);     
            DestoryMini(oEnemy);
            m_sControlPvp.DelNormalMonster(oEnemy);
        }   
    }
    
    /// <summary>
    /// Adds one to the kill counter for the enemy's base DNA; DNA values without an entry in the
    /// table count nothing.
    /// </summary>
    void CheckAchievement(GameObject oEnemy)
    {
        BaseMonsterScript pScript = oEnemy.GetComponent<BaseMonsterScript>();
        MonsterData pData = pScript.GetMonsterData();
        
        Dictionary<DNA,AchievementType> pAchCheck = new Dictionary<DNA, AchievementType>{ 
            { DNA.A,AchievementType.TotalKillHuman },
            { DNA.B,AchievementType.TotalKillDragon },
            { DNA.C,AchievementType.TotalKillAnimal },
            { DNA.D,AchievementType.TotalKillGiant },           
        };
        
        if(pAchCheck.ContainsKey( pData.BaseDna))
        {
            Singleton<GameManager>.Instance.MgrAchievement.DicAchCnt[ pAchCheck[ pData.BaseDna ] ]++;
        }
    }
    
    private void DestoryMini(GameObject oMonster)
    {
        if(DicMini.ContainsKey(oMonster))
        {            
            GameObject sMini = DicMini[oMonster];
            
            DicMini.Remove(oMonster);
            MiniMapPool.Despawn(sMini.transform);
        }
    }

    /// <summary>
    /// Projects each unit's x distance from its own side's container onto a 240-unit-wide minimap
    /// bar centred at zero, at a fixed height. Player units and towers move right from -125 and
    /// enemies move left from 115. Example: MOVEDISTANCE.x 600 and a player unit 300 ahead gives
    /// 0.5 × 240 = 120, so x = -120 + 120 - 5 = -5.
    /// </summary>
    public void UpdateMiniMap()
    {
        float SMALLLENGTH = 120;
        const float FLOAT_BIG_LENGTH = 240;
        for(int i = 0; i < ListTowers.Count; i++)
        {
            GameObject oMonster = ListTowers[i];
            
            if(null == oMonster)
            {
                continue;
            }
            
            if(DicMini.ContainsKey(oMonster))
            {
                GameObject oMiniMonster = DicMini[oMonster];
                
                if(null != oMiniMonster)
                {
                    Vector3 vMon = oMonster.transform.localPosition;
                    vMon -= m_oContainPlayMonster.transform.localPosition;
                    
                    float fIncel = vMon.x / MOVEDISTANCE.x;
                    float fCalX = FLOAT_BIG_LENGTH * fIncel;
                    oMiniMonster.transform.localPosition = new Vector3(-SMALLLENGTH + fCalX -5,320.95f,0);
                }
            }
        }
        
        for(int i = 0; i < ListUserMonsters.Count; i++)
        {
            GameObject oMonster = ListUserMonsters[i];
            
            if(null == oMonster)
            {
                continue;
            }
            
            if(DicMini.ContainsKey(oMonster))
            {
                GameObject oMiniMonster = DicMini[oMonster];
                if(null != oMiniMonster)
                {
                    Vector3 vMon = oMonster.transform.localPosition;
                    vMon -= m_oContainPlayMonster.transform.localPosition;
                    
                    float fIncel = vMon.x / MOVEDISTANCE.x;
                    float fCalX = FLOAT_BIG_LENGTH * fIncel;
                    oMiniMonster.transform.localPosition = new Vector3(-SMALLLENGTH + fCalX -5,320.95f,0);
                }
            }
        }
        
        for(int i = 0; i < ListEnemys.Count; i++)
        {
            GameObject oMonster = ListEnemys[i];
            
            
            if(null == oMonster)
            {
                continue;
            }
            
            if(DicMini.ContainsKey(oMonster))
            {
                GameObject oMiniMonster = DicMini[oMonster];
                if(null != oMiniMonster)
                {
                    Vector3 vMon = oMonster.transform.localPosition;
                    vMon = m_oContainEnemyMonster.transform.localPosition - vMon;
                    
                    float fIncel = vMon.x / MOVEDISTANCE.x;
                    float fCalX = FLOAT_BIG_LENGTH * fIncel;
                    oMiniMonster.transform.localPosition = new Vector3(SMALLLENGTH - fCalX -5,320.95f,0);
                }
            }
        }        
    }
    /// <summary>
    /// Reports whether the target is behind the unit by more than 30 units along x. A player unit
    /// faces right, so with the player at 100 an enemy at 60 counts as behind because 70 &gt; 60.
    /// An enemy unit faces left, so the test is mirrored.
    /// </summary>
    public bool BackCheck(bool IsUser, Vector3 vPlayer, Vector3 vEnemy){         if(IsUser){             if(vPlayer.x - 30 > vEnemy.x)                 return true;         } else {             if(vPlayer.x + 30 < vEnemy.x)                 return true;         }          return false;    }
    
    /// <summary>
    /// True when the target is within dis along x. Unless bAllCheck is set, targets more than 30
    /// units behind are rejected first. Example: with dis 50, positions 100 and 140 are in range,
    /// but positions 100 and 60 are rejected for a player unit as behind.
    /// </summary>
    public bool CheckDistance(bool IsUser, Vector3 vPlayer, Vector3 vEnemy, float dis, bool bAllCheck = false){                  if(!bAllCheck && BackCheck(IsUser,vPlayer, vEnemy))             return false;         if(Mathf.Abs(vPlayer.x-vEnemy.x) <= dis)             return true;         return false; }
}
