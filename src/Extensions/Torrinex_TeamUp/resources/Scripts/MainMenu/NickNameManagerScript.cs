using UnityEngine;

public class NickNameManagerScript : MonoBehaviour {

	// Use this for initialization
	void Awake () {
	}
	
	
	void Start () {
	}
	
	void Update () {
	}
}
