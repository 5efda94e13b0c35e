// Stand-in for the game's server (which is not available here): login, scores, hearts, event text, bundles.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Threading;

public class GameServer {
	class Score { public string Player; public int Hi; public long Seq; }

	HttpListener listener;
	Thread thread;
	int nextId = 1001;
	long seq;
	Dictionary<string, string> players = new Dictionary<string, string> ();
	Dictionary<int, List<Score>> scores = new Dictionary<int, List<Score>> ();
	Dictionary<string, int> hearts = new Dictionary<string, int> ();

	public static GameServer Start (string address) {
		GameServer server = new GameServer ();
		server.listener = new HttpListener ();
		server.listener.Prefixes.Add (address.TrimEnd ('/') + "/");
		server.listener.Start ();
		server.thread = new Thread (server.Loop) { IsBackground = true };
		server.thread.Start ();
		return server;
	}

	public void Stop () {
		listener.Close ();
		thread.Join ();
	}

	void Loop () {
		while (true) {
			HttpListenerContext context;
			try {
				context = listener.GetContext ();
			} catch (Exception) {
				return;
			}
			try {
				Handle (context);
			} catch (Exception e) when (e is FormatException || e is ArgumentNullException || e is OverflowException) {
				Fail (context, 400, "bad request: " + e.Message);
			} catch (Exception e) {
				Fail (context, 500, "server error: " + e.Message);
			}
		}
	}

	void Handle (HttpListenerContext context) {
		HttpListenerRequest request = context.Request;
		string path = request.Url.AbsolutePath;
		Dictionary<string, string> p = Parameters (request);
		if (path == "/games/GameMaster/Login") {
			Json (context, Login (Get (p, "userid"), Get (p, "username")));
		} else if (path == "/games/GameMaster/Post") {
			Json (context, Post (Get (p, "Userid"), int.Parse (p.GetValueOrDefault ("stage_num")), int.Parse (p.GetValueOrDefault ("hi_score"))));
		} else if (path == "/iphone/games/gamecntl.asmx/getItem") {
			Json (context, Item (Get (p, "uid"), int.Parse (p.GetValueOrDefault ("kind")), 0, false));
		} else if (path == "/iphone/games/gamecntl.asmx/ItemPost") {
			Json (context, Item (Get (p, "uid"), int.Parse (p.GetValueOrDefault ("kind")), int.Parse (p.GetValueOrDefault ("num")), true));
		} else if (path == "/unity/eventflg.txt") {
			Answer (context, 200, "text/plain", File.ReadAllText (DataFile ("eventflg.txt")));
		} else if (path.StartsWith ("/AssetBundles/") && path.Length > 14 && !path.Substring (14).Contains ('/') && !path.Contains ("..")) {
			string file = DataFile (Path.Combine ("AssetBundles", path.Substring (14)));
			if (File.Exists (file)) Answer (context, 200, "text/plain", File.ReadAllText (file));
			else Answer (context, 404, "text/plain", "no such bundle");
		} else {
			Answer (context, 404, "text/plain", "not found");
		}
	}

	string Login (string id, string name) {
		if (id == "" || !players.ContainsKey (id)) id = (nextId++).ToString ();
		players[id] = name;
		return "{\"sts\":0,\"mes\":\"login ok\",\"uid\":" + S (id) + ",\"uname\":" + S (name) + "}";
	}

	string Post (string id, int stage, int hi) {
		if (!players.ContainsKey (id)) players[id] = "";
		if (!scores.ContainsKey (stage)) scores[stage] = new List<Score> ();
		Score mine = scores[stage].FirstOrDefault (s => s.Player == id);
		if (mine == null) scores[stage].Add (new Score { Player = id, Hi = hi, Seq = seq++ });
		else if (hi > mine.Hi) { mine.Hi = hi; mine.Seq = seq++; }
		List<Score> ranked = scores[stage].OrderByDescending (s => s.Hi).ThenBy (s => s.Seq).ToList ();
		List<string> top = new List<string> ();
		for (int i = 0; i < 10; i++) {
			if (i < ranked.Count) top.Add ("{\"uname\":" + S (players[ranked[i].Player]) + ",\"hi\":" + S (ranked[i].Hi.ToString ()) + ",\"rank\":" + S ((i + 1).ToString ()) + "}");
			else top.Add ("{}");
		}
		int myrank = ranked.FindIndex (s => s.Player == id) + 1;
		return "{\"sts\":0,\"mes\":\"post ok\",\"top10\":[" + string.Join (",", top) + "],\"myrank\":" + myrank + "}";
	}

