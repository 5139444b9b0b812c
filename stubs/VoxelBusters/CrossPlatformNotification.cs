// Stand-in for VoxelBusters' CrossPlatformNotification: the fields of a local notification.
using System;
using System.Collections;

namespace VoxelBusters.NativePlugins
{
	public enum eNotificationRepeatInterval
	{
		/// <summary>
		/// Only NONE exists here. The plugin's enum also has repeat intervals such as DAY.
		/// </summary>
		NONE
	}

	public class CrossPlatformNotification
	{
		public string AlertBody { get; set; }
		public DateTime FireDate { get; set; }
		public eNotificationRepeatInterval RepeatInterval { get; set; }
		public string SoundName { get; set; }
		public IDictionary UserInfo { get; set; }
		public iOSSpecificProperties iOSProperties { get; set; }
		public AndroidSpecificProperties AndroidProperties { get; set; }

		public class iOSSpecificProperties
		{
			public bool HasAction { get; set; }
			public string AlertAction { get; set; }
		}

		public class AndroidSpecificProperties
		{
			public string ContentTitle { get; set; }
			public string TickerText { get; set; }
			public string LargeIcon { get; set; }
		}
	}
}
