/*
 * Spawns the selected assist character's skeleton under this object and walks it to product slots
 * on request. SetMove accepts only the six Product targets, asks the manager where they are and
 * starts a walk. Update then steps toward that point every frame, and the idle loop resumes on
 * arrival. SetManager must be called before SetMove, and the animation exists only after Start has
 * run SetObject.
 */
using UnityEngine;

public class AssistantScript : MonoBehaviour {

	#region CONST
	private const string ANI_IDLE = "idle";
	private const string ANI_WALKING = "walk";
	#endregion
	// Ani
    private SkeletonAnimation m_sAnimation;
	
	// Manager
	private GameControlUi m_sManager;
	
	/// <summary>
	/// True while walking; SetPos sets it and UpdateMove clears it on arrival.
	/// </summary>
	public bool m_bGo = false;
	private Vector2 m_vTarget = Vector2.zero;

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

		
		// The prefab path ends with GameManager's SelectAssist as text, so each selectable assist
		// needs a matching resource under Game/Assist.
		GameObject obj = (GameObject)Instantiate(Resources.Load("Game/Assist/Assist" + Singleton<GameManager>.Instance.SelectAssist.ToString()));
		obj.transform.parent = this.transform;
		obj.transform.localPosition = Vector3.zero;
		obj.transform.localScale = Vector3.one;
		m_sAnimation = obj.GetComponent<SkeletonAnimation>();
		
		// Order -1 draws the assist beneath renderers of higher order in the same sorting layer.
		obj.GetComponent<MeshRenderer>().sortingOrder = -1;
		
	}

	public void SetMove(INGAMEOBJECT eObject) {
		if(IsCombine(eObject)) {

            

			Vector3 vPos = m_sManager.GetPosInGameObject(eObject);
			SetPos(vPos);
		}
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

	void SetPos(Vector3 vPos) {


		Vector3 vPosMe = this.transform.position;
		
		m_vTarget = new Vector2(vPos.x, vPos.y);
		
		m_bGo = true;

        m_sAnimation.state.SetAnimation(0, ANI_WALKING, true);

		// The skeleton stays unflipped when walking toward smaller x and is flipped when walking
		// right or straight up or down.
		if(vPosMe.x > m_vTarget.x) {
			
			m_sAnimation.skeleton.FlipX = false;
			
		}else{
			m_sAnimation.skeleton.FlipX = true;
			
		}
		
	}
	
	void UpdateMove() {
		if(m_bGo) {
			Vector3 vPos = this.transform.position;;
			
			// Speed is 2 units per second. MoveTowards returns the target exactly once it is
			// within one step, so the equality test below ends the walk; a 3-unit walk takes about
			// 1.5 seconds.
			float step = (2.0f * Time.deltaTime);
			
			transform.position = Vector2.MoveTowards(vPos, m_vTarget, step);
			
			
			
			if(m_vTarget == (Vector2)this.transform.position) {
				m_bGo = false;

				CompleteMove();
			}
		}
	}
	
	// Update is called once per frame
	void Update () {	
		UpdateMove();
	}
	
	void CompleteMove() {

        m_sAnimation.state.SetAnimation(0, ANI_IDLE, true);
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
}
