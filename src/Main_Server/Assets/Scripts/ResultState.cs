// Result of a game, sent as "gametype".
public enum ResultState
{
	/// <summary>
	/// Renaming or reordering members can change what is sent as gametype.
	/// </summary>
	stageWin,
	stageLose,
	eventWin,
	pvpWin,
	pvpLose,
}
