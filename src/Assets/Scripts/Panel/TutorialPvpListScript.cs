/*
 * Points the tutorial arrow at the first opponent slot of the PvP list and moves that slot to the
 * View layer.
 */
using UnityEngine;

public class TutorialPvpListScript : TutorialBaseScript
{
    // 첫번째 상대로 화살표
    void ArrowPvpSlot()
    {
        BackFadeOutBtn();

        Transform oSlot = ConstData.GetChildTransform(m_oManager.transform, "PvpSlot0");
        ConstData.ChangeLayersRecursively(oSlot, "View");

        m_oArrow.SetActive(true);
        m_oArrow.transform.position = oSlot.position;
        // Lifts the arrow 44.5 local units above the slot's world position.
        m_oArrow.transform.localPosition += new Vector3(0, 44.5f, 0);
    }
}
