using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// 몬스터 데이타
/// </summary>
public class MonsterData
{
	public MonsterData()
	{
		
	}

	public int iIdx;

	/// <summary>
	/// 공격 등급 (최소 1)
	/// </summary>
	private int m_iAtkGrade = 1;
	public int AtkGrade
	{
		get
		{
			return m_iAtkGrade;
		}

		set
		{
			m_iAtkGrade = value;
			// Zero and negative grades are stored as 1.
			if (m_iAtkGrade < 1)
			{
				m_iAtkGrade = 1;
			}
		}
	}

	/// <summary>
	/// 이름의 실제 키
	/// </summary>
	public string Name= string.Empty;

	/// <summary>
	/// UI상에 표시되는 체력
	/// </summary>
	public float ViewHp { get { return Hp + AddHp * Lv; } }

	/// <summary>
	/// 몬스터 이름.
	/// 로컬라이제이션 연동을위해서 키로 조회한다.
	/// </summary>
	public string GetName
	{
	    get
	    {
	        // Enemies use the repeated first DNA letter, so enemy "AB" reads "AA_MONSTER_NAME",
	        // while hero "AB" reads "AB_HERO_NAME".
	        string strKey = MonsterDnaName;
            if (ViewType == MONSTERTYPE.HERO)
                strKey += "_HERO_NAME";
	        else
	            strKey += "_MONSTER_NAME";

            return Language.Get(strKey, "Monster");
		}
	}

	/// <summary>
	/// 몬스터의 타입.
	/// </summary>
	public MONSTERTYPE ViewType = MONSTERTYPE.HERO;

	/// <summary>
	/// DNA배치상태.
	/// </summary>
	public string strDnaType = string.Empty;

	/// <summary>
	/// 몬스터 원소
	/// </summary>
	public string m_strElement = string.Empty;
	public ELEMENT BaseElement;

	/// <summary>
	/// 몬스터의 총 원소
	/// </summary>
	public string strContainElement = string.Empty;

	/// <summary>
	/// 몬스터의 공격 타입 이펙트용
	/// </summary>
	public AttackEffectType AttackType = AttackEffectType.Blunt;

    /// <summary>
    /// 보스 여부
    /// </summary>
    public bool Boss = false;

    /// <summary>
    /// 몬스터 크기
    /// </summary>
    public float Size = 0.0f;

    /// <summary>
    /// 타격 이펙트 크기
    /// </summary>
    public float HitMakerSize = 1.0f;

	/// <summary>
	/// 몬스터 몸통
	/// </summary>
	public DNA BaseDna;

	/// <summary>
	/// 몬스터 등급
	/// </summary>
	public STAR Grade;

	/// <summary>
	/// 현재레벨
	/// </summary>
	public int Lv;

	/// <summary>
	/// 몬스터 사거리
	/// </summary>	
	public float AttackRange;

	/// <summary>
	/// 몬스터 속도
	/// </summary>
	public float Speed;

	/// <summary>
	/// 몬스터의 체력포인트
	/// </summary>
	public float Hp;
	public float BaseHp;
	public float AddHp;

	/// <summary>
	/// 몬스터 공격력
	/// </summary>	
	public float Attack;
	public float BaseAttack;
	public float AddAttack;

	/// <summary>
	/// 몬스터의 공격간격
	/// </summary>	
	public float AttackSpeed;
	public float BaseAttackSpeed;
	public float AddAttackSpeed;

	/// <summary>
	/// 몬스터의 방어력
	/// </summary>	
	public float Defence;
	public float BaseDefence;
	public float AddDefence;

	/// <summary>
	/// 몬스터의 생산 시간과 이동 속도
	/// </summary>	
	public float ProductTime;
	public float BaseSpeed;
	public float AddSpeed;

	/// <summary>
	/// 몬스터 마나
	/// </summary>
	public int BaseMp;

	/// <summary>
	/// 몬스터 코스트
	/// </summary>	
	public int Cost;

	/// <summary>
	/// 몬스터 팝업 사이즈
	/// </summary>	
	public float PopupSize;

	/// <summary>
	/// 기본 치명타
	/// </summary>
	public float BaseCri;

	/// <summary>
	/// 치명타 퍼센트
	/// </summary>
	public float Critical;
	public float AddCritical;


	/// <summary>
	/// 몬스터 강화시 필요한 골드
	/// </summary>
	private int m_iGold;
	private int m_iUpgradeGold;

	/// <summary>
	/// 몬스터 강화시 필요한 골드
	/// </summary>
	public int Gold;
	/// <summary>
	/// 강화에 필요한 골드 누적값
	/// </summary>
	public int UpgradeGold;

	/// <summary>
	/// 강화시 필요한 경험치
	/// </summary>
	public int UpgradeExp;
	public int AddUpgradeExp;

	/// <summary>
	/// 몬스터의 포지션
	/// </summary>
	public MONSTERPOSITION POS;

	/// <summary>
	/// 최대 레벨
	/// </summary>
	public int MaxLv;

	/// <summary>
	/// 몬스터가 가지고 있는 스킬
	/// </summary>
	public List<NormalSkillInfo> ContainMonsterSkill = new List<NormalSkillInfo>();
	public HeroSkill HeroActiveSkill;

	/// <summary>
	/// 스킬의 쿨타임
	/// 보여지기만 하는 용도
	/// </summary>
	private float m_fSkillTime = 5.0f;
	private float m_fCoolTime = 5.0f;
	public float SkillTime
	{
		get { return m_fSkillTime;}
		set	{ m_fSkillTime = value;}
	}
	public float CoolTime
	{
		get
		{
			// The floor of 5 is applied on both read and write, so CoolTime is never below 5.
			// SkillTime has no such floor.
			if (m_fCoolTime < 5.0f)
				m_fCoolTime = 5.0f;
			return m_fCoolTime;
		}
		set
		{
			m_fCoolTime = value;
			if (m_fCoolTime < 5.0f)
				m_fCoolTime = 5.0f;
		}
	}

