/*
 * Moves a projectile forward in local x by one unit per second, hitting each enemy it sweeps past
 * once. OnSkill must run first to record the start point, the portal x that caps the reach, and
 * the Atk skill data. Update moves the shot, then checks each enemy from the skill controller
 * against IsOnTargetMonster. The shared hit list keeps the same enemy from being hit twice, and
 * each hit raises the damage and grows the shot.
 */
using UnityEngine;
using System.Collections.Generic;

public class Shot_DCAAScript : HeroShotBaseScript
{
    Vector3 m_vBasePos;

    int m_iCnt;

    HeroSkillActive m_hData;

    /// <summary>
    /// Scale set after the 1st to 10th hit, in order; once m_iCnt reaches the array length, later
    /// hits keep the last size.
    /// </summary>
    public float[] AllCntSize = new float[] { 1.4f, 1.8f, 2.2f, 2.6f, 3.0f, 3.4f, 3.8f, 4.2f, 4.6f, 5.0f };

    float m_fDamage = 100.0f;              // NormalDamage

    Vector3 m_vTarget = Vector3.zero;

    public override void OnSkill()
    {
        m_vTarget = m_sControlMonster.TargetPortal.transform.position;

        m_vBasePos = transform.position;

        m_hData = m_sActiveSkill.GetSkillActive(HeroSkillEffectType.Atk);
    }

    /// <summary>
    /// Hits an enemy whose x lies strictly between the start x and the current x, so anything
    /// passed since OnSkill counts. For example, a friend shot starting at 0 and now at 2 hits an
    /// enemy at 1 but not yet one at 3. Once the shot is past the portal x, nothing is hit.
    /// </summary>
    bool IsOnTargetMonster(Vector3 vEnemy)
    {


        Vector3 vSkill = transform.position;

        if (BATTLEIDENTY.FRIEND == m_eIdenty)
        {

            if (m_vTarget.x < vSkill.x)
            {
                return false;
            }

            if (m_vBasePos.x < vEnemy.x && vSkill.x > vEnemy.x)
            {

                return true;
            }
        }
        else
        {
            if (m_vTarget.x > vSkill.x)
            {
                return false;
            }

            if (m_vBasePos.x > vEnemy.x && vSkill.x < vEnemy.x)
            {

                return true;
            }
        }

        return false;
    }

    void Update()
    {


        Vector3 vShot = transform.localPosition;

        float fTime = Time.deltaTime;

        if (m_sControlMonster.IsFriend())
        {
            vShot.x += fTime;
        }
        else
        {
            vShot.x -= fTime;
        }

        transform.localPosition = vShot;

        List<GameObject> arrTargets = m_sControlSkill.SetTarget(null, m_eIdenty, TargetType.enemy, null);

        for (int i = 0; i < arrTargets.Count; ++i)
        {
            GameObject Target = arrTargets[i];

            if (m_arrHitMonsters.Contains(Target))
                continue;

            BaseMonsterScript sMonster = Target.GetComponent<BaseMonsterScript>();

            if (IsOnTargetMonster(Target.transform.position))
            {

                sMonster.Damage(AttackEffectType.Blunt, m_fDamage, ELEMENT.F, false, ElementAttackState.NON, false);

                m_arrHitMonsters.Add(Target);

                // Damage compounds per hit; with Value 0.1 it goes 100, 110, 121.
                m_fDamage = m_fDamage + (m_fDamage * m_hData.Value);

                if (AllCntSize.Length > m_iCnt)
                {
                    Vector3 vSize = Vector3.one * AllCntSize[m_iCnt];

                    transform.localScale = vSize;

                    ++m_iCnt;
                }
            }
        }
    }
}
