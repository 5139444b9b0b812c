/*
 * Passes messages unchanged to Unity's Debug.Log, with no filtering of its own.
 */
using UnityEngine;

// Debug log.
public static class D
{
	public static void log(object oMessage)
	{
		Debug.Log(oMessage);
	}
}
