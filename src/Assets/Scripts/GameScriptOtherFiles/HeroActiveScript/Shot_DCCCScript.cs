/*
 * Fires a hero skill from a point offset horizontally from the caster, then applies up to three
 * continuous effects from the active skill: an attack, a speed effect and an attack-speed effect.
 * Each effect is looked up by type and skipped when absent. Each one present is aimed through the
 * inherited skill controller at the same offset point.
 */
using UnityEngine;
using System.Collections.Generic;

public class Shot_DCCCScript : HeroShotBaseScript
{

    public override void OnSkill()
    {
        // The aim point sits 50 units in front of the caster: +x for friendly units and -x for the
        // other side, so x 100 becomes 150 or 50.
        Vector3 vShoted = transform.position;

        if (m_sControlMonster.IsFriend())
        {

            vShoted.x += 50.0f;
        }
        else
        {

            vShoted.x -= 50.0f;
        }

        // Attack
        HeroSkillActive hData = m_sActiveSkill.GetSkillActive(HeroSkillEffectType.ContinueAttack);
        if (null != hData)
        {
            List<GameObject> arrTargets = m_sControlSkill.TargetSet(m_sControlMonster.gameObject, hData, m_sControlMonster.m_sBaseData.IdentyState, vShoted);

            m_sControlSkill.ActiveContinueAttack(m_sControlMonster.gameObject, hData, m_eIdenty, vShoted, m_sControlMonster.m_sMonsterData, arrTargets);
        }

        HeroSkillActive hData1 = m_sActiveSkill.GetSkillActive(HeroSkillEffectType.ContinueSpd);


        // A speed effect flagged as a child effect is given the owning active skill before
        // ActiveContinueSpd runs.
        if (null != hData1 && hData1.IsChildEffect)
        {
            hData1.m_sActiveSkillData = m_sActiveSkill;
        }
        

        if (null != hData1)
        {
            List<GameObject> arrTargets = m_sControlSkill.TargetSet(m_sControlMonster.gameObject, hData1, m_sControlMonster.m_sBaseData.IdentyState, vShoted);

            m_sControlSkill.ActiveContinueSpd(m_sControlMonster.gameObject, hData1, m_eIdenty, vShoted);
        }

        HeroSkillActive hData2 = m_sActiveSkill.GetSkillActive(HeroSkillEffectType.ContinueAtkSpd);
        // Attack
        if (null != hData2)
        {
            List<GameObject> arrTargets = m_sControlSkill.TargetSet(m_sControlMonster.gameObject, hData2, m_sControlMonster.m_sBaseData.IdentyState, vShoted);

            m_sControlSkill.ActiveContinueAtkSpd(m_sControlMonster.gameObject, hData2, m_eIdenty, vShoted);
        }

    }

    
}
