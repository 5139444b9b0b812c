// Stand-in for the localisation plug-in's LanguageCode: the languages the game names.
public enum LanguageCode
{
	EN,
	ES,
	JA,
	KO,
	PS
}
