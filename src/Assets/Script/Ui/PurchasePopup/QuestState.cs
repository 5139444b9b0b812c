// Progress of the current quest; None = 0. Ready (a quest completed, the next one not taken yet) is accepted like None.
public enum QuestState
{
	None,
	Ready = None,
	Ing,
	Complete,
}
