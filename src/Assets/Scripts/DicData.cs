// A monster the user has met, for the picture book (ParsingUserKnownMonster).
public class DicData
{
	/// <summary>
	/// Starts empty, never null, so string comparisons work before the parser sets it.
	/// </summary>
	public string DnaType = string.Empty;
	public bool IsHero;
	public ELEMENT ElenemtType;
}