	/// <summary>
	/// 타워 히어로인지
	/// </summary>
	public bool IsTower	{ get { if (ViewType == MONSTERTYPE.HERO && strDnaType == "DD") return true; return false; } }

	/// <summary>
	/// 몬스터 데이타 복사
	/// </summary>
	/// <returns></returns>
	public MonsterData CopyData()
	{
		// Lv, iIdx, Boss, Size, SkillTime and CoolTime are not assigned here, so the copy keeps
		// their defaults.
		MonsterData Temp = new MonsterData();

		Temp.Name = Name;
		Temp.AtkGrade = AtkGrade;
		Temp.ViewType = ViewType;
		Temp.BaseElement = BaseElement;
		Temp.strDnaType = strDnaType;
		// The TotalElement setter re-derives BaseElement from the first character, overriding the
		// assignment above whenever the element string is non-empty. BaseElement must be assigned
		// first or the derived value would be lost.
		Temp.TotalElement = TotalElement;
		Temp.BaseDna = BaseDna;
		Temp.Grade = Grade;
		Temp.AttackRange = AttackRange;
		Temp.Speed = Speed;
		Temp.Hp = Hp;
		Temp.Attack = Attack;
		Temp.AttackSpeed = AttackSpeed;
		Temp.Defence = Defence;
		Temp.ProductTime = ProductTime;
		Temp.BaseHp = BaseHp;
		Temp.AddHp = AddHp;
		Temp.BaseAttack = BaseAttack;
		Temp.AddAttack = AddAttack;
		Temp.BaseAttackSpeed = BaseAttackSpeed;
		Temp.AddAttackSpeed= AddAttackSpeed;
		Temp.BaseDefence = BaseDefence;
		Temp.AddDefence = AddDefence;
		Temp.BaseSpeed = BaseSpeed;
		Temp.AddSpeed = AddSpeed;
		Temp.BaseMp = BaseMp;
		Temp.PopupSize = PopupSize;
		Temp.Cost = Cost;
		Temp.BaseCri = BaseCri;
		Temp.Critical = Critical;
		Temp.AddCritical = AddCritical;
		Temp.Gold = Gold;
		Temp.UpgradeGold = UpgradeGold;
		Temp.UpgradeExp = UpgradeExp;
		Temp.AddUpgradeExp = AddUpgradeExp;
		Temp.POS = POS;
		Temp.MaxLv = MaxLv;
		// The copy and the source hold the same skill list, so adding to or clearing it through
		// one is seen by the other. GetMonsterData clears and refills this list.
		Temp.ContainMonsterSkill = ContainMonsterSkill;
		Temp.HeroActiveSkill = HeroActiveSkill;
        Temp.HitMakerSize = HitMakerSize;
		Temp.AttackType = AttackType;

		return Temp;
	}
	
	public int SkillMp
	{
		get
		{
			// Returns 0 when no skill data exists for HeroActiveSkill.
			HeroSkillData skillData = Singleton<DataManager>.Instance.GetHeroSkill(HeroActiveSkill);
			if (skillData != null)
				return skillData.Mp;
			return 0;
		}
	}

	/// <summary>
	/// 첫 원소부터 연속된 같은 원소의 개수를 리턴한다.
	/// ex) AA - > 2
	/// ex) AB - > 1
	/// </summary>
	public int GetElementCount
	{
		get
		{
			int iCount = 1;
			char[] chars = m_strElement.ToCharArray();			
			// An empty element string still returns 1 because the count starts at 1. "FFT" gives
			// 2.
			for(int iIdx=1; iIdx<chars.Length; ++iIdx)
			{
				if(chars[0] == chars[iIdx])
					++iCount;
				else
					break;
				}
			return iCount;
		}
	}

	/// <summary>
	/// 경험치 비율을 리턴한다.
	/// </summary>
	/// <param name="iIncrease">추가 경험치</param>
	/// <returns>경험치 프로그래쓰바 계산</returns>
	public float GetExpMiddleFill(int iLv, int iExp, int iIncrease)
	{
		int iTempLv = iLv;
		// At or above MaxLv the bar is shown as full.
		if (MaxLv <= iLv)
			return 1f;

		if (iTempLv < 0)
			iTempLv = 0;

		int iNeedExp = Singleton<DataManager>.Instance.GetMonsterLevelExp(Grade, MONSTERTYPE.HERO == ViewType, iTempLv);
		// Float division, so a zero requirement gives infinity or NaN rather than an exception.
		// With 30 exp plus 20 increase against a need of 100 the fill is 0.5. The ratio is capped
		// at 1 but has no lower bound.
		float fTemp = (((float)iExp) + ((float)iIncrease)) / iNeedExp;
		if (1 < fTemp)
			fTemp = 1.0f;

		return fTemp;
	}

	/// <summary>
	/// 경험치 비율을 리턴한다.
	/// </summary>
	/// <returns>경험치 프로그래쓰바</returns>
	public float GetExpFill(int iLv, int iExp)
	{
		int iTempLv = iLv;
		if (MaxLv <= iLv)
			return 1f;

		if (iTempLv < 0)
			iTempLv = 0;

		int iNeedExp = Singleton<DataManager>.Instance.GetMonsterLevelExp(Grade, MONSTERTYPE.HERO==ViewType, iTempLv);
		float fTemp = ((float)iExp) / ((float)iNeedExp);
		if (1 < fTemp)
			fTemp = 1.0f;

		return fTemp;
	}

	/// <summary>
	/// 경험치 현재 필요한 경험치를 리턴한다.
	/// </summary>
	/// <returns>남은 경험치</returns>
	public int GetExpExtra(int iLv, int iExp)
	{
		// Unlike the two fill methods, this looks up the level below iLv. At max level it returns
		// 1, and the result goes negative once iExp exceeds the requirement.
		int iTempLv = iLv - 1;
		if (MaxLv <= iLv)
			return 1;

		if (iTempLv < 0)
			iTempLv = 0;

		int iNeedExp = Singleton<DataManager>.Instance.GetMonsterLevelExp(Grade, MONSTERTYPE.HERO == ViewType, iTempLv);
		return iNeedExp - iExp;
	}

