/*
 * Claims one gift by posting with no form body to a path that ends in GiftId; GiftId "7", for
 * example, gives "v1/gifts/7" after the server URL.
 */
using UnityEngine;
using System;
using BestHTTP;
public class WWWGetGift: WWWObject
{
	public string	GiftId;
	public WWWGetGift()
	{
	}
	
	public override void StartLoad()
	{
		strPath = PlatformConfig.ServerUrl + "v1/gifts/" + GiftId;
		
		HTTPRequest request = new HTTPRequest(new Uri(strPath),
		                                      HTTPMethods.Post,
		                                      OnRequestFinished);
		
		Singleton<WWWManager>.Instance.MakeHeaders( request );
		
		request.Send();
	}
}
