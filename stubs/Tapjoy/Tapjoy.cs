// Stand-in for Tapjoy's analytics calls: each one is accepted and records nothing.
namespace TapjoyUnity
{
	/// <summary>
	/// Each call does nothing here; the Tapjoy SDK reports these to its service.
	/// </summary>
	public static class Tapjoy
	{
		public static void SetUserID(string userId)
		{
		}

		public static void SetUserLevel(int userLevel)
		{
		}

		public static void SetUserFriendCount(int friendCount)
		{
		}

		public static void SetUserCohortVariable(int variableIndex, string value)
		{
		}

		public static void TrackPurchase(string productId, string currencyCode, double productPrice, string campaignId)
		{
		}

		public static void TrackPurchaseInAppleAppStore(string productId, string currencyCode, double productPrice, string transactionId, string campaignId)
		{
		}

		public static void TrackEvent(string category, string name, long value)
		{
		}

		public static void TrackEvent(string category, string name, string parameter1, string parameter2, long value)
		{
		}
	}
}
