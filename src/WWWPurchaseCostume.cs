/*
 * Buys a costume by posting the chosen AssistType as the id field; set PurchaseAssist before
 * StartLoad.
 */
using UnityEngine;
using BestHTTP;

public class WWWPurchaseCostume : WWWObject
{
	public AssistType PurchaseAssist;
    
	public WWWPurchaseCostume()
    {
    }

	public override void StartLoad()
	{
		strPath = PlatformConfig.ServerUrl + "v1/equipments/costumes/";
		
		HTTPRequest request = new HTTPRequest(  new System.Uri(strPath),
		                                      	HTTPMethods.Post,
		                                      	OnRequestFinished);
		
		Singleton<WWWManager>.Instance.MakeHeaders( request );

		WWWForm form        = new WWWForm();
		// ToString on the enum sends the member's name, not its number.
		form.AddField(  "id",    PurchaseAssist.ToString() );
		
		request.SetFields(form);
		
		request.Send();
	}
}
