// Which server the game talks to; Prod (the default) is the release server.
public enum NetConnect
{
	/// <summary>
	/// Prod must stay first: as the zero value it is what default(NetConnect) gives.
	/// </summary>
	Prod,
	Dev,
	Local,
	FeaturedVer,
}
