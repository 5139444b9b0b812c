/*
 * Buys the machine numbered MachineNum by posting strType as the currency to a path that ends in
 * that number; MachineNum 3, for example, gives "v1/equipments/machines/3".
 */
using UnityEngine;
using BestHTTP;

public class WWWPurchaseProduct : WWWObject
{
    public string	strType		= string.Empty;
	public int	MachineNum;
    public WWWPurchaseProduct()
    {
    }

	public override void StartLoad()
	{
		strPath = PlatformConfig.ServerUrl + "v1/equipments/machines/" + MachineNum.ToString();

		HTTPRequest request = new HTTPRequest(  new System.Uri(strPath),
		                                      	HTTPMethods.Post,
		                                      	OnRequestFinished);
		
		Singleton<WWWManager>.Instance.MakeHeaders( request );

		WWWForm form        = new WWWForm();
		form.AddField(  "currency",    strType 				);
		
		request.SetFields(form);
		
		request.Send();
	}
}
