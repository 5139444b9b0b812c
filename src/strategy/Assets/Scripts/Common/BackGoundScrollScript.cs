/*
 * Builds a parallax background from five child layers. Awake gives every sprite a sorting order by
 * layer, and SetPosition shifts layers 2 to 5 horizontally at different speeds.
 */
using UnityEngine;

public class BackGoundScrollScript : MonoBehaviour
{
    /// <summary>
    /// Layer1 gets sorting orders but is never moved by SetPosition, so it stays fixed.
    /// </summary>
    GameObject m_oLayer1;
    GameObject m_oLayer2;
    GameObject m_oLayer3;
    GameObject m_oLayer4;
    GameObject m_oLayer5;
    /// <summary>
    /// Public so it can be tuned in the Inspector; each value is a multiplier on the x passed to
    /// SetPosition, and 1.0 moves a layer exactly by x.
    /// </summary>
    public float Layer2Speed = 0.2f;
    public float Layer3Speed = 0.6f;
    public float Layer4Speed = 1.0f;
    public float Layer5Speed = 2.0f;


    /// <summary>
    /// Children named Layer1 to Layer5 must exist under this transform, since a missing one leaves
    /// FindChild with no result and the .gameObject access fails.
    /// </summary>
    void Awake()
    {
        m_oLayer1 = transform.FindChild("Layer1").gameObject;
        m_oLayer2 = transform.FindChild("Layer2").gameObject;
        m_oLayer3 = transform.FindChild("Layer3").gameObject;
        m_oLayer4 = transform.FindChild("Layer4").gameObject;
        m_oLayer5 = transform.FindChild("Layer5").gameObject;

        for (int i = 0; i < m_oLayer1.transform.childCount; ++i)
        {
            // Includes the layer's own SpriteRenderer, if it has one, plus all active descendants'
            // renderers, not only direct children.
            SpriteRenderer[] arrChild = m_oLayer1.GetComponentsInChildren<SpriteRenderer>();

            for (int j = 0; j < arrChild.Length; ++j)
            {
                arrChild[j].sortingLayerName = "Game";

                // Front1 is tested first, so a name containing both Front1 and Front2 gets the
                // Front1 order.
                if (arrChild[j].gameObject.name.Contains("Front1"))
                {
                    arrChild[j].sortingOrder = -99;
                }
                else if (arrChild[j].gameObject.name.Contains("Front2"))
                {
                    arrChild[j].sortingOrder = -98;
                }
                else
                {
                    // Each layer has a base order with Front1 at base + 1 and Front2 at base + 2:
                    // Layer1 −100, Layer2 −90, Layer3 −80, Layer4 −60.
                    arrChild[j].sortingOrder = -100;
                }
            }
        }

         

         for (int i = 0; i < m_oLayer2.transform.childCount; ++i)
        {
            SpriteRenderer[] arrChild = m_oLayer2.GetComponentsInChildren<SpriteRenderer>();

            for (int j = 0; j < arrChild.Length; ++j)
            {
                arrChild[j].sortingLayerName = "Game";

                if (arrChild[j].gameObject.name.Contains("Front1"))
                {
                    arrChild[j].sortingOrder = -89;
                }
                else if (arrChild[j].gameObject.name.Contains("Front2"))
                {
                    arrChild[j].sortingOrder = -88;
                }
                else
                {
                    arrChild[j].sortingOrder = -90;
                }
            }
        }

         for (int i = 0; i < m_oLayer3.transform.childCount; ++i)
         {
             SpriteRenderer[] arrChild = m_oLayer3.GetComponentsInChildren<SpriteRenderer>();

             for (int j = 0; j < arrChild.Length; ++j)
             {
                 arrChild[j].sortingLayerName = "Game";

                 if (arrChild[j].gameObject.name.Contains("Front1"))
                 {
                     arrChild[j].sortingOrder = -79;
                 }
                 else if (arrChild[j].gameObject.name.Contains("Front2"))
                 {
                     arrChild[j].sortingOrder = -78;
                 }
                 else
                 {
                     arrChild[j].sortingOrder = -80;
                 }
             }
         }
        
         for (int i = 0; i < m_oLayer4.transform.childCount; ++i)
         {
             SpriteRenderer[] arrChild = m_oLayer4.GetComponentsInChildren<SpriteRenderer>();

             for (int j = 0; j < arrChild.Length; ++j)
             {
                 arrChild[j].sortingLayerName = "Game";

                 if (arrChild[j].gameObject.name.Contains("Front1"))
                 {
                     arrChild[j].sortingOrder = -59;
                 }
                 else if (arrChild[j].gameObject.name.Contains("Front2"))
                 {
                     arrChild[j].sortingOrder = -58;
                 }
                 else
                 {
                     arrChild[j].sortingOrder = -60;
                 }
             }
         }
        
         for (int i = 0; i < m_oLayer5.transform.childCount; ++i)
         {
             SpriteRenderer[] arrChild = m_oLayer5.GetComponentsInChildren<SpriteRenderer>();

             for (int j = 0; j < arrChild.Length; ++j)
             {
                 arrChild[j].sortingLayerName = "Game";

                 if (arrChild[j].gameObject.name.Contains("Front1"))
                 {
                     // Layer5 uses positive orders from 200, so it draws above the four other
                     // layers, which all sort below zero.
                     arrChild[j].sortingOrder = 201;
                 }
                 else if (arrChild[j].gameObject.name.Contains("Front2"))
                 {
                     arrChild[j].sortingOrder = 202;
                 }
                 else
                 {
                     arrChild[j].sortingOrder = 200;
                 }
             }
         }
         
    }

    /// <summary>
    /// Example x = 10 puts Layer2 at 2, Layer3 at 6, Layer4 at 10 and Layer5 at 20. The y and z of
    /// each localPosition are reset to 0 on every call.
    /// </summary>
    public void SetPosition(float x)
    {
        Vector3 vPos = Vector3.zero;
    
        vPos.x = x * Layer2Speed;
        m_oLayer2.transform.localPosition = vPos;

        vPos.x = x * Layer3Speed;
        m_oLayer3.transform.localPosition = vPos;

        vPos.x = x * Layer4Speed;
        m_oLayer4.transform.localPosition = vPos;

        vPos.x = x * Layer5Speed;
        m_oLayer5.transform.localPosition = vPos;
    }

    void Update()
    {
    }
}
