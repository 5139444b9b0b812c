/*
 * Wanders a character around its parent at random. It starts at a random point and repeatedly
 * rolls a random STATE through ConstData.GetRandomEnum. MOVE picks a new random target and walks
 * there at 100 units per second, while HAMMER and IDLE play their loop for a random 1 to 6
 * seconds. Reaching the target or running out of time rolls the next state. Every change of
 * m_eState has to go through SetState so that the target or timer matches the new state.
 */
using UnityEngine;

public class UiDoctorScript : MonoBehaviour
{
    Vector3 m_vTarget;
    Vector3 m_vPretarget;

    float m_fSpeed;

    STATE m_eState;
    public enum STATE
    {
        MOVE,
        HAMMER,
        IDLE,
    }

    SkeletonAnimation m_sAnimation;
    float m_fTime;

    void Start()
    {
        m_sAnimation = transform.FindChild("Animation").GetComponent<SkeletonAnimation>();

        m_fSpeed = 100.0f;
        // x spans -520 to 520 and y spans -40 to 50; z is set to the same value as y.
        float fRand = Random.Range(-520.0f, 520.0f);
        float fHeight = Random.Range(-40.0f, 50.0f);
        transform.localPosition = new Vector3(fRand, fHeight, fHeight);
        m_vPretarget = transform.localPosition;
        m_vTarget = m_vPretarget;
        SetRandState();
    }

    void SetRandTarget()
    {
        m_sAnimation.state.SetAnimation(0, "running", true);
        m_sAnimation.skeleton.SetToSetupPose();
        // The previous target is where the character now stands, because MOVE only ends on arrival
        // and the other states do not move it. SetDir therefore compares the current position with
        // the new target.
        m_vPretarget = m_vTarget;
        float fRand = Random.Range(-520.0f, 520.0f);
        float fHeight = Random.Range(-40.0f, 50.0f);
        m_vTarget = new Vector3(fRand, fHeight, fHeight);
        SetDir();
    }

    void SetDir()
    {
        // Moving left keeps the default facing; anything else, including an equal x, flips the
        // skeleton.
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
            case STATE.HAMMER:
                UpdateHammer();
                break;
            case STATE.IDLE:
                UpdateIdle();
                break;
        }
    }

    //STATE가 바뀌면 호출 필수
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
            case STATE.HAMMER:
                SetHammer();
                break;
        }
    }

    //랜덤 State 
    void SetRandState()
    {
        m_eState = ConstData.GetRandomEnum < STATE>();
        SetState();
    }

    void SetHammer()
    {
        m_fTime = UnityEngine.Random.Range(1.0f, 6.0f);

        if (null != m_sAnimation)
        {
            m_sAnimation.state.SetAnimation(0, "hammer", true);
            m_sAnimation.skeleton.SetToSetupPose();
        }
    }
    void SetIdle()
    {
        m_fTime = UnityEngine.Random.Range(1.0f, 6.0f);

        if (null != m_sAnimation)
        {
            m_sAnimation.state.SetAnimation(0, "idle", true);
            m_sAnimation.skeleton.SetToSetupPose();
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

    void UpdateHammer()
    {
        m_fTime -= Time.deltaTime;
        if (0.0f > m_fTime)
        {
            SetRandState();
        }
    }

    void UpdateMove()
    {
        // Steps at most 100 * deltaTime units toward the target and lands exactly on it once
        // within one step, so the equality test below ends the move. Example: 10 units away with
        // deltaTime 0.05 (a 5-unit step) takes two frames.
        transform.localPosition = Vector3.MoveTowards(transform.localPosition, m_vTarget, Time.deltaTime * m_fSpeed);

        if (transform.localPosition == m_vTarget)
        {
            SetRandState();
        }
    }
}
