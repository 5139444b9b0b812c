/*
 * Network-failure panel with retry and exit choices. Start localizes its texts. PressNetFail
 * destroys the panel and runs CallBack for retry or CallBackFail for exit. A click on the panel's
 * own object also counts as exit.
 */
using UnityEngine;

public class NetFailScript : MonoBehaviour {

	public WWWObject.CompleteCallBack CallBack;
	public WWWObject.CompleteCallBack CallBackFail=null;
    /// <summary>
    /// Read in Start, so it must be set before Start runs, such as right after instantiating. True
    /// hides Exit and moves retry to (0,-100,0).
    /// </summary>
    public bool m_bTitle = false;
	void Start () {
        Singleton<DataManager>.Instance.SetChildFont(transform);
        GameObject tempControl = transform.FindChild("oControl").gameObject;

        UILabel comPopupContent = tempControl.transform.FindChild("txtPopupContent").GetComponent<UILabel>();
        comPopupContent.text = Language.Get("NetFailContent", "Ui").Replace("\\n","\n");

        GameObject tempBtnTry = tempControl.transform.FindChild("BtnTryAgain").gameObject;
        GameObject tempBtnExit = tempControl.transform.FindChild("BtnExit").gameObject;
        tempBtnTry.transform.FindChild("Label").GetComponent<UILabel>().text = Language.Get("BtnRetryLabel", "Ui_Btn");
        tempBtnExit.transform.FindChild("Label").GetComponent<UILabel>().text = Language.Get("BtnExitLabel", "Ui_Btn");
		if (m_bTitle) {
			tempBtnExit.SetActive(false);
			tempBtnTry.transform.localPosition = new Vector3(0,-100,0);
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    public void PressNetFail(GameObject oBtn)
    {
		if ("BtnTryAgain"==oBtn.name) {
			// Destroy happens at end of frame, so the callback below still runs.
			Destroy(this.gameObject);

			if(null != CallBack){
				D.log("CallBack");
			    CallBack();
			}
		}else if("BtnExit"==oBtn.name){
			Destroy(this.gameObject);
			if(null != CallBackFail){
				D.log("CallBackFail");
				CallBackFail();
			}
		}
    }
	void OnPress(bool on){
		
	}
    /// <summary>
    /// Same result as pressing Exit.
    /// </summary>
    void OnClick()
    {
        Destroy(this.gameObject);
		if(null != CallBackFail){
			D.log("CallBackFail");
			CallBackFail();
		}
    }
}
