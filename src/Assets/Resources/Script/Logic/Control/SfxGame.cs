// Battle sounds; Attack_Human = 0 and these 8 are contiguous (loaded in a loop).
public enum SfxGame
{
	/// <summary>
	/// Keep these in order with no gaps; the loop loads them by value.
	/// </summary>
	Attack_Human,
	Attack_Animal,
	Attack_Giant,
	Attack_Critical,
	Range_Arrow,
	Explosion,
	Bomb,
	HpDamage,
}
