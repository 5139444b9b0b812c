// Running shop events, parsed by name.
public enum OpeEventType
{
	/// <summary>
	/// Names are parsed, so renaming a member breaks matching of that event.
	/// </summary>
	NONE,
	BONUS_CASH,
	DNA23GACHA_PER,
	DNA34GACHA_PER,
	MONSTER23GACHA_PER,
	MONSTER34GACHA_PER,
}
