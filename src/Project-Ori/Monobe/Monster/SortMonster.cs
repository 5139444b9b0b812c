/*
 * Orders MonsterInfo entries for a sort, picking the key chain from the public m_eState field read
 * on each call. Compare swaps its arguments before calling a CompareType method, so a plain
 * ascending helper makes the main key run from high to low. Each CompareType method tries its keys
 * in a fixed order and returns the first nonzero result. Helpers that already reverse their own
 * arguments, such as CompareElement and CompareDnaType, end up ascending after the swap.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SortMonster : IComparer, IComparer<MonsterInfo>
{
	/// <summary>
	/// Set this before sorting. A value that matches no branch in Compare makes every pair compare
	/// equal.
	/// </summary>
	public MonsterSortState m_eState;

	/// <summary>
	/// Example: x at level 30 and y at level 20 under LEVEL reach CompareLv as (y, x), which gives
	/// 20.CompareTo(30) = -1, so x sorts first.
	/// </summary>
	public int Compare(MonsterInfo x, MonsterInfo y)
	{
		MonsterData xData = x.GetMonsterData();
		MonsterData yData = y.GetMonsterData();
		// Each monster's current level goes back through SetLv before any stat is read, so the Hp,
		// Attack, Defence and other fields compared below are read after that call.
		xData.SetLv(xData.Lv);
		yData.SetLv(yData.Lv);

		if (m_eState == MonsterSortState.ELEMENT)
		{
			return CompareTypeElement(yData, xData);
		}
		else if (m_eState == MonsterSortState.Grade)
		{
			return CompareTypeGrade(yData, xData);
		}
		else if (m_eState == MonsterSortState.LEVEL)
		{
			return CompareTypeLevel(yData, xData);
		}
		else if (m_eState == MonsterSortState.Hero)
		{
			return CompareTypeHero(yData, xData);
		}
		else if (m_eState == MonsterSortState.General)
		{
			return CompareTypeNormal(yData, xData);
		}
		else if (m_eState == MonsterSortState.Hp)
		{
			return CompareTypeHp(yData, xData);
		}
		else if (m_eState == MonsterSortState.Attack)
		{
			return CompareTypeAtk(yData, xData);
		}
		else if (m_eState == MonsterSortState.Defense)
		{
			return CompareTypeDef(yData, xData);
		}
		else if (m_eState == MonsterSortState.Cost)
		{
			return CompareTypeCost(yData, xData);
		}
		else if (m_eState == MonsterSortState.Skill)
		{
			return CompareTypeSkill(yData, xData);
		}


		// No branch matched, so the pair counts as equal.
		return 0;
	}

	/// <summary>
	/// This receives (y, x) from Compare, and it calls CompareHero with its own arguments swapped
	/// back. Heroes therefore sort after other monsters here, unlike every other chain. Ties then
	/// go to more skills first, higher grade first, and lower element value first.
	/// </summary>
	public int CompareTypeSkill(MonsterData xData, MonsterData yData)
	{
		int iCompare = 0;
		iCompare = CompareHero(yData, xData);
		if (iCompare != 0)
		{
			return iCompare;
		}
		iCompare = CompareSkill(xData, yData);
		if (iCompare != 0)
		{
			return iCompare;
		}
		iCompare = CompareGrade(xData, yData);
		if (iCompare != 0)
		{
			return iCompare;
		}
		iCompare = CompareElement(xData, yData);
		if (iCompare != 0)
		{
			return iCompare;
		}
		return iCompare;
	}

	/// <summary>
	/// Main key is the ascending element value. Ties go to heroes first, then higher grade, then
	/// the DNA string.
	/// </summary>
	public int CompareTypeElement(MonsterData xData, MonsterData yData)
	{
		int iCompare = 0;

		iCompare = CompareElement(xData, yData);
		if (iCompare != 0)
		{
			return iCompare;
		}
		iCompare = CompareHero(xData, yData);
		if (iCompare != 0)
		{
			return iCompare;
		}
		iCompare = CompareGrade(xData, yData);
		if (iCompare != 0)
		{
			return iCompare;
		}
		iCompare = CompareAlphabet(xData, yData);
		if (iCompare != 0)
		{
			return iCompare;
		}
		return iCompare;
	}

	/// <summary>
	/// Unlike most chains, this one never reaches CompareAlphabet, so monsters that match on grade,
	/// element and hero status stay tied.
	/// </summary>
	public int CompareTypeGrade(MonsterData xData, MonsterData yData)
	{
		int iCompare = 0;
		
		iCompare = CompareGrade(xData, yData);
		if (iCompare != 0)
		{
			return iCompare;
		}
		iCompare = CompareElement(xData, yData);
		if (iCompare != 0)
		{
			return iCompare;
		}
		iCompare = CompareHero(xData, yData);
		if (iCompare != 0)
		{
			return iCompare;
		}
		return iCompare;
	}

	/// <summary>
	/// Ties after level fall to heroes first, then the ascending element. There is no DNA step.
	/// </summary>
	public int CompareTypeLevel(MonsterData xData, MonsterData yData)
	{
		int iCompare = 0;
		
		iCompare = CompareLv(xData, yData);
		if (iCompare != 0)
		{
			return iCompare;
		}
		iCompare = CompareHero(xData, yData);
		if (iCompare != 0)
		{
			return iCompare;
		}
		iCompare = CompareElement(xData, yData);
		if (iCompare != 0)
		{
			return iCompare;
		}
		return iCompare;
	}
	
	public int CompareTypeHero(MonsterData xData, MonsterData yData)
	{
		int iCompare = 0;
		iCompare = CompareHero(xData, yData);
		if (iCompare != 0)
		{
			return iCompare;
		}
		iCompare = CompareGrade(xData, yData);
		if (iCompare != 0)
		{
			return iCompare;
		}
		iCompare = CompareElement(xData, yData);
		if (iCompare != 0)
		{
			return iCompare;
		}
		iCompare = CompareAlphabet(xData, yData);
		if (iCompare != 0)
		{
			return iCompare;
		}
		return iCompare;
	}
	
	/// <summary>
	/// Monsters whose ViewType is NORMAL come first. The rest of the chain matches the hero sort.
	/// </summary>
	public int CompareTypeNormal(MonsterData xData, MonsterData yData)
	{
		int iCompare = 0;
		iCompare = CompareNormal(xData, yData);
		if (iCompare != 0)
		{
			return iCompare;
		}
		iCompare = CompareGrade(xData, yData);
		if (iCompare != 0)
		{
			return iCompare;
		}
		iCompare = CompareElement(xData, yData);
		if (iCompare != 0)
		{
			return iCompare;
		}
		iCompare = CompareAlphabet(xData, yData);
		if (iCompare != 0)
		{
			return iCompare;
		}
		return iCompare;
	}
	
	/// <summary>
	/// The HP, attack, defence and cost chains share this layout: stat high to low, then heroes
	/// first, grade, element and DNA.
	/// </summary>
	public int CompareTypeHp(MonsterData xData, MonsterData yData)
	{
		int iCompare = 0;
		iCompare = ComplareHp(xData, yData);
		if (iCompare != 0)
		{
			return iCompare;
		}
		iCompare = CompareHero(xData, yData);
		if (iCompare != 0)
		{
			return iCompare;
		}
		iCompare = CompareGrade(xData, yData);
		if (iCompare != 0)
		{
			return iCompare;
		}
		iCompare = CompareElement(xData, yData);
		if (iCompare != 0)
		{
			return iCompare;
		}
		iCompare = CompareAlphabet(xData, yData);
		if (iCompare != 0)
		{
			return iCompare;
		}
		return iCompare;
	}
	
	public int CompareTypeAtk(MonsterData xData, MonsterData yData)
	{
		int iCompare = 0;
		iCompare = CompareAtk(xData, yData);
		if (iCompare != 0)
		{
			return iCompare;
		}
		iCompare = CompareHero(xData, yData);
		if (iCompare != 0)
		{
			return iCompare;
		}
		iCompare = CompareGrade(xData, yData);
		if (iCompare != 0)
		{
			return iCompare;
		}
		iCompare = CompareElement(xData, yData);
		if (iCompare != 0)
		{
			return iCompare;
		}
		iCompare = CompareAlphabet(xData, yData);
		if (iCompare != 0)
		{
			return iCompare;
		}
		return iCompare;
	}
	
	public int CompareTypeDef(MonsterData xData, MonsterData yData)
	{
		int iCompare = 0;
		iCompare = CompareDef(xData, yData);
		if (iCompare != 0)
		{
			return iCompare;
		}
		iCompare = CompareHero(xData, yData);
		if (iCompare != 0)
		{
			return iCompare;
		}
		iCompare = CompareGrade(xData, yData);
		if (iCompare != 0)
		{
			return iCompare;
		}
		iCompare = CompareElement(xData, yData);
		if (iCompare != 0)
		{
			return iCompare;
		}
		iCompare = CompareAlphabet(xData, yData);
		if (iCompare != 0)
		{
			return iCompare;
		}
		return iCompare;
	}
	
	public int CompareTypeCost(MonsterData xData, MonsterData yData)
	{
		int iCompare = 0;
		iCompare = CompareCost(xData, yData);
		if (iCompare != 0)
		{
			return iCompare;
		}
		iCompare = CompareHero(xData, yData);
		if (iCompare != 0)
		{
			return iCompare;
		}
		iCompare = CompareGrade(xData, yData);
		if (iCompare != 0)
		{
			return iCompare;
		}
		iCompare = CompareElement(xData, yData);
		if (iCompare != 0)
		{
			return iCompare;
		}
		iCompare = CompareAlphabet(xData, yData);
		if (iCompare != 0)
		{
			return iCompare;
		}
		return iCompare;
	}

	/// <summary>
	/// Compares the DNA strings one character at a time, parsing each character into a DNA value.
	/// The first pair of differing characters decides the order. The loop runs by x's length and
	/// uses the same index on y, so y's string needs at least that many characters.
	/// </summary>
	public int CompareAlphabet(MonsterData xData, MonsterData yData)
	{	
		string xType = xData.strDnaType;
		string yType = yData.strDnaType;
		
		char[] xWord = xType.ToCharArray();
		char[] yWord = yType.ToCharArray();
		
		for (int i = 0; i < xWord.Length; ++i)
		{
			DNA xdato = ConstData.ParseEnum<DNA>(xWord[i].ToString());
			DNA ydato = ConstData.ParseEnum<DNA>(yWord[i].ToString());
			int iRet = CompareDnaType(xdato, ydato);
			if (iRet != 0)
			{
				return iRet;
			}
		}
		
		return 0;
	}

	public int CompareLv(MonsterData xData, MonsterData yData)
	{	
		return xData.Lv.CompareTo(yData.Lv);
	}
	/// <summary>
	/// The arguments are reversed here. After the swap in Compare, lower element values sort first.
	/// </summary>
	public int CompareElement(MonsterData xData, MonsterData yData)
	{
		int yelement = (int)yData.BaseElement;		
		int xelement = (int)xData.BaseElement;
		return yelement.CompareTo(xelement);
	}
	/// <summary>
	/// These stats are compared after casting to int, so any fractional part does not affect the
	/// order.
	/// </summary>
	public int ComplareHp(MonsterData xData, MonsterData yData)
	{ 
		int yHp = (int)yData.Hp;
		return ((int)xData.Hp).CompareTo(yHp);
	}
	public int CompareAtk(MonsterData xData, MonsterData yData)
	{
		int yAtk = (int)yData.Attack;
		return ((int)xData.Attack).CompareTo(yAtk);
	}
	public int CompareDef(MonsterData xData, MonsterData yData)
	{
		int yDef = (int)yData.Defence;
		return ((int)xData.Defence).CompareTo(yDef);
	}
	
	/// <summary>
	/// Returns 1 only when exactly one of the two is HERO and that one is x, which places the hero
	/// after the other monster in ascending terms.
	/// </summary>
	private int CompareHero(MonsterData xData, MonsterData yData)
	{	
		if (xData.ViewType == yData.ViewType)
		{
			return 0;
		}
		else if (xData.ViewType == MONSTERTYPE.HERO)
		{
			return 1;
		}
		
		return -1;
	}

	private int CompareNormal(MonsterData xData, MonsterData yData)
	{	
		if (xData.ViewType == yData.ViewType)
		{
			return 0;
		}
		else if (xData.ViewType == MONSTERTYPE.NORMAL)
		{
			return 1;
		}
		
		return -1;
	}

	private int CompareGrade(MonsterData xData, MonsterData yData)
	{
		int yGrade = (int)yData.Grade;
		return ((int)xData.Grade).CompareTo(yGrade);		
	}
	
	/// <summary>
	/// Reversed like CompareElement, so lower DNA values sort first once Compare swaps the
	/// arguments.
	/// </summary>
	private int CompareDnaType(DNA xType, DNA yType)
	{			
		int xdata = (int)xType;
		return ((int)yType).CompareTo(xdata);
	}
	
	private int CompareCost(MonsterData xData, MonsterData yData)
	{	
		int yCost = yData.Cost;
		return xData.Cost.CompareTo(yCost);
	}
		
	/// <summary>
	/// Ranks by the number of entries in ContainMonsterSkill, not by which skills they are.
	/// </summary>
	private int CompareSkill(MonsterData xData, MonsterData yData)
	{		
		int ydata = yData.ContainMonsterSkill.Count;		
		return xData.ContainMonsterSkill.Count.CompareTo(ydata);
	}		
	
	/// <summary>
	/// Non-generic path used by ArrayList-style sorts. A value that is not a MonsterInfo throws
	/// InvalidCastException at the cast.
	/// </summary>
	public int Compare( object x, object y )
	{
		return Compare((MonsterInfo)x,(MonsterInfo)y);
	}
}
