/*
 * Yes/no popup. Init wires BtnOk and BtnNo to Press and fills in the localised button labels and
 * the message. Press runs CallAction or CallNoAction and then destroys the popup. Escape acts as
 * No, except during the menu tutorial stage.
 */
using UnityEngine;

public class PopupExceptionScript : MonoBehaviour
{
    public WWWObject.CompleteCallBack   CallAction;
    public WWWObject.CompleteCallBack   CallNoAction;

    public void Init( string strText)
    {
        GameObject oBack = transform.FindChild( "oControl").gameObject;

        GameObject oBtnOk = oBack.transform.FindChild( "BtnOk").gameObject;
        GameObject oBtnNo = oBack.transform.FindChild( "BtnNo").gameObject;


        // Both buttons are registered with the "Press" handler on this script; Press tells them
        // apart by object name.
        ConstData.SetBtn( this.gameObject, "BtnOk", "Press", this);
        ConstData.SetBtn( this.gameObject, "BtnNo", "Press", this);

        // Centres the content panel inside the popup.
        oBack.transform.localPosition = Vector3.zero;

        oBtnOk.transform.FindChild( "Label").GetComponent<UILabel>().text = Language.Get("BtnYesLabel", "Ui_Btn");
        oBtnNo.transform.FindChild( "Label").GetComponent<UILabel>().text = Language.Get("BtnNoLabel", "Ui_Btn");

        UILabel sPopupText = oBack.transform.FindChild( "txtPopupContent").GetComponent<UILabel>();
        sPopupText.text = strText;
    }

    public void Press( GameObject oBtn)
    {
        Singleton<SoundManager>.Instance.PlayBtn(SFXINDEX.BUTTONSELECT);

        if( "BtnOk" == oBtn.name)
        {
            // With no callback assigned, the button does nothing and the popup stays open.
            if( null != CallAction)
            {
                CallAction();
                Exit();
            }
        }
        else if( "BtnNo" == oBtn.name)
        {
            //종료 처리.

            //콜백강요
            if( null != CallNoAction)
            {
                CallNoAction();
                Exit();
            }
        }
    }

    void Exit()
    {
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
                // Escape closes the popup only when CallNoAction is set, the same as BtnNo.
                if( null != CallNoAction)
                {
                    CallNoAction();
                    Exit();
                }
            }
        }
    }
}
