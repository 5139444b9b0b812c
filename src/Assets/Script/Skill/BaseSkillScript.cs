/*
 * Keeps the timed status effects on one monster (stat buffs and debuffs, immunities, reflect,
 * damage over time, stealth, pause and others) and the visual effect objects attached to it.
 * SetManager takes the managers and data from the owning monster, fills DicSkillEffect with one
 * handler per effect type, then calls OnInit. Each frame UpdateSkillProcess calls InitPassiveRate,
 * runs the handler of every active effect, gives subclasses their hook, then ages the attached
 * visuals. AddSkillEffect adds effects and spawns their icons, and EndSkill clears the flags an
 * effect set once it leaves the list. The file also handles stun, confusion and a lift-and-drop
 * airborne sequence run through iTween callbacks.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Spine.Unity;

/// <summary>
/// Bookkeeping for one effect object attached to a monster. strEffectName is the lookup key for
/// ContainChildEffect and GetChildEffect. fEndTime is counted down by UpdateDestoryChildEffect
/// unless IsNoRemove is set. IsPassive and IsSpine decide how DestoryPassiveChildEffect and
/// OnPassiveChildEffect treat the object.
/// </summary>
public class ChildEffectInfo
{
    public GameObject oEffect = null;
    public float fEndTime = 0.0f;
    public string strEffectName = string.Empty;

    public bool IsNoRemove = false;
    public bool IsPassive = false;
    public bool IsSpine = false;
}

public class BaseSkillScript : MonoBehaviour
{
    protected GameManagerScript m_sGameManager = null;
    protected ControlBattleScript m_sBattleManager = null;
    protected GameControlUi m_sControlUi = null;
    protected ControlSkillScript m_sControlSkill = null;


    public BaseMonsterScript m_sControlMonster = null;
    public MonsterData m_sMonsterData = null;
    public BaseMonsterData m_sBaseData = null;

    
    /// <summary>
    /// Filled by SetSkillEffect. A type with no entry here has no per-frame action; PassDamage and
    /// SplashSkill, for example, are only cleared in EndSkill.
    /// </summary>
    public Dictionary<DamageSkillEffect, CallSkillEffect> DicSkillEffect = new Dictionary<DamageSkillEffect, CallSkillEffect>();

    public delegate void CallSkillEffect(SkillEffectData sData);


    // 해당 몬스터에 붙어있는 스킬 데이터 리스트
    public List<SkillEffectData> ListSkillEffect = new List<SkillEffectData>();
    /// <summary>
    /// Effects spawned by DamageChildEffect or passed to AddChildEffect. ActiveChildEffect objects
    /// are not kept here.
    /// </summary>
    protected List<ChildEffectInfo> ListChildEffect = new List<ChildEffectInfo>(); 


    // ------------------------------------------------------------ //
    public virtual void SetManager(BaseMonsterScript sManager)
    {
        // The chain runs owner monster, game manager, battle manager, skill controller, so each of
        // these must be set up before SetManager runs.
        m_sGameManager = sManager.GetGameManager();
        m_sBattleManager = m_sGameManager.m_sControlBattle;
        m_sControlUi = m_sGameManager.m_sControlUi;

        m_sControlSkill = m_sBattleManager.ControlSkill;
        m_sControlMonster = sManager;
        m_sMonsterData = sManager.m_sMonsterData;
        m_sBaseData = sManager.m_sBaseData;

        // SetSkillEffect uses Dictionary.Add, which throws on a duplicate key. SetManager should
        // therefore run only once per instance.
        SetSkillEffect();

        // 초기화 함수 
        OnInit();
    }

    public virtual void OnInit()
    {
    }

    /// <summary>
    /// Replaces only the battle manager and leaves m_sControlSkill as it was. AddSkillEffect and
    /// DamageChildEffect do nothing while m_sBattleManager is null.
    /// </summary>
    public virtual void SetBattleManager(ControlBattleScript sBattle)
    {
        m_sBattleManager = sBattle;
    }

    // 몬스터에 스킬이 붙어 있을 때마다 업데이트 
    // ------------------------------------------------------------ //
    public void UpdateSkillProcess()
    {
        // The handlers in UpdateSkillEffect that use *= multiply whatever rates InitPassiveRate
        // leaves, so this call must come before them in the same frame.
        m_sBaseData.InitPassiveRate();
        UpdateSkillEffect();
        OnUpdateSkillProcess();

        UpdateDestoryChildEffect();
    }

    public void UpdateDestoryChildEffect()
    {
        // Entries are removed during the loop, and i-- makes the next pass read the element that
        // moved into the freed slot.
        for(int i = 0; i < ListChildEffect.Count; i++)
        {
            ChildEffectInfo sInfo = ListChildEffect[i];

            if(sInfo.IsNoRemove)
            {
                continue;
            }

            // Counts down in real frame time. For example, fEndTime 2.0 at 60 fps reaches below
            // zero after about 121 frames.
            sInfo.fEndTime -= Time.deltaTime;

            if(0 > sInfo.fEndTime)
            {
                m_sControlSkill.DestroyEffect(sInfo.oEffect, 0.1f);
                ListChildEffect.Remove(sInfo);
                i--;
            }

        }
    }

    // n 스킬 관련 처리를 계속해서 한다
    public virtual void OnUpdateSkillProcess()
    {
    }

    /// <summary>
    /// Runs just before an effect is removed from ListSkillEffect, either because it expired or
    /// because its sender was destroyed. It clears the flags that the matching handler or other
    /// code set.
    /// </summary>
    void EndSkill(SkillEffectData sData)
    {
        if(sData.eType == DamageSkillEffect.Flip)
        {
            // The identity is turned back only if IsTurnIdenty is still set, so
            // SkillSongStateChange runs at most once for each set of the flag.
            if(m_sBaseData.IsTurnIdenty)
            {
                m_sBaseData.IsTurnIdenty = false;
                SkillSongStateChange();
            }

        }

        if(sData.eType == DamageSkillEffect.Alpha)
        {
            m_sBaseData.ColorTime = 0.0f;
            m_sBaseData.DamageImmune = false;
            m_sBaseData.IsAlpha = false;
        }

        if (sData.eType == DamageSkillEffect.StunSkill)
        {
            m_sBaseData.AlwaysStun = false;
        }

        if(sData.eType == DamageSkillEffect.Reflect)
        {
            m_sBaseData.IsReflect = false;
        }

        if(sData.eType == DamageSkillEffect.PassDamage)
        {
            m_sBaseData.IsDamagePass = false;
        }

        if(sData.eType == DamageSkillEffect.AvoidDamage)
        {
            m_sBaseData.IsNoDamage = false;
        }
        
        if(sData.eType == DamageSkillEffect.PassDamage)
        {
            m_sBaseData.IsNoDamage = false;
        }
        
        if(sData.eType == DamageSkillEffect.SplashSkill)
        {
            m_sBaseData.IsSplash = false;
        }
        
        // These two values are reset whenever any effect ends, whatever its type, so an active Def
        // effect falls back to 1.0 until its handler runs again in the next update.
        m_sBaseData.ReflectRate = 0.05f;
        m_sBaseData.DefenceRate = 1.0f;        
        
        // Undoes SetTime by unpausing and restoring the animation speed.
        if(sData.eType == DamageSkillEffect.Time)
        {
            m_sBaseData.Pause = false;        
            m_sControlMonster.ObjAnimation.timeScale = 1.0f;
        }
    }

    /// <summary>
    /// Asks the skill controller for the enemies of this monster's current identity and returns
    /// true as soon as one has IsObserver set. Null entries are skipped.
    /// </summary>
    public bool HaveEnemyObserver()
    {
        var sList = m_sControlSkill.SetTarget(gameObject, m_sBaseData.IdentyState, TargetType.enemy);

        for (int i = 0; i < sList.Count; i++)
        {
            GameObject oBaseTarget = sList[i];

            if (null == oBaseTarget)
            {
                continue;
            }

            // 실제 몬스터 제어 
            BaseMonsterScript sTarget = oBaseTarget.GetComponent<BaseMonsterScript>();
            if (sTarget.m_sBaseData.IsObserver)
            {
                return true;
            }
        }

        return false;
    }

    // 스킬 이펙트 처리함수 
    // ------------------------------------------------------------ //
    public void UpdateSkillEffect()
    {
        // Removal inside the loop uses the same i-- step as UpdateDestoryChildEffect.
        for(int i = 0 ; i < ListSkillEffect.Count; i++)
        {
            SkillEffectData sData = ListSkillEffect[i];

            // 스킬이 진행중일 때 계속해서 시간 증가 
            sData.fProgressTime += Time.deltaTime;
            sData.DotProgressTime += Time.deltaTime;

            // Effects marked IsNoRemove never expire and ignore the sender check. Only their
            // handler runs.
            if (sData.IsNoRemove)
            {
                if (sData.IsDot)
                {
                    // Dot effects fire once DotProgressTime passes DotTime, and the timer then
                    // restarts at zero. With DotTime 1.0, a tick fires on the first frame where
                    // the total goes above 1.0. All other effects call their handler every frame.
                    if (sData.DotTime < sData.DotProgressTime)
                    {
                        sData.DotProgressTime = 0.0f;
                        PlaySkillEffect(sData);
                    }
                }
                else
                {
                    PlaySkillEffect(sData);
                }
            }
            else
            {
                // 만든 몬스터가 없을 경우, 
                if (null == sData.oSender)
                {
                    EndSkill(sData);
                    ListSkillEffect.Remove(sData);
                    i--;
                    continue;
                }


                // 지속 시간이 지났을 경우 스킬을 종료 
                if (sData.EndTime < sData.fProgressTime)
                {
                    EndSkill(sData);
                    ListSkillEffect.Remove(sData);
                    i--;
                    continue;
                }

                // An enemy observer cuts stealth short. With EndTime 10 and 3 s already run,
                // EndTime becomes 0.5, so the next frame ends the effect and EndSkill clears
                // IsAlpha. Under 0.5 s in, the effect lasts until 0.5 s.
                if (sData.eType == DamageSkillEffect.Alpha)
                {
                    if(HaveEnemyObserver())
                    {
                        sData.EndTime = 0.5f;
                    }
                }

                if (sData.IsDot)
                {
                    if (sData.DotTime < sData.DotProgressTime)
                    {
                        sData.DotProgressTime = 0.0f;
                        PlaySkillEffect(sData);
                    }
                }
                else
                {
                    PlaySkillEffect(sData);
                }
            }
        }
    }


    /// <summary>
    /// Reports whether any Revival effect still has a live sender whose RevivalCnt is above zero.
    /// The charges belong to the caster, not to this monster.
    /// </summary>
    public bool ContainRevival()
    {
        bool bFind = false;

        for (int i = 0; i < ListSkillEffect.Count; i++)
        {
            SkillEffectData sData = ListSkillEffect[i];

            if(sData.eType != DamageSkillEffect.Revival)
            {
                continue;
            }
            
            if (null == sData.oSender)
            {
                continue;
            }

            BaseMonsterScript sOwner = sData.oSender.GetComponent<BaseMonsterScript>();
            
            if(0 >= sOwner.m_sBaseData.RevivalCnt)
            {
                continue;
            }

            bFind = true;
        }

        return bFind;
    }

    /// <summary>
    /// Pairs with ContainRevival. Each Revival entry with a live sender takes one charge from that
    /// sender's RevivalCnt.
    /// </summary>
    public void UseRevival()
    {
        for (int i = 0; i < ListSkillEffect.Count; i++)
        {
            SkillEffectData sData = ListSkillEffect[i];

            if(sData.eType != DamageSkillEffect.Revival)
            {
                continue;
            }
            
            if (null == sData.oSender)
            {
                continue;
            }

            BaseMonsterScript sOwner = sData.oSender.GetComponent<BaseMonsterScript>();
            sOwner.m_sBaseData.RevivalCnt -= 1;
        }
    }

    /// <summary>
    /// Returns true when the effect was added. It returns false when the same sender already has
    /// this type here, in which case only that entry's timer restarts and the new data, including
    /// its fValue, is dropped. It also returns false when there is no battle manager.
    /// </summary>
    public bool AddSkillEffect(SkillEffectData sData )
    {
        // 같은 몬스터가 이미 건 효과는 지속시간만 초기화
        for(int i = 0; i < ListSkillEffect.Count; i ++ )
        {
            SkillEffectData sContainData = ListSkillEffect[i];
            
            if(sContainData.eType == sData.eType )
            {
                
                if(sContainData.oSender == sData.oSender)
                {
                    // 스킬 지속시간을 초기화 
                    sContainData.fProgressTime = 0.0f;
                    return false;
                }
            }
        }

        if (null == m_sBattleManager)
        {
            return false;
        }

        // 몬스터의 조건이 맞을 경우 리스트에 추가 
        ListSkillEffect.Add(sData);

        // IsNoEffect effects are tracked and run as usual but spawn no visuals.
        if (sData.IsNoEffect)
        {
            return true;
        }


        // 몬스터 능력치 표시 이펙트
        DamageSkillEffect[] DS = { DamageSkillEffect.AtkSpd, DamageSkillEffect.Cri, DamageSkillEffect.CriDamage,
                                DamageSkillEffect.Def, DamageSkillEffect.Atk, DamageSkillEffect.Spd, DamageSkillEffect.MonsterSkillRate };

        // IsTurnNormal marks the stat types that get the generic Hit_buff or Hit_debuff effect.
        bool IsTurnNormal = false;
        for (int i = 0; i < DS.Length; i++)
        {
            if (sData.eType == DS[i])
            {
                IsTurnNormal = true;
            }
        }
        
        // This false comes after the Add above, so the effect stays in the list even though the
        // caller is told it was not added.
        if(sData.eType == DamageSkillEffect.MonsterSkillRate)
        {
            if(m_sMonsterData.ViewType == MONSTERTYPE.NORMAL)
            {
                if(m_sMonsterData.ContainMonsterSkill.Count == 0)
                {
                    return false;
                }
            }
        }

        
        // One info object is reused for each spawn below. DamageChildEffect copies what it needs
        // into a new ChildEffectInfo, so changing Pos or strName later does not affect effects
        // already made.
        DamageChildInfo sInfo = new DamageChildInfo();
        sInfo.EndTime = 2.0f;
        sInfo.Order = 30;
        sInfo.Pos = EffectPosition.Middle;
        
        if(IsTurnNormal)
        {
            // fValue is a multiplier, so 1.0 or above counts as a buff. For example, 1.2 shows
            // Hit_buff and 0.8 shows Hit_debuff.
            if(1.0f <= sData.fValue)
            {
                sInfo.strName = "Hit_buff";
            }
            else
            {
                sInfo.strName = "Hit_debuff";
            }

            DamageChildEffect(this.gameObject, sInfo);
        }

        // Skips only the stat icons below. The hit effect above has already been spawned.
        if (sData.IsNoEffectAbility == true)
        {
            return true;
        }

        if(sData.eType == DamageSkillEffect.Def)
        {            
            sInfo.Pos = EffectPosition.Top;    
            if(1.0f <= sData.fValue)
            {
                sInfo.strName = "DefenseUp";
            }   
            else
            {
                sInfo.strName = "DefenseDown";
            }
            DamageChildEffect(this.gameObject, sInfo);
        }

        if(sData.eType == DamageSkillEffect.Atk || 
            sData.eType == DamageSkillEffect.AtkSpd || 
            sData.eType == DamageSkillEffect.Cri || 
            sData.eType == DamageSkillEffect.CriDamage ||
            sData.eType == DamageSkillEffect.MonsterSkillRate)
        {
            
            sInfo.Pos = EffectPosition.Top;
            if(1.0f <= sData.fValue)
            {
                sInfo.strName = "AttackUp";
            }
            else
            {
                sInfo.strName = "AttackDown";
            }
            DamageChildEffect(this.gameObject, sInfo);
        }      
              
        // Only a speed-up gets an icon here. A slow-down shows just the Hit_debuff effect.
        if(sData.eType == DamageSkillEffect.Spd)
        {
            sInfo.Pos = EffectPosition.Middle;
            if(1.0f <= sData.fValue)
            {
                sInfo.strName = "Hit_speedup";

                // Friendly monsters get the effect turned 180° about Y.
                if(m_sControlMonster.IsFriend())
                {
                    sInfo.IsRotate = true;
                }

                DamageChildEffect(this.gameObject, sInfo);
            }
        }       

        return true;
    }

    public void EffectLabel(string strEffecLabel)
    {
        m_sControlMonster.CommonStateLabel(strEffecLabel);
    }
    
    // 스킬 이펙트 처리 함수 
    // ------------------------------------------------------------ //
    public void PlaySkillEffect(SkillEffectData sData)
    {
        // Types with no registered handler are ignored.
        if(DicSkillEffect.ContainsKey(sData.eType))
        {
            DicSkillEffect[sData.eType].Invoke(sData);
        }
    }

    // 스킬 이펙트 데이터 -> 스킬 처리함수 딕셔너리 
    // ------------------------------------------------------------ //
    protected void SetSkillEffect()
    {
        DicSkillEffect.Add(DamageSkillEffect.Atk , SetAtk);
        DicSkillEffect.Add(DamageSkillEffect.AtkSpd , SetAtkSpd);
        DicSkillEffect.Add(DamageSkillEffect.Spd , SetSpd);
        DicSkillEffect.Add(DamageSkillEffect.Cri , SetSkillCri);
        DicSkillEffect.Add(DamageSkillEffect.CriDamage , SetSkillCriDamage);
        DicSkillEffect.Add(DamageSkillEffect.Def , SetSkillDef);
        DicSkillEffect.Add(DamageSkillEffect.Dot , SetDot);
        DicSkillEffect.Add(DamageSkillEffect.Bomb, SetSkillBomb);
        DicSkillEffect.Add(DamageSkillEffect.AvoidKnockBack , SetSkillAvoidKnockBack);
        DicSkillEffect.Add(DamageSkillEffect.AvoidArrow, SetSkillAvoidArrow);
        DicSkillEffect.Add(DamageSkillEffect.AvoidState , SetSkillAvoidState);
        DicSkillEffect.Add(DamageSkillEffect.AvoidTimeStop , SetSkillAvoidTimeStop);        
        DicSkillEffect.Add(DamageSkillEffect.Mana , SetSkillMana);        
        DicSkillEffect.Add(DamageSkillEffect.Reflect , SetReflect);
        DicSkillEffect.Add(DamageSkillEffect.ReflectRate , SetReflectRate);        
        DicSkillEffect.Add(DamageSkillEffect.Heal , SetHeal);
        DicSkillEffect.Add(DamageSkillEffect.AvoidDamage, SetNoDamage);
        DicSkillEffect.Add(DamageSkillEffect.Flip, SetFlip);
        DicSkillEffect.Add(DamageSkillEffect.Observer, SetObserver);
        DicSkillEffect.Add(DamageSkillEffect.Alpha, SetAlpha);
        DicSkillEffect.Add(DamageSkillEffect.Time, SetTime);
        DicSkillEffect.Add(DamageSkillEffect.Revival, SetRevival);
        DicSkillEffect.Add(DamageSkillEffect.StunSkill, SetStunSkill);
        DicSkillEffect.Add(DamageSkillEffect.MinusHp, SetMinusHp);
        DicSkillEffect.Add(DamageSkillEffect.MonsterSkillRate, SetSkillMonsterSkillRate);
        DicSkillEffect.Add(DamageSkillEffect.MonsterSkillDamage, SetSkillMonsterSkillDamage);
    }



    // 몬스터들에 붙어잇는 스킬 처리 함수들
    void SetHeal(SkillEffectData sData)
    {
        // Runs each time the handler is called, so a non-dot Heal heals every frame and a dot Heal
        // heals once per tick.
        m_sControlMonster.AddHp(sData.fValue);
    }

    void SetReflect(SkillEffectData sData)
    {
        // IsOnce makes the flags apply on the first call only. ReflectRate starts at 0.05, the
        // same value EndSkill puts back.
        if(sData.IsOnce)
        {
            m_sBaseData.IsReflect = true;
            m_sBaseData.IsReflectApproch = sData.IsReplectApproach;
            m_sBaseData.ReflectRate = 0.05f;
            sData.IsOnce = false;
        }
    }

    void SetReflectRate(SkillEffectData sData)
    {
        m_sBaseData.IsReflect = true;
        m_sBaseData.ReflectRate = sData.fValue;
    }
    
    void SetAtk(SkillEffectData sData)
    {       
        // These multipliers run every frame on top of what InitPassiveRate leaves. Two Atk effects
        // of 1.2 and 0.5 give a factor of 0.6.
        m_sBaseData.AttackRate *= sData.fValue;
    }

    void SetAtkSpd(SkillEffectData sData)
    {
        m_sBaseData.AttackSpeedRate *= sData.fValue;
    }

    void SetSkillCri(SkillEffectData sData)
    {
        m_sBaseData.CriticalRate *= sData.fValue;
    }

    void SetSkillCriDamage(SkillEffectData sData)
    {
        m_sBaseData.CriticalDamageRate *= sData.fValue;
    }

    void SetSpd(SkillEffectData sData)
    {
        m_sBaseData.SpeedRate *= sData.fValue;
    }

    void SetSkillDef(SkillEffectData sData)
    {
        // DefenceRate is assigned, not multiplied, so with several Def effects the one last in
        // ListSkillEffect decides the value. EndSkill puts back 1.0.
        m_sBaseData.DefenceRate = sData.fValue;
    }

    void SetSkillAvoidKnockBack(SkillEffectData sData)
    {
        m_sBaseData.KnockBackImmune = true;
    }

    void SetSkillAvoidState(SkillEffectData sData)
    {
        m_sBaseData.StateImmune = true;
    }

    void SetSkillAvoidArrow(SkillEffectData sData)
    {
        m_sBaseData.ArrowImmune = true;
    }

    void SetSkillAvoidTimeStop(SkillEffectData sData)
    {
        m_sBaseData.TimeStopStateImmune = true;
    }

    void SetSkillMonsterSkillRate(SkillEffectData sData)
    {
        m_sBaseData.MonsterSkillRate *= sData.fValue;
    }
    void SetSkillMonsterSkillDamage(SkillEffectData sData)
    {
        m_sBaseData.MonsterSkillDamageRate *= sData.fValue;
    }

    void SetSkillMana(SkillEffectData sData)
    {
        // Passes fValue to UpdateMpGage on every handler call, so a non-dot Mana effect does this
        // every frame.
        m_sControlUi.UpdateMpGage(sData.fValue);
    }

    void SetSkillBomb(SkillEffectData sData)
    {        
        // fValue is a percentage here. For example, 30 becomes BodyBomb 0.3, with BombRange set to
        // 300.
        m_sBaseData.BodyBomb = sData.fValue * 0.01f;
        m_sBaseData.BombRange = 300.0f;
    }


    void SetNoDamage(SkillEffectData sData)
    {
        m_sBaseData.IsNoDamage = true;
    }

    void SetDot(SkillEffectData sData)
    {
        // Damage per tick is the caster's Attack times DotValue. For example, 100 × 0.1 deals 10
        // each time DotTime passes.
        float fDamage = sData.Attack * sData.DotValue;
        m_sControlMonster.NoEffectDamage(fDamage, true);
    }

    /// <summary>
    /// Has no per-frame action. The Flip effect is undone in EndSkill.
    /// </summary>
    void SetFlip(SkillEffectData sData)
    {        
    }
    
    void SetObserver(SkillEffectData sData)
    {        
        m_sBaseData.IsObserver = true;
    }

    /// <summary>
    /// Freezes the monster once, by setting Pause and an animation timeScale of 0. EndSkill
    /// reverses both when the Time effect ends.
    /// </summary>
    void SetTime(SkillEffectData sData)
    {
        if(sData.IsOnce)
        {
            m_sBaseData.Pause = true;            
            m_sControlMonster.ObjAnimation.timeScale = 0.0f;
            sData.IsOnce = false;
        }
    }    

    /// <summary>
    /// Has no per-frame action. Revival is used through ContainRevival and UseRevival.
    /// </summary>
    void SetRevival(SkillEffectData sData)
    {        
    }

    void SetAlpha(SkillEffectData sData)
    {        
        m_sBaseData.IsAlpha = true;
    }

    void SetStunSkill(SkillEffectData sData)
    {
        if(sData.IsOnce)
        {   
        }
    }

    void SetMinusHp(SkillEffectData sData)
    {
        // The threshold uses sData.Hp, while the amount taken uses fValue. For example, with
        // m_sMonsterData.Hp 1000, sData.Hp 0.3 and fValue 0.05, each call removes 50 while
        // m_sBaseData.Hp is above 300.
        if (m_sMonsterData.Hp * sData.Hp < m_sBaseData.Hp)
        {
            m_sControlMonster.MinusHp(m_sMonsterData.Hp * sData.fValue);
        }
    }

    /// <summary>
    /// Swaps the side the monster fights for and flips its skeleton. The User side faces with FlipX
    /// true and the ENEMY side with FlipX false.
    /// </summary>
    public void SkillSongStateChange()
    {
        if (m_sBaseData.IsIdentyState(BATTLEIDENTY.ENEMY))
        {
            m_sBaseData.IdentyState = BATTLEIDENTY.User;            
            m_sControlMonster.ObjAnimation.skeleton.FlipX = true;
        }
        else
        {
            m_sBaseData.IdentyState = BATTLEIDENTY.ENEMY;            
            m_sControlMonster.ObjAnimation.skeleton.FlipX = false;
        }
    }
    
    /// <summary>
    /// Turns the four immunity flags on or off together. It does not touch the separate flags set
    /// by the effect handlers' own lists.
    /// </summary>
    public void SetUntouchble(bool bSet)
    {
        m_sBaseData.StateImmune = bSet;
        m_sBaseData.KnockBackImmune = bSet;
        m_sBaseData.TimeStopStateImmune = bSet;     
        m_sBaseData.IsNoDamage = bSet;
    }

    /// <summary>
    /// Hands every attached effect to DestroyEffect with a 0.1 s delay, then empties the list.
    /// </summary>
    public void DestoryChildEffect()
    {
        for (int i = 0; i < ListChildEffect.Count; i++)
        {
            ChildEffectInfo sInfo = ListChildEffect[i];

            // 폐기 이펙트 처리
            m_sControlSkill.DestroyEffect(sInfo.oEffect, 0.1f);
        }


        ListChildEffect.Clear();
    }

    /// <summary>
    /// Spine passives play fade_out, and other passives are handed to DestroyEffect. Entries stay
    /// in ListChildEffect either way.
    /// </summary>
    public void DestoryPassiveChildEffect()
    {
        for (int i = 0; i < ListChildEffect.Count; i++)
        {
            ChildEffectInfo sInfo = ListChildEffect[i];

            if(sInfo.IsPassive)
            {
                if(sInfo.IsSpine)
                {
                    sInfo.oEffect.GetComponent<SkeletonAnimation>().state.SetAnimation(0, "fade_out", false);
                }
                else
                {
                    m_sControlSkill.DestroyEffect(sInfo.oEffect, 0.1f);
                }
            }
        }
    }

    /// <summary>
    /// Spine passives play fade_in and then loop forever, queued on track 0.
    /// </summary>
    public void OnPassiveChildEffect()
    {
        for(int i = 0; i < ListChildEffect.Count; i++)
        {
            ChildEffectInfo sInfo = ListChildEffect[i];

            if (sInfo.IsPassive)
            {
                if(sInfo.IsSpine)
                {
                    sInfo.oEffect.GetComponent<SkeletonAnimation>().state.SetAnimation(0, "fade_in", false);
                    sInfo.oEffect.GetComponent<SkeletonAnimation>().state.AddAnimation(0, "loop", true, 0.0f);
                }
                else
                {
                    m_sControlSkill.DestroyEffect(sInfo.oEffect, 0.1f);
                }
            }
        }
    }

    /// <summary>
    /// Name matching returns the first hit. DamageChildEffect relies on this so that each effect
    /// name has at most one object.
    /// </summary>
    public bool ContainChildEffect(string strName)
    {
        for (int i = 0; i < ListChildEffect.Count; i++)
        {
            ChildEffectInfo sInfo = ListChildEffect[i];
            
            if (sInfo.strEffectName == strName)
            {   
                return true;
            }
        }

        return false;
    }

    public ChildEffectInfo GetChildEffect(string strName)
    {
        for (int i = 0; i < ListChildEffect.Count; i++)
        {
            ChildEffectInfo sInfo = ListChildEffect[i];
            
            if (sInfo.strEffectName == strName)
            {
                return sInfo;
            }
        }

        return null;
    }

    public void AddChildEffect(ChildEffectInfo cInfo)
    {
        ListChildEffect.Add(cInfo);
    }

    /// <summary>
    /// Spawns a named effect on Parent and tracks it in this monster's ListChildEffect, even when
    /// Parent is another monster.
    /// </summary>
    public void DamageChildEffect(GameObject Parent, DamageChildInfo dInfo)
    {
        // 몬스터 매니져 필수 
        if (null == m_sBattleManager)
        {
            return;
        }
                

        //이팩트가 있을경우
        if (ContainChildEffect(dInfo.strName))
        {
            ChildEffectInfo cInfo = GetChildEffect(dInfo.strName);
            cInfo.fEndTime = dInfo.EndTime;
            return;
        }

        // 몬스터 매니져 찾기         
        BaseMonsterScript sTarget = Parent.GetComponent<BaseMonsterScript>();

        // 이펙트 생성
        GameObject Clone = Instantiate(m_sBattleManager.DicMonsterEffect[dInfo.strName]) as GameObject;
        
        // The prefab is looked up by name. The dictionary indexer throws if the name is missing.
        ConstData.ChangeSortingOrderRecursively(Clone.transform, dInfo.Order);
        Clone.name = dInfo.strName;

        ChildEffectInfo info = new ChildEffectInfo();
        info.strEffectName = dInfo.strName;
        info.oEffect = Clone;
        info.fEndTime = dInfo.EndTime;
        info.IsNoRemove = dInfo.IsNoremove;

        AddChildEffect(info);

        // Parenting to the animation transform makes the effect follow the skeleton.
        Clone.transform.parent = sTarget.ObjAnimation.transform;
        if (dInfo.IsRotate)
        {
            Clone.transform.Rotate(new Vector3(0.0f, 180.0f, 0.0f));
        }

        // The search starts from the clone's parent, the animation transform, not from the clone.
        // Every mb_pivot_rot found there gets a new random Z spin between 0 and 359 degrees.
        var listChild = ConstData.GetChildsTransform(Clone.transform.parent, "mb_pivot_rot");

        if (null != listChild)
        {
            for (int i = 0; i < listChild.Count; i++)
            {
                var iRand = UnityEngine.Random.Range(0, 360);
                listChild[i].transform.Rotate(0.0f, 0.0f, (float)iRand);
            }
        }

        Vector3 vPos = Parent.transform.position;
        // Top uses the debuff anchor, Middle the damage point, and Bottom or any other value the
        // parent's own position.
        switch (dInfo.Pos)
        {
            case EffectPosition.Top:
                vPos = sTarget.GetDebuff().position;
                break;
            case EffectPosition.Middle:
                vPos = sTarget.GetDamagePoint().position;
                break;
            case EffectPosition.Bottom:
                vPos = Parent.transform.position;
                break;
        }

        Clone.transform.position = vPos;
        // Scales the effect by the target's HitMakerSize, on top of the prefab's scale.
        Clone.transform.localScale *= sTarget.GetMonsterData().HitMakerSize;


    }

    /// <summary>
    /// Makes a one-shot effect that is not tracked in ListChildEffect. Its lifetime is set only by
    /// the DestroyEffect call at the end.
    /// </summary>
    public void ActiveChildEffect(Vector3 vPos, ActiveChildInfo aInfo)
    {
        GameObject Clone = Instantiate(m_sBattleManager.DicMonsterEffect[aInfo.strName]) as GameObject;
        
        ConstData.ChangeSortingOrderRecursively(Clone.transform, aInfo.Order);
        
        // With IsAddBone the effect hangs under a child named active, or under this transform if
        // there is none. Without it, the clone keeps no parent.
        if(aInfo.IsAddBone)
        {
            Transform trActive = ConstData.GetChildTransform(this.transform, "active");
            if( null != trActive )
            {
                Clone.transform.parent = trActive;
            }
            else
            {
                Clone.transform.parent = this.transform;
            }
        }            

        // The local position and scale are reset first, and then the world position is set to
        // vPos, so vPos decides where the effect appears.
        Clone.transform.localPosition = Vector3.zero;
        Clone.transform.localScale = Vector3.one;        
        Clone.transform.position = vPos;

        if (aInfo.IsRotate)
        {
            Clone.transform.Rotate(new Vector3(0.0f, 180.0f, 0.0f));
        }

        m_sControlSkill.DestroyEffect(Clone, aInfo.EndTime);
    }


    /// <summary>
    /// Shows the Spawn effect at the damage point for fTime seconds.
    /// </summary>
    public void SpawnEffect(float fTime)
    {
        DamageChildInfo sInfo = new DamageChildInfo();
        sInfo.strName = "Spawn";
        sInfo.EndTime = fTime;
        sInfo.Pos = EffectPosition.Middle;
        DamageChildEffect(this.gameObject, sInfo);
    }
    
    // 기절 시간 시작
    public void SetStunTime(float fTime)
    {
        // Stun is refused for a dead monster, for one busy with a skill or skill attack, and for
        // towers.
        if (null == m_sBaseData)
        {
            return;
        }

        if (null == gameObject)
        {
            return;
        }

        if (m_sBaseData.Dead)
        {
            return;
        }

        if (m_sBaseData.IsState(MONSTERSTATE.SKILL) || m_sBaseData.OnSkillAttack)
        {
            return;
        }

        if (m_sMonsterData.IsTower)
        {
            return;
        }

        DamageChildInfo sInfo = new DamageChildInfo();
        sInfo.strName = "Stun";
        sInfo.EndTime = fTime;
        sInfo.Pos = EffectPosition.Top;
        // If a Stun effect is already showing, this only restarts its timer, while StunTime is set
        // to fTime again.
        DamageChildEffect(this.gameObject, sInfo);

        m_sBaseData.StunTime = fTime;

        // 대기 시간 초기화
        m_sBaseData.WaitTime = 0.0f;
    }    

    // 혼란 시간 시작
    public void SetConfusionTime(float fTime)
    {
        if (null == m_sBaseData)
        {
            return;
        }

        if (null == gameObject)
        {
            return;
        }

        if (m_sBaseData.Dead)
        {
            return;
        }

        if (m_sBaseData.IsState(MONSTERSTATE.SKILL) || m_sBaseData.OnSkillAttack)
        {
            return;
        }

        if (m_sMonsterData.IsTower)
        {
            return;
        }

        // 방향 반대로 
        if(!m_sControlMonster.IsFriend())
        {
            m_sControlMonster.ObjAnimation.skeleton.FlipX = true;
        }
        else
        {
            m_sControlMonster.ObjAnimation.skeleton.FlipX = false;
        }

        DamageChildInfo sInfo = new DamageChildInfo();
        sInfo.strName = "Confusion";
        sInfo.EndTime = fTime;
        sInfo.Pos = EffectPosition.Top;
        DamageChildEffect(this.gameObject, sInfo);

        m_sBaseData.ConfusionTime = fTime;

        // 대기 시간 초기화
        m_sBaseData.WaitTime = 0.0f;
        
    }
    
    /// <summary>
    /// Hook for subclasses. The base version does nothing.
    /// </summary>
    public virtual void PlayNormalSkill(float fDamage, GameObject oTarget)
    {
    }

    /// <summary>
    /// Clears the marker of the skill that is currently moving this monster.
    /// </summary>
    public void CompleteMoving()
    {
        m_sBaseData.MovingSkillMonster = null;
    }

    public void PlayDamageSkill(GameObject oMonster)
    {        
        // While a StunSkill effect is active, each monster passed in is stunned for 2 s. EndSkill
        // clears AlwaysStun.
        if(m_sBaseData.AlwaysStun)
        {
            BaseMonsterScript sMonster = oMonster.GetComponent<BaseMonsterScript>();            
            sMonster.SetState(MONSTERSTATE.STUN , 2.0f);
        }

    }



    /// <summary>
    /// Shared by Airborne and AirBorneDown so that both halves of the jump split the same total
    /// time.
    /// </summary>
    public float AirbornTime { get; set; }
    public void Airborne(float Time)
    {
        
        // Puts the monster in MOVE and pauses it for the flight. AirBorneComplete resumes it.
        m_sControlMonster.SetState(MONSTERSTATE.MOVE, 0.0f);
        m_sControlMonster.Pause();
        AirbornTime = Time;
        var ObjectTrans = transform.FindChild("Animation");
        Vector3 Pos = ObjectTrans.localPosition;
        // Raises the Animation child 200 units in local space. The root object does not move, so
        // the monster's place in the battle stays the same.
        Pos.y += 200.0f;

        Hashtable hash = new Hashtable();
        hash.Add("position", Pos);
        hash.Add("islocal", true);
        // The rise takes 75% of the time and the fall 25%. For example, Time 2 gives 1.5 s up and
        // 0.5 s down.
        hash.Add("time", AirbornTime * 0.75f);
        hash.Add("easetype", iTween.EaseType.easeOutCubic);
        // iTween calls AirBorneDown by name on this gameObject when the rise ends.
        hash.Add("oncomplete", "AirBorneDown");
        hash.Add("oncompletetarget", gameObject);

        iTween.MoveTo(ObjectTrans.gameObject, hash);


    }

    public void AirBorneDown()
    {
        // Reads the current local position, so the drop is 200 units from wherever the rise ended.
        var ObjectTrans = transform.FindChild("Animation");
        Vector3 Pos = ObjectTrans.localPosition;
        Pos.y -= 200.0f;
        Hashtable hash = new Hashtable();
        hash.Add("position", Pos);
        hash.Add("islocal", true);
        hash.Add("time", AirbornTime * 0.25f);
        hash.Add("easetype", iTween.EaseType.easeInCubic);
        hash.Add("oncomplete", "AirBorneComplete");
        hash.Add("oncompletetarget", gameObject);
        

        iTween.MoveTo(ObjectTrans.gameObject, hash);


    }
    void AirBorneComplete()
    {
        // Ends the sequence by clearing the moving marker, resuming the monster and dealing damage
        // of 10% of m_sMonsterData.Hp. For example, 1000 gives 100.
        m_sBaseData.MovingSkillMonster = null;
        m_sControlMonster.Resume();
        m_sControlMonster.NoEffectDamage(m_sMonsterData.Hp * 0.1f, true);
    }
}
