/*
 * Upgrades a piece of equipment: MACHINE_NAME chooses the generator, mana generator or
 * numbered-machine endpoint, and strType is posted as the currency. After ParseData runs, a
 * Product upgrade also marks the UpgradeProduct quest for the current QuestId.
 */
using UnityEngine;
using System.Collections.Generic;
using BestHTTP;

public class WWWProductUpgrade : WWWObject
{
	public string		MACHINE_NAME	= string.Empty;
	public int			Index;
	public string		strType			= string.Empty;
    public WWWProductUpgrade()
    {
		
    }
	
	public override void StartLoad()
	{
		// Names are matched exactly, and any other MACHINE_NAME leaves strPath unchanged. For
		// Product, Index 2 gives "v1/equipments/machines/2/upgrade".
		if ( MACHINE_NAME == "Generator" )
		{
			strPath = PlatformConfig.ServerUrl + "v1/equipments/generator";
		}
		else if ( MACHINE_NAME == "MpGenerator" )
		{
			strPath = PlatformConfig.ServerUrl + "v1/equipments/mana-generator";
		}
		else if( MACHINE_NAME == "Product" )
		{
		    strPath = PlatformConfig.ServerUrl + "v1/equipments/machines/" + Index.ToString() + "/upgrade";
		}
		
		HTTPRequest request   = new HTTPRequest(  new System.Uri(strPath),
		                                          HTTPMethods.Post,
		                                          OnRequestFinished);
		
		
		Singleton<WWWManager>.Instance.MakeHeaders( request );

		WWWForm form          = new WWWForm();
		form.AddField(     "currency",    strType 				);
		
		request.SetFields(form);
		
		request.Send();	
	}
	
	public override void SetData( string strContent )
	{
		Dictionary<string , object> pJson = ( Dictionary< string , object > ) MiniJSON.Json.Deserialize( strContent );


        ParseData( pJson );

        // Only a Product upgrade reports quest progress; generator and mana generator upgrades do
        // not.
        if( MACHINE_NAME == "Product" )
        {
             // 장비 강화 완료 퀘스트
            if ( Singleton<DataManager>.Instance.SetCompleteQuest( Singleton<GameManager>.Instance.QuestId , "UpgradeProduct" ) )
            {
            }
        }    
	}
}
