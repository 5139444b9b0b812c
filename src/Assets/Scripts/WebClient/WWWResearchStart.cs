/// <summary>
/// Posts a new research to the server as a form carrying a slot index and the RESEARCH string.
/// </summary>
public class WWWResearchStart : WWWObject	
{
	private int SlotIdx;
	public string RESEARCH = string.Empty;

	public WWWResearchStart()
	{
	}

	public override void StartLoad()
	{
		strPath = PlatformConfig.ServerUrl + "v1/researches";
		BestHTTP.HTTPRequest request = new BestHTTP.HTTPRequest( new System.Uri( strPath ), BestHTTP.HTTPMethods.Post, OnRequestFinished );

		Singleton<WWWManager>.Instance.MakeHeaders( request );
		UnityEngine.WWWForm tForm = new UnityEngine.WWWForm();
		tForm.AddField( "slot", SlotIdx );
		// RESEARCH is posted under the "dna" key and goes out empty if never set.
		tForm.AddField("dna", RESEARCH);
		request.SetFields( tForm );
		request.Send();
	}
}
