/*
 * Chooses what a monster attacks and deals its basic hit damage. CanAttack answers yes or no by
 * rebuilding the candidate lists from the skill controller's enemy list. CollectHit keeps or drops
 * the current m_oTarget on the BaseMonsterScript, picks a new one in priority order, and falls
 * back to the enemy portal through the AttackPortal flag. HitMonster and HitPortal then apply the
 * damage. The four target lists are scratch state that the Collect methods clear and refill.
 * CollectFirstRangeMonster reads ListFirstTarget, so CollectFirstAttack must run before it.
 * SetManager, then SetMonsterData, must be called before anything else.
 */
using UnityEngine;
using System.Collections.Generic;

public class MonsterAttack : MonoBehaviour {

	private ControlBattleScript			      m_sManager = null;
	private BaseMonsterScript			          m_sBaseMonster = null;
	private ControlSkillScript			        m_sSkillManager = null;
	private BaseMonsterData				          m_sBaseData = null;
  private MonsterData                     m_sMonsterData = null;

  /// <summary>
  /// ListFirstTarget holds living, non-hero enemies of the preferred DNA that BackCheck does not
  /// reject. ListFirstRangeTarget keeps only those of them within attack range.
  /// </summary>
  List<GameObject>                        ListFirstTarget     = new List<GameObject>();
  List<GameObject>                        ListRangeTarget     = new List<GameObject>();
  List<GameObject>                        ListDefenceTarget   = new List<GameObject>();
  List<GameObject>                        ListFirstRangeTarget= new List<GameObject>();

  public void SetManager(ControlBattleScript sManager, BaseMonsterScript sBase)
  {
    m_sManager = sManager;
    m_sBaseMonster = sBase;
    m_sSkillManager = sManager.ControlSkill;
    m_sBaseData = sBase.m_sBaseData;
  }

  public void SetMonsterData()
  {
    m_sMonsterData = m_sBaseMonster.m_sMonsterData;
  }

  /// <summary>
  /// A fixed cycle of preferred prey: C prefers A, A prefers B, and B prefers D. Any other value, D
  /// included, prefers C.
  /// </summary>
  public DNA GetFirstTarget(DNA dAttack)
  {
    if (DNA.C == dAttack)  return DNA.A;
    if (DNA.A == dAttack)  return DNA.B;
    if (DNA.B == dAttack)  return DNA.D;

    return DNA.C;
  }

  void CollectFirstAttack(List<GameObject> ListRangeTarget, DNA targetDna, bool bHit)
  {
    ListFirstTarget.Clear();
    for (int j = 0; j < ListRangeTarget.Count; ++j)
    {
      GameObject oTarget = ListRangeTarget[j];
      if (null == oTarget) continue;

      BaseMonsterScript sScript = oTarget.GetComponent<BaseMonsterScript>();
      if (sScript.IsDead()) continue;
      // A target is skipped whenever BackCheck returns true for this side, this position and the
      // target's position.
      if (m_sManager.BackCheck( m_sBaseMonster.IsFriend(), GetPos(), sScript.transform.position ) ) continue;

      if (targetDna == sScript.m_sMonsterData.BaseDna )
      {
        // Heroes are never added to the preferred list, even when their DNA matches.
        if (MONSTERTYPE.HERO == sScript.m_sMonsterData.ViewType) continue;
        ListFirstTarget.Add(sScript.gameObject);
      }
    }
  }

  void CollectDefenceMonster()
  {
    ListDefenceTarget.Clear();

    List<GameObject> ListCrash = m_sSkillManager.GetEnemyMonsters(m_sBaseData.IdentyState, true);
    for (int j = 0; j < ListCrash.Count; ++j)
    {
      GameObject oTarget = ListCrash[j];
      if (null == oTarget) continue;

      BaseMonsterScript sScript = oTarget.GetComponent<BaseMonsterScript>();
      if (sScript.IsDead()) continue;

      Vector3 vPos = oTarget.transform.position;
      // A defence target must be flagged IsTowerTarget and also lie within the plain, unwidened
      // attack range.
      if (sScript.IsTowerTarget && m_sManager.CheckDistance( m_sBaseMonster.IsFriend(), GetPos(), vPos, m_sBaseMonster.GetRange(), false ) )
      {
        ListDefenceTarget.Add(oTarget);
      }                                      
    }
  }

