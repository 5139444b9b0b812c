/*
 * An empty Unity component whose Start and Update hooks run without doing anything.
 */
using UnityEngine;

public class FireBallScript : MonoBehaviour
{
    #region private method

	void Start()
    {
	
	}

	void Update()
    {
	
	}

    #endregion
}
