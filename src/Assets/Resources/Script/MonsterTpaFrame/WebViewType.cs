// Pages the main menu opens in a web view.
public enum WebViewType
{
	Board,
	Forum,
	Facebook,
	YouTube,
	AccessTerm,
	PersonalInfo,
}
