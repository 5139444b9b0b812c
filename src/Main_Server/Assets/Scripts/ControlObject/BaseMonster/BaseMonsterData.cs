/*
 * Holds the runtime combat state of one monster: death, pause and state flags, immunities, timers
 * and the per-instance multipliers that scale the base MonsterData stats. Attack, Critical,
 * Defence, Speed, AttackSpeed and CritalDamage are computed on each read from the assigned
 * RefMonsterData and the current rate properties, so a monster needs RefMonsterData set before any
 * stat is read. InitData resets the flags and calls InitPassiveRate to put every multiplier back
 * to 1. Assigning RefMonsterData also derives IsForcePortalAttack from the DNA type, and InitData
 * clears that flag, so the data should be assigned after InitData.
 */
using UnityEngine;

public class BaseMonsterData
{
    protected bool m_bDead;
    protected bool m_bPause;
    protected bool m_bStateImmune;
    /// <summary>
    /// Starts as MOVE when the object is built; InitData does not reset State or IdentyState.
    /// </summary>
    MONSTERSTATE m_eState = MONSTERSTATE.MOVE;
    BATTLEIDENTY m_eIdenty;
    MonsterData m_sMonsterData;
    /// <summary>
    /// Base critical damage multiplier, scaled by CriticalDamageRate in CritalDamage.
    /// </summary>
    protected float m_fCriticalDamage = 1.5f;

    public bool IsPlaySkill = false;

    /// <summary>
    /// Resets the flags and timers for a fresh or reused monster; it ends with InitPassiveRate and
    /// by clearing IsForcePortalAttack, so a later RefMonsterData assignment is what sets that flag
    /// again.
    /// </summary>
    public void InitData()
    {
        m_bDead = false;
        SpeedRate = 1;
        PassiveTime = 0;
        RevivalCnt = 0;

        m_fCriticalDamage = 1.5f;

        IsDnaCSpeedUp = false;
        KnockBackImmune = false;
        m_bStateImmune = false;
        DamageImmune = false;
        TimeStopStateImmune = false;

        BodyBomb = 0.0f;
        BombRange = 0.0f;

        IsReflect = false;

        MovingSkillMonster = null;

        IsReflectApproch = false;
        ReflectRate =  0.05f;

        ColorTime = 0;
        IsRevival = false;

        IsTurnIdenty = false;
        OnSkillAttack = false;

        AttackPortal = false;
        ReservationDead = false;
        Pause = false;

        OnceSkill = false;
        IsNoDamage = false;
        IsAlpha = false;
        IsObserver = false;

        IsDamagePass = false;
        IsSplash = false;
        AlwaysStun = false;

        //=======================multi
        InitPassiveRate();
        IsForcePortalAttack = false;
    }
    //=====================================================
    public bool IsState(MONSTERSTATE eState)
    {
        if (m_eState == eState) return true;
        return false;
    }
    public MONSTERSTATE State { get { return m_eState; } set { m_eState = value;} }
    //=====================================================
    public BATTLEIDENTY IdentyState { get { return m_eIdenty; } set { m_eIdenty = value; } }
    public bool IsIdentyState(BATTLEIDENTY eIdenty)
    {
        if (m_eIdenty == eIdenty) return true;
        return false;
    }
    //=====================================================
    public MonsterData RefMonsterData 
    { 
        get
        {
            return m_sMonsterData;
        }
        set
        {
            m_sMonsterData = value;
            // The derived flags must be recomputed whenever the base data changes, so the setter
            // triggers SetMonsterData each time.
            SetMonsterData();
        }
    }
    //=====================================================
    void SetMonsterData()
    {
        // Only a DNA type equal to "DACC" turns the flag on; any other type leaves its current
        // value, which InitData sets to false.
        if ("DACC" == m_sMonsterData.strDnaType )
        {
            IsForcePortalAttack = true;
        }
    }
    //=====================================================
    public float Attack
    {
        get
        {
            // For example, a base Attack of 100 with AttackRate 1.2 returns 120; with the default
            // rate of 1 it returns the base value.
            float fTmp = RefMonsterData.Attack * AttackRate;
            return fTmp;
        }
    }
    //=====================================================
    public float Critical
    {
        get
        {
            return RefMonsterData.Critical * CriticalRate;
        }
    }
    //=====================================================
    public float Defence
    {
        get
        {
            float fTmp = RefMonsterData.Defence * DefenceRate;
            return fTmp;
        }
    }
    //=====================================================
    public float Speed
    {
        get
        {
            // Worked example: base Speed 2 with SpeedRate 1 gives 2, doubling for the DNA C
            // speed-up gives 4, and the C assist gives 4.4.
            float fTmp = m_sMonsterData.Speed * SpeedRate;

            if (IsDnaCSpeedUp)
                fTmp *= 2;

            // The assist bonus comes from a global GameManager choice, so it applies equally to
            // every monster while that assist is selected.
            AssistType eAssist = Singleton<GameManager>.Instance.SelectAssist;
            if (AssistType.C == eAssist) fTmp *= 1.1f;

            // Floors the result at 0.1 so slows or low rates can never bring a monster fully to a
            // stop or reverse it.
            if (0.1f > fTmp) fTmp = 0.1f;
            return fTmp;
        }
    }
    //=====================================================
    public float AttackSpeed
    {
        get 
        {
            // The result equals base times (2 minus AttackSpeedRate): with a base of 1.0 and a
            // rate of 1.2, fTmp is 0.2 and 0.8 is returned, so a larger rate lowers the returned
            // value and a rate of 1 leaves it unchanged.
            float fTmp = m_sMonsterData.AttackSpeed * (AttackSpeedRate - 1);
            return m_sMonsterData.AttackSpeed - fTmp;
        }
    }
    //=====================================================
    public bool CanUpdate 
    { 
        // False while dead, paused, or playing a skill attack, so per-frame logic gated on this
        // stops in each of those cases.
        get
        {              
            if (m_bDead) return false;
            if (m_bPause) return false;
            if (OnSkillAttack) 
                return false;

            return true;
        }

    }
    //=====================================================
    public bool Dead
    {
        get { return m_bDead; }
        set { m_bDead = value; }
    }
    //=====================================================
    public bool IsDamageBlock
    {
        // Damage is blocked both for a dead monster and for one flagged IsNoDamage.
        get
        {
             if (Dead) return true;
             if (IsNoDamage) return true;
             return false;
        }
    }
    //=====================================================
    public float ColorTime {get;set;}
    //=====================================================
    public bool IsAlpha { get; set; }
    //=====================================================
    public bool IsDamagePass { get; set; }
    //=====================================================
    public int Lv { get; set; }
    //=====================================================
    public float PreHp { get; set; }
    //=====================================================

