/*
 * Moves a projectile out along x and back, damaging enemies on both legs. OnSkill tweens it
 * MoveStack units forward over 2 s. When that ends, CompleteMove clears the hit list, makes the
 * turnaround point the new sweep start, and tweens it back MoveStack + 50 units over MoveTime. On
 * either leg, Update deals a flat 100 damage to each enemy swept past, using IsOnTargetMonster
 * with the direction set by m_bReturn. On the return leg, the effect is hidden once the shot
 * passes its owner's x or its owner is gone.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Shot_ReturnScript : HeroShotBaseScript
{
    /// <summary>
    /// False on the outgoing leg and true on the return leg; it flips both the hit-test direction
    /// and the end check in Update.
    /// </summary>
    bool m_bReturn = false;
    Vector3 m_vBasePos;

    /// <summary>
    /// Keeps OffEffect from running on every frame after the shot has passed its owner.
    /// </summary>
    bool m_bOff = false;

    public override void OnSkill()
    {
        m_vBasePos = transform.position;

        // Move 


        Vector3 vMove = transform.localPosition;

        if (m_sControlMonster.IsFriend())
        {

            vMove.x += m_sEffect.MoveStack;
        }
        else
        {

            vMove.x -= m_sEffect.MoveStack;
        }

        Hashtable MoveTable = new Hashtable();
        MoveTable["position"] = vMove;
        MoveTable["islocal"] = true;
        MoveTable["time"] = 2.0f;
        MoveTable["easeType"] = iTween.EaseType.easeOutCubic;
        MoveTable["oncomplete"] = "CompleteMove";

        iTween.MoveTo(gameObject, MoveTable);

    }
    void CompleteMove()
    {

        Vector3 vSkill = transform.position;
        // Emptying the list lets enemies hit on the way out be hit again on the way back.
        m_arrHitMonsters.Clear();

        // The sweep range restarts at the turnaround point, so enemies the shot passed on the way
        // out count again only when it passes them again.
        m_vBasePos = vSkill;

        m_bReturn = true;

        Vector3 vMove = transform.localPosition;

        if (!m_sControlMonster.IsFriend())
        {

            // The extra 50 carries the shot past its start point. With MoveStack 300 it goes out
            // to +300, then back to -50 in local x. Either the owner-x check in Update or this
            // tween's OffEffect may end it first.
            vMove.x += m_sEffect.MoveStack + 50.0f;
        }
        else
        {

            vMove.x -= m_sEffect.MoveStack + 50.0f;
        }

        Hashtable MoveTable = new Hashtable();
        MoveTable["position"] = vMove;
        MoveTable["islocal"] = true;
        MoveTable["time"] = m_sEffect.MoveTime;
        MoveTable["easeType"] = iTween.EaseType.easeInCubic;
        MoveTable["oncomplete"] = "OffEffect";

        iTween.MoveTo(gameObject, MoveTable);
    }
    bool IsOnTargetMonster(Vector3 vEnemy)
    {

        Vector3 vSkill = transform.position;

        // On the return leg the same strict between-test is used with the directions swapped,
        // because the shot now moves the opposite way.
        if (m_bReturn)
        {
            if (BATTLEIDENTY.ENEMY == m_eIdenty)
            {
                if (m_vBasePos.x < vEnemy.x && vSkill.x > vEnemy.x)
                {

                    return true;
                }
            }
            else
            {
                if (m_vBasePos.x > vEnemy.x && vSkill.x < vEnemy.x)
                {

                    return true;
                }
            }
        }
        else
        {
            if (BATTLEIDENTY.FRIEND == m_eIdenty)
            {
                if (m_vBasePos.x < vEnemy.x && vSkill.x > vEnemy.x)
                {

                    return true;
                }
            }
            else
            {
                if (m_vBasePos.x > vEnemy.x && vSkill.x < vEnemy.x)
                {

                    return true;
                }
            }
        }



        return false;
    }

    void Update()
    {





        if (m_bInit)
        {


            if (null == m_sControlSkill)
            {
                return;
            }



            if (null == m_sControlMonster)
            {
                return;
            }


            // Unlike the other shots, this passes the owner's GameObject to SetTarget.
            List<GameObject> arrTargets = m_sControlSkill.SetTarget(m_sControlMonster.gameObject, m_eIdenty, TargetType.enemy, null);

            for (int i = 0; i < arrTargets.Count; ++i)
            {
                GameObject Target = arrTargets[i];

                if (m_arrHitMonsters.Contains(Target))
                    continue;

                if (IsOnTargetMonster(Target.transform.position))
                {


                    BaseMonsterScript sMonster = Target.GetComponent<BaseMonsterScript>();

                    sMonster.Damage(AttackEffectType.Blunt, 100.0f, ELEMENT.F, false, ElementAttackState.NON, false);

                    m_sBattleManager.PlayAttackSound(true, DNA.D);

                    m_arrHitMonsters.Add(Target);


                }
            }
        }

        if (m_bReturn)
        {

            // The owner check runs only on the return leg; its direction is the reverse of the
            // outgoing move.
            if (!m_bOff)
            {
                // A missing owner has no x to compare against, so the effect ends at once.
                if (null == m_sControlMonster)
                {
                    m_bOff = true;
                    OffEffect();
                    return;
                }

                Vector3 vSkillPos = transform.position;

                if (m_eIdenty == BATTLEIDENTY.ENEMY)
                {
                    if (vSkillPos.x > m_sControlMonster.transform.position.x)
                    {

                        m_bOff = true;
                        OffEffect();
                    }
                }
                else
                {
                    if (vSkillPos.x < m_sControlMonster.transform.position.x)
                    {

                        m_bOff = true;
                        OffEffect();
                    }
                }


            }
        }
    }
}
