using UnityEngine;

/// <summary>
/// 친구 추가 팝업.
/// </summary>
public class PopupAddFriendScript : MonoBehaviour
{
	private MainMenuManagerScript m_sManager;
	
	// Use this for initialization
	void Start()
	{
	
	}
	
	/// <summary>
	/// 버튼 클릭.
	/// </summary>
	/// <param name="oBtn">버튼 오브젝트.</param>
	public void PressAddFriend( GameObject oBtn )
	{
		//버튼 소리.
		SoundManager.Instance.PlayBtn( SFXINDEX.BUTTONSELECT );
		
		//OK.
		if ( "BtnYes" == oBtn.name )
		{
		}
		//NO.
		else if ( "BtnNo" == oBtn.name )
		{
			CompleteAddFriend();
		}
	}
	
	/// <summary>
	/// 매니저.
	/// </summary>
	/// <param name="sManager">매니저.</param>
	public void SetManager( MainMenuManagerScript sManager )
	{
		m_sManager = sManager;
	}
	
	/// <summary>
	/// 검색 완료.
	/// </summary>
	public void CompleteAddFriend()
	{
		Destroy( gameObject );
		
		m_sManager.SetState( STATE.FriendSearch );
	}
	
	// Update is called once per frame
	void Update()
	{
	}
}
