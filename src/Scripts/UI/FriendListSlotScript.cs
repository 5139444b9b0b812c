/*
 * Fills a friend-list slot from a HelperInfo: SetHelperInfo stores the helper and at once writes
 * its level, nickname, last-contact time and hero level into child labels, then looks up the hero
 * monster to set the icon and cache it for GetMonsterData.
 */
using UnityEngine;

public class FriendListSlotScript : MonoBehaviour
{
	private UI2DSprite		m_sImage;
	private HelperInfo      m_sHelperInfo;
	private MonsterData		m_sData;
	/// <summary>
	/// Starts true and is changed only through SetDeleBtn.
	/// </summary>
	private bool			m_bDelete = true;

	void SetDeleBtn(bool bDel) {m_bDelete = bDel;}

	/// <summary>
	/// GetMonsterData returns null until this has run at least once.
	/// </summary>
	public void SetHelperInfo(HelperInfo hInfo)
	{
		m_sHelperInfo = hInfo;
		
		InitFriendListSlot();
	}

	public HelperInfo GetHelperInfo() {return m_sHelperInfo;}

	public MonsterData GetMonsterData() {return m_sData;}
	private void SetMonsterData(MonsterData mData) {m_sData = mData;}

	void InitFriendListSlot()
	{
		GameObject uBack = transform.FindChild("MonsterBack").gameObject;

		transform.FindChild("txtLv").GetComponent<UILabel>().text     = string.Format("LV.{0}", m_sHelperInfo.iLv + 1);
		transform.FindChild("txtGameid").GetComponent<UILabel>().text = m_sHelperInfo.strNickName;

		// Only this child is checked for null.
		if( null != transform.FindChild("txtLimitLogin") )
			transform.FindChild("txtLimitLogin").GetComponent<UILabel>().text = Language.Get("LastConnectTime","Ui");
		transform.FindChild("txtLimitTime").GetComponent<UILabel>().text  = m_sHelperInfo.GetLatelyContactTime;

		uBack.transform.FindChild("txtUserLv").GetComponent<UILabel>().text = string.Format("LV.{0}", m_sHelperInfo.iHeroLv + 1);
		UI2DSprite uImage = uBack.transform.FindChild("Texture").GetComponent<UI2DSprite>();

		// The monster is chosen by DNA type and element.
		MonsterData mData = Singleton<DataManager>.Instance.GetHeroMonster(m_sHelperInfo.strDnaType, m_sHelperInfo.strElement);
		SetMonsterData(mData);

		uImage.sprite2D = Singleton<DataManager>.Instance.GetHeroMonsterIcon(mData);

		if( m_bDelete )
		{
			GameObject uBtnDelete = transform.FindChild("BtnDelete").gameObject;
		}

		//-- 절친이미지 출력
		if(m_sHelperInfo.bRealFriend == true)
		{
			// The icon is only ever switched on here, never off.
			uBack.transform.FindChild("BestFriendIcon").gameObject.SetActive(true);
		}
	}

	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
}
