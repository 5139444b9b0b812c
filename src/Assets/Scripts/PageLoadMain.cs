using UnityEngine;

/// <summary>
/// Placeholder component. Its Start and Update hooks do nothing.
/// </summary>
public class PageLoadMain : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
	
    }
	
    // Update is called once per frame
    void Update()
    {
	
    }
}
