// Stand-in for Unity's UnityEngine.WWW and WWWForm: the request is made synchronously in the constructor (http(s) and file://).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
	public class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		internal readonly List<(string field, byte[] data, string fileName, string mime)> files = new List<(string, byte[], string, string)>();

		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }
		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
		public void AddBinaryData(string fieldName, byte[] contents) { AddBinaryData(fieldName, contents, "file.dat", "application/octet-stream"); }
		public void AddBinaryData(string fieldName, byte[] contents, string fileName) { AddBinaryData(fieldName, contents, fileName, "application/octet-stream"); }
		public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType) { files.Add((fieldName, contents, fileName, mimeType)); }

		public Dictionary<string, string> headers
		{
			get { return new Dictionary<string, string> { { "Content-Type", files.Count > 0 ? "multipart/form-data" : "application/x-www-form-urlencoded" } }; }
		}

		/// <summary>The url-encoded body (as Unity sends a form without files).</summary>
		public byte[] data
		{
			get
			{
				StringBuilder sb = new StringBuilder();
				foreach (KeyValuePair<string, string> kv in fields)
				{
					if (sb.Length > 0)
						sb.Append('&');
					sb.Append(WWW.EscapeURL(kv.Key)).Append('=').Append(WWW.EscapeURL(kv.Value));
				}
				return Encoding.UTF8.GetBytes(sb.ToString());
			}
		}

		internal HttpContent ToContent()
		{
			if (files.Count == 0)
			{
				ByteArrayContent content = new ByteArrayContent(data);
				content.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("application/x-www-form-urlencoded");
				return content;
			}
			MultipartFormDataContent multi = new MultipartFormDataContent();
			foreach (KeyValuePair<string, string> kv in fields)
				multi.Add(new StringContent(kv.Value), kv.Key);
			foreach (var f in files)
			{
				ByteArrayContent part = new ByteArrayContent(f.data);
				part.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue(f.mime);
				multi.Add(part, f.field, f.fileName);
			}
			return multi;
		}
	}

	public class WWW : IDisposable
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(5) };

		byte[] data = new byte[0];
		string textCache;
		Texture2D textureCache;
		AssetBundle bundleCache;

		public string url { get; private set; }
		public string error { get; private set; }
		/// <summary>
		/// Fetching happens in the constructor, so isDone and progress always read as finished in
		/// this stub, while Unity's WWW runs the request in the background and reports false and
		/// partial progress until it ends.
		/// </summary>
		public bool isDone { get { return true; } }
		public float progress { get { return 1f; } }
		public float uploadProgress { get { return 1f; } }
		public Dictionary<string, string> responseHeaders { get; private set; } = new Dictionary<string, string>();

		public WWW(string url) { Fetch(url, null, null); }

		public WWW(string url, WWWForm form) { Fetch(url, form == null ? null : form.ToContent(), null); }

		public WWW(string url, byte[] postData) { Fetch(url, postData == null ? null : new ByteArrayContent(postData), null); }

		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			Fetch(url, postData == null ? null : new ByteArrayContent(postData), headers);
		}

		void Fetch(string url, HttpContent body, Dictionary<string, string> headers)
		{
			this.url = url;
			try
			{
				if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
				{
					string path = Uri.UnescapeDataString(url.Substring("file://".Length));
					if (!File.Exists(path))
						error = "Couldn't open file " + path;
					else
						data = File.ReadAllBytes(path);
					return;
				}
				using (HttpRequestMessage request = new HttpRequestMessage(body == null ? HttpMethod.Get : HttpMethod.Post, url))
				{
					request.Content = body;
					if (headers != null)
						foreach (KeyValuePair<string, string> h in headers)
							if (!request.Headers.TryAddWithoutValidation(h.Key, h.Value) && body != null)
								body.Headers.TryAddWithoutValidation(h.Key, h.Value);
					using (HttpResponseMessage response = client.Send(request))
					{
						data = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
						foreach (var h in response.Headers)
							responseHeaders[h.Key.ToUpperInvariant()] = string.Join(",", h.Value);
						responseHeaders["STATUS"] = "HTTP/1.1 " + (int)response.StatusCode + " " + response.ReasonPhrase;
						if (!response.IsSuccessStatusCode)
							error = (int)response.StatusCode + " " + response.ReasonPhrase;
					}
				}
			}
			catch (Exception e)
			{
				error = e is System.Threading.Tasks.TaskCanceledException ? "Request timeout" : e.Message;
			}
		}

		public byte[] bytes { get { return data; } }
		public int bytesDownloaded { get { return data.Length; } }

		public string text
		{
			get
			{
				if (textCache == null)
					textCache = TextAsset.Decode(data);
				return textCache;
			}
		}

		public Texture2D texture
		{
			get
			{
				if (textureCache == null)
				{
					textureCache = new Texture2D(4, 4) { name = Path.GetFileName(url) };
					textureCache.LoadImage(data);
				}
				return textureCache;
			}
		}

		public AssetBundle assetBundle
		{
			get
			{
				if (bundleCache == null && error == null)
					bundleCache = AssetBundle.FromBytes(data, Path.GetFileNameWithoutExtension(new Uri(url, UriKind.RelativeOrAbsolute).IsAbsoluteUri ? new Uri(url).AbsolutePath : url));
				return bundleCache;
			}
		}

		/// <summary>
		/// This stub returns an empty clip that carries only the file name, unlike Unity, which
		/// builds the clip from the downloaded audio.
		/// </summary>
		public AudioClip audioClip { get { return new AudioClip { name = Path.GetFileName(url) }; } }

		public void LoadImageIntoTexture(Texture2D tex) { tex.LoadImage(data); }

		public static string EscapeURL(string s) { return WebUtility.UrlEncode(s); }

		public static string UnEscapeURL(string s) { return WebUtility.UrlDecode(s); }

		/// <summary>
		/// Dispose does nothing in this stub, whereas Unity's aborts an unfinished request and
		/// releases it.
		/// </summary>
		public void Dispose() { }
	}
}
