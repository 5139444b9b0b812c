/// <summary>
/// Runs a hero's passive and active skills. Every 0.5 seconds OnUpdateSkillProcess re-applies each
/// passive entry to its targets. SetActive fills two handler tables. PlaySkill sends a whole skill
/// to its named handler, or to CommonActive, which starts PlayActiveSkill for each effect entry;
/// that coroutine then dispatches by effect type. TargetSet overwrites the shared m_arrHitMonsters
/// list, and handlers, effects and coroutines read it afterwards, so the order of targeting calls
/// decides who is hit. m_sActiveSkill is re-fetched from DataManager at public entry points, and
/// m_iClone limits clone creation across calls.
/// </summary>
public class HeroSkillScript : BaseSkillScript
{
    /// <summary>
    /// Set only through SetHeroControl. CanSkill, the movement skills and the clone and heal
    /// handlers read its state and call into it, so it must be assigned before any skill is checked
    /// or played.
    /// </summary>
    private HeroScript m_sHeroControl;
    /// <summary>
    /// Assigned through the PassiveSkill setter. ActivePassiveSkill reads its AllPassive list on
    /// every tick, so the setter must run before the 0.5-second timer first fires.
    /// </summary>
    private HeroPassiveSkillData m_sHeroPassive;

    /// <summary>
    /// Overwritten for each passive entry inside ActivePassiveSkill, so it only ever holds the
    /// SetTarget result for the entry being processed.
    /// </summary>
    private System.Collections.Generic.List<UnityEngine.GameObject> m_arrPassiveTarget;

    /// <summary>
    /// Cached skill definition. CanSkill, PlaySkill, PlaySkillEffect, IsStartActive,
    /// IsStartUntouchble, ActiveSplashAtk and SrandStep reload it. The private handlers read
    /// whatever was loaded last, so they rely on PlaySkill having refreshed it just before
    /// dispatching.
    /// </summary>
    private HeroSkillData m_sActiveSkill;

    /// <summary>
    /// Maps whole-skill kinds to handlers that are filled by SetActive. Dictionary.Add throws on a
    /// duplicate key, so SetActive must run only once per instance.
    /// </summary>
    private System.Collections.Generic.Dictionary<HeroSkill, System.Action> DicSkill = new System.Collections.Generic.Dictionary<HeroSkill, System.Action>();
    /// <summary>
    /// Maps single effect types to handlers. PlayActiveSkill calls them after its Atk and
    /// ContinueAttack switch, passing the entry that was just targeted.
    /// </summary>
    private System.Collections.Generic.Dictionary<HeroSkillEffectType, CallHeroSkill> DicSkillActives = new System.Collections.Generic.Dictionary<HeroSkillEffectType, CallHeroSkill>();
    //발동 스킬 시 무한 발동을 막기위한 변수
    private int m_iClone = 0;

    /// <summary>
    /// Signature shared by every DicSkillActives handler. Most handlers read hData for values and
    /// timings and act on the m_arrHitMonsters list filled just before them.
    /// </summary>
    public delegate void CallHeroSkill(HeroSkillActive hData);
    /// <summary>
    /// Shared target list. TargetSet clears and refills it. Handlers, ChildEffectPlay and resumed
    /// coroutines read it later, so a coroutine that resumes after a wait sees the list from the
    /// most recent TargetSet call, whichever skill made it.
    /// </summary>
    private System.Collections.Generic.List<UnityEngine.GameObject> m_arrHitMonsters = new System.Collections.Generic.List<UnityEngine.GameObject>();
    /// <summary>
    /// Origin used by TargetSet's distance check in place of the current transform position. It
    /// stays at the zero vector until SetBasePositon is called.
    /// </summary>
    private UnityEngine.Vector3 m_vPlayer = UnityEngine.Vector3.zero;

    public HeroScript ControlHero
    {
        get { return m_sHeroControl; }
    }

    public void SetHeroControl(HeroScript sHero)
    {
        m_sHeroControl = sHero;
    }

    /// <summary>
    /// Accumulates frame time and fires the passives once PassiveTime reaches 0.5 seconds. The
    /// timer resets to zero instead of subtracting 0.5, so the overshoot is dropped. For example,
    /// 0.52 seconds fires once and the next run starts from 0, not from 0.02.
    /// </summary>
    public override void OnUpdateSkillProcess()
    {
        m_sBaseData.PassiveTime += UnityEngine.Time.deltaTime;
        if (m_sBaseData.PassiveTime >= 0.5f)
        {
            m_sBaseData.PassiveTime = 0.0f;
            ActivePassiveSkill();
        }
    }

    /// <summary>
    /// Records whether the passive child effect is currently shown for IsEndHp passives. Because of
    /// it, DestoryPassiveChildEffect and OnPassiveChildEffect run only when HP crosses the
    /// threshold, not on every tick.
    /// </summary>
    private bool m_bOnEffect = true;
    private float m_fDDTime = 10.0f;
    private System.Collections.Generic.List<UnityEngine.GameObject> m_lWarpMonster = new System.Collections.Generic.List<UnityEngine.GameObject>();

    public override void OnInit()
    {
        // UnityEngine.Random.Range with float arguments can return any value from 1 to 8, both
        // ends included.
        m_fDDTime = UnityEngine.Random.Range(1.0f, 8.0f);
    }

    /// <summary>
    /// Reads the cached m_sActiveSkill without reloading it. Call it only after a method that
    /// fetches the skill, such as CanSkill or PlaySkill.
    /// </summary>
    public bool IsOnceSkill()
    {
        return m_sActiveSkill.IsOnce;
    }

    /// <summary>
    /// A lighter check than CanSkill: it only needs monster data and no skill attack in progress.
    /// It ignores stun, confusion, identity turn, clone state and the clone limit.
    /// </summary>
    public bool CanDDSkill()
    {
        if (m_sMonsterData == null)
            return false;

        if (m_sBaseData.OnSkillAttack)
            return false;

        return true;
    }

    /// <summary>
    /// Returns false at the first gate that blocks. Its first step also reloads m_sActiveSkill,
    /// which IsOnceSkill reads afterwards. Start-active skills are never reported as castable here.
    /// </summary>
    public bool CanSkill()
    {
        if (m_sMonsterData == null)
            return false;

        m_sActiveSkill = Singleton<DataManager>.Instance.GetHeroSkill(m_sMonsterData.HeroActiveSkill);
        if (m_sActiveSkill.IsStartActive)
            return false;
        // Stun, confusion, a flipped identity (set by ActiveFlip) and being a clone each block
        // casting. All four are read from the controlling hero, not from this script's own
        // m_sBaseData.
        if (m_sHeroControl.m_sBaseData.IsState(MONSTERSTATE.STUN))
            return false;
        if (m_sHeroControl.m_sBaseData.IsState(MONSTERSTATE.CONFUSION))
            return false;
        if (m_sHeroControl.m_sBaseData.IsTurnIdenty)
            return false;
        if (m_sHeroControl.IsEffectClone)
            return false;

        // Clone skills stop once m_iClone, which ActiveClone increments, reaches the Clone entry's
        // Count. With Count 2, the third check returns false.
        if (m_sActiveSkill.eType == HeroSkill.CLONE)
        {
            HeroSkillActive hData = m_sActiveSkill.GetSkillActive(HeroSkillEffectType.Clone);

            if (hData.Count <= m_iClone)
                return false;
        }

        // A skill attack already in progress blocks a new cast. This check comes last, after the
        // clone count.
        if (m_sBaseData.OnSkillAttack)
            return false;

        return true;
    }

    /// <summary>
    /// Write-only property. Assigning it runs SetPassiveInfo, which writes into the
    /// PassiveActiveData entries of the assigned object, so m_sMonsterData must already be set.
    /// </summary>
    public HeroPassiveSkillData PassiveSkill
    {
        set
        {
            m_sHeroPassive = value;
            SetPassiveInfo();
        }
    }

    /// <summary>
    /// Adjusts the passive data to fit this monster. A same-element entry has its target element
    /// list replaced by this monster's BaseElement. A Revival entry copies iTargetCnt into
    /// RevivalCnt; if there are several Revival entries, the last one wins.
    /// </summary>
    void SetPassiveInfo()
    {
        for (int i = 0; i < m_sHeroPassive.AllPassive.Count; i++)
        {
            PassiveActiveData pInfo = m_sHeroPassive.AllPassive[i];

            if (pInfo.IsSameElement)
            {
                pInfo.ContainTargetElement.Clear();
                pInfo.ContainTargetElement.Add(m_sMonsterData.BaseElement);
            }

            if (pInfo.SkillEffect == DamageSkillEffect.Revival)
                m_sBaseData.RevivalCnt = pInfo.iTargetCnt;
        }
    }

