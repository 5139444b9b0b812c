// Stand-in for FXMaker's NcAttachPrefab: keeps its delay; nothing is attached.
using UnityEngine;

public class NcAttachPrefab : MonoBehaviour
{
	public float m_fDelayTime;
}
