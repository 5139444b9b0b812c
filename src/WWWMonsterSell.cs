/*
 * Posts a monster sell request with the Sell string as the monster form field; the base class's
 * SetData handles the reply.
 */
using UnityEngine;
using BestHTTP;

public class WWWMonsterSell : WWWObject
{
	/// <summary>
	/// Read when StartLoad builds the form, so it must be set before then.
	/// </summary>
	public string Sell = string.Empty;
    public WWWMonsterSell()
    {
		
    }
	
	public override void StartLoad()
	{
		strPath = PlatformConfig.ServerUrl + "v1/monsters/sell";
		
		HTTPRequest request   =   new HTTPRequest(  new System.Uri(strPath),
		                                            HTTPMethods.Post,
		                                            OnRequestFinished);
		
		Singleton<WWWManager>.Instance.MakeHeaders( request );
		
		WWWForm form          = new WWWForm();
		form.AddField(     "monster",    Sell 				);
		
		request.SetFields(form);
		request.Send();	
	}
}
