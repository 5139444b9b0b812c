/*
 * Registers this device with the server by posting its Unity device identifier as udid, then
 * stores that same identifier as the game's Udid when the reply's status is 0.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using BestHTTP;
public class WWWCollectUser: WWWObject
{
	public WWWCollectUser()
	{
	}
	
	public override void StartLoad()
	{
		strPath = PlatformConfig.ServerUrl + "v1/user/collect";
		
		HTTPRequest request = new HTTPRequest(new Uri(strPath),
		                                      HTTPMethods.Post,
		                                      OnRequestFinished);
		
		Singleton<WWWManager>.Instance.MakeHeaders( request );
		
		WWWForm form = new WWWForm();
		form.AddField("udid",	SystemInfo.deviceUniqueIdentifier);
		
		request.SetFields(form);
		
		request.Send();
	}
	
	public override void SetData( string strContent )
	{
		Dictionary<string , object> pList = (Dictionary< string , object >)MiniJSON.Json.Deserialize( strContent );
		// A reply without a status key, or with any nonzero status, leaves the stored Udid
		// unchanged.
		if ( true == pList.ContainsKey( "status" ) )
		{
			int iVal = JsonUtil.GetIntValue( pList, "status" );
			if ( 0 == iVal )
			{
				Singleton<GameManager>.Instance.Udid	=	SystemInfo.deviceUniqueIdentifier;
			}
		}
	}
}
