/*
 * One-button message popup built on AddPopupBaseScript. SetControl stores the control underneath
 * and sends it NotResetTouch and OffTouch. InitMessage sets fonts, the OK label and the message
 * text. Pressing OK or Escape closes the popup and then runs CallBack and CallBack2 in that order;
 * Escape is ignored during the menu tutorial stage.
 */
using UnityEngine;

public class PopupMessageScript : AddPopupBaseScript
{
    public WWWObject.CompleteCallBack     CallBack;
    public WWWObject.CompleteCallBack     CallBack2;

    GameObject m_oControlMessage    = null;

    /// <summary>
    /// Replaces the base version without touching box colliders or m_oControl; Exit later sends
    /// OnTouch to this same control, so SetControl must run before the popup closes.
    /// </summary>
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
        GameObject oBtnOk   = oBack.transform.FindChild( "BtnOk").gameObject;
        UILabel  sText      = oBack.transform.FindChild( "txtGuide").GetComponent<UILabel>();

        oBtnOk.transform.FindChild( "Label").GetComponent<UILabel>().text = Language.Get("BtnOkLabel", "Ui_Btn");
        // Escaped "\n" sequences in the message become real line breaks.
        sText.text          = strText.Replace( "\\n", "\n");
    }

    public void PressPopupMessage( GameObject oBtn)
    {
        Singleton<SoundManager>.Instance.PlayBtn(SFXINDEX.BUTTONSELECT);

        if( "BtnOk" == oBtn.name)
        {
            // Destroy takes effect at the end of the frame, so both callbacks still run after
            // Exit.
            Exit();
            if( null != CallBack)
            {
                CallBack();
            }

            if( null != CallBack2)
            {
                CallBack2();
            }
        }
    }

    void Exit()
    {
        m_oControlMessage.SendMessage( "OnTouch");

        Destroy( gameObject);
    }

    // Use this for initialization
    void Start()
    {
	
    }
	
    // Update is called once per frame
    void Update()
    {
        InputBack();
    }

    void InputBack()
    {
        if( Input.GetKeyDown( KeyCode.Escape))
        {
            if( Singleton<GameManager>.Instance.IsMenuTutorialStage)
            {
                //튜토리얼쪽은 팝업 무시.
            }
            else
            {
                // Escape closes the popup the same way as OK, including both callbacks.
                Exit();
                if( null != CallBack)
                {
                    CallBack();
                }

                if( null != CallBack2)
                {
                    CallBack2();
                }
            }
        }
    }
}
