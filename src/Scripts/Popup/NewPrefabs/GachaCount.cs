// Draws of one gacha.
public enum GachaCount
{
	/// <summary>
	/// Only two counts exist: a draw is either one or five.
	/// </summary>
	One,
	Five,
}
