/*
 * Sorts helpers by how close their level is to iUserLv, nearest first: with iUserLv 20, level 18
 * (gap 2) comes before level 25 (gap 5).
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class SortHelpList : IComparer, IComparer<HelperInfo>
{		
	public int iUserLv;

	public int Compare(HelperInfo x, HelperInfo y)
	{				
		int xDiff = Math.Abs(iUserLv - x.iLv);
		int yDiff = Math.Abs(iUserLv - y.iLv);
		return xDiff.CompareTo(yDiff);
	}
		
	public int Compare(object x, object y)
	{
		return Compare((HelperInfo)x,(HelperInfo)y);		
	}
}
