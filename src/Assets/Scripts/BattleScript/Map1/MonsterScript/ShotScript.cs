/*
 * A projectile that flies horizontally from where it spawned and hits the first enemy monster it
 * passes, or the opposing portal. Each frame it moves, then scans living enemy monsters. Monsters
 * whose base DNA matches the owner's first target and lie within range are checked first, and all
 * enemies are checked only when there are none. A monster marked ArrowImmune shows "miss" instead
 * of taking the hit. SetManager must run before SetIdenty, which reads the manager, and both must
 * run before the first Update.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShotScript : MonoBehaviour {

	float m_fSpeed = 600.0f;

	ControlBattleScript m_sManager;
	protected BATTLEIDENTY m_eIdenty;

	/// <summary>
	/// Local start position, used to judge whether a monster now lies between the start and the
	/// projectile.
	/// </summary>
	Vector3 m_vBasePos;
	/// <summary>
	/// World start position, used to measure how far the projectile has travelled.
	/// </summary>
	Vector3 m_vRangePos;

	MonsterScript m_sMonsterScript;
	protected GameObject m_oTargetPortal;
	protected ControlSkillScript m_sSkillManager;
	float m_fTime = 0.0f;
	float m_fRange = 0.0f;
	float m_fDestoryRange = 0.0f;

	void Start ()	{
		m_vBasePos = transform.localPosition;
		m_vRangePos = transform.position;
	}
	
	void SetIdenty( BATTLEIDENTY eIdenty)	{
		m_eIdenty = eIdenty;

		if( BATTLEIDENTY.A == m_eIdenty )	{
			m_oTargetPortal = m_sManager.GetEnemyPortal() ;
		}
		else	{
			m_oTargetPortal = m_sManager.GetOurPortal() ;
		}
	}
	void SetManager( ControlBattleScript sManager)	{
		m_sManager = sManager;
		m_sSkillManager = m_sManager.ControlSkill;
	}
	void SetMonsterScript( MonsterScript sScript)	{
		m_sMonsterScript = sScript;
	}
	/// <summary>
	/// The range is doubled, so an input of 150 gives 300 units of travel before self-destruction
	/// and the same distance for preferred targets.
	/// </summary>
	void SetRange( float fRange)	{
		m_fRange = fRange * 2.0f;
	}
	void Update()
	{
		Move();
		CheckMonster();
	}
	bool IsOnTargetMonster( GameObject oMonster )
	{
		if( oMonster == null ) return false;

		Vector3 vEnemy = oMonster.transform.localPosition;
		Vector3 vCur = transform.localPosition;

		if( BATTLEIDENTY.A == m_eIdenty )
		{
			// Side A moves toward +x. With start x 0, enemy x 100 and current x 120, the
			// projectile has passed the enemy, so this counts as a hit.
			if( m_vBasePos.x < vEnemy.x && vCur.x > vEnemy.x )
				return true;
		}
		else
		{
			if( m_vBasePos.x > vEnemy.x && vCur.x < vEnemy.x )
				return true;
		}


		return false;
	}
	bool IsOnRangeTarget( GameObject oMonster )
	{
		Vector3 vEnemy = oMonster.transform.localPosition;

		if( m_fRange > Mathf.Abs( vEnemy.x - m_vBasePos.x ) )
			return true;

		return false;
	}
	/// <summary>
	/// Keeps only living, non-null monsters whose base DNA matches targetDna and whose x lies
	/// within m_fRange of the start.
	/// </summary>
	protected List<GameObject> ContainFirstAttack( List<GameObject> ArrMonster , DNA targetDna )
	{
		List<GameObject> arr = new List<GameObject>();
		for( int i = 0; i < ArrMonster.Count; i++ )
		{
			GameObject oMonster = ArrMonster[i];
			if( null == oMonster ) continue;
			BaseMonsterScript oMonsterScript = oMonster.GetComponent<BaseMonsterScript>();
			if( oMonsterScript.IsDead() ) continue;
			

			if( targetDna == oMonsterScript.m_sMonsterData.BaseDna && IsOnRangeTarget( oMonsterScript.gameObject ) )
			{
				arr.Add( oMonsterScript.gameObject );
			}
		}

		return arr;
	}
	void CheckMonster()
	{
		bool bHit = false;

		List<GameObject> arrMonster = m_sSkillManager.GetEnemyMonsters( m_eIdenty , true );

		DNA targetDna = m_sMonsterScript.m_sControlAttack.GetFirstTarget( DNA.A );
		List<GameObject> arrContain = ContainFirstAttack( arrMonster , targetDna );

		List<GameObject>	checkArr = null;

		if( 0 < arrContain.Count )
		{
			checkArr = arrContain;
		}
		else
		{
			checkArr = arrMonster;
		}

		for( int i = 0; i < checkArr.Count; i++ )
		{
			GameObject oMonster = checkArr[i];
			if( oMonster == null ) continue;
			BaseMonsterScript oMonsterScript = oMonster.GetComponent<BaseMonsterScript>();
			if( oMonsterScript.IsDead() ) continue;
			

			if( true == IsOnTargetMonster( oMonster ))
			{
				// Destroy takes effect at the end of the frame, so the sound and hit calls below
				// still run.
				GameObject.Destroy( this.gameObject );
				m_sManager.PlayGameSound( SfxGame.Attack_Human );

				if( true == oMonsterScript.m_sBaseData.ArrowImmune )
				{
					oMonsterScript.CommonStateLabel( "miss" );
					// An immune monster still consumes the projectile, and the return also skips
					// the portal check.
					return;
				}
				else
				{
					m_sMonsterScript.m_sControlAttack.HitMonster(oMonster);
					bHit = true;
					break;
				}
			}
		}

		if( false == bHit )
		{
			Vector3 vEnemy = m_oTargetPortal.transform.position;
			if( true == CheckDistance( vEnemy ))
			{
				GameObject.Destroy( this.gameObject );
				m_sManager.PlayGameSound( SfxGame.Attack_Human );
				
				m_sMonsterScript.m_sControlAttack.HitPortal();
			}
		}
	}
	void Move()
	{
		Vector3 vPos = transform.localPosition;

		if( BATTLEIDENTY.A == m_eIdenty )
			vPos.x += Time.deltaTime * m_fSpeed;
		else
			vPos.x -= Time.deltaTime * m_fSpeed;

		transform.localPosition = vPos;

		// At 600 units per second and a range of 300, the projectile is destroyed after about half
		// a second.
		if( m_fRange < Mathf.Abs( m_vRangePos.x - transform.position.x ))
		{
			GameObject.Destroy( this.gameObject );
		}
	}

	/// <summary>
	/// Returns true once the projectile's world x has passed the target's x in the direction this
	/// side travels.
	/// </summary>
	protected bool CheckDistance( Vector3 vEnemy)	{
		Vector3 vLocalSelf = transform.position;

		if( BATTLEIDENTY.A == m_eIdenty )	{
			if( vLocalSelf.x > vEnemy.x)	{
				return true;
			}
		}
		else	{
			if( vLocalSelf.x < vEnemy.x)	{
				return true;
			}
		}

		return false;
	}



}
