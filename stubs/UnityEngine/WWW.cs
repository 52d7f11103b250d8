// Stand-in for UnityEngine.WWW: a download over real HTTP (HttpClient), from a file:// URL or from a file in the
// installed package (jar:file://<package>!/<entry>, the package being a folder here), running in the background;
// coroutines wait for it; while the device has no network (EngineHost.NetworkOff) an HTTP request fails. Its texture
// and asset bundle are blank placeholders made from the bytes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
	/// <summary>
	/// Fetches a URL on a background task: file and package URLs are read from disk, other URLs go
	/// over HTTP unless EngineHost reports no network. Reading error or bytes waits for that task
	/// to end.
	/// </summary>
	public sealed class WWW : IDisposable
	{
		static readonly HttpClient http = new HttpClient();
		readonly CancellationTokenSource cancel = new CancellationTokenSource();
		readonly Task task;
		byte[] data = new byte[0];
		string failure;

		public WWW(string url) : this(url, null, null) { }

		public WWW(string url, WWWForm form) : this(url, form.data, form.headers) { }

		WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			this.url = url;
			task = Task.Run(() => Fetch(postData, headers));
		}

		async Task Fetch(byte[] postData, Dictionary<string, string> headers)
		{
			try
			{
				if (url.StartsWith("file://"))
				{
					data = File.ReadAllBytes(new Uri(url).LocalPath);
					return;
				}
				if (url.StartsWith("jar:file://"))
				{
					int entry = url.IndexOf("!/");
					data = File.ReadAllBytes(Path.Combine(new Uri(url.Substring(4, entry - 4)).LocalPath, url.Substring(entry + 2)));
					return;
				}
				if (EngineHost.NetworkOff)
				{
					failure = "Could not resolve host: " + new Uri(url).Host;
					return;
				}
				HttpRequestMessage request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
				if (postData != null)
				{
					request.Content = new ByteArrayContent(postData);
					foreach (KeyValuePair<string, string> h in headers)
						request.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
				}
				HttpResponseMessage response = await http.SendAsync(request, cancel.Token);
				data = await response.Content.ReadAsByteArrayAsync();
				foreach (KeyValuePair<string, IEnumerable<string>> h in response.Headers.Concat(response.Content.Headers))
					responseHeaders[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
				if (!response.IsSuccessStatusCode)
					failure = (int)response.StatusCode + " " + response.ReasonPhrase;
			}
			catch (Exception e)
			{
				failure = e is FileNotFoundException || e is DirectoryNotFoundException ? "Couldn't open file " + url : e.Message;
			}
		}

		/// <summary>
		/// This stub ignores the version and caches nothing, unlike Unity, which caches by version.
		/// </summary>
		public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url); }

		public string url { get; private set; }
		public bool isDone { get { return task.IsCompleted; } }
		/// <summary>
		/// This stub gives only 0 or 1, where Unity reports fractional download progress.
		/// </summary>
		public float progress { get { return isDone ? 1f : 0f; } }
		public ThreadPriority threadPriority { get; set; }
		public Dictionary<string, string> responseHeaders { get; } = new Dictionary<string, string>();

		public string error
		{
			get
			{
				task.Wait();
				return failure;
			}
		}

		public byte[] bytes
		{
			get
			{
				task.Wait();
				return data;
			}
		}

		public string text { get { return Encoding.UTF8.GetString(bytes); } }

		public Texture2D texture
		{
			get
			{
				byte[] b = bytes;
				bool png = b.Length > 24 && b[1] == 'P' && b[2] == 'N' && b[3] == 'G';
				return png ? new Texture2D(BigEndian(b, 16), BigEndian(b, 20)) : new Texture2D(8, 8);
			}
		}

		static int BigEndian(byte[] b, int at) { return b[at] << 24 | b[at + 1] << 16 | b[at + 2] << 8 | b[at + 3]; }

		public AssetBundle assetBundle
		{
			get { return error == null ? new AssetBundle { name = Path.GetFileNameWithoutExtension(new Uri(url).AbsolutePath) } : null; }
		}

		public void Dispose() { cancel.Cancel(); }
	}
}
