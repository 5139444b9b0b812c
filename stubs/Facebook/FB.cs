// Stand-in for the Facebook SDK's FB: initialising succeeds, log-in reports a signed-in local user, an app request reports it was sent.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
	public delegate void FacebookDelegate<T>(T result) where T : IResult;

	public static class FB
	{
		public static bool IsInitialized { get; private set; }

		public static void Init()
		{
			IsInitialized = true;
		}

		/// <summary>
		/// Signs in at once, with no dialog, as "local-user" with a new token each call; the
		/// Facebook SDK asks the user and can report a cancel or an error.
		/// </summary>
		public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
		{
			Result result = new Result();
			result.RawResult = "{\"user_id\":\"" + result.UserId + "\",\"access_token\":\"" + result.AccessToken + "\"}";
			Answer(callback, result);
		}

		public static void AppRequest(string message, IEnumerable<string> to, IEnumerable<object> filters, IEnumerable<string> excludeIds, int? maxRecipients, string data, string title, FacebookDelegate<IAppRequestResult> callback)
		{
			Result result = new Result();
			result.RequestID = Guid.NewGuid().ToString("N");
			result.RawResult = "{\"request\":\"" + result.RequestID + "\",\"to\":[]}";
			Answer(callback, result);
		}

		static void Answer<T>(FacebookDelegate<T> callback, T result) where T : IResult
		{
			if (callback != null)
			{
				Engine.Post(() => callback(result));
			}
		}

		class Result : ILoginResult, IAppRequestResult
		{
			public string Error { get; set; }
			public bool Cancelled { get; set; }
			public string RawResult { get; set; }
			public string RequestID { get; set; }
			public string UserId { get; } = "local-user";
			public string AccessToken { get; } = Guid.NewGuid().ToString("N");
		}
	}
}
