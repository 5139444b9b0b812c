// State of a joined research.
public enum ResearchJoinState
{
	/// <summary>
	/// Ready is 0, the state of a ResearchJoinState field never assigned.
	/// </summary>
	Ready,
	Ing,
	End,
}
