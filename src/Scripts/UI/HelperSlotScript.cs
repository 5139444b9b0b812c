/*
 * Fills one helper or friend row from HelperInfo: level, friend-type label, last contact time,
 * nickname, and the helper's hero portrait and hero level. SetHelperInfo stores the info and runs
 * InitHelper at once. Callers can read back the stored info and a separately set MonsterData. The
 * sprite cached in Awake is written only by LoadAsyncTexture, while InitHelper sets the portrait
 * through the DataManager icon lookup.
 */
using UnityEngine;
using System.Collections;

public class HelperSlotScript : MonoBehaviour
{
	private UI2DSprite		m_sImage;
	private HelperInfo      m_sHelperInfo;
	private MonsterData		m_sData;

	void Awake()
	{
		m_sImage = transform.FindChild("MonsterBack").transform.FindChild("Texture").GetComponent<UI2DSprite>();
	}

	// Use this for initialization
	void Start () 
	{
	}

	// 추천 친구 초기화.
	public void SetHelperInfo(HelperInfo hInfo)
	{
		m_sHelperInfo = hInfo;
		InitHelper();
	}

	public HelperInfo GetHelperInfo() {return m_sHelperInfo;}

	public void SetMonsterData(MonsterData mData) {m_sData = mData;}
	public MonsterData GetMonsterData() {return m_sData;}

	void InitHelper()
	{
		Singleton<DataManager>.Instance.SetChildFont(transform);

		// Levels are stored from zero, so an iLv of 0 shows "Lv.1"; the hero level below uses the
		// same offset.
		transform.FindChild("txtLv").GetComponent<UILabel>().text   	 = "Lv." + (m_sHelperInfo.iLv + 1).ToString();

		HelperData hData = Singleton<GameManager>.Instance.ManagerHelper;
		// Helpers in the friend list are labelled best friend in green when bRealFriend is set,
		// and ordinary friend in yellow otherwise. Anyone else gets the helper label in the
		// prefab's color.
		bool IsContain   = hData.IsContainFriend(m_sHelperInfo.iId);

		if( IsContain )
		{
			if( m_sHelperInfo.bRealFriend )
			{
				transform.FindChild("txtType").GetComponent<UILabel>().text  = Language.Get("BestFriend","Ui");
				transform.FindChild("txtType").GetComponent<UILabel>().color = Color.green;
			}
			else
			{
				transform.FindChild("txtType").GetComponent<UILabel>().text  = Language.Get("OriginalFriend","Ui");
				transform.FindChild("txtType").GetComponent<UILabel>().color = Color.yellow;
			}
		}
		else
		{
			transform.FindChild("txtType").GetComponent<UILabel>().text  = Language.Get("HelperFriend","Ui");
		}

		// txtLimitLogin is optional in the prefab, unlike the other labels set here.
		if( null != transform.FindChild("txtLimitLogin") )
			transform.FindChild("txtLimitLogin").GetComponent<UILabel>().text   = Language.Get("LastConnectTime","Ui");
		transform.FindChild("txtLimitTime").GetComponent<UILabel>().text 		 = m_sHelperInfo.GetLatelyContactTime;

		transform.FindChild("txtGameid").GetComponent<UILabel>().text 	 = m_sHelperInfo.strNickName;

		GameObject uBack = transform.FindChild("MonsterBack").gameObject;
		UILabel uLv      = uBack.transform.FindChild("txtHeroLv").GetComponent<UILabel>();
		UI2DSprite uImg= uBack.transform.FindChild("Texture").GetComponent<UI2DSprite>();

		uImg.sprite2D     = Singleton<DataManager>.Instance.GetHeroMonsterIcon(m_sHelperInfo.HeroData);
	    uLv.text          = string.Format("LV.{0}", m_sHelperInfo.iHeroLv + 1);
	}


	/// <summary>
	/// Polls once per frame until the Resources request finishes, then sets the cached portrait; a
	/// missing asset leaves it null.
	/// </summary>
	private IEnumerator LoadAsyncTexture(string filePath)
	{
		ResourceRequest resReq = Resources.LoadAsync<Sprite>(filePath);
		while( !resReq.isDone )
		{
			yield return 0;
		}

		m_sImage.sprite2D = resReq.asset as Sprite;
	}
}
