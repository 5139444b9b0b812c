/*
 * Shows one monster as an icon with a name label, drawn either from monster data or from a skill's
 * type. SetViewPictureBookHero stores the data, picks a hero or normal sprite, sizes it to its
 * pixels, and then sets the tint and label from the picture-book state. AllSkillIcon instead needs
 * SetMonsterSkillInfo to have been called first.
 */
using UnityEngine;

public class PictureBookIconScript : MonoBehaviour
{	
	private UI2DSprite m_sImage = null;
	private MonsterData m_sData = null; // 몬스터데이터
	private MonsterSkillData m_sInfo = null; // 아이콘 표시용 몬스터.(스킬)
	private UILabel m_tInfo = null; // 몬스터 정보.
	
	// Use this for initialization
	void Awake()
	{
		m_tInfo = transform.FindChild ("Name").GetComponent<UILabel> ();
		m_sImage = GetComponent<UI2DSprite> ();
	}
	
	// Use this for initialization
	void Start ()
	{	
	}
	
	// Update is called once per frame
	void Update ()
	{	
	}
	
	void SetMonsterSkillInfo(MonsterSkillData sInfo)
	{
		m_sInfo = sInfo;
	}

	void AllSkillIcon(Sprite[] AllSkill)
	{
		// Sprites are matched by exact name, so a skill type X looks for "ICON_X"; if no sprite
		// matches, the current sprite stays.
		string strIconName = "ICON_" + m_sInfo.SkillType.ToString ();
		for(int i=0; i<AllSkill.Length; i++)
		{
			if(AllSkill[i].name == strIconName)
			{
				m_sImage.sprite2D = AllSkill[i];
				return;
			}
		}
	}

	public MonsterData GetMonsterData()
	{ // s몬스터데이터 얻기.
		return m_sData;
	}

	void SetViewPictureBookHero(MonsterData sData)
	{
		DataManager.Instance.SetChildFont(transform);

		m_sData = sData; // 정보 갱신.

		// 사용 속성에 따라서 이미지 찾기.
		SetMonsterImage();
	}

	void SetMonsterImage()
	{
		// 이미지 찾기.
		if(MONSTERTYPE.HERO == m_sData.ViewType) {
			m_sImage.sprite2D = DataManager.Instance.GetHeroMonsterIcon(m_sData);
		}
		else {
			m_sImage.sprite2D = DataManager.Instance.GetNormalMonsterIcon(m_sData.MonsterDataName, m_sData.IsBonusMonster());
		}
		m_sImage.MakePixelPerfect();
		
		SetIcon();
	}
	
	void SetIcon() {
		// OnResearch sets only the label and keeps whatever tint was set last; any other state
		// changes nothing.
		if(PictureBookState.OnColor == m_sData.GetPictureBookState()) {
			// 도감이든 뭐든 발견으로 나타나도록 하자.
			m_sImage.color = Color.white;
			m_tInfo.text = m_sData.strDnaType;
		}
		else if(PictureBookState.OnResearch == m_sData.GetPictureBookState()) {
			m_tInfo.text = m_sData.strDnaType;
		}
		else if(PictureBookState.Lock == m_sData.GetPictureBookState()) {
			m_sImage.color	= Color.gray;
			m_tInfo.text = "?";
		}
	}
	
	/// <summary>
	/// Forces the discovered look whatever the state is, and needs SetViewPictureBookHero to have
	/// set the data first.
	/// </summary>
	public void SetIconView()
	{
		m_sImage.color = Color.white;
		m_tInfo.text = m_sData.strDnaType;
	}
}
