/*
 * When the skill fires, starts two effects of the active skill at the shot's current position. The
 * first is a continuing attack against targets chosen by TargetSet, and the second is a continuing
 * speed effect. Each step is skipped when the skill has no entry of that type.
 */
using System.Collections.Generic;
using UnityEngine;

public class Shot_AACAScript : HeroShotBaseScript {

	//-----------------------------------------------------
	//  [ override ]
	//-----------------------------------------------------
	public override void OnSkill()	{
		Vector3 vEffectPos = transform.position;

		HeroSkillActive aChain = m_sActiveSkill.GetSkillActive( HeroSkillEffectType.ContinueAttack );
		if( null != aChain )
		{
			List<GameObject> arrTarget = m_sControlSkill.TargetSet( m_sControlMonster.gameObject , aChain , m_sControlMonster.m_sBaseData.IdentyState , vEffectPos );
			m_sControlSkill.ActiveContinueAttack( m_sControlMonster.gameObject, aChain , m_eIdenty , vEffectPos , m_sControlMonster.m_sMonsterData , arrTarget );
		}

		//where
		HeroSkillActive aWhere = m_sActiveSkill.GetSkillActive( HeroSkillEffectType.ContinueSpd );
		// A speed effect marked as a child is linked back to this active skill before it starts.
		if( null != aWhere && aWhere.IsChildEffect )
		{
			//child effect ...
			aWhere.m_sActiveSkillData = m_sActiveSkill;
		}

		if( null != aWhere )
		{
			List<GameObject> arrTarget = m_sControlSkill.TargetSet( m_sControlMonster.gameObject , aWhere , m_sControlMonster.m_sBaseData.IdentyState , vEffectPos );
			m_sControlSkill.ActiveContinueSpd( m_sControlMonster.gameObject, aWhere , m_eIdenty , vEffectPos );
		}
	}
}
