/*
 * Defines the data objects for hero skills. HeroSkillData bundles an ultimate skill's timing,
 * channeling, camera shake, child effects, active effect entries and visual effects.
 * HeroSkillActive describes one effect an ultimate applies, and PassiveActiveData describes one
 * passive effect with its target filters. EffectData describes one spawned visual. GetSkillActive
 * returns shallow clones, so callers can change a clone's numeric fields without touching the
 * stored entry, while GetChildInfo returns the stored object itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//
// 영웅 궁극기를 우한 구조체.
public class HeroSkillData
{
    public string Name = string.Empty;
    public HeroSkill eType = HeroSkill.ACACOLD;   
    public int Mp = 0;
    public bool IsShot = false;
    public bool IsStartActive = false;
    public bool IsStartUntouchble = false;
    public bool IsOnly = false;
    public bool IsOnce = false;
    public bool IsLabelEffect = false;

    public float SkillDelayTime = 0.0f;
    /// <summary>
    /// When true, RangeNormalAttackName appends SkillElement to the stored base name.
    /// </summary>
    public bool OnElementSplit = false;
    public ELEMENT SkillElement;

    //! 효과 발생 지연 시간.
    public float EffectEmitTime = 0.0f;
    // 채널링 시간
    public float ChannelingTime = 0.0f;
    public string Channeling = string.Empty;
    public string ChannelingAction = string.Empty;

    public CameraShakeInfo CameraInfo = new CameraShakeInfo();
    public bool IsCamera = false;

    public bool IsActiveChild = false;
    /// <summary>
    /// Starts null, unlike CameraInfo and the lists, so readers must check it before use.
    /// </summary>
    public ActiveChildInfo ActiveChildInfo = null;

    public bool IsDamageChild = false;
    public List<DamageChildInfo> ListDamageChild = new List<DamageChildInfo>();

    public string strLabelEffect = string.Empty;

    string m_strRangeNormalAttackName = string.Empty;

    /// <summary>
    /// Exposed through ActiveSkills by reference, so callers can add or remove entries directly.
    /// </summary>
    List<HeroSkillActive> ListSkillActives = new List<HeroSkillActive>();
    public List<HeroSkillActive> ActiveSkills { get { return ListSkillActives; } }

    public List<EffectData> ListSkillEffect = new List<EffectData>();

    public HeroSkillActive GetSkillActive(HeroSkillEffectType eType)
    {
        for (int iIndex = 0; iIndex < ListSkillActives.Count; iIndex++)
        {
            HeroSkillActive dActive = ListSkillActives[iIndex];

            if (dActive.eEffectType == eType)
            {
                // MemberwiseClone is shallow: the clone's value fields are independent, but its
                // ArrayLists and m_sActiveSkillData are shared with the stored entry.
                return dActive.Clone();
            }
        }
        // Null when no entry has that effect type.
        return null;
    }

    public string RangeNormalAttackName 
    { 
        get 
        {
            if (true == OnElementSplit)
            {
                // For example, a base name "Arrow" with SkillElement F gives "Arrow_F".
                return m_strRangeNormalAttackName + "_" + SkillElement.ToString();
            }
            return m_strRangeNormalAttackName; 
        } 
        set { m_strRangeNormalAttackName = value; } 
    }

    public DamageChildInfo GetChildInfo(string strName)
    {
        for (int i = 0; i < ListDamageChild.Count; i++)
        {
            DamageChildInfo dInfo = ListDamageChild[i];
            // Exact, case-sensitive match; returns the first stored object with that name, or
            // null.
            if (dInfo.strName == strName)
            {
                return dInfo;
            }
        }
        return null;
    }
}

public class CameraShakeInfo
{
    public float Time = 0.0f;
    public float DelayTime = 0.0f;
    public string strDir = string.Empty;

    public float Strength = 0.0f;
    
    public CameraShakeInfo() { }
}

//! 타격 이팩트 보조 이펙트
public class ActiveChildInfo : System.ICloneable
{
    public string strName = string.Empty;
    public string strAddName = string.Empty;
    public int Order = 15;
    public float EndTime = 0.0f;
    public bool IsRotate = false;

    public bool IsAddBone = false;

    /// <summary>
    /// The explicit interface member lets ICloneable callers reach the typed Clone below.
    /// </summary>
    object System.ICloneable.Clone()
    {
        return this.Clone();
    }
    public ActiveChildInfo Clone()
    {
        // All fields are value types or strings, so this shallow copy is fully independent of the
        // original.
        return (ActiveChildInfo)this.MemberwiseClone();
    }
}

public class DamageChildInfo
{
    public string strName = string.Empty;
    public int Order = 15;
    public EffectPosition Pos = EffectPosition.Middle;
    public float EndTime = 0.0f;
    public float DelayTime = 0.0f;
    public bool IsRotate = false;
    public bool IsDir = false;
    public bool IsNoremove = false;
    public bool IsSpineFadeOut = false;
}

public class HeroSkillActive : System.ICloneable
{
    public HeroSkillEffectType eEffectType;

    public HeroSkill eType = HeroSkill.ACACOLD;
    public TargetType eTarget = TargetType.enemy;
    public SkillAttackType eAttackType;
    public float Value = 1.0f;
    public float Range = 0.0f;
    public bool IsAllRange = false;
    public bool IsAddTarget = false;
    public float DotProgressTime = 0.0f;
    public float EndProgressTime = 0.0f;
    public float DotTime = 1.0f;
    public float EndTime = 0.0f;
    public int Count = 0;
    public float Delay = 0.0f;

    /// <summary>
    /// Untyped ArrayLists, so element types are not checked at compile time; clones share these
    /// same lists.
    /// </summary>
    public System.Collections.ArrayList AllExceptionType = new System.Collections.ArrayList();
    public System.Collections.ArrayList ContainTargetElement = new System.Collections.ArrayList();
    public bool IsSameElement = false;
    public bool IsContainElement = false;
    public bool IsNonSkillCheck = false;
    
    public bool IsNoEffectAbility = false;
    public bool IsChildEffect = false;

    object System.ICloneable.Clone()
    {
        return this.Clone();
    }
    public HeroSkillActive Clone()
    {
        return (HeroSkillActive)this.MemberwiseClone();
    }

    /// <summary>
    /// Starts null; a clone keeps the same reference rather than copying the skill.
    /// </summary>
    public HeroSkillData m_sActiveSkillData = null;
}

/// <summary>////////////////////////////////////////////////////////////////////
/// /// 패시브 스킬 매니져
/// //////////////////////////////////////////////////////////////////////////
/// </summary>
public class HeroPassiveSkillData
{
    /// <summary>
    /// Groups a set of passive effects under one DNA string.
    /// </summary>
    public string strDna = string.Empty;
    public List<PassiveActiveData> AllPassive = new List<PassiveActiveData>();
}

public class PassiveActiveData
{
    public DamageSkillEffect SkillEffect;
    public int iTargetCnt = 0;
    /// <summary>
    /// Same untyped ArrayList pattern as HeroSkillActive for the DNA and element filters below.
    /// </summary>
    public bool IsDot = false; //! 도트로 변경 된다면 이 항목은 true
    public float fRange = 0.0f;
   
    public float DotTime; //! 도트 시간
    public float fValue = 150.0f;
    public TargetType eTarget = TargetType.ally;

    public bool IsSameElement = false; //! 대상이 같은 엘리멘트 인지
    public bool IsSameDna = false; //! 대상이 같은 종족인지.
    public System.Collections.ArrayList ContainDna = new System.Collections.ArrayList();
    public System.Collections.ArrayList ContainTargetDna = new System.Collections.ArrayList();
    public System.Collections.ArrayList ContainTargetElement = new System.Collections.ArrayList();

    //! 이펙트에 적용 되는 정보 들
    public bool IsEffect = false;
    public bool IsHp = false;
    public bool IsReflectApproach = false;
    public bool IsEndHp = false;
    public float Hp = 0.0f;

    public bool IsContainMonster = false;
    public System.Collections.ArrayList ContainMonster = new System.Collections.ArrayList();
    public bool IsContainElement = false;
    public System.Collections.ArrayList ContainElement = new System.Collections.ArrayList();

    public bool IsContainAssist = false;
}

/// <summary>//////////////////////////////////////////////////////////////////
/// ////// 이펙트 데이터. IActiveData.Effect로 발동됨
/// ////////////////////////////////////////////////////////////////////
/// </summary>
public class EffectData
{
    public string Name = string.Empty;
    public string Move = string.Empty;
    public string AddBone = string.Empty;
    public bool IsProjectTile = false;
    public string HeroPos = string.Empty;
    public string EffectType = string.Empty;
    public string NotRotate = string.Empty;
    /// <summary>
    /// Defaults to "active" unless the loaded data sets another type.
    /// </summary>
    public string SkillType = "active";
    public int Order = 20;
    public bool IsChild = false;
    public bool IsSpineFadeOut = false;

    public SkillTarget eType;
    public bool OnLifeTime = false;
    public bool OnDelayTime = false;
    public bool IsNoCamera = false;

    /// <summary>
    /// The random offset ranges all default to zero, which gives no offset until data sets them.
    /// </summary>
    public float RandomMinX = 0.0f;
    public float RandomMaxX = 0.0f;
    public float RandomMinY = 0.0f;
    public float RandomMaxY = 0.0f;
    public string RandomOffset = string.Empty;
    public float LifeTime = 0.0f;
    public float DelayTime = 0.0f;

    public float MoveStack = 0.0f;
    public float MoveTime = 0.0f;

    public float OffsetX = 0.0f;
    public float OffsetY = 0.0f;
}
