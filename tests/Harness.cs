using System.Diagnostics;
using System.Globalization;
using System.Net.Sockets;
using System.Text.RegularExpressions;

// Runs the player as users run it: options on the command line, commands on standard input.
public class Player {
	public static readonly string Root = FindRoot();
	public readonly string Data = Directory.CreateTempSubdirectory("player-").FullName;
	public string[] Options = { "--seed", "1" };

	static string FindRoot(){
		string dir = AppContext.BaseDirectory;
		while(!File.Exists(Path.Combine(dir, "Game.sln"))) dir = Path.GetDirectoryName(dir);
		return dir;
	}

	static string Built(string project, string dll){
		string config = AppContext.BaseDirectory.Contains("/Release/") ? "Release" : "Debug";
		return Path.Combine(Root, project, "bin", config, "net10.0", dll);
	}

	public string Run(params string[] commands){
		ProcessStartInfo start = new ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true };
		start.ArgumentList.Add(Built("player", "Player.dll"));
		start.ArgumentList.Add("--data");
		start.ArgumentList.Add(Data);
		foreach(string o in Options) start.ArgumentList.Add(o);
		using Process p = Process.Start(start);
		Task<string> err = p.StandardError.ReadToEndAsync();
		Task<string> output = p.StandardOutput.ReadToEndAsync();
		p.StandardInput.Write(string.Join("\n", commands) + "\nquit\n");
		p.StandardInput.Close();
		Assert.True(p.WaitForExit(120000), "the player did not stop");
		Assert.Equal("", err.Result);
		return output.Result;
	}

	// The commands that reach level 1's board, past its tip.
	public static readonly string[] ToLevel1 = { "wait 1", "tap Play", "wait 1", "tap Level#1", "wait 3.5" };

	// Starts the game server stand-in on 127.0.0.1 unless one answers there already.
	public static void Server(){
		lock(Root){
			try{
				using(new TcpClient("127.0.0.1", 7538)) return;
			}catch(SocketException){ }
			ProcessStartInfo start = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true };
			start.ArgumentList.Add(Built("stubs/GameServer", "GameServer.dll"));
			start.ArgumentList.Add("--data");
			start.ArgumentList.Add(Directory.CreateTempSubdirectory("server-").FullName);
			Process server = Process.Start(start);
			server.StandardOutput.ReadLine();
			AppDomain.CurrentDomain.ProcessExit += (s, e) => server.Kill();
		}
	}
}

// One line of what `look` printed.
public record Seen(string Name, float X, float Y, int Turn, bool Tap, string Flags);

public static class Shown {
	static readonly Regex Line = new Regex(@"^  (\S+) \((-?[\d.]+), (-?[\d.]+)\)( turn (\d+))?( tap)?(.*)$");

	// The last look in the output.
	public static List<Seen> Last(string output){
		int start = output.LastIndexOf("look:\n");
		Assert.True(start >= 0, "no look in:\n" + output);
		List<Seen> seen = new List<Seen>();
		foreach(string line in output.Substring(start).Split('\n').Skip(1).TakeWhile(l => l != "end")){
			Match m = Line.Match(line);
			seen.Add(new Seen(m.Groups[1].Value, F(m.Groups[2].Value), F(m.Groups[3].Value),
				m.Groups[5].Success ? int.Parse(m.Groups[5].Value) : 0, m.Groups[6].Success, m.Groups[7].Value.Trim()));
		}
		return seen;
	}

	static float F(string s){ return float.Parse(s, CultureInfo.InvariantCulture); }

	public static bool Shows(string output, string name){
		return Last(output).Any(s => s.Name == name || s.Name.StartsWith(name + "#"));
	}
}

// Reads the board from a look and works out the taps that lead the water from the top-left cell
// to a goal, by the turning rules that MainPage.CheckPathPipe follows.
public static class Board {
	// For a tile type and the flow coming in (1 up, 2 right, 3 down, 4 left): the flow out for each
	// turn (dir 1..4), 0 where the water stops.
	static readonly int[,,] Out = {
		{ { 0, 0, 2, 4 }, { 1, 0, 0, 3 }, { 4, 2, 0, 0 }, { 0, 1, 3, 0 } },
		{ { 0, 1, 0, 1 }, { 2, 0, 2, 0 }, { 0, 3, 0, 3 }, { 4, 0, 4, 0 } },
		{ { 2, 4, 2, 4 }, { 1, 3, 1, 3 }, { 4, 2, 4, 2 }, { 3, 1, 3, 1 } },
		{ { 1, 1, 1, 1 }, { 2, 2, 2, 2 }, { 3, 3, 3, 3 }, { 4, 4, 4, 4 } },
	};

