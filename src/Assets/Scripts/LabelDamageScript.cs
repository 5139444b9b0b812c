/*
 * Shows a floating number. SetText colours the child "Label" text, resets its scale to 1.3 and its
 * position to (0, 15, 0), and from then on Update raises it by 100 units per second, so after 0.5
 * s it sits at y = 65.
 */
using UnityEngine;
using UnityEngine.UI;

public class LabelDamageScript : MonoBehaviour
{
    float m_fTime = 0.0f;
    Text    m_tLabel;
    private bool m_bOnUpMove;

    bool m_bOnScale = true;
    Vector3 m_vTarget = Vector3.one * 1.3f;
    private Vector3 m_vMoveTarget = new Vector3(0.0f, 15.0f, 0.0f);

    void Awake()
    {
        // Awake caches the label, so SetText can be called right after the object is instantiated.
        m_tLabel = transform.FindChild( "Label").GetComponent<Text>();
    }

    public void SetText( int iNum, Color cChange)
    {
        m_tLabel.color = cChange;
        m_tLabel.text = iNum.ToString();

        m_tLabel.transform.localScale = m_vTarget;
        m_tLabel.transform.localPosition = m_vMoveTarget;
        m_bOnUpMove = true;
    }

    void Update()
    {
        if (m_bOnUpMove)
        {
            Vector3 vPosition = m_tLabel.transform.localPosition;
            vPosition.y += Time.deltaTime * 100;
            m_tLabel.transform.localPosition = vPosition;
        }
    }
}
