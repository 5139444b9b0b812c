/*
 * Moves a hero's shot along x each frame and settles what it hits. Update first advances it toward
 * the opposing side, destroying it once it travels past its range. It then hits the first living
 * enemy monster it has passed, or shows "miss" if that monster is arrow-immune. If no monster was
 * hit, it hits the opposing portal once the shot crosses it. OffEffect sets bEnd, which stops both
 * movement and checks. SetManager must run before SetIdenty, which reads the portals from the
 * manager.
 */
using UnityEngine;
using System.Collections.Generic;

public class HeroShotScript : MonoBehaviour
{
    protected BATTLEIDENTY      m_eIdenty;                  //진영.

    ControlBattleScript         m_sManager               = null;
    protected ControlSkillScript m_sSkillManager            = null;
    HeroScript                  m_sHeroScript           = null;
    protected GameObject        m_oTargetPortal         = null;
    Vector3                     m_vBasePos              = Vector3.zero;         //첫생성 포지션.
    Vector3                     m_vRangePos             = Vector3.zero;
    float                       m_fSpeed                = 1200.0f;
    float                       m_fTime                 = 0.0f;
    float                       m_fRange                = 0.0f;
    bool                        bEnd                    = false;

    void Start()
    {
        // The base position is kept in local space for the monster-passing test, while the range
        // origin is kept in world space for Move's distance check.
        m_vBasePos  = transform.localPosition;
        m_vRangePos = transform.position;
    }

    void SetIdenty( BATTLEIDENTY eIdenty)
    {
        m_eIdenty = eIdenty;

        // Any side other than Our aims at our portal, and Our aims at the enemy portal.
        if( BATTLEIDENTY.Our != m_eIdenty)
        {
            m_oTargetPortal = m_sManager.GetOurPortal();
        }
        else
        {
            m_oTargetPortal = m_sManager.GetEnemyPortal();
        }
    }

    void SetManager( ControlBattleScript sManager)
    {
        m_sManager       = sManager;
        m_sSkillManager = m_sManager.ControlSkill;
    }

    void SetRange( float fRange)
    {
        // The range is stretched by half, so 400 becomes 600 units of travel before the shot is
        // removed.
        m_fRange = fRange * 1.5f;
    }

    void SetMonsterScript( HeroScript sScript)
    {
        m_sHeroScript = sScript;
    }

    // Update is called once per frame
    void Update()
    {
        Move();
        CheckMonster();
    }

    bool IsOnTargetMonster( GameObject oMonster)
    {
        if( null == oMonster)
        {
            return false;
        }

        Vector3 vEnemyPos = oMonster.transform.localPosition;
        Vector3 vCurtPos = transform.localPosition;

        // The enemy must lie ahead of the spawn x and the shot must now be beyond it: with base 0
        // and enemy 100, a shot at 120 hits and one at 80 does not.
        if( BATTLEIDENTY.Our == m_eIdenty)
        {
            if( m_vBasePos.x < vEnemyPos.x)
            {
                if( vCurtPos.x > vEnemyPos.x)
                {
                    return true;
                }
            }
        }
        else
        {
            if( m_vBasePos.x > vEnemyPos.x)
            {
                if( vCurtPos.x < vEnemyPos.x)
                {
                    return true;
                }
            }
        }

        return false;
    }

    void CheckMonster()
    {
        if( bEnd)
        {
            return;
        }

        bool bOnEnemy = false;

        List<GameObject> ListEnemyMonster = m_sSkillManager.GetEnemyMonsters( m_eIdenty, true);
        for( int i = 0; i < ListEnemyMonster.Count; i++)
        {
            GameObject oMonsterObj = ListEnemyMonster[i];
            if( null == oMonsterObj)
            {
                continue;
            }

            BaseMonsterScript sScript = oMonsterObj.GetComponent<BaseMonsterScript>();
            if( sScript.IsDead())
            {
                continue;
            }

            if( IsOnTargetMonster( oMonsterObj))
            {
                // The shot is ended before the immunity branch, so a miss also consumes it.
                OffEffect();

                //타겟지점에 왔음.

                if( sScript.m_sBaseData.ArrowImmune == true)
                {
                    sScript.CommonStateLabel("miss");
                    // Returning here skips the portal check, so a missed shot cannot fall through
                    // to hit the portal.
                    return;
                }
                else
                {
                    m_sManager.PlayGameSound( SfxGame.Attack_Human);
                    m_sHeroScript.m_sControlAttack.HitMonster( oMonsterObj);
                    bOnEnemy = true;
                    // Only the first passed monster in list order is hit.
                    break;
                }
            }
        }

        if( false == bOnEnemy)
        {
            //포탈 타겟이 있는지 체크한다.
            Vector3 vPortalPos = m_oTargetPortal.transform.position;
            // Only the x crossing is tested, and bEnd set by OffEffect keeps the portal from being
            // hit twice.
            if(CheckDistance( vPortalPos))
            {
                OffEffect();

                m_sManager.PlayGameSound( SfxGame.Attack_Human);
                m_sHeroScript.m_sControlAttack.HitPortal();
            }

        }
    }

    public void OffEffect()
    {
        bEnd = true;

        // Passing true includes inactive children, and the object is destroyed 1.5 s later rather
        // than at once.
        NcParticleSystem[] oParts = gameObject.GetComponentsInChildren<NcParticleSystem>( true);
        for( int i = 0; i < oParts.Length; i++)
        {
            oParts[i].m_fSleepTime = 0.0f;
            oParts[i].m_fEmitTime  = 0.05f;
        }

        GameObject.Destroy( gameObject, 1.50f);
    }

    void Move()
    {
        if( bEnd)
        {
            return;
        }

        Vector3 vPos = transform.localPosition;

        if( BATTLEIDENTY.Our != m_eIdenty)
        {
            // At 1200 units per second and 60 fps, this is about 20 units per frame.
            vPos.x -= Time.deltaTime * m_fSpeed;
        }
        else
        {
            vPos.x += Time.deltaTime * m_fSpeed;
        }

        transform.localPosition = vPos;

        if( m_fRange < Mathf.Abs( m_vRangePos.x - transform.position.x))
        {
            // bEnd is not set here, and Unity defers Destroy to the end of the frame, so
            // CheckMonster still runs this frame.
            GameObject.Destroy( gameObject);
        }
    }

    protected bool CheckDistance( Vector3 vEnemy)
    {
        Vector3 vPos = transform.position;

        // Despite the name, this only tests whether the shot's world x has crossed the target's x
        // in the direction of travel.
        if( BATTLEIDENTY.Our == m_eIdenty)
        {
            if( vPos.x > vEnemy.x)
            {
                return true;
            }
        }
        else
        {
            if( vPos.x < vEnemy.x)
            {
                return true;
            }
        }

        return false;
    }
}
