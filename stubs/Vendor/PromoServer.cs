// A plain stand-in of the cross-promotion server that AppPromoButton asks: an HttpListener on 127.0.0.1 answering its API paths and serving one PNG and one GIF.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

public static class PromoServer
{
	/// <summary>The promoted apps, in the list order: id, image file, orientation.</summary>
	static readonly string[][] apps = {
		new[] { "com.promo.racer", "promo1.gif", "Landscape" },
		new[] { "com.promo.bikes", "promo2.png", "Portrait" },
		new[] { "com.promo.trucks", "promo3.gif", "Landscape" },
	};

	/// <summary>Every request received, as path + query (read under lock (requests)).</summary>
	public static readonly List<string> requests = new List<string> ();
	/// <summary>Counts per promoted app id (dotted, e.g. "com.promo.racer"), under lock (requests).</summary>
	public static readonly Dictionary<string, int> impressions = new Dictionary<string, int> ();
	public static readonly Dictionary<string, int> clicks = new Dictionary<string, int> ();
	public static readonly Dictionary<string, int> conversions = new Dictionary<string, int> ();

	static HttpListener listener;
	static string baseUrl;
	static readonly byte[] png = MakePng (4, 2);
	static readonly byte[] gif = MakeGif (3, 5);

	/// <summary>Starts the server once; returns its base URL "http://127.0.0.1:PORT".</summary>
	public static string Start ()
	{
		lock (requests) {
			if (listener != null)
				return baseUrl;
			TcpListener probe = new TcpListener (IPAddress.Loopback, 0);
			probe.Start ();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop ();
			baseUrl = "http://127.0.0.1:" + port;
			listener = new HttpListener ();
			listener.Prefixes.Add (baseUrl + "/");
			listener.Start ();
			Thread thread = new Thread (Serve);
			thread.IsBackground = true;
			thread.Start ();
			return baseUrl;
		}
	}

	public static void Reset ()
	{
		lock (requests) {
			requests.Clear ();
			impressions.Clear ();
			clicks.Clear ();
			conversions.Clear ();
		}
	}

	static void Serve ()
	{
		while (true) {
			HttpListenerContext context = listener.GetContext ();
			try {
				int status = 200;
				string type = "text/plain";
				byte[] body = Answer (context.Request.Url, ref status, ref type);
				context.Response.StatusCode = status;
				context.Response.ContentType = type;
				context.Response.ContentLength64 = body.Length;
				context.Response.OutputStream.Write (body, 0, body.Length);
			} finally {
				context.Response.Close ();
			}
		}
	}

	static byte[] Answer (Uri url, ref int status, ref string type)
	{
		string path = url.AbsolutePath;
		string name = path.Substring (path.LastIndexOf ('/') + 1).ToLowerInvariant ();
		Dictionary<string, string> query = new Dictionary<string, string> (StringComparer.OrdinalIgnoreCase);
		foreach (string pair in url.Query.TrimStart ('?').Split ('&')) {
			int eq = pair.IndexOf ('=');
			if (eq > 0)
				query [pair.Substring (0, eq)] = Uri.UnescapeDataString (pair.Substring (eq + 1));
		}
		string promo = query.ContainsKey ("PromoAppID") ? query ["PromoAppID"].Replace ("_DOT_", ".") : "";
		string[] app = Array.Find (apps, a => a [0] == promo);
		string text = null;
		lock (requests) {
			requests.Add (url.PathAndQuery);
			switch (name) {
			case "registernewappid": case "registerappiddeviceid": case "getisadenabledfromappid": text = "1"; break;
			case "getcategoryidfromourappid": text = "\"3\""; break;
			case "getallappidsfromdeviceid": text = "[\"" + string.Join ("\",\"", Array.ConvertAll (apps, a => a [0])) + "\"]"; break;
			case "getimagefromappid": text = app == null ? null : "\"" + baseUrl + "/images/" + app [1] + "\""; break;
			case "getorientationfromappid": text = app == null ? "\"Landscape\"" : "\"" + app [2] + "\""; break;
			case "appidimpressioncount": Count (impressions, promo); text = "1"; break;
			case "appidclickcount": Count (clicks, promo); text = "1"; break;
			case "appiddeviceidconversioncount": Count (conversions, promo); text = "1"; break;
			}
		}
		if (text != null)
			return Encoding.UTF8.GetBytes (text);
		if (name.EndsWith (".png")) {
			type = "image/png";
			return png;
		}
		if (name.EndsWith (".gif")) {
			type = "image/gif";
			return gif;
		}
		status = 404;
		return Encoding.UTF8.GetBytes ("not found");
	}

