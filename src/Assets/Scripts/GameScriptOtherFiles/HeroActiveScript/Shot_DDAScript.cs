/*
 * Tweens a projectile forward by the effect's MoveStack and fires the hero skill where it stops.
 * The shot itself deals no damage. OnSkill starts a 1.5 s linear move. CompleteMove then runs from
 * the tween's oncomplete, or earlier from Update once any enemy has been swept past. It shakes the
 * screen, spawns the child effect, hides this effect, plays its sound and starts the hero skill at
 * the stop point.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Shot_DDAScript : HeroShotBaseScript
{
    Vector3 m_vBasePos;

    bool m_bComplete = false;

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
        MoveTable["time"] = 1.5f;
        MoveTable["easeType"] = iTween.EaseType.linear;
        MoveTable["oncomplete"] = "CompleteMove";

        iTween.MoveTo(gameObject, MoveTable);

    }
    void CompleteMove()
    {
        iTween.Stop(gameObject);
        
        

        // Set first so later Update calls return at once instead of scanning again and calling
        // CompleteMove a second time.
        m_bComplete = true;

        m_sBattleManager.Shake(0.1f, 10.0f, "A");


        if (null != m_sHeroSkill)
        {

            m_sHeroSkill.ActiveChildEffect(transform.position, m_sActiveSkill.ActiveChildInfo);
        }

        OffEffect();

        AudioSource Audio = this.GetComponent<AudioSource>();

        Singleton<SoundManager>.Instance.PlaySfxAudioSource(Audio, false);

        if (null != m_sHeroSkill)
        {
            // The hero skill gets the stop point as its base position before it plays the
            // monster's active skill.
            m_sHeroSkill.SetBasePositon(transform.position);

            m_sHeroSkill.PlaySkill(m_sControlMonster.m_sMonsterData.HeroActiveSkill);
        }
    }


    bool IsOnTargetMonster(Vector3 vEnemy)
    {


        Vector3 vSkill = transform.position;



        if (BATTLEIDENTY.FRIEND == m_eIdenty)
        {
            // Enemy x must lie strictly between the start x and the current x; the enemy side
            // mirrors this, since it moves toward lower x.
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

        return false;
    }

    void Update()
    {

        if (m_bComplete)
        {
            return;



        }

        List<GameObject> arrTargets = m_sControlSkill.SetTarget(null, m_eIdenty, TargetType.enemy, null);

        for (int i = 0; i < arrTargets.Count; ++i)
        {
            GameObject Target = arrTargets[i];

            if (null == Target)
            {
                continue;
            }

            if (IsOnTargetMonster(Target.transform.position))
            {

                BaseSkillScript sSkill = Target.GetComponent<BaseSkillScript>();
                BaseMonsterScript sMonster = Target.GetComponent<BaseMonsterScript>();

                // Stopping the tween keeps its oncomplete from calling CompleteMove again; the
                // return ends the scan at the first enemy found.
                iTween.Stop(this.gameObject);

                CompleteMove();

                return;


            }
        }

    }
}