	/// <summary>
	/// 종족을 리턴한다.
	/// </summary>
	public string GetTribe()
	{
		switch (BaseDna)
		{
			case DNA.A: return Language.Get("Human", "Ui");
			case DNA.B: return Language.Get("Dragon", "Ui");
			case DNA.C: return Language.Get("beast", "Ui");
			case DNA.D: return Language.Get("Giant", "Ui");
			case DNA.G: return Language.Get("SpecialMaterial", "Ui");
			case DNA.O: return Language.Get("SpecialMaterial", "Ui");
		}
		// DNA values not listed above fall back to this literal, which is not localised.
		return "인간";
	}

	public void SetLv(int iLv)
	{
		Lv = iLv;
		// Every stat is its base plus level times its per-level increment, so level 0 gives the
		// base values. With BaseAttack 50, AddAttack 5 and level 4, Attack is 70. ProductTime and
		// BaseMp are left untouched.
		Hp = BaseHp + (iLv * AddHp);
		Attack = BaseAttack + (iLv * AddAttack);
		AttackSpeed = BaseAttackSpeed + (iLv * AddAttackSpeed);
		Defence = BaseDefence + (iLv * AddDefence);
		Speed = BaseSpeed + (iLv * AddSpeed);
		Critical = BaseCri + (iLv * AddCritical);
	}

	/// <summary>
	/// 몬스터의 DNA 개수
	/// ex) AB  -> 2
	/// ex) CAD -> 3
	/// </summary>
	public int GetGradeCount()
	{
		char[] chars = strDnaType.ToCharArray();
		return chars.Length;
	}

	/// <summary>
	/// 몬스터의 업그레이드에 필요한 경험치를 리턴한다.
	/// </summary>
	public int GetUpgradeExp(int iLv)
	{
		int iTempLv = iLv;
		if (iTempLv < 0)
			iTempLv = 0;

		//! 특수몬스터 업글경험치 세팅
		if (BaseDna == DNA.O)
		{
			int iTmp = (int)Grade;
			// This branch has a side effect: it overwrites the UpgradeExp field with the table
			// value indexed by the int value of Grade, and the overwrite persists after the call.
			UpgradeExp = Singleton<DataManager>.Instance.ListOMonsterExp[iTmp];
		}

		// Linear in level. With UpgradeExp 100, AddUpgradeExp 20 and level 3 the result is 160.
		return UpgradeExp + (iTempLv * AddUpgradeExp);
	}

	/// <summary>
	/// 보너스 몬스터 여부 검사
	/// </summary>
	public bool IsBonusMonster()
	{
		if (ConstData.IsBonusMonster(strDnaType))
			return true;
		return false;
	}

	/// <summary>
	/// 리소스 로드 경로
	/// </summary>
	public string LoadMonsterAddress
	{
		get
		{
			// Every non-ENEMY type loads from the hero folder with the HERO_ prefix. For example,
			// an enemy "AB" with fire loads "Game/Monster/AA_FIRE".
			if (MONSTERTYPE.ENEMY == ViewType)
				return "Game/Monster/" + MonsterDataName;
			return "Game/Hero/HERO_" + MonsterDataName;
		}
	}
		
	// 몬스터의 DNA 이름
	// 적은 첫 DNA를 DNA 개수만큼 반복, 히어로는 DNA 배치 그대로
	public string MonsterDnaName
	{
		get
		{			
			if (MONSTERTYPE.ENEMY == ViewType)
			{
				// Enemies repeat the first DNA letter once per DNA, so "CAD" becomes "CCC". An
				// empty layout gives an empty name. Bonus monsters follow the same rule.
				char[] vDna = strDnaType.ToCharArray();
				string strTemp = string.Empty;
				for (int iIdx = 0; iIdx < vDna.Length; ++iIdx)
					strTemp += vDna[0].ToString();

				if (IsBonusMonster())
				{
					return strTemp;
				}
				return strTemp;
			}
			return strDnaType;
		}
	}

	/// <summary>
	/// 몬스터의 식별 이름
	/// Ex) AB_FIRE
	/// </summary>
	public string MonsterDataName
	{
		get
		{
			// Bonus monsters carry no element suffix.
			if (IsBonusMonster())
				return MonsterDnaName;
			return MonsterDnaName + "_" + GetResourceElement();
		}
	}

	/// <summary>
	/// 몬스터의 원소를 문자열로 리턴
	/// </summary>
	public string GetResourceElement()
	{
		switch (BaseElement)
		{
			case ELEMENT.F: return "FIRE";
			case ELEMENT.C: return "COMMON";
			case ELEMENT.N: return "NON";
			case ELEMENT.T: return "TREE";
			case ELEMENT.W: return "WATER";
		}

		// Unlisted elements fall back to fire; the icon lookup below does the same.
		return "FIRE";
	}

	/// <summary>
	/// 몬스터 원소별 엘리멘트 이미지
	/// </summary>
	/// <returns></returns>
	public string GetElementIcon()
	{
		switch (BaseElement)
		{
		case ELEMENT.F: return "IconFire";
		case ELEMENT.C: return "IconCash";
		case ELEMENT.N: return "IconNon";
		case ELEMENT.T: return "IconTree";
		case ELEMENT.W: return "IconWater";
		}

		return "IconFire";
	}

	/// <summary>
	/// 인자로 들어온 엘리멘트 가지고 있는지 
	/// </summary>
	public bool ContainElement(ELEMENT eTemp)
	{
		// This is a substring test on the enum name inside strContainElement.
		if (strContainElement.Contains(eTemp.ToString()))
			return true;
		return false;
	}

	/// <summary>
	/// 도감 상태값
	/// </summary>
	public PictureBookState GetPictureBookState()
	{
		if (MONSTERTYPE.ENEMY == ViewType)
		{
			if (Singleton<DataManager>.Instance.ContainKnownData(this))
				return PictureBookState.OnColor;
			return PictureBookState.Gray;
		}
		else
		{
			if (Singleton<DataManager>.Instance.ContainKnownData(this))
			{
				if (Singleton<GameManager>.Instance.IsCanHeroResearch(strDnaType, BaseElement, Singleton<GameManager>.Instance.ListDna, false))
					return PictureBookState.OnResearch;
				return PictureBookState.OnColor;
			}
		}
		// Unknown heroes reach this point and show gray.
		return PictureBookState.Gray;
	}

