// Index of the gacha result being shown (One = 0, stepped up to the tenth).
public enum GachaIndexCount
{
	One,
	Two,
	Three,
	Four,
	Five,
	Six,
	Seven,
	Eight,
	Nine,
	Ten,
}
