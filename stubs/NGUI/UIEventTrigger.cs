// Stand-in for NGUI's UIEventTrigger: holds the delegates a tap runs (the start's "click" executes onClick).
using System.Collections.Generic;
using UnityEngine;

public class UIEventTrigger : MonoBehaviour
{
	public List<EventDelegate> onClick = new List<EventDelegate>();
}
