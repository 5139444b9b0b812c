/*
 * Shows a one-button message popup. Init fills it with text and wires BtnOk to Press. Pressing OK
 * clears the common-popup flag, destroys the popup, then runs CallBack.
 */
using UnityEngine;

public class PopupNotAdMessageScript : MonoBehaviour {

	public WWWObject.CompleteCallBack CallBack = null;
	
	
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	/// <summary>
	/// Call after instantiating the prefab. It needs children oControl, oControl/BtnOk/BtnBack and
	/// oControl/txtGuide.
	/// </summary>
	public void Init(string strText)
	{
		Singleton<DataManager>.Instance.SetChildFont(transform);
		
		ConstData.SetBtn(this.gameObject, "BtnOk", "Press", this);
		GameObject tempControl = transform.FindChild("oControl").gameObject;
		
		GameObject tempBtn = tempControl.transform.FindChild("BtnOk").gameObject;
		UILabel comTextContent = tempControl.transform.FindChild("txtGuide").GetComponent<UILabel>();
		// The button image is a sprite whose name comes from the language table, so each language
		// can show its own button art.
		tempBtn.transform.FindChild("BtnBack").GetComponent<UISprite>().spriteName =  Language.Get("BtnOk", "Ui");
		tempBtn.transform.FindChild("BtnBack").GetComponent<UISprite>().MakePixelPerfect();
		
		// Turns literal backslash-n pairs in the text into real line breaks.
		comTextContent.text = strText.Replace("\\n","\n");
	}
	public void Press(GameObject oBtn)
	{
		Singleton<SoundManager>.Instance.PlayBtn(SFXINDEX.BUTTONSELECT);
		if ("BtnOk" == oBtn.name)
		{
			Singleton<GameManager>.Instance.IsCommonPopup = false;
			// Destroy is deferred to the end of the frame, so the callback below still runs.
			Exit();
			if (CallBack != null)
			{
				CallBack();
			}
		}
	}
	/// <summary>
	/// 팝업 종료.
	/// </summary>
	void Exit()
	{
		Destroy(this.gameObject);
	}
}