	static void Count (Dictionary<string, int> counts, string app)
	{
		int n;
		counts.TryGetValue (app, out n);
		counts [app] = n + 1;
	}

	/// <summary>A plain RGB PNG of the given size, orange pixels.</summary>
	static byte[] MakePng (int width, int height)
	{
		MemoryStream raw = new MemoryStream ();
		for (int y = 0; y < height; y++) {
			raw.WriteByte (0);
			for (int x = 0; x < width; x++) {
				raw.WriteByte (255); raw.WriteByte (140); raw.WriteByte (0);
			}
		}
		MemoryStream packed = new MemoryStream ();
		using (ZLibStream z = new ZLibStream (packed, CompressionLevel.Optimal, true))
			raw.WriteTo (z);
		MemoryStream file = new MemoryStream ();
		file.Write (new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
		byte[] header = new byte[13];
		BigEndian (header, 0, width);
		BigEndian (header, 4, height);
		header [8] = 8;
		header [9] = 2;
		Chunk (file, "IHDR", header);
		Chunk (file, "IDAT", packed.ToArray ());
		Chunk (file, "IEND", new byte[0]);
		return file.ToArray ();
	}

	static void Chunk (MemoryStream file, string kind, byte[] data)
	{
		byte[] head = new byte[8];
		BigEndian (head, 0, data.Length);
		Encoding.ASCII.GetBytes (kind, 0, 4, head, 4);
		file.Write (head, 0, 8);
		file.Write (data, 0, data.Length);
		uint crc = 0xFFFFFFFF;
		for (int i = 4; i < 8 + data.Length; i++) {
			crc ^= i < 8 ? head [i] : data [i - 8];
			for (int k = 0; k < 8; k++)
				crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
		}
		byte[] tail = new byte[4];
		BigEndian (tail, 0, (int)~crc);
		file.Write (tail, 0, 4);
	}

	static void BigEndian (byte[] b, int at, int v)
	{
		b [at] = (byte)(v >> 24); b [at + 1] = (byte)(v >> 16); b [at + 2] = (byte)(v >> 8); b [at + 3] = (byte)v;
	}

	/// <summary>A one-colour GIF of the given size; its LZW data is a clear code before each pixel, so the code width stays 3 bits.</summary>
	static byte[] MakeGif (int width, int height)
	{
		List<byte> b = new List<byte> (Encoding.ASCII.GetBytes ("GIF89a"));
		b.AddRange (new byte[] { (byte)width, (byte)(width >> 8), (byte)height, (byte)(height >> 8), 0x80, 0, 0 });
		b.AddRange (new byte[] { 30, 144, 255, 255, 255, 255 });
		b.AddRange (new byte[] { 0x2C, 0, 0, 0, 0, (byte)width, (byte)(width >> 8), (byte)height, (byte)(height >> 8), 0, 2 });
		List<byte> data = new List<byte> ();
		int bits = 0, used = 0;
		for (int i = 0; i <= width * height * 2; i++) {
			int code = i == width * height * 2 ? 5 : i % 2 == 0 ? 4 : 0;
			bits |= code << used;
			used += 3;
			while (used >= 8) {
				data.Add ((byte)bits);
				bits >>= 8;
				used -= 8;
			}
		}
		if (used > 0)
			data.Add ((byte)bits);
		for (int i = 0; i < data.Count; i += 255) {
			int n = Math.Min (255, data.Count - i);
			b.Add ((byte)n);
			b.AddRange (data.GetRange (i, n));
		}
		b.Add (0);
		b.Add (0x3B);
		return b.ToArray ();
	}
}
