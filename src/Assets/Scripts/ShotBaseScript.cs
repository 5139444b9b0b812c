/*
 * Moves a shot along its local x axis and damages each enemy it passes, once per enemy. When the
 * skill fires, it records its world start point and tweens by MoveStack over two seconds: +x when
 * IsFriend() is true, -x otherwise. Each frame, any enemy whose x lies between that start and the
 * current x takes blunt damage and is added to m_arrHitMonsters.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ShotBaseScript : HeroShotBaseScript
{
  Vector3 m_vBasePos;

  public override void OnSkill()
  {
    // Store the world start position before moving, because IsOnTargetMonster measures the swept
    // range from it.
    m_vBasePos = transform.position;

    Vector3 vPos = transform.localPosition;
    if (m_sControlMonster.IsFriend())
    {
      vPos.x += m_sEffect.MoveStack;
    }
    else
    {
      vPos.x -= m_sEffect.MoveStack;
    }

    Hashtable h = new Hashtable();

    h["position"] = vPos;
    h["islocal"] = true;
    h["time"] = 2f;
    h["easeType"] = iTween.EaseType.easeOutCubic;

    iTween.MoveTo(gameObject, h);
  }

  bool IsOnTargetMonster(Vector3 vEnemy)
  {
    Vector3 vPos = transform.position;
    // NORMAL expects x to increase. For example, with a start of 0, a current x of 3 and an enemy
    // at 2, the enemy is hit. The strict comparisons miss an enemy exactly at either end.
    if (BATTLEIDENTY.NORMAL == m_eIdenty)
    {
      if (m_vBasePos.x < vEnemy.x && vPos.x > vEnemy.x )
      {
        return true;
      }
    }
    else
    {
      if (m_vBasePos.x > vEnemy.x && vPos.x < vEnemy.x)
      {
        return true;
      }
    }

    return false;
  }

  void Update()
  {
    List<GameObject> ListTarget = m_sControlSkill.SetTarget(m_sControlMonster.gameObject, m_eIdenty, TargetType.enemy, null);
    for (int j = 0; j < ListTarget.Count; ++j )
    {
      GameObject oTarget = ListTarget[j];

      // Skip targets already hit, so each enemy takes damage at most once per shot.
      if (m_arrHitMonsters.Contains(oTarget)) continue;

      if (IsOnTargetMonster(oTarget.transform.position ))
      {
        BaseMonsterScript sMonster = oTarget.GetComponent<BaseMonsterScript>();
        sMonster.Damage(AttackEffectType.Blunt, 100f, ELEMENT.F, false, ElementAttackState.NON);
        m_arrHitMonsters.Add(oTarget);
      }
    }
  }
}