    /// <summary>
    /// For each passive entry, the code fetches targets, then takes one of two branches. The
    /// self-type branch is gated on the caster's HP, the enemy makeup and the assist. The other
    /// branch filters each target by DNA, element, range and caster HP, and caps how many targets
    /// are served.
    /// </summary>
    void ActivePassiveSkill()
    {
        System.Collections.Generic.List<PassiveActiveData> ListPassive = m_sHeroPassive.AllPassive;

        for (int i = 0; i < ListPassive.Count; i++)
        {
            PassiveActiveData pInfo = ListPassive[i];
            // Recomputed per entry because each passive names its own target type.
            m_arrPassiveTarget = m_sControlSkill.SetTarget(this.gameObject, m_sBaseData.IdentyState, pInfo.eTarget);
            
            // Target type my. Every target SetTarget returns receives the effect if the gates
            // below pass, with no range check or count limit.
            if (TargetType.my == pInfo.eTarget)
            {
                for (int j = 0; j < m_arrPassiveTarget.Count; j++)
                {
                    UnityEngine.GameObject oTarget = m_arrPassiveTarget[j];
                    SkillEffectData pEffect = new SkillEffectData();

                    // IsNoEffect is the inverse of the entry's IsEffect flag.
                    if (pInfo.IsEffect)
                        pEffect.IsNoEffect = false;
                    else
                        pEffect.IsNoEffect = true;

                    // IsHp passives apply only while the caster's current HP is at or below the
                    // fraction pInfo.Hp of its maximum. With a maximum of 1000 and Hp 0.3, they
                    // apply only at 300 HP or less.
                    if (pInfo.IsHp)
                    {
                        if (m_sBaseData.Hp > (m_sMonsterData.Hp * pInfo.Hp))
                        {
                            continue;
                        }
                    }

                    // IsEndHp is the mirror of IsHp, using the same pInfo.Hp threshold: the
                    // passive applies while HP is at or above it. Dropping below removes the child
                    // effect once and skips the entry. Climbing back shows the effect once and
                    // continues.
                    if (pInfo.IsEndHp)
                    {
                        if (m_sBaseData.Hp < (m_sMonsterData.Hp * pInfo.Hp))
                        {
                            if (m_bOnEffect == true)
                            {
                                DestoryPassiveChildEffect();
                                m_bOnEffect = false;
                            }
                            continue;
                        }
                        else
                        {
                            if (m_bOnEffect == false)
                            {
                                OnPassiveChildEffect();
                                m_bOnEffect = true;
                            }
                        }
                    }

                    // Requires at least one enemy whose strDnaType is in ContainMonster. The loop
                    // keeps scanning after a match, but the result is the same. Null entries are
                    // skipped.
                    if (pInfo.IsContainMonster)
                    {
                        System.Collections.Generic.List<UnityEngine.GameObject> ListMonsters = m_sControlSkill.GetEnemyMonsters(m_sBaseData.IdentyState, false);
                        bool bCheck = false;
                        for (int k = 0; k < ListMonsters.Count; k++)
                        {
                            UnityEngine.GameObject oMonster = ListMonsters[k];
                            if (null == oMonster)
                                continue;

                            BaseMonsterScript sMonster = oMonster.GetComponent<BaseMonsterScript>();

                            if (pInfo.ContainMonster.Contains(sMonster.m_sMonsterData.strDnaType))
                            {
                                bCheck = true;
                            }
                        }
                        if (false == bCheck)
                            continue;
                    }

                    // Same test as above, by BaseElement against ContainElement. GetEnemyMonsters
                    // is called with true here, where the DNA test passes false.
                    if (pInfo.IsContainElement)
                    {
                        System.Collections.Generic.List<UnityEngine.GameObject> ListMonsters = m_sControlSkill.GetEnemyMonsters(m_sBaseData.IdentyState, true);
                        bool bCheck = false;
                        for (int k = 0; k < ListMonsters.Count; k++)
                        {
                            UnityEngine.GameObject oMonster = ListMonsters[k];
                            if (null == oMonster)
                                continue;

                            BaseMonsterScript sMonster = oMonster.GetComponent<BaseMonsterScript>();

                            if (pInfo.ContainElement.Contains(sMonster.m_sMonsterData.BaseElement))
                            {
                                bCheck = true;
                            }
                        }
                        if (false == bCheck)
                            continue;
                    }

                    // Such passives are skipped while GameManager reports no selected assist.
                    if (pInfo.IsContainAssist)
                        if (Singleton<GameManager>.Instance.SelectAssist == AssistType.NON)
                            continue;

                    // The effect is built after every gate has passed, so a skipped target
                    // receives nothing on this tick.
                    pEffect.IsPassive = true;
                    pEffect.IsDot = pInfo.IsDot;
                    pEffect.eType = pInfo.SkillEffect;

                    // Reflect passives are marked once.
                    if (pEffect.eType == DamageSkillEffect.Reflect)
                        pEffect.IsOnce = true;

                    // Each tick re-sends the effect with a one-second EndTime, twice the
                    // 0.5-second tick interval.
                    pEffect.EndTime = 1.0f;
                    pEffect.Hp = pInfo.Hp;
                    pEffect.DotTime = pInfo.DotTime;
                    pEffect.fValue = pInfo.fValue;
                    pEffect.IsReplectApproach = pInfo.IsReflectApproach;

                    pEffect.oSender = this.gameObject;

                    // The effect goes to the target's own BaseSkillScript, which can be this
                    // caster when SetTarget returns it for my.
                    BaseSkillScript sSkill = oTarget.GetComponent<BaseSkillScript>();
                    sSkill.AddSkillEffect(pEffect);
                }
            }
            else
            {
                // Branch for every other target type. iCnt counts the effects sent and is compared
                // with iTargetCnt after each one.
                int iCnt = 0;

                for (int j = 0; j < m_arrPassiveTarget.Count; j++)
                {
                    UnityEngine.GameObject oTarget = m_arrPassiveTarget[j];
                    BaseMonsterScript sMonster = oTarget.GetComponent<BaseMonsterScript>();

                    MonsterData mData = sMonster.GetMonsterData();

                    // The caster itself is excluded even when the target type would include it.
                    if (sMonster == m_sControlMonster)
                        continue;

                    // Both filters must match. IsContainDna and IsContainElement return false on
                    // an empty list, so an entry with no DNA or element listed reaches nobody.
                    if (false == IsContainDna(pInfo, mData))
                        continue;

                    if (false == IsContainElement(pInfo.ContainTargetElement, mData))
                        continue;

                    //각 타입에 따른 거리 체크
                    if (false == m_sBattleManager.CheckDistance(m_sControlMonster.IsFriend(), transform.position, oTarget.transform.position, pInfo.fRange, true))
                        continue;

                    // These HP gates test the caster's own HP, not the target's. Unlike the self
                    // branch, they skip silently and never toggle the child effect.
                    if (pInfo.IsHp)
                    {
                        if (m_sBaseData.Hp > (m_sMonsterData.Hp * pInfo.Hp))
                            continue;
                    }
                    if (pInfo.IsEndHp)
                    {
                        if (m_sBaseData.Hp < (m_sMonsterData.Hp * pInfo.Hp))
                            continue;
                    }

                    SkillEffectData pEffect = new SkillEffectData();
                    pEffect.IsPassive = true;

                    pEffect.IsDot = pInfo.IsDot;

                    if (pEffect.eType == DamageSkillEffect.Heal)
                        pEffect.IsNoRemove = false;

                    // The effect type is copied from the passive entry here.
                    pEffect.eType = pInfo.SkillEffect;
                    pEffect.EndTime = 1.0f;
                    pEffect.Hp = pInfo.Hp;
                    pEffect.fValue = pInfo.fValue;
                    pEffect.DotTime = pInfo.DotTime;

                    // DotValue and fValue both take pInfo.fValue. Attack is a snapshot of the
                    // caster's current attack, taken when the effect is sent.
                    pEffect.DotValue = pInfo.fValue;
                    pEffect.oSender = this.gameObject;
                    pEffect.Attack = m_sBaseData.Attack;

                    BaseSkillScript sSkill = oTarget.GetComponent<BaseSkillScript>();
                    sSkill.AddSkillEffect(pEffect);

                    iCnt += 1;

                    // Stops once iTargetCnt effects have been sent. With iTargetCnt 2, a third
                    // eligible target gets nothing. The check follows the increment, so with
                    // iTargetCnt 0 or less the first eligible target is still served before the
                    // loop breaks.
                    if (pInfo.iTargetCnt <= iCnt)
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Linear search that unboxes each ArrayList entry as DNA and compares it with the target's
    /// BaseDna. Returns false on an empty list.
    /// </summary>
    bool IsContainDna(PassiveActiveData pInfo, MonsterData mData)
    {
        for (int i = 0; i < pInfo.ContainTargetDna.Count; i++)
        {
            if (mData.BaseDna == (DNA)pInfo.ContainTargetDna[i])
                return true;
        }

        return false;
    }

    /// <summary>
    /// Same search for elements, unboxing entries as ELEMENT. TargetSet also uses it for
    /// element-restricted active entries.
    /// </summary>
    bool IsContainElement(System.Collections.ArrayList arrContainElement, MonsterData mData)
    {
        for (int i = 0; i < arrContainElement.Count; i++)
        {
            if (mData.BaseElement == (ELEMENT)arrContainElement[i])
                return true;
        }
        return false;
    }
    /// <summary>
    /// Self-destruct coroutine. It shows the child effect, waits one second, hides this monster,
    /// plays the bomb sound and shakes the camera, then damages every enemy within Range of the
    /// current transform position. Damage is Attack × AttackRate × Rate, with a floor of 1. For
    /// example, 200 × 1.5 × 0.5 = 150.
    /// </summary>
    public System.Collections.IEnumerator BodyBombDamage(float Rate, float Range)
    {
        if (m_sActiveSkill.IsActiveChild)
            ActiveChildEffect(transform.position, m_sActiveSkill.ActiveChildInfo);

        yield return new UnityEngine.WaitForSeconds(1.0f);

        m_sControlMonster.MonsterHide();

        m_sBattleManager.PlayGameSound(SfxGame.Bomb);

        m_sBattleManager.Shake(0.4f, 10.0f, "A");

        System.Collections.Generic.List<UnityEngine.GameObject> ArrMonster = m_sControlSkill.GetEnemyMonsters(m_sBaseData.IdentyState, true);

        for (int i = 0; i < ArrMonster.Count; i++)
        {
            UnityEngine.GameObject Monster = ArrMonster[i];

            if (null == Monster)
                continue;

            if (false == m_sBattleManager.CheckDistance(m_sControlMonster.IsFriend(), transform.position, Monster.transform.position, Range, false))
                continue;

            BaseMonsterScript sMonster = Monster.GetComponent<BaseMonsterScript>();
            float fAttack = m_sBaseData.Attack;

            MonsterData mEnemy = sMonster.GetMonsterData();
            // The element matchup is computed from both BaseElements and passed to Damage together
            // with the scaled attack.
            ElementAttackState eState = Singleton<GameManager>.Instance.ElementWin(m_sMonsterData.BaseElement, mEnemy.BaseElement, m_sMonsterData.GetSameElement());
            float fRate = Singleton<GameManager>.Instance.AttackRate(m_sMonsterData,mEnemy,false);
            fAttack *= fRate;
            fAttack *= Rate;

            // A result of 1 or less becomes exactly 1. For example, 0.3 is raised to 1.
            if (1.0f >= fAttack)
                fAttack = 1.0f;

            Monster.GetComponent<BaseMonsterScript>().Damage(m_sMonsterData.AttackType, fAttack, m_sMonsterData.BaseElement, false, eState, false);
        }
    }
    /// <summary>
    /// Fills both handler tables. It must run before PlaySkill or PlayActiveSkill: until then,
    /// every skill falls through to CommonActive and no effect handler runs. Effect types not added
    /// here, such as Atk and ContinueAttack, are handled only by PlayActiveSkill's switch or read
    /// directly by skill handlers.
    /// </summary>
    public void SetActive()
    {
        DicSkill.Add(HeroSkill.HEALNOVER, HealNover);
        DicSkill.Add(HeroSkill.WARP, Warp);
        DicSkill.Add(HeroSkill.MBOUT, MbOut);
        DicSkill.Add(HeroSkill.CRIALL, CriAll);
        DicSkill.Add(HeroSkill.SBREATH, SbBreath);
        DicSkill.Add(HeroSkill.KBRUSH, Kbrush);
        DicSkill.Add(HeroSkill.RUSH, Rush);
        DicSkill.Add(HeroSkill.OSOK, OsOk);
        DicSkill.Add(HeroSkill.PTONLY, Ptonly);
        DicSkill.Add(HeroSkill.SATTACK, SaAttack);
        DicSkill.Add(HeroSkill.TEMPT, Tempt);
        DicSkill.Add(HeroSkill.SRANDOM, Srand);

        DicSkill.Add(HeroSkill.HPISMINE, Hpismine);

        
        DicSkill.Add(HeroSkill.DDATV, DDAtv);


        DicSkillActives.Add(HeroSkillEffectType.KnockBack, ActiveKnockBack);
        DicSkillActives.Add(HeroSkillEffectType.KnockBackReverse, ActiveKnockBackReverse);
        DicSkillActives.Add(HeroSkillEffectType.ContinueKnockBackReverse, ContinueKnockBackReverse);
        
        DicSkillActives.Add(HeroSkillEffectType.TakeHp, ActiveTakeHp);
        DicSkillActives.Add(HeroSkillEffectType.Clone, ActiveClone);
        DicSkillActives.Add(HeroSkillEffectType.Dot, ActiveDot);
        DicSkillActives.Add(HeroSkillEffectType.AtkSpd, ActiveAtkSpd);
        DicSkillActives.Add(HeroSkillEffectType.AtkRate, ActiveAtkRate);
        DicSkillActives.Add(HeroSkillEffectType.Spd, ActiveSpd);
        DicSkillActives.Add(HeroSkillEffectType.Def, ActiveDef);
        DicSkillActives.Add(HeroSkillEffectType.Alpha, ActiveAlpha);
        DicSkillActives.Add(HeroSkillEffectType.Time, ActiveTimeStop);
        DicSkillActives.Add(HeroSkillEffectType.Confuse, ActiveConfuse);
        DicSkillActives.Add(HeroSkillEffectType.Stun, ActiveStun);
        DicSkillActives.Add(HeroSkillEffectType.heal, ActiveHeal);
        DicSkillActives.Add(HeroSkillEffectType.PassDamage, ActivePassDamage);
        DicSkillActives.Add(HeroSkillEffectType.NoDamage, ActiveNoDamage);
        DicSkillActives.Add(HeroSkillEffectType.ContinueSpd, ActiveContinueSpd);
        DicSkillActives.Add(HeroSkillEffectType.ContinueAtkSpd, ActiveContinueAtkSpd);
        DicSkillActives.Add(HeroSkillEffectType.ContinueKnockBack, ActiveContinueKnockBack);
        DicSkillActives.Add(HeroSkillEffectType.Flip, ActiveFlip);
        DicSkillActives.Add(HeroSkillEffectType.Revival, ActiveRevival);
        DicSkillActives.Add(HeroSkillEffectType.StunSkill, ActiveStunSkill);
        DicSkillActives.Add(HeroSkillEffectType.SplashSkill, ActiveSplashSkill);
        DicSkillActives.Add(HeroSkillEffectType.ReflectRate, ActiveReflectRate);
        DicSkillActives.Add(HeroSkillEffectType.Cri, ActiveCriRate);
        DicSkillActives.Add(HeroSkillEffectType.MonsterSkillRate, ActiveNormalSkillRate);
        DicSkillActives.Add(HeroSkillEffectType.MonsterSkillDamage, ActiveNormalSkillDamage);


    }

    /// <summary>
    /// Sets the origin that TargetSet measures range from. Callers should update it whenever
    /// targeting should follow a new position.
    /// </summary>
    public void SetBasePositon(UnityEngine.Vector3 vPos)
    {
        m_vPlayer = vPos;
    }


    /// <summary>
    /// Reloads the skill definition so the handlers below read current data. A kind with its own
    /// handler runs only that handler. Any other kind runs the generic CommonActive path.
    /// </summary>
    public void PlaySkill(HeroSkill eSkill)
    {
        m_sActiveSkill = Singleton<DataManager>.Instance.GetHeroSkill(m_sMonsterData.HeroActiveSkill);

        if (DicSkill.ContainsKey(eSkill))
        {
            DicSkill[eSkill]();
        }
        else
        {
            CommonActive();
        }
    }

    /// <summary>
    /// Plays a single named effect entry. TargetSet runs now and runs again inside PlayActiveSkill
    /// once the entry's Delay ends.
    /// </summary>
    public void PlaySkillEffect(HeroSkillEffectType eType)
    {
        m_sActiveSkill = Singleton<DataManager>.Instance.GetHeroSkill(m_sMonsterData.HeroActiveSkill);
        HeroSkillActive hData = m_sActiveSkill.GetSkillActive(eType);

        TargetSet(hData);
        StartCoroutine(PlayActiveSkill(hData));
    }

    /// <summary>
    /// Builds a one-off query for any ally other than this one, with IsAllRange, range 400 and
    /// count 999, and moves half of fDamage onto the first ally found. For example, 80 damage costs
    /// that ally 40 HP. It returns whether an ally was found. The caller's own damage is not
    /// changed here, and m_arrHitMonsters is overwritten.
    /// </summary>
    public bool NotMeDamage(float fDamage)
    {
        HeroSkillActive hData = new HeroSkillActive();
        hData.Range = 400;
        hData.Count = 999;
        hData.IsAllRange = true;
        hData.eTarget = TargetType.allynotme;

        TargetSet(hData);

        if (0 < m_arrHitMonsters.Count)
        {
            UnityEngine.GameObject oTarget = m_arrHitMonsters[0];
            BaseMonsterScript sMonster = oTarget.GetComponent<BaseMonsterScript>();
            sMonster.MinusHp(fDamage * 0.5f);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Also refreshes the cached m_sActiveSkill as a side effect.
    /// </summary>
    public bool IsStartActive()
    {
        m_sActiveSkill = Singleton<DataManager>.Instance.GetHeroSkill(m_sMonsterData.HeroActiveSkill);

        if (m_sActiveSkill.IsStartActive)
            return true;
        else
            return false;
    }

    /// <summary>
    /// Returns false when m_sMonsterData is missing.
    /// </summary>
    public bool IsStartUntouchble()
    {
        if (m_sMonsterData == null)
            return false;
        m_sActiveSkill = Singleton<DataManager>.Instance.GetHeroSkill(m_sMonsterData.HeroActiveSkill);

        if (m_sActiveSkill.IsStartUntouchble)
            return true;
        else
            return false;
    }

    /// <summary>
    /// For each active entry in order, the code targets it immediately and starts its delayed
    /// coroutine. ChildEffectPlay therefore sees the targets of the last entry, not the union of
    /// all entries.
    /// </summary>
    void CommonActive()
    {
        for (int i = 0; i < m_sActiveSkill.ActiveSkills.Count; i++)
        {
            HeroSkillActive hData = m_sActiveSkill.ActiveSkills[i];

            TargetSet(hData);
            StartCoroutine(PlayActiveSkill(hData));
        }
        ChildEffectPlay();
    }

    /// <summary>
    /// Label and damage child effects are applied to the current hit list. Damage child effects are
    /// started as coroutines and read the list again after their delay.
    /// </summary>
    void ChildEffectPlay()
    {
        if (m_sActiveSkill.IsLabelEffect)
        {
            for (int i = 0; i < m_arrHitMonsters.Count; i++)
            {
                UnityEngine.GameObject oMonster = m_arrHitMonsters[i];
                if (null == oMonster)
                    continue;

                BaseSkillScript sMonster = oMonster.GetComponent<BaseSkillScript>();
                sMonster.EffectLabel(m_sActiveSkill.strLabelEffect);
            }
        }
        if (m_sActiveSkill.IsDamageChild)
        {
            for (int i = 0; i < m_sActiveSkill.ListDamageChild.Count; i++)
            {
                DamageChildInfo dInfo = m_sActiveSkill.ListDamageChild[i];

                StartCoroutine(ActiveEffect(dInfo));

            }
        }
    }

    /// <summary>
    /// Waits DelayTime, then reads m_arrHitMonsters as it stands at that moment. For directional
    /// effects, the same DamageChildInfo is rewritten for each target before being passed on:
    /// IsRotate is true when the target is left of the caster.
    /// </summary>
    System.Collections.IEnumerator ActiveEffect(DamageChildInfo dInfo)
    {
        yield return new UnityEngine.WaitForSeconds(dInfo.DelayTime);

        for (int i = 0; i < m_arrHitMonsters.Count; i++)
        {
            UnityEngine.GameObject oMonster = m_arrHitMonsters[i];

            if (null == oMonster)
                continue;

            BaseSkillScript sEffect = oMonster.GetComponent<BaseSkillScript>();

            if (dInfo.IsDir)
            {
                bool bBack = IsBack(this.transform.position, oMonster.transform.position);
                dInfo.IsRotate = bBack;
            }

            sEffect.DamageChildEffect(oMonster, dInfo);
        }

    }

    /// <summary>
    /// Immediate splash attack for one entry type, with no Delay and no effect-table dispatch.
    /// </summary>
    public void ActiveSplashAtk(HeroSkillEffectType eType)
    {
        m_sActiveSkill = Singleton<DataManager>.Instance.GetHeroSkill(m_sMonsterData.HeroActiveSkill);

        HeroSkillActive hData = m_sActiveSkill.GetSkillActive(eType);
        TargetSet(hData);

        m_sControlSkill.ActiveAtk(m_sBaseData.Attack, m_sMonsterData, m_arrHitMonsters, hData);

    }

    /// <summary>
    /// Waits the entry's Delay, then retargets, because monsters may have moved or died during the
    /// wait. Atk and ContinueAttack attack through the controller. Any entry whose type is
    /// registered in DicSkillActives then also runs its handler.
    /// </summary>
    public System.Collections.IEnumerator PlayActiveSkill(HeroSkillActive hData)
    {
        yield return new UnityEngine.WaitForSeconds(hData.Delay);

        TargetSet(hData);
        switch (hData.eEffectType)
        {
            case HeroSkillEffectType.Atk:
                m_sControlSkill.ActiveAtk(m_sBaseData.Attack, m_sMonsterData, m_arrHitMonsters, hData);
                break;
            case HeroSkillEffectType.ContinueAttack:
                m_sControlSkill.ActiveContinueAttack(this.gameObject, hData, m_sBaseData.IdentyState, this.transform.position, m_sMonsterData, m_arrHitMonsters);
                break;
        }

        if (DicSkillActives.ContainsKey(hData.eEffectType))
        {
            DicSkillActives[hData.eEffectType](hData);
        }
    }

    void Srand()
    {
        // SrandStep begins half a second after the cast.
        StartCoroutine(SrandStep());
    }

    /// <summary>
    /// Splits the ally-targeted and enemy-targeted entries into cloned lists, then picks one random
    /// entry from each. Integer Random.Range excludes its upper bound. The skill needs at least one
    /// ally entry and one enemy entry, because index 0 is read from each list.
    /// </summary>
    System.Collections.IEnumerator SrandStep()
    {
        yield return new UnityEngine.WaitForSeconds(0.5f);

        m_sActiveSkill = Singleton<DataManager>.Instance.GetHeroSkill(m_sMonsterData.HeroActiveSkill);
        System.Collections.Generic.List<HeroSkillActive> ListSkill = m_sActiveSkill.ActiveSkills;

        System.Collections.Generic.List<HeroSkillActive> arrUserSkills = new System.Collections.Generic.List<HeroSkillActive>();
        System.Collections.Generic.List<HeroSkillActive> arrEnemySkills = new System.Collections.Generic.List<HeroSkillActive>();

        for (int i = 0; i < ListSkill.Count; i++)
        {
            HeroSkillActive hData = ListSkill[i];
            // Cloning lets the eTarget change below leave the stored skill data untouched.
            if (hData.eTarget == TargetType.ally)
                arrUserSkills.Add(hData.Clone());
            if (hData.eTarget == TargetType.enemy)
                arrEnemySkills.Add(hData.Clone());
        }

        int iNumUser = UnityEngine.Random.Range(0, arrUserSkills.Count);
        int iNumEnemy = UnityEngine.Random.Range(0, arrEnemySkills.Count);

        HeroSkillActive hUser = arrUserSkills[iNumUser];
        HeroSkillActive hEnemy = arrEnemySkills[iNumEnemy];

        // The ally pick is redirected to allies other than the caster.
        hUser.eTarget = TargetType.allynotme;
        StartCoroutine(PlayActiveSkill(hUser));
        // This loop runs right away, while hUser's own targeting happens only after its Delay, so
        // the heal marker goes on whatever m_arrHitMonsters holds now.
        if (hUser.eEffectType == HeroSkillEffectType.heal)
        {
            for (int i = 0; i < m_arrHitMonsters.Count; i++)
            {
                UnityEngine.GameObject oMonster = m_arrHitMonsters[i];
                if (null == oMonster)
                    continue;
                BaseSkillScript sSkill = oMonster.GetComponent<BaseSkillScript>();

                DamageChildInfo dInfo = new DamageChildInfo();
                dInfo.strName = "Hit_heal";
                dInfo.EndTime = 5.0f;
                dInfo.Pos = EffectPosition.Middle;
                D.log("Hit_heal");
                sSkill.DamageChildEffect(oMonster, dInfo);
            }
        }

        StartCoroutine(PlayActiveSkill(hEnemy));
    }

    /// <summary>
    /// Runs the generic actives, then counts the AtkRate entry's targets. Every other ally within
    /// twice that range gains 100 HP per target. For example, 3 targets with Range 300 give +300 HP
    /// to each ally within 600. The final TargetSet leaves the list holding the AtkRate targets
    /// again.
    /// </summary>
    void Tempt()
    {
        CommonActive();

        HeroSkillActive hData = m_sActiveSkill.GetSkillActive(HeroSkillEffectType.AtkRate);

        TargetSet(hData);
        int iCnt = m_arrHitMonsters.Count;

        HeroSkillActive hTemp = new HeroSkillActive();
        hTemp.Range = hData.Range * 2.0f;
        hTemp.eTarget = TargetType.allynotme;
        hTemp.IsAllRange = true;
        hTemp.Count = 9999;

        TargetSet(hTemp);

        if (0 != iCnt)
        {
            for (int i = 0; i < m_arrHitMonsters.Count; i++)
            {
                UnityEngine.GameObject oTarget = m_arrHitMonsters[i];
                BaseMonsterScript sMonster = oTarget.GetComponent<BaseMonsterScript>();
                sMonster.AddHp(100.0f * iCnt);
            }
        }

        TargetSet(hData);
    }

    /// <summary>
    /// Runs the generic actives, then lifts the Atk entry's targets into the air for 1.5 after a
    /// 0.1-second wait.
    /// </summary>
    void SaAttack()
    {
        CommonActive();

        HeroSkillActive hData = m_sActiveSkill.GetSkillActive(HeroSkillEffectType.Atk);
        TargetSet(hData);


        StartCoroutine(AttackAirBone(hData));
    }

    System.Collections.IEnumerator AttackAirBone(HeroSkillActive hData)
    {
        yield return new UnityEngine.WaitForSeconds(0.1f);

        for (int i = 0; i < m_arrHitMonsters.Count; i++)
        {
            UnityEngine.GameObject oMonster = m_arrHitMonsters[i];
            BaseSkillScript sSkill = oMonster.GetComponent<BaseSkillScript>();

            BaseMonsterScript sMonster = oMonster.GetComponent<BaseMonsterScript>();
            // Each airborne monster is recorded as its own MovingSkillMonster. TargetSet on other
            // casters therefore skips it while that field is set.
            sMonster.m_sBaseData.MovingSkillMonster = oMonster;

            sSkill.Airborne(1.5f);
        }
    }

    /// <summary>
    /// Moves the hero in a straight line at speed 500 to 200 units short of the opposing portal.
    /// iTween then sends PtonlyMoveComplete to this object.
    /// </summary>
    void Ptonly()
    {
        m_sBattleManager.PlaySkillSound(HeroSkill.PTONLY);
        UnityEngine.Vector3 vPos = transform.position;

        if (m_sHeroControl.IsFriend())
        {
            vPos.x = m_sBattleManager.GetEnemyPortal().transform.position.x - 200.0f;
        }
        else
        {
            vPos.x = m_sBattleManager.GetOurPortal().transform.position.x + 200.0f;
        }

        System.Collections.Hashtable hash = new System.Collections.Hashtable();
        hash["position"] = vPos;
        hash["speed"] = 500.0f;
        hash["oncomplete"] = "PtonlyMoveComplete";
        hash["easetype"] = iTween.EaseType.linear;

        iTween.MoveTo(this.gameObject, hash);
    }

    void PtonlyMoveComplete()
    {
        StartCoroutine(PtonlyComplete());
    }

    /// <summary>
    /// Plays skill3 on animation track 1 and stops the sound. After 1.5 seconds it leaves skill
    /// idle, clears untouchable, forces portal attacks and schedules the death check.
    /// </summary>
    System.Collections.IEnumerator PtonlyComplete()
    {
        m_sHeroControl.ObjAnimation.state.SetAnimation(1, "skill3", false);
        m_sBattleManager.StopSkillSound(HeroSkill.PTONLY);
        yield return new UnityEngine.WaitForSeconds(1.5f);
        m_sHeroControl.SetSetSkillIdle(false);
        SetUntouchble(false);
        m_sHeroControl.m_sBaseData.IsForcePortalAttack = true;
        m_sHeroControl.ReservationDeadCheck();
    }

    void DDAtv()
    {

    }

    /// <summary>
    /// Picks the Atk target nearest on the x axis, clears the hit list and attacks that target with
    /// the base Attack stat, not the buffed m_sBaseData.Attack. The hero then heals by maximum HP ×
    /// the TakeHp value. For example, 2000 × 0.1 = 200.
    /// </summary>
    void Hpismine()
    {
        HeroSkillActive hData = m_sActiveSkill.GetSkillActive(HeroSkillEffectType.Atk);
        TargetSet(hData);

        int iPos = -1;
        // Distance sentinel: a target 100000 or more units away on x is never picked, and iPos
        // stays -1.
        float fDir = 100000.0f;
        for (int i = 0; i < m_arrHitMonsters.Count; i++)
        {
            UnityEngine.GameObject oMonster = m_arrHitMonsters[i];
            float fDist = UnityEngine.Mathf.Abs(oMonster.transform.position.x - this.transform.position.x);
            if (fDist < fDir)
            {
                fDir = fDist;
                iPos = i;
            }
        }

        if (-1 != iPos)
        {
            UnityEngine.GameObject oTargetMonster = m_arrHitMonsters[iPos];
            m_arrHitMonsters.Clear();

            m_sControlSkill.Attack(oTargetMonster, hData, m_sMonsterData.Attack, m_sMonsterData);
            HeroSkillActive hHpData = m_sActiveSkill.GetSkillActive(HeroSkillEffectType.TakeHp);

            m_sHeroControl.AddHp(m_sMonsterData.Hp * hHpData.Value);
        }
    }
    void OsOk()
    {
        StartCoroutine(OsOkStep());
    }

    /// <summary>
    /// After the Atk delay, each target at or below maximum HP × hDeath.Range is rolled with
    /// hDeath.Value as the chance. A success deals the target's full maximum HP, shows the child
    /// effect and ends the coroutine, so later targets are untouched. Otherwise the target takes
    /// hAtk.Value. For example, Range 0.2 makes a monster with 1000 maximum HP eligible at 200 HP
    /// or less.
    /// </summary>
    System.Collections.IEnumerator OsOkStep()
    {
        HeroSkillActive hAtk = m_sActiveSkill.GetSkillActive(HeroSkillEffectType.Atk);

        yield return new UnityEngine.WaitForSeconds(hAtk.Delay);

        TargetSet(hAtk);

        HeroSkillActive hDeath = m_sActiveSkill.GetSkillActive(HeroSkillEffectType.Death);

        for (int i = 0; i < m_arrHitMonsters.Count; i++)
        {
            UnityEngine.GameObject oMonster = m_arrHitMonsters[i];
            BaseMonsterScript sMonster = oMonster.GetComponent<BaseMonsterScript>();

            if ((sMonster.m_sMonsterData.Hp * hDeath.Range) >= sMonster.m_sBaseData.Hp)
            {
                if (m_sBattleManager.IsProb((int)hDeath.Value))
                {
                    sMonster.Damage(m_sMonsterData.AttackType, sMonster.m_sMonsterData.Hp, m_sMonsterData.BaseElement);
               
                    if (m_sActiveSkill.IsActiveChild)
                    {
                        BaseSkillScript sSkill = oMonster.GetComponent<BaseSkillScript>();

                        sSkill.ActiveChildEffect(sMonster.transform.position, m_sActiveSkill.ActiveChildInfo);
                    }
                    
                    yield break;
                }
            }
            sMonster.Damage(m_sMonsterData.AttackType, hAtk.Value, m_sMonsterData.BaseElement);
        }
    }

    void Rush()
    {
        StartCoroutine(RushStep());
    }

    /// <summary>
    /// Charges forward 500 local units, stopping 200 short of the opposing portal. For example, a
    /// friend at x 0 with the portal at 400 stops at 200. Each frame it retargets, moves, and drags
    /// claimed monsters within 200 ahead to 150 in front of itself, dealing an Atk hit every
    /// DotTime. On arrival it shakes the camera, releases the targets and restores state after 0.7
    /// seconds.
    /// </summary>
    System.Collections.IEnumerator RushStep()
    {
        m_sBattleManager.PlaySkillSound(HeroSkill.RUSH);
        HeroSkillActive hData = m_sActiveSkill.GetSkillActive(HeroSkillEffectType.Atk);

        UnityEngine.Vector3 vPos = transform.localPosition;
        UnityEngine.Vector3 vTarget = vPos;
        if (m_sHeroControl.IsFriend())
        {
            vTarget.x += 500.0f;
            if (vTarget.x >= m_sBattleManager.GetEnemyPortal().transform.localPosition.x - 200.0f)
            {
                vTarget.x = m_sBattleManager.GetEnemyPortal().transform.localPosition.x - 200.0f;
            }

        }
        else
        {
            vTarget.x -= 500.0f;
            if (vTarget.x <= m_sBattleManager.GetOurPortal().transform.localPosition.x + 200.0f)
            {
                vTarget.x = m_sBattleManager.GetOurPortal().transform.localPosition.x + 200.0f;
            }
        }

        // Yielding here puts at least one frame between the setup and the first movement step.
        yield return new UnityEngine.WaitForSeconds(0.0f);

        bool bComplte = false;

        while (!bComplte)
        {
            TargetSet(hData);
            vPos = transform.localPosition;
            if (m_sHeroControl.IsFriend())
            {
                // The step grows with Speed. At Speed 100 each frame moves about 20 units, so a
                // full 500-unit charge takes about 25 frames.
                vPos.x += UnityEngine.Time.deltaTime + (m_sBaseData.Speed * 0.2f);
                if (vPos.x >= vTarget.x)
                {
                    vPos.x = vTarget.x;
                    // Overshoot snaps to the destination and ends the loop after this frame's
                    // pushes and hits.
                    bComplte = true;
                }

            }
            else
            {
                vPos.x -= UnityEngine.Time.deltaTime + (m_sBaseData.Speed * 0.2f);
                if (vPos.x <= vTarget.x)
                {
                    vPos.x = vTarget.x;
                    bComplte = true;
                }
            }

            transform.localPosition = vPos;

            for (int i = 0; i < m_arrHitMonsters.Count; i++)
            {
                UnityEngine.GameObject oMonster = m_arrHitMonsters[i];
                //몬스터가 진행방향에 있으면
                if (m_sBattleManager.CheckDistance(m_sControlMonster.IsFriend(), transform.position, oMonster.transform.position, 200.0f, false))
                {
                    BaseMonsterScript sMonster = oMonster.GetComponent<BaseMonsterScript>();
                    // Claims the monster. TargetSet on other casters skips monsters claimed by a
                    // different caster, so pushed monsters stay with this charge.
                    sMonster.m_sBaseData.MovingSkillMonster = this.gameObject;

                    UnityEngine.Vector3 vMove = oMonster.transform.position;
                    UnityEngine.Vector3 vTargetMove = transform.position;

                    if (m_sHeroControl.IsFriend())
                    {
                        vTargetMove.x += 150.0f;
                    }
                    else
                    {
                        vTargetMove.x -= 150.0f;
                    }

                    vMove.x = vTargetMove.x;
                    oMonster.transform.position = vMove;
                }
            }
            // Accumulates frame time. Once it passes the entry's DotTime, every current target
            // takes an Atk hit and a blunt hit effect.
            hData.DotProgressTime += UnityEngine.Time.deltaTime;
            if (hData.DotTime < hData.DotProgressTime)
            {
                hData.DotProgressTime = 0.0f;
                m_sControlSkill.ActiveAtk(m_sBaseData.Attack, m_sMonsterData, m_arrHitMonsters, hData);
                for (int i = 0; i < m_arrHitMonsters.Count; i++)
                {
                    UnityEngine.GameObject oMonster = m_arrHitMonsters[i];

                    m_sControlMonster.NormalAttackEffect(oMonster, AttackEffectType.Blunt);
                }
            }
            yield return null;
        }
        m_sBattleManager.Shake(0.15f, 20, "W");

        TargetSet(hData);

        for (int i = 0; i < m_arrHitMonsters.Count; i++)
        {
            UnityEngine.GameObject oMonster = m_arrHitMonsters[i];
            BaseMonsterScript sMonster = oMonster.GetComponent<BaseMonsterScript>();
            // SetMoving receives this object after the charge. The list it iterates comes from the
            // fresh TargetSet just above.
            sMonster.m_sBaseData.SetMoving(this.gameObject);
        }

        m_sHeroControl.ObjAnimation.state.SetAnimation(1, "skill3", false);

        yield return new UnityEngine.WaitForSeconds(0.7f);
        m_sBattleManager.StopSkillSound(HeroSkill.RUSH);

        m_sHeroControl.SetSetSkillIdle(false);
        SetUntouchble(false);
        m_sHeroControl.ReservationDeadCheck();
    }

    void Kbrush()
    {
        StartCoroutine(KbrushStep());
    }

    /// <summary>
    /// Same charge as Rush, except that monsters are carried 200 ahead and no damage is dealt
    /// during the move. Only hit visuals play every 0.5 seconds. The skill's real actives run
    /// through CommonActive once the charge ends.
    /// </summary>
    System.Collections.IEnumerator KbrushStep()
    {
        m_sBattleManager.PlaySkillSound(HeroSkill.KBRUSH);
        HeroSkillActive hData = m_sActiveSkill.GetSkillActive(HeroSkillEffectType.Atk);

        UnityEngine.Vector3 vPos = transform.localPosition;
        UnityEngine.Vector3 vTarget = vPos;
        if (m_sHeroControl.IsFriend())
        {
            vTarget.x += 500.0f;
            if (vTarget.x >= m_sBattleManager.GetEnemyPortal().transform.localPosition.x - 200.0f)
            {
                vTarget.x = m_sBattleManager.GetEnemyPortal().transform.localPosition.x - 200.0f;
            }

        }
        else
        {
            vTarget.x -= 500.0f;
            if (vTarget.x <= m_sBattleManager.GetOurPortal().transform.localPosition.x + 200.0f)
            {
                vTarget.x = m_sBattleManager.GetOurPortal().transform.localPosition.x + 200.0f;
            }
        }

        yield return new UnityEngine.WaitForSeconds(0.0f);

        bool bComplte = false;

        // Holds the monsters pushed in the current frame. It is cleared at the start of each
        // frame, so hit visuals only go to monsters still being carried.
        System.Collections.ArrayList arrEffect = new System.Collections.ArrayList();

        while (!bComplte)
        {
            arrEffect.Clear();
            TargetSet(hData);

            vPos = transform.localPosition;
            if (m_sHeroControl.IsFriend())
            {
                vPos.x += UnityEngine.Time.deltaTime + (m_sBaseData.Speed * 0.2f);
                if (vPos.x >= vTarget.x)
                {
                    vPos.x = vTarget.x;
                    bComplte = true;
                }

            }
            else
            {
                vPos.x -= UnityEngine.Time.deltaTime + (m_sBaseData.Speed * 0.2f);
                if (vPos.x <= vTarget.x)
                {
                    vPos.x = vTarget.x;
                    bComplte = true;
                }
            }

            transform.localPosition = vPos;

            for (int i = 0; i < m_arrHitMonsters.Count; i++)
            {
                UnityEngine.GameObject oMonster = m_arrHitMonsters[i];
                //몬스터가 진행방향에 있으면
                if (m_sBattleManager.CheckDistance(m_sControlMonster.IsFriend(), transform.position, oMonster.transform.position, 200.0f, false))
                {
                    BaseMonsterScript sMonster = oMonster.GetComponent<BaseMonsterScript>();
                    sMonster.m_sBaseData.MovingSkillMonster = this.gameObject;

                    UnityEngine.Vector3 vMove = oMonster.transform.position;
                    UnityEngine.Vector3 vTargetMove = transform.position;

                    if (m_sHeroControl.IsFriend())
                    {
                        vTargetMove.x += 200.0f;
                    }
                    else
                    {
                        vTargetMove.x -= 200.0f;
                    }

                    vMove.x = vTargetMove.x;
                    oMonster.transform.position = vMove;
                    arrEffect.Add(oMonster);
                }
            }
            // Writes 0.5 into the entry's DotTime on every frame, fixing the visual pulse rate
            // whatever the data says.
            hData.DotTime = 0.5f;

            hData.DotProgressTime += UnityEngine.Time.deltaTime;
            if (hData.DotTime < hData.DotProgressTime)
            {
                hData.DotProgressTime = 0.0f;
                for (int i = 0; i < arrEffect.Count; i++)
                {
                    UnityEngine.GameObject oMonster = (UnityEngine.GameObject)arrEffect[i];

                    m_sControlMonster.NormalAttackEffect(oMonster, AttackEffectType.Blunt);
                }
            }
            yield return null;
        }
        m_sBattleManager.Shake(0.15f, 20, "W");


        TargetSet(hData);

        for (int i = 0; i < m_arrHitMonsters.Count; i++)
        {
            UnityEngine.GameObject oMonster = m_arrHitMonsters[i];
            BaseMonsterScript sMonster = oMonster.GetComponent<BaseMonsterScript>();
            sMonster.m_sBaseData.SetMoving(this.gameObject);
        }

        // The generic actives start only after the charge, the shake and the release of the
        // carried monsters.
        CommonActive();

        m_sHeroControl.ObjAnimation.state.SetAnimation(1, "skill3", false);

        yield return new UnityEngine.WaitForSeconds(0.7f);
        m_sBattleManager.StopSkillSound(HeroSkill.KBRUSH);

        m_sHeroControl.SetSetSkillIdle(false);
        SetUntouchble(false);
        m_sHeroControl.ReservationDeadCheck();
    }


    /// <summary>
    /// Steps back 150 units toward the hero's own portal, clamped at the portal's x, over 1.35
    /// seconds. With islocal set, iTween treats the position as local, then calls
    /// HealOverHpRecover.
    /// </summary>
    void HealNover()
    {
        UnityEngine.Vector3 vPos = transform.localPosition;

        if (m_sHeroControl.IsFriend())
        {
            vPos.x -= 150.0f;
            if (vPos.x <= m_sBattleManager.GetOurPortal().transform.position.x)
                vPos.x = m_sBattleManager.GetOurPortal().transform.position.x;
        }
        else
        {
            vPos.x += 150.0f;
            if (vPos.x >= m_sBattleManager.GetEnemyPortal().transform.position.x)
                vPos.x = m_sBattleManager.GetEnemyPortal().transform.position.x;
        }

        System.Collections.Hashtable hash = new System.Collections.Hashtable();
        hash.Add("position", vPos);
        hash.Add("islocal", true);
        hash.Add("time", 1.35f);
        hash.Add("easetype", iTween.EaseType.linear);
        hash.Add("oncomplete", "HealOverHpRecover");
        iTween.MoveTo(this.gameObject, hash);
    }

    /// <summary>
    /// Heals the hero by maximum HP × the heal entry's value and schedules the death check. It then
    /// puts an attack speed effect from the AtkSpd entry on itself and plays each damage child
    /// effect on itself.
    /// </summary>
    public void HealOverHpRecover()
    {
        HeroSkillActive hData = m_sActiveSkill.GetSkillActive(HeroSkillEffectType.heal);

        m_sHeroControl.AddHp(m_sMonsterData.Hp * hData.Value);
        m_sHeroControl.ReservationDeadCheck();

        hData = m_sActiveSkill.GetSkillActive(HeroSkillEffectType.AtkSpd);
        SkillEffectData pEffect = new SkillEffectData();

        {
            pEffect.eType = DamageSkillEffect.AtkSpd;
            pEffect.oSender = this.gameObject;
            pEffect.EndTime = hData.EndTime;
            pEffect.DotTime = hData.DotTime;
            pEffect.fValue = hData.Value;
            AddSkillEffect(pEffect);
        }
        if (m_sActiveSkill.IsDamageChild)
        {
            for (int i = 0; i < m_sActiveSkill.ListDamageChild.Count; i++)
            {
                DamageChildInfo dInfo = m_sActiveSkill.ListDamageChild[i];

                DamageChildEffect(this.gameObject, dInfo);

            }
        }
    }

    void SbBreath()
    {
        StartCoroutine(SbBreathStep());
    }

    /// <summary>
    /// Makes this monster damage-proof, forces the UI target onto it and starts every active entry
    /// at once. Six seconds later it shows the child effect, deals its own maximum HP as damage
    /// with no effect and hides itself.
    /// </summary>
    System.Collections.IEnumerator SbBreathStep()
    {
        m_sBaseData.IsNoDamage = true;

        m_sControlUi.SetForceTarget(this.gameObject);
        for (int i = 0; i < m_sActiveSkill.ActiveSkills.Count; i++)
        {
            HeroSkillActive hData = m_sActiveSkill.ActiveSkills[i];

            StartCoroutine(PlayActiveSkill(hData));

        }
        yield return new UnityEngine.WaitForSeconds(6.0f);
        if (m_sActiveSkill.IsActiveChild)
        {

            ActiveChildEffect(transform.position, m_sActiveSkill.ActiveChildInfo);

        }
        
        m_sControlMonster.NoEffectDamage(m_sMonsterData.Hp,true);
        m_sControlMonster.MonsterHide();
        m_sHeroControl.ReservationDeadCheck();
    }

    void Eshock()
    {
        StartCoroutine(EshockShake());
    }

    System.Collections.IEnumerator EshockShake()
    {
        yield return null;
    }

    void CriAll()
    {
        CommonActive();
        // After the actives start, the hero's HP is set directly to 1% of maximum, bypassing AddHp
        // and MinusHp. For example, a maximum of 5000 leaves 50.
        ControlHero.m_sBaseData.Hp = m_sMonsterData.Hp * 0.01f;
    }

    void MbOut()
    {
        StartCoroutine(MbOutStep());
    }

    /// <summary>
    /// After the Atk delay, targets come straight from SetTarget, without TargetSet's range, count,
    /// claim or element filters. Each target is either instantly killed, taking its full maximum
    /// HP, or loses 30% of its maximum HP. The chance depends on the level gap.
    /// </summary>
    System.Collections.IEnumerator MbOutStep()
    {
        HeroSkillActive hData = m_sActiveSkill.GetSkillActive(HeroSkillEffectType.Atk);
        yield return new UnityEngine.WaitForSeconds(hData.Delay);
        m_arrHitMonsters = m_sControlSkill.SetTarget(this.gameObject, m_sBaseData.IdentyState, hData.eTarget, hData.AllExceptionType);

        for (int i = 0; i < m_arrHitMonsters.Count; i++)
        {
            UnityEngine.GameObject oMonster = m_arrHitMonsters[i];
            BaseMonsterScript sMonster = oMonster.GetComponent<BaseMonsterScript>();
            // Equal or lower-level targets use the full hData.Value as the chance. Only this
            // branch shows the child effect on a kill.
            if (m_sBaseData.Lv >= sMonster.Lv)
            {
                if (m_sBattleManager.IsProb((int)hData.Value))
                {
                    //최대 생명력으로 공격
                   
                    sMonster.Damage(m_sMonsterData.AttackType, sMonster.m_sMonsterData.Hp, m_sMonsterData.BaseElement);
                    if (m_sActiveSkill.IsActiveChild)
                    {
                        BaseSkillScript sSkill = oMonster.GetComponent<BaseSkillScript>();

                        sSkill.ActiveChildEffect(sMonster.transform.position, m_sActiveSkill.ActiveChildInfo);
                     
                    }
                    
                }
                else
                {
                    //몬스터 스탯의 체력 30%만큼 감소
                    
                    sMonster.Damage(m_sMonsterData.AttackType, sMonster.m_sMonsterData.Hp * 0.3f, m_sMonsterData.BaseElement);
                }
            }
            else
            {
                // Each level the target has above the hero lowers the chance by 2. For example,
                // Value 30 with the hero at 5 and the target at 10 gives 30 - 10 = 20.
                int LevelGab = sMonster.Lv - m_sBaseData.Lv;
                int prob = (int)(hData.Value) - (LevelGab * 2);
                
                // Floor of 2. A gap of 20 would give 30 - 40 = -10, which becomes 2.
                if (prob <= 2)
                    prob = 2;
                if (prob >= (int)hData.Value)
                    prob = (int)hData.Value;
                if (m_sBattleManager.IsProb(prob))
                {
                    //최대 생명력으로 공격
                    
                    sMonster.Damage(m_sMonsterData.AttackType, sMonster.m_sMonsterData.Hp, m_sMonsterData.BaseElement);
                }
                else
                {
                    //몬스터 스탯의 체력 30%만큼 감소
                    
                    sMonster.Damage(m_sMonsterData.AttackType, sMonster.m_sMonsterData.Hp * 0.3f, m_sMonsterData.BaseElement);
                }
            }
        }
        m_sHeroControl.ReservationDeadCheck();
    }

    /// <summary>
    /// Targets the Warp entry's monsters and starts the timed teleport.
    /// </summary>
    void Warp()
    {
        HeroSkillActive hData = m_sActiveSkill.GetSkillActive(HeroSkillEffectType.Warp);
        TargetSet(hData);

        StartCoroutine(WarpStep(hData));
    }

    /// <summary>
    /// Drops monsters that are mid-attack and towers, then shows child effects. After 0.7 seconds
    /// it hides and protects the hero and the targets. About 1.7 seconds later it teleports the
    /// hero 400 units short of TargetPortal and lines the targets up at the same x. After a shake
    /// it reveals and unprotects them all, roughly 3.1 seconds after the start.
    /// </summary>
    System.Collections.IEnumerator WarpStep(HeroSkillActive hData)
    {
        // The index advances only when a monster is kept, because Remove shifts the next monster
        // into the current slot.
        for (int i = 0; i < m_arrHitMonsters.Count; )
        {
            UnityEngine.GameObject oMonster = m_arrHitMonsters[i];
            BaseMonsterScript sMonster = oMonster.GetComponent<BaseMonsterScript>();

            if (sMonster.m_sBaseData.OnSkillAttack)
            {
                m_arrHitMonsters.Remove(oMonster);
                continue;
            }
            if (sMonster.m_sMonsterData.IsTower)
            {
                m_arrHitMonsters.Remove(oMonster);
                continue;
            }

            ++i;
        }
        yield return null;

        for (int i = 0; i < m_arrHitMonsters.Count; i++)
        {
            UnityEngine.GameObject oMonster = m_arrHitMonsters[i];
            BaseMonsterScript sMonster = oMonster.GetComponent<BaseMonsterScript>();
            BaseSkillScript sSkill = oMonster.GetComponent<BaseSkillScript>();
            if (m_sActiveSkill.IsActiveChild)
            {
                sSkill.ActiveChildEffect(oMonster.transform.position, m_sActiveSkill.ActiveChildInfo);
            }

        }

        yield return new UnityEngine.WaitForSeconds(0.7f);

        m_sHeroControl.ObjAnimation.gameObject.SetActive(false);
        m_sBaseData.IsNoDamage = true;

        for (int i = 0; i < m_arrHitMonsters.Count; i++)
        {
            UnityEngine.GameObject oMonster = m_arrHitMonsters[i];
            oMonster.GetComponent<BaseMonsterScript>().ObjAnimation.gameObject.SetActive(false);
            oMonster.GetComponent<BaseMonsterScript>().m_sBaseData.IsNoDamage = true;
        }

        yield return new UnityEngine.WaitForSeconds(1.0f);
        m_sBattleManager.PlaySkillSound(HeroSkill.WARP, false);
        yield return new UnityEngine.WaitForSeconds(0.7f);

        UnityEngine.Vector3 vPos = m_sHeroControl.TargetPortal.transform.position;

        if (m_sHeroControl.IsFriend())
            vPos.x -= 400.0f;
        else
            vPos.x += 400.0f;


        m_sHeroControl.transform.position = vPos;
        
        for (int i = 0; i < m_arrHitMonsters.Count; i++)
        {
            UnityEngine.GameObject oMonster = m_arrHitMonsters[i];
            if (null != oMonster)
            {
                UnityEngine.Vector3 vMonster = oMonster.transform.position;
                vMonster.x = vPos.x;
                oMonster.transform.position = vMonster;
            }
        }

        m_sControlUi.SetForceTarget(this.gameObject);

        // The child info is cloned so that swapping in strAddName leaves the shared
        // ActiveChildInfo unchanged for later casts.
        ActiveChildInfo aCopy = m_sActiveSkill.ActiveChildInfo.Clone();
        aCopy.strName = aCopy.strAddName;
        ActiveChildEffect(transform.position, aCopy);

        yield return new UnityEngine.WaitForSeconds(0.63f);
        m_sBattleManager.Shake(m_sActiveSkill.CameraInfo.Time, m_sActiveSkill.CameraInfo.Strength, m_sActiveSkill.CameraInfo.strDir);
        yield return new UnityEngine.WaitForSeconds(0.07f);

        m_sHeroControl.ObjAnimation.gameObject.SetActive(true);
        m_sBaseData.IsNoDamage = false;

        for (int i = 0; i < m_arrHitMonsters.Count; i++)
        {
            UnityEngine.GameObject oMonster = m_arrHitMonsters[i];
            oMonster.GetComponent<BaseMonsterScript>().ObjAnimation.gameObject.SetActive(true);
            oMonster.GetComponent<BaseMonsterScript>().m_sBaseData.IsNoDamage = false;
        }
        m_sHeroControl.ReservationDeadCheck();
    }

    /// <summary>
    /// Central targeting. IsAddTarget entries leave the previous list in place. Otherwise the list
    /// is rebuilt from SetTarget, skipping nulls, busy monsters, towers (unless the target is my),
    /// monsters claimed by another caster, those out of range of m_vPlayer and element mismatches.
    /// It stops at Count: with Count 3 and five valid monsters, the first three are kept.
    /// </summary>
    void TargetSet(HeroSkillActive hData)
    {
        if (hData.IsAddTarget)
        {
            return;
        }

        m_arrHitMonsters.Clear();
        int iCnt = 0;
        System.Collections.Generic.List<UnityEngine.GameObject> ArrMonsters = m_sControlSkill.SetTarget(this.gameObject, m_sBaseData.IdentyState, hData.eTarget, hData.AllExceptionType);
        for (int i = 0; i < ArrMonsters.Count; i++)
        {
            UnityEngine.GameObject Monster = ArrMonsters[i];

            if (null == Monster)
                continue;

            BaseMonsterScript sMonster = Monster.GetComponent<BaseMonsterScript>();
            if (TargetType.my != hData.eTarget)
            {
                if (sMonster.m_sBaseData.OnSkillAttack)
                {
                    continue;
                }
                if (sMonster.m_sMonsterData.IsTower)
                {
                    continue;
                }
            }
            // A monster claimed by another caster is skipped. One claimed by this caster stays
            // eligible.
            if (null != sMonster.m_sBaseData.MovingSkillMonster)
            {
                if (this.gameObject != sMonster.m_sBaseData.MovingSkillMonster)
                {
                    continue;
                }
            }
            //각 타입에 따른 거리 체크
            if (false == m_sBattleManager.CheckDistance(m_sControlMonster.IsFriend(), m_vPlayer, Monster.transform.position, hData.Range, hData.IsAllRange))
                continue;

            if (hData.IsContainElement)
            {
                D.log("hData.IsContainElement");
                if (false == IsContainElement(hData.ContainTargetElement, sMonster.m_sMonsterData))
                {
                    continue;
                }
            }
            

            m_arrHitMonsters.Add(Monster);
            iCnt += 1;

            // The check follows the add, so a Count of 0 or less still keeps the first valid
            // monster.
            if (iCnt >= hData.Count)
                break;
        }
    }

    /// <summary>
    /// Claims each target, then knocks it back, passing hData.Value, a fixed 1.0 and the caster's
    /// side.
    /// </summary>
    void ActiveKnockBack(HeroSkillActive hData)
    {
        for (int i = 0; i < m_arrHitMonsters.Count; i++)
        {
            UnityEngine.GameObject oTarget = m_arrHitMonsters[i];

            BaseMonsterScript sMonster = oTarget.GetComponent<BaseMonsterScript>();

            sMonster.m_sBaseData.MovingSkillMonster = this.gameObject;

            m_sControlSkill.KnockBack(oTarget, hData.Value, 1.0f, m_sControlMonster.IsFriend());
        }
    }

    /// <summary>
    /// Claims each target, then calls KnockBackReverse with this caster as the reference object.
    /// </summary>
    void ActiveKnockBackReverse(HeroSkillActive hData)
    {
        for (int i = 0; i < m_arrHitMonsters.Count; i++)
        {
            UnityEngine.GameObject oTarget = m_arrHitMonsters[i];
            BaseMonsterScript sMonster = oTarget.GetComponent<BaseMonsterScript>(); sMonster.m_sBaseData.MovingSkillMonster = this.gameObject;

            m_sControlSkill.KnockBackReverse(this.gameObject, oTarget, hData.Value, 1.0f);
        }
    }

    void ContinueKnockBackReverse(HeroSkillActive hData)
    {
        StartCoroutine(ContinueKnockBackReverseStep(hData));
    }

    /// <summary>
    /// Repeats targeting and a reverse knockback every DotTime until EndTime has passed. The pulse
    /// timer starts at DotTime, so the first frame with a positive deltaTime fires immediately,
    /// unlike ContinueKnockBackStep, whose timer starts at 0.
    /// </summary>
    System.Collections.IEnumerator ContinueKnockBackReverseStep(HeroSkillActive hData)
    {
        hData.EndProgressTime = 0.0f;
        hData.DotProgressTime = hData.DotTime;
        while (hData.EndProgressTime < hData.EndTime)
        {
            hData.EndProgressTime += UnityEngine.Time.deltaTime;
            hData.DotProgressTime += UnityEngine.Time.deltaTime;

            if (hData.DotTime < hData.DotProgressTime)
            {
                hData.DotProgressTime = 0.0f;

                TargetSet(hData);
                ActiveKnockBackReverse(hData);
            }

            yield return null;
        }
        yield return null;
    }


    /// <summary>
    /// Picks the target nearest on x and shrinks the hit list to it. The target loses sMonster.Hp ×
    /// Value; for example, 800 × 0.25 = 200. The hero then gains its own full maximum HP.
    /// </summary>
    void ActiveTakeHp(HeroSkillActive hData)
    {
        HeroSkillData sData = Singleton<DataManager>.Instance.GetHeroSkill(m_sMonsterData.HeroActiveSkill);
        
        bool bTake = false;

        int iPos = -1;
        float fDir = 100000.0f;
        for (int i = 0; i < m_arrHitMonsters.Count; i++)
        {
            UnityEngine.GameObject oMonster = m_arrHitMonsters[i];
            float fDist = UnityEngine.Mathf.Abs(oMonster.transform.position.x - this.transform.position.x);
            if (fDist < fDir)
            {
                fDir = fDist;
                iPos = i;
            }
        }

        if (-1 != iPos)
        {
            UnityEngine.GameObject oTarget = m_arrHitMonsters[iPos];
            m_arrHitMonsters.Clear();

            BaseMonsterScript sMonster = oTarget.GetComponent<BaseMonsterScript>();
            sMonster.MinusHp(sMonster.Hp * hData.Value);
            m_arrHitMonsters.Add(oTarget);

            bTake = true;

            if (bTake)
            {
                m_sHeroControl.AddHp(m_sMonsterData.Hp);
                D.log("takehph");
                m_sBattleManager.PlayGameSound(SfxGame.HpDamage);
            }
        }
    }

    /// <summary>
    /// True only when the target is strictly left of the base on x. Equal x returns false.
    /// </summary>
    bool IsBack(UnityEngine.Vector3 vBase, UnityEngine.Vector3 vTarget)
    {
        if (vBase.x > vTarget.x)
            return true;
        return false;
    }

    /// <summary>
    /// While under the entry's Count, it creates one clone through the matching side's manager call
    /// and sends it EffectClone. The clone is placed within 20 units on x and the counter rises,
    /// which CanSkill checks next time.
    /// </summary>
    void ActiveClone(HeroSkillActive hData)
    {
        if (hData.Count > m_iClone)
        {
            if (m_sHeroControl.IsFriend())
            {
                UnityEngine.GameObject oObj = m_sBattleManager.PressCreateHero(m_sMonsterData, true, false);
                oObj.SendMessage("EffectClone");
                UnityEngine.Vector3 vPos = transform.localPosition;
                vPos.x += UnityEngine.Random.Range(-20.0f, 20.0f);
                oObj.transform.localPosition = vPos;
                m_iClone += 1;
            }
            else
            {
                // The enemy branch returns without cloning or counting when monster data is
                // missing.
                if (m_sMonsterData == null)
                    return;
                UnityEngine.GameObject oObj = m_sBattleManager.CloneEnemyHero(m_sMonsterData);
                oObj.SendMessage("EffectClone");
                UnityEngine.Vector3 vPos = transform.localPosition;
                vPos.x += UnityEngine.Random.Range(-20.0f, 20.0f);
                oObj.transform.localPosition = vPos;
                m_iClone += 1;
            }
        }
    }
    /// <summary>
    /// Loops the walk animation on track 0.
    /// </summary>
    public void EffectCloneView()
    {
        m_sHeroControl.ObjAnimation.state.SetAnimation(0, "walk", true);
    }

    /// <summary>
    /// Puts a damage-over-time effect on every target, using this caster's current attack as a
    /// snapshot and hData.Value as both DotValue and fValue. DotProgressTime starts at 1.0. The
    /// attack sound plays once if anything was hit.
    /// </summary>
    void ActiveDot(HeroSkillActive hData)
    {
        HeroSkillData sData = Singleton<DataManager>.Instance.GetHeroSkill(m_sMonsterData.HeroActiveSkill);

        for (int i = 0; i < m_arrHitMonsters.Count; i++)
        {
            UnityEngine.GameObject oTarget = m_arrHitMonsters[i];
            BaseMonsterScript sMonster = oTarget.GetComponent<BaseMonsterScript>();

            SkillEffectData pEffect = new SkillEffectData();
            pEffect.eType = DamageSkillEffect.Dot;

            pEffect.oSender = this.gameObject;
            pEffect.EndTime = hData.EndTime;
            pEffect.DotTime = hData.DotTime;
            pEffect.DotProgressTime = 1.0f;
            pEffect.DotValue = hData.Value;
            pEffect.Attack = m_sBaseData.Attack;
            pEffect.IsDot = true;
            pEffect.fValue = hData.Value;
            sMonster.ControlSkill.AddSkillEffect(pEffect);
        }
        if(0 < m_arrHitMonsters.Count)
            m_sBattleManager.PlayAttackSound(true, DNA.D);
    }

    /// <summary>
    /// Puts an attack speed effect with the entry's timings and value on every target.
    /// </summary>
    void ActiveAtkSpd(HeroSkillActive hData)
    {
        HeroSkillData sData = Singleton<DataManager>.Instance.GetHeroSkill(m_sMonsterData.HeroActiveSkill);
        for (int i = 0; i < m_arrHitMonsters.Count; i++)
        {
            UnityEngine.GameObject oTarget = m_arrHitMonsters[i];
            BaseMonsterScript sMonster = oTarget.GetComponent<BaseMonsterScript>();

            SkillEffectData pEffect = new SkillEffectData();
            pEffect.eType = DamageSkillEffect.AtkSpd;

            pEffect.oSender = this.gameObject;
            pEffect.EndTime = hData.EndTime;
            pEffect.DotTime = hData.DotTime;

            pEffect.fValue = hData.Value;
            sMonster.ControlSkill.AddSkillEffect(pEffect);
        }
    }

    /// <summary>
    /// AtkRate entries become DamageSkillEffect.Atk effects and carry the IsNoEffectAbility flag
    /// through.
    /// </summary>
    void ActiveAtkRate(HeroSkillActive hData)
    {
        HeroSkillData sData = Singleton<DataManager>.Instance.GetHeroSkill(m_sMonsterData.HeroActiveSkill);
        
        for (int i = 0; i < m_arrHitMonsters.Count; i++)
        {
            UnityEngine.GameObject oTarget = m_arrHitMonsters[i];
            BaseMonsterScript sMonster = oTarget.GetComponent<BaseMonsterScript>();

            SkillEffectData pEffect = new SkillEffectData();
            pEffect.eType = DamageSkillEffect.Atk;

            pEffect.oSender = this.gameObject;
            pEffect.EndTime = hData.EndTime;
            pEffect.DotTime = hData.DotTime;
            pEffect.fValue = hData.Value;
            pEffect.IsNoEffectAbility = hData.IsNoEffectAbility;
            sMonster.ControlSkill.AddSkillEffect(pEffect);
        }
    }

    /// <summary>
    /// Puts a movement speed effect with the entry's timings and value on every target.
    /// </summary>
    void ActiveSpd(HeroSkillActive hData)
    {
        HeroSkillData sData = Singleton<DataManager>.Instance.GetHeroSkill(m_sMonsterData.HeroActiveSkill);
        
        for (int i = 0; i < m_arrHitMonsters.Count; i++)
        {
            UnityEngine.GameObject oTarget = m_arrHitMonsters[i];
            BaseMonsterScript sMonster = oTarget.GetComponent<BaseMonsterScript>();

            SkillEffectData pEffect = new SkillEffectData();
            pEffect.eType = DamageSkillEffect.Spd;

            pEffect.oSender = this.gameObject;
            pEffect.EndTime = hData.EndTime;
            pEffect.DotTime = hData.DotTime;

            pEffect.fValue = hData.Value;
            sMonster.ControlSkill.AddSkillEffect(pEffect);
        }
    }

    /// <summary>
    /// Puts a revival effect with the entry's timings and value on every target.
    /// </summary>
    void ActiveRevival(HeroSkillActive hData)
    {
        for (int i = 0; i < m_arrHitMonsters.Count; i++)
        {
            UnityEngine.GameObject oTarget = m_arrHitMonsters[i];
            BaseMonsterScript sMonster = oTarget.GetComponent<BaseMonsterScript>();

            SkillEffectData pEffect = new SkillEffectData();
            pEffect.eType = DamageSkillEffect.Revival;

            pEffect.oSender = this.gameObject;
            pEffect.EndTime = hData.EndTime;
            pEffect.DotTime = hData.DotTime;

            pEffect.fValue = hData.Value;
            sMonster.ControlSkill.AddSkillEffect(pEffect);
        }
    }

    /// <summary>
    /// Flips each eligible target's identity. The Flip effect is added, IsTurnIdenty is set and
    /// SkillSongStateChange runs. Targets whose state cannot change are removed, and i is stepped
    /// back so the monster shifted into that slot is not skipped.
    /// </summary>
    void ActiveFlip(HeroSkillActive hData)
    {
        for (int i = 0; i < m_arrHitMonsters.Count; i++)
        {
            UnityEngine.GameObject oTarget = m_arrHitMonsters[i];
            BaseMonsterScript sMonster = oTarget.GetComponent<BaseMonsterScript>();

            if (sMonster.IsStateNotChange())
            {
                m_arrHitMonsters.Remove(oTarget);
                i--;
                continue;
            }

            SkillEffectData pEffect = new SkillEffectData();
            pEffect.eType = DamageSkillEffect.Flip;

            pEffect.oSender = this.gameObject;
            pEffect.EndTime = hData.EndTime;
            pEffect.DotTime = hData.DotTime;

            pEffect.fValue = hData.Value;

            sMonster.ControlSkill.AddSkillEffect(pEffect);
            sMonster.ControlSkill.m_sBaseData.IsTurnIdenty = true;
            sMonster.ControlSkill.SkillSongStateChange();
        }
    }

    void ActiveContinueKnockBack(HeroSkillActive hData)
    {
        StartCoroutine(ContinueKnockBackStep(hData));
    }

    /// <summary>
    /// Retargets and knocks back every DotTime until EndTime. Both timers reset at the start, so
    /// the first pulse comes after one DotTime.
    /// </summary>
    System.Collections.IEnumerator ContinueKnockBackStep(HeroSkillActive hData)
    {
        hData.DotProgressTime = 0.0f;
        hData.EndProgressTime = 0.0f;
        while (hData.EndProgressTime < hData.EndTime)
        {
            hData.EndProgressTime += UnityEngine.Time.deltaTime;
            hData.DotProgressTime += UnityEngine.Time.deltaTime;
            if (hData.DotTime < hData.DotProgressTime)
            {
                hData.DotProgressTime = 0.0f;
                TargetSet(hData);
                ActiveKnockBack(hData);
            }
            yield return null;
        }
    }

    void ActiveContinueAtkSpd(HeroSkillActive hData)
    {
        StartCoroutine(ContinueAtkSpdStep(hData));
    }

    /// <summary>
    /// Each frame until EndTime, the code retargets and re-sends a one-second attack speed effect.
    /// Targets keep the buff while they stay in range, and the last copy can outlast EndTime by up
    /// to a second.
    /// </summary>
    System.Collections.IEnumerator ContinueAtkSpdStep(HeroSkillActive hData)
    {
        hData.EndProgressTime = 0.0f;
        while (hData.EndProgressTime < hData.EndTime)
        {
            hData.EndProgressTime += UnityEngine.Time.deltaTime;

            TargetSet(hData);

            for (int i = 0; i < m_arrHitMonsters.Count; i++)
            {
                UnityEngine.GameObject oMonster = m_arrHitMonsters[i];
                BaseMonsterScript sMonster = oMonster.GetComponent<BaseMonsterScript>();

                
                SkillEffectData sEffectData = new SkillEffectData();
                sEffectData.eType = DamageSkillEffect.AtkSpd;

                sEffectData.oSender = this.gameObject;
                sEffectData.EndTime = 1.0f;
                sEffectData.DotTime = hData.DotTime;

                sEffectData.fValue = hData.Value;
                sMonster.ControlSkill.AddSkillEffect(sEffectData);
            }
            yield return null;
        }
    }
    void ActiveContinueSpd(HeroSkillActive hData)
    {
        StartCoroutine(ContinueSpdStep(hData));
    }

    /// <summary>
    /// Same per-frame refresh for movement speed. When AddSkillEffect reports success, the label
    /// and damage child effects from the cached skill also play on that target.
    /// </summary>
    System.Collections.IEnumerator ContinueSpdStep(HeroSkillActive hData)
    {
        hData.EndProgressTime = 0.0f;

        while (hData.EndProgressTime < hData.EndTime)
        {
            hData.EndProgressTime += UnityEngine.Time.deltaTime;

            TargetSet(hData);

            for (int i = 0; i < m_arrHitMonsters.Count; i++)
            {
                UnityEngine.GameObject oMonster = m_arrHitMonsters[i];
                BaseMonsterScript sMonster = oMonster.GetComponent<BaseMonsterScript>();

                
                SkillEffectData sEffectData = new SkillEffectData();
                sEffectData.eType = DamageSkillEffect.Spd;

                sEffectData.oSender = this.gameObject;
                sEffectData.EndTime = 1.0f;
                sEffectData.DotTime = hData.DotTime;

                sEffectData.fValue = hData.Value;
                if (sMonster.ControlSkill.AddSkillEffect(sEffectData))
                {
                    if (m_sActiveSkill.IsLabelEffect)
                    {
                        BaseSkillScript sEffectLabel = oMonster.GetComponent<BaseSkillScript>();
                        sEffectLabel.EffectLabel(m_sActiveSkill.strLabelEffect);
                    }
                    if (m_sActiveSkill.IsDamageChild)
                    {
                        for (int iDamage = 0; iDamage < m_sActiveSkill.ListDamageChild.Count; iDamage++)
                        {
                            DamageChildInfo dInfo = m_sActiveSkill.ListDamageChild[iDamage];
                            BaseSkillScript sEffect = oMonster.GetComponent<BaseSkillScript>();
                            if (dInfo.IsDir)
                            {
                                bool bBack = IsBack(this.transform.position, oMonster.transform.position);
                                dInfo.IsRotate = bBack;
                            }
                            sEffect.DamageChildEffect(oMonster, dInfo);
                        }
                    }
                }
            }

            yield return null;
        }
    }

    /// <summary>
    /// Puts a defence effect with the entry's value on every target. No DotTime is set.
    /// </summary>
    void ActiveDef(HeroSkillActive hData)
    {
        for (int i = 0; i < m_arrHitMonsters.Count; i++)
        {
            UnityEngine.GameObject oTarget = m_arrHitMonsters[i];
            BaseMonsterScript sMonster = oTarget.GetComponent<BaseMonsterScript>();

            SkillEffectData pEffect = new SkillEffectData();
            pEffect.eType = DamageSkillEffect.Def;
            pEffect.oSender = this.gameObject;
            pEffect.EndTime = hData.EndTime;
            pEffect.fValue = hData.Value;
            pEffect.IsNoEffectAbility = hData.IsNoEffectAbility;
            sMonster.ControlSkill.AddSkillEffect(pEffect);
        }
    }

    /// <summary>
    /// Adds an Alpha effect to itself, draws itself at half opacity and sets DamageImmune. The hit
    /// list is not used.
    /// </summary>
    void ActiveAlpha(HeroSkillActive hData)
    {
        //본인한테 사용
        SkillEffectData pEffect = new SkillEffectData();
        pEffect.eType = DamageSkillEffect.Alpha;

        pEffect.EndTime = hData.EndTime;
        pEffect.oSender = this.gameObject;
        AddSkillEffect(pEffect);

        m_sControlMonster.SetColor(new UnityEngine.Color(1.0f, 1.0f, 1.0f, 0.5f));
        m_sBaseData.DamageImmune = true;
    }

    /// <summary>
    /// Puts a one-time Time effect on every target. When the caster is on the friendly side, the
    /// battle is also paused for EndTime.
    /// </summary>
    void ActiveTimeStop(HeroSkillActive hData)
    {
        //정지 시키는 용도
        for (int i = 0; i < m_arrHitMonsters.Count; i++)
        {
            UnityEngine.GameObject oTarget = m_arrHitMonsters[i];
            BaseMonsterScript sMonster = oTarget.GetComponent<BaseMonsterScript>();

            SkillEffectData pEffect = new SkillEffectData();

            pEffect.oSender = this.gameObject;
            pEffect.eType = DamageSkillEffect.Time;

            pEffect.EndTime = hData.EndTime;

            pEffect.IsOnce = true;
            sMonster.ControlSkill.AddSkillEffect(pEffect);
        }

        if (m_sControlMonster.IsFriend())
        {
            m_sBattleManager.SetPause(true, hData.EndTime);
        }
    }

    /// <summary>
    /// Stuns each target for EndTime. Targets whose state cannot change are removed from the list,
    /// and i is stepped back so the shifted monster is not skipped.
    /// </summary>
    void ActiveStun(HeroSkillActive hData)
    {
        //정지 시키는 용도
        for (int i = 0; i < m_arrHitMonsters.Count; i++)
        {
            UnityEngine.GameObject oTarget = m_arrHitMonsters[i];
            BaseMonsterScript sMonster = oTarget.GetComponent<BaseMonsterScript>();
            if (sMonster.IsStateNotChange())
            {
                m_arrHitMonsters.Remove(oTarget);
                i--;
                continue;
            }

            sMonster.SetState(MONSTERSTATE.STUN, hData.EndTime);
        }
    }


    /// <summary>
    /// Confuses each target for EndTime, removing unchangeable targets in the same way as
    /// ActiveStun.
    /// </summary>
    void ActiveConfuse(HeroSkillActive hData)
    {
        for (int i = 0; i < m_arrHitMonsters.Count; i++)
        {
            UnityEngine.GameObject oTarget = m_arrHitMonsters[i];
            BaseMonsterScript sMonster = oTarget.GetComponent<BaseMonsterScript>();

            if (sMonster.IsStateNotChange())
            {
                m_arrHitMonsters.Remove(oTarget);
                i--;
                continue;
            }

            sMonster.SetState(MONSTERSTATE.CONFUSION, hData.EndTime);
        }
    }

    /// <summary>
    /// The heal scales with the caster's maximum HP, not the target's. For example, 3000 × 0.1
    /// gives each target +300.
    /// </summary>
    void ActiveHeal(HeroSkillActive hData)
    {
        for (int i = 0; i < m_arrHitMonsters.Count; i++)
        {
            UnityEngine.GameObject oMonster = m_arrHitMonsters[i];
            BaseMonsterScript sMonster = oMonster.GetComponent<BaseMonsterScript>();
            BaseSkillScript sSkill = oMonster.GetComponent<BaseSkillScript>();
            sMonster.AddHp(m_sMonsterData.Hp * hData.Value);

        }
    }

    /// <summary>
    /// Self-only: adds a one-time StunSkill effect and sets AlwaysStun.
    /// </summary>
    void ActiveStunSkill(HeroSkillActive hData)
    {
        SkillEffectData pEffect = new SkillEffectData();
        pEffect.eType = DamageSkillEffect.StunSkill;

        pEffect.oSender = this.gameObject;
        pEffect.EndTime = hData.EndTime;
        pEffect.IsOnce = true;
        AddSkillEffect(pEffect);

        m_sBaseData.AlwaysStun = true;
    }

    /// <summary>
    /// Self-only: adds a one-time SplashSkill effect and sets IsSplash.
    /// </summary>
    void ActiveSplashSkill(HeroSkillActive hData)
    {
        SkillEffectData pEffect = new SkillEffectData();
        pEffect.eType = DamageSkillEffect.SplashSkill;

        pEffect.oSender = this.gameObject;
        pEffect.EndTime = hData.EndTime;
        pEffect.IsOnce = true;
        AddSkillEffect(pEffect);

        m_sBaseData.IsSplash = true;
    }

    /// <summary>
    /// Self-only reflect effect with the entry's value. The hit list is not used.
    /// </summary>
    void ActiveReflectRate(HeroSkillActive hData)
    {
        SkillEffectData pEffect = new SkillEffectData();
        pEffect.eType = DamageSkillEffect.ReflectRate;

        pEffect.fValue = hData.Value;
        pEffect.oSender = this.gameObject;
        pEffect.EndTime = hData.EndTime;
        AddSkillEffect(pEffect);
    }

    /// <summary>
    /// Self-only critical effect with the entry's value. The hit list is not used.
    /// </summary>
    void ActiveCriRate(HeroSkillActive hData)
    {
        SkillEffectData pEffect = new SkillEffectData();
        pEffect.eType = DamageSkillEffect.Cri;

        pEffect.fValue = hData.Value;
        pEffect.oSender = this.gameObject;
        pEffect.EndTime = hData.EndTime;
        AddSkillEffect(pEffect);
    }

    /// <summary>
    /// Puts a MonsterSkillRate effect with the entry's value on every target.
    /// </summary>
    void ActiveNormalSkillRate(HeroSkillActive hData)
    {
        for (int i = 0; i < m_arrHitMonsters.Count; i++)
        {
            UnityEngine.GameObject oTarget = m_arrHitMonsters[i];
            BaseMonsterScript sMonster = oTarget.GetComponent<BaseMonsterScript>();

            SkillEffectData pEffect = new SkillEffectData();
            pEffect.eType = DamageSkillEffect.MonsterSkillRate;

            pEffect.fValue = hData.Value;
            pEffect.oSender = this.gameObject;
            pEffect.EndTime = hData.EndTime;
            sMonster.ControlSkill.AddSkillEffect(pEffect);
        }
    }

    /// <summary>
    /// Puts a MonsterSkillDamage effect with the entry's value on every target.
    /// </summary>
    void ActiveNormalSkillDamage(HeroSkillActive hData)
    {
        for (int i = 0; i < m_arrHitMonsters.Count; i++)
        {
            UnityEngine.GameObject oTarget = m_arrHitMonsters[i];
            BaseMonsterScript sMonster = oTarget.GetComponent<BaseMonsterScript>();

            SkillEffectData pEffect = new SkillEffectData();
            pEffect.eType = DamageSkillEffect.MonsterSkillDamage;

            pEffect.fValue = hData.Value;
            pEffect.oSender = this.gameObject;
            pEffect.EndTime = hData.EndTime;
            sMonster.ControlSkill.AddSkillEffect(pEffect);
        }
    }


    /// <summary>
    /// Adds a PassDamage effect to itself and sets IsDamagePass.
    /// </summary>
    void ActivePassDamage(HeroSkillActive hData)
    {
        //본인한테 사용
        SkillEffectData pEffect = new SkillEffectData();
        pEffect.eType = DamageSkillEffect.PassDamage;

        pEffect.oSender = this.gameObject;
        pEffect.EndTime = hData.EndTime;
        AddSkillEffect(pEffect);

        m_sBaseData.IsDamagePass = true;
    }

    /// <summary>
    /// Puts an AvoidDamage effect with the entry's timings on every target. Unlike the other
    /// handlers, it sets no oSender.
    /// </summary>
    void ActiveNoDamage(HeroSkillActive hData)
    {
        for (int i = 0; i < m_arrHitMonsters.Count; i++)
        {
            UnityEngine.GameObject oTarget = m_arrHitMonsters[i];
            BaseMonsterScript sMonster = oTarget.GetComponent<BaseMonsterScript>();

            SkillEffectData pEffect = new SkillEffectData();
            pEffect.eType = DamageSkillEffect.AvoidDamage;
            pEffect.DotTime = hData.DotTime;
            pEffect.EndTime = hData.EndTime;
            sMonster.ControlSkill.AddSkillEffect(pEffect);
        }
    }
}