	/// <summary>
	/// 몬스터의 가지고 있는 원소 리스트를 리턴한다.
	/// </summary>
	/// <returns></returns>
	public ArrayList GetAllContainElement()
	{
		ArrayList vList = new ArrayList();
		char[] vTemp = strContainElement.ToCharArray();
		// One element per character, with order and duplicates kept.
		for (int iIdx = 0; iIdx < vTemp.Length; ++iIdx)
		{
			ELEMENT eEle = ConstData.ParseEnum<ELEMENT>(vTemp[iIdx].ToString());
			vList.Add(eEle);
		}
		return vList;
	}

	/// <summary>
	/// 몬스터의 기본원소.
	/// </summary>
	public string TotalElement
	{
		get { return m_strElement;}
		set
		{
			m_strElement = value;
			// An empty string leaves BaseElement unchanged. A null value passes this test and then
			// throws on ToCharArray.
			if (string.Empty != m_strElement)
			{
				char[] vTemp = m_strElement.ToCharArray();
				BaseElement = ConstData.ParseEnum<ELEMENT>(vTemp[0].ToString());
			}
		}
	}

	/// <summary>
	/// DNA단계
	/// </summary>
	public int GetDnaGrade()
	{
		return strDnaType.Length;
	}

	/// <summary>
	/// 첫 원소와 연속으로 같은 원소의 개수를 리턴한다.
	/// </summary>
	public int GetSameElement()
	{
		char[] vTemp = m_strElement.ToCharArray();
		int iSameCur = 1;
		// The element string must be non-empty, because the first character is read before the
		// length check.
		string strSelectTemp = vTemp[0].ToString();

		if(vTemp.Length <= 1)
			return iSameCur;

		for(int iIdx=1; iIdx<vTemp.Length; ++iIdx)
		{
			string strTempCur = vTemp[iIdx].ToString();
			if(strSelectTemp.ToString() == strTempCur)
				++iSameCur;	// 동일하면 한개씩 더 추가해준다.
			else
				break;		// 하나라도 안맞으면 종료해준다.
		}
		return iSameCur;
	}
}

/// <summary>
/// 몬스터 데이터
/// </summary>
public class MonsterDataRef
{
	public int iLv;
	public int iAtkGrade = 1;
	public string strName;
	public string strType;
	public string strElement;
	public int iCost;
	public float fAtk;
	public float fDef;
	public float fHp;
	public float fAtkSp;
	public int iCritical;
	public float fSpeed;
	public float fTime;

	public float fSize;
	public int iMaxLv;		// 최대 레벨

	public int iGold;
	public int iUpExp;
	public float fRange;    // 몬스터 사거리

	public float fAddAtk;
	public float fAddDef;
	public float fAddHp;
	public float fAddAsp;
	public float fAddSp;
	public float fAddCri;

	public int iAddGold;
	public int iAddUpExp;

	public float PopupSize;

	public MONSTERPOSITION POS;

	public AttackEffectType AttackType = AttackEffectType.Blunt;

	public float fHitMakerSize = 1.0f;

	public MonsterDataRef()
	{
	}

	public MonsterDataRef CopyData()
	{
		// All fields are values or strings, so the copy shares no mutable state with the source.
		MonsterDataRef Temp = new MonsterDataRef();

		Temp.iLv = iLv;	// 현재 레벨
		Temp.iAtkGrade = iAtkGrade;
		Temp.strName = strName;
		Temp.strType = strType;
		Temp.strElement = strElement;
		Temp.iCost = iCost;
		Temp.fAtk = fAtk;
		Temp.fDef = fDef;
		Temp.fHp = fHp;
		Temp.fAtkSp = fAtkSp;
		Temp.iCritical = iCritical;

		Temp.fSpeed = fSpeed;
		Temp.fTime = fTime;
		Temp.fSize = fSize;
		Temp.iMaxLv = iMaxLv;	// 최대 레벨

		Temp.iGold = iGold;		// 기본 필요한 업그레이드 골드
		Temp.iUpExp = iUpExp;	// 기본 필요한 업그레이드 경험치
		Temp.fRange = fRange;   // 몬스터 사거리

		Temp.fAddAtk = fAddAtk;
		Temp.fAddDef = fAddDef;
		Temp.fAddHp = fAddHp;
		Temp.fAddAsp = fAddAsp;
		Temp.fAddSp = fAddSp;
		Temp.fAddCri = fAddCri;

		Temp.iAddGold = iAddGold;	// 레벨당 필요한 업그레이드 골드
		Temp.iAddUpExp = iAddUpExp;	// 레벨당 필요한 업그레이드 경험치

		Temp.PopupSize = PopupSize;

		Temp.POS = POS;
		Temp.AttackType = AttackType;
        Temp.fHitMakerSize = fHitMakerSize;

        return Temp;
	}
}

/// <summary>
/// 보유 몬스터 인포
/// </summary>
public class MonsterInfo
{
	public MonsterInfo()
	{}

	/// <summary>
	/// -1 until an id is assigned.
	/// </summary>
	private int m_iId = -1;
	public int id
	{
		get { return m_iId; }
		set { m_iId = value; }
	}

	/// <summary>
	/// 몬스터 DNA 배치
	/// </summary>
	public string strDnaType = string.Empty;

	/// <summary>
	/// 원소
	/// </summary>
	public string strElement = string.Empty;

	/// <summary>
	/// 몬스터 등급
	/// </summary>
	public STAR m_eGrade;

	/// <summary>
	/// 히어로 인지 체크
	/// </summary>
	public MONSTERTYPE MonsterType;
	public bool IsHero
	{
		get
		{
			if (MonsterType == MONSTERTYPE.HERO)	return true;
			return false;
		}
	}

