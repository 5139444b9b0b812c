/*
 * Start gives every renderer on this object and its children the same sortingOrder, m_iDepth (9000
 * by default), so the whole effect draws at one order above lower-ordered renderers in its sorting
 * layer.
 */
using UnityEngine;

public class LevelUpEffectDepth : MonoBehaviour
{
    public int m_iDepth = 9000;

    void Start()
    {
        MeshRenderer[] oMeshRenderer = GetComponentsInChildren<MeshRenderer>();
        foreach( MeshRenderer meterRanderer in oMeshRenderer)
        {
            meterRanderer.sortingOrder = m_iDepth;
        }

        Renderer[] oRenderer = GetComponentsInChildren<Renderer>();
        foreach( Renderer renderer in oRenderer)
        {
            renderer.sortingOrder = m_iDepth;
        }
    }

    // Update is called once per frame
    void Update()
    {
    }
}
