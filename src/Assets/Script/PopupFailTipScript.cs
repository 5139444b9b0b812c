/*
 * Fail-tip popup: Init localizes the OK button, wires it to Press and fills the text from the
 * current stage's fail-tip entry; OK or Escape destroys the popup and then calls CallOk if it is
 * set.
 */
using UnityEngine;

/// <summary>
/// 클리어 실패시 표기할 팁 팝업
/// . 게임 실패시 팁 제공
/// . 스테이지별 설정값 을 받아서 팝업문자가 변경됨
/// 
/// 부모 : GameManagerScript
/// </summary>
public class PopupFailTipScript : MonoBehaviour
{
	public WWWObject.CompleteCallBack CallOk;

	private GameManagerScript m_sManager;

	/// <summary>
	/// Must run before Init, because SetGuide reads the stage id from this manager.
	/// </summary>
	public void SetGameManager(GameManagerScript sManager)
	{
		m_sManager = sManager;
	}

	public void Init()
	{
		Singleton<DataManager>.Instance.SetChildFont(this.transform);

		ConstData.SetBtn(this.gameObject, "BtnOk", "Press", this);

		GameObject oGirlControl = transform.FindChild("GirlControl").gameObject;
		GameObject oGirl = oGirlControl.transform.FindChild("Girl").gameObject;
		GameObject oBtnOK = oGirl.transform.FindChild("BtnOk").gameObject;

		oBtnOK.transform.FindChild("Label").GetComponent<UILabel>().text = Language.Get("BtnOkLabel", "Ui_Btn");

		SetGuide(oGirl);
	}

	private void SetGuide(GameObject oGirl)
	{
		UILabel txtTitle = oGirl.transform.FindChild("Label").GetComponent<UILabel>();

		int iStageId = m_sManager.m_sStageData.iStageId;
		FailTip sTipData = Singleton<DataManager>.Instance.GetFailTipData(iStageId);

		// The stage's tip number selects the localized string, so TipNum 3 gives the key FailTip3.
		string strKey = "FailTip" + sTipData.TipNum;

		txtTitle.text = Language.Get(strKey, "FailTip");
		txtTitle.color = Color.black;
	}

	public void Press(GameObject oBtn)
	{
		if ("BtnOk" == oBtn.name)
		{
			// Destroy is deferred to the end of the frame, so CallOk still runs after it.
			GameObject.Destroy(this.gameObject);

			if (CallOk != null)
				CallOk();
		}
	}

	void Start()
	{

	}

	void Update()
	{
		InputBack();
	}

	private void InputBack()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			GameObject.Destroy(this.gameObject);

			if (CallOk != null)
				CallOk();
		}
	}
}
