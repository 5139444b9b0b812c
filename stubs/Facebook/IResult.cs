// Stand-in for the Facebook SDK's result interfaces: what the game's callbacks read.
namespace Facebook.Unity
{
	public interface IResult
	{
		string Error { get; }
		bool Cancelled { get; }
		string RawResult { get; }
	}

	/// <summary>
	/// The SDK's ILoginResult also has AccessToken; this stub has none.
	/// </summary>
	public interface ILoginResult : IResult
	{
	}

	public interface IAppRequestResult : IResult
	{
		string RequestID { get; }
	}
}