    public bool Pause
    {
        get { return m_bPause; }
        set { m_bPause = value; }
    }
    //=====================================================
    //체력
    public float Hp { get; set; }
    //=====================================================
    //생성 시간
    public float GageTime { get; set; }
    //=====================================================
    //공격 범위
    public float m_fRange { get; set; }
    //=====================================================
    public bool IsDnaCSpeedUp { get; set; }
    //=====================================================
    //체류 시간
    public float PassiveTime {get;set;}
    //=====================================================
    //대기 시간
    public float WaitTime { get; set; }
    //=====================================================
    //혼란 시간
    public float ConfusionTime { get; set; }
    //=====================================================
    //스턴 시간
    public float StunTime { get; set; }
    //=====================================================
    //플레이어의 스킬에 대한 내성, 무적
    public bool IsNoDamage { get; set; }
    //=====================================================
    //죽음 예약
    public bool ReservationDead { get; set; }
    //=====================================================
    //스킬공격 중, 스킬 공격 연출 중일 때 중지
    public bool OnSkillAttack { get; set; }
    //=====================================================
    //한번만 스킬사용 하는 체크
    public bool OnceSkill { get; set; }
    //=====================================================
    //포탈 공격하는 놈.
    public bool AttackPortal { get; set; }
    //=====================================================
    //unit Identity change
    public bool IsTurnIdenty { get; set; }
    //=====================================================
    //부활 가능자
    public bool IsRevival { get; set; }

    public bool IsObserver { get; set; }
    //=====================================================
    //부활 횟수
    public int RevivalCnt { get; set; }
    //=====================================================
    //영구스턴
    public bool AlwaysStun { get; set; }
    //=====================================================
    public GameObject MovingSkillMonster { get; set; }
    //=====================================================
    public void SetMoving(GameObject oMonster)
    {
        if (null == MovingSkillMonster) return;
        if (oMonster == MovingSkillMonster) MovingSkillMonster = null;
    }
    //=====================================================
    //============================multi
    public void InitPassiveRate()
    {
        AttackRate = 1;
	    CriticalRate = 1;
	    CriticalDamageRate = 1;
	    DefenceRate = 1;
	    AttackSpeedRate = 1;
	    SpeedRate = 1;
        MonsterSkillRate = 1;
        MonsterSkillDamageRate = 1;
    }
    //============================================================
    public float AttackRate {get;set;}
    //============================================================
    public float CriticalRate {get;set;}
    //============================================================
    public float CriticalDamageRate {get;set;}
    //============================================================
    public float CritalDamage {
        get 
        {
            // With the default 1.5 base and a CriticalDamageRate of 1.2, this returns 1.8.
            return m_fCriticalDamage * CriticalDamageRate; 
        }       
    }
     //============================================================
    public float DefenceRate {get;set;}
    //============================================================
    public float AttackSpeedRate {get;set;}
     //============================================================
    public float SpeedRate {get;set;}
    //============================================================
    public bool KnockBackImmune {get;set;}
    //============================================================
    public bool StateImmune { 
        get 
        {
            // IsNoDamage overrides the stored flag, so such a monster reads as state-immune even
            // when m_bStateImmune is false; the setter only changes the stored flag.
            if (IsNoDamage) return true;
            return m_bStateImmune; 
        }
        set { m_bStateImmune = value; }
    }
    //============================================================
    public bool ArrowImmune {get;set;}
    //============================================================
    public bool DamageImmune {get;set;}
    //============================================================
    public bool TimeStopStateImmune {get;set;}
    //============================================================
    public float MonsterSkillRate {get;set;}
    //============================================================
    public float MonsterSkillDamageRate {get;set;}
    //============================================================
    public float BodyBomb {get;set;}
    public float BombRange {get;set;}
    //============================================================
    public bool IsReflect {get;set;}
    public bool IsReflectApproch { get; set; }
    public float ReflectRate {get;set;}
    public bool IsForcePortalAttack {get;set;}
    public bool IsSplash {get;set;}
}
