/*
 * Storage warning popup that freezes game time while shown. On OK it calls CallOk, restores the
 * time scale to 1 and closes.
 */
using UnityEngine;

public class PopupMemoryLackScript : MonoBehaviour
{
	public WWWObject.CompleteCallBack CallOk;
	
	// Use this for initialization
	void Start()
	{
		// A time scale of zero pauses time-based play until Press restores it.
		Time.timeScale = 0.0f;
		
		Singleton<DataManager>.Instance.SetChildFont(this.transform);
		
		GameObject oBG = transform.FindChild("oControl").gameObject;
		UILabel uMsg = oBG.transform.FindChild("txtContent").GetComponent<UILabel>();
		uMsg.text = Language.Get("Devicecapacity", "Ui").Replace("\\n", "\n");

		GameObject oBtn = oBG.transform.FindChild("BtnOk").gameObject;
		oBtn.transform.FindChild("BtnBack").GetComponent<UISprite>().spriteName = Language.Get("BtnOk", "Ui");

		oBtn.transform.FindChild("BtnBack").GetComponent<UISprite>().MakePixelPerfect();
	}
	
	public void Press(GameObject oBtn)
	{
		if ("BtnOk" == oBtn.name)
		{
			if (CallOk != null)
			{
				// CallOk runs while time is still paused.
				CallOk();
			}
			
			Time.timeScale = 1.0f;			
			Destroy(this.gameObject);
		}
	}
	
	// Update is called once per frame
	void Update()
	{
	}
}
