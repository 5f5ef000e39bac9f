// Stand-in for the Unity engine: WWW, an HTTP GET run in the background. When the environment
// variable WWW_HOST (e.g. http://127.0.0.1:8123) is set, it replaces the scheme, host and port of
// every request; the path and query are kept.
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : CustomYieldInstruction, IDisposable
	{
		static readonly HttpClient client = new HttpClient(new HttpClientHandler { UseProxy = false }) { Timeout = TimeSpan.FromSeconds(10) };

		readonly Task task;
		volatile bool done;
		byte[] data = new byte[0];
		string failure;

		public string url { get; private set; }

		public WWW(string url)
		{
			this.url = url;
			task = Task.Run(() => Fetch(Redirect(url)));
		}

		internal static string Redirect(string url)
		{
			string host = Environment.GetEnvironmentVariable("WWW_HOST");
			if (string.IsNullOrEmpty(host)) return url;
			Uri u;
			if (!Uri.TryCreate(url, UriKind.Absolute, out u)) return url;
			return host.TrimEnd('/') + u.PathAndQuery;
		}

		async Task Fetch(string target)
		{
			try
			{
				using (HttpResponseMessage response = await client.GetAsync(target))
				{
					data = await response.Content.ReadAsByteArrayAsync();
					if (!response.IsSuccessStatusCode)
						failure = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			}
			catch (Exception e)
			{
				failure = e is TaskCanceledException ? "Request timeout" : e.GetBaseException().Message;
			}
			done = true;
		}

		public bool isDone { get { return done; } }

		// A coroutine that yields this resumes in the first frame after the answer has come. The
		// frames of the stand-in take no real time, so that frame waits for it (at most the timeout).
		public override bool keepWaiting
		{
			get
			{
				if (!done) task.Wait();
				return !done;
			}
		}

		public string error { get { return done ? failure : null; } }
		public byte[] bytes { get { return done ? data : new byte[0]; } }

		public string text
		{
			get
			{
				if (!done) return "";
				string s = Encoding.UTF8.GetString(data);
				return s.Length > 0 && s[0] == '\uFEFF' ? s.Substring(1) : s;
			}
		}

		// A new texture each time, sized from the PNG, GIF or JPEG header of the bytes.
		public Texture2D texture
		{
			get
			{
				Texture2D t = new Texture2D(2, 2);
				t.LoadImage(bytes);
				return t;
			}
		}

		public void Dispose() { }
	}
}

namespace UnityEngine.Networking
{
	// AppPromoCanvas names this namespace but uses nothing from it; a type makes the namespace exist.
	internal static class NetworkingNamespace { }
}
