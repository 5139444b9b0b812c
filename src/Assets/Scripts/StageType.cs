// Kind of game being played, sent as "gametype"; Normal and normalStage are older names of stage; stageEvent, like stageExpect, is played from the stage before it (GameData.SendStage).
public enum StageType
{
	/// <summary>
	/// Normal and normalStage share stage's value, so a switch may list only one of the three.
	/// </summary>
	stage,
	stageExpect,
	eventStage,
	pvp,
	stageEvent,
	Normal = stage,
	normalStage = stage,
}
