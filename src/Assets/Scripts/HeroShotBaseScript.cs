/*
 * Sets up and runs a hero skill shot. SetManager copies the caster's monster, skill controller,
 * battle manager, position, attack and active hero skill from the given HeroSkillScript.
 * SetEffectData then stores the effect record and fires OnSkill at once. OnSkill passes this
 * object's position to the hero skill and plays the caster's active skill. SetManager must run
 * before SetEffectData, because OnSkill and OffEffect read fields that those two calls fill.
 * OffEffect winds the visuals down without destroying the object.
 */
using UnityEngine;
using System.Collections;

public class HeroShotBaseScript : MonoBehaviour {

  protected HeroSkillScript    m_sHeroSkill= null;
  protected BaseMonsterScript  m_sControlMonster = null;
  protected GameObject         m_oMonster = null;
  protected ControlSkillScript m_sControlSkill = null;
  protected GameManagerScript  m_sManager = null;
  protected ControlBattleScript m_sBattleManager = null;
  protected HeroSkillData      m_sActiveSkill = null;
  protected BATTLEIDENTY       m_eIdenty;
  protected EffectData         m_sEffect = null;

  protected float   m_fAttack = 0;
  protected bool m_bInit = false;

  protected Vector3 m_vPos = Vector3.zero;

  protected ArrayList m_arrHitMonsters = new ArrayList();

  protected bool m_bSpineDestroy = true;
  public virtual void SetManager(HeroSkillScript sHero)
  {
    m_sHeroSkill = sHero;
    m_sControlMonster = sHero.m_sControlMonster;
    m_oMonster = m_sControlMonster.gameObject;
    m_sControlSkill = m_sControlMonster.SkillManager();
    m_sManager = m_sControlMonster.GetGameManager();
    m_sBattleManager = m_sManager.m_sControlBattle;
    m_vPos = m_sControlMonster.transform.position;
    m_fAttack = m_sControlMonster.m_sMonsterData.Attack;
    // The skill is looked up by the caster's HeroActiveSkill id, the same id OnSkill later passes
    // to PlaySkill.
    m_sActiveSkill = Singleton<DataManager>.Instance.GetHeroSkill(m_sControlMonster.m_sMonsterData.HeroActiveSkill);
    m_bInit = true;

    m_eIdenty = m_sControlMonster.m_sBaseData.IdentyState;
  }

  public virtual void SetEffectData(EffectData eTemp)
  {
    m_sEffect = eTemp;

    OnSkill();
  }

  public virtual void OnSkill()
  {
    m_sHeroSkill.SetBasePositon(transform.position);
    m_sHeroSkill.PlaySkill(m_sControlMonster.m_sMonsterData.HeroActiveSkill);
  }

  void Update()
  {

  }

  public void OffEffect()
  {
    {
      // Setting the sleep time to zero and the emit time to 0.05 cuts emission down to one short
      // burst. Turning looping off lets particles that are already alive play out instead of being
      // cut off.
      NcParticleSystem[] arParticle = gameObject.GetComponentsInChildren<NcParticleSystem>(true);
      for (int j = 0; j < arParticle.Length; ++j)
      {
        arParticle[j].m_fSleepTime = 0;
        arParticle[j].m_fEmitTime = 0.05f;
      }

      ParticleSystem[] arPaticle = gameObject.GetComponentsInChildren<ParticleSystem>(true);
      for (int j = 0; j < arPaticle.Length; ++j)
      {
        arPaticle[j].loop = false;
      }
    }

    // m_bSpineDestroy lets fade_out start only once, even if OffEffect is called again. It applies
    // only when EffectType is "S".
    if( m_bSpineDestroy && m_sEffect.EffectType.Equals("S") )
    {
      gameObject.GetComponent<SkeletonAnimation>().state.SetAnimation(0, "fade_out", false);
      m_bSpineDestroy = false;
    }
  }
}
