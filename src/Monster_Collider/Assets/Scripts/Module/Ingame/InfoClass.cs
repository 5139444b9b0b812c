/*
 * Defines the data records used around battles: PvP decks and rewards, wave bonuses, production
 * and generator stats, quests, help and level-up messages, rank rewards and assists. A few of them
 * carry logic. PvpDeckInfo works out a monster's production time, and ProductPattern steps through
 * a randomly chosen list of spawn patterns. FreeChargeData and FailTip read GameManager's clock
 * and stage-fail list. ControlAchievement keeps per-type achievement counters, persists one
 * counter in PlayerPrefs and reports totals that reach set thresholds to the game center.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PvpDeckInfo
{
	public int Slot;
	public MONSTERTYPE MonsterType;
	public int Lv;
	public float m_fTime;
	public GameObject OnHero = null;
	public ProductData pData = null;
	
	public List<NormalSkillInfo> ContainMonsterSkill = new List<NormalSkillInfo>();
	
	public string strDnaType = string.Empty;
	public string m_strElement = string.Empty;
	public MonsterData mData = new MonsterData();
	
	public PvpDeckInfo()
	{
		
	}
	
	
	/// <summary>
	/// 생산까지 걸리는 총 시간;
	/// </summary>
	/// <returns></returns>
	public float TotalProductTime()
	{
		if( pData == null )
			return 0;

		
		if( mData == null )
			return 0;
		
		// pData.ProductTime acts as a percentage cut to the monster's base time, e.g. base 10 with
		// pData.ProductTime 20 gives 10 * 0.8 = 8; the result stays non-negative only while
		// pData.ProductTime is at most 100.
		float DecreaseRate = 1 - (pData.ProductTime * 0.01f);
		float MonsterTime = mData.ProductTime * DecreaseRate;
		
		return MonsterTime;
	}
}


public class PvpReward
{
	public int OldLv;
	public int CurLv;
	public float OldExp;
	public float CurExp;
	public int AddExp;

	public int RewardGold;
	public int RewardDp;
	public int RewardHeart;
	
	public PvpRewardState RewardState = PvpRewardState.CASH;
	
	public DnaInfo RewardDna = new DnaInfo();
	
	public PvpReward()
	{
		
	}
}




public class ExpectMonsterInfo
{
	public int iSlot = 0;
	
	public int iLv = 0;
	public bool bHero = false;
	public string strDnatype = string.Empty;
	public string strElement = string.Empty;
	
	public ExpectMonsterInfo()
	{
		
	}
}
// 다음 웨이브보상
public class WaveBonus
{
	public enum BONUSTYPE
	{
		/// <summary>
		/// DNA is an alias of Dna, so both names equal 0, and Monster, Gold and Cash follow as 1, 2
		/// and 3.
		/// </summary>
		Dna = 0, Monster,Gold, Cash, DNA = Dna,
		
	}
	
	public int Wave = 0;
	public int Gold = 0;
	public int Dp  = 0;
		
	public BONUSTYPE eType = BONUSTYPE.Gold;
	public DnaInfo DnaInfo = new DnaInfo();
	public MonsterInfo MonsterInfo = new MonsterInfo();
}



/// <summary>
/// 소환 정보
/// </summary>
public class ProductData
{	
	public int Id = 0;								//고유 번호;
    public float ProductTime = 0.0f;
    public string Resorcename;
    public int Gold = 0;
    public int Cash = 0;
    public int RequireLv = 0;
	public int Hp = 0;
	public int iAddCost = 0;
	public string strId = string.Empty;
		
	/// <summary>
	/// Builds a new instance and copies each field across, so changing the copy's numbers leaves
	/// the source untouched.
	/// </summary>
	public ProductData CopyData()
	{
		ProductData newData = new ProductData();
		
		newData.strId = strId;
		newData.Id = Id;
		newData.ProductTime = ProductTime;
		newData.Resorcename = Resorcename;
		newData.Gold = Gold;
		newData.Cash = Cash;
		newData.RequireLv = RequireLv;
		newData.Hp = Hp;
		newData.iAddCost = iAddCost;
		
		return newData;
	}
    
}

/// <summary>
/// MP생성기 정보
/// </summary>
public class MpGeneratorData
{
    public int Id = 0;
    public float ProductTime = 0.0f;
    public int Gold = 0;
    public int Cash = 0;
    public int RequireLv = 0;
	public int iAddCost = 0;
	public string strId = string.Empty;
	
	/// <summary>
	/// Copies each field into a new instance, like ProductData.CopyData but without a resource name
	/// or Hp.
	/// </summary>
	public MpGeneratorData CopyData()
	{
		MpGeneratorData newData = new MpGeneratorData();
		
		newData.strId = strId;
		newData.Id = Id;
		newData.ProductTime = ProductTime;
		newData.Gold = Gold;
		newData.Cash = Cash;
		newData.RequireLv = RequireLv;
		newData.iAddCost = iAddCost;
		
		return newData;
	}
}





public class EtcHelpData
{
	public int Index  = 0;
	public EtcHelpCategory Caterogy;
	public EtcHelpType CategoryIdx;
	public string Idx = string.Empty;
}

public class LevelUpMessageData
{
	public int Level = 0;
	public int Step = 0;
	public string ContentKeyName = string.Empty;
	public LevelUpMessageState eType = LevelUpMessageState.Creaturegate;
}


public class QuestData
{
	public int Id = 0;
	public string QuestTitle = string.Empty;
	public string QuestShortGuide = string.Empty;
	public string QuestGuide = string.Empty;
	public string QuestCompleteGuide = string.Empty;
	
	public ArrayList StartCheck = new ArrayList();
	public ArrayList Step = new ArrayList();
	public ArrayList CompletStep = new ArrayList();
	public ArrayList AllReward = new ArrayList();
	
}

public class QuestStep
{
	public string strCompleteState = string.Empty;
	public string strState = string.Empty;
	public string strBtn = string.Empty;
	public bool IsBtnFunc = false;
	public string strBtnFunc = string.Empty;
	public ArrayList Actions = new ArrayList();
}

public class QuestAction
{
	public string strMethod = string.Empty;
	public int iValue = 0;
}




public class PvpPattern
{
	public float Time;
	public int Normal;
	public int Hero;
}

public class ProductPattern
{
	public int m_iPatternStep = 0;
	public int m_iPatternSelect = 0;
	
	
	public List<PvpPattern> SelectList;
	public List<List<PvpPattern>> ListPattern = new List<List<PvpPattern>>();
		
	/// <summary>
	/// Must run before GetCurrent or AddPattern, since both read SelectList. Random.Range with int
	/// arguments excludes the upper bound, so the index is 0 to Count-1. m_iPatternStep is not
	/// reset here and carries over into the new list, where GetCurrent wraps it if it is too large.
	/// </summary>
	public void SelectPattern()
	{
		m_iPatternSelect = Random.Range( 0, ListPattern.Count );
		SelectList = ListPattern[ m_iPatternSelect ];
	}
	
	/// <summary>
	/// Wraps the step back to 0 if it has run past the list, e.g. step 3 on a three-entry list
	/// reads entry 0.
	/// </summary>
	public PvpPattern GetCurrent()
	{
		if( m_iPatternStep >= SelectList.Count)
		{
			m_iPatternStep = 0;
		}
		
		return SelectList[ m_iPatternStep ];
	}
	
	
	/// <summary>
	/// Advances one entry and wraps, so a three-entry list is walked 0, 1, 2, 0, and so on.
	/// </summary>
	public void AddPattern()
	{
		m_iPatternStep++;
		
		if( m_iPatternStep >= SelectList.Count)
		{
			m_iPatternStep = 0;
		}
	}
}






public class FreeChargeData
{
	public int iCnt = 0;
    public System.DateTime ReplayTime = System.DateTime.Now;
	
	public FreeChargeType eType;
	
	public string ReplayTimeView
	{
		get
		{
			
			// Time left until ReplayTime, measured against GameManager's NowTime and not the
			// system clock, e.g. 3725 seconds shows as 01:02:05. Hours are taken mod 24, so 25
			// hours shows as 01, and a past ReplayTime gives negative parts.
			System.TimeSpan B_Span = ReplayTime - Singleton<GameManager>.Instance.NowTime;
			
			int Hour = (int)(B_Span.TotalSeconds / 60 / 60 % 24);
			int Minute = (int)(B_Span.TotalSeconds / 60 % 60);
			int Sec = (int)(B_Span.TotalSeconds % 60);
			
			
			string SpanString = string.Format("{0:00}:{1:00}:{2:00}", Hour, Minute, Sec);
			
			return SpanString;
		}
	}
	
	public bool IsPlay
	{
		get
		{
			// Returns true once ReplayTime has been reached or passed, and false while any time
			// remains.
			System.TimeSpan TimeSpan =  ReplayTime - Singleton<GameManager>.Instance.NowTime;
			
			if( TimeSpan.TotalSeconds > 0)
				return false;
			
			return true;
		}
	}

	
}





public class WeeklyRankRewardData
{
	public int MinRating;
	public int MaxRating;
	public int iRank = -1;
	
	public List<RankRewarData> RewardList = new List<RankRewarData>();
}

public class RankRewarData
{
	public WeeklyRankRewardType eType = WeeklyRankRewardType.Cash;
	public MonsterData mData = new MonsterData();
	public int iCnt = 0;
}



public class AssistData
{
	public int iPrice = 0;
	public AssistType eType;
	public int iAddCost = 0;
}


public class FailTip
{
	public int iStage = 0;
	
	public bool IsOneStageSkip = false;
	
	
	public List<int> ListTip = new List<int>();
	/// <summary>
	/// In skip mode these are the fail counts that show a tip, and their positions line up with
	/// ListTip in TipNum.
	/// </summary>
	public List<int> CheckStage = new List<int>(){1,3,5};
	
	public bool IsOnFailTip
	{
		get
		{
			// Counts how many entries in the global fail list equal this stage.
			GameData ControlGame = Singleton<GameManager>.Instance.ControlGame;
			List<int> ListStage = ControlGame.ListStageFail;
			int FailCnt = 0;
			for( int i = 0; i < ListStage.Count; i++ )
			{
				if(iStage == ListStage[i] )
				{
					FailCnt++;
				}
			}
			
			// Skip mode shows a tip only at fail counts listed in CheckStage. Otherwise every
			// count from 1 up to ListTip.Count shows one, e.g. with two tips the first and second
			// failures show a tip and the third does not.
			if( IsOneStageSkip )
			{
				if(CheckStage.Contains(FailCnt))
					return true;
			}
			else
			{
				if(FailCnt > 0 && ListTip.Count >= FailCnt )
					return true;
			}
			
			return false;
		}
	}
	
	public int TipNum
	{
		get
		{
			// Returns 0 when no tip applies; otherwise it repeats the same fail count as
			// IsOnFailTip to pick an entry.
			if(	IsOnFailTip == false)
				return 0;
			
			GameData ControlGame = Singleton<GameManager>.Instance.ControlGame;
			List<int> ListStage = ControlGame.ListStageFail;
			int FailCnt = 0;
			for( int i = 0; i < ListStage.Count; i++ )
			{
				if(iStage == ListStage[i] )
				{
					FailCnt++;
				}
			}
			
			if(IsOneStageSkip)
			{
				// Uses the position of the matching fail count, e.g. a third failure matches
				// CheckStage[1] and returns ListTip[1], so ListTip needs an entry at that
				// position.
				for( int i = 0; i < CheckStage.Count; i++)
				{
					if(FailCnt == CheckStage[i] )
						return ListTip[i];
				}
					
				return 0;
			}
			else
			{
				// A first failure reads ListTip[0]. IsOnFailTip has already checked that FailCnt
				// is between 1 and ListTip.Count, so the index is in range.
				int Index = FailCnt - 1;
				return ListTip[Index];
			}
		}
	}
}


public class ControlAchievement
{
	/// <summary>
	/// 게임센터 도전과제 달성 현황
	/// </summary>
	public List<int> ListClearAchievement{get;set;}
	
	/// <summary>
	/// 도전과제 달성 횟수 변수
	/// </summary>
	public Dictionary<AchievementType, int> DicAchCnt { get; set; }
	
	/// <summary>
	/// 총 연구 보낸 횟수
	/// </summary>
	public int TotalJoinResearch
	{
		get
		{
			// Kept in PlayerPrefs and not in this object, so Init does not reset it and it
			// persists between sessions.
			return PlayerPrefs.GetInt("TotalJoinResearch", 0);
		}
		
		set
		{
			PlayerPrefs.SetInt("TotalJoinResearch", value);
		}
	}
	
	/// <summary>
	/// Must be called before reporting, since the count methods read DicAchCnt. It seeds 41
	/// consecutive AchievementType values, starting at PlayCount, with zero so that later lookups
	/// of those types find a key.
	/// </summary>
	public void Init()
	{
		ListClearAchievement = new List<int>();
		DicAchCnt = new Dictionary<AchievementType, int>();
		
		for(AchievementType type = AchievementType.PlayCount; type < AchievementType.PlayCount+41; ++type)
			DicAchCnt[type] = 0;
	}
	
	/// <summary>
	/// 게임센터 도전과제 보고
	/// </summary>
	public void ReportGamecenterAchievement()
	{
		// Reports nothing unless the player is logged in to the game center.
		if(false == Singleton<GameManager>.Instance.IsGamecenterLogin)
			return;
		
		VoxelBusters.NativePlugins.IDContainer[] containers = VoxelBusters.NativePlugins.NPSettings.GameServicesSettings.AchievementIDCollection;
		// Global IDs are looked up by the enum's numeric value, so the ID order must match the
		// GamecenterAchievement order.
		string[] idCollection = new string[containers.Length];
		for(int i = 0; i < containers.Length; i++)
		{
			idCollection[i] = containers[i].GetGlobalID();
		}
		
		// Minimum counts before progress is sent, e.g. a Gacha total of 29 is skipped and 30 is
		// reported. Every value from Research up to AchievementNum needs an entry here, because
		// the loop below indexes it directly.
		Dictionary<GamecenterAchievement, int> dicMaxAchCnt = new Dictionary<GamecenterAchievement, int>()
		{
			{GamecenterAchievement.Research, 50},
			{GamecenterAchievement.JoinResearch, 50},
			{GamecenterAchievement.PurchaseAssist, 2},
			{GamecenterAchievement.Gacha, 30},
			{GamecenterAchievement.HaveHero, 100}
		};
		
		for(GamecenterAchievement eAchieve = GamecenterAchievement.Research; eAchieve < GamecenterAchievement.AchievementNum; ++eAchieve)
		{
			int iGCAchCnt = GetGameCenterAchievement(eAchieve);
			int iAchIndex = (int)eAchieve;
			
			// Skips achievements that have no configured ID at their position.
			if(idCollection.Length <= iAchIndex)
				continue;
			
			if(dicMaxAchCnt[eAchieve] > iGCAchCnt)
				continue;
			
			// Sends the raw count as progress; the callback ignores both its status and its error.
			NPBinding.GameServices.ReportProgressWithGlobalID(idCollection[iAchIndex], iGCAchCnt, (bool _status, string _error) => {
			});
		}
	}
	
	/// <summary>
	/// 게임 센터 도전과제 달성 횟수
	/// </summary>
	private int GetGameCenterAchievement(GamecenterAchievement eAchieve)
	{
		// Any value not handled in the switch below counts as 0.
		int iAchCnt = 0;
		
		switch(eAchieve)
		{
		case GamecenterAchievement.Research:
			iAchCnt = GamecenterAchResearch();
			break;
		case GamecenterAchievement.JoinResearch:
			iAchCnt = TotalJoinResearch;
			break;
		case GamecenterAchievement.PurchaseAssist:
			// Uses the number of assists the user holds as the purchase count.
			iAchCnt = Singleton<GameManager>.Instance.ControlUser.ListHaveAssist.Count;
			break;
		case GamecenterAchievement.Gacha:
			iAchCnt = GamecenterAchGacha();
			break;
		case GamecenterAchievement.HaveHero:
			iAchCnt = GamecenterAchHaveHero();
			break;
		}
		
		return iAchCnt;
	}
	
	/// <summary>
	/// 게임 센터 연구 도전과제 달성 횟수
	/// </summary>
	private int GamecenterAchResearch()
	{
		// Totals the counters of the seven research-star achievement types, hero and non-hero.
		int iClearCnt = 0;
		
		List<AchievementType> liAchieveType = new List<AchievementType>()
		{
			AchievementType.ResearchStar1,
			AchievementType.ResearchStar2,
			AchievementType.ResearchStar3,
			AchievementType.ResearchStar4,
			AchievementType.ResearchStar2Hero,
			AchievementType.ResearchStar3Hero,
			AchievementType.ResearchStar4Hero
		};
		for(int i = 0; i < liAchieveType.Count; ++i)
			iClearCnt += DicAchCnt[liAchieveType[i]];
		
		return iClearCnt;
	}
	
	/// <summary>
	/// 게임 센터 뽑기 도전과제 달성 횟수
	/// </summary>
	private int GamecenterAchGacha()
	{
		// Totals the counters of the four gacha achievement types.
		int iClearCnt = 0;
		
		List<AchievementType> liAchieveType = new List<AchievementType>()
		{
			AchievementType.TotalMonsterGacha,
			AchievementType.Total2StarGacha,
			AchievementType.Total3StarGacha,
			AchievementType.TotalFriendGacha
		};
		for(int i = 0; i < liAchieveType.Count; ++i)
			iClearCnt += DicAchCnt[liAchieveType[i]];
		
		return iClearCnt;
	}
	
	/// <summary>
	/// 게임 센터 보유 히어로 달성 횟수
	/// </summary>
	private int GamecenterAchHaveHero()
	{
		// Counts distinct heroes, keyed by DNA type plus base element, so two held heroes with the
		// same type and element count once; non-heroes are skipped.
		List<string> liImage = new List<string>();
		List<MonsterInfo> liHaveMonster = Singleton<GameManager>.Instance.ListHaveMonster;
		for(int i = 0; i < liHaveMonster.Count; ++i)
		{
			MonsterData iMonsterData = liHaveMonster[i].GetMonsterData();
			if(!liHaveMonster[i].IsHero)
				continue;
			
			string strImageName = iMonsterData.strDnaType+iMonsterData.BaseElement.ToString();
			if(!liImage.Contains(strImageName))
			{
				liImage.Add(strImageName);
			}
		}
		
		return liImage.Count;
	}
}
