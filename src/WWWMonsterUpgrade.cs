/*
 * Upgrades a monster by posting its id together with the material string. On reply it runs the
 * shared ParseData and then copies the upgrade results into MenuData.GrowthUp.
 */
using UnityEngine;
using System.Collections.Generic;
using BestHTTP;

public class WWWMonsterUpgrade : WWWObject
{
    /// <summary>
    /// Must be assigned before the reply arrives, because SetData writes into its GrowthUp.
    /// </summary>
    public MenuDataScript	MenuData;
    /// <summary>
    /// Defaults to -1, and that value is sent if it is never set.
    /// </summary>
    public int UpgradeMonsterId 	= -1;
	public string MaterialMonster	= string.Empty;
    public WWWMonsterUpgrade()
    {
		
    }
	
	public override void StartLoad()
	{
		strPath = PlatformConfig.ServerUrl + "v1/monsterupgrade";


		HTTPRequest request   = new HTTPRequest(  new System.Uri(strPath),
		                                          HTTPMethods.Post,
		                                          OnRequestFinished);

		
		Singleton<WWWManager>.Instance.MakeHeaders( request );
		
		WWWForm form          = new WWWForm();
		form.AddField(      "id",    UpgradeMonsterId 				);
		form.AddField(      "material",  MaterialMonster 	);
		
		request.SetFields(form);

		
		request.Send();	
	}

	public override void SetData( string strContent )
	{
		Dictionary<string , object> pJson = ( Dictionary< string , object > ) MiniJSON.Json.Deserialize( strContent );

		// ParseData runs first. Each GrowthUp field below is then filled only when its key is
		// present, so a missing key keeps the value GrowthUp already had; a reply without lucky,
		// for example, leaves Lucky as it was.
		ParseData( pJson );
		if ( true == pJson.ContainsKey( "status" ) )
		{
			MenuData.GrowthUp.State = JsonUtil.GetIntValue( pJson , "status" );
		}
		if ( true == pJson.ContainsKey( "old_level" ) )
		{
			MenuData.GrowthUp.OldLv = JsonUtil.GetIntValue( pJson , "old_level" );
		}
		if ( true == pJson.ContainsKey( "old_exp" ) )
		{
			MenuData.GrowthUp.OldExp = JsonUtil.GetIntValue( pJson , "old_exp" );
		}
		if ( true == pJson.ContainsKey( "add_monster_exp" ) )
		{
			MenuData.GrowthUp.AddTotalExp = JsonUtil.GetIntValue( pJson, "add_monster_exp" );
		}
		if ( true == pJson.ContainsKey( "gold" ) )
		{
			MenuData.GrowthUp.Gold = JsonUtil.GetIntValue( pJson , "gold" );
		}
		if ( true == pJson.ContainsKey( "lucky" ) )
		{
			MenuData.GrowthUp.Lucky = JsonUtil.GetIntValue( pJson , "lucky" );
		}
	}
}
