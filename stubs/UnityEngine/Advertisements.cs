// Stand-in for UnityEngine.Advertisements (Unity Ads): always ready; a shown video reports Finished on the next frame.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult
	{
		Failed,
		Finished
	}

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		public static void Initialize(string gameId)
		{
		}

		public static bool IsReady(string placementId)
		{
			return true;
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
