/*
 * When the skill fires, starts three coroutines. Two of them apply the Atk and Dot entries around
 * the effect's "Dm_point" child, each after its own Delay. The third shakes the battle view at
 * 0.95 seconds and then sends ReservationDeadCheck to the caster. The dot coroutine also shows
 * labels and damage-child effects on its targets.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Shot_CCCScript : HeroShotBaseScript {
	//-----------------------------------------------------
	//   private veriable
	//-----------------------------------------------------
	HeroSkillActive	m_hDot;
	HeroSkillActive m_hAtk;
	MonsterData	m_sMonsterData;
	//-----------------------------------------------------
	//  [ override ]
	//-----------------------------------------------------
	public override void OnSkill () {
		m_hDot = m_sActiveSkill.GetSkillActive( HeroSkillEffectType.Dot );
		m_hAtk = m_sActiveSkill.GetSkillActive( HeroSkillEffectType.Atk );
		m_sMonsterData = m_sControlMonster.m_sMonsterData;


		StartCoroutine( ActiveAtk() );
		StartCoroutine( ActiveDot() );

		StartCoroutine(	MagmaShake() );
	}
	IEnumerator	MagmaShake()
	{
		// Waits 0.95 seconds, then shakes with the values 0.6 and 6.0 and the key "A".
		yield return new WaitForSeconds( 0.95f );
		m_sBattleManager.Shake( 0.6f , 6.0f , "A" );
		// Waiting one more frame means ReservationDeadCheck is sent after the shake has started,
		// not in the same frame.
		yield return null;
		D.log( "Magma" );
		m_sControlMonster.SendMessage( "ReservationDeadCheck" );
	}
	//-----------------------------------------------------
	//  [ private function ]
	//-----------------------------------------------------
	IEnumerator	ActiveAtk()
	{
		yield return new WaitForSeconds( m_hAtk.Delay );
		// The child's position is read after the delay, so it reflects where the effect is at that
		// moment.
		Vector3 vPos = transform.FindChild( "Dm_point" ).position;
		if( null != m_hAtk )
		{
			// Targets are chosen from the caster and its side, centred on the "Dm_point" position.
			List<GameObject> arrTarget = m_sControlSkill.TargetSet( m_sControlMonster.gameObject , m_hAtk , m_sControlMonster.m_sBaseData.IdentyState , vPos );
			m_sControlSkill.ActiveAtk( m_sMonsterData.Attack , m_sMonsterData , arrTarget , m_hAtk );
		}
	}
	IEnumerator	ActiveDot()
	{
		yield return new WaitForSeconds( m_hDot.Delay );
		Vector3 vPos = transform.FindChild( "Dm_point" ).position;
		if( null != m_hDot )
		{
			// The Dot entry picks its own targets, separately from the attack.
			List<GameObject> arrTarget = m_sControlSkill.TargetSet( m_sControlMonster.gameObject , m_hDot , m_sControlMonster.m_sBaseData.IdentyState , vPos);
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

			if( true == m_sActiveSkill.IsDamageChild )
			{
				// For each child effect, every target gets that effect.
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
	void	Update()
	{
	}
}
