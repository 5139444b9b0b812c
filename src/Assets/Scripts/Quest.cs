// The quest steps' complete states that a battle's result reports (the names stand in Tables/Quest's ComplteState).
public static class Quest
{
	/// <summary>
	/// Names must match the ComplteState text of Tables/Quest exactly, spelling included.
	/// </summary>
	public enum eventType
	{
		StageClear,
		EventClear,
	}
}
