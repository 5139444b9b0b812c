// Stand-in for the game's server: one v1 request (path, form fields, access token) and the refusal a request can get.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Text.Json.Nodes;

namespace GameServerStub
{
	class Request
	{
		public string Method;
		public string Path;
		public string Token;
		public Dictionary<string, string> Form = new Dictionary<string, string>();
		public User User;
		public Dictionary<string, int> Acv;
		public List<int> NewDna = new List<int>(), NewMonsters = new List<int>();

		public Request(HttpListenerRequest http, string path)
		{
			Method = http.HttpMethod;
			Path = path.TrimEnd('/');
			Token = http.Headers["X-ctf-access-token"] ?? string.Empty;
			string body = new StreamReader(http.InputStream, Encoding.UTF8).ReadToEnd();
			foreach (string pair in body.Split('&', StringSplitOptions.RemoveEmptyEntries))
			{
				int eq = pair.IndexOf('=');
				string key = eq < 0 ? pair : pair.Substring(0, eq);
				string value = eq < 0 ? string.Empty : pair.Substring(eq + 1);
				Form[WebUtility.UrlDecode(key)] = WebUtility.UrlDecode(value);
			}
		}

		public string Field(string key)
		{
			string value;
			return Form.TryGetValue(key, out value) ? value : string.Empty;
		}

		public int Int(string key, int fallback = 0)
		{
			int value;
			return int.TryParse(Field(key), out value) ? value : fallback;
		}

		// The ids of a field such as dna={"dna":[1,2]} or monster={"monster":[3]}.
		public List<int> Ids(string key)
		{
			List<int> ids = new List<int>();
			string text = Field(key);
			if (text.Length == 0)
			{
				return ids;
			}
			foreach (JsonNode id in JsonNode.Parse(text)[key].AsArray())
			{
				ids.Add((int)id);
			}
			return ids;
		}
	}

	// A request the user's state refuses: answered with HTTP 400 (the client's fail path; it reads no body) and the reason as text.
	class Refused : Exception
	{
		public Refused(string message) : base(message)
		{
		}
	}
}
