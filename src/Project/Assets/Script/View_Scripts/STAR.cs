// DNA and monster grade: STAR_n = n ((STAR)grade, (STAR)dnaLength), parsed by name.
public enum STAR
{
	STAR_1 = 1,
	STAR_2,
	STAR_3,
	STAR_4,
}
