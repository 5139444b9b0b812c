using UnityEngine;
using System.Collections.Generic;
using Facebook.Unity;

public class PopupFaceBookScript : PopupBaseScript
{
    const int iConnect = 0;
    const int iInvite = 1;

    public override void OnInit()
    {
        m_sManager.SetBtnHome(false);
        m_sManager.SetBtnEvent("Press", this);
        GameObject oControl = transform.FindChild("Control").gameObject;

        string[] strObj = new string[2] { "FaceBookSlot0", "FaceBookSlot1" };
        string[] strDscr = new string[2] { "FbConnectDscr", "FbInviteDscr" };

        for (int i = 0; i < strObj.Length; i++)
        {
            GameObject oSlot = oControl.transform.FindChild(strObj[i]).gameObject;
            GameObject oBtn = oSlot.transform.FindChild("Btn").gameObject;

            oBtn.transform.FindChild("Label").GetComponent<UILabel>().text = Language.Get("BtnGetFreeLabel", "Ui_Btn");
            oBtn.GetComponent<UIEventTrigger>().onClick = ConstData.CreateDelegate(this, "Press", oSlot);

            UILabel uName = oSlot.transform.FindChild("txtName").GetComponent<UILabel>();
            oSlot.transform.FindChild("txtContent").GetComponent<UILabel>().text = Language.Get(strDscr[i]);

            if (iConnect == i)
            {
                uName.text = Language.Get("Connect", "Ui");

#if UNITY_ANDROID
                if (m_sEtcData.bFaceBookConnect) //페이스북 연결함
                {
                    oSlot.GetComponent<UI2DSprite>().color = new Vector4(1f,1f,1f, 0.3f);
                    oBtn.GetComponent<BoxCollider>().enabled = false;
                    oBtn.GetComponent<UISprite>().spriteName = "GachaOffBack";
                }
#endif
            }
            else if(iInvite == i)
            {
                uName.text = Language.Get("InviteFriend", "Ui");
                oSlot.transform.FindChild("txtCnt").GetComponent<UILabel>().text = string.Format("({0}/10)", m_sEtcData.CntFacebookInvite);
            }
        }
    }

    protected void HandleResult(IResult result)
    {
        if (result == null)
        {
            return;
        }

        if (!string.IsNullOrEmpty(result.Error))
        {
        }
        else if (result.Cancelled)
        {
        }
        else if (!string.IsNullOrEmpty(result.RawResult))
        {
            MenuData.NetFacebookBonus = facebooktype.connect;
            NetData.SetNetState(NetState.FacebookBonus);
        }
        else
        {
        }
    }

    //각 버튼 터치시
    void PressFacebook(int iIdx)
    {
        if (iConnect == iIdx)
        {
#if UNITY_ANDROID
            if (FB.IsInitialized)
            {
                FB.LogInWithReadPermissions(null, HandleResult);
            }
            else
            {
                FB.Init();
            }      
#endif
        }
        else if(iInvite == iIdx)
        {
            if (10 <= m_sEtcData.CntFacebookInvite)
                return;

            if (FB.IsInitialized)
            {
                List<object> list = new List<object>();
                list.Add("app_non_users");

                Facebook.Unity.FB.AppRequest(
                    "Test Message",
                    null,
                    list,
                    null,
                    0,
                    string.Empty,
                    string.Empty,
                    AppRequestHandleResult);

            }
            else
            {
                FB.Init();
            }  
        }
    }

    public override void OnPress(GameObject oBtn)
    {
        if ("BtnMain" == oBtn.name)
        {
            m_sManager.SetState(STATE.FreeCharge);
        }
        else if (oBtn.name.Contains("FaceBookSlot"))
        {
            int iIdx = int.Parse(oBtn.name.Replace("FaceBookSlot", string.Empty));
            PressFacebook(iIdx);
        }
    }

    protected void AppRequestHandleResult(IResult result)
    {
        if (result == null)
        {
            return;
        }
        if (!string.IsNullOrEmpty(result.Error))
        {
        }
        else if (result.Cancelled)
        {
        }
        else if (!string.IsNullOrEmpty(result.RawResult))
        {
            IAppRequestResult appRequestResult = result as IAppRequestResult;
            if (!string.IsNullOrEmpty(appRequestResult.RequestID))
            {
                MenuData.NetFacebookBonus = facebooktype.invite;
                NetData.SetNetState(NetState.FacebookBonus);
            }
        }
        else
        {
        }
    }
    public override void OnExit(){}

    void Start(){}

    void Update()
    {
        InputBack();
    }

    void InputBack()
    {
        if(true == Input.GetKeyDown(KeyCode.Escape))
        {
            if (Singleton<GameManager>.Instance.IsMenuTutorialStage)
                return;

            if (false == m_bTouch)
                return;

            m_sManager.SetState(STATE.FreeCharge);
        }
    }
}
