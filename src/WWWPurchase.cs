/*
 * Buys a shop item by posting with no form body to "v1/shop/" followed by strId, so strId must be
 * set before StartLoad.
 */
using UnityEngine;
using BestHTTP;

public class WWWPurchase : WWWObject
{
	public string strId	= string.Empty;
    public WWWPurchase()
    {
    }

	public override void StartLoad()
	{
		strPath = PlatformConfig.ServerUrl + "v1/shop/" + strId;
		
		HTTPRequest request = new HTTPRequest(new System.Uri(strPath),
		                                      HTTPMethods.Post,
		                                      OnRequestFinished);
		
		Singleton<WWWManager>.Instance.MakeHeaders( request );
		
		request.Send();
	}
}
