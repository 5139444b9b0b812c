/*
 * Starts an instant attack and a damage-over-time effect together when the skill fires. OnSkill
 * copies the Atk entry's Range and Delay onto the Dot entry, so both coroutines wait the same time
 * and select targets over the same area. Each coroutine then picks targets around the shot's
 * position for its side. The dot coroutine also shows labels and damage-child effects on its
 * targets.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Shot_CAACScript : HeroShotBaseScript {
	//-----------------------------------------------------
	//   private veriable
	//-----------------------------------------------------
	HeroSkillActive	m_hData;
	HeroSkillActive m_hDot;
	MonsterData	m_sMonsterData;
	//-----------------------------------------------------
	//  [ override ]
	//-----------------------------------------------------
	public override void OnSkill () {
		m_hData = m_sActiveSkill.GetSkillActive( HeroSkillEffectType.Atk );
		m_hDot = m_sActiveSkill.GetSkillActive( HeroSkillEffectType.Dot );
		// These writes change the shared Dot entry on the active skill itself, not a copy held by
		// this script.
		m_hDot.Range = m_hData.Range;
		m_hDot.Delay = m_hData.Delay;
		m_sMonsterData = m_sControlMonster.m_sMonsterData;


		// The two coroutines run independently. Because their delays are equal, both resolve after
		// the same wait.
		StartCoroutine( ActiveAtk() );
		StartCoroutine( ActiveDot() );
	}
	//-----------------------------------------------------
	//  [ private function ]
	//-----------------------------------------------------
	IEnumerator	ActiveAtk()
	{
		yield return new WaitForSeconds( m_hData.Delay );
		List<GameObject> arrTarget = m_sControlSkill.TargetSet( null , m_hData , m_eIdenty , transform.position );
		// Damage is based on the caster's attack together with the Atk entry.
		m_sControlSkill.ActiveAtk( m_sMonsterData.Attack , m_sMonsterData , arrTarget , m_hData );
	}
	IEnumerator	ActiveDot()
	{
		yield return new WaitForSeconds( m_hDot.Delay );
		// Targets are selected again here, separately from ActiveAtk. Monsters that moved in
		// between can get the dot without taking the attack, or the reverse.
		List<GameObject> arrTarget = m_sControlSkill.TargetSet( null , m_hDot , m_eIdenty , transform.position  );
		m_sControlSkill.ActiveDot( m_hDot , m_sMonsterData , arrTarget );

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

		// Every target gets each child effect in turn.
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
	void	Update()
	{
	}
}
