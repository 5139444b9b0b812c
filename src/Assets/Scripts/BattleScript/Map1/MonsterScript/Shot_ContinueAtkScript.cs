/*
 * OnSkill records the shot's position as the hero skill's base position. It then makes an
 * immediate attack from the Atk entry, if there is one, and starts a continuing attack from the
 * ContinueAttack entry, if there is one. Both use targets chosen around the shot's position for
 * the caster's side. Update turns the effect off once, one second before the effect's LifeTime
 * ends.
 */
using System.Collections.Generic;
using UnityEngine;

public class Shot_ContinueAtkScript : HeroShotBaseScript {
	//-----------------------------------------------------
	//   private veriable
	//-----------------------------------------------------
	HeroSkillActive m_hData;
	float	m_fTime = 0.0f;
	bool	m_bDead = false;
	//-----------------------------------------------------
	//  [ override ]
	//-----------------------------------------------------
	public override void OnSkill () {
		m_sHeroSkill.SetBasePositon( transform.position );
		//일단 한방 공격
		m_hData = m_sActiveSkill.GetSkillActive( HeroSkillEffectType.Atk );
		if( null != m_hData )
		{
			List<GameObject> arrTarget = m_sControlSkill.TargetSet( m_sControlMonster.gameObject , m_hData , m_sControlMonster.m_sBaseData.IdentyState , transform.position );
			// The immediate hit uses the base data's Attack, while the monster data is passed
			// alongside.
			m_sControlSkill.ActiveAtk( m_sControlMonster.m_sBaseData.Attack , m_sControlMonster.m_sMonsterData , arrTarget , m_hData );
		}

		//계속 공격
		m_hData = m_sActiveSkill.GetSkillActive( HeroSkillEffectType.ContinueAttack );
		if( null != m_hData )
		{
			List<GameObject> arrTarget = m_sControlSkill.TargetSet( m_sControlMonster.gameObject , m_hData , m_sControlMonster.m_sBaseData.IdentyState , transform.position );
			m_sControlSkill.ActiveContinueAttack( m_sControlMonster.gameObject, m_hData , m_sControlMonster.m_sBaseData.IdentyState , transform.position , m_sControlMonster.m_sMonsterData , arrTarget );
		}
	}
	//-----------------------------------------------------
	//  [ unity callback ]
	//-----------------------------------------------------
	void	Update()
	{
		m_fTime += Time.deltaTime;
		// With a LifeTime of 4, OffEffect runs just after 3 seconds. m_bDead keeps it to a single
		// call.
		if( false == m_bDead && m_fTime > m_sEffect.LifeTime - 1.0f )
		{
			m_bDead = true;
			OffEffect();
		}
	}
}
