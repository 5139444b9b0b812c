// Pages the main menu opens in a web view; the community list's forum is the board page.
public enum WebViewType
{
	Board,
	Forum = Board,
	Facebook,
	YouTube,
	AccessTerm,
	PersonalInfo,
}
