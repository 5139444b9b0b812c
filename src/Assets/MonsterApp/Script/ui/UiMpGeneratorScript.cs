/*
 * Shows one MP generator model chosen by its data id. SetMpGenerator swaps in the prefab for that
 * id under this object, adds a level label when the model has an Lv node, restores the normal view
 * and, after two frames, starts the idle loop. SetSelectView switches between a select view (View
 * layer, idle animation, collider off) and the normal UI layer with the collider on, remembering
 * the animation to restore. This object needs a BoxCollider for that switch.
 */
using UnityEngine;
using System.Collections;

public class UiMpGeneratorScript : MonoBehaviour
{
    GameObject m_oAnimation;
    SkeletonAnimation m_sAnimation;
    MpGeneratorData m_sMachineData;

    /// <summary>
    /// Animation name saved on entering the select view and restored on leaving it.
    /// </summary>
    string m_sPreAni;
    void Start()
    {
        
    }

    void Update()
    {
        
    }

    void SetSelectView(bool bView)
    {
        if (true == bView)
        {
            m_sPreAni = m_sAnimation.AnimationName;
            ConstData.ChangeLayersRecursively(transform, "View");
            m_sAnimation.state.SetAnimation(0, "idle", true);
            m_sAnimation.skeleton.SetToSetupPose();
            GetComponent<BoxCollider>().enabled = false;
        }
        else
        {
            m_sAnimation.AnimationName = m_sPreAni;
            ConstData.ChangeLayersRecursively(transform, "UI");
            GetComponent<BoxCollider>().enabled = true;
        }
    }

    void SetMpGenerator(MpGeneratorData gData)
    {
        m_sMachineData = gData;
        if (m_oAnimation)
        {
            // Only one model is kept: the previous instance is destroyed before the new one is
            // loaded.
            Destroy(m_oAnimation);
        }

        // The id is appended to MpGenerator0 as text; for example, Id 3 loads
        // Common/MpGenerator/MpGenerator03 and Id 12 loads Common/MpGenerator/MpGenerator012.
        string strPath = "Common/MpGenerator/MpGenerator0" + m_sMachineData.Id.ToString();
        UnityEngine.Object mObj = Resources.Load(strPath);
        m_oAnimation = (GameObject)Instantiate(mObj);
        m_oAnimation.name = "MpGenerator0" + m_sMachineData.Id;
        m_sAnimation = m_oAnimation.GetComponent<SkeletonAnimation>();
        m_oAnimation.transform.parent = this.transform;
        m_oAnimation.transform.localScale = Vector3.one;
        m_oAnimation.transform.localPosition = new Vector3(0,-70,0);

        Transform pTen = ConstData.GetChildTransform(m_oAnimation.transform, "Lv");
        if(null != pTen)
        {
            GameObject txtLv = Instantiate(DataManager.Instance.TXTLV);
            txtLv.name = "txtLvNum";
            txtLv.transform.SetParent(pTen);
            txtLv.transform.localPosition = Vector3.zero;
            txtLv.transform.localScale = Vector3.one;
            // The level shown is one above the id, so Id 0 reads LV.1.
            txtLv.GetComponent<UnityEngine.UI.Text>().text = string.Format("LV.{0}", m_sMachineData.Id + 1);
            txtLv.GetComponent<UnityEngine.UI.Text>().color = Color.green;
        }
       

        SetSelectView(false);
        StartCoroutine(SetAni());
    }

    IEnumerator SetAni()
    {
        // Waits two frames before setting the idle loop rather than setting it at once.
        yield return null;
        yield return null;
        m_sAnimation.state.SetAnimation(0, "idle", true);
    }
}