	/// <summary>
	/// 관심몬스터인지 체크
	/// </summary>
	public bool IsLike 
	{
		// Like-state lives in GameManager, keyed by id. Nothing is stored on this object.
		get { return Singleton<GameManager>.Instance.ContainLikeMonster(id); } 
		set
		{
			if(value) {
				Singleton<GameManager>.Instance.AddLikeMonster(id);
			} else {
				Singleton<GameManager>.Instance.DelLikeMonster(id);
			}
		}
	}

	/// <summary>
	/// 몬스터 레벨
	/// </summary>
	public int m_iLv;
	public int Lv
	{
		get { return m_iLv; }
		set { m_iLv = value; }
	}

	/// <summary>
	/// 경험치
	/// </summary>
	private int m_iExp;
	public int Exp
	{
		get { return m_iExp; }
		set { m_iExp = value; }
	}

	/// <summary>
	/// 몬스터의 배치상태를 리턴한다.
	/// </summary>
	public Deck GetMonsterDeck()
	{
		return new Deck(id);
	}

	/// <summary>
	/// 몬스터의 데이타를 돌려준다.
	/// </summary>
	public MonsterData GetMonsterData()
	{
		MonsterData mdTemp = null;
		if (MonsterType == MONSTERTYPE.HERO)
		{
			mdTemp = Singleton<DataManager>.Instance.GetHeroMonster(strDnaType, strElement);
		}
		else if (ConstData.IsBonusMonster(strDnaType))
		{
			mdTemp = Singleton<DataManager>.Instance.GetBonusMonster(strDnaType, strElement);
		}
		else
		{
			mdTemp = Singleton<DataManager>.Instance.GetMonster(strDnaType, strElement);
			// Only ordinary monsters get their skill list replaced with this monster's skills.
			// Hero and bonus lookups keep whatever the lookup returned.
			mdTemp.ContainMonsterSkill.Clear();
			for (int iIdx = 0; iIdx < ContainSkill.Count; ++iIdx)
			{
				mdTemp.ContainMonsterSkill.Add(ContainSkill[iIdx]);
			}
		}

		if (mdTemp == null)
			return null;

		mdTemp.strDnaType = strDnaType;
		// Writing the field directly skips the TotalElement setter, so BaseElement keeps the value
		// from the lookup.
		mdTemp.m_strElement = strElement;
		mdTemp.Lv = m_iLv;

		if (mdTemp!= null)
		{
            // Stats are recomputed from the Base and Add values for this owned monster's level.
            mdTemp.SetLv(m_iLv);
			return mdTemp;
		}

		return null;
	}

	/// <summary>
	/// 새로운 몬스터 체크
	/// </summary>
	public bool IsNew()
	{
		return Singleton<GameManager>.Instance.ManagerNew.IsContainMonster(m_iId);
	}

	/// <summary>
	/// 새로운 몬스터 체크 제거
	/// </summary>
	public void DelNew()
	{
		Singleton<GameManager>.Instance.ManagerNew.DelMonster(m_iId);
	}

	/// <summary>
	/// 몬스터가 가지고 있는 스킬
	/// </summary>
	public List<NormalSkillInfo> ContainSkill = new List<NormalSkillInfo>();
}

/// <summary>
/// 몬스터 스킬별 데이터
/// </summary>
public class MonsterSkillData
{
	public MonsterSkill SkillType = MonsterSkill.BERSERK;
	public string NameIdx = string.Empty;
	public string CommentIdx = string.Empty;
	public string EffectPos = string.Empty;
	public string Effect = string.Empty;
	public float[] GradeValue = new float[3];
	public int Percent;
	public float Time;

	public bool IsEffect = false;

	public string GetSkillName	// 스킬 이름
	{
		get
		{
			string strKey = "NormalSkill" + SkillType.ToString().ToUpper();
			return Language.Get(strKey, "Skill");
		}
	}

	/// <summary>
	/// 스킬 설명 (툴팁)
	/// </summary>
	public string GetSkillComment
	{
		get
		{
			string strKey = "NormalSkill" + SkillType.ToString().ToUpper() + "Comment";
			return Language.Get(strKey, "Skill");
		}
	}

	public float GetGradeValue(int iIdx)
	{
		if (iIdx < 0)
			iIdx = 0;
		// Clamps the index to 0..2, so 5 reads GradeValue[2] and -1 reads GradeValue[0].
		if (3 <= iIdx)
			iIdx = 2;
		return GradeValue[iIdx];
	}
}
/// <summary>
/// 몬스터 스킬 퍼센트 데이타
/// </summary>
public class NormalSkillPerData
{
	public MonsterSkill eType;

	public int iPer;
	public float fValue;
	public float fTime;
	public bool IsEffect = false;
	public float fProgressTime = 0;

	public string SkillPosition = string.Empty;
	public string Effect = string.Empty;
}

/// <summary>
/// 몬스터의 스킬 단일 인포
/// </summary>
public class NormalSkillInfo
{
	public MonsterSkill Skill = MonsterSkill.BERSERK;
	public int Grade = 0;
	public int Power = 1;

	/// <summary>
	/// 몬스터 스킬 툴팁
	/// </summary>
	public string GetNormalSkillComment
	{
		get
		{
			// Uses the enum name as-is, while MonsterSkillData upper-cases it for its keys.
			string strKey = string.Format("NormalSkill{0}Comment", Skill.ToString());
			return Language.Get(strKey, "Skill");
		}
	}
}
/// <summary>
/// 결제 상품의 데이타
/// </summary>
public class PaymentData
{
	public int Index;
	public string productId = string.Empty;

	public PaymentCategory Catergory;
	public EventPackageCategory eCategory;
	public string Name = string.Empty;
	public string currencyCode;
	public string currencySymbol;
	public string Icon = string.Empty;
	public string Panel = string.Empty;
	public string Extra = string.Empty;
	public int Amount;

	private int m_iBonus;

	public int Cost;
	public float Exchange;
	public List<EventItemData> ListEventItemData = new List<EventItemData>();

