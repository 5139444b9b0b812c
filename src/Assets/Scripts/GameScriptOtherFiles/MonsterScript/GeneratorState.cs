// State of the in-game generator.
public enum GeneratorState
{
	/// <summary>
	/// None is 0, the value of a GeneratorState field never assigned.
	/// </summary>
	None,
	Ready,
	Trouble,
}
