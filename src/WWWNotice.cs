/*
 * Sends a GET to the server's notice path with headers from WWWManager, and SetData hands the text
 * it receives to a notice parser.
 */
using UnityEngine;
using BestHTTP;

public class WWWNotice : WWWObject
{
	public WWWNotice()
	{
	}

	public override void StartLoad()
	{
		strPath = PlatformConfig.ServerUrl + "v1/notice/";
		HTTPRequest request = new HTTPRequest( new System.Uri( strPath ),	HTTPMethods.Get,	OnRequestFinished );
		Singleton< WWWManager >.Instance.MakeHeaders( request );
		request.Send();
	}
	
	public override void SetData( string strContent )
	{
		new ParsingNotice(strContent);
	}
}
