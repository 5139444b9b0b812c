// Help chapters ("categoryid" of the help table, also the title key in the Help sheet), parsed by name.
public enum EtcHelpType
{
	/// <summary>
	/// Names are both help table ids and Help sheet title keys, so rename them together.
	/// </summary>
	DnaInventory,
	DnaMix,
	DnaSell,
	MonsterTeam,
	MonsterUpgrade,
	MonsterSell,
	PictureBook,
	Shop,
	Gacha,
	Costume,
	Stage,
	Pvp,
	Quest,
	Friend,
	ResearchJoin,
	Achievement,
}
