// Where on a monster an effect shows, parsed by name.
public enum EffectPosition
{
	Top,
	Middle,
	Bottom,
}
