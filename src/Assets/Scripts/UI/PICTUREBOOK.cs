// Picture book pages.
public enum PICTUREBOOK
{
	/// <summary>
	/// MONSTER is 0, the page shown when a PICTUREBOOK field is never set.
	/// </summary>
	MONSTER,
	HERO,
	SKILL,
}
