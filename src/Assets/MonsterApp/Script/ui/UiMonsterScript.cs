/*
 * Gives a monster on a menu screen random wandering. SetMonsterInfo takes the monster's data, uses
 * its Speed as walking speed, places the monster at a random point and rolls a random STATE. MOVE
 * walks to a new random target, while IDLE, ATTACK and DEATH all run a 1 to 6 second timer in
 * UpdateIdle; the end of a walk or timer rolls again. Init must run first, because SetMonsterData
 * uses the SkeletonAnimation that Init finds. SetCollider makes the monster clickable.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Spine;

public class UiMonsterScript : MonoBehaviour
{
    /// <summary>
    /// Tint applied to the skeleton's RGB by SetColor; reset to the default on every SetMonsterData
    /// call.
    /// </summary>
    protected Color m_cColor = ConstData.MONSTERDEFAULT;

    Vector3 m_vTarget;
    Vector3 m_vPretarget;

    float m_fSpeed;

    STATE m_eState;
    public enum STATE
    {
        MOVE,
        IDLE,
        ATTACK,
        DEATH,
    }

    SkeletonAnimation m_sAnimation;
    /// <summary>
    /// Set by SetMonsterInfo together with m_sData, which is this info's MonsterData.
    /// </summary>
    MonsterInfo m_sInfo;
    MonsterData m_sData;
    ArrayList ContainSkill = new ArrayList();
    float m_fTime;

    void Awake()
    {
    }
            
    //몬스터 생성 후 마다 호출 할 필요가 없다
    public void Init()
    {
        m_sAnimation = transform.FindChild("Animation").gameObject.GetComponent<SkeletonAnimation>();
        m_sAnimation.GetComponent<Renderer>().sortingOrder = 0;

        GameObject pShadow = transform.FindChild("Shadow").gameObject;

        // The shadow is pushed to z 50 and sortingOrder -5; SetMonsterData later lowers the
        // sorting orders again.
        pShadow.transform.localPosition = new Vector3(0.0f , 0.0f , 50.0f );
        pShadow.GetComponent<Renderer>().sortingOrder = -5;

        //몬스터 스켈레톤 그림자가 SkeletonAnimation.MeshRenderer의 서브 오브젝트에 포함되어있고 지원이 없어서
        //스켈레톤 그림자를 stage아래에 두게 함
        Transform pStage = ConstData.GetChildTransform(transform, "shadow");
        // The lookup name is lowercase shadow, which differs from the Shadow object found above;
        // without such a child the shadow keeps its current parent.
        if (pStage != null)
        {
            pShadow.transform.parent = pStage;
        }
    }

    public MonsterInfo GetMonsterInfo()
    {
        return m_sInfo;
    }

    public void SetMonsterInfo(MonsterInfo mInfo)
    {
        m_sInfo = mInfo;
        m_sData = mInfo.GetMonsterData();
        // Each call also re-rolls the monster's position and state.
        SetMonsterData(m_sData);
    }
 
    void SetMonsterData(MonsterData mData)
    {
        m_sData = mData;
        m_fSpeed = m_sData.Speed;
        // The monster renders at -6 and its shadow at -7 below, so the shadow draws behind the
        // monster.
        m_sAnimation.GetComponent<MeshRenderer>().sortingOrder = -6;
        m_sAnimation.state.SetAnimation(0, "walk", true);

        float fRand = UnityEngine.Random.Range(-520.0f, 520.0f);
        float fHeight = UnityEngine.Random.Range(-40.0f, 50.0f);
        transform.localPosition = new Vector3(fRand, fHeight, fHeight);
        m_vPretarget = transform.localPosition;
        m_vTarget = m_vPretarget;
        // Rolls the first state immediately, which can replace the walk animation set above.
        SetRandState();

        m_cColor = ConstData.MONSTERDEFAULT;
        SetColor();

        // Only monsters with the DNA view type pass their skill list on.
        if (mData.ViewType == MONSTERTYPE.DNA)
        {
            SetContainSkill(mData.ContainMonsterSkill);
        }

        Transform pShadow = ConstData.GetChildTransform(transform, "Shadow");
        if (pShadow)
        {
            pShadow.GetComponent<SpriteRenderer>().sortingOrder = -7;
        }
    }

    public void SetCollider(MonoBehaviour cMono)
    {
        // The click area is a 100 by 300 by 1 box. Clicks go to a delegate that
        // ConstData.CreateDelegate builds from cMono, the name Press and this object.
        gameObject.AddComponent<BoxCollider>();
        GetComponent<BoxCollider>().size = new Vector3(100, 300, 1);
        gameObject.AddComponent<UIEventTrigger>();
        GetComponent<UIEventTrigger>().onClick = ConstData.CreateDelegate(cMono, "Press", gameObject);
    }

    public void SetContainSkill(List<NormalSkillInfo> arrSkill)
    {
        ContainSkill.Clear();

        if (1 >= m_sData.GetGradeCount())
        {
            return;
        }
    }
    public MonsterData GetMonsterData()
    {
        return m_sData;
    }

    protected void SetColor()
    {
        // Alpha is left as it is.
        m_sAnimation.skeleton.r = m_cColor.r;
        m_sAnimation.skeleton.g = m_cColor.g;
        m_sAnimation.skeleton.b = m_cColor.b;
    }

    void TempEffect()
    {
        UnityEngine.Object mObj = Resources.Load("Test");
        // Each named node found under the animation gets an instance of the Test resource at its
        // origin with unit scale; nodes that are not found are skipped.
        string[] arrNode = new string[]{"EffectBreath",	"EffectAura","EffectBody","EffectCycle","EffectFootA","EffectFootB","EffectHandB","EffectHead","EffectShoulder","EffectHandA"	};
        for (int i = 0; i < arrNode.Length; i++)
        {
            Transform pBone = ConstData.GetChildTransform(m_sAnimation.transform, arrNode[i]);
            if (pBone)
            {
                GameObject oCircle = (GameObject)Instantiate(mObj);
                oCircle.transform.parent = pBone;
                oCircle.transform.localPosition = Vector3.zero;
                oCircle.transform.localScale = Vector3.one;
            }
        }
    }
    void SetRandState()
    {
        m_eState = ConstData.GetRandomEnum<STATE>();
        SetState();
    }

    void SetState()
    {
        switch (m_eState)
        {
            case STATE.MOVE:
                SetRandTarget();
                break;
            case STATE.IDLE:
                SetIdle();
                break;
            case STATE.ATTACK:
                SetAttack();
                break;
            // DEATH reuses SetIdle, so it plays the idle loop with a 1 to 6 second timer.
            case STATE.DEATH:
                SetIdle();
                break;
        }
    }

    void SetIdle()
    {
        m_fTime = UnityEngine.Random.Range(1.0f, 6.0f);
        m_sAnimation.state.SetAnimation(0, "idle", true);
    }
    void SetAttack()
    {
        m_fTime = UnityEngine.Random.Range(1.0f, 6.0f);
        m_sAnimation.state.SetAnimation(0, "attack", true);
    }

    void SetDeath()
    {
        m_fTime = UnityEngine.Random.Range(1.0f, 6.0f);
        m_sAnimation.state.SetAnimation(0, "death", true);
    }

    void SetRandTarget()
    {
        m_sAnimation.state.SetAnimation(0, "walk", true);
        // As with the doctor, the previous target is the current position, because a walk only
        // ends on arrival.
        m_vPretarget = m_vTarget;
        float fRand = UnityEngine.Random.Range(-520.0f, 520.0f);
        float fHeight = UnityEngine.Random.Range(-40.0f, 50.0f);
        m_vTarget = new Vector3(fRand, fHeight, fHeight);
        SetDir();
    }

    void SetDir()
    {
        if (m_vPretarget.x > m_vTarget.x)
        {
            m_sAnimation.skeleton.FlipX = false;
        }
        else
        {
            m_sAnimation.skeleton.FlipX = true;
        }
    }

    void Update()
    {
        switch (m_eState)
        {
            case STATE.MOVE:
                UpdateMove();
                break;
            case STATE.IDLE:
                UpdateIdle();
                break;
            // ATTACK and DEATH share the idle countdown, so every non-moving state ends when its
            // timer drops below zero.
            case STATE.ATTACK:
                UpdateIdle();
                break;
            case STATE.DEATH:
                UpdateIdle();
                break;
        }
    }
    void UpdateIdle()
    {
        m_fTime -= Time.deltaTime;
        if (0.0f > m_fTime)
        {
            SetRandState();
        }
    }

    void UpdateMove()
    {
        // Speed comes from MonsterData.Speed in units per second; for example, a speed of 50
        // covers 100 units in two seconds.
        transform.localPosition = Vector3.MoveTowards(transform.localPosition, m_vTarget, Time.deltaTime * m_fSpeed);

        if (transform.localPosition == m_vTarget)
        {
            SetRandState();
        }
    }
}
