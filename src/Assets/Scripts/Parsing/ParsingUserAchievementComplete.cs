/*
 * Replaces the achievement manager's cleared-achievement ids with the server's
 * "achievement_completes" array; without that key the existing list is kept.
 */
using UnityEngine;
using System.Collections.Generic;

public class ParsingUserAchievementComplete  {
	public ParsingUserAchievementComplete(Dictionary<string, object> dict){
		if(dict.ContainsKey("achievement_completes")) {
			ControlAchievement Mgr = Singleton<GameManager>.Instance.MgrAchievement;
			Mgr.ListClearAchievement.Clear();
			List<object> objList = (List<object>)dict ["achievement_completes"];
			for (int i = 0; i < objList.Count; i++) {
				// The boxed number must be unboxed as long first; unboxing it straight to int
				// throws InvalidCastException.
				int idata = (int)((long)objList[i]);
				Mgr.ListClearAchievement.Add(idata);
			}
		}
	}
}
