/*
 * Runs a monster whose skill controller is a NormalSkillScript added in OnAwake. OnStart wires
 * that controller, plays the spawn effect, loads the contained skills and adds a marker effect for
 * bosses. Spine animation callbacks drive combat: the attack animation's event calls Shot for DNA
 * A and Hit for the rest. The end of death either starts revival or hides the monster. Dead either
 * uses up a revival, playing death while keeping the object, or removes the monster through the
 * battle manager's list for its side.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Spine;

public class MonsterScript : BaseMonsterScript  {

  NormalSkillScript m_sNormalSkill = null;

  public override BaseSkillScript ControlSkill
  {
    get
    {
      return m_sBaseSkill;
    }
  }

	public override void OnAwake()
	{
    // OnStart and ControlSkill both depend on m_sBaseSkill being set here.
    m_sNormalSkill = gameObject.AddComponent<NormalSkillScript>();

    m_sBaseSkill = m_sNormalSkill;
  }

	public override void OnStart()
  {
    m_sBaseSkill.SetManager(this);
    ControlSkill.SpawnEffect(2f);

    m_sNormalSkill.SetContainSkill( m_sMonsterData.ContainMonsterSkill);

    if (IsBoss)
    {
      D.log("IsBoss");

      // The boss marker is drawn at order 30, rotates, and is flagged IsNoremove.
      DamageChildInfo sChild = new DamageChildInfo();
      sChild.strName = "State_midboss";
      sChild.Order = 30;
      sChild.IsNoremove = true;
      sChild.IsRotate = true;

      m_sBaseSkill.DamageChildEffect(gameObject, sChild);
    }
  }

	public override void Dead()
	{
    // On revival the monster is marked dead with IsRevival set, so the death End handler runs
    // EffectRevival instead of MonsterHide. It returns before base.Dead.
    if (m_sBaseSkill.ContainRevival())
    {
      m_sBaseSkill.UseRevival();

      m_sBaseData.IsRevival = true;

      m_sBaseData.State = MONSTERSTATE.DEAD;
      m_sBaseData.Dead = true;

      SetAnimation(MONSTERSTATE.DEAD);
      return;
    }                                    
    else
    {
      // IsTurnIdenty swaps the list: a friend that turned sides is destroyed as an enemy, and the
      // other way round.
      if (IsFriend())
      {
        if (m_sBaseData.IsTurnIdenty)   m_sManager.DestoryEnemy(gameObject);
        else    m_sManager.DestoryMonster(gameObject);
      }
      else
      {
        if (m_sBaseData.IsTurnIdenty)   m_sManager.DestoryMonster(gameObject);
        else    m_sManager.DestoryEnemy(gameObject);
      }
    }
    base.Dead();
	}

  void EffectRevival()
  {
    DamageChildInfo sChild = new DamageChildInfo();
    sChild.strName = "Hit_revival";
    sChild.EndTime = 3f;
    sChild.Pos = EffectPosition.Bottom;
    m_sBaseSkill.DamageChildEffect(gameObject, sChild);

    StartCoroutine(StepRevival());
  }

  IEnumerator  StepRevival()
  {
    // The wait is 2 seconds, shorter than the 3 second revival effect. Dead is cleared before
    // SetState, because SetAnimation ignores every state except DEAD while Dead is true. Hp is
    // then restored to full.
    yield return new WaitForSeconds(2f);
    m_sBaseData.IsRevival = false;
    m_sBaseData.Dead = false;

    SetState(MONSTERSTATE.MOVE);

    m_sBaseData.Hp = m_sMonsterData.Hp;
    SetGage();
  }

  //==============================================================================
  // functions :
  // PURPOSE : 이벤트 셋팅
  //==============================================================================
	public override void SetEvent()
	{
    m_sAnimation.state.Event += (state, trackIndex, e) =>
    {
      // The handlers identify the animation by comparing the track state's string form with its
      // name.
      string sAnimation = state.ToString();

      if ("attack" == sAnimation)
      {
        if (DNA.A == m_sMonsterData.BaseDna) Shot();
        else Hit();
      }
    };

    m_sAnimation.state.End += (state, trackIndex) =>
    {
      string sAnimation = state.ToString();

      if ("death" == sAnimation)
      {
        if (m_sBaseData.IsRevival)
        {
          EffectRevival();
        }
        else MonsterHide();
      }
    };
  }

  //==============================================================================
  // functions :
  // PURPOSE : 원처 공격 이펙트 
  //==============================================================================
  protected override void Shot()
  {
    Singleton<SoundManager>.Instance.Play(SFXINDEX.Arrow, false);
    // The projectile is scaled by 25, raised 30 units, and turned 180 degrees for friends. Its
    // settings reach the added ShotScript through SendMessage, which calls methods by name.
    GameObject oShot = (GameObject)Instantiate(m_sManager.DicMonsterEffect["LightBall"]);

    oShot.GetComponent<SkeletonAnimation>().state.SetAnimation(0, "A" + m_sMonsterData.GetDnaGrade(), true);
    oShot.AddComponent<ShotScript>();
    oShot.transform.parent = transform.parent;
    oShot.transform.localScale = Vector3.one * 25;
    oShot.transform.localPosition = transform.localPosition + new Vector3(0, 30, 0);

    if (IsFriend()) oShot.transform.Rotate(new Vector3(0, 180, 0));      

    oShot.SendMessage("SetManager", m_sManager);
    oShot.SendMessage("SetIdenty", m_sBaseData.IdentyState);
    oShot.SendMessage("SetMonsterScript",this);
    oShot.SendMessage("SetRange", m_sMonsterData.AttackRange);
  }

  //==============================================================================
  // functions :  
  // PURPOSE : 타격으로 인한 데미지 처리 
  //==============================================================================
  protected override void Hit()
  {
    // Passing true makes CollectHit use the ten percent wider search.
    m_sControlAttack.CollectHit(true);
    if (null != m_oTarget)
    {
      m_sControlAttack.HitMonster(m_oTarget);
    }
    else if (m_sBaseData.AttackPortal)
    {
      m_sControlAttack.HitPortal();
    }
  }

  //==============================================================================
  // functions :  
  // PURPOSE : 행동 액션
  //==============================================================================
  protected override void SetAnimation(MONSTERSTATE eState, float delayTime = 0)
  {
    // DEAD plays death before the Dead check. Since Dead() sets Dead before calling this, later
    // states are ignored until revival clears the flag.
    if (MONSTERSTATE.DEAD == eState)
    {
      m_sAnimation.state.TimeScale = 1f;
      m_sAnimation.state.SetAnimation(0, "death", false);
    }

    if (m_sBaseData.Dead) return;

    m_sAnimation.skeleton.SetToSetupPose();

    if (MONSTERSTATE.MOVE == eState)
    {
      if (m_sBaseData.IsDnaCSpeedUp)
      {
        m_sAnimation.state.SetAnimation(0, "run", true);
      }
      else m_sAnimation.state.SetAnimation(0, "walk", true);
      // Update(0f) applies the new animation immediately instead of on the next frame.
      m_sAnimation.Update(0f);     
    }
    else if (MONSTERSTATE.ATTACK == eState)
    {
      m_sAnimation.state.SetAnimation(0, "attack", false);
      // Idle is queued after the one-shot attack so the monster rests after each swing.
      m_sAnimation.state.AddAnimation(0, "idle", true, 0);
    }
    else if (MONSTERSTATE.STUN == eState)
    {
      m_sAnimation.state.SetAnimation(0, "idle", true);
    }
    else if (MONSTERSTATE.SKILL == eState)
    {
      m_sAnimation.state.SetAnimation(0, "skill", false);
      m_sAnimation.Update(0f);
    }
    else if (MONSTERSTATE.CONFUSION == eState)
    {
      m_sAnimation.state.SetAnimation(0, "walk", true);
    }
    else if (MONSTERSTATE.DEFAULT == eState)
    {
      m_sAnimation.state.SetAnimation(0, "idle", true);
    }
  }

}
