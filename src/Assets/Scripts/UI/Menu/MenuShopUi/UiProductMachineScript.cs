/*
 * Builds the Spine-animated gacha machine shown under this object: either a locked placeholder or
 * a machine prefab chosen by product id, placed at a fixed offset. Both setup methods destroy any
 * previous instance, record the animation name in m_strAni, then call SetSelectView(false) for UI
 * mode. SetSelectView switches between a "View" layer mode that plays idle with the collider off
 * and a "UI" mode that restores the saved animation and re-enables the collider.
 */
using System;
using UnityEngine;

/// <summary>
/// 가챠머신
/// </summary>
public class UiProductMachineScript : MonoBehaviour
{
    private GameObject m_oAnimation;                //애니메이션 정보
    private SkeletonAnimation m_sAnimation;         //애니메이션 정보
    private ProductData m_sMachineData;             //머신 정보
    /// <summary>
    /// Animation name to restore when SetSelectView returns to UI mode.
    /// </summary>
    private string m_strAni;                        //애니메이션 저장

    /// <summary>
    /// 초기화
    /// </summary>
    private void Start()
    {
    }

    /// <summary>
    /// 스킨 업데이트
    /// </summary>
    private void Update()
    {
    }

    /// <summary>
    /// 가챠머신 모드 셋팅
    /// </summary>
    /// <param name="bView">원근감모드/UI모드</param>
    private void SetSelectView(bool bView)
    {
        if (true == bView)
        {
            // Saved before idle is forced so the UI branch can restore it.
            m_strAni = m_sAnimation.AnimationName;
            ConstData.ChangeLayersRecursively(transform, "View");
            m_sAnimation.state.SetAnimation(0, "idle", true);
            m_sAnimation.skeleton.SetToSetupPose();
            GetComponent<BoxCollider>().enabled = false;
            // The UI branch does not reset this sorting order.
            m_sAnimation.GetComponent<MeshRenderer>().sortingOrder = -1;
        }
        else
        {
            ConstData.ChangeLayersRecursively(transform, "UI");
            m_sAnimation.AnimationName = m_strAni;
            m_sAnimation.Reset();
            GetComponent<BoxCollider>().enabled = true;
        }
    }


    /// <summary>
    /// 가챠머신 없음 표시
    /// </summary>
    private void SetProductNon()
    {
        if (m_oAnimation)
            Destroy(m_oAnimation);

        // The Machine0 prefab doubles as the locked placeholder, shown with idle_off.
        m_oAnimation = (GameObject)Instantiate(Resources.Load("Common/ProductMachine/Machine0"));
        m_oAnimation.name = "LockMachine";
        m_sAnimation = m_oAnimation.GetComponent<SkeletonAnimation>();
        m_sAnimation.AnimationName = "idle_off";
        m_oAnimation.transform.parent = transform;
        m_oAnimation.transform.localScale = Vector3.one;
        m_oAnimation.transform.localPosition = new Vector3(0, -70, 0);
        Transform tLv = transform.FindChild("txtLv");
        if (null != tLv)
            tLv.GetComponent<UILabel>().text = string.Empty;
        m_strAni = m_sAnimation.AnimationName;
        SetSelectView(false);
    }

    /// <summary>
    /// 가챠머신 셋팅
    /// </summary>
    /// <param name="cData">가챠머신 정보</param>
    public void SetProductInfo(ProductData cData)
    {
        m_sMachineData = cData;
        if (m_oAnimation)
            Destroy(m_oAnimation);

        // The prefab path ends in the product id, so Id 2 loads Machine2.
        m_oAnimation = (GameObject)Instantiate(Resources.Load("Common/ProductMachine/Machine" + m_sMachineData.Id.ToString()));
        m_sAnimation = m_oAnimation.GetComponent<SkeletonAnimation>();
        m_sAnimation.name = "OpenMachine" + m_sMachineData.Id;
        m_sAnimation.AnimationName = "idle";
        m_oAnimation.transform.parent = transform;
        m_oAnimation.transform.localScale = Vector3.one;
        m_oAnimation.transform.localPosition = new Vector3(0, -70, 0);
        Spine.AnimationState aniState = m_sAnimation.state;
        Spine.TrackEntry Track = aniState.GetCurrent(0);
        // Starts the looping track at a random point between 0 and 1, so machines placed together
        // do not animate in step.
        Track.time = UnityEngine.Random.Range(0.0f, 1.0f);

        Transform tLv = ConstData.GetChildTransform(m_oAnimation.transform, "Lv").transform;
        if (null != tLv)
        {
            GameObject oLvTx = Instantiate(Singleton<DataManager>.Instance.TXTLV) as GameObject;
            oLvTx.name = "txtLvNum";
            oLvTx.transform.SetParent(tLv);
            oLvTx.transform.localPosition = Vector3.zero;
            oLvTx.transform.localScale = Vector3.one;
            // The label shows Id plus one, so Id 0 reads "LV.1".
            oLvTx.GetComponent<UnityEngine.UI.Text>().text = string.Format("LV.{0}", m_sMachineData.Id + 1);
            oLvTx.GetComponent<UnityEngine.UI.Text>().color = Color.green;
        }

        // Must be set before SetSelectView(false), which writes m_strAni back into AnimationName
        // and resets the skeleton.
        m_strAni = m_sAnimation.AnimationName;
        SetSelectView(false);
    }
}
