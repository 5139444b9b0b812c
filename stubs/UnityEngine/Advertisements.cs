// Stand-in for UnityEngine.Advertisements (Unity Ads): always ready; a shown video reports Finished on the next frame.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult
	{
		Failed,
		Skipped,
		Finished
	}

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
		public string gamerSid;
	}

	public static class Advertisement
	{
		public static bool isInitialized { get; private set; }

		public static bool isSupported
		{
			get { return true; }
		}

		public static void Initialize(string gameId)
		{
			isInitialized = true;
		}

		public static void Initialize(string gameId, bool testMode)
		{
			isInitialized = true;
		}

		public static bool IsReady()
		{
			return true;
		}

		public static bool IsReady(string placementId)
		{
			return true;
		}

		public static void Show()
		{
			Show(null, null);
		}

		public static void Show(string placementId)
		{
			Show(placementId, null);
		}

		public static void Show(string placementId, ShowOptions options)
		{
			Engine.Post(() =>
			{
				if (options != null && options.resultCallback != null)
				{
					options.resultCallback(ShowResult.Finished);
				}
			});
		}
	}
}
