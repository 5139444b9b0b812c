/*
 * Downloads run as coroutines that fill a cache keyed "url@version" and report through the
 * WWWObject's flags and callbacks; getAssetBundle reads that cache, and the two unload calls drop
 * entries and unload bundles. Both unload calls finish their work before returning, so the
 * enumerator they give back is empty.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// Downloads asset bundles (WWW.LoadFromCacheOrDownload) and keeps each one by address and version.
public static class AssetBundleManager
{
	static Dictionary<string, AssetBundle> DicAssetBundle = new Dictionary<string, AssetBundle>();

	/// <summary>
	/// E.g. ("a.unity3d", 3) gives "a.unity3d@3"; the same url at another version is a separate
	/// entry.
	/// </summary>
	static string MakeKey(string url, int version)
	{
		return url + "@" + version.ToString();
	}

	// Callers also call Unload without StartCoroutine, so the work is done at once.
	static IEnumerator Done()
	{
		yield break;
	}

	public static AssetBundle getAssetBundle(string url, int version)
	{
		AssetBundle aBundle = null;
		DicAssetBundle.TryGetValue(MakeKey(url, version), out aBundle);
		return aBundle;
	}

	public static IEnumerator downloadAssetBundle(WWWObject wObj)
	{
		string strKey = MakeKey(wObj.strPath, wObj.iVer);
		wObj.OnAsset = true;

		// A cached bundle skips the download, and OnLoad and CallBack follow at once.
		if (false == DicAssetBundle.ContainsKey(strKey))
		{
			WWW www = WWW.LoadFromCacheOrDownload(wObj.strPath, wObj.iVer, wObj.uCrc);
			wObj.www = www;
			yield return www;

			// On failure OnLoad is left unchanged and CallBack is not called.
			if (false == string.IsNullOrEmpty(www.error) || null == www.assetBundle)
			{
				D.log("AssetBundle fail : " + wObj.strPath + " " + www.error);
				wObj.OnFail = true;
				if (null != wObj.CallBackFail)
				{
					wObj.CallBackFail(wObj);
				}
				yield break;
			}
			DicAssetBundle[strKey] = www.assetBundle;
		}

		wObj.OnLoad = true;
		wObj.OnFail = false;
		if (null != wObj.CallBack)
		{
			wObj.CallBack();
		}
	}

	public static IEnumerator Unload(string url, int version, bool allObjects)
	{
		string strKey = MakeKey(url, version);
		AssetBundle aBundle = null;
		if (DicAssetBundle.TryGetValue(strKey, out aBundle))
		{
			DicAssetBundle.Remove(strKey);
			if (null != aBundle)
			{
				aBundle.Unload(allObjects);
			}
		}
		return Done();
	}

	public static IEnumerator UnloadAsset(AssetBundle aBundle)
	{
		List<string> listKey = new List<string>();
		// Keys are collected first because removing from a Dictionary while enumerating it throws.
		foreach (KeyValuePair<string, AssetBundle> pair in DicAssetBundle)
		{
			if (pair.Value == aBundle)
			{
				listKey.Add(pair.Key);
			}
		}
		for (int i = 0; i < listKey.Count; ++i)
		{
			DicAssetBundle.Remove(listKey[i]);
		}
		if (null != aBundle)
		{
			aBundle.Unload(false);
		}
		return Done();
	}
}