  void CollectRangeMonster(bool bAdd = false)
  {
    ListRangeTarget.Clear();

    List<GameObject> ListCrash = m_sSkillManager.GetEnemyMonsters(m_sBaseData.IdentyState, true);
    for (int j = 0; j < ListCrash.Count; ++j)
    {
      GameObject oTarget = ListCrash[j];
      if (null == oTarget) continue;

      BaseMonsterScript sScript = oTarget.GetComponent<BaseMonsterScript>();
      if (sScript.IsDead()) continue;

      // bAdd widens the search by ten percent, so a range of 200 collects enemies up to 220 away.
      float fAdd = 1f;
      if( bAdd )  fAdd = 1.1f;

      Vector3 vPos = oTarget.transform.position;
      if(m_sManager.CheckDistance(m_sBaseMonster.IsFriend(), GetPos(), vPos, m_sBaseMonster.GetRange()*fAdd, false) )
      {
        ListRangeTarget.Add(sScript.gameObject);
      }
    }
  }

  void CollectFirstRangeMonster()
  {
    ListFirstRangeTarget.Clear();
    for (int j = 0; j < ListFirstTarget.Count; ++j)
    {
      GameObject oTarget = ListFirstTarget[j];
      if (null == oTarget) continue;

      BaseMonsterScript sScript = oTarget.GetComponent<BaseMonsterScript>();
      if (sScript.IsDead()) continue;

      Vector3 vPos = oTarget.transform.position;
      // This check uses the plain range even when CollectRangeMonster was widened.
      if(m_sManager.CheckDistance(m_sBaseMonster.IsFriend(), GetPos(), vPos, m_sBaseMonster.GetRange(), false) )
      {
        ListFirstRangeTarget.Add(sScript.gameObject);
      }
    }
  }

  Vector3 GetPos()
  {
    return m_sBaseMonster.transform.position;
  }

  bool IsOnTargetMonster()
  {
    if (0 < ListRangeTarget.Count) return true;
    if (0 < ListDefenceTarget.Count) return true;
    if (0 < ListFirstRangeTarget.Count) return true;

    return false;
  }

  /// <summary>
  /// This check leaves ListRangeTarget out. Once preferred prey exists anywhere, ordinary enemies
  /// in range are not enough reason to attack.
  /// </summary>
  bool IsCtypeOnFirstMonster()
  {
    if (0 < ListDefenceTarget.Count) return true;
    if (0 < ListFirstRangeTarget.Count) return true;

    return false;
  }

  public bool CanAttack()
  {
    DNA dAttack = GetFirstTarget(m_sMonsterData.BaseDna);

    bool bFind = false;
    // Only normal-type DNA C monsters look for preferred prey, and they search the whole enemy
    // list, not only enemies in range. Finding any prey sets IsDnaCSpeedUp and switches to run;
    // finding none clears it and walks.
    if (DNA.C == m_sMonsterData.BaseDna && MONSTERTYPE.NORMAL == m_sMonsterData.ViewType)
    {
      List<GameObject> ListCrash = m_sSkillManager.GetEnemyMonsters(m_sBaseData.IdentyState, true);
      CollectFirstAttack(ListCrash, dAttack, false);

      if (0 == ListFirstTarget.Count)
      {
        m_sBaseData.IsDnaCSpeedUp = false;
        m_sBaseMonster.SetAnimation("walk");
      }
      else
      {
        m_sBaseData.IsDnaCSpeedUp = true;
        m_sBaseMonster.SetAnimation("run");
        bFind = true;
      }
    }

    CollectRangeMonster();
    CollectDefenceMonster();
    CollectFirstRangeMonster();
    // When prey was found, the monster attacks only if a defence target or an in-range preferred
    // target exists. Otherwise any of the three lists is enough. Failing both, the portal within
    // plain range sets AttackPortal and also returns true.
    if (bFind)
    {
      if (IsCtypeOnFirstMonster()) return true;
    }
    else if (IsOnTargetMonster()) return true;

    Vector3 vPos = m_sBaseMonster.TargetPortal.transform.position;
    if (m_sManager.CheckDistance(m_sBaseMonster.IsFriend(), GetPos(), vPos, m_sBaseMonster.GetRange(), false))
    {
      m_sBaseData.AttackPortal = true;
      return true;
    }

    return false;
  }

