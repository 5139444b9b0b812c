/*
 * Replays a one-shot Spine animation on a timer. Update adds frame time until more than m_fRunTime
 * seconds (60 by default) have passed. OnEffect then plays m_strAniName once on track 0 and resets
 * the timer.
 */
using UnityEngine;

public class BtnEffect : MonoBehaviour 
{
    SkeletonAnimation       m_sAni;
    float m_fCurrentTime;
    float m_fRunTime = 60.0f;

    public string m_strAniName = string.Empty;

	// Use this for initialization
	void Start () 
    {
        m_sAni = GetComponent<SkeletonAnimation>();
	}

    public void OnEffect()
    {
        // If the component or its state is missing, the timer is not reset. Update then calls
        // OnEffect again every frame until the animation can start.
        if ((null != m_sAni) && (m_sAni.state != null))
        {
            m_sAni.state.SetAnimation(0, m_strAniName, false);
            m_fCurrentTime = 0.0f;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (m_fRunTime < m_fCurrentTime)
        {
            OnEffect();
        }
        else
        {
            m_fCurrentTime += Time.deltaTime;
        }
    }
}
