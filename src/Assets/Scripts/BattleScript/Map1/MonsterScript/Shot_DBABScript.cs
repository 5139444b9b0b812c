/*
 * When the skill fires, records the shot's position as the hero skill's base position. If the
 * active skill holds a continue-avoid-attack entry, that entry starts from the same position for
 * the caster's side.
 */
using UnityEngine;

public class Shot_DBABScript : HeroShotBaseScript {
	//-----------------------------------------------------
	//   private veriable
	//-----------------------------------------------------
	HeroSkillActive m_hData;
	float	m_fTime = 0.0f;
	//-----------------------------------------------------
	//  [ override ]
	//-----------------------------------------------------
	public override void OnSkill () {
		m_sHeroSkill.SetBasePositon( transform.position );

		//계속 공격
		m_hData = m_sActiveSkill.GetSkillActive( HeroSkillEffectType.ContinueAviodAtk );
		if( null != m_hData )
		{
			m_sControlSkill.ActiveContinueAviodAtk( m_sControlMonster.gameObject,  m_hData , m_sControlMonster.m_sBaseData.IdentyState , transform.position );
		}
	}
}
