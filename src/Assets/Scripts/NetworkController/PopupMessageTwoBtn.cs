/*
 * Yes/no message popup. SetControl locks the control underneath, and InitMessage fills in the text
 * and the localised button labels. Either button closes the popup and then runs CallOk or CallNo.
 * A press on the popup object itself, after its first half second, is treated as No.
 */
using UnityEngine;

public class PopupMessageTwoBtn : AddPopupBaseScript
{
    public WWWObject.CompleteCallBack CallOk;
    public WWWObject.CompleteCallBack CallNo;

    GameObject m_oControlMessage = null;
    /// <summary>
    /// Seconds since this popup began updating; used to gate OnPress.
    /// </summary>
    float m_fTime = 0.0f;

    public override void SetControl( GameObject oControl)
    {
        m_oControlMessage = oControl;
        m_oControlMessage.SendMessage( "NotResetTouch");
        m_oControlMessage.SendMessage( "OffTouch");
    }

    public void InitMessage( string strText)
    {
        Singleton<DataManager>.Instance.SetChildFont( transform);

        GameObject oBack    = transform.FindChild( "oControl").gameObject;
        UILabel  sText      = oBack.transform.FindChild( "txtGuide").GetComponent<UILabel>();
        sText.text          = strText.Replace( "\\n", "\n");

        oBack.transform.FindChild( "BtnOk").FindChild( "Label").GetComponent<UILabel>().text = Language.Get("BtnYesLabel", "Ui_Btn");
        oBack.transform.FindChild( "BtnNo").FindChild( "Label").GetComponent<UILabel>().text = Language.Get("BtnNoLabel", "Ui_Btn");
    }

    // Use this for initialization
    void Start()
    {
    }

    public void PressPopupMessage( GameObject oBtn)
    {
        Singleton<SoundManager>.Instance.PlayBtn(SFXINDEX.BUTTONSELECT);

        if( "BtnOk" == oBtn.name)
        {
            // Exit runs before the callback; because the destroy is deferred to the end of the
            // frame, CallOk still runs.
            Exit();
            if( null != CallOk)
            {
                CallOk();
            }
        }

        // Checked separately, but a button has only one name, so at most one branch runs.
        if( "BtnNo" == oBtn.name)
        {
            Exit();
            if( null != CallNo)
            {
                CallNo();
            }
        }
    }

    void Exit()
    {
        m_oControlMessage.SendMessage( "OnTouch");
        Destroy( gameObject);
    }

    /// <summary>
    /// A press reaching this object rather than a button closes it as No; presses in the first 0.5
    /// s are ignored, so a press at 0.3 s does nothing.
    /// </summary>
    void OnPress( bool on)
    {
        if( on)
        {
            if( 0.5f > m_fTime)
            {
                return;
            }

            Exit();
            if( null != CallNo)
            {
                CallNo();
            }
        }
    }

    void OnClick()
    {
    }

    // Update is called once per frame
    void Update()
    {
        m_fTime += Time.deltaTime;
    }
}