	// Cells by (column, row): the tile's type, its turn (dir 1..4) and its tap name.
	public static Dictionary<(int, int), (int Type, int Dir, string Name)> Read(List<Seen> look){
		Dictionary<(int, int), (int, int, string)> cells = new Dictionary<(int, int), (int, int, string)>();
		for(int i = 0; i + 1 < look.Count; i++){
			if(!look[i].Name.StartsWith("Pipe") || !look[i + 1].Name.StartsWith("Tile")) continue;
			int col = (int)Math.Round((look[i].X + 2f) / 0.8f), row = (int)Math.Round((2.94f - look[i].Y) / 0.8f);
			int type = look[i + 1].Name[4] - '0';
			int dir = look[i + 1].Turn switch { 270 => 2, 180 => 3, 90 => 4, _ => 1 };
			cells[(col, row)] = (type, dir, look[i].Name);
		}
		return cells;
	}

	// The tap commands that turn the tiles on a winning path (null when there is none).
	public static List<string> Solve(List<Seen> look){
		var cells = Read(look);
		var chosen = new Dictionary<(int, int), int>();
		if(!Walk(cells, chosen, new List<(int, int)>(), 0, 0, 3, false)) return null;
		return Taps(cells, chosen);
	}

	public static List<string> Taps(Dictionary<(int, int), (int Type, int Dir, string Name)> cells, Dictionary<(int, int), int> chosen){
		List<string> taps = new List<string>();
		foreach(var c in chosen){
			for(int n = (c.Value - cells[c.Key].Dir + 4) % 4; n > 0; n--){
				taps.Add("tap " + cells[c.Key].Name);
				taps.Add("wait 0.4");
			}
		}
		return taps;
	}

	// Finds turns for a walk from (x, y) that ends on a goal, or with toSide, that leaves the board
	// at a side where the cell index would still fall inside it. path gets the cells walked.
	public static bool Walk(Dictionary<(int, int), (int Type, int Dir, string Name)> cells, Dictionary<(int, int), int> chosen, List<(int, int)> path, int x, int y, int flow, bool toSide){
		if(!cells.ContainsKey((x, y)) || path.Count > 60){
			if(!toSide || !((x < 0 && y > 0) || (x > 5 && y < 8))) return false;
			// Where the row-major index of the cell outside would land, turned to carry the water on.
			(int, int) wrapped = ((x + y * 6 + 6) % 6, (x + y * 6) / 6);
			var cell = cells[wrapped];
			for(int dir = 1; cell.Type < 4 && !chosen.ContainsKey(wrapped) && dir <= 4; dir++){
				if(Out[cell.Type - 1, flow - 1, dir - 1] != 0) chosen[wrapped] = dir;
			}
			return true;
		}
		var here = cells[(x, y)];
		if(here.Type == 5) return !toSide;
		for(int dir = 1; dir <= 4; dir++){
			bool fixedTurn = here.Type == 4 || chosen.ContainsKey((x, y));
			if(fixedTurn && dir != (here.Type == 4 ? 1 : chosen[(x, y)])) continue;
			int next = Out[here.Type - 1, flow - 1, dir - 1];
			if(next == 0) continue;
			bool added = here.Type != 4 && !chosen.ContainsKey((x, y));
			if(added) chosen[(x, y)] = dir;
			int nx = x + (next == 2 ? 1 : next == 4 ? -1 : 0), ny = y + (next == 3 ? 1 : next == 1 ? -1 : 0);
			path.Add((x, y));
			if(Walk(cells, chosen, path, nx, ny, next, toSide)) return true;
			path.RemoveAt(path.Count - 1);
			if(added) chosen.Remove((x, y));
		}
		return false;
	}
}
