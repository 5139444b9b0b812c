/*
 * Puts the manager's "BtnRt2" child and its hierarchy on the "View" layer, then places the
 * tutorial arrow on it, 44.5 units higher in local coordinates.
 */
using UnityEngine;

public class TutorialMenu8Script : TutorialBaseScript
{
    // 친구 버튼으로 화살표
    void ArrowFriend()
    {
        BackFadeOutBtn();

        Transform oBtn = ConstData.GetChildTransform(m_oManager.transform, "BtnRt2");
        ConstData.ChangeLayersRecursively(oBtn, "View");

        m_oArrow.SetActive(true);
        m_oArrow.transform.position = oBtn.position;
        m_oArrow.transform.localPosition += new Vector3(0.0f, 44.5f, 0f);
    }
}
