// Stand-in for NGUI's UIFont: a font asset the game loads and keeps; nothing is drawn with it.
using UnityEngine;

public class UIFont : MonoBehaviour
{
}
