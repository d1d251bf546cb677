/*
 * Drives the built player as a separate process through Player.Run, one launch per call, and
 * checks its looks, its standard output and its prefs.json. xUnit builds a new JobTests for each
 * test, so each test starts from an empty data folder. The launches inside one test share that
 * folder, so the launch count and saved progress build up across them. Boards are read and solved
 * with Board, and a tap list found in one launch is replayed in a later one.
 */
using System.Text.RegularExpressions;
// One test a job of the game, through the player as users run it.
public class JobTests {
	readonly Player player = new Player();

	/// <summary>
	/// Builds a new array of first followed by more, so the shared ToLevel1 list is left as it is.
	/// </summary>
	static string[] Then(string[] first, params string[] more){ return first.Concat(more).ToArray(); }

	/// <summary>
	/// A board with no winning path (Solve gives null) fails the test here, so callers always get a
	/// tap list.
	/// </summary>
	List<string> Win(string output){
		List<string> taps = Board.Solve(Shown.Last(output));
		Assert.NotNull(taps);
		return taps;
	}

	// The board of level 1, then the taps that win it and the water run.
	string WinLevel1(params string[] after){
		// This launch only reads the board. The next replays ToLevel1, turns the tiles, taps OK to
		// set the water going (as the game-over tests show), waits 12 seconds for it to reach the
		// goal, then runs after. The taps fit only because every launch of this player uses seed
		// 1. Each call costs two launches on the shared data folder.
		List<string> taps = Win(player.Run(Then(Player.ToLevel1, "look")));
		return player.Run(Then(Player.ToLevel1, Then(taps.ToArray(), "tap OK", "wait 12", "look").Concat(after).ToArray()));
	}

	[Fact]
	public void LaunchShowsTheMenu(){
		// logTime counts launches: 1 here, 3 after the three launches of
		// ProgressStaysForTheNextLaunch.
		string output = player.Run("wait 1", "look");
		Assert.Contains("[android] com.unity3d.player.UnityPlayer.currentActivity.getPackageName()", output);
		List<Seen> look = Shown.Last(output);
		Assert.Contains(look, s => s.Name == "Play" && s.Tap && Math.Abs(s.Y - 0.54f) < 0.01f);
		Assert.Contains("\"logTime\":1", File.ReadAllText(Path.Combine(player.Data, "prefs.json")));
		Assert.True(File.Exists(Path.Combine(player.Data, "device_id")));
	}

	[Fact]
	public void ForeignPackageShowsOnlyTheLockFromTheFifthLaunch(){
		// Launches one to four on the same data folder show Play. From the fifth, the look lists
		// LockView and nothing else, so a test must stay under five launches to reach the menu.
		for(int launch = 1; launch <= 4; launch++){
			Assert.True(Shown.Shows(player.Run("wait 1", "look"), "Play"), "launch " + launch);
		}
		List<Seen> fifth = Shown.Last(player.Run("wait 1", "look"));
		Assert.Equal(new[] { "LockView" }, fifth.Select(s => s.Name));
	}

	[Fact]
	public void MenuButtonsReachThePlatformAndLevelSelect(){
		// Feedback and Facebook are tapped on the menu and again on level select, so each platform
		// call must appear twice, once from each screen.
		string output = player.Run("wait 1", "tap More", "tap Feedback", "tap Facebook", "tap Play", "wait 1", "tap Feedback", "tap Facebook", "look");
		Assert.Contains("currentActivity.showMoreGame(sample-developer)", output);
		Assert.Equal(2, Regex.Matches(output, @"showFeedBack\(\)").Count);
		Assert.Equal(2, Regex.Matches(output, @"showFaceBook\(\)").Count);
		Assert.True(Shown.Shows(output, "Level"));
	}

