// Stand-in for VoxelBusters' NotificationService: local notifications are accepted and given an id, nothing is shown.
using System;

namespace VoxelBusters.NativePlugins
{
	[Flags]
	public enum NotificationType
	{
		Badge = 1,
		Sound = 2,
		Alert = 4
	}

	public class NotificationService
	{
		public void RegisterNotificationTypes(NotificationType types)
		{
		}

		public void CancelAllLocalNotification()
		{
		}

		public string ScheduleLocalNotification(CrossPlatformNotification notification)
		{
			return Guid.NewGuid().ToString("N");
		}
	}
}
