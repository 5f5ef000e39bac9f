/*
 * Tests the main menu's internet check and the time sheet. LoopbackPage serves canned HTTP answers
 * on a free loopback port and records each request line. ViaProxy points both the WebRequest and
 * the HttpClient default proxies at that page for one call and then restores them, so the
 * checker's fixed host is answered locally. The TimeSheet tests set four hour-minute pairs and
 * read back the summed time.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>A page on 127.0.0.1 that answers every request (direct or as a proxy) with reply(request line).</summary>
	public sealed class LoopbackPage : IDisposable
	{
		/// <summary>
		/// Port 0 lets the system pick a free port, which the constructor reads back to build url.
		/// </summary>
		readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
		/// <summary>
		/// The listener thread adds to this list, so each addition is made under a lock on the
		/// list.
		/// </summary>
		public readonly List<string> requests = new List<string>();
		public readonly string url;

		public LoopbackPage(Func<string, string> reply, int status = 200)
		{
			listener.Start();
			url = "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port + "/";
			// A background thread serves one connection at a time; after Dispose stops the
			// listener, the blocked AcceptTcpClient throws and the catch ends the loop.
			new Thread(() =>
			{
				try
				{
					while (true)
						using (TcpClient client = listener.AcceptTcpClient())
						{
							NetworkStream stream = client.GetStream();
							StreamReader reader = new StreamReader(stream);
							string line = reader.ReadLine();
							// Reads headers up to the blank line, so the reply is written only
							// after the whole request head has arrived.
							while (reader.ReadLine() is string header && header.Length > 0) { }
							lock (requests) requests.Add(line);
							byte[] body = Encoding.UTF8.GetBytes(reply(line));
							// Content-Length and Connection: close let the client know where the
							// body ends.
							byte[] head = Encoding.ASCII.GetBytes("HTTP/1.1 " + status + " X\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n");
							stream.Write(head, 0, head.Length);
							stream.Write(body, 0, body.Length);
						}
				}
				catch (Exception) { }
			}) { IsBackground = true }.Start();
		}

		public void Dispose() { listener.Stop(); }
	}

	public class UtilityTests
	{
		/// <summary>The main menu's internet check (the start points its fixed host at a closed loopback port).</summary>
		static CheckInternet Checker()
		{
			Harness.Open();
			return Harness.Find("CheckInternet").GetComponent<CheckInternet>();
		}

		static T ViaProxy<T>(LoopbackPage page, Func<T> call)
		{
			// Both default proxies are saved first so that the finally block restores them even if
			// the call throws.
			IWebProxy request = WebRequest.DefaultWebProxy, client = HttpClient.DefaultProxy;
			WebRequest.DefaultWebProxy = HttpClient.DefaultProxy = new WebProxy(page.url);
			try { return call(); }
			finally { WebRequest.DefaultWebProxy = request; HttpClient.DefaultProxy = client; }
		}

		const string WebPage = "<!doctype html><html itemscope=\"\" itemtype=\"http://schema.org/WebPage\" lang=\"en\"><head>";

		[Fact]
		public void MainMenuChecksTheInternetThroughTheProxyAndFindsTheWebPageMarker()
		{
			Checker();
			Assert.Contains("web ", Debug.logs);	// the closed port answers nothing
			using (LoopbackPage google = new LoopbackPage(_ => WebPage))
			{
				// Clicking Home runs the check again, this time through the local page.
				ViaProxy(google, () => { Harness.Run("click Home"); return 0; });
				// The log carries only the first 80 characters of the body.
				Assert.Contains("web " + WebPage.Substring(0, 80), Debug.logs);
				// Through a proxy the request line carries the absolute URL; exactly one request
				// reached the page.
				Assert.Equal(new[] { "GET http://google.com/ HTTP/1.1" }, google.requests);
				Assert.True(ViaProxy(google, () => Harness.Find("CheckInternet").GetComponent<CheckInternet>().IsInternetConnected()));
			}
			Harness.Run("click Rally");
			Assert.Equal("LevelSelection", Application.loadedLevelName);
		}

		[Theory]
		[InlineData(200, "<html><body>Sign in to the Wi-Fi</body></html>")] // captive page
		[InlineData(503, WebPage)]
		[InlineData(200, "<!doctype html><html lang=\"en\"><head><meta charset=\"utf-8\"><title>x</title></head>" + WebPage)] // marker past 80
		public void InternetCheckFailsWithoutTheMarkerInTheFirst80CharactersOfA2xxPage(int status, string body)
		{
			CheckInternet check = Checker();
			using (LoopbackPage google = new LoopbackPage(_ => body, status))
				Assert.False(ViaProxy(google, () => check.IsInternetConnected()));
		}

		[Theory]
		[InlineData(200, true)]
		[InlineData(404, false)]
		[InlineData(0, false)] // nothing listening
		public void HtmlFromUriIsTheFirst80CharactersOfA2xxPageElseEmpty(int status, bool text)
		{
			// 70 a's followed by 30 b's, so an 80-character cut ends on ten b's, and a missing or
			// uncut result shows up.
			string body = new string('a', 70) + new string('b', 30);
			LoopbackPage page = new LoopbackPage(_ => body, status);
			// Status 0 closes the page before the request, so nothing is listening on its port.
			if (status == 0)
				page.Dispose();
			Assert.Equal(text ? body.Substring(0, 80) : "", Checker().GetHtmlFromUri(page.url + "page"));
			page.Dispose();
		}

		static TimeSheet Sheet(float h1, float m1, float h2, float m2, float h3, float m3, float h4, float m4)
		{
			Engine.Reset();
			TimeSheet sheet = new GameObject("TimeSheet").AddComponent<TimeSheet>();
			sheet.time_1 = new Vector2(h1, m1);
			sheet.time_2 = new Vector2(h2, m2);
			sheet.time_3 = new Vector2(h3, m3);
			sheet.time_4 = new Vector2(h4, m4);
			Engine.Frame();
			return sheet;
		}

		[Fact]
		public void MainMenuTimeSheetSumsTheTwoIntervalsOncePerSubmit()
		{
			Harness.Open();
			Harness.Run("set TimeSheet time_1 9,40", "set TimeSheet time_2 2,15", "set TimeSheet time_3 1,0", "set TimeSheet time_4 1,30", "wait 0.1");
			Assert.Equal("TimeSheet time = (0.0, 0.0)", Example.Commands.Run("show TimeSheet time"));	// summed on the first frame, before the times
			// Setting submit makes the next frame sum again and set submit back to false.
			Harness.Run("set TimeSheet submit true", "wait 0.1");
			// 9:40 to 2:15 is 4 h 35 m and 1:00 to 1:30 is 30 m, which adds up to 5 h 5 m.
			Assert.Equal("TimeSheet time = (5.0, 5.0)", Example.Commands.Run("show TimeSheet time"));
			Assert.Equal("TimeSheet submit = False", Example.Commands.Run("show TimeSheet submit"));
		}

		[Theory]
		[InlineData(21, 40, 14, 15, 13, 0, 13, 30, 5, 5)] // hours over 12 fold back
		[InlineData(0, 0, 3, 0, 12, 0, 0, 0, 3, 0)] // hour 0 is 12
		[InlineData(1, 75, 2, -5, 1, 0, 1, 0, 0, 1)] // minutes clamp to 59 and 0
		[InlineData(1, 50, 2, 40, 3, 30, 4, 20, 1, 40)] // minutes carry into an hour
		[InlineData(9, 40, 9, 15, 1, 0, 1, 0, 11, 35)] // an earlier minute in the same hour crosses 12
		public void TimeSheetFoldsHoursClampsMinutesAndCarries(float h1, float m1, float h2, float m2, float h3, float m3, float h4, float m4, float hours, float minutes)
		{
			// For example, in row 1 21:40 folds to 9:40, 14:15 to 2:15, 13:00 to 1:00 and 13:30 to
			// 1:30, giving the same 5 h 5 m as the menu test.
			Assert.Equal(new Vector2(hours, minutes), Sheet(h1, m1, h2, m2, h3, m3, h4, m4).time);
		}
	}
}
