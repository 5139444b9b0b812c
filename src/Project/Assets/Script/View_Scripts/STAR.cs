// DNA and monster grade: STAR_1 = 0 ((STAR)grade, (STAR)(dnaLength - 1), (STAR)(tableGrade - 1)), parsed by name.
public enum STAR
{
	/// <summary>
	/// The casts depend on this order: STAR_1 must stay 0 and each grade one above the last.
	/// </summary>
	STAR_1,
	STAR_2,
	STAR_3,
	STAR_4,
}
