/*
 * Posts a completed in-app purchase's store data, read from GameManager, to the server. On reply
 * it reports the purchase to Tapjoy and then runs the shared ParseData.
 */
using UnityEngine;
using System.Collections.Generic;
using BestHTTP;
using TapjoyUnity;

public class WWWPurchaseCash : WWWObject
{
	public string 	strReceipt 	= string.Empty;
	public string	strRawData	= string.Empty;
    public WWWPurchaseCash()
    {
    }

	public override void StartLoad()
	{
		// Both platforms post to this same path; only the form fields differ.
		strPath = PlatformConfig.ServerUrl + "v1/iap/google";
		
		HTTPRequest request = new HTTPRequest(new System.Uri(strPath),
		                                      HTTPMethods.Post,
		                                      OnRequestFinished);
		
		Singleton<WWWManager>.Instance.MakeHeaders( request );
		
		WWWForm form        = new WWWForm();
		// iPhone builds send the receipt, product id, transaction id and purchase date, and every
		// other platform sends the receipt and the raw purchase data.
		if ( RuntimePlatform.IPhonePlayer == Application.platform )
		{
			form.AddField("receipt",			Singleton<GameManager>.Instance.PurchaseReceipt );
			form.AddField("productId",			Singleton<GameManager>.Instance.PurchaseId );
			form.AddField("transactionId",		Singleton<GameManager>.Instance.TransactionId );
			form.AddField("purchaseDate",		Singleton<GameManager>.Instance.PurchaseDate );
		}
		else
		{
			form.AddField("receipt",			Singleton<GameManager>.Instance.PurchaseReceipt );
			form.AddField("rawdata",			Singleton<GameManager>.Instance.PurchaseRawData );
		}
		
		request.SetFields(form);
		
		request.Send();
	}

	public override void SetData( string strContent )
	{
		// The payment entry is looked up by PurchaseId so that its currency code and Exchange
		// amount can be passed to Tapjoy, with Exchange cast to double.
		PaymentData sPay = Singleton<DataManager>.Instance.GetAllPayment( Singleton<GameManager>.Instance.PurchaseId );
		// Only iPhone and Android report to Tapjoy; other platforms go straight to parsing.
		if ( RuntimePlatform.IPhonePlayer == Application.platform ){
			Tapjoy.TrackPurchaseInAppleAppStore(		Singleton<GameManager>.Instance.PurchaseId,
						                            	sPay.currencyCode,
														(double)sPay.Exchange,
						                            	Singleton<GameManager>.Instance.PurchaseReceipt,
						                            	string.Empty);
		}else if ( RuntimePlatform.Android == Application.platform )	{
			Tapjoy.TrackPurchase( sPay.productId, sPay.currencyCode, (double)sPay.Exchange, null );
		}
		
		Dictionary<string , object> pJson = ( Dictionary< string , object > ) MiniJSON.Json.Deserialize( strContent );
		ParseData(pJson);
	}
}
