// DNA filter: STARn = the STAR of n stars (cast from and to STAR), ALL after them.
public enum DNAGROUP
{
	STAR1,
	STAR2,
	STAR3,
	STAR4,
	ALL,
}
