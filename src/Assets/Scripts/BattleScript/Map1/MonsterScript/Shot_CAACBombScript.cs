/*
 * OnSkill looks up the skill's Dot entry, keeps the caster's monster data and starts ActiveDot.
 * After the entry's Delay, the coroutine selects targets around the bomb's position for its side,
 * applies the damage over time, and then shows labels and damage-child effects on those targets.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Shot_CAACBombScript : HeroShotBaseScript {
	//-----------------------------------------------------
	//   private veriable
	//-----------------------------------------------------
	HeroSkillActive	m_hData;
	MonsterData	m_sMonsterData;
	//-----------------------------------------------------
	//  [ override ]
	//-----------------------------------------------------
	public override void OnSkill () {
		m_hData = m_sActiveSkill.GetSkillActive( HeroSkillEffectType.Dot );
		m_sMonsterData = m_sControlMonster.m_sMonsterData;


		// OnSkill must set m_hData before the coroutine starts, because the coroutine reads
		// m_hData.Delay right away.
		StartCoroutine( ActiveDot() );
	}
	//-----------------------------------------------------
	//  [ private function ]
	//-----------------------------------------------------
	IEnumerator	ActiveDot()
	{
		yield return new WaitForSeconds( m_hData.Delay );
		// The source passed is null, so targets are chosen from the bomb's position and side, not
		// from the caster.
		List<GameObject> arrTarget = m_sControlSkill.TargetSet( null , m_hData , m_eIdenty , transform.position );
		m_sControlSkill.ActiveDot( m_hData , m_sMonsterData , arrTarget );

		if( true == m_sActiveSkill.IsLabelEffect )
		{
			for( int i = 0; i < arrTarget.Count; i++ )
			{
				GameObject oMonster = arrTarget[i];
				if( null == oMonster ) continue;

				BaseSkillScript sEffectLabel = oMonster.GetComponent<BaseSkillScript>();
				sEffectLabel.EffectLabel( m_sActiveSkill.strLabelEffect );
			}
		}

		// The outer loop runs over child effects and the inner loop over targets, so every target
		// receives every child effect.
		if( true == m_sActiveSkill.IsDamageChild )
		{
			for( int iDamage = 0; iDamage < m_sActiveSkill.ListDamageChild.Count; iDamage++ )
			{
				DamageChildInfo dInfo = m_sActiveSkill.ListDamageChild[iDamage];

				for( int i = 0; i < arrTarget.Count; i++ )
				{
					GameObject oMonster = arrTarget[i];
					if( null == oMonster ) continue;

					BaseSkillScript sEffect = oMonster.GetComponent<BaseSkillScript>();
					sEffect.DamageChildEffect( oMonster , dInfo );
				}
			}
		}
	}
}
