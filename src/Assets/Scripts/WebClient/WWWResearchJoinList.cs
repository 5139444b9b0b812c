/// <summary>
/// Requests the list of social researches from the server, with the shared headers added by
/// WWWManager.
/// </summary>
public class WWWResearchJoinList : WWWObject	
{
	public WWWResearchJoinList()
	{
	}
	
	public override void StartLoad()
	{
		strPath = PlatformConfig.ServerUrl + "v1/social/researches";
		
		// No method is given, so BestHTTP sends a GET.
		BestHTTP.HTTPRequest request = new BestHTTP.HTTPRequest( new System.Uri( strPath ), OnRequestFinished );
		Singleton<WWWManager>.Instance.MakeHeaders( request );
		request.Send();
	}
}
