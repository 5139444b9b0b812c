/*
 * Points the tutorial arrow at the first of Machine0..Machine5 whose product GameManager reports
 * as not owned, then raises it 52 units in local coordinates.
 */
using UnityEngine;

public class TutorialMenu7Script : TutorialBaseScript
{
    // 아직 없는 생산기로 화살표
    void ArrowMachine()
    {
        BackFadeOutBtn();

        for (int i = 0; i < 6; i++)
        {
            if (false == GameManager.Instance.HaveProduct(i))
            {
                Transform oMachine = ConstData.GetChildTransform(m_oManager.transform, "Machine" + i);
                ConstData.ChangeLayersRecursively(oMachine, "View");

                m_oArrow.SetActive(true);
                m_oArrow.transform.position = oMachine.position;
                m_oArrow.transform.localPosition += new Vector3(0, 52f, 0);
                // Only the first unowned machine gets the arrow; with all six owned, this call
                // shows no arrow.
                return;
            }
        }
    }
}
