// Stand-in for BestHTTP's HTTPManager: the default connect timeout of new requests.
using System;

namespace BestHTTP
{
	public static class HTTPManager
	{
		public static TimeSpan ConnectTimeout = TimeSpan.FromSeconds(20);
	}
}
