// Stand-in of the Unity engine, for running the project without Unity.
using System;
using System.IO;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
	public class WWW : IDisposable
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		readonly string _url;
		byte[] _bytes = new byte[0];
		string _error;
		volatile bool _done;
		AssetBundle _assetBundle;
		bool _assetBundleRead;

		public WWW(string url)
		{
			_url = url;
			if (url.StartsWith("file://"))
			{
				string path = url.Substring("file://".Length).Split('?')[0];
				if (File.Exists(path))
					_bytes = File.ReadAllBytes(path);
				else
					_error = "Couldn't open file " + path;
				_done = true;
			}
			else
				Get();
		}

		async void Get()
		{
			try
			{
				using (HttpResponseMessage response = await client.GetAsync(_url))
				{
					byte[] body = await response.Content.ReadAsByteArrayAsync();
					if (!response.IsSuccessStatusCode)
						_error = (int)response.StatusCode + " " + response.ReasonPhrase;
					_bytes = body;
				}
			}
			catch (Exception e)
			{
				_error = e.Message;
			}
			_done = true;
		}

		public string url { get { return _url; } }
		public bool isDone { get { return _done; } }
		/// <summary>
		/// Only 0 or 1 here; Unity's WWW reports fractional progress during a download.
		/// </summary>
		public float progress { get { return _done ? 1 : 0; } }
		public string error { get { return _done ? _error : null; } }
		public byte[] bytes { get { return _done ? _bytes : new byte[0]; } }
		public string text { get { return Decode(bytes); } }

		public AssetBundle assetBundle
		{
			get
			{
				if (!_assetBundleRead && _done && _error == null)
				{
					_assetBundleRead = true;
					_assetBundle = AssetBundle.CreateFromMemoryImmediate(_bytes);
				}
				return _assetBundle;
			}
		}

		public void Dispose()
		{
		}

		internal static string Decode(byte[] bytes)
		{
			return Encoding.UTF8.GetString(bytes).TrimStart('\uFEFF');
		}

		public static string EscapeURL(string s)
		{
			return Uri.EscapeDataString(s).Replace("%20", "+");
		}

		public static string UnEscapeURL(string s)
		{
			return Uri.UnescapeDataString(s.Replace('+', ' '));
		}

		public static WWW LoadFromCacheOrDownload(string url, int version)
		{
			// The version is ignored and nothing is cached; Unity keeps the bundle in its cache
			// and reloads it from there when the version matches.
			return new WWW(url);
		}
	}

	public static class Caching
	{
		public static bool enabled = true;
		public static bool ready = true;
		public static long spaceFree = 1L << 30;
		public static long spaceOccupied = 0;

		public static bool CleanCache()
		{
			return true;
		}
	}
}