	[Fact]
	public void SettingsSwitchesMuteAndMoveTheirKnobs(){
		string output = player.Run("wait 1", "tap Settings", "wait 1.5", "look", "tap Music", "tap Sound", "wait 0.5", "look", "tap More", "tap Menu", "wait 1.5", "look");
		// Index 0 is the text before the first look. looks[1] holds the first look, and looks[2]
		// holds the second look plus the output of tap More and tap Menu.
		string[] looks = output.Split("look:");
		// Switching Music moves its knob from x -0.516 to -0.915, and Sound's knob sits at 0.806
		// after its switch.
		Assert.Contains(Shown.Last("look:" + looks[1]), s => s.Name == "Music" && Math.Abs(s.X + 0.516f) < 0.01f);
		Assert.Contains(Shown.Last("look:" + looks[2]), s => s.Name == "Music" && Math.Abs(s.X + 0.915f) < 0.01f);
		Assert.Contains(Shown.Last("look:" + looks[2]), s => s.Name == "Sound" && Math.Abs(s.X - 0.806f) < 0.01f);
		// The More tap after muting still reports its button sound, marked muted.
		Assert.Contains("Sound plays button (muted)", looks[2]);
		Assert.Contains("showMoreGame", looks[2]);
		Assert.False(Shown.Shows(output, "SettingsWindow"));
		Assert.Contains(Shown.Last(output), s => s.Name == "Play" && s.Tap);
		// In a new launch, Play#2, the second entry named Play in the look, leads to level select.
		Assert.True(Shown.Shows(player.Run("wait 1", "tap Settings", "wait 1.5", "tap Play#2", "wait 2", "look"), "Level"));
	}

	[Fact]
	public void HelpWindowPlaysGoesBackAndAsksForMore(){
		string output = player.Run("wait 1", "tap Help", "wait 1.5", "look", "tap More", "tap Menu", "wait 1.5", "look");
		// Index 1 is the text after the first look, taken while the help window is open.
		Assert.Contains("HelpWindow", output.Split("look:")[1]);
		Assert.Contains("showMoreGame", output);
		Assert.Contains(Shown.Last(output), s => s.Name == "Play" && s.Tap);
		Assert.True(Shown.Shows(player.Run("wait 1", "tap Help", "wait 1.5", "tap Play#2", "wait 2", "look"), "Level"));
	}

	[Fact]
	public void LevelSelectPagesLocksAndBackToMenu(){
		List<Seen> first = Shown.Last(player.Run("wait 1", "tap Play", "wait 1", "look"));
		// On the first page only level 1 can be tapped, and there is neither a PageLock nor a Prev
		// button.
		Assert.Contains(first, s => s.Name == "Level#1" && s.Tap && s.Flags == "unlock=True");
		Assert.Contains(first, s => s.Name == "Level#2" && !s.Tap);
		Assert.False(first.Any(s => s.Name == "PageLock" || s.Name == "Prev"));
		List<Seen> second = Shown.Last(player.Run("wait 1", "tap Play", "wait 1", "tap Next", "wait 1", "look"));
		// The second page shows a PageLock and a tappable Prev.
		Assert.Contains(second, s => s.Name == "PageLock");
		Assert.Contains(second, s => s.Name == "Prev" && s.Tap);
		// A second Next while the page still slides is ignored.
		Assert.Equal(second, Shown.Last(player.Run("wait 1", "tap Play", "wait 1", "tap Next", "wait 0.2", "tap Next", "wait 1.5", "look")));
		// back is cut before its last look, so Shown.Last reads the look taken after Prev, on the
		// first page again. The last look, after Menu, shows the menu.
		string back = player.Run("wait 1", "tap Play", "wait 1", "tap Next", "wait 1", "tap Prev", "wait 1", "look", "tap Menu", "wait 1.5", "look");
		Assert.DoesNotContain(Shown.Last(back.Substring(0, back.LastIndexOf("look:"))), s => s.Name == "PageLock");
		Assert.True(Shown.Shows(back, "Play"));
	}

