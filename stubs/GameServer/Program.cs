// Stand-in for the game's own HTTP server, used only for local tests.
// The real server is not rebuilt; this only answers the forms the client sends.

using System.Collections.Specialized;
using System.Net;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Web;

namespace GameServer;

// Progress stored for one device.
class Device {
	public string LStarString { get; set; } = "";
	public string LScoreString { get; set; } = "";
	public string Score { get; set; } = "0";
	public int Gems { get; set; }
}

static class Program {
	// Replies: compact; '+', '<', '>' and non-ASCII text left unescaped.
	static readonly JsonSerializerOptions Reply = new() { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
	// devices.json: camelCase and indented.
	static readonly JsonSerializerOptions Store = new(Reply) {
		PropertyNamingPolicy = JsonNamingPolicy.CamelCase,
		WriteIndented = true,
	};

	static JsonObject settings;
	static string dataDir, iconsDir;
	static Dictionary<string, Device> devices = new();

	static int Main(string[] args) {
		string host = "127.0.0.1", settingsPath = null;
		int port = 7538, imagePort = 80;
		dataDir = Path.GetFullPath("data");
		for (int i = 0; i < args.Length; i++) {
			string val = i + 1 < args.Length ? args[i + 1] : null;
			if (val == null) return Usage();
			switch (args[i]) {
				case "--host": host = val; break;
				case "--port": port = int.Parse(val); break;
				case "--image-port": imagePort = int.Parse(val); break;
				case "--settings": settingsPath = val; break;
				case "--data": dataDir = Path.GetFullPath(val); break;
				case "--icons": iconsDir = val; break;
				default: return Usage();
			}
			i++;
		}
		settingsPath ??= Path.Combine(AppContext.BaseDirectory, "settings.json");
		iconsDir ??= Path.Combine(AppContext.BaseDirectory, "icons");
		settings = JsonNode.Parse(File.ReadAllText(settingsPath)).AsObject();
		LoadDevices();

		// One listener for both ports; the local port tells them apart.
		var listener = new HttpListener();
		string prefixHost = host == "0.0.0.0" ? "*" : host;
		listener.Prefixes.Add($"http://{prefixHost}:{port}/");
		listener.Prefixes.Add($"http://{prefixHost}:{imagePort}/");
		listener.Start();
		Log($"GameServer listening on {host}:{port} and {host}:{imagePort}");

		// Requests are handled one at a time, so no locking is needed.
		while (true) {
			HttpListenerContext ctx = listener.GetContext();
			try {
				if (ctx.Request.LocalEndPoint.Port == imagePort && imagePort != port) ServeIcon(ctx);
				else ServeForm(ctx);
			} catch (Exception e) {
				Log("error: " + e.Message);
			}
			try { ctx.Response.Close(); } catch { }
		}
	}

	static int Usage() {
		Console.Error.WriteLine("usage: GameServer [--host 127.0.0.1] [--port 7538] [--image-port 80] [--settings PATH] [--data DIR] [--icons DIR]");
		return 2;
	}

	static void Log(string line) {
		Console.Out.WriteLine(line);
		Console.Out.Flush();
	}

	// The form API: url-encoded POST body, or a GET query string.
	static void ServeForm(HttpListenerContext ctx) {
		var req = ctx.Request;
		string text = req.Url.Query.TrimStart('?');
		if (req.HasEntityBody) {
			using var reader = new StreamReader(req.InputStream, Encoding.UTF8);
			text = reader.ReadToEnd();
		}
		NameValueCollection form = HttpUtility.ParseQueryString(text);
		string sync = form["synctype"], phoneId = form["phoneId"] ?? "";
		Log($"{req.HttpMethod} {req.Url.AbsolutePath} synctype={sync ?? "-"} phoneId={(phoneId == "" ? "-" : phoneId)}");

		JsonObject reply;
		if (sync == "branddata") {
			reply = Success(1);
			foreach (var kv in settings) reply[kv.Key] = kv.Value?.DeepClone();
		} else if (sync == "updatedata" && form["lStarString"] != null) {
			int.TryParse(form["gems"], out int gems);
			devices[phoneId] = new Device {
				LStarString = form["lStarString"],
				LScoreString = form["lScoreString"] ?? "",
				Score = form["score"] ?? "0",
				Gems = gems,
			};
			SaveDevices();
			reply = Success(1);
			AddIosid(reply);
		} else if (sync == "updatedata") {
			if (devices.TryGetValue(phoneId, out Device d)) {
				reply = Success(2);
				AddIosid(reply);
				reply["activate"] = 1;
				reply["Gems"] = d.Gems;
				reply["score"] = d.Score;
				reply["LevelScoreString"] = d.LScoreString;
				reply["LevelStarString"] = d.LStarString;
			} else {
				reply = Success(1);
				AddIosid(reply);
				reply["activate"] = 1;
			}
		} else {
			reply = new JsonObject { ["state"] = "error", ["error_type"] = 1 };
		}

		byte[] body = Encoding.UTF8.GetBytes(reply.ToJsonString(Reply));
		ctx.Response.ContentType = "application/json; charset=utf-8";
		ctx.Response.ContentLength64 = body.Length;
		ctx.Response.OutputStream.Write(body);
	}

	static JsonObject Success(int type) => new() { ["state"] = "success", ["type"] = type };

	static void AddIosid(JsonObject reply) {
		if (settings.TryGetPropertyValue("iosid", out JsonNode id)) reply["iosid"] = id?.DeepClone();
	}

	// Static icons: GET /images/icon/<file>, file name only.
	static void ServeIcon(HttpListenerContext ctx) {
		var req = ctx.Request;
		string path = Uri.UnescapeDataString(req.Url.AbsolutePath);
		Log($"{req.HttpMethod} {path} synctype=- phoneId=-");
		const string prefix = "/images/icon/";
		string name = path.StartsWith(prefix) ? Path.GetFileName(path.Substring(prefix.Length)) : "";
		string file = Path.Combine(iconsDir, name);
		if (req.HttpMethod != "GET" && req.HttpMethod != "HEAD" || name == "" || !File.Exists(file)) {
			ctx.Response.StatusCode = 404;
			return;
		}
		byte[] data = File.ReadAllBytes(file);
		ctx.Response.ContentType = "image/png";
		ctx.Response.ContentLength64 = data.Length;
		if (req.HttpMethod == "GET") ctx.Response.OutputStream.Write(data);
	}

	static string DevicesFile => Path.Combine(dataDir, "devices.json");

	static void LoadDevices() {
		if (File.Exists(DevicesFile))
			devices = JsonSerializer.Deserialize<Dictionary<string, Device>>(File.ReadAllText(DevicesFile), Store) ?? new();
	}

	// Rewrites the whole file through a temp file.
	static void SaveDevices() {
		Directory.CreateDirectory(dataDir);
		string tmp = DevicesFile + ".tmp";
		File.WriteAllText(tmp, JsonSerializer.Serialize(devices, Store));
		File.Move(tmp, DevicesFile, true);
	}
}
