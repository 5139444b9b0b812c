/*
 * Shows a Wi-Fi confirmation popup with OK and No buttons while the game is paused. Start sets
 * timeScale to zero and fills the message label and button sprites from Language lookups. Press
 * runs the optional CallOk on OK, then either button restores timeScale and destroys the popup.
 */
using UnityEngine;

public class PopupWifiStateScript : MonoBehaviour
{
	public WWWObject.CompleteCallBack CallOk;
	//----------------------------------------------

	void Start()
	{
		//정지상태에서 업그레이드를 시작한다.
		Time.timeScale = 0.0f;

		//공용폰트
		DataManager.Instance.SetChildFont( transform );

		GameObject oControl = transform.FindChild( "oControl" ).gameObject;
		
		UILabel txtMessage = oControl.transform.FindChild( "txtContent" ).GetComponent< UILabel >();
		// Turns the literal backslash-n sequences in the looked-up text into real line breaks.
		txtMessage.text = Language.Get( "IsWifi", "Ui" ).Replace( "\\n", "\n" );
		//버튼 리스트 =================================================
		//확인 버튼
		GameObject BtnOk = oControl.transform.FindChild( "BtnOk" ).gameObject;		
		//취소 버튼
		GameObject BtnNo = oControl.transform.FindChild( "BtnNo" ).gameObject;
		//버튼 리스트 =================================================

		BtnOk.transform.FindChild( "BtnBack" ).GetComponent< UISprite >().spriteName = Language.Get( "BtnOk", "Ui" );
		BtnNo.transform.FindChild( "BtnBack" ).GetComponent< UISprite >().spriteName = Language.Get( "BtnNo", "Ui" );
		// Resizes each sprite to match the image just assigned by name.
		BtnOk.transform.FindChild( "BtnBack" ).GetComponent< UISprite >().MakePixelPerfect();
		BtnNo.transform.FindChild( "BtnBack" ).GetComponent< UISprite >().MakePixelPerfect();
	}
	
	public void Press( GameObject oBtn )
	{
		if ( "BtnOk" == oBtn.name )
		{
			if ( null != CallOk )
			{
				CallOk();
			}

			// The callback has already run at this point, so it executes while timeScale is still
			// zero.
			Time.timeScale = 1.0f;
			Destroy( this.gameObject );
		}
		else if ( "BtnNo" == oBtn.name )
		{
			Time.timeScale = 1.0f;
			Destroy( this.gameObject );
		}
	}
	
	void Update()
	{
		
	}	
}