	[Fact]
	public void PlayShowsTheTipTheBoardAndTheCountdown(){
		// The looks come 1.2, 3.5, 27.5 and 36.5 seconds after Level#1 is tapped: the tip with the
		// level's digit, then the board with three, two and one lit stars.
		string output = player.Run("wait 1", "tap Play", "wait 1", "tap Level#1", "wait 1.2", "look", "wait 2.3", "look", "wait 24", "look", "wait 9", "look");
		string[] looks = output.Split("look:").Skip(1).Select(l => "look:" + l).ToArray();
		Assert.Contains(Shown.Last(looks[0]), s => s.Name == "Digit1");
		Assert.True(Shown.Shows(looks[0], "LevelTip"));
		Assert.False(Shown.Shows(looks[1], "LevelTip"));
		// Each cell shows a Pipe entry followed by its Tile entry. Board.Read pairs them, and the
		// type digits come from the Tile names in the order Read returns the cells.
		Assert.Equal(49, Shown.Last(looks[1]).Count(s => s.Name.StartsWith("Pipe")));
		Assert.Equal(Board.Read(Shown.Last(looks[1])).Values.Select(c => c.Type), "1,4,4,2,1,1,1,2,4,1,4,4,3,4,3,4,4,2,1,4,1,1,4,2,1,3,3,1,2,2,2,3,2,2,4,4,3,3,4,4,2,2,1,1,3,2,3,3,5".Split(',').Select(int.Parse));
		// Gives the flags of the Star entries in look order, such as Light=True.
		string[] stars(string look) => Shown.Last(look).Where(s => s.Name.StartsWith("Star")).Select(s => s.Flags).ToArray();
		Assert.Equal(new[] { "Light=True", "Light=True", "Light=True" }, stars(looks[1]));
		Assert.Equal(new[] { "Light=True", "Light=True", "Light=False" }, stars(looks[2]));
		Assert.Equal(new[] { "Light=True", "Light=False", "Light=False" }, stars(looks[3]));
	}

	[Fact]
	public void TappingTurnsATileOnlyWhilePlayIsOpen(){
		// tap OK sets the water going before Pipe#2 is tapped. The Pipe#1 tap while paused and the
		// Pipe#2 tap after OK must both leave their tiles as they were.
		string output = player.Run(Then(Player.ToLevel1, "look", "tap Pipe#1", "wait 0.4", "look", "tap Pause", "wait 1", "tap Pipe#1", "tap Resume", "wait 1", "tap OK", "tap Pipe#2", "look"));
		string[] looks = output.Split("look:").Skip(1).Select(l => "look:" + l).ToArray();
		// The Turn, in degrees, of the entry right after Pipe#n, which is its Tile.
		int turn(string look, int tile) => Shown.Last(look).SkipWhile(s => s.Name != "Pipe#" + tile).Skip(1).First().Turn;
		// One tap adds 270 degrees modulo 360, so 0 becomes 270 and 90 becomes 0. Board.Read maps
		// 270 to dir 2, one step on from dir 1.
		Assert.Equal((turn(looks[0], 1) + 270) % 360, turn(looks[1], 1));
		Assert.Equal(turn(looks[1], 1), turn(looks[2], 1));
		Assert.Equal(turn(looks[0], 2), turn(looks[2], 2));
	}

	[Fact]
	public void WaterReachingTheGoalCompletesTheLevel(){
		string output = WinLevel1("tap Menu", "wait 4", "look");
		// done ends before the last look, so it holds the look taken 12 seconds after OK, on the
		// level-complete window.
		string done = output.Substring(0, output.LastIndexOf("look:"));
		Assert.True(Shown.Shows(done, "LevelCompleteWindow"));
		Assert.Equal(3, Shown.Last(done).Count(s => s.Name.StartsWith("LitStar")));
		// The string begins with level 1's three stars and a zero for level 2.
		Assert.Contains("\"levelStarString\":\"3|0|", File.ReadAllText(Path.Combine(player.Data, "prefs.json")));
		List<Seen> map = Shown.Last(output);
		Seen level2 = map.Single(s => s.Name == "Level#2");
		Assert.True(level2.Tap);
		// The marker sits 0.4 above Level#2, the level just unlocked.
		Assert.Contains(map, s => s.Name == "Marker" && Math.Abs(s.X - level2.X) < 0.01f && Math.Abs(s.Y - level2.Y - 0.4f) < 0.01f);
	}

	[Fact]
	public void WaterLeavingThePathEndsTheGame(){
		// With OK tapped and no tile turned, the water leaves the path within 3 seconds, which
		// counts as game over and not as a time-out.
		string output = player.Run(Then(Player.ToLevel1, "tap OK", "wait 3", "look"));
		Assert.True(Shown.Shows(output, "GameOverText"));
		Assert.False(Shown.Shows(output, "TimeOutText"));
	}

	[Fact]
	public void WaterLeavingAtASideEndsTheGame(){
		// toSide asks Walk for turns that send the water off a side instead of to the goal. path
		// collects the board cells walked before the water leaves.
		var cells = Board.Read(Shown.Last(player.Run(Then(Player.ToLevel1, "look"))));
		var chosen = new Dictionary<(int, int), int>();
		var path = new List<(int, int)>();
		Assert.True(Board.Walk(cells, chosen, path, 0, 0, 3, true));
		string output = player.Run(Then(Player.ToLevel1, Then(Board.Taps(cells, chosen).ToArray(), "tap OK", "wait 20", "look")));
		Assert.True(Shown.Shows(output, "GameOverText"));
		// There must be one WaterMask for each cell in path.
		Assert.Equal(path.Count, Shown.Last(output).Count(s => s.Name.StartsWith("WaterMask")));
	}

