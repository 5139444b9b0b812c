/*
 * Rebuilds DataManager's DicPvpPattern from a JSON object whose keys Product1 to Product6 each map
 * numbered entries to lists of records with Time, Normal and Hero values. Each product found
 * becomes one ProductPattern holding a list of PvpPattern lists, stored under the product's
 * 1-based number. Fields missing from a record keep the PvpPattern defaults.
 */
using UnityEngine;
using MiniJSON;
using System.Collections.Generic;

public class ParsingPvpPattern : ParsingBase {
	public ParsingPvpPattern():base() {}

	public override void Parse(string strContent)
	{
		Dictionary<string,object> dicData = Json.Deserialize( strContent ) as Dictionary<string,object>;

		string[] strProduct = new string[6] { "Product1", "Product2", "Product3", "Product4", "Product5", "Product6" };
		Singleton<DataManager>.Instance.DicPvpPattern.Clear();
		for( int i=0; i<strProduct.Length; ++i ) {
			string strKey = strProduct[i];
			if( true == dicData.ContainsKey(strKey) ) {
				Dictionary<string,object> dic = dicData[strKey] as Dictionary<string,object>;
				ProductPattern proPattern = new ProductPattern();
				// Only keys "1" to "50" are read, in number order, and absent numbers are skipped,
				// so keys "1" and "3" land at ListPattern indexes 0 and 1.
				for( int iPattern=1; iPattern<=50; ++iPattern ) {
					if( true == dic.ContainsKey(iPattern.ToString()) ) {
						List<object> listObj = dic[iPattern.ToString()] as List<object>;
						List<PvpPattern> listPattern = new List<PvpPattern>();
						for( int iCount=0; iCount<listObj.Count; ++iCount ) {
							PvpPattern pattern = new PvpPattern();
							Dictionary<string,object> dicPtn = listObj[iCount] as Dictionary<string,object>;
							if( dicPtn.ContainsKey("Time") ) {
								pattern.Time = JsonUtil.GetFloatValue( dicPtn, "Time" );
							}
							if( dicPtn.ContainsKey("Normal") ) {
								pattern.Normal = JsonUtil.GetIntValue( dicPtn, "Normal" );
							}
							if( dicPtn.ContainsKey("Hero") ) {
								pattern.Hero = JsonUtil.GetIntValue( dicPtn, "Hero" );
							}
							listPattern.Add( pattern );
						}
						proPattern.ListPattern.Add( listPattern );
					}
				}
				// Using i+1 makes Product1 key 1. A product missing from the JSON leaves no entry,
				// because the dictionary was cleared before the loop.
				Singleton<DataManager>.Instance.DicPvpPattern[i+1] = proPattern;
			}
		}
	}
}
