/*
 * Shows a message popup with an OK button: Init fills in the text and button label, and pressing
 * OK plays a click sound, destroys the popup and then runs the optional callback.
 */
using UnityEngine;

public class VersionUpdateScript : MonoBehaviour {

    /// <summary>
    /// Optional action run after OK is pressed; left null, the popup just closes.
    /// </summary>
    public WWWObject.CompleteCallBack CallBack;
    void Start () {
    
    }
    // Update is called once per frame
    void Update () {

    }
    public void Init(string strText)
    {
        Singleton<DataManager>.Instance.SetChildFont(transform);

        ConstData.SetBtn(this.gameObject, "BtnOk", "Press", this);
        GameObject tempControl = transform.FindChild("oControl").gameObject;

        GameObject tempBtn = tempControl.transform.FindChild("BtnOk").gameObject;
        UILabel comTextContent = tempControl.transform.FindChild("txtGuide").GetComponent<UILabel>();
        tempBtn.transform.FindChild("Label").GetComponent<UILabel>().text = Language.Get("BtnOkLabel", "Ui_Btn");

        // Turns literal backslash-n pairs into real line breaks, so "A\nB" shows on two lines.
        comTextContent.text = strText.Replace("\\n", "\n");
    }

    public void Press(GameObject oBtn)
    {
        Singleton<SoundManager>.Instance.PlayBtn(SFXINDEX.BUTTONSELECT);
        if ("BtnOk" == oBtn.name)
        {
            Exit();
            // Unity delays Destroy until the end of the frame, so the callback still runs after
            // Exit.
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