	public int Bonus 
	{
		get { return m_iBonus; }
		set { m_iBonus = value; }
	}
	public int DiscountBonus
	{
		get
		{
			int iValue = m_iBonus;
			if (IsDiscount())
			{
				// GetEvent is reached only after IsDiscount has confirmed via ContainEvent that
				// the BONUS_CASH event exists.
				int iTemp = Singleton<DataManager>.Instance.GetEvent(OpeEventType.BONUS_CASH).iEventValue;
				// The event value is a percent, and the added part is truncated. A bonus of 50 at
				// 20 gives 50 + 10 = 60, while a bonus of 15 at 30 gives 15 + 4 = 19.
				float temp = iValue * iTemp * 0.01f;
				iValue = (int)temp + m_iBonus;
			}
			return iValue;
		}
	}

	public int GetAmount()
	{
		// This uses the undiscounted bonus and also stores the sum in Amount.
		Amount = Cost + Bonus;
		return Amount;
	}

	// 보너스 이벤트의 할인율이 적용된 수량
	public int GetDiscountAmount()
	{
		return Cost + DiscountBonus;
	}

	// 결제의 확장
	public string GetExtraImage()
	{
		// This overwrites the Extra field on every call. Unlisted categories get the thunder
		// image.
		switch (Catergory)
		{
			case PaymentCategory.CASH:	Extra = "ExtraDpBonus";		break;
			case PaymentCategory.GOLD:	Extra = "ExtraGoldBonus";	break;
			case PaymentCategory.ENERGY:	Extra = "ExtraThunderBonus";	break;		
			default: Extra = "ExtraThunderBonus"; break;
		}
		return Extra;
	}

	// 백그라운드 이미지
	public string GetPanelImage()
	{
		string strTemp = string.Empty;
		switch (Catergory)
		{
			case PaymentCategory.CASH: strTemp = "DpBack"; break;
			case PaymentCategory.Free: strTemp = "DpBack"; break;
			case PaymentCategory.GOLD: strTemp = "GoldBack"; break;
			case PaymentCategory.ENERGY: strTemp = "ThunderBack"; break;
			case PaymentCategory.rage: strTemp = "USBback"; break;
		}

		// Categories not listed return an empty string.
		return strTemp;
	}

	/// <summary>
	/// 해당 결제하는 놈이 할인중인지 체크한다.
	/// </summary>
	public bool IsDiscount()
	{
		// Only CASH products with a positive bonus are discounted, and only while the BONUS_CASH
		// event is present.
		if (!Singleton<DataManager>.Instance.ContainEvent(OpeEventType.BONUS_CASH))
			return false;

		// 할인중일 경우,( 기존 이벤트 : 모든 보너스 결제 할인 )
		if (Catergory == PaymentCategory.CASH && 0 < m_iBonus)
			return true;

		return false;
	}
}

/// <summary>
/// 연구소의 데이타
/// </summary>
public class ResearchInfo
{
	public string ResearchId = string.Empty;
	public int UserId = -1;
	public int Lv;
	public int Slot = -1;
	public string NickName = string.Empty;
	public string strDnaType = "AC";
	public string strElement = "FF";
	public List<HelperInfo> ListJoinFriend = new List<HelperInfo>();
	public List<DnaInfo> ListDna = new List<DnaInfo>();
	public int iHeroLv;

	public DateTime CompleteDateTime = DateTime.Now;
	private float m_fCompleteTime;

	public HelperInfo FriendInfo = new HelperInfo();
	public bool IsResearch
	{
		get;
		set;
	}

	public int JoinCount
	{
		get { return ListJoinFriend.Count; }
	}

	public void Init()
	{
		Slot = -1;
		ListDna.Clear();
		ListJoinFriend.Clear();
	}

	public string GetDnaType()
	{
		string strTemp = string.Empty;
		for (int iIdx = 0; iIdx < ListDna.Count; ++iIdx)
		{
			DnaInfo Temp = ListDna[iIdx];
			strTemp += Temp.eDna.ToString();
		}
		return strTemp;
	}

	public string GetElementType()
	{
		string strTemp = string.Empty;
		for (int iIdx = 0; iIdx < ListDna.Count; ++iIdx)
		{
			DnaInfo Temp = ListDna[iIdx];
			strTemp += Temp.eElement.ToString();
		}
		return strTemp;
	}

	/// <summary>
	/// 히어로 리턴
	/// </summary>
	public bool IsHero()
	{
		string strTemp = string.Empty;
		ELEMENT eTotalElement = ELEMENT.F;
		for (int iIdx = 0; iIdx < ListDna.Count; ++iIdx)
		{
			DnaInfo Temp = ListDna[iIdx];
			strTemp += Temp.eDna.ToString();
			// Only the first DNA's element is used for the hero lookup.
			if (iIdx == 0)
				eTotalElement = Temp.eElement;
		}

		return Singleton<DataManager>.Instance.IsHeroMonster(strTemp, eTotalElement);
	}

	/// <summary>
	/// 연구 종료 체크
	/// true = 완료, false = 미완료
	/// </summary>
	public bool IsComplete()
	{
		// A slot that is not researching never counts as complete, whatever CompleteDateTime
		// holds.
		if (!IsResearch)
			return false;

		var remain = CompleteDateTime - Singleton<GameManager>.Instance.NowTime;
		if (remain.TotalSeconds <= 0)
			return true;

		return false;
	}

	/// <summary>
	/// 연구에 조력자 참여여부
	/// </summary>
	public bool IsJoinResearch
	{
		get
		{
			if (Singleton<GameManager>.Instance.ControlUser.IsContainJoinResearch(ResearchId))
				return true;
			return false;
		}
	}

	/// <summary>
	/// 연구 남은 시간 표시
	/// </summary>
	public string ViewTime
	{
		get
		{
			var remain = CompleteDateTime - Singleton<GameManager>.Instance.NowTime;

			// Each part is truncated. For 3725.4 s remaining this gives 1 h, 2 min, 5 s, and the
			// +1 below displays "01:02:06".
			int iSecond = (int)(remain.TotalSeconds % 60);
			int iMinite = (int)((remain.TotalSeconds / 60) % 60);
			int iHour = (int)((remain.TotalSeconds / 60) / 60);
		
			if (remain.TotalSeconds <= 0)
				return "Complete";

			return string.Format("{0:00}:{1:00}:{2:00}", iHour, iMinite, iSecond + 1);
		}
	}

