// Stand-in for the Unity engine: WWW and WWWForm, real HTTP (and file://) requests.
using System;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine {

	// A GET (or a POST of a form) run in the background. It is done in the frame after the one
	// it was made in: Engine waits for it at the start of that frame, so runs repeat exactly.
	// With the setting GAME_SERVER (e.g. http://127.0.0.1:8080) an http(s) URL's scheme, host and
	// port are replaced by it, path and query kept as written ('+', '=' and '%' are sent as
	// they are; only spaces, quotes and non-ASCII are escaped).
	public class WWW {
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

		readonly Task<Reply> request;
		Reply reply;

		class Reply {
			public byte[] body = new byte[0];
			public string error;
		}

		public WWW(string url) {
			request = Fetch(url, null);
			Engine.downloads.Add(this);
		}

		public WWW(string url, WWWForm form) {
			request = Fetch(url, form.data);
			Engine.downloads.Add(this);
		}

		public bool isDone {
			get { return reply != null; }
		}

		public float progress {
			get { return reply != null ? 1 : 0; }
		}

		// Null when all went well; else as "404 Not Found" or the network's message.
		public string error {
			get { return reply == null ? null : reply.error; }
		}

		// The body as UTF-8; empty until done.
		public string text {
			get {
				if (reply == null)
					return "";
				string body = Encoding.UTF8.GetString(reply.body);
				return body.Length > 0 && body[0] == '\uFEFF' ? body.Substring(1) : body;
			}
		}

		// A new texture made from the body (a PNG).
		public Texture2D texture {
			get {
				Texture2D made = new Texture2D(2, 2, TextureFormat.ARGB32, false);
				if (reply != null)
					made.LoadImage(reply.body);
				return made;
			}
		}

		internal void Finish() {
			try {
				reply = request.Result;
			} catch (Exception e) {
				reply = new Reply();
				reply.error = e.Message;
			}
		}

		static async Task<Reply> Fetch(string url, byte[] postData) {
			Reply result = new Reply();
			try {
				if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase)) {
					result.body = File.ReadAllBytes(url.Substring(7));
					return result;
				}
				Uri address = new Uri(Escape(Redirect(url)), new UriCreationOptions { DangerousDisablePathAndQueryCanonicalization = true });
				using (HttpRequestMessage message = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, address)) {
					if (postData != null) {
						message.Content = new ByteArrayContent(postData);
						message.Content.Headers.ContentType = new MediaTypeHeaderValue("application/x-www-form-urlencoded");
					}
					using (HttpResponseMessage response = await client.SendAsync(message).ConfigureAwait(false)) {
						result.body = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
						if (!response.IsSuccessStatusCode)
							result.error = (int)response.StatusCode + " " + response.ReasonPhrase;
					}
				}
			} catch (Exception e) {
				result.error = e.Message;
			}
			return result;
		}

		static string Redirect(string url) {
			string server = Environment.GetEnvironmentVariable("GAME_SERVER");
			int schemeEnd = url.IndexOf("://", StringComparison.Ordinal);
			if (string.IsNullOrEmpty(server) || schemeEnd < 0)
				return url;
			string scheme = url.Substring(0, schemeEnd).ToLowerInvariant();
			if (scheme != "http" && scheme != "https")
				return url;
			int pathStart = url.IndexOfAny(new char[] { '/', '?', '#' }, schemeEnd + 3);
			string rest = pathStart < 0 ? "/" : url.Substring(pathStart);
			if (rest[0] != '/')
				rest = "/" + rest;
			return server.TrimEnd('/') + rest;
		}

		// Escapes only what cannot go in a request line.
		static string Escape(string url) {
			StringBuilder escaped = new StringBuilder();
			foreach (char c in url) {
				if (c > ' ' && c < 0x7F && "\"<>\\^`{|}".IndexOf(c) < 0) {
					escaped.Append(c);
					continue;
				}
				foreach (byte b in Encoding.UTF8.GetBytes(c.ToString()))
					escaped.Append('%').Append(b.ToString("X2"));
			}
			return escaped.ToString();
		}
	}

	// Fields sent URL-encoded (application/x-www-form-urlencoded).
	public class WWWForm {
		readonly StringBuilder fields = new StringBuilder();

		public void AddField(string fieldName, string value) {
			if (fields.Length > 0)
				fields.Append('&');
			fields.Append(Uri.EscapeDataString(fieldName)).Append('=').Append(Uri.EscapeDataString(value ?? ""));
		}

		public byte[] data {
			get { return Encoding.UTF8.GetBytes(fields.ToString()); }
		}
	}
}
