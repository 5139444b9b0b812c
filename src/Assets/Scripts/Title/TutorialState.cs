// Tutorials; GameSample..End are each loaded from Tables/Tutorial; Game1, the sample battle of the first stage, is GameSample.
public enum TutorialState
{
	/// <summary>
	/// Game1 shares GameSample's value, so a switch may list only one of the two.
	/// </summary>
	GameSample,
	GamePvp,
	MenuSample,
	Menu1,
	Menu2,
	Menu5,
	Menu7,
	Menu8,
	Menu24,
	Game9,
	Game16,
	Pvp,
	PvpList,
	End,
	Game1 = GameSample,
}
