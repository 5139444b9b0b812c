/*
 * Confirms adding a friend after a search has found a player. The popup shows the found helper
 * from MenuData.sHelperInfo in a friend slot with its delete control disabled. OK checks the
 * current friend count against the friend limit for the user's level: under the limit it sends the
 * AddFriend net state, otherwise it returns to friend search with a limit message. No and Escape
 * both go back to friend search.
 */
using UnityEngine;

public class PopupFriendSearchSuccessScript : AddPopupBaseScript
{
    public override void OnInit()
    {
        InitFriendSearchSuccess();
    }

    void InitFriendSearchSuccess()
    {
        GameObject oControl = transform.FindChild("oControl").gameObject;
        GameObject oSlot = oControl.transform.FindChild("FriendListSlot").gameObject;

        oControl.transform.FindChild("BtnOk").FindChild("Label").GetComponent<UILabel>().text = Language.Get("BtnYesLabel", "Ui_Btn");
        oControl.transform.FindChild("BtnNo").FindChild("Label").GetComponent<UILabel>().text = Language.Get("BtnNoLabel", "Ui_Btn");

        // Without helper info the slot and text labels stay unfilled. The collider and delete
        // button below are disabled either way.
        if (null != MenuData.sHelperInfo)
        {
            UILabel uNotice        = oControl.transform.FindChild("txtNotice").GetComponent<UILabel>();
            UILabel uAddFriendCnst = oControl.transform.FindChild("txtPopupContent").GetComponent<UILabel>();

            oSlot.SendMessage("SetDeleBtn", false);
            oSlot.GetComponent<FriendListSlotScript>().SetHelperInfo(MenuData.sHelperInfo);
            uNotice.text = Language.Get("NoticeNotice", "Ui");
            uAddFriendCnst.text = Language.Get("IsAddFriend", "Ui");
        }

        //Delete Btn은 꺼놔야 하므로
        //(UIButtonMessage) 호환 안되고, EventDelegate 방식으로 해서 OFF/ON 할때마다 BtnDelete UILabel을 Null로 잡기 때문에
        //(OFF인 상태 찾아서 Button 연결 시도하니까) 강제로 Collider 해제시킵니다
        oSlot.GetComponent<BoxCollider>().enabled = false;
        oSlot.transform.FindChild("BtnDelete").gameObject.SetActive(false);
    }

    public override void OnPress(GameObject oBtn)
    {
        if ("BtnOk" == oBtn.name)
        {
            HelperData manager = Singleton<GameManager>.Instance.ManagerHelper;
            LevelData levelinfo = Singleton<DataManager>.Instance.GetLevel(m_sUserInfo.LEVEL);

            // The limit comes from the level table. With a limit of 20, 19 friends proceed to
            // AddFriend, while 20 show the limit message.
            if (levelinfo.Friend > manager.CntFriend())
            {
                Exit();
                NetData.SetNetState(NetState.AddFriend);
            }
            else
            {
                Exit();
                m_sManager.SetState(STATE.FriendSearch);
                string strText = Language.Get("MoreNotAddFriend", "Ui").Replace("\\n", "\n");
                // The message popup is created after the state has switched back to FriendSearch.
                m_sManager.CreatePopupMessage(gameObject, strText);
            }
        }
        else if ("BtnNo" == oBtn.name)
        {
            Exit();
            m_sManager.SetState(STATE.FriendSearch);
        }
    }

    void Start(){}

    void Update()
    {
        InputBack();
    }

    public override void OnExit()
    {
        GameObject.Destroy(gameObject);
    }

    void InputBack()
    {
        if(true == Input.GetKeyDown(KeyCode.Escape))
        {
            if (Singleton<GameManager>.Instance.IsMenuTutorialStage)
                return;

            if (false == m_bTouch)
                return;

            // Escape destroys the object directly instead of going through Exit, then returns to
            // friend search.
            GameObject.Destroy(gameObject);
            m_sManager.SetState(STATE.FriendSearch);
        }
    }
}
