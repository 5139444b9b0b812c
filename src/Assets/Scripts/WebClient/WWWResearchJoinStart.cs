/// <summary>
/// Posts a request to join a friend's research and counts each join attempt in the achievement
/// manager.
/// </summary>
public class WWWResearchJoinStart : WWWObject	
{
	/// <summary>
	/// Stays -1 unless the caller sets it before StartLoad, and is posted as is.
	/// </summary>
	public int FriendId = -1;
	public string ResearchId = string.Empty;

	public WWWResearchJoinStart()
	{
	}
	
	public override void StartLoad()
	{
		strPath = PlatformConfig.ServerUrl + "v1/social/joinresearches/";
		BestHTTP.HTTPRequest request = new BestHTTP.HTTPRequest( new System.Uri( strPath ), BestHTTP.HTTPMethods.Post, OnRequestFinished );
		
		Singleton<WWWManager>.Instance.MakeHeaders( request );
		UnityEngine.WWWForm tForm = new UnityEngine.WWWForm();
		tForm.AddField("id", FriendId );
		tForm.AddField("researchId", ResearchId );
		request.SetFields( tForm );
		request.Send();
		// The counter goes up as soon as the request is sent, whether or not the join later
		// succeeds.
		ControlAchievement acm = Singleton<GameManager>.Instance.MgrAchievement;
		acm.TotalJoinResearch ++;
	}
}
