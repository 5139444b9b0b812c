/*
 * Shows an in-game network failure prompt with Yes and No buttons, and builds its labels when
 * SetManager is called, not in Start. Yes loads MainMenu through GameManager; No destroys the
 * prompt and then runs CallBackNo.
 */
using UnityEngine;

public class PopupNetFailMessageScript : MonoBehaviour
{
    private GameManagerScript m_sManager;
    /// <summary>
    /// Optional. It runs after Exit has requested Destroy, which Unity carries out at the end of
    /// the frame.
    /// </summary>
    public WWWObject.CompleteCallBack CallBackNo = null;

    public void SetManager(GameManagerScript manager)
    {
        m_sManager = manager;
        InitNetFailMessage();
    }

    void InitNetFailMessage()
    {
        Singleton<DataManager>.Instance.SetChildFont(transform);

        GameObject oControl = transform.FindChild("oControl").gameObject;
        GameObject oBtnOk = oControl.transform.FindChild("BtnOk").gameObject;
        GameObject oBtnNo = oControl.transform.FindChild("BtnNo").gameObject;
        UILabel txtTitle = oControl.transform.FindChild("txtPopupContent").GetComponent<UILabel>();

        ConstData.SetBtn(oBtnOk, "BtnOk", "Press", this);
        ConstData.SetBtn(oBtnNo, "BtnNo", "Press", this);
        // The text comes from localization, and so do the button images' sprite names;
        // MakePixelPerfect resizes each sprite to its native size.
        txtTitle.text = Language.Get("InGameNetFailMessage", "Ui");

        oBtnOk.transform.FindChild("BtnBack").GetComponent<UISprite>().spriteName = Language.Get("BtnYes", "Ui");
        oBtnNo.transform.FindChild("BtnBack").GetComponent<UISprite>().spriteName = Language.Get("BtnNo", "Ui");
        oBtnOk.transform.FindChild("BtnBack").GetComponent<UISprite>().MakePixelPerfect();
        oBtnNo.transform.FindChild("BtnBack").GetComponent<UISprite>().MakePixelPerfect();
    }

    public void Press(GameObject oBtn)
    {
        if("BtnOk" == oBtn.name)
        {
            Singleton<GameManager>.Instance.NextScene("MainMenu");
        }
        else if("BtnNo" == oBtn.name)
        {
            Exit();
            if(CallBackNo != null)
            {
                CallBackNo();
            }
        }
    }

    void Exit()
    {
        Destroy(gameObject);
    }

	void Start () {
	    
	}
	
	void Update () {
	    
	}
}
