// Stand-in for UnityEngine.WWW: a real HTTP GET (no body) or POST (body) through one shared HttpClient, or a file:// read, done on the thread pool; a coroutine yielding it waits until it is done.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : CustomYieldInstruction, IDisposable
	{
		/// <summary>URL prefix -> replacement, applied before each request (e.g. to point a server at a local listener).</summary>
		public static readonly Dictionary<string, string> hostMap = new Dictionary<string, string>();

		static readonly HttpClient _client = new HttpClient();

		volatile bool _done;
		byte[] _bytes;
		string _error;
		Dictionary<string, string> _responseHeaders = new Dictionary<string, string>();
		Texture2D _texture;

		public WWW(string url) : this(url, null, null)
		{
		}

		/// <summary>POSTs postData when given, else GETs; headers go with the request.</summary>
		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			this.url = url;
			foreach (KeyValuePair<string, string> map in hostMap)
			{
				if (url.StartsWith(map.Key, StringComparison.Ordinal))
				{
					url = map.Value + url.Substring(map.Key.Length);
					break;
				}
			}
			if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
			{
				try
				{
					_bytes = File.ReadAllBytes(new Uri(url).LocalPath);
				}
				catch (Exception e)
				{
					_error = e.Message;
				}
				_done = true;
				return;
			}
			Task.Run(() => Send(url, postData, headers));
		}

		async Task Send(string url, byte[] postData, Dictionary<string, string> headers)
		{
			try
			{
				HttpRequestMessage request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
				if (postData != null)
				{
					request.Content = new ByteArrayContent(postData);
					request.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
				}
				if (headers != null)
				{
					foreach (KeyValuePair<string, string> h in headers)
					{
						if (h.Key.Equals("Content-Length", StringComparison.OrdinalIgnoreCase))
						{
							continue;
						}
						if (h.Key.StartsWith("Content-", StringComparison.OrdinalIgnoreCase))
						{
							if (request.Content != null)
							{
								request.Content.Headers.Remove(h.Key);
								request.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
							}
							continue;
						}
						request.Headers.TryAddWithoutValidation(h.Key, h.Value);
					}
				}
				using (HttpResponseMessage response = await _client.SendAsync(request))
				{
					Dictionary<string, string> received = new Dictionary<string, string>();
					received["STATUS"] = "HTTP/" + response.Version + " " + (int)response.StatusCode + " " + response.ReasonPhrase;
					foreach (KeyValuePair<string, IEnumerable<string>> h in response.Headers)
					{
						received[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
					}
					foreach (KeyValuePair<string, IEnumerable<string>> h in response.Content.Headers)
					{
						received[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
					}
					_bytes = await response.Content.ReadAsByteArrayAsync();
					_responseHeaders = received;
					if (!response.IsSuccessStatusCode)
					{
						_error = (int)response.StatusCode + " " + response.ReasonPhrase;
					}
				}
			}
			catch (Exception e)
			{
				_error = e.Message;
			}
			_done = true;
		}

		public string url { get; }

		public override bool keepWaiting
		{
			get { return !_done; }
		}

		public bool isDone
		{
			get { return _done; }
		}

		public float progress
		{
			get { return _done ? 1f : 0f; }
		}

		/// <summary>Null on success; the HTTP status ("404 Not Found") or the failure's message otherwise.</summary>
		public string error
		{
			get { return _done ? _error : null; }
		}

		public byte[] bytes
		{
			get { return _done && _bytes != null ? _bytes : new byte[0]; }
		}

		public string text
		{
			get { return Encoding.UTF8.GetString(bytes); }
		}

		/// <summary>The response headers, keys upper-case, with STATUS holding the status line.</summary>
		public Dictionary<string, string> responseHeaders
		{
			get { return _done ? _responseHeaders : new Dictionary<string, string>(); }
		}

		/// <summary>A blank texture standing for the downloaded image; nothing is decoded.</summary>
		public Texture2D texture
		{
			get
			{
				if (_texture == null)
				{
					_texture = new Texture2D(2, 2);
				}
				return _texture;
			}
		}

		/// <summary>No asset bundle can be read here: null.</summary>
		public AssetBundle assetBundle
		{
			get { return null; }
		}

		public static string EscapeURL(string s)
		{
			return System.Web.HttpUtility.UrlEncode(s, Encoding.UTF8);
		}

		public void Dispose()
		{
		}
	}
}
