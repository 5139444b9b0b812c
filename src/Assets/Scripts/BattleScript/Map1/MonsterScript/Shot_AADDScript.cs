/*
 * OnSkill records the shot's position as the hero skill's base position and, if the skill has a
 * continue-avoid-attack entry, starts it there for the caster's side. Update then turns the effect
 * off after EffectEmitTime seconds.
 */
using UnityEngine;

public class Shot_AADDScript : HeroShotBaseScript {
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
		m_hData = m_sActiveSkill.GetSkillActive( HeroSkillEffectType.ContinueAviodAtk );
		D.log( transform.position );
		if( null != m_hData )
		{
			m_sControlSkill.ActiveContinueAviodAtk( m_sControlMonster.gameObject,  m_hData , m_sControlMonster.m_sBaseData.IdentyState , transform.position );
		}
	}
	//-----------------------------------------------------
	//  [ unity call back ]
	//-----------------------------------------------------
	void	Update()
	{
		m_fTime += Time.deltaTime;
		// m_bDead limits OffEffect to one call even though Update keeps running after the time has
		// passed.
		if( false == m_bDead && m_fTime > m_sActiveSkill.EffectEmitTime )
		{
			m_bDead = true;
			OffEffect();
		}
	}
}