  public void  CollectHit( bool bHit= false)
  {
    // Normal DNA A monsters drop their target on every hit, so they pick a fresh one each time.
    if (MONSTERTYPE.NORMAL == m_sMonsterData.ViewType && DNA.A == m_sMonsterData.BaseDna)
    {
      m_sBaseMonster.m_oTarget = null;
    }

    if (null != m_sBaseMonster.m_oTarget)
    {
      BaseMonsterScript sTarget = m_sBaseMonster.m_oTarget.GetComponent<BaseMonsterScript>();
      if (sTarget.IsDead())
      {
        m_sBaseMonster.m_oTarget = null;
      }
      else
      {
        Vector3 vTargetPos = m_sBaseMonster.m_oTarget.transform.position;
        // A current target is kept until it dies or moves past twice the attack range. With range
        // 200, a target 350 away stays (the limit is 400), while new targets must be within 200.
        if (false == m_sManager.CheckDistance(m_sBaseMonster.IsFriend(), GetPos(), vTargetPos, m_sBaseMonster.GetRange() * 2f, false))
        {
          m_sBaseMonster.m_oTarget = null;
        }
      }
    }

    // If the portal is already being attacked, a surviving target turns portal mode off. With no
    // target, the portal is checked again at plain range.
    if (m_sBaseData.AttackPortal)
    {
      if (null != m_sBaseMonster.m_oTarget)
      {
        m_sBaseData.AttackPortal = false;
      }
    }
    else if (null == m_sBaseMonster.m_oTarget)
    {
      Vector3 vPos = m_sBaseMonster.TargetPortal.transform.position;
      if (m_sManager.CheckDistance(m_sBaseMonster.IsFriend(), GetPos(), vPos, m_sBaseMonster.GetRange(), false))
      {
        m_sBaseData.AttackPortal = true;
      }
      else
      {
        m_sBaseData.AttackPortal = false;
      }
    }

    if (null == m_sBaseMonster.m_oTarget)
    {
      CollectRangeMonster(bHit);
      CollectDefenceMonster();

      DNA dAttack = GetFirstTarget(m_sMonsterData.BaseDna);

      CollectFirstAttack(ListRangeTarget, dAttack, true);
      CollectFirstRangeMonster();
      // Priority when choosing: the preferred case takes the first entry of ListFirstTarget, then
      // a defence target, then any enemy in range. Each pick clears AttackPortal and returns.
      if (IsOnTargetMonster())
      {
        if (0 < ListFirstRangeTarget.Count)
        {
          m_sBaseMonster.m_oTarget = ListFirstTarget[0];
          m_sBaseData.AttackPortal = false;
          return;
        }
        else if (0 < ListDefenceTarget.Count)
        {
          m_sBaseMonster.m_oTarget = ListDefenceTarget[0];
          m_sBaseData.AttackPortal = false;
          return;
        }
        else if (0 < ListRangeTarget.Count)
        {
          m_sBaseMonster.m_oTarget = ListRangeTarget[0];
          m_sBaseData.AttackPortal = false;
          return;
        }
      }

      // With no target found, the portal counts at 1.5 times the range, which is wider than the
      // check in CanAttack.
      Vector3 vPos = m_sBaseMonster.TargetPortal.transform.position;
      if (m_sManager.CheckDistance(m_sBaseMonster.IsFriend(), GetPos(), vPos, m_sBaseMonster.GetRange()*1.5f, false))
      {
        m_sBaseData.AttackPortal = true;
      }
      else
      {
        m_sBaseData.AttackPortal = false;
      }
    }
  }

