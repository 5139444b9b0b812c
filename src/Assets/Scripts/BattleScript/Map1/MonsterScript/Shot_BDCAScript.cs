/*
 * Applies a damage-over-time effect and an attack to each enemy that the effect's "Dm_point" child
 * sweeps past, once per monster. OnSkill stores the world start position, finds the child and
 * looks up the Atk and Dot entries. Each frame, Update tests enemies against the span from the
 * start to the child's position and skips those already in m_arrHitMonsters. For each hit it shows
 * the skill's label and plays any child effects.
 */
using System.Collections.Generic;
using UnityEngine;

public class Shot_BDCAScript : HeroShotBaseScript {
	//-----------------------------------------------------
	//   private veriable
	//-----------------------------------------------------
	Vector3		m_vBasePos;
	Transform	m_tTarget;
	//-----------------------------------------------------
	//   private 
	//-----------------------------------------------------
	HeroSkillActive		m_sAtk;
	HeroSkillActive m_sDot;
	//-----------------------------------------------------
	//  [ override ]
	//-----------------------------------------------------
	public override void OnSkill () {
		m_vBasePos = transform.position;
		// Hit tests use this child's position as the moving edge of the effect.
		m_tTarget = ConstData.GetChildTransform( transform , "Dm_point" );
		
		m_sAtk = m_sActiveSkill.GetSkillActive( HeroSkillEffectType.Atk );
		m_sDot = m_sActiveSkill.GetSkillActive( HeroSkillEffectType.Dot );
	}
	//-----------------------------------------------------
	//  [ private function ]
	//-----------------------------------------------------
	bool IsOnTargetMonster( Vector3 vEnemy )
	{
		// Without the child, no enemy is hit.
		if( null == m_tTarget )	return false;

		Vector3 vCur = m_tTarget.position;

		if (BATTLEIDENTY.A == m_eIdenty ) {
			if (m_vBasePos.x < vEnemy.x && vCur.x > vEnemy.x) {
				return true;
			}
		} else {
			if (m_vBasePos.x > vEnemy.x && vCur.x < vEnemy.x) {
				return true;
			}
		}

		return false;
	}
	//-----------------------------------------------------
	//  [ unite call back ]
	//-----------------------------------------------------
	void	Update()
	{
		if( null == m_sControlSkill )
			return;

		List<GameObject> arrTarget = m_sControlSkill.SetTarget( m_sControlMonster.gameObject , m_eIdenty , TargetType.enemy, null );
		for( int i = 0; i < arrTarget.Count; i++ )
		{
			GameObject oMonster = arrTarget[i];

			if( null == oMonster ) continue;

			if( true == m_arrHitMonsters.Contains( oMonster ) ) continue;

			if( IsOnTargetMonster( oMonster.transform.position ) )
			{
				// Dot is applied before Attack, with both using the caster's monster data.
				m_sControlSkill.Dot( oMonster , m_sDot , m_sControlMonster.m_sMonsterData );
				m_sControlSkill.Attack( oMonster , m_sAtk ,  m_sControlMonster.m_sMonsterData.Attack , m_sControlMonster.m_sMonsterData );


				BaseSkillScript bSkillScript = oMonster.GetComponent<BaseSkillScript>();
				// EffectLabel is called on every hit, while PlayLabel below runs only when
				// IsLabelEffect is set.
				bSkillScript.EffectLabel( m_sActiveSkill.strLabelEffect );
				

				// Recording the monster stops the dot and the attack from being applied twice.
				m_arrHitMonsters.Add( oMonster );

				if( true == m_sActiveSkill.IsLabelEffect )
				{
					m_sControlSkill.PlayLabel( oMonster , m_sActiveSkill.strLabelEffect );
				}

				if( true == m_sActiveSkill.IsDamageChild )
				{
					for( int c = 0; c < m_sActiveSkill.ListDamageChild.Count; c++ )
					{
						DamageChildInfo oInfo = m_sActiveSkill.ListDamageChild[c];
						m_sControlSkill.PlayChildEffect( oMonster , oInfo );
					}
				}
			}


		}

	}
}
