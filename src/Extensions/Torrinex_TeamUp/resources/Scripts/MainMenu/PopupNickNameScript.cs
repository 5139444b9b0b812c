/*
 * Nickname entry screen. On OK the typed name is checked locally for emptiness, against a
 * prohibited word table and for a length of 2 to 10 characters, and then a login request carrying
 * the name is queued. Each local rejection shows a message popup and disables OK until that
 * popup's callback re-enables it. The server reply either reports a rejection status or confirms
 * the name, which is stored on the control user before the MainMenu scene loads. Network failures
 * show a retry panel that requeues the same request.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using MiniJSON;


public class PopupNickNameScript : MonoBehaviour {
	private UIInput m_sInput;
	private UICamera m_cCamera;
	/// <summary>
	/// Set while a request is in flight, so repeated OK presses do not queue duplicate requests.
	/// </summary>
	private bool m_bSend = false;
	
	protected ControlUserInfo m_sUserInfo;
	
	// Use this for initialization
	void Start () {
		m_sUserInfo = Singleton<GameManager>.Instance.ControlUser;
		
		
		m_sInput = this.transform.FindChild("Input").GetComponent<UIInput>();
		m_cCamera = this.transform.FindChild("Camera").GetComponent<UICamera>();
		this.transform.FindChild("BtnOk").FindChild("Label").GetComponent<UILabel>().text =  Language.Get("BtnOkLabel","Ui_Btn");
		UILabel uMessage = transform.FindChild("txtGuide").GetComponent<UILabel>();
		uMessage.text = Language.Get("NickNameGuide","Ui");
		ConstData.SetBtn(this.gameObject, "BtnOk", "OnPress", this);
		
		LoadProhibited();		
	}
	
	string[] AllCheckWord;
	void LoadProhibited(){
		TextAsset prohibitedTable =  Resources.Load("Tables/prohibited") as TextAsset;
		string strData = prohibitedTable.text;
		strData = strData.Trim();
		// One word per line; the trailing carriage returns of CRLF lines are stripped later in
		// ContainCheckWord.
		AllCheckWord = strData.Split('\n');
		
	}
	/// <summary>
	/// Matches whole entries only, not substrings: the name must compare equal to a table line, so
	/// a listed word inside a longer name passes.
	/// </summary>
	bool ContainCheckWord(string strWord){
		if (0 >= AllCheckWord.Length){
			return false;
		}else{
			for (int i = 0; i< AllCheckWord.Length; i++){
				string strCheck = AllCheckWord[i].TrimEnd('\r');
				if (0 == strCheck.CompareTo(strWord)){
					D.log (strCheck);
					return true;
				}
			}
		}
		return false;
	}
	
	public void TextUpper(){
	}
	/// <summary>
	/// Assigned as the message popup's CallBack, so closing the popup re-enables OK and allows
	/// another send.
	/// </summary>
	void MessageOk(){
		this.transform.FindChild("BtnOk").GetComponent<BoxCollider>().enabled = true;
		m_bSend = false;
	}
	
	public void OnPress( GameObject oBtn ){
		D.log(oBtn);
		string strText = m_sInput.value;
		if ("BtnOk" == oBtn.name ){		
			
			Singleton<SoundManager>.Instance.PlayBtn(SFXINDEX.BUTTONSELECT);
			
			if (string.IsNullOrEmpty(strText)){
				string sMsg = Language.Get("InvalidNickName","Ui");
				CreatePopupMessage( sMsg );
				this.transform.FindChild("BtnOk").GetComponent<BoxCollider>().enabled = false;
				return;
			}
			
			//금칙어 체크
			if (ContainCheckWord(strText)){
				string sMsg = Language.Get("NotUseNickName","Ui");
				CreatePopupMessage( sMsg );
				this.transform.FindChild("BtnOk").GetComponent<BoxCollider>().enabled = false;
				return;
			}
			
			// Length counts UTF-16 characters, so an 11-character name is rejected and the input
			// is cleared.
			if (10 < strText.Length){
				m_sInput.value = string.Empty;
				string sMsg = Language.Get("ExcessNickName","Ui");
				CreatePopupMessage( sMsg );
				this.transform.FindChild("BtnOk").GetComponent<BoxCollider>().enabled = false;
				return;
			}
			if (2 > strText.Length){
				m_sInput.value = string.Empty;
				string sMsg = Language.Get("BelowNickName","Ui");
				CreatePopupMessage( sMsg );
				this.transform.FindChild("BtnOk").GetComponent<BoxCollider>().enabled = false;
				return;
			}
			if(false == m_bSend)
			{
				m_bSend = true;
				Singleton<GameManager>.Instance.SetNetLoading( true );
				//새 닉네임 전송
				WWWLogin sLogin = new WWWLogin();
				sLogin.NickName = m_sInput.value;
				sLogin.CallReturnBack = CompleteReturn;
				sLogin.CallBackFail = NetLoadingFail;
				sLogin.CallBackFailTimeOver = NetLoadingFail;
				Singleton<WWWManager>.Instance.AddQueue( sLogin );
				return;
			}
		}
	}
	
	void CompleteLoad(){
	}
	
	GameObject CreateNetFail(){
		GameObject panel = (GameObject)Instantiate(Resources.Load("Common/PanelNetFail"));
		panel.transform.localPosition = Vector3.one * 90000;
		panel.transform.localScale = Vector3.one;
		return panel;
	}
	/// <summary>
	/// Both the retry and the fail buttons of the panel requeue the same failed request stored in
	/// m_wNetFail.
	/// </summary>
	void NetLoadingFail( WWWObject wObj ){
		GameObject oNetFailPanel = CreateNetFail();
		NetFailScript sNetFail = oNetFailPanel.GetComponent<NetFailScript>() ;
		m_wNetFail = wObj;
		sNetFail.CallBack = CallBackReload;
		sNetFail.CallBackFail = CallBackReload;
	}
	
	void OnFailLoad( WWWObject wNet ){
		m_bSend = false;
		m_cCamera.gameObject.SetActive(true);
	}
	WWWObject m_wNetFail;

	void CallBackReload(){
		Singleton<WWWManager>.Instance.AddQueue( m_wNetFail );
	}
	void CompleteReturn( string strContent ){
		Dictionary<string, object> data = Json.Deserialize(strContent) as Dictionary<string, object>;
		if (data.ContainsKey("status"))
		{
			// Status 23 resets the send flag, clears the input, reactivates the camera and
			// disables OK; statuses 21 and 22 only show the prohibited or duplicate name message.
			if (JsonUtil.GetIntValue(data, "status") == 23)
			{
				m_bSend = false;
				m_sInput.value = string.Empty;
				m_cCamera.gameObject.SetActive(true);
				string sMsg = Language.Get("InvalidNickName","Ui").Replace("\\n", "\n");
				CreatePopupMessage( sMsg );
				this.transform.FindChild("BtnOk").GetComponent<BoxCollider>().enabled = false;
				return;
			}else if (JsonUtil.GetIntValue(data, "status") == 21)
			{
				string sMsg = Language.Get("NotUseNickName","Ui").Replace("\\n", "\n");
				CreatePopupMessage( sMsg );
			return;
			}else if (JsonUtil.GetIntValue(data, "status") == 22)
			{
				string sMsg = Language.Get("OverlapNockName","Ui").Replace("\\n", "\n");
				CreatePopupMessage( sMsg );
				return;
			}
		}
		
		// Any other status, or a reply without one, counts as success.
		Singleton<GameManager>.Instance.SetNetLoading(false);
		Singleton<DataManager>.Instance.IsLoadComplete = true;
		Singleton<GameManager>.Instance.IsNeedNickName = false;
		
		if (data.ContainsKey("nickname"))
		{
			// The name returned by the server replaces the user's name; without that key the name
			// is left as is.
			m_sUserInfo.NAME = data["nickname"].ToString();
		}
		
		//닉네임이 저장이 된다. 
		Singleton<GameManager>.Instance.NextScene("MainMenu");
	}
	
	GameObject CreatePopupMessage( string strTxt ){
		// Every message hides the loading indicator and hooks MessageOk, so closing the popup
		// re-enables OK.
		Singleton<GameManager>.Instance.SetNetLoading( false );
		GameObject oPopup = (GameObject)Instantiate(Resources.Load("Title/PopupNickNameFailMessage"));
		PopupNickNameFailMessageScript sMessage = oPopup.GetComponent<PopupNickNameFailMessageScript>();
		oPopup.transform.localScale = Vector3.one * 0.003f;
		sMessage.InitMessage(strTxt);
		sMessage.CallBack = MessageOk;
		return oPopup;
	}
}
