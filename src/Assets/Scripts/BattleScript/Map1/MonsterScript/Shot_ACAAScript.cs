/*
 * Slides the effect along x with iTween and freezes each enemy it sweeps past. OnSkill must run
 * first: it stores the world start position, starts a two-second eased move, and looks up the Time
 * entry whose EndTime sets how long the freeze lasts. Every frame, Update fetches the enemies and
 * ignores those already in m_arrHitMonsters. Each enemy passed takes fixed blunt damage, gets a
 * one-time Time skill effect, shows "frozen" and is recorded, and any damage-child effects are
 * then applied to it. Because hits are recorded, no monster is frozen twice by the same shot.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Shot_ACAAScript : HeroShotBaseScript {
	//-----------------------------------------------------
	//   private veriable
	//-----------------------------------------------------
	Vector3		m_vBasePos;
	HeroSkillActive m_hData;
	//-----------------------------------------------------
	//  [ override ]
	//-----------------------------------------------------
	public override void OnSkill () {
		m_vBasePos = transform.position;
		Vector3 vPos = transform.localPosition;

		// Friendly casters move by MoveStack toward +x and others toward -x. The islocal flag
		// makes iTween treat vPos as a local position.
		if( m_sControlMonster.IsFriend()	)	{
			vPos.x += m_sEffect.MoveStack;
		}
		else	{
			vPos.x -= m_sEffect.MoveStack;
		}
		
		Hashtable hash = new Hashtable();
		hash["position"] = vPos;
		hash["islocal"] = true;
		hash["time"] = 2.0f;
		hash["easeType"] = iTween.EaseType.easeOutCubic;
		iTween.MoveTo(gameObject, hash);


		m_hData = m_sActiveSkill.GetSkillActive( HeroSkillEffectType.Time );
	}
	//-----------------------------------------------------
	//  [ private function ]
	//-----------------------------------------------------
	bool IsOnTargetMonster( Vector3 vEnemy )
	{
		Vector3 vCur = transform.position;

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
	//   [ unite call back ]
	//-----------------------------------------------------
	void	Update()
	{
		// Nothing is checked until OnSkill and the base class have set the skill controller.
		if( null == m_sControlSkill )
			return;

		List<GameObject> arrTarget = m_sControlSkill.SetTarget( m_sControlMonster.gameObject , m_eIdenty , TargetType.enemy, null );
		for( int i = 0; i < arrTarget.Count; i++ )
		{
			GameObject oMonster = arrTarget[i];

			if( true == m_arrHitMonsters.Contains( oMonster ) ) continue;
			
			if( IsOnTargetMonster( oMonster.transform.position ) )
			{
				BaseSkillScript oSkillScript = oMonster.GetComponent<BaseSkillScript>();
				BaseMonsterScript oBaseScript = oMonster.GetComponent<BaseMonsterScript>();
				// The damage is a fixed 100 and is not scaled by the caster's attack.
				oBaseScript.Damage( AttackEffectType.Blunt , 100.0f ,  ELEMENT.W , false, ElementAttackState.NON , false );
				SkillEffectData sData = new SkillEffectData();
				sData.eType = DamageSkillEffect.Time;
				sData.oSender = m_sControlMonster.gameObject;
				sData.IsOnce = true;
				sData.EndTime = m_hData.EndTime;
				oBaseScript.ControlSkill.AddSkillEffect( sData );
				oBaseScript.CommonStateLabel( "frozen" );

				// Recording the monster here is what stops later frames from freezing it again.
				m_arrHitMonsters.Add( oMonster );

				if( true == m_sActiveSkill.IsDamageChild )
				{
					for( int c = 0; c < m_sActiveSkill.ListDamageChild.Count; c++ )
					{
						DamageChildInfo oInfo = m_sActiveSkill.ListDamageChild[c];
						BaseSkillScript oEffectScript = oMonster.GetComponent<BaseSkillScript>();
						oEffectScript.DamageChildEffect( oMonster , oInfo );
					}
				}
			}


		}

	}
}