	/// <summary>
	/// 연구 프로그래스 역할
	/// </summary>
	public double TotalRemainTime
	{
		get 
		{
			var remain = CompleteDateTime - Singleton<GameManager>.Instance.NowTime;
			return remain.TotalSeconds;
		}
	}

	public int GetRemainResearchTime()
	{
		var remain = CompleteDateTime - Singleton<GameManager>.Instance.NowTime;
		float fTemp = 0.0166666676f;
		// Remaining seconds are scaled to minutes and rounded up, so 61 s gives 2. After
		// completion the result can be zero or negative; for example -90 s gives -1.
		int iRemain = (int)Math.Ceiling(remain.TotalSeconds * fTemp);
		return iRemain;
	}

	/// <summary>
	/// 연구 전체 진행시간 
	/// </summary>
	public float PercentComplete(ConfigData cData)
	{
		// 연구진행시간을 가져온다.
		float fTotalTime = 0f;
		fTotalTime = cData.GetResearchDuration(ListDna.Count);
		m_fCompleteTime = fTotalTime;

		var remain = CompleteDateTime - Singleton<GameManager>.Instance.NowTime; 
		// This returns 1 minus remaining/total. With a total of 600 and 150 s left it gives 0.75.
		// The result exceeds 1 once the completion time has passed.
		return 1f - (float)remain.TotalSeconds / m_fCompleteTime;
	}

	/// <summary>
	/// 연구의 현재 필요한 캐시량은 얼마?
	/// </summary>
	/// <returns></returns>
	public int GetResearchRemainCash(ConfigData cData)
	{
		// Two-DNA research always costs a fixed amount, whatever time remains.
		if (2 == ListDna.Count)
			return cData.Research2StarFixCash;

		float fRemainTime = GetRemainResearchTime();
		float fMinToCash = cData.ResearchHurryMinToCash;
		float fCash = fRemainTime * fMinToCash;
		// Remaining minutes times the rate, rounded up. With 7 minutes at 1.5 the cost is 11.
		int iCash = (int)Math.Ceiling((double)fCash);

		return iCash;
	}
}

/// <summary>
/// 스테이지 데이타들
/// </summary>
public class StageData : ICloneable
{
    public int iStageId;
	public int iThunder;		// 행동력
	public int iChapter;		

	public string strName;
	public string strDay;

	public QUESTAREA Area;
	public string BackGround;			// 배경

	public string strDifficult = string.Empty;
	public List<int> ProductLimit = new List<int>();
	public List<STAGEMODE> ListGameMode = new List<STAGEMODE>();

	public DnaInfo dInfo;

	public int iStageGold;
	public int iDifficult;

	public float fPortalHp;
	public float fEnemyHp;
	public float fEnemyPos;
	public bool Infinity = false;

	public List<ViewMonsterData> TotalView = new List<ViewMonsterData>();
	public List<WaveData> TotalWave = new List<WaveData>();

	public List<int> TipList = new List<int>();
	public float StageLimitTime;
	public List<ExpectMonsterInfo> ListExpectMonster = new List<ExpectMonsterInfo>();

	public StageData()
	{
	}

	/// <summary>
	/// Clone 객체 관리
	/// </summary>
	object ICloneable.Clone()
	{
		return this.Clone();
	}

	/// <summary>
	/// 객체초기화 작업
	/// </summary>
	public void Init()
	{
		// Only the lists are emptied; scalar fields keep their values.
		ProductLimit.Clear();
		ListGameMode.Clear();

		TotalView.Clear();
		TotalWave.Clear();
		TipList.Clear();
		ListExpectMonster.Clear();
	}

	public string GameModeIcon
	{
		get
		{
			string strList = "Normal";
			if (0 < ListGameMode.Count)
			{
				// TimeDefense takes priority over TimeAttack. Within either, the suffix priority
				// is Expect, then LimitHero, then LimitNormal. For [TimeAttack, LimitHero] the
				// result is "TimeAttack_LimitHero". Any other mix uses the first listed mode.
				if (ListGameMode.Contains(STAGEMODE.TimeDefense))
				{
					if (ListGameMode.Contains(STAGEMODE.Expect))
						strList = string.Format("{0}_{1}", STAGEMODE.TimeDefense, STAGEMODE.Expect);
					else if (ListGameMode.Contains(STAGEMODE.LimitHero))
						strList = string.Format("{0}_{1}", STAGEMODE.TimeDefense, STAGEMODE.LimitHero);
					else if (ListGameMode.Contains(STAGEMODE.LimitNormal))
						strList = string.Format("{0}_{1}", STAGEMODE.TimeDefense, STAGEMODE.LimitNormal);
					else
						strList = STAGEMODE.TimeDefense.ToString();
				}
				else if (ListGameMode.Contains(STAGEMODE.TimeAttack))
				{
					if (ListGameMode.Contains(STAGEMODE.Expect))
						strList = string.Format("{0}_{1}", STAGEMODE.TimeAttack, STAGEMODE.Expect);
					else if (ListGameMode.Contains(STAGEMODE.LimitHero))
						strList = string.Format("{0}_{1}", STAGEMODE.TimeAttack, STAGEMODE.LimitHero);
					else if (ListGameMode.Contains(STAGEMODE.LimitNormal))
						strList = string.Format("{0}_{1}", STAGEMODE.TimeAttack, STAGEMODE.LimitNormal);
					else
						strList = STAGEMODE.TimeAttack.ToString();
				}
				else
				{
					strList = ListGameMode[0].ToString();
				}
			}
			else
			{
				strList = STAGEMODE.Normal.ToString();
			}
			return strList;
		}
	}