	[Fact]
	public void TimeOutEndsTheGame(){
		// About 49.5 seconds after Level#1 with no OK tapped gives a time-out, not a game over.
		string output = player.Run(Then(Player.ToLevel1, "wait 46", "look"));
		Assert.True(Shown.Shows(output, "TimeOutText"));
		Assert.False(Shown.Shows(output, "GameOverText"));
	}

	[Fact]
	public void PauseResumesGoesToTheMapAndSwitchesSound(){
		// The pause comes about 23.5 seconds after Level#1, with the third star still lit, and 30
		// paused seconds leave it lit. After 10 more played seconds (33.5 in all, past the 27.5 at
		// which the countdown test sees it out) it goes out.
		string output = player.Run(Then(Player.ToLevel1, "wait 20", "tap Pause", "wait 30", "look", "tap Sound", "tap More", "tap Resume", "wait 1", "look", "wait 9", "look", "tap Pause", "wait 1", "tap Menu", "wait 2", "look"));
		string[] looks = output.Split("look:").Skip(1).Select(l => "look:" + l).ToArray();
		Assert.True(Shown.Shows(looks[0], "PauseWindow"));
		Assert.Contains(Shown.Last(looks[0]), s => s.Name == "Star3" && s.Flags == "Light=True");
		// Sound is switched before More, so the More tap's button sound comes out muted.
		Assert.Contains("Sound plays button (muted)", looks[0]);
		Assert.Contains("showMoreGame", looks[0]);
		Assert.True(Shown.Shows(looks[1], "Pipe"));
		Assert.Contains(Shown.Last(looks[2]), s => s.Name == "Star3" && s.Flags == "Light=False");
		Assert.True(Shown.Shows(looks[3], "Level"));
	}

	[Fact]
	public void LevelCompleteWindowLeadsOn(){
		// Each WinLevel1 is two launches, so this test's four stay under the fifth-launch lock.
		// Next leads to level 2, whose tip shows Digit2.
		string next = WinLevel1("tap More", "tap Next", "wait 1.2", "look");
		Assert.Contains("showMoreGame", next);
		Assert.Contains(Shown.Last(next), s => s.Name == "Digit2");
		Assert.True(Shown.Shows(WinLevel1("tap Menu", "wait 2", "look"), "Level"));
	}

	[Fact]
	public void GameOverWindowReplaysOrLeaves(){
		// Replay restarts level 1, whose tip shows Digit1 again, and deals new turns: the board
		// after the tip differs in Dir from the one before OK.
		string output = player.Run(Then(Player.ToLevel1, "look", "tap OK", "wait 3", "tap More", "tap Replay", "wait 1.2", "look", "wait 3", "look"));
		string[] looks = output.Split("look:").Skip(1).Select(l => "look:" + l).ToArray();
		Assert.Contains("showMoreGame", output);
		Assert.Contains(Shown.Last(looks[1]), s => s.Name == "Digit1");
		Assert.NotEqual(Board.Read(Shown.Last(looks[0])).Values.Select(c => c.Dir), Board.Read(Shown.Last(looks[2])).Values.Select(c => c.Dir));
		Assert.True(Shown.Shows(player.Run(Then(Player.ToLevel1, "tap OK", "wait 3", "tap Menu", "wait 2", "look")), "Level"));
	}

	[Fact]
	public void ProgressStaysForTheNextLaunch(){
		// Two launches here and one below make logTime 3. The level-select stars report a
		// lower-case light= flag, unlike the play screen's Light=.
		WinLevel1();
		List<Seen> map = Shown.Last(player.Run("wait 1", "tap Play", "wait 1", "look"));
		Assert.Contains(map, s => s.Name == "Level#2" && s.Tap);
		Assert.Equal(3, map.Count(s => s.Name.StartsWith("Star") && s.Flags.Contains("light=True")));
		Assert.Contains("\"logTime\":3", File.ReadAllText(Path.Combine(player.Data, "prefs.json")));
	}
}
