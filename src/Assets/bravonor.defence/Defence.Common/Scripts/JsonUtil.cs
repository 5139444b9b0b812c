using System.Collections.Generic;
using System.Globalization;

// Reads MiniJSON values (long, double, string, bool, List<object>) as the type asked for;
// a missing key gives the default (0, false, empty string, empty list).
public static class JsonUtil
{
	static object GetValue(Dictionary<string, object> dict, string strKey)
	{
		object oValue = null;
		if (null != dict)
		{
			dict.TryGetValue(strKey, out oValue);
		}
		return oValue;
	}

	static double ToDouble(object oValue)
	{
		if (oValue is bool)
		{
			return (bool)oValue ? 1.0 : 0.0;
		}
		if (oValue is string)
		{
			double dValue = 0.0;
			double.TryParse((string)oValue, NumberStyles.Float, CultureInfo.InvariantCulture, out dValue);
			return dValue;
		}
		return System.Convert.ToDouble(oValue, CultureInfo.InvariantCulture);
	}

	public static long GetLongValue(Dictionary<string, object> dict, string strKey)
	{
		object oValue = GetValue(dict, strKey);
		if (null == oValue)
		{
			return 0;
		}
		if (oValue is long)
		{
			return (long)oValue;
		}
		long lValue = 0;
		if (oValue is string && long.TryParse((string)oValue, NumberStyles.Integer, CultureInfo.InvariantCulture, out lValue))
		{
			return lValue;
		}
		return (long)ToDouble(oValue);
	}

	public static int GetIntValue(Dictionary<string, object> dict, string strKey)
	{
		// A long outside int range wraps in an unchecked context: 4294967297 gives 1.
		return (int)GetLongValue(dict, strKey);
	}

	public static float GetFloatValue(Dictionary<string, object> dict, string strKey)
	{
		object oValue = GetValue(dict, strKey);
		if (null == oValue)
		{
			return 0.0f;
		}
		return (float)ToDouble(oValue);
	}

	public static bool GetBoolValue(Dictionary<string, object> dict, string strKey)
	{
		object oValue = GetValue(dict, strKey);
		if (null == oValue)
		{
			return false;
		}
		if (oValue is bool)
		{
			return (bool)oValue;
		}
		if (oValue is string)
		{
			bool bValue = false;
			if (bool.TryParse((string)oValue, out bValue))
			{
				return bValue;
			}
		}
		return 0.0 != ToDouble(oValue);
	}

	public static string GetStringValue(Dictionary<string, object> dict, string strKey)
	{
		object oValue = GetValue(dict, strKey);
		if (null == oValue)
		{
			return string.Empty;
		}
		return System.Convert.ToString(oValue, CultureInfo.InvariantCulture);
	}

	public static List<object> GetListValue(Dictionary<string, object> dict, string strKey)
	{
		// Any value that is not a list, such as a string, also gives a new empty list.
		List<object> listValue = GetValue(dict, strKey) as List<object>;
		if (null == listValue)
		{
			listValue = new List<object>();
		}
		return listValue;
	}
}
