// Hit effect of an attack, cast from the data's HitmarkNo (0..3).
public enum AttackEffectType
{
	Blade,
	CriBlade,
	Blunt,
	CriBlunt,
}
