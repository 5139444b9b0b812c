// Stand-in for UniAndroidPermission: every permission is granted.
using System;

public enum AndroidPermission
{
	READ_PHONE_STATE
}

public static class UniAndroidPermission
{
	public static bool IsPermitted(AndroidPermission permission)
	{
		// True here; the plug-in checks Android.
		return true;
	}

	public static void RequestPremission(AndroidPermission permission, Action onAllow, Action onDeny)
	{
		if (onAllow != null)
		{
			onAllow();
		}
	}
}
