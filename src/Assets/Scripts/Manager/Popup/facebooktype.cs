// Facebook bonus kinds, sent by name.
public enum facebooktype
{
	/// <summary>
	/// Lower-case names are the sent text, so renaming one changes what is sent.
	/// </summary>
	connect,
	invite,
}
