/*
 * Drives hero skills in battle: it picks target monsters, applies damage, knockback and timed
 * effects to them, and removes spent effect objects. SetManager must be called first, because
 * target lookup, knockback clamping, distance checks and attack sound all go through the stored
 * battle manager. SetTarget builds a side-filtered candidate list through GetEnemyMonsters.
 * TargetSet narrows that list by skill state, range, element and a count cap. The Active* methods
 * and their coroutines then hit the chosen monsters once, or again every DotTime seconds until
 * EndTime, by applying damage or queuing SkillEffectData on each target.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class ControlSkillScript : MonoBehaviour
{
    /// <summary>
    /// Set only by SetManager; left null until then, so any method that reads the battle lists,
    /// portals or distance check fails if called earlier.
    /// </summary>
    ControlBattleScript m_sBattleManager;

	// Use this for initialization
	void Start ()
    {
	    
	}

    public void SetManager(ControlBattleScript sManager)
    {
        m_sBattleManager = sManager;
    }

    /// <summary>
    /// True only for BATTLEIDENTY.USER; every other identity counts as the opposing side in the
    /// side checks below.
    /// </summary>
    public bool IsUser(BATTLEIDENTY eIdenty)
    {
        if (BATTLEIDENTY.USER == eIdenty)
            return true;

        return false;
    }

    /// <summary>
    /// Runs DestroyEffectStep as a coroutine on this component, so the delayed destroy is abandoned
    /// if this object is disabled or destroyed first.
    /// </summary>
    public void DestroyEffect(GameObject oEffect, float fTime)
    {
        StartCoroutine(DestroyEffectStep(oEffect, fTime));
    }

    /// <summary>
    /// Waits fTime, stops new emission on the effect, then destroys it after a short delay so
    /// particles already emitted can finish.
    /// </summary>
    IEnumerator DestroyEffectStep(GameObject oEffect, float fTime)
    {
         yield return new WaitForSeconds(fTime);
        
         // Unity's overloaded null check also catches an effect that was destroyed during the
         // wait.
         if (null == oEffect)
             yield break;

         // Effect 는 Destory 요청이 들어온 시간에, play() 하지 않게 한다.
         ParticleSystem[] ps = oEffect.GetComponentsInChildren<ParticleSystem>(true);
         // The true argument includes inactive children, so systems that are switched off but
         // could be enabled later also stop looping.
         for (int i = 0; i < ps.Length; ++i)
         {
             ps[i].loop = false;             
         }

         NcParticleSystem[] ncpss = oEffect.GetComponentsInChildren<NcParticleSystem>(true);
         for (int i = 0; i < ncpss.Length; ++i)
         {
             // Zero sleep, a 0.05 second emit window and a single burst repeat make each
             // NcParticleSystem emit at most one last short burst.
             ncpss[i].m_fSleepTime = 0.0f;
             ncpss[i].m_fEmitTime = 0.05f;
             if (ncpss[i].m_bBurst)
             {
                 ncpss[i].m_nBurstRepeatCount = 1;
             }

         }

         // Delay chosen by component kind: 2 s when any ParticleSystem exists, 3 s when only
         // NcParticleSystems exist, immediately when neither exists.
         if (ps.Length > 0)
         {
             Destroy(oEffect, 2.0f);
         }
         else if (ncpss.Length > 0)
         {
             Destroy(oEffect, 3.0f);
         }
         else
         {
             Destroy(oEffect);
         }

         
    }

    /// <summary>
    /// Collects monsters from both battle lists whose IsTurnIdenty flag puts them on the requested
    /// side. The two lists use opposite tests: from ListEnemys a monster is kept when IsTurnIdenty
    /// equals (user XOR bEnemy), from ListUserMonsters when it equals (user == bEnemy). Example:
    /// eIdenty USER with bEnemy true returns enemies whose flag is false plus user monsters whose
    /// flag is true. Null entries are skipped, and a non-null entry without BaseMonsterScript would
    /// throw on the flag read.
    /// </summary>
    public List<GameObject> GetEnemyMonsters(BATTLEIDENTY eIdenty, bool bEnemy)
    {
        List<GameObject> arrMonsters = new List<GameObject>();

        for (int i = 0; i < m_sBattleManager.ListEnemys.Count; ++i)
        {
            GameObject oObject = m_sBattleManager.ListEnemys[i];
            if (null == oObject)
                continue;

            BaseMonsterScript sBase = oObject.GetComponent<BaseMonsterScript>();

            // 적이다.
            if (true == IsUser(eIdenty))
            {
                if(true == bEnemy)
                {
                    if (true == sBase.m_sBaseData.IsTurnIdenty)
                        continue;

                    arrMonsters.Add(oObject);
                }
                else
                {
                    if (true == sBase.m_sBaseData.IsTurnIdenty)
                        arrMonsters.Add(oObject);
                }
            }
            else
            {
                // 본인입장에서 적이다.
                if (true == bEnemy)
                {
                    if (true == sBase.m_sBaseData.IsTurnIdenty)
                        arrMonsters.Add(oObject);
                }
                else
                {
                    if (true == sBase.m_sBaseData.IsTurnIdenty)
                        continue;

                    arrMonsters.Add(oObject);
                }               
            }
        }

        // 아군
        for (int i = 0; i < m_sBattleManager.ListUserMonsters.Count; ++i)
        {
            GameObject oObject = m_sBattleManager.ListUserMonsters[i];
            if (oObject == null)
                continue;

            BaseMonsterScript sBase = oObject.GetComponent<BaseMonsterScript>();

            if (IsUser(eIdenty))
            {
                if(true == bEnemy)
                {
                    if (true == sBase.m_sBaseData.IsTurnIdenty)
                        arrMonsters.Add(oObject);
                }
                else
                {
                    if (true == sBase.m_sBaseData.IsTurnIdenty)
                        continue;


                    arrMonsters.Add(oObject);
                }
            }
            else
            {
                if (true == bEnemy)
                {
                    if (true == sBase.m_sBaseData.IsTurnIdenty)
                        continue;


                    arrMonsters.Add(oObject);
                }
                else
                {
                    if (true == sBase.m_sBaseData.IsTurnIdenty)
                        arrMonsters.Add(oObject);
                }               
            }
        }

        return arrMonsters;
    }

    /// <summary>
    /// 타겟 설정
    /// </summary>
    public List<GameObject> SetTarget(GameObject oBaseMonster, BATTLEIDENTY eIdenty, TargetType eTarget, System.Collections.ArrayList arrException = null)
    {       
        List<GameObject> arrTarget = new List<GameObject>();

        // 아군 대상
        if (eTarget == TargetType.ally)
        {
            arrTarget.AddRange(GetEnemyMonsters(eIdenty, false));
        }
        // 본인 빼고 아군
        else if (eTarget == TargetType.allynotme)
        {
            arrTarget.AddRange(GetEnemyMonsters(eIdenty, false));

            // List.Remove deletes only the first occurrence, so a monster listed twice would keep
            // one entry.
            if (true == arrTarget.Contains(oBaseMonster))
                arrTarget.Remove(oBaseMonster);
        }
        else if(eTarget == TargetType.allynormal)
        {
            List<GameObject> arrAllys = GetEnemyMonsters(eIdenty, false);

            for(int i = 0; i < arrAllys.Count; ++i)
            {
                GameObject oObject = arrAllys[i];
                BaseMonsterScript sScript = oObject.GetComponent<BaseMonsterScript>();

                // Only monsters whose ViewType is NORMAL are kept; the caster is then removed as
                // in allynotme.
                if (MONSTERTYPE.NORMAL == sScript.m_sMonsterData.ViewType)
                {
                    arrTarget.Add(oObject);                   
                }
            }
             // 본인 빼고 아군
            if (true == arrTarget.Contains(oBaseMonster))
                arrTarget.Remove(oBaseMonster);
        }
        // 적군 대상
        else if (eTarget == TargetType.enemy)
        {
           arrTarget.AddRange(GetEnemyMonsters(eIdenty, true));
        }
        else if( eTarget == TargetType.enemynormal)
        {
            List<GameObject> arrEnemys = GetEnemyMonsters(eIdenty, true);

            for(int i = 0; i < arrEnemys.Count; ++i)
            {
                GameObject oObject = arrEnemys[i];
                BaseMonsterScript sScript = oObject.GetComponent<BaseMonsterScript>();

                if (MONSTERTYPE.NORMAL == sScript.m_sMonsterData.ViewType)
                {
                    arrTarget.Add(oObject);                   
                }
            }
        }
        // 본인 제외 전체
        else if (eTarget == TargetType.allnotme)
        {
            arrTarget.AddRange(m_sBattleManager.GetAllMonsters());

            if (true == arrTarget.Contains(oBaseMonster))
                arrTarget.Remove(oBaseMonster);
        }
        // 전체
        else if(eTarget == TargetType.all)
        {
            // Replaces the list with the manager's returned list rather than copying into it; the
            // copy loop below then builds a new list, so the caller never receives the manager's
            // own list.
            arrTarget = m_sBattleManager.GetAllMonsters();
        }
        // 본인
        else if( eTarget == TargetType.Normal)
        {
            arrTarget.Clear();
            arrTarget.Add(oBaseMonster);
        }

        // Copies non-null entries into a new list so the exception filter can remove items without
        // touching arrTarget.
        List<GameObject> arrCopy = new List<GameObject>();
        for (int i = 0; i < arrTarget.Count; ++i)
        {
            GameObject oMonster = arrTarget[i];

            // Start 에서 다른 캐릭터를 찾는데, 아직 Start 되지 않아서 NULL 인 경우가 있다.
            if (null == oMonster)
                continue;

            arrCopy.Add(oMonster);
        }

        if( null != arrException )
        {
            for (int i = 0; i < arrCopy.Count; ++i)
            {
                GameObject oMonster = arrCopy[i];
                BaseMonsterScript sScript = oMonster.GetComponent<BaseMonsterScript>();
                // ArrayList.Contains compares with Equals, so the exception entries must be
                // strings that match strDnaType exactly.
                if (true == arrException.Contains(sScript.m_sMonsterData.strDnaType))
                {
                    arrCopy.Remove(oMonster);
                    // Steps the index back because Remove shifts later items down one slot;
                    // without this the item after a removed one would be skipped.
                    --i;
                }
            }
        }

        return arrCopy;
    }

    // distance 거리만큼 몬스터 넉백
    public void KnockBack(GameObject monster, float distance, float time, bool Friend)
    {
        if (null == monster)
        {
            return;
        }

        // 넉백 면역이면 return
        if(monster.GetComponent<BaseMonsterScript>().m_sBaseData.KnockBackImmune == true)
        {
            return;
        }

        // 타워면 return
        if (monster.GetComponent<BaseMonsterScript>().m_sMonsterData.IsTower == true)
        {
            return;
        }

        // 이동중이면 멈춤
        iTween.Stop(monster);

        Vector3 pos = monster.transform.position;

        if(Friend == true) // 나의 스킬이 적을 때림
        { 
            Vector3 EnemyPortalPos = m_sBattleManager.GetEnemyPortal().transform.position;

            if (pos.x + distance < EnemyPortalPos.x)
                pos.x += distance;
            else
                pos.x = EnemyPortalPos.x;
        }
        else // 상대의 스킬이 나를 때림
        {
            Vector3 myPortalPos = m_sBattleManager.GetOurPortal().transform.position;

            if (pos.x - distance > myPortalPos.x) 
                pos.x -= distance;
            else
                pos.x = myPortalPos.x;
        }

        Hashtable param = new Hashtable();
        param["position"] = pos;
        param["time"] = time;
        param["easetype"] = iTween.EaseType.easeOutQuint;
        // iTween calls CompleteMoving on the monster itself when the move ends, so the monster's
        // script must have a method of that name.
        param["oncomplete"] = "CompleteMoving";
        param["oncompletetarget"] = monster;
        iTween.MoveTo(monster, param);
    }

    /// <summary>
    /// Pushes the monster toward the caster along x and clamps it at the caster's x, or at 150
    /// units in front of the caster when the two are on opposite sides. A monster already past the
    /// caster on the same side is left where it is. Example: friendly caster at 0 and enemy at 400
    /// with distance 300 gives 100, which is not above 150, so the enemy stops at 150.
    /// </summary>
    public void KnockBackReverse(GameObject hero, GameObject monster, float distance, float time)
    {
        if (null == monster)
        {
            return;
        }

        // 넉백 면역이면 return
        if (monster.GetComponent<BaseMonsterScript>().m_sBaseData.KnockBackImmune == true)
        {
            return;
        }

        // 타워면 return
        if (monster.GetComponent<BaseMonsterScript>().m_sMonsterData.IsTower == true)
        {
            return;
        }

        // 이동중이면 멈춤
        iTween.Stop(monster);

        // Both objects must carry BaseMonsterScript; the two IsFriend results pick one of the four
        // cases below.
        bool hero_IsFriend = hero.GetComponent<BaseMonsterScript>().IsFriend();
        bool monster_IsFriend = monster.GetComponent<BaseMonsterScript>().IsFriend();

        Vector3 monsterPos = monster.transform.position;
        Vector3 heroPos = hero.transform.position;

        // 아군이 시전함
        if (hero_IsFriend == true)
        {
            // 때린대상이 아군임
            if (monster_IsFriend == true)
            {
                // 아군 스킬에도 넉백 면역임
                if (monsterPos.x < heroPos.x)
                {
                    return;
                }

                if (monsterPos.x - distance > heroPos.x)
                    monsterPos.x -= distance;
                else
                    monsterPos.x = heroPos.x;
            }
            else // 때린대상이 적임
            {
                heroPos.x = heroPos.x + 150; // 정확한 포탈위치를 기준으로 넉백하지 않고, 정면에서 가까울때 넉백을 취소한다
                if (monsterPos.x - distance > heroPos.x)
                    monsterPos.x -= distance;
                else
                    monsterPos.x = heroPos.x;
            }
        }
        else
        {
            // 때린대상이 아군임
            if (monster_IsFriend == true)
            {
                heroPos.x = heroPos.x - 150; // 정확한 포탈위치를 기준으로 넉백하지 않고, 정면에서 가까울때 넉백을 취소한다
                if (monsterPos.x + distance < heroPos.x)
                    monsterPos.x += distance;
                else
                    monsterPos.x = heroPos.x;
            }
            else // 때린대상이 적임
            {               
                // 아군 스킬에도 넉백 면역임
                if (monsterPos.x > heroPos.x)
                {
                    return;
                }

                if (monsterPos.x + distance < heroPos.x)
                    monsterPos.x += distance;
                else
                    monsterPos.x = heroPos.x;
            }
        }

        Hashtable param = new Hashtable();
        param["position"] = monsterPos;
        param["time"] = time;
        param["easetype"] = iTween.EaseType.easeOutCubic;
        param["oncomplete"] = "CompleteMoving";
        param["oncompletetarget"] = monster;
        iTween.MoveTo(monster, param);
    }

    /// <summary>
    /// Returns at most hData.Count monsters from SetTarget's order that pass the skill-state, range
    /// and element checks. When IsAddTarget is set it returns null instead of a list, so a caller
    /// must handle null.
    /// </summary>
    public List<GameObject> TargetSet(GameObject oBase, HeroSkillActive hData, BATTLEIDENTY eIdenty, Vector3 vBasPos)
    {
        if( true == hData.IsAddTarget)
        {
            return null;
        }

        List<GameObject> arrMonsters = new List<GameObject>();
         
        // 최대 마리수
        int nMax = 0;
        // AllExceptionType goes to SetTarget as the strDnaType exclusion list.
        List<GameObject> arrTarget = SetTarget(oBase, eIdenty, hData.eTarget, hData.AllExceptionType);
            
        // Target 배치
        for (int i = 0; i < arrTarget.Count; i++)
        {
            GameObject oTarget = arrTarget[i];
            if (null == oTarget)
                continue;

            BaseMonsterScript sTarget = oTarget.GetComponent<BaseMonsterScript>();

            // Monsters with OnSkillAttack set are skipped unless the skill sets IsNonSkillCheck.
            if (false == hData.IsNonSkillCheck)
            {
                if (true == sTarget.m_sBaseData.OnSkillAttack)
                {
                    continue;
                }
            }

            // Range is measured from vBasPos, not from oBase's current position; side and
            // IsAllRange are passed on to the manager's check.
            if (false == m_sBattleManager.CheckDistance(IsUser(eIdenty), vBasPos, oTarget.transform.position, hData.Range, hData.IsAllRange))
            {
                continue;
            }

            // 몬스터가 특정 DNA를 가지고 있는지 체크하는함수
            if (true == hData.IsContainElement)
            {
                if(false == IsContainElement(hData.ContainTargetElement, sTarget.m_sMonsterData))
                {
                    continue;
                }
            }

            arrMonsters.Add(oTarget);

            // The cap is checked after each add, so Count = 3 returns the first three passing
            // monsters, and a Count of zero or less still returns one monster if any passes.
            nMax++;
            if (nMax >= hData.Count)
                break;
              
        }

        return arrMonsters;
    }

    // 몬스터가 특정 DNA를 가지고 있는지 체크하는함수
    bool IsContainElement(System.Collections.ArrayList arrContainElement, MonsterData mData)
    {
        for (int i = 0; i < arrContainElement.Count; ++i)
        {
            if(mData.BaseElement == (ELEMENT)arrContainElement[i])
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Applies Attack to each non-null monster, then plays one attack sound if the list has any
    /// entries, even when all of them are null.
    /// </summary>
    public void ActiveAtk(float fBaseAttack, MonsterData sMonsterData, List<GameObject> arrMonsters, HeroSkillActive hData)
    {
        for (int i = 0; i < arrMonsters.Count; ++i)
        {
            GameObject oMonster = arrMonsters[i];
            if (null == oMonster)
                continue;

            Attack(oMonster, hData, fBaseAttack, sMonsterData);
        }

        if (0 < arrMonsters.Count)
        {
            m_sBattleManager.PlayAttackSound(true, DNA.D);
        }
    }

    /// <summary>
    /// Computes damage according to the skill's attack type and passes it to the target's Damage
    /// with the caster's attack type and element. An attack type not handled below deals no damage.
    /// </summary>
    public void Attack(GameObject oMonster, HeroSkillActive hData, float fBaseAttack, MonsterData sMonsterData)
    {
        BaseMonsterScript sScript = oMonster.GetComponent<BaseMonsterScript>();

        // 일반 공격
        if (SkillAttackType.Normal == hData.eAttackType)
        {
            MonsterData sData = sScript.GetMonsterData();
            // Normal damage is base attack times Value minus the target's Defence, floored at 1.
            // Example: 100 × 1.5 − 40 = 110; 20 × 1.0 − 30 = −10 becomes 1.
            float fAttack = fBaseAttack * hData.Value;

            // 방어력 처리
            fAttack -= sScript.m_sBaseData.Defence;

            // The element result compares the caster's BaseElement with the target's; Fix and Hp
            // damage pass NON instead.
            ElementAttackState eElementWin = Singleton<GameManager>.Instance.ElementWin(sMonsterData.BaseElement, sData.BaseElement, sMonsterData.GetSameElement());

            if (1.0f >= fAttack)
            {
                fAttack = 1.0f;
            }

            sScript.Damage(sMonsterData.AttackType, fAttack, sMonsterData.BaseElement, false, eElementWin, true);
        }
        else if (SkillAttackType.Fix == hData.eAttackType)
        {
            sScript.Damage(sMonsterData.AttackType, hData.Value, sMonsterData.BaseElement, false, ElementAttackState.NON, true);
        }
        else if (SkillAttackType.Hp == hData.eAttackType)
        {
            // Scales with the target's own Hp field: Hp 500 with Value 0.1 deals 50, with no
            // defence or floor applied.
            float fAttack = sScript.m_sBaseData.Hp * hData.Value;

            sScript.Damage(sMonsterData.AttackType, fAttack, sMonsterData.BaseElement, false, ElementAttackState.NON, true);
        }
    }

    public void Stun(GameObject oMonster, float fEndTime)
    {
        BaseMonsterScript sScript = oMonster.GetComponent<BaseMonsterScript>();
        sScript.SetState(MONSTERSTATE.STUN, fEndTime);
    }

    public void ActiveContinueAttack(GameObject oBase, HeroSkillActive hData, BATTLEIDENTY eIdenty, Vector3 vPos, MonsterData mData, List<GameObject> arrMonsters)
    {
        StartCoroutine(ContinueAttackStep(oBase, hData, eIdenty, vPos, mData, arrMonsters));
    }

    /// <summary>
    /// Re-runs TargetSet every DotTime seconds until EndTime elapses, so targets entering or
    /// leaving range are picked up each tick. The progress timers are stored in hData, so two of
    /// these coroutines running on the same hData advance one shared clock. The first hit lands
    /// only after DotTime has passed, and time beyond DotTime is dropped at each reset.
    /// </summary>
    IEnumerator ContinueAttackStep(GameObject oBase, HeroSkillActive hData, BATTLEIDENTY eIdenty, Vector3 vPos, MonsterData mData, List<GameObject> arrMonsters)
    {
        hData.EndProgressTime = 0;
        hData.DotProgressTime = 0;
        while (hData.EndProgressTime < hData.EndTime)
        {
            hData.EndProgressTime += Time.deltaTime;
            hData.DotProgressTime += Time.deltaTime;

            // 시간이 되면 공격
            if (hData.DotTime < hData.DotProgressTime)
            {
                hData.DotProgressTime = 0;

                List<GameObject> arrTarget = TargetSet(oBase, hData, eIdenty, vPos);

                // Damage comes from the caster's MonsterData captured at start, read afresh on
                // each tick.
                ActiveAtk(mData.Attack, mData, arrTarget, hData);
            }

            yield return null;
        }
    }

    public void ActiveContinueAviodAtk(GameObject oBase, HeroSkillActive hData, BATTLEIDENTY eIdenty, Vector3 vPos)
    {
        StartCoroutine(ContinueAvoidAtk(oBase, hData, eIdenty, vPos));
    }

    /// <summary>
    /// Like ContinueAttackStep, but the dot timer starts at DotTime, so the first AvoidDamage grant
    /// fires on the first frame with a nonzero deltaTime.
    /// </summary>
    IEnumerator ContinueAvoidAtk(GameObject oBase, HeroSkillActive hData, BATTLEIDENTY eIdenty, Vector3 vPos)
    {
        hData.EndProgressTime = 0;
        hData.DotProgressTime = hData.DotTime;
        while (hData.EndProgressTime < hData.EndTime)
        {
            hData.EndProgressTime += Time.deltaTime;
            hData.DotProgressTime += Time.deltaTime;

            // 시간이 되면 수행
            if (hData.DotTime < hData.DotProgressTime)
            {

                List<GameObject> arrTarget = TargetSet(oBase, hData, eIdenty, vPos);
                ActiveAvoidAtk(arrTarget, hData);

                hData.DotProgressTime = 0;
            }
            yield return null;
        }
    }

    /// <summary>
    /// Queues a non-dot AvoidDamage effect with a fixed 1 second EndTime on each target; entries
    /// are used without a null check.
    /// </summary>
    public void ActiveAvoidAtk(List<GameObject> arrMonsters, HeroSkillActive hData)
    {
        for (int i = 0; i < arrMonsters.Count; ++i)
        {
            GameObject oMonster = arrMonsters[i];
            BaseMonsterScript sScript = oMonster.GetComponent<BaseMonsterScript>();

            SkillEffectData sSkillEffect = new SkillEffectData();
            sSkillEffect.eType = DamageSkillEffect.AvoidDamage;
            sSkillEffect.oSender = this.gameObject;
            sSkillEffect.IsDot = false;
            sSkillEffect.DotTime = hData.DotTime;
            sSkillEffect.EndTime = 1.0f;
            sScript.ControlSkill.AddSkillEffect(sSkillEffect);
        }
    }

    public void ActiveContinueSpd(GameObject oBase, HeroSkillActive hData, BATTLEIDENTY eIdenty, Vector3 vPos)
    {
        StartCoroutine(ContinueSpd(oBase, hData, eIdenty, vPos));
    }

    /// <summary>
    /// Labels each target at most once per list, because arrLabel persists for the whole
    /// ContinueSpd run. Damage child effects, by contrast, play on every tick for every target,
    /// once for each DamageChildInfo.
    /// </summary>
    void OnActiveChild(HeroSkillData m_sActiveSkill, List<GameObject> arrTarget, ArrayList arrLabel)
    {
		if (true == m_sActiveSkill.IsLabelEffect)
		{
			for (int i = 0; i < arrTarget.Count; i++)
			{
				GameObject oTarget = arrTarget[i];
				if (null == oTarget)
					continue;

				// 이미 검색된 몬스터일 경우 Pass
				if (arrLabel.Contains(oTarget))
					continue;

				// 라벨 설정으로 변경
				arrLabel.Add(oTarget);

				BaseSkillScript sSkillSript = oTarget.GetComponent<BaseSkillScript>();
				sSkillSript.EffectLabel(m_sActiveSkill.strLabelEffect);
			}
		}

        // 연결 데미지 이펙트
		if (true == m_sActiveSkill.IsDamageChild)
		{
			for (int n = 0; n < m_sActiveSkill.ListDamageChild.Count; ++n)
			{
				DamageChildInfo dInfo = m_sActiveSkill.ListDamageChild[n];

				for (int i = 0; i < arrTarget.Count; i++)
				{
					GameObject oTarget = arrTarget[i];
					if (null == oTarget)
						continue;
					BaseSkillScript sSkillSript = oTarget.GetComponent<BaseSkillScript>();
					sSkillSript.DamageChildEffect(oTarget, dInfo);
				}
			}
		}
    }

    /// <summary>
    /// Copies EndTime and DotTime into locals and keeps its timers local, so hData's progress
    /// fields are only reset here and not advanced. Each tick applies the speed effect, then any
    /// child label and damage effects.
    /// </summary>
    IEnumerator ContinueSpd(GameObject oBase, HeroSkillActive hData, BATTLEIDENTY eIdenty, Vector3 vPos)
    {
        hData.EndProgressTime = 0;
        hData.DotProgressTime = 0;

        float fEndTime = hData.EndTime;
        float fDotEndTime = hData.DotTime;

        float fDotTime = 0;
        float fTime = 0;
        // 라벨 설정 Character 리스트
        ArrayList arrLabel = new ArrayList();
        while (fTime < fEndTime)
        {
            fTime += Time.deltaTime;
            fDotTime += Time.deltaTime;

            // 시간이 되면 공격
            if (fDotEndTime < fDotTime)
            {
                fDotTime = 0;

                List<GameObject> arrTarget = TargetSet(oBase, hData, eIdenty, vPos);

                // 라벨 출력 (임팩트 효과)
                ActiveSpd(arrTarget, hData);

                if (true == hData.IsChildEffect)
                    OnActiveChild(hData.m_sActiveSkillData, arrTarget, arrLabel);
            }

            yield return null;
        }
        yield return null;
    }

    /// <summary>
    /// Each target gets a Spd effect whose duration, interval and value come from hData; entries
    /// are not null-checked.
    /// </summary>
    void ActiveSpd(List<GameObject> arrTarget, HeroSkillActive hData)
    {
        for (int i = 0; i < arrTarget.Count; ++i)
        {
            GameObject oMonster = arrTarget[i];
            BaseMonsterScript sScript = oMonster.GetComponent<BaseMonsterScript>();

            SkillEffectData sSkillEffect = new SkillEffectData();
            sSkillEffect.eType = DamageSkillEffect.Spd;
            sSkillEffect.oSender = this.gameObject;
            sSkillEffect.EndTime = hData.EndTime;
            sSkillEffect.DotTime = hData.DotTime;
            sSkillEffect.fValue = hData.Value;

            sScript.ControlSkill.AddSkillEffect(sSkillEffect);
        }
    }

    public void ActiveContinueAtkSpd(GameObject oBase, HeroSkillActive hData, BATTLEIDENTY eIdenty, Vector3 vPos)
    {
        StartCoroutine(ContinueAtkSpd(oBase, hData, eIdenty, vPos));
    }

    /// <summary>
    /// Same hData-based timing as ContinueAttackStep, applying an attack-speed effect instead of
    /// damage.
    /// </summary>
    IEnumerator ContinueAtkSpd(GameObject oBase, HeroSkillActive hData, BATTLEIDENTY eIdenty, Vector3 vPos)
    {
        hData.EndProgressTime = 0;
        hData.DotProgressTime = 0;

        while (hData.EndProgressTime < hData.EndTime)
        {
            hData.EndProgressTime += Time.deltaTime;
            hData.DotProgressTime += Time.deltaTime;

            // 시간이 되면 공격
            if (hData.DotTime < hData.DotProgressTime)
            {
                hData.DotProgressTime = 0;

                List<GameObject> arrTarget = TargetSet(oBase, hData, eIdenty, vPos);

                // 라벨 출력 (임팩트 효과)
                ActiveAtkSpd(arrTarget, hData);
            }

            yield return null;
        }
        yield return null;
    }

    public void ActiveAtkSpd(List<GameObject> arrTarget, HeroSkillActive hData)
    {
        for (int i = 0; i < arrTarget.Count; ++i)
        {
            GameObject oMonster = arrTarget[i];
            BaseMonsterScript sScript = oMonster.GetComponent<BaseMonsterScript>();

            SkillEffectData sSkillEffect = new SkillEffectData();
            sSkillEffect.eType = DamageSkillEffect.AtkSpd;
            sSkillEffect.oSender = this.gameObject;
            sSkillEffect.EndTime = hData.EndTime;
            sSkillEffect.DotTime = hData.DotTime;
            sSkillEffect.fValue = hData.Value;

            sScript.ControlSkill.AddSkillEffect(sSkillEffect);
        }
    }

    /// <summary>
    /// Queues a Dot effect on every listed monster; Dot skips null entries.
    /// </summary>
    public void ActiveDot(HeroSkillActive hData, MonsterData sMonsterData, List<GameObject> arrMonsters)
    {
        HeroSkillData sActiveSkill = Singleton<DataManager>.Instance.GetHeroSkill(sMonsterData.HeroActiveSkill);
        for (int i = 0; i < arrMonsters.Count; ++i)
        {
            GameObject oMonster = arrMonsters[i];

            Dot(oMonster, hData, sMonsterData);
        }
    }

    /// <summary>
    /// The damage over time is carried by SkillEffectData: DotValue from the skill, Attack from the
    /// caster's data, with the dot progress preset to 1.0 instead of 0.
    /// </summary>
    public void Dot(GameObject oMonster, HeroSkillActive hData, MonsterData sMonsterData)
    {
        if (null == oMonster)
            return;

        BaseMonsterScript sScript = oMonster.GetComponent<BaseMonsterScript>();

        SkillEffectData sSkillEffect = new SkillEffectData();
        sSkillEffect.eType = DamageSkillEffect.Dot;
        sSkillEffect.oSender = this.gameObject;
        sSkillEffect.EndTime = hData.EndTime;
        sSkillEffect.DotTime = hData.DotTime;
        sSkillEffect.DotProgressTime = 1.0f;
        sSkillEffect.DotValue = hData.Value;
        sSkillEffect.Attack = sMonsterData.Attack;
        sSkillEffect.IsDot = true;
        sScript.ControlSkill.AddSkillEffect(sSkillEffect);
    }

    /// <summary>
    /// Null-safe wrapper; a non-null monster must have a BaseSkillScript.
    /// </summary>
    public void PlayLabel(GameObject oMonster, string strLabel)
    {
        if (null == oMonster)
            return;

        BaseSkillScript sScript = oMonster.GetComponent<BaseSkillScript>();
        sScript.EffectLabel(strLabel);
    }

    /// <summary>
    /// Null-safe wrapper that passes the monster itself as the effect's target object.
    /// </summary>
    public void PlayChildEffect(GameObject oMonster, DamageChildInfo dInfo)
    {
        if (null == oMonster)
            return;

        BaseSkillScript sScript = oMonster.GetComponent<BaseSkillScript>();
        sScript.DamageChildEffect(oMonster, dInfo);
    }
}