	/// <summary>
	/// 스테이지의 DNA배치 리턴
	/// </summary>
	public string GetDnaName()
	{
		string strName = string.Empty;
		strName = string.Format("{0}{1}", dInfo.eDna, dInfo.eElement);
		return strName;
	}

	public bool IsContainMode(STAGEMODE eMode)
	{
		if (ListGameMode.Contains(eMode))
			return true;
		return false;
	}

	public StageData Clone()
	{
		// MemberwiseClone is shallow. The clone shares every List with this stage, and dInfo too
		// if DnaInfo is a class. Calling Init on either object therefore empties the lists of
		// both.
		return (StageData)this.MemberwiseClone();
	}

	// 예상 몬스터 정보로 임시 보유 몬스터와 덱을 만든다.
	public void SetFakeHaveMonster()
	{
		// Previous fake monsters are cleared before the new set is built.
		Singleton<GameManager>.Instance.ClearFakeHaveMonster();
		List<MonsterInfo> ListHave = new List<MonsterInfo>();
		DeckInfo TempDeck = new DeckInfo();

		for(int iIdx=0; iIdx<ListExpectMonster.Count; ++iIdx)
		{
			ExpectMonsterInfo ExpectTemp = ListExpectMonster[iIdx];
			MonsterInfo MonTemp = new MonsterInfo();
			// Ids are list indices, and the deck loop below builds Deck(iIdx) with the same index.
			// Both loops must walk ListExpectMonster in the same order to keep each monster paired
			// with its slot.
			MonTemp.id = iIdx;
			MonTemp.strDnaType = ExpectTemp.strDnatype;
			MonTemp.strElement = ExpectTemp.strElement;
			MonTemp.Lv = ExpectTemp.iLv;
			// Non-hero entries keep the default MonsterType value.
			if(ExpectTemp.bHero)
				MonTemp.MonsterType = MONSTERTYPE.HERO;
			ListHave.Add(MonTemp);
		}

		Singleton<GameManager>.Instance.SetFakeHaveMonster(ListHave);

		// DeckInfo넣어주기
		TempDeck.ClearDeck();
		for(int iIdx=0; iIdx<ListExpectMonster.Count; ++iIdx)
		{
			ExpectMonsterInfo ExpectTemp = ListExpectMonster[iIdx];
			Deck tempMonsterDeck = new Deck(iIdx);
			tempMonsterDeck.Slot = ExpectTemp.iSlot;
			TempDeck.AddDeck(tempMonsterDeck);
		}

		List<DeckInfo> ListDeck = new List<DeckInfo>();
		// All five entries are the same DeckInfo instance, so a change made through any one of
		// them shows in all five.
		for(int iIdx=0; iIdx<5; ++iIdx)
			ListDeck.Add(TempDeck);
		Singleton<GameManager>.Instance.SetFakeDeck(ListDeck);

	}

	/// <summary>
	/// 가짜로 보유하고 있는 몬스터의 정보를 초기화 한다.
	/// </summary>
	public void ClearFakeHaveMonster()
	{
		Singleton<GameManager>.Instance.ClearFakeHaveMonster();
		Singleton<GameManager>.Instance.ClearFakeDeck();
	}

	/// <summary>
	/// 백그라운드 리소스 로드
	/// </summary>
	public string LoadBackName()
	{
		return "Game/BackGround/" + BackGround;
	}

	/// <summary>
	/// 플레이 가능 여부
	/// </summary>
	/// <returns></returns>
	public bool CanPlay()
	{
		// A stage is playable up to and including ViewStage.
		if (Singleton<GameManager>.Instance.ControlGame.ViewStage < iStageId)
			return false;

		return true;
	}

	/// <summary>
	/// 스테이지 표시 상태
	/// </summary>
	public StageView GetView()
	{
		GameData dTemp = Singleton<GameManager>.Instance.ControlGame;
		List<StageData> vList = Singleton<DataManager>.Instance.GetChapterStage(iChapter);
		int iMaxStageId = 0;

		for (int iIdx = 0; iIdx < vList.Count; ++iIdx)
		{
			if (iMaxStageId < vList[iIdx].iStageId)
				iMaxStageId = vList[iIdx].iStageId;
		}

		// The boss test comes before the progress tests, so the highest stage id in the chapter
		// shows Boss even when it has already been cleared.
		if (iMaxStageId == iStageId && HaveBoss())
			return StageView.Boss;

		if (dTemp.ViewStage == iStageId)
			return StageView.View;

		if (dTemp.ViewStage < iStageId)
			return StageView.NoClear;

		if (dTemp.ViewStage > iStageId)
			return StageView.Clear;

		return StageView.View;
	}

	/// <summary>
	///  스테이지에 보스가 있는 체크한다.
	/// </summary>
	public bool HaveBoss()
	{
		for (int iIdx = 0; iIdx < TotalWave.Count; ++iIdx)
		{
            WaveData wdTemp = TotalWave[iIdx];
			if (0 < wdTemp.AllEnemy.Count)
				return true;
		}
		return false;
	}

	/// <summary>
	/// 보스의 아이디
	/// </summary>
	public int IdBoss()
	{
		for (int iIdx = 0; iIdx < TotalWave.Count; ++iIdx)
		{
            WaveData wdTemp = TotalWave[iIdx];
			// The first enemy of the first wave with any enemies is taken. The method returns 0
			// when no wave has one.
			if (0 < wdTemp.AllEnemy.Count)
				return TotalWave[iIdx].AllEnemy[0].iEnemyIdx;
		}

		return 0;
	}

	/// <summary>
	/// 챕터 보너스 획득 확인
	/// </summary>
	/// <returns></returns>
	public bool IsChapterBonus()
	{
		GameData tempData = Singleton<GameManager>.Instance.ControlGame;

		// True only when bonus progress points at this exact chapter and stage and the stage has
		// not yet been passed.
		if (tempData.ProgressBonusChapter != iChapter)
			return false;

		if (tempData.ProgressBonusStage != iStageId)
			return false;

		// 정복한 스테이지임.
		if (tempData.ViewStage > iStageId)
			return false;

		return true;
	}
}
