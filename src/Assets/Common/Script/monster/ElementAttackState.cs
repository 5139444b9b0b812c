// Element advantage of an attack, ordered NON < ONE < TWO < THREE < FOUR.
public enum ElementAttackState
{
	NON,
	ONE,
	TWO,
	THREE,
	FOUR,
}
