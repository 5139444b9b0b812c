// Stand-in for NGUI's UIInput: keeps the typed text (the start's "type" sets it).
using UnityEngine;

public class UIInput : MonoBehaviour
{
	string mValue = "";

	public string value
	{
		get { return mValue; }
		set { mValue = value ?? ""; }
	}
}
