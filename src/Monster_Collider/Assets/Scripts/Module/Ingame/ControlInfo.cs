using UnityEngine;

/// <summary>
/// Facebook state; every field here starts false or zero.
/// </summary>
public class ControlEtc
{
    /// <summary>
    /// 페이스북  좋아요 여부.
    /// </summary>
	public bool bFaceBookLike = false;
	/// <summary>
    /// 페이스북 연돌 여부.
    /// </summary>
	public bool bFaceBookConnect = false;
	
	public int CntFacebookInvite = 0;
}
