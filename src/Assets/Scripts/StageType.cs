// Kind of game being played, sent as "gametype"; Normal and normalStage are older names of stage, stageEvent of eventStage.
public enum StageType
{
	stage,
	stageExpect,
	eventStage,
	pvp,
	Normal = stage,
	normalStage = stage,
	stageEvent = eventStage,
}
