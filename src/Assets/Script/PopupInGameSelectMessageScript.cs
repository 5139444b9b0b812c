/*
 * In-game confirm popup with OK and Cancel. SetControl disables touch on the given control object.
 * Exit re-enables it and destroys the popup before the matching callback runs. Escape counts as
 * Cancel, except during the tutorial stage, where it is ignored.
 */
using UnityEngine;

/// <summary>
/// 인게임 선택형 리턴메시지 팝업
/// 
/// 부모 : GameManagerScript
/// </summary>
public class PopupInGameSelectMessageScript : MonoBehaviour
{
	private GameObject m_oControl;

	public WWWObject.CompleteCallBack CallAction;
	public WWWObject.CompleteCallBack CallNoAction;

	/// <summary>
	/// Must be called before any button or Escape press, since Exit sends OnTouch to this object.
	/// </summary>
	public void SetControl(GameObject oControl)
	{
		m_oControl = oControl;
		m_oControl.SendMessage("OffTouch");
	}

	public void Init(string strText)
	{
		Singleton<DataManager>.Instance.SetChildFont(this.transform);

		GameObject oControl = transform.FindChild("oControl").gameObject;
		oControl.transform.localPosition = Vector3.zero;		

		UILabel txtContent = oControl.transform.FindChild("txtPopupContent").GetComponent<UILabel>();

		oControl.transform.FindChild("BtnOk").FindChild("Label").GetComponent<UILabel>().text = Language.Get("BtnOkLabel", "Ui_Btn");
		oControl.transform.FindChild("BtnNo").FindChild("Label").GetComponent<UILabel>().text = Language.Get("BtnCancelLabel", "Ui_Btn");

		ConstData.SetBtn(this.gameObject, "BtnOk", "OnPress", this);
		ConstData.SetBtn(this.gameObject, "BtnNo", "OnPress", this);

		txtContent.text = strText;

	}
	
	public void OnPress(GameObject oBtn)
	{
		if ("BtnOk" == oBtn.name)
		{
			Exit();
            if(CallAction != null)
                CallAction();

		}
		if ("BtnNo" == oBtn.name)
		{
			Exit();
            if (CallNoAction != null)
                CallNoAction();
		}
		
	}

	private void Exit()
	{
        m_oControl.SendMessage("OnTouch");
		// Destroy is deferred to the end of the frame, so the callbacks invoked after Exit still
		// run.
		GameObject.Destroy(this.gameObject);
    }

	void Update()
	{
		InputBack();
	}

	private void InputBack()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			if (!Singleton<GameManager>.Instance.IsGameTutorialStage)
			{
				Exit();
				if (CallNoAction != null)
					CallNoAction();
			}
		}
	}
}
