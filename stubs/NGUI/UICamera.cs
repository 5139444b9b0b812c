// Stand-in for NGUI's UICamera: the event camera the game switches on and off; nothing is hit-tested.
using UnityEngine;

public class UICamera : MonoBehaviour
{
}
