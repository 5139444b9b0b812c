/*
 * Each frame pins one local axis of this object to m_fFixValue and forces local z to 0. The other
 * axis keeps whatever it was moved to.
 */
using UnityEngine;

public class FixedPosition : MonoBehaviour {

	public enum FixState{
		X,Y
	}
	public FixState m_eState;
	public float m_fFixValue;
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if (FixState.X == m_eState) {
			transform.localPosition = new Vector3(m_fFixValue,transform.localPosition.y,0);
		}else if(FixState.Y == m_eState){
			transform.localPosition = new Vector3(transform.localPosition.x,m_fFixValue,0);
		}
	
	}
}
