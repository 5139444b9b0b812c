// Stand-in for UnityEngine.WWW, WWWForm, AssetBundle and AssetBundleRequest: real HTTP (System.Net.Http) delivered on the frame loop; a bundle is a zip of text assets.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : IDisposable
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
		AssetBundle bundle;
		bool bundleRead;

		public WWW(string url) : this(url, null, null)
		{
		}

		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			Task<(byte[], string)> task = Fetch(url, postData, headers);
			Engine.Track(task, () =>
			{
				(byte[] body, string failure) = task.Result;
				bytes = body ?? new byte[0];
				error = failure;
				isDone = true;
			});
		}

		static async Task<(byte[], string)> Fetch(string url, byte[] postData, Dictionary<string, string> headers)
		{
			try
			{
				if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
				{
					return (await File.ReadAllBytesAsync(new Uri(url).LocalPath).ConfigureAwait(false), null);
				}
				HttpRequestMessage message = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
				if (postData != null)
				{
					message.Content = new ByteArrayContent(postData);
					message.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
				}
				if (headers != null)
				{
					foreach (KeyValuePair<string, string> h in headers)
					{
						if (!message.Headers.TryAddWithoutValidation(h.Key, h.Value) && message.Content != null)
						{
							message.Content.Headers.Remove(h.Key);
							message.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
						}
					}
				}
				using (HttpResponseMessage response = await client.SendAsync(message).ConfigureAwait(false))
				{
					byte[] body = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
					string failure = response.IsSuccessStatusCode ? null : (int)response.StatusCode + " " + response.ReasonPhrase;
					return (body, failure);
				}
			}
			catch (Exception e)
			{
				return (null, e.GetBaseException().Message);
			}
		}

		public bool isDone { get; private set; }
		public string error { get; private set; }
		public byte[] bytes { get; private set; }

		/// <summary>
		/// Always a new 2 by 2 texture whatever was fetched, whereas Unity's decodes the downloaded
		/// bytes as a PNG or JPG image.
		/// </summary>
		public Texture2D texture
		{
			get { return new Texture2D(2, 2); }
		}

		public AssetBundle assetBundle
		{
			get
			{
				if (!bundleRead && isDone && error == null)
				{
					bundleRead = true;
					bundle = AssetBundle.LoadFromMemory(bytes);
				}
				return bundle;
			}
		}

		/// <summary>
		/// Does nothing, whereas Unity's Dispose aborts a download still running and frees its
		/// data.
		/// </summary>
		public void Dispose()
		{
		}

		/// <summary>
		/// version and crc are ignored and nothing is cached, so each call fetches again, unlike
		/// Unity's, which keeps bundles cached by version.
		/// </summary>
		public static WWW LoadFromCacheOrDownload(string url, int version, uint crc)
		{
			return new WWW(url);
		}

		public static string EscapeURL(string s)
		{
			return Uri.EscapeDataString(s ?? "").Replace("%20", "+");
		}
	}

	public class WWWForm
	{
		readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value)
		{
			fields.Add(new KeyValuePair<string, string>(fieldName, value ?? ""));
		}

		public void AddField(string fieldName, int i)
		{
			AddField(fieldName, i.ToString(System.Globalization.CultureInfo.InvariantCulture));
		}

		public byte[] data
		{
			get
			{
				return Encoding.UTF8.GetBytes(string.Join("&", fields.Select(f => WWW.EscapeURL(f.Key) + "=" + WWW.EscapeURL(f.Value))));
			}
		}
	}

	public class AssetBundle : Object
	{
		readonly Dictionary<string, byte[]> entries = new Dictionary<string, byte[]>(StringComparer.OrdinalIgnoreCase);

		/// <summary>
		/// Accepts only a zip of files, not Unity's bundle format, and LoadAsset then yields text
		/// assets only.
		/// </summary>
		public static AssetBundle LoadFromMemory(byte[] binary)
		{
			try
			{
				AssetBundle bundle = new AssetBundle();
				using (ZipArchive zip = new ZipArchive(new MemoryStream(binary), ZipArchiveMode.Read))
				{
					foreach (ZipArchiveEntry entry in zip.Entries)
					{
						if (entry.FullName.EndsWith("/"))
						{
							continue;
						}
						using (Stream s = entry.Open())
						using (MemoryStream m = new MemoryStream())
						{
							s.CopyTo(m);
							bundle.entries[entry.FullName] = m.ToArray();
						}
					}
				}
				return bundle;
			}
			catch (Exception e)
			{
				Debug.LogError("The asset bundle couldn't be read: " + e.Message);
				return null;
			}
		}

		byte[] Find(string name)
		{
			byte[] data;
			if (entries.TryGetValue(name, out data))
			{
				return data;
			}
			foreach (KeyValuePair<string, byte[]> pair in entries)
			{
				string file = Path.GetFileName(pair.Key);
				if (string.Equals(file, name, StringComparison.OrdinalIgnoreCase)
					|| string.Equals(Path.GetFileNameWithoutExtension(file), name, StringComparison.OrdinalIgnoreCase)
					|| string.Equals(Path.ChangeExtension(pair.Key, null), name, StringComparison.OrdinalIgnoreCase))
				{
					return pair.Value;
				}
			}
			return null;
		}

		public Object LoadAsset(string name, Type type)
		{
			byte[] data = Find(name);
			if (data == null || !type.IsAssignableFrom(typeof(TextAsset)))
			{
				return null;
			}
			TextAsset asset = new TextAsset(data);
			asset.name = Path.GetFileNameWithoutExtension(name);
			return asset;
		}

		public AssetBundleRequest LoadAssetAsync(string name, Type type)
		{
			AssetBundleRequest request = new AssetBundleRequest();
			request.asset = LoadAsset(name, type);
			request.isDone = true;
			request.progress = 1f;
			return request;
		}

		public AssetBundleRequest LoadAssetAsync<T>(string name) where T : Object
		{
			return LoadAssetAsync(name, typeof(T));
		}

		/// <summary>
		/// unloadAllLoadedObjects is ignored: text assets already handed out stay alive, while
		/// Unity with true destroys them.
		/// </summary>
		public void Unload(bool unloadAllLoadedObjects)
		{
			entries.Clear();
			destroyed = true;
		}
	}

	public class AssetBundleRequest : AsyncOperation
	{
		public Object asset { get; internal set; }
	}
}
