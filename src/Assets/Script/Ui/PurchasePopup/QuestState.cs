// Progress of the current quest; None = 0.
public enum QuestState
{
	None,
	Ready,
	Ing,
	Complete,
}
