// Stands in for the Unity engine (UnityEngine): the legacy WWW/WWWForm HTTP client, over HttpClient. The
// request runs in the background; the game polls isDone. The http_proxy setting is honoured.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public sealed class WWW
	{
		static HttpClient s_Client;
		static string s_ClientProxy;
		static readonly object s_Lock = new object();

		readonly string m_Url;
		volatile bool m_Done;
		string m_Error;
		byte[] m_Bytes = new byte[0];

		public WWW(string url) : this(url, null) { }

		/// <summary>A GET, or a form POST when there is a form.</summary>
		public WWW(string url, WWWForm form)
		{
			m_Url = url;
			HttpClient client = Client();
			Task.Run(async () =>
			{
				try
				{
					using (var response = form == null ? await client.GetAsync(url) : await client.PostAsync(url, new FormUrlEncodedContent(form.m_Fields)))
					{
						m_Bytes = await response.Content.ReadAsByteArrayAsync();
						if (!response.IsSuccessStatusCode)
							m_Error = (int)response.StatusCode + " " + response.ReasonPhrase;
					}
				}
				catch (Exception e)
				{
					m_Error = e.GetBaseException().Message;
				}
				m_Done = true;
			});
		}

		/// <summary>One client for each value of http_proxy (HTTP_PROXY), which sends every request through that proxy.</summary>
		static HttpClient Client()
		{
			string proxy = Environment.GetEnvironmentVariable("http_proxy") ?? Environment.GetEnvironmentVariable("HTTP_PROXY");
			lock (s_Lock)
			{
				if (s_Client == null || proxy != s_ClientProxy)
				{
					var handler = new HttpClientHandler { UseProxy = !string.IsNullOrEmpty(proxy) };
					if (handler.UseProxy)
						handler.Proxy = new WebProxy(proxy);
					s_Client = new HttpClient(handler);
					s_ClientProxy = proxy;
				}
				return s_Client;
			}
		}

		public bool isDone => m_Done;
		/// <summary>Null on success; the transport failure or "status reason" otherwise.</summary>
		public string error => m_Done ? m_Error : null;
		public string text => m_Done ? Encoding.UTF8.GetString(m_Bytes).TrimStart('\uFEFF') : "";
		public float progress => m_Done ? 1f : 0f;
		public string url => m_Url;

		/// <summary>No decoder: a clip named after the file, for the sound stand-in to print.</summary>
		public AudioClip GetAudioClip(bool threeD, bool stream)
		{
			string path = m_Url.Split('?')[0];
			string file = Uri.UnescapeDataString(path.Substring(path.LastIndexOf('/') + 1));
			int dot = file.LastIndexOf('.');
			return new AudioClip { name = dot > 0 ? file.Substring(0, dot) : file };
		}

		/// <summary>Form-style escape: spaces become '+', other reserved bytes %XX (UTF-8).</summary>
		public static string EscapeURL(string s) => WebUtility.UrlEncode(s);
	}

	public sealed class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> m_Fields = new List<KeyValuePair<string, string>>();
		public void AddField(string fieldName, string value) => m_Fields.Add(new KeyValuePair<string, string>(fieldName, value));
	}
}
