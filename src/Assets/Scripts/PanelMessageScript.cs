/*
 * Shows the player's gift list as a scrollable panel of message slots and turns a slot press or
 * the receive-all button into a network state. OnInit resets the panel, fills the counter and
 * empty-list guide, and clears old slots. It then starts a coroutine that adds one slot per gift
 * each frame while the Message state lasts. A slot press copies that gift's type and amount into
 * MenuData before setting NetState.GetGift, while receive-all first totals amounts per type in
 * AllValue and then sets GetGiftAll.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PanelMessageScript : PanelBaseScript
{
	#region Objects
	/// <summary>
	/// Slot prefab loaded once in Awake and cloned for every gift in CreateMessage.
	/// </summary>
	private GameObject MESSAGESLOT;
	#endregion

	#region Unity
	void Awake()
	{
		MESSAGESLOT = (GameObject)Resources.Load("MainUi/Message");
	}
	#endregion

	#region Init
	public override void OnInit()
    {
        // Cleared here so a USB amount left from an earlier press does not carry over.
        MenuData.GiftUsb = 0;
        gameObject.SetActive(true);
        m_sManager.BtFadeIn();
        m_sManager.SetBtnHome(true);
        m_sManager.SetBtnHomeEvent("Press", this);

		GameObject oBtnReceiveAll = ConstData.GetChildTransform(transform, "BtnAllReceive").gameObject;
		ConstData.SetBtn(oBtnReceiveAll, "BtnAllReceive", "Press", this);
		oBtnReceiveAll.transform.FindChild("Label").GetComponent<UILabel>().text = Language.Get("BtnReceiveAllLabel", "Ui_Btn");

		GameObject oCount = ConstData.GetChildTransform(transform, "txtContent").gameObject;
		UILabel txtContent = oCount.GetComponent<UILabel>();
		// Only colours the counter: gray below the cap, red once the list count reaches it, e.g.
		// 99/100 gray and 100/100 red.
		int iPresent = 100;
		txtContent.text = string.Format("{0}/{1}", m_sUserInfo.ListGift.Count, iPresent);
		txtContent.color = Color.gray;
		if( iPresent <= m_sUserInfo.ListGift.Count )
			txtContent.color = Color.red;

		GameObject oGuide = transform.FindChild("txtGuide").gameObject;
		oGuide.SetActive(true);
		oGuide.GetComponent<UILabel>().text = Language.Get("NoMessage", "Ui");
		// The "NoMessage" guide stays visible only when the list is empty.
		if( 0 < m_sUserInfo.ListGift.Count )
			oGuide.SetActive(false);

		GameObject oControl = transform.FindChild("Control").gameObject;
		// Destroy is deferred to the end of the frame, so childCount stays fixed during this loop
		// and each index stays valid.
		for( int iTemp = 0; iTemp < oControl.transform.childCount; iTemp++ )
		{
			Destroy( oControl.transform.GetChild(iTemp).gameObject );
		}
		oControl.GetComponent<UIScrollView>().ResetPosition();
		transform.FindChild("ScrollBar").GetComponent<UIScrollBar>().onChange = ConstData.CreateDelegate(this, "OnScrollChange", null);
		StartCoroutine( CreateMessage(oControl) );
	}
	IEnumerator CreateMessage(GameObject oControl)
	{
		// Waits one frame, so the slots destroyed in OnInit are gone before new ones are parented
		// under the same control.
		yield return null;

		List<GiftInfo> list = m_sUserInfo.ListGift;
		int iCnt = 0;
		// Stops early if the panel leaves the Message state, so no slots are added after leaving.
		while( MenuData.IsState(STATE.Message) && iCnt < list.Count )
		{
			GiftInfo aTemp = list[iCnt];
			GameObject oMessage = GameObject.Instantiate( MESSAGESLOT ) as GameObject;
			// The name carries the list index; OnPress strips "Slot" and parses the rest, so this
			// format must stay in step with it.
			oMessage.name = string.Format("Slot{0}", iCnt);
			oMessage.transform.parent = oControl.transform;
			oMessage.transform.localScale = Vector3.one;
			// Slots sit 85 units apart going down, e.g. index 0 at y=160 and index 3 at y=-95.
			oMessage.transform.localPosition = new Vector3(40, -85 * iCnt + 160, 0);
			oMessage.SendMessage("InitMessage", aTemp);
            oMessage.GetComponent<UIEventTrigger>().onClick = ConstData.CreateDelegate(this, "Press", oMessage);
            
            iCnt++;
			yield return null;
		}
	}
    public void OnScrollChange(GameObject oBtn)
    {
        // The scroll sound plays only while touch input is enabled.
        if( m_bTouch == true )
            Singleton<SoundManager>.Instance.PlayOnPressBtn(SFXINDEX.BUTTONSELECT);
    }
	#endregion

	#region Press

	public override void OnPress( GameObject oBtn )
	{
		if( "BtnMain" == oBtn.name )
		{
			m_sManager.SetState(STATE.Main);
		}
		else if( oBtn.name.Contains("Slot") )
		{
			List<GiftInfo> list = m_sUserInfo.ListGift;
			// E.g. "Slot3" gives "3", then index 3; an index past the list end only logs.
			string strId = oBtn.name.Replace("Slot", string.Empty);
			int iDelValue = int.Parse( strId );
			if( iDelValue < list.Count )
			{
				GiftInfo aTemp = list[iDelValue];

                // Each branch sets the display key, and only amount-bearing types also set an
                // increase field; the other types leave earlier increase values as they were.
                MenuData.GiftId = aTemp.iId;
                if (aTemp.eType == GiftType.Dna)
                {
                    MenuData.GetGift = "DNA";
                }
                else if (aTemp.eType == GiftType.Dp)
                {
                    MenuData.GetGift = "Diamond";
                    MenuData.iIncreaseDp = aTemp.iCnt;
                }
                else if (aTemp.eType == GiftType.Energy)
                {
                    MenuData.GetGift = "Thunder";
                    MenuData.iIncreaseThunder = aTemp.iCnt;
                }
                else if (aTemp.eType == GiftType.FreeDna23)
                {
                    MenuData.GetGift = "FreeDna2_3";
                }
                else if (aTemp.eType == GiftType.FreeDna34)
                {
                    MenuData.GetGift = "FreeDna3_4";
                }
                else if (aTemp.eType == GiftType.FreeMonster)
                {
                    MenuData.GetGift = "FreeMonster";
                }
                else if (aTemp.eType == GiftType.FreeMonster_Premium)
                {
                    MenuData.GetGift = "FreeMonsterPremium";
                }
                else if (aTemp.eType == GiftType.Gold)
                {
                    MenuData.GetGift = "Gold";
                    MenuData.iIncreaseGold = aTemp.iCnt;
                }
                else if (aTemp.eType == GiftType.Heart)
                {
                    MenuData.GetGift = "Heart";
                    MenuData.iIncreaseHeart = aTemp.iCnt;
                }
                else if (aTemp.eType == GiftType.Rage)
                {
                    // Rage gifts report their amount through the GiftUsb field.
                    MenuData.GetGift = "USB";
                    MenuData.GiftUsb = aTemp.iCnt;
                }
                else if (aTemp.eType == GiftType.Monster)
                {
                    MenuData.GetGift = "Monster";
                }
                NetData.SetNetState(NetState.GetGift);
			}
			else
			{
				D.log("devuser not error");
			}
		}
		else if( "BtnAllReceive" == oBtn.name )
		{
			if( 0 < m_sUserInfo.ListGift.Count )
			{
				AllValue();
                NetData.SetNetState(NetState.GetGiftAll);
			}
			else
			{
				// The text holds literal "\n" sequences that are turned into real line breaks
				// before the popup is shown.
				string strMsgEmpty = Language.Get("EmptyGift","Ui");
				strMsgEmpty = strMsgEmpty.Replace("\\n", "\n");
				m_sManager.CreatePopupMessage( gameObject, strMsgEmpty );
			}
		}
	}
	#endregion

	#region Input
	void Update()
	{
		InputBack();
	}
	void InputBack()
	{
		// Escape returns to Main only while touch is enabled and the menu tutorial stage is not
		// active.
		if( Input.GetKeyDown(KeyCode.Escape) && 
            true == m_bTouch && 
            false == Singleton<GameManager>.Instance.IsMenuTutorialStage )
			m_sManager.SetState(STATE.Main);
	}
	#endregion

	#region Gift
	/// <summary>
	/// Zeroes the five totals, then sums amounts per type; e.g. Gold gifts of 100 and 50 give
	/// iIncreaseGold 150. Types other than Gold, Dp, Heart, Energy and Rage add nothing.
	/// </summary>
	void AllValue()
	{
		List<GiftInfo> list = m_sUserInfo.ListGift;
        MenuData.iIncreaseGold = 0;
        MenuData.iIncreaseDp = 0;
        MenuData.iIncreaseHeart = 0;
        MenuData.iIncreaseThunder = 0;
        MenuData.GiftUsb = 0;

		for( int iTemp = 0; iTemp < list.Count; iTemp++ )
		{
			GiftInfo aTemp = list[iTemp];

			if( aTemp.eType == GiftType.Gold )
			{
				MenuData.iIncreaseGold += aTemp.iCnt;
			}
			if( aTemp.eType == GiftType.Dp )
			{
				MenuData.iIncreaseDp += aTemp.iCnt;
			}
            if( aTemp.eType == GiftType.Heart )
			{
				MenuData.iIncreaseHeart += aTemp.iCnt;
			}
            if( aTemp.eType == GiftType.Energy)
            {
                MenuData.iIncreaseThunder += aTemp.iCnt;
            }
            if( aTemp.eType == GiftType.Rage )
            {
                MenuData.GiftUsb += aTemp.iCnt;
            }
        }
	}
	#endregion
}
