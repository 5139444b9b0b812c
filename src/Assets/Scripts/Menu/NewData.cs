/*
 * Each list keeps an id at most once. The counts are not stored: each read works them out again
 * from GameManager and DataManager, so they follow what the player owns and what the achievements
 * report at that moment. A marked monster or DNA the player no longer has stays marked but is not
 * counted.
 */
using System.Collections.Generic;

// The "new" marks of the menu: monsters, DNA and machines not looked at yet, and the counts shown on the buttons.
public class NewData
{
	private List<int> ListMonster = new List<int>();
	private List<int> ListDna = new List<int>();
	private List<int> ListMachine = new List<int>();

	public void AddMonster(int iId)
	{
		// The Contains check keeps ids unique, so the single Remove in DelMonster clears the mark
		// completely.
		if (false == ListMonster.Contains(iId))
		{
			ListMonster.Add(iId);
		}
	}

	public void DelMonster(int iId)
	{
		ListMonster.Remove(iId);
	}

	public bool IsContainMonster(int iId)
	{
		return ListMonster.Contains(iId);
	}

	public void AddDna(int iId)
	{
		if (false == ListDna.Contains(iId))
		{
			ListDna.Add(iId);
		}
	}

	public void DelDna(int iId)
	{
		ListDna.Remove(iId);
	}

	public bool IsContainDna(int iId)
	{
		return ListDna.Contains(iId);
	}

	public void AddMachine(int iIndex)
	{
		if (false == ListMachine.Contains(iIndex))
		{
			ListMachine.Add(iIndex);
		}
	}

	public void DelMachine(int iIndex)
	{
		ListMachine.Remove(iIndex);
	}

	// New monsters still owned.
	public int CntMonster
	{
		get
		{
			int iCnt = 0;
			// E.g. marks {3, 7} with only monster 7 owned gives 1.
			for (int i = 0; i < ListMonster.Count; ++i)
			{
				if (Singleton<GameManager>.Instance.IsContainHaveMonster(ListMonster[i]))
				{
					++iCnt;
				}
			}
			return iCnt;
		}
	}

	// New DNA still owned.
	public int CntDna
	{
		get
		{
			List<DnaInfo> listHave = Singleton<GameManager>.Instance.ListDna;
			int iCnt = 0;
			// Walks the owned DNA rather than the marks, so two owned entries with one marked Id
			// count as 2.
			for (int i = 0; i < listHave.Count; ++i)
			{
				if (ListDna.Contains(listHave[i].Id))
				{
					++iCnt;
				}
			}
			return iCnt;
		}
	}

	public int CntDnaAndMonster
	{
		get { return CntMonster + CntDna; }
	}

	// Gifts waiting in the mailbox.
	public int CntMessage
	{
		get { return Singleton<GameManager>.Instance.ControlUser.ListGift.Count; }
	}

	// Achievements reached whose reward is not taken yet.
	public int CntAchievement
	{
		get
		{
			// Only these four categories are summed.
			return CntAchievementDaily + CntAchievementStory + CntAchievementBattle + CntAchievementMonster;
		}
	}

	public int CntAchievementDaily
	{
		get { return CntAchievementCategory(AchievementCategory.DAILY); }
	}

	public int CntAchievementStory
	{
		get { return CntAchievementCategory(AchievementCategory.STORY); }
	}

	public int CntAchievementBattle
	{
		get { return CntAchievementCategory(AchievementCategory.BATTLE); }
	}

	public int CntAchievementMonster
	{
		get { return CntAchievementCategory(AchievementCategory.MONSTER); }
	}

	/// <summary>
	/// Scans the whole DataManager list on every call, counting the eCategory achievements whose
	/// State is Clear or ViewClear.
	/// </summary>
	int CntAchievementCategory(AchievementCategory eCategory)
	{
		List<AchievementData> listAchievement = Singleton<DataManager>.Instance.ListAchievement;
		int iCnt = 0;
		for (int i = 0; i < listAchievement.Count; ++i)
		{
			AchievementData aData = listAchievement[i];
			if (aData.m_eCategory != eCategory)
			{
				continue;
			}
			AchievementState eState = aData.State;
			if (AchievementState.Clear == eState || AchievementState.ViewClear == eState)
			{
				++iCnt;
			}
		}
		return iCnt;
	}
}
