/// <summary>
/// Sends a leave request for the current user to the server and closes the application once the
/// reply's content has been handed to SetData.
/// </summary>
public class WWWGameOut : WWWObject	
{

	public WWWGameOut()
	{
	}
	
	public override void StartLoad()
	{
		strPath = PlatformConfig.ServerUrl + "v1/user/leave";
		
		BestHTTP.HTTPRequest request = new BestHTTP.HTTPRequest( new System.Uri( strPath ), OnRequestFinished );
		Singleton<WWWManager>.Instance.MakeHeaders( request );
		request.Send();
	}

	public override void SetData(string strContent)
	{
		base.SetData(strContent);
		// Quitting after base.SetData lets the base class handle the reply content first.
		UnityEngine.Application.Quit();
	}
}
