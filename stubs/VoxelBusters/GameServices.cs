// Stand-in for VoxelBusters' GameServices: a signed-in local user; achievement reports succeed, the achievements view is written to standard error and closes at once.
using System;
using UnityEngine;

namespace VoxelBusters.NativePlugins
{
	public class GameServices
	{
		public delegate void GameServiceViewClosed(string _error);

		public LocalUser LocalUser { get; } = new LocalUser();

		public void ShowAchievementsUI(GameServiceViewClosed onCompletion)
		{
			Console.Error.WriteLine("[game centre] achievements");
			if (onCompletion != null)
			{
				Engine.Post(() => onCompletion(null));
			}
		}

		/// <summary>
		/// Ignores globalID and pointsScored and always posts success, whereas the real plugin
		/// reports the progress to the platform's game service.
		/// </summary>
		public void ReportProgressWithGlobalID(string globalID, int pointsScored, Action<bool, string> onCompletion)
		{
			if (onCompletion != null)
			{
				Engine.Post(() => onCompletion(true, null));
			}
		}
	}

	public class LocalUser
	{
		public string Identifier
		{
			get { return "G:" + SystemInfo.deviceUniqueIdentifier; }
		}

		public void Authenticate(Action<bool, string> onCompletion)
		{
			Engine.Post(() =>
			{
				if (onCompletion != null)
				{
					onCompletion(true, null);
				}
			});
		}
	}

	public class IDContainer
	{
		readonly string globalID;

		public IDContainer(string globalID)
		{
			this.globalID = globalID;
		}

		public string GetGlobalID()
		{
			return globalID;
		}
	}

	public static class NPSettings
	{
		public static class GameServicesSettings
		{
			public static IDContainer[] AchievementIDCollection = new IDContainer[]
			{
				new IDContainer("research"),
				new IDContainer("join_research"),
				new IDContainer("purchase_assist"),
				new IDContainer("gacha"),
				new IDContainer("have_hero")
			};
		}
	}
}
