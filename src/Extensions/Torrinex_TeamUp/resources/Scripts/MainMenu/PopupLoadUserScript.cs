/*
 * Yes/no popup asking whether to load the saved user with a given level and nickname. Init fills
 * the text, and Press closes the popup and calls CallBack for yes or CallBackFail for no.
 */
using UnityEngine;

public class PopupLoadUserScript : MonoBehaviour
{
	public WWWObject.CompleteCallBack CallBack;
	public WWWObject.CompleteCallBack CallBackFail;
	
	string m_strLv = string.Empty;
	string m_strNickName = string.Empty;
	
	public void Init(string strLv, string strNickName)
	{
		m_strLv = strLv;
		m_strNickName = strNickName;
		OnInit();
	}
	
	void OnInit()
	{
		Singleton<DataManager>.Instance.SetChildFont(this.transform);
		
		GameObject oBG = transform.FindChild("oControl").gameObject;
		UILabel uMsg = oBG.transform.FindChild("txtPopupContent").GetComponent<UILabel>();
		// The localized template takes the level as {0} and the nickname as {1}; literal
		// backslash-n sequences become real line breaks.
		uMsg.text = string.Format(Language.Get("LoadUser", "Ui") , m_strLv, m_strNickName).Replace("\\n", "\n");

		GameObject oBtn = oBG.transform.FindChild("BtnOk").gameObject;
		GameObject oBtnNo = oBG.transform.FindChild("BtnNo").gameObject;
		
		oBtn.transform.FindChild("BtnBack").GetComponent<UISprite>().spriteName = Language.Get("BtnOk", "Ui");
		oBtnNo.transform.FindChild("BtnBack").GetComponent<UISprite>().spriteName = Language.Get("BtnNo", "Ui");

		// Button art comes from localized sprite names, so each sprite is resized to its own
		// native size.
		oBtn.transform.FindChild("BtnBack").GetComponent<UISprite>().MakePixelPerfect();
		oBtnNo.transform.FindChild("BtnBack").GetComponent<UISprite>().MakePixelPerfect();
	}
	
	// Update is called once per frame
	void Update()
	{
	}
	
	public void Press(GameObject oBtn)
	{
		if ("BtnOk" == oBtn.name)
		{
			// Destroy takes effect at the end of the frame, so the callback below still runs.
			Destroy(this.gameObject);
			if (CallBack != null)
			{
				CallBack.Invoke();
			}
		}
		else if ("BtnNo" == oBtn.name)
		{
			Destroy(this.gameObject);
			if (CallBackFail != null)
			{
				CallBackFail.Invoke();
			}
		}
	}
}
