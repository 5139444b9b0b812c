// Stand-in for NGUI's UIScrollView: nothing scrolls, so ResetPosition has nothing to do.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
	/// <summary>
	/// NGUI's ResetPosition moves the content back to its start.
	/// </summary>
	public void ResetPosition()
	{
	}
}
