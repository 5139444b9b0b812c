/*
 * Drives the doctor character, who walks to the MP generator or to other stations and repairs the
 * main generator when it is in trouble. While not repairing, Update sends the doctor to the MP
 * generator whenever the manager reports IsRunning false, then steps toward the target. Arrival
 * picks an animation and either restarts the MP machine or, if the generator is in trouble, begins
 * a two-second repair. During a repair the gauge ratio goes to the generator object every frame.
 * Completion resets the generator state and the manager. SetManager must be called first, since it
 * caches the generator object.
 */
using UnityEngine;

public class DoctorScript : MonoBehaviour {

    #region CONST
    private const string ANI_ACTIONHAMMER = "hammer";
    private const string ANI_NONRUNNING = "running";
    private string ANI_RUNNING = "running";
    private const string ANI_JUMP = "jump";
    private const string ANI_IDLE = "idle";
    private const float MAX_REPAIRTIME = 2.0f;
    #endregion
	// Manager
	private GameControlUi m_sManager;
	// Ani
    private SkeletonAnimation m_sAnimation;

    private MpGeneratorData m_MpInfo;

	
	public bool m_bGo = false;
	private Vector2 m_vTarget = Vector2.zero;
    /// <summary>
    /// Target of the current or last walk; CompleteMove branches on it when the walk ends.
    /// </summary>
    INGAMEOBJECT m_eCompleteObject;

    GameObject m_oGenerator;

    bool m_bJump = false;

    bool m_bRefair = false;

    float m_fRefairtime = 0.0f;

	// Use this for initialization
	void Start () {
		SetObject();
	}

    private void Pause()
    {

        enabled = false;
        m_sAnimation.enabled = false;
    }

    private void Resume()
    {

        enabled = true;
        m_sAnimation.enabled = true;
    }

	public void SetManager(GameControlUi sManager) {
		m_sManager = sManager;

        // Cached here because the repair loop in Update and CompleteRefair message this object
        // every frame.
        m_oGenerator = m_sManager.DicInGameObject[INGAMEOBJECT.Generator];
	}

    public void SetMpGenerator(MpGeneratorData mInfo)
    {


        m_MpInfo = mInfo;

        if (m_MpInfo.Id == 4)
        {
            m_bJump = true;
        }
    }

    public SkeletonAnimation sAni()
    {
        return m_sAnimation;
    }

    public void SetColor(Color color)
    {

        m_sAnimation.skeleton.r = color.r;
        m_sAnimation.skeleton.g = color.g;
        m_sAnimation.skeleton.b = color.b;
        m_sAnimation.skeleton.a = color.a;

    }

	void SetObject () {


        m_sAnimation = transform.FindChild("Animation").GetComponent<SkeletonAnimation>();
		
	}

    public void SetMove(INGAMEOBJECT eObject)
    {

        // Requests are ignored while already walking or repairing, so the current target holds
        // until arrival.
        if (m_bGo)
            return;

        if (m_bRefair)
            return;

		// Unlike the assistant, the doctor refuses the six Product slots.
		if(IsCombine(eObject)) {
			return;
		}

        m_eCompleteObject = eObject;

        Vector3 vPos = m_sManager.GetPosInGameObject(eObject);
        SetPos(vPos);

        m_sManager.SendMessage("SetRunningMachine", false);

    }
	
	bool IsCombine(INGAMEOBJECT eReset) {
		
		INGAMEOBJECT[] ArrComibe = {INGAMEOBJECT.Product0,
			INGAMEOBJECT.Product1,
			INGAMEOBJECT.Product2,
			INGAMEOBJECT.Product3,
			INGAMEOBJECT.Product4,
			INGAMEOBJECT.Product5};
		
		for(int i = 0; i < ArrComibe.Length; ++i) {
			if(ArrComibe[i] == eReset) {
				return true;
			}
		}
		
		return false;
	}

    bool IsResetHp(INGAMEOBJECT eReset)
    {
        if(eReset == INGAMEOBJECT.Generator) {
            return true;
        }

        return false;
    }

