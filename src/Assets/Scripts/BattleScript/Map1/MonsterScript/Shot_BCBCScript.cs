/*
 * Stuns, knocks back and damages each enemy that the effect's "Dm_point" child sweeps past, once
 * per monster. OnSkill stores the world start position, finds that child and looks up the Atk,
 * KnockBack and Stun entries. Each frame, Update compares enemy positions against the span from
 * the start to the child's current position. Monsters already hit are recorded in m_arrHitMonsters
 * and skipped.
 */
using System.Collections.Generic;
using UnityEngine;

public class Shot_BCBCScript : HeroShotBaseScript {
	//-----------------------------------------------------
	//   private veriable
	//-----------------------------------------------------
	Vector3		m_vBasePos;
	Transform	m_tTarget;
	//-----------------------------------------------------
	//   private 
	//-----------------------------------------------------
	HeroSkillActive		m_sAtk;
	HeroSkillActive m_sKnockBack;
	HeroSkillActive m_sStun;
	//-----------------------------------------------------
	//  [ override ]
	//-----------------------------------------------------
	public override void OnSkill () {
		m_vBasePos = transform.position;
		// The current position used for hit tests is this child, not the effect's own transform.
		m_tTarget = ConstData.GetChildTransform( transform , "Dm_point" );

		m_sAtk = m_sActiveSkill.GetSkillActive( HeroSkillEffectType.Atk );
		m_sKnockBack = m_sActiveSkill.GetSkillActive( HeroSkillEffectType.KnockBack );
		m_sStun = m_sActiveSkill.GetSkillActive( HeroSkillEffectType.Stun );
	}
	//-----------------------------------------------------
	//  [ private function ]
	//-----------------------------------------------------
	bool IsOnTargetMonster( Vector3 vEnemy )
	{
		// Without a "Dm_point" child, nothing is ever hit.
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
		// Update returns early until the controlled monster is set.
		if( null == m_sControlMonster )
		{
			return;
		}

		List<GameObject> arrTarget = m_sControlSkill.SetTarget( m_sControlMonster.gameObject , m_eIdenty , TargetType.enemy, null );
		for( int i = 0; i < arrTarget.Count; i++ )
		{
			GameObject oMonster = arrTarget[i];
			if( null == oMonster ) continue;

			if( true == m_arrHitMonsters.Contains( oMonster ) ) continue;

			if( IsOnTargetMonster( oMonster.transform.position ) )
			{
				// The monster is recorded before the effects are applied, so it is not processed
				// again in a later frame.
				m_arrHitMonsters.Add( oMonster );
				// Stun runs for the Stun EndTime and knockback uses the KnockBack Value and
				// EndTime, pushed in a direction set by whether the caster is a friend. Attack
				// then applies the Atk entry with the caster's attack.
				m_sControlSkill.Stun( oMonster , m_sStun.EndTime );
				m_sControlSkill.KnockBack( oMonster  , m_sKnockBack.Value , m_sKnockBack.EndTime , m_sControlMonster.IsFriend() );
				m_sControlSkill.Attack( oMonster , m_sAtk ,  m_sControlMonster.m_sMonsterData.Attack , m_sControlMonster.m_sMonsterData );
			}


		}
	}
}
