/*
 * Posts a hero purchase to the shophero endpoint with an id that is always 0, so the caller
 * supplies no input, and the base class handles the reply.
 */
using UnityEngine;
using BestHTTP;

public class WWWPurchaseHero : WWWObject
{
    public WWWPurchaseHero()
    {
    }

	public override void StartLoad()
	{
		strPath = PlatformConfig.ServerUrl + "v1/shophero";
		
		HTTPRequest request = new HTTPRequest(new System.Uri(strPath),
		                                      HTTPMethods.Post,
		                                      OnRequestFinished);
		
		Singleton<WWWManager>.Instance.MakeHeaders( request );
		
		WWWForm form        = new WWWForm();
		form.AddField(	"id",		0 );
		
		request.SetFields(form);

		request.Send();
	}
}
