/*
 * Orders DnaInfo items for sorting through either the generic or the non-generic comparer
 * interface. The m_eState field picks which key comes first: element, grade, skill or type,
 * followed by the remaining keys as tie-breakers in a fixed order. Grade, element and type compare
 * the underlying enum integers in ascending order. The skill key puts items that have a Skill
 * ahead of those without one.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SortDna : IComparer, IComparer<DnaInfo>
{
	public DnaSortState m_eState;

	public int Compare( object x, object y )
	{
		// Both arguments are cast, so anything other than a DnaInfo throws InvalidCastException.
		return Compare((DnaInfo)x, (DnaInfo)y);
	}
	
	public int Compare(DnaInfo x, DnaInfo y)
	{
		// Any m_eState value not checked below returns 0, so every pair is treated as equal.
		if (m_eState == DnaSortState.ELEMENT)
		{
			return CompareTypeElement(x, y);
		}
		if (m_eState == DnaSortState.Grade)
		{
			return CompareTypeGrade(x, y);
		}
		if (m_eState == DnaSortState.Skill)
		{
			return CompareTypeSkill(x, y);
		}
		if (m_eState == DnaSortState.Type)
		{
			return CompareTypeDna(x, y);
		}
		return 0;
	}

	/// <summary>
	/// Compares element, then grade, type and skill, and returns 0 only when all four tie.
	/// </summary>
	public int CompareTypeElement(DnaInfo x, DnaInfo y)
	{
		int iCompare = 0;
		
		iCompare = CompareElement(x, y);
		if (iCompare != 0)
		{
			return iCompare;
		}
		iCompare = CompareGrade(x, y);
		if (iCompare != 0)
		{
			return iCompare;
		}
		iCompare = CompareType(x, y);
		if (iCompare != 0)
		{
			return iCompare;
		}
		iCompare = CompareSkill(x, y);
		if (iCompare != 0)
		{
			return iCompare;
		}
		return iCompare;
	}

	public int CompareTypeGrade(DnaInfo x, DnaInfo y)
	{
		int iCompare = 0;
		
		iCompare = CompareGrade(x, y);
		if (iCompare != 0)
		{
			return iCompare;
		}
		iCompare = CompareElement(x, y);
		if (iCompare != 0)
		{
			return iCompare;
		}
		iCompare = CompareType(x, y);
		if (iCompare != 0)
		{
			return iCompare;
		}
		iCompare = CompareSkill(x, y);
		if (iCompare != 0)
		{
			return iCompare;
		}
		return iCompare;
	}

	public int CompareTypeSkill(DnaInfo x, DnaInfo y)
	{
		int iCompare = 0;
		
		iCompare = CompareSkill(x, y);
		if (iCompare != 0)
		{
			return iCompare;
		}
		iCompare = CompareGrade(x, y);
		if (iCompare != 0)
		{
			return iCompare;
		}
		iCompare = CompareElement(x, y);
		if (iCompare != 0)
		{
			return iCompare;
		}
		iCompare = CompareType(x, y);
		if (iCompare != 0)
		{
			return iCompare;
		}
		return iCompare;
	}

	public int CompareTypeDna(DnaInfo x, DnaInfo y)
	{
		int iCompare = 0;
		
		iCompare = CompareType(x, y);
		if (iCompare != 0)
		{
			return iCompare;
		}
		iCompare = CompareGrade(x, y);
		if (iCompare != 0)
		{
			return iCompare;
		}
		iCompare = CompareElement(x, y);
		if (iCompare != 0)
		{
			return iCompare;
		}
		iCompare = CompareSkill(x, y);
		if (iCompare != 0)
		{
			return iCompare;
		}
		return iCompare;
	}

	public int CompareGrade( DnaInfo x, DnaInfo y)
	{	
		int yGrade = (int)y.eStar;		
		return ((int)x.eStar).CompareTo(yGrade);		
	}

	public int CompareElement(DnaInfo x, DnaInfo y)
	{		
		int yElement = (int)y.eElement;
		return ((int)x.eElement).CompareTo(yElement);		
	}

	public int CompareSkill(DnaInfo x, DnaInfo y)
	{
		int xSkill = 0;
		int ySkill = 0;
		
		if (x.Skill != null)
		{
			xSkill = 1;
		}
		if (y.Skill != null)
		{
			ySkill = 1;
		}

		// The arguments are reversed so that having a Skill sorts first. If x has a Skill (1) and
		// y has none (0), 0.CompareTo(1) gives -1 and x goes before y.
		return ySkill.CompareTo(xSkill);
	}

	public int CompareType(DnaInfo x, DnaInfo y)
	{
		int yType = (int)y.eDna;
		return ((int)x.eDna).CompareTo(yType);		
	}
}
