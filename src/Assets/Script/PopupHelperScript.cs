/*
 * Post-game popup asking whether to add the helper used in the stage as a friend. SetGameManager
 * fills the labels and the friend slot from GameManager.SelectHelper. Yes adds the friend when the
 * player's level allows more friends and otherwise shows a message. No or Escape clears the
 * selected helper and moves to the next scene.
 */
using UnityEngine;


public class PopupHelperScript : MonoBehaviour
{
	

	private ControlUserInfo m_sUserInfo;

	private GameManagerScript m_sManager;
	private WWWObject m_wNetFail;

	/// <summary>
	/// Empty receivers: SendMessage requires a receiver by default, so these let touch on and off
	/// messages sent to this object pass without effect.
	/// </summary>
	public void NotResetTouch()
	{
	}
	public void OnTouch()
	{
	}
	public void OffTouch()
	{
	}
	/// <summary>
	/// Private, so other scripts cannot call it directly; it stores the manager and builds the
	/// popup in one step.
	/// </summary>
	private void SetGameManager(GameManagerScript sManager)
	{
		m_sManager = sManager;
		InitHelper();
	}

	private void InitHelper()
	{
		m_sUserInfo = Singleton<GameManager>.Instance.ControlUser;

		Singleton<DataManager>.Instance.SetChildFont(transform);

		HelperInfo HInfo = Singleton<GameManager>.Instance.SelectHelper;

        UILabel txtTitle = transform.FindChild("txtTitle").GetComponent<UILabel>();
		UILabel txtContent = transform.FindChild("txtContent").GetComponent<UILabel>();

		transform.FindChild("BtnTabYes").FindChild("Label").GetComponent<UILabel>().text = Language.Get("BtnYesLabel", "Ui_Btn");
		transform.FindChild("BtnTabNo").FindChild("Label").GetComponent<UILabel>().text = Language.Get("BtnNoLabel", "Ui_Btn");

        txtTitle.text = Language.Get("AddFriend", "Ui");

        // PvP stages use their own prompt text.
        if (Singleton<GameManager>.Instance.IsPvp)
			txtContent.text = Language.Get("PvpAddFriend", "Ui");
		else
			txtContent.text = Language.Get("HelperMessage", "Ui");

        GameObject oFriendSlot = transform.FindChild("FriendListSlot").gameObject;

        // With no selected helper, the friend slot is left unchanged.
        if (HInfo != null)
		{
			oFriendSlot.SendMessage("SetDeleBtn", false);
			oFriendSlot.GetComponent<FriendListSlotScript>().SetHelperInfo(HInfo);
		}

	}


	void Update()
	{
		InputBack();
	}

	private void InputBack()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			Singleton<GameManager>.Instance.SelectHelper = null;
			m_sManager.NextScene();
		}
	}

	public void PressHelper(GameObject oBtn)
	{

		Singleton<SoundManager>.Instance.PlayBtn(SFXINDEX.BUTTONSELECT);


		if ("BtnTabYes" == oBtn.name)
		{
			// The friend cap comes from the player's level row: with a cap of 20, 19 friends allow
			// the add, while 20 show the MoreNotAddFriend message.
			LevelData data = Singleton<DataManager>.Instance.GetLevel(m_sUserInfo.LEVEL);

			if (data.Friend > Singleton<GameManager>.Instance.ManagerHelper.CntFriend())
			{
				CompleteFriend();
            }
			else
			{
				CreatePopupMessage(this.gameObject, "MoreNotAddFriend");
				Singleton<GameManager>.Instance.SelectHelper = null;
			}

		}
		else if ("BtnTabNo" == oBtn.name)
		{
			Singleton<GameManager>.Instance.SelectHelper = null;
			m_sManager.NextScene();
		}

	}

	void GoMain()
	{
		m_sManager.NextScene();
	}

	/// <summary>
	/// NextScene is requested first; the helper quest is then marked done only if a quest is in
	/// progress and SetCompleteQuest returns true for InGameHelper.
	/// </summary>
	void CompleteFriend()
	{
		Singleton<DataManager>.Instance.TapjoyEvent(TapjoyCategory.Friend, TapjoyEvent.NormalFriend, 1);
		m_sManager.NextScene();

		if (Singleton<GameManager>.Instance.IsQuestIng == true
			&& Singleton<DataManager>.Instance.SetCompleteQuest(Singleton<GameManager>.Instance.QuestId, "InGameHelper") == true)
		{
			Singleton<GameManager>.Instance.ControlQuest.bAddHelper = true;
		}
	}

	private void CreatePopupMessage(GameObject oControl, string strKey = "")
	{
		GameObject oMessageObj = (GameObject)(GameObject.Instantiate(Resources.Load("MainUi/AddPopup/Message")));
		oMessageObj.transform.parent = oControl.transform.parent;
		oMessageObj.transform.localPosition = Vector3.one * 99999;
		oMessageObj.transform.localScale = Vector3.one;
		

		PopupMessageScript oMsgScript = oMessageObj.GetComponent<PopupMessageScript>();
		string strText = Language.Get(strKey, "Ui");
		oMsgScript.InitMessage(strText);
		oMsgScript.SetControl(oControl);
		// Closing the message continues to the next scene, the same as declining.
		oMsgScript.CallBack = CallBackOk;
	}

	private void CallBackOk()
	{
		m_sManager.NextScene();
	}
}