	string Item (string id, int kind, int num, bool add) {
		string key = id + "\n" + kind;
		int count = hearts.GetValueOrDefault (key);
		int sts = 0;
		string mes = "ok";
		if (!players.ContainsKey (id)) {
			sts = -1; mes = "unknown player"; count = 0;
		} else if (add && kind == 2 && num > 0) {
			sts = -1; mes = "receipt refused";
		} else if (add) {
			count = Math.Max (0, count + num);
			hearts[key] = count;
		}
		return "{\"sts\":" + sts + ",\"mes\":" + S (mes) + ",\"uid\":" + S (id) + ",\"kind\":" + kind + ",\"num\":" + count + "}";
	}

	// Data files sit beside the program.
	static string DataFile (string name) {
		return Path.Combine (AppContext.BaseDirectory, name);
	}

	static void Fail (HttpListenerContext context, int status, string text) {
		try {
			Answer (context, status, "text/plain", text);
		} catch (Exception) {
		}
	}

	static readonly JsonSerializerOptions Plain = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

	static string S (string text) {
		return JsonSerializer.Serialize (text, Plain);
	}

	static string Get (Dictionary<string, string> p, string name) {
		return p.GetValueOrDefault (name) ?? "";
	}

	static Dictionary<string, string> Parameters (HttpListenerRequest request) {
		Dictionary<string, string> p = new Dictionary<string, string> ();
		ParseUrlEncoded (request.Url.Query.TrimStart ('?'), p);
		if (!request.HasEntityBody) return p;
		string body;
		using (StreamReader reader = new StreamReader (request.InputStream, Encoding.UTF8)) body = reader.ReadToEnd ();
		string type = request.ContentType ?? "";
		if (type.StartsWith ("multipart/form-data")) ParseMultipart (body, type, p);
		else ParseUrlEncoded (body, p);
		return p;
	}

	static void ParseUrlEncoded (string text, Dictionary<string, string> p) {
		foreach (string pair in text.Split ('&', StringSplitOptions.RemoveEmptyEntries)) {
			int eq = pair.IndexOf ('=');
			string name = WebUtility.UrlDecode (eq < 0 ? pair : pair.Substring (0, eq));
			p[name] = eq < 0 ? "" : WebUtility.UrlDecode (pair.Substring (eq + 1));
		}
	}

	static void ParseMultipart (string body, string type, Dictionary<string, string> p) {
		int at = type.IndexOf ("boundary=");
		if (at < 0) return;
		string boundary = "--" + type.Substring (at + 9).Split (';')[0].Trim ('"', ' ');
		foreach (string part in body.Split (boundary)) {
			int split = part.IndexOf ("\r\n\r\n");
			if (split < 0) continue;
			string head = part.Substring (0, split);
			int n = head.IndexOf ("name=\"");
			if (n < 0) continue;
			string name = head.Substring (n + 6, head.IndexOf ('"', n + 6) - n - 6);
			string value = part.Substring (split + 4);
			p[name] = value.EndsWith ("\r\n") ? value.Substring (0, value.Length - 2) : value;
		}
	}

	static void Json (HttpListenerContext context, string json) {
		Answer (context, 200, "application/json; charset=utf-8", json);
	}

	static void Answer (HttpListenerContext context, int status, string type, string text) {
		byte[] bytes = Encoding.UTF8.GetBytes (text);
		context.Response.StatusCode = status;
		context.Response.ContentType = type.Contains ("charset") ? type : type + "; charset=utf-8";
		context.Response.ContentLength64 = bytes.Length;
		context.Response.OutputStream.Write (bytes, 0, bytes.Length);
		context.Response.Close ();
	}
}
