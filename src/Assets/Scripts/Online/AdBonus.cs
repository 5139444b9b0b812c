// Ad bonus kinds, sent by name.
public enum AdBonus
{
	/// <summary>
	/// Names are sent as text, so renaming one changes what the server receives.
	/// </summary>
	Cash,
	Dna,
	Gacha,
	Complete,
}
