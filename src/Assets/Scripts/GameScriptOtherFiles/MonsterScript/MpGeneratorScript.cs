/*
 * Shows the MP generator's skeleton animation. SetMpGenerator replaces any previous instance with
 * the prefab for the data's Id, and CompleteAni switches it to the looping ing animation.
 */
using UnityEngine;

public class MpGeneratorScript : MonoBehaviour {

    GameObject m_oAnimation;
   
    SkeletonAnimation m_sAnimation;

    MpGeneratorData m_sMachineData;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public SkeletonAnimation sAni()
    {
        return m_sAnimation;
    }


	void SetMpGenerator(MpGeneratorData gData) {
        m_sMachineData = gData;

		if(m_oAnimation) {

            Destroy(m_oAnimation);

		}

        // Id 3, for example, loads Common/MpGenerator/MpGenerator03.
        string ani = "Common/MpGenerator/MpGenerator0" + m_sMachineData.Id.ToString();

        m_oAnimation = (GameObject)Instantiate(Resources.Load(ani));
        m_sAnimation = m_oAnimation.GetComponent<SkeletonAnimation>();

        m_sAnimation.GetComponent<Renderer>().sortingLayerName = "Game";
        m_sAnimation.GetComponent<MeshRenderer>().sortingOrder = -2;

        m_oAnimation.transform.parent = transform;
        m_oAnimation.transform.localScale = Vector3.one;
        m_oAnimation.transform.localPosition = Vector3.zero;

        // In PvP the instance is still created and stored, only hidden.
        if (Singleton<GameManager>.Instance.IsPvp)
        {
            m_oAnimation.SetActive(false);
        }
	}

    void CompleteAni()
    {

        m_sAnimation.state.SetAnimation(0, "ing", true);
    }
}
