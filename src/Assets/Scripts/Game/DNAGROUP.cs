// DNA filter: ALL = 0, STARn = n (cast from STAR).
public enum DNAGROUP
{
	ALL,
	STAR1,
	STAR2,
	STAR3,
	STAR4,
}
