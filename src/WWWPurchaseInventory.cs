/*
 * Sends an inventory purchase with no form body. OnDnaInventory picks the DNA inventory endpoint
 * when true and the monster inventory endpoint when false.
 */
using UnityEngine;
using BestHTTP;

public class WWWPurchaseInventory : WWWObject
{
    public bool					OnDnaInventory;
    public WWWPurchaseInventory()
    {
    }

    public override void StartLoad()
    {
		if ( true == OnDnaInventory )
		{
        	strPath = PlatformConfig.ServerUrl + "v1/equipments/dna-inventory";
		}
		else
		{
			strPath = PlatformConfig.ServerUrl + "v1/equipments/monster-inventory";
		}
		HTTPRequest request = new HTTPRequest(new System.Uri(strPath),
		                                      HTTPMethods.Post,
		                                      OnRequestFinished);
		
		Singleton<WWWManager>.Instance.MakeHeaders( request );

		request.Send();
    }
}
