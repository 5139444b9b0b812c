// Stand-in for NGUI's UIPanel: keeps the sorting order, clip offset and alpha the game sets.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	public int sortingOrder;
	public Vector2 clipOffset;
	public float alpha = 1f;
}
