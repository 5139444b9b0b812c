/*
 * Shows a retry-or-quit popup. On start it applies the shared font, fills the message label and
 * sets localized sprites on its two buttons. Press, which those buttons call, destroys the popup
 * and then either runs the optional callback or quits the application.
 */
using UnityEngine;

public class PopupReGameScript : MonoBehaviour
{
	public WWWObject.CompleteCallBack CallBack;
	//----------------------------------------------

	void Start()
	{
		//공용폰트
		DataManager.Instance.SetChildFont(transform);

		GameObject oControl = transform.FindChild("oControl").gameObject;

		UILabel txtMessage = oControl.transform.FindChild("txtPopupContent").GetComponent<UILabel>();
		// The stored text holds a literal backslash-n, so it is replaced with a real newline
		// before display.
		txtMessage.text = Language.Get("GameOutCancel", "Ui").Replace("\\n", "\n");
		//버튼 리스트 =================================================
		//재시작 버튼
		GameObject BtnOk = oControl.transform.FindChild("BtnOk").gameObject;
		//나가기 버튼
		GameObject BtnExit = oControl.transform.FindChild("BtnExit").gameObject;
		//버튼 리스트 =================================================

		BtnOk.transform.FindChild("BtnBack").GetComponent<UISprite>().spriteName = Language.Get("BtnTabTryAgain", "Ui");
		BtnExit.transform.FindChild("BtnBack").GetComponent<UISprite>().spriteName = Language.Get("BtnTabExit", "Ui");
		// MakePixelPerfect resizes each sprite to its newly assigned image, so it must follow the
		// spriteName changes.
		BtnOk.transform.FindChild("BtnBack").GetComponent<UISprite>().MakePixelPerfect();
		BtnExit.transform.FindChild("BtnBack").GetComponent<UISprite>().MakePixelPerfect();
	}

	void Update()
	{

	}

	public void Press(GameObject oBtn)
	{
		if ("BtnOk" == oBtn.name)
		{
            D.log("BtnOk");
            // Destroy takes effect at the end of the frame, so the callback below still runs.
            Destroy(this.gameObject);
			if (CallBack != null)
			{
                D.log("CallBack");
				CallBack();
			}
		}
		if ("BtnExit" == oBtn.name)
		{
            Destroy(this.gameObject);

			Application.Quit();
		}
	}
}
