/*
 * Fills one PVP opponent slot from a UserInfo. SetData stores the user and then looks up the child
 * widgets by name. It writes the score, level, nickname, hero icon and victory-bonus caption. The
 * hero icon comes from a hero monster looked up by the user's DNA type and element.
 */
using UnityEngine;

public class PvpSlotScript : MonoBehaviour {
	MainMenuManagerScript m_sManager	= null; // 매니져.

	private UserInfo m_pData = null; // 정보.

	private const int EASY = 0;
	private const int NORMAL = 1;
	private const int HARD = 2;

	void SetManager(MainMenuManagerScript manager)
	{
		m_sManager		= manager;
	}

	public void SetData(UserInfo pData)
	{
		m_pData			= pData;

		// 데이터 초기화.
		InitPvpSlot();
	}

	/// <summary>
	/// Read-only access to the user last passed to SetData; it is null before then.
	/// </summary>
	public UserInfo GetPvpSlot
	{
		get {
			return m_pData;
		}
	}

	/// <summary>
	/// Each call repeats the child lookups by path. A missing child name makes FindChild return
	/// null, and the next access then throws.
	/// </summary>
	void InitPvpSlot()
	{
		GameObject oRewardControl			= transform.FindChild("RewardControl").gameObject;

		UI2DSprite sHeroIcon				= transform.FindChild("HeroIcon").GetComponent<UI2DSprite>();
		UILabel tUserLvNum					= transform.FindChild("txtUserLvNum").GetComponent<UILabel>();
		UILabel tNickName					= transform.FindChild("txtNickName").GetComponent<UILabel>();

		UILabel tVictoryBonus				= oRewardControl.transform.FindChild("txtBouns").GetComponent<UILabel>(); // 승리시보상.

		UILabel tRewgardCount				= oRewardControl.transform.FindChild("Gold").transform.FindChild("Count").GetComponent<UILabel>();

		GameObject DpObj = oRewardControl.transform.FindChild ("Dp").gameObject;
		UILabel tDpCount					= DpObj.transform.FindChild("Count").GetComponent<UILabel>();

		UILabel tPvpScore					= transform.FindChild("txtPvpScore").GetComponent<UILabel>();

		// 몬스터 히어로 정보 가져온 후 Set 함.
		MonsterData sMonster	= DataManager.Instance.GetHeroMonster(m_pData.strDnaType , m_pData.strElement);

		tPvpScore.text					= m_pData.pvpscore.ToString ();
		// The level is shown one higher than it is stored, so iLv 0 displays as 1.
		tUserLvNum.text					= string.Format("{0}", m_pData.iLv + 1);
		tNickName.text					= m_pData.strNickName;
		sHeroIcon.sprite2D				= DataManager.Instance.GetHeroMonsterIcon(sMonster);

		// 승리시 내가 받을 보상 표시.
		tVictoryBonus.text	= Language.Get("VictoryBonus", "Ui");
	}
	// Use this for initialization
	void Start () {
	
	}

	// Update is called once per frame
	void Update () {
	
	}
}
