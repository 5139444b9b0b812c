using UnityEngine;

// Touch count; without touches, a held left mouse button counts as one touch.
public class iPhoneToMouse : Singleton<iPhoneToMouse>
{
	public int touchCount
	{
		get
		{
			if (0 < Input.touchCount)
			{
				return Input.touchCount;
			}
			if (Input.GetMouseButton(0))
			{
				return 1;
			}
			return 0;
		}
	}
}
