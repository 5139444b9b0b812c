/*
 * Fills one gift inbox row from GiftInfo: receive date, localized message, remaining-time text,
 * and an icon and count chosen by gift type.
 */
using UnityEngine;

public class MessageSlotScript : MonoBehaviour
{
	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
	}

	// 초기화
	void InitMessage(GiftInfo mData)
	{
		Singleton<DataManager>.Instance.SetChildFont(transform);
		
		GameObject oIcon	 = transform.FindChild("Letter").gameObject;
		UILabel uCount	  	 = transform.FindChild("txtCount").GetComponent<UILabel>();
		UILabel uContent	 = transform.FindChild("txtContent").GetComponent<UILabel>();
		UILabel uReceiveTime = transform.FindChild("ReceiveTime").GetComponent<UILabel>();
		UILabel uRemind	 = transform.FindChild("Remind").GetComponent<UILabel>();

		UISprite uImg= transform.FindChild("Icon").GetComponent<UISprite>();

		// The receive time is split at 'T' and only the part before it is shown, so "date T time"
		// shows just the date; with no 'T', the whole string is shown.
		string[] rTime = mData.strReceiveTime.Split('T');
		uReceiveTime.text = rTime[0];

		// strMessage is used as a key into the Ui language table.
		uContent.text= Language.Get(string.Format("{0}",mData.strMessage),"Ui");
		uRemind.text = mData.ViewTime;

		// The icon is halved before the type branch; only the monster case then calls
		// MakePixelPerfect.
		uImg.transform.localScale = Vector3.one*0.5f;
		if( GiftType.Gold == mData.eType )
		{
			uImg.spriteName = "Gold";
			uCount.text = mData.iCnt.ToString();
		}
		else if( GiftType.Dp == mData.eType )
		{
			uImg.spriteName = "Diamond";
			uCount.text = mData.iCnt.ToString();
		}
		else if( GiftType.Heart == mData.eType )
		{
			uImg.spriteName = "Heart";
			uCount.text = mData.iCnt.ToString();
		}
		else if( GiftType.Energy == mData.eType )
		{
			uImg.spriteName = "Thunder";
			uCount.text = mData.iCnt.ToString();
		}
		else if( GiftType.FreeDna23 == mData.eType )
		{
			uImg.spriteName = "PullDna2_3";
			uCount.text = mData.iCnt.ToString();
		}
		else if( GiftType.FreeDna34 == mData.eType )
		{
			uImg.spriteName = "PullDna3_4";
			uCount.text = mData.iCnt.ToString();
		}
		else if( GiftType.FreeMonster == mData.eType )
		{
			uImg.spriteName = "PullMonster";
			uCount.text = mData.iCnt.ToString();
		}
		else if( GiftType.FreeMonster_Premium == mData.eType )
		{
			uImg.spriteName = "PullMonster_Premium";
			uCount.text = mData.iCnt.ToString();
		}
		else if( GiftType.Dna == mData.eType )
		{
			// DNA and monster gifts show a count of 1 whatever iCnt is, while the other listed
			// types show iCnt. An unlisted type leaves the icon sprite and count unchanged.
			uImg.spriteName = "IconDna";
			uCount.text = "1";
		}
		else if( GiftType.Rage == mData.eType )
		{
			uImg.spriteName = "USB";
			uCount.text = mData.iCnt.ToString();
		}
		else if( GiftType.Monster == mData.eType )
		{
			uImg.spriteName = "NormalMonster";
			uImg.MakePixelPerfect();
			uCount.text = "1";
		}
	}
}
