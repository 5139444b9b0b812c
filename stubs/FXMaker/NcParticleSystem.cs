// Stand-in for FXMaker's NcParticleSystem: keeps the emit settings the game changes; no particles are simulated.
using UnityEngine;

public class NcParticleSystem : MonoBehaviour
{
	public float m_fSleepTime;
	public float m_fEmitTime;
	public bool m_bBurst;
	public int m_nBurstRepeatCount;
}