    void CompleteMove()
    {

        if (m_eCompleteObject == INGAMEOBJECT.MpGenarator)
        {

            // The animation depends on the MP generator Id. Id 2 pushes. Other even Ids, such as
            // 4, jump, or stand idle during trouble. Odd Ids run. In PvP the idle loop below
            // replaces whichever was chosen.
            if (m_MpInfo.Id == 2)
            {

                m_sAnimation.state.SetAnimation(0, "push", true);

            }
            else if (m_MpInfo.Id % 2 == 0)
            {

                if (m_sManager.IsTrouble)
                {
                    m_sAnimation.state.SetAnimation(0, ANI_IDLE, true);
                }
                else
                {
                    m_sAnimation.state.SetAnimation(0, ANI_JUMP, true);
                }
            }
            else
            {

                m_sAnimation.state.SetAnimation(0, ANI_RUNNING, true);
            }

            if (Singleton<GameManager>.Instance.IsPvp)
            {
                m_sAnimation.state.SetAnimation(0, ANI_IDLE, true);
            }

            GameObject MpMachine = m_sManager.DicInGameObject[INGAMEOBJECT.MpGenarator];

            // CompleteAni is answered by MpGeneratorScript with its looping ing animation. Update
            // sends the doctor back here only while the manager's IsRunning is false.
            MpMachine.SendMessage("CompleteAni");

            m_sManager.SendMessage("SetRunningMachine", true);



        }
        else
        {
            m_sAnimation.state.SetAnimation(0, ANI_RUNNING, true);

            m_sManager.SendMessage("SetRunningMachine", false);

            // Any other destination starts a repair only if the generator is in trouble; otherwise
            // the doctor just stops, still looping the running animation.
            if (!m_sManager.IsTrouble)
                return;

            SetRefair();
            
        }

    }

    void SetRefair()
    {
        m_bRefair = true;
        m_fRefairtime = 0.0f;
        m_sAnimation.state.SetAnimation(0, ANI_ACTIONHAMMER, true);

        Singleton<SoundManager>.Instance.PlayEffect(SFXINDEX.REPAIR, false);
    }
	
	void SetPos(Vector3 vPos) {
		Vector3 vPosMe = this.transform.position;
		
		m_vTarget = new Vector2(vPos.x, vPos.y);
		
		m_bGo = true;
		
		m_sAnimation.state.SetAnimation(0, ANI_RUNNING, true);
		
		if(vPosMe.x > m_vTarget.x) {
			
			m_sAnimation.skeleton.FlipX = false;
			
		}else{
			m_sAnimation.skeleton.FlipX = true;
			
		}
		
	}
	
	void UpdateMove() {
		if(m_bGo) {
			Vector3 vPos = this.transform.position;;
			
			float step = (2.0f * Time.deltaTime);
			
			transform.position = Vector2.MoveTowards(vPos, m_vTarget, step);

			
			
			if(m_vTarget == (Vector2)this.transform.position) {
				m_bGo = false;

				CompleteMove();
			}
		}
	}

    public void AnimationWin()
    {
        m_sAnimation.state.SetAnimation(0, "win", true);
        m_sAnimation.skeleton.SetToSetupPose();
    }

    public void AnimationLose()
    {
        m_sAnimation.state.SetAnimation(0, "lose", true);
        m_sAnimation.skeleton.SetToSetupPose();
    }


    void CompleteRefair() 
    {
        m_bRefair = false;

        bool bReset = IsResetHp(m_eCompleteObject);

        // SetState None on the generator clears the manager's IsTrouble flag, hides its gauge and
        // rolls the next trouble time.
        m_oGenerator.SendMessage("SetState", GeneratorState.None);

        ANI_RUNNING = ANI_NONRUNNING;

        m_sAnimation.state.SetAnimation(0, ANI_RUNNING, true);

        m_sAnimation.skeleton.SetToSetupPose();

        m_sManager.SendMessage("SetRunningMachine", false);

        m_sManager.SendMessage("SetIdle");
    }

	// Update is called once per frame
	void Update () {

        if (m_bRefair)
        {


            m_fRefairtime += Time.deltaTime;

            // The timer is clamped at MAX_REPAIRTIME before completing, so the last gauge value
            // sent is exactly 1; 0.5 s into a repair sends 0.25.
            if (MAX_REPAIRTIME < m_fRefairtime)
            {
                m_fRefairtime = MAX_REPAIRTIME;
                CompleteRefair();
            }

            float fGage = m_fRefairtime / MAX_REPAIRTIME;

            m_oGenerator.SendMessage("SetGage", fGage);
        }
        else
        {
            if (null != m_sManager)
            {
                if(!m_sManager.IsRunning)
                {
                    SetMove(INGAMEOBJECT.MpGenarator);
                }
                UpdateMove();
            }
        }
	}
}
