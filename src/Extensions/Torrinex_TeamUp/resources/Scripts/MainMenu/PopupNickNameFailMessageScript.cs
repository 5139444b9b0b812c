/*
 * Single-button message popup: InitMessage sets the text, and either the OK button or the Escape
 * key closes it and calls CallBack, with Escape ignored during the menu tutorial stage.
 */
using UnityEngine;

public class PopupNickNameFailMessageScript : MonoBehaviour
{
	public WWWObject.CompleteCallBack CallBack;
	public void InitMessage(string strText)
	{
		Singleton<DataManager>.Instance.SetChildFont(this.transform);
		
		GameObject oBG = transform.FindChild("oControl").gameObject;
		GameObject oBtn = oBG.transform.FindChild("BtnOk").gameObject;
		UILabel uMsg = oBG.transform.FindChild("txtGuide").GetComponent<UILabel>();
		
		oBtn.transform.FindChild("Label").GetComponent<UILabel>().text = Language.Get("BtnOkLabel", "Ui_Btn");
		uMsg.text = strText;
	}
	public void PressPopupMessage(GameObject oBtn)
	{
		Singleton<SoundManager>.Instance.PlayBtn(SFXINDEX.BUTTONSELECT);
		
		if ("BtnOk" == oBtn.name)
		{
			Exit();
			if (CallBack != null)
			{
				CallBack.Invoke();
			}
		}
	}
	void Exit()
	{
		Destroy(this.gameObject);
	}
	
	// Update is called once per frame
	void Update()
	{
		InputBack();
	}
	void InputBack()
	{
		// The back key acts like OK, so the caller's CallBack runs either way, for example
		// MessageOk in the nickname screen re-enabling its OK button.
		if (Input.GetKeyDown(KeyCode.Escape) && !Singleton<GameManager>.Instance.IsMenuTutorialStage)
		{
			Exit();
			if (CallBack != null)
			{
				CallBack.Invoke();
			}
		}
	}
}