  public bool OnPortalTarget()
  {
    Vector3 vPos = m_sBaseMonster.TargetPortal.transform.position;
    if (m_sManager.CheckDistance(m_sBaseMonster.IsFriend(), GetPos(), vPos, m_sBaseMonster.GetRange(), false))
    {
      return true;
    }
    return false;
  }

  public void HitMonster(GameObject oMonster)
  {
    bool bCritical = false;
    // The critical roll passes Critical to IsProb truncated to an int.
    if (m_sManager.IsProb((int)m_sBaseData.Critical))
    {
      bCritical = true;
    }

    if (null != oMonster)
    {
      BaseMonsterScript sTarget = oMonster.GetComponent<BaseMonsterScript>();

      // Worked example: Attack 100 with an attack rate of 1.5 gives 150. A critical multiplier of
      // 2 makes it 300, and a Defence of 40 leaves 260. Any result of 1 or less is raised to 1.
      float fDamage = m_sBaseData.Attack;
      MonsterData sTagetData = sTarget.GetMonsterData();
      float fAttackRate = Singleton<GameManager>.Instance.AttackRate(m_sMonsterData, sTagetData, sTagetData.IsTower );
      fDamage *= fAttackRate;

      if (bCritical)  fDamage *= m_sBaseData.CritalDamage;

      fDamage -= sTarget.m_sBaseData.Defence;

      if (1f >= fDamage) fDamage = 1f;

      // Normal skills get the final damage before the target's Damage call applies it.
      m_sBaseMonster.ControlSkill.PlayNormalSkill(fDamage, oMonster);
      m_sBaseMonster.ControlSkill.PlayDamageSkill( oMonster);
      ElementAttackState eElementState = Singleton<GameManager>.Instance.ElementWin(m_sMonsterData.BaseElement, sTagetData.BaseElement, m_sMonsterData.GetSameElement());
      sTarget.Damage(m_sMonsterData.AttackType, fDamage, m_sMonsterData.BaseElement, bCritical, eElementState);

      m_sManager.PlayAttackSound(bCritical, m_sMonsterData.BaseDna);

      // A reflecting target hurts the attacker by the attacker's own max Hp times ReflectRate,
      // through NoEffectDamage, and shows a 2 second Reflect effect. Normal DNA A attackers are
      // spared when IsReflectApproch is set.
      if (sTarget.m_sBaseData.IsReflect)
      {
        if (sTarget.m_sBaseData.IsReflectApproch && MONSTERTYPE.NORMAL == m_sMonsterData.ViewType && DNA.A == m_sMonsterData.BaseDna)
        {
          return;
        }
        else
        {
          DamageChildInfo sChild = new DamageChildInfo();
          sChild.strName = "Reflect";
          sChild.EndTime = 2f;

          m_sBaseMonster.ControlSkill.DamageChildEffect(m_sBaseMonster.gameObject, sChild);

          m_sBaseMonster.NoEffectDamage(m_sMonsterData.Hp * sTarget.m_sBaseData.ReflectRate, true);
        }
      }
    }
  }

  public virtual  void  HitPortal()
  {
    m_sManager.PlayAttackSound(false, m_sMonsterData.BaseDna);

    m_sManager.EffectPortal(m_sBaseMonster.TargetPortal, m_sMonsterData.AttackType);

    // Portal damage is Attack times a per-DNA rate from DataManager, with no defence or critical
    // applied.
    float fP = Singleton<DataManager>.Instance.GetPortalAttackRate(m_sMonsterData.BaseDna);

    m_sManager.HitPortal(m_sBaseData.IdentyState, m_sBaseData.Attack * fP);
  }
}
