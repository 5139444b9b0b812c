/*
 * Drives one stage node on the map. SetStage picks a looping Spine animation from the stage's view
 * state; for boss stages it also hides the mode icon and attaches the boss portrait to the
 * animation's "boss" child. Update rescales the node every frame against its parent's scale, so
 * the node grows as the map is zoomed out.
 */
using UnityEngine;

public class MapSlotScript : MonoBehaviour
{
	private Transform			m_tLine;
	private SkeletonAnimation 	m_sAni;
	private StageData			m_sData;
	private bool				m_bOnAni = true;
	private string				m_strSubAni = string.Empty;

	void Awake()
	{
		m_sAni = transform.FindChild("Animation").GetComponent<SkeletonAnimation>();
	}

	// Use this for initialization
	void Start () 
	{
	}
		
	// 스테이지 정보.
	public void SetStage(StageData sData)
	{
		m_sData = sData;

		// View states other than the four below leave the current animation unchanged.
		switch( m_sData.GetView() )
		{
			case StageView.View:
			{
				// View.
				m_sAni.AnimationName = "idle";
				m_sAni.loop          = true;
				m_sAni.Reset();
			}
			break;

			case StageView.Boss:
			{
				// Boss.
				m_sAni.AnimationName = "bossidle";
				m_sAni.loop 		 = true;
				m_sAni.Reset();

				ConstData.GetChildTransform(transform, "ModeIcon").gameObject.SetActive(false);

				// Boss Portrait.
				MonsterData mData     = Singleton<DataManager>.Instance.GetEnemyMonster(m_sData.IdBoss());
				
				// A fresh Icon prefab is created and placed at the origin of the boss child.
				GameObject oNewIcon   = Instantiate(Resources.Load("MainUi/Icon")) as GameObject;
				oNewIcon.transform.parent = ConstData.GetChildTransform(m_sAni.transform, "boss");
				oNewIcon.transform.localPosition = Vector3.zero;
				oNewIcon.transform.localScale    = Vector3.one;

				oNewIcon.GetComponent<UI2DSprite>().sprite2D = Singleton<DataManager>.Instance.GetHeroMonsterIcon(mData);
			}
			break;

			case StageView.Clear:
			{
				// Clear.
				m_sAni.AnimationName = "outro2";
				m_sAni.loop 		 = true;
				m_sAni.Reset();
			}
			break;

			case StageView.NoClear:
			{
				// NoClear.
				m_sAni.AnimationName = "idle2";
				m_sAni.loop 		 = true;
				m_sAni.Reset();

				ConstData.GetChildTransform(transform, "ModeIcon").gameObject.SetActive(false);
			}
			break;
		}
	}

	public StageData GetStage() { return m_sData; }

	// skin 설정.
	public void SetSkin(string strSkin)
	{
		m_sAni.skeleton.SetSkin(strSkin);
	}
		
	public void SetLineObject(Transform tLine)
	{
		// 맵 라인 4. (최소인덱스는 1, 0은 고정라인)
		m_tLine = ConstData.GetChildTransform(tLine, "3");
	}

	private void SetInitAni() { m_bOnAni = true; }

	private void SetSubAni(string strAni)
	{
		m_strSubAni = strAni;
		// Queues the sub-animation to loop after the current one on track 0, with no delay.
		m_sAni.state.AddAnimation(0, m_strSubAni, true, 0f);
	}

	void Update()
	{
		Transform tParent = transform.parent;

		float preSize     = tParent.localScale.x;
		float scBase      = 1f - preSize;
		// For example, a parent scale of 0.8 gives 1 + 0.2 × 10 × 0.25 = 1.5; a scale of 1 keeps
		// 1, and a parent scale above 1 shrinks the node.
		float PerSize      = 1f + (scBase * 10f * 0.25f);
		
		transform.localScale = Vector3.one * PerSize;
	}
}
