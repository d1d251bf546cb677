using System.Text.RegularExpressions;
// One test a job of the game's online side (jobs 15-20), through the player against the game server stand-in.
public class OnlineTests {
	static readonly HttpClient Http = new HttpClient();

	/// <summary>
	/// Seed and server address come first, then any extra options such as --platform iphone.
	/// </summary>
	static Player New(int seed, params string[] more){
		return new Player { Options = new[] { "--seed", seed.ToString(), "--server", "127.0.0.1" }.Concat(more).ToArray() };
	}

	// A player on its third launch: the first pulled the progress, the second fetched the config.
	static Player Third(int seed, params string[] more){
		// Both launches share the player's data folder, so the next Run is the third launch, the
		// first with the config already saved.
		Player player = New(seed, more);
		player.Run("wait 1");
		player.Run("wait 1");
		return player;
	}

	// A device id of this run only, written where the player reads it.
	static string Device(Player player){
		// The file is written before the first launch, so SystemInfo reads this id instead of
		// making one. Posts for it reach only this player's record on the shared server.
		string id = "online-" + Guid.NewGuid().ToString("N");
		File.WriteAllText(Path.Combine(player.Data, "device_id"), id);
		return id;
	}

	// A form posted to the server as the game posts it; the reply.
	static string Post(params string[] pairs){
		// pairs alternate key and value, so their count must be even. The call blocks on Result
		// until the whole reply is read.
		var form = pairs.Chunk(2).Select(p => new KeyValuePair<string, string>(p[0], p[1]));
		return Http.PostAsync("http://127.0.0.1:7538/", new FormUrlEncodedContent(form)).Result.Content.ReadAsStringAsync().Result;
	}

	/// <summary>
	/// Pads the list to 50 fields: Levels(3, 3) gives 3|3 followed by 48 zeros, and Levels() gives
	/// 50 zeros. More than 50 stars would make Repeat's count negative, and it throws.
	/// </summary>
	static string Levels(params int[] stars){ return string.Join("|", stars.Concat(Enumerable.Repeat(0, 50 - stars.Length))); }

	static string Prefs(Player player){ return File.ReadAllText(Path.Combine(player.Data, "prefs.json")); }

	/// <summary>
	/// Split drops the look: marker, so it is put back for Shown.Last. Index 0 is the first look
	/// and what followed it.
	/// </summary>
	static string[] Looks(string output){ return output.Split("look:").Skip(1).Select(l => "look:" + l).ToArray(); }

	static string[] Then(IEnumerable<string> first, params string[] more){ return first.Concat(more).ToArray(); }

	[Fact]
	public void FirstLaunchPullsTheProgressLaterLaunchesFetchTheConfig(){
		// The server record holds stars 3, 3 and 5 gems before the player's first launch.
		Player.Server();
		Player player = New(1);
		string id = Device(player);
		Post("synctype", "updatedata", "phoneId", id, "lStarString", Levels(3, 3), "lScoreString", Levels(), "score", "0", "gems", "5");
		// The last positive star is at index 1, so level 3 (two past it) is unlocked and level 4
		// is not.
		List<Seen> map = Shown.Last(player.Run("wait 1", "tap Play", "wait 1", "look"));
		Assert.Contains(map, s => s.Name == "Level#3" && s.Tap);
		Assert.Contains(map, s => s.Name == "Level#4" && !s.Tap);
		string prefs = Prefs(player);
		Assert.Contains("\"activate\":1", prefs);
		Assert.Contains("\"GemNum\":5", prefs);
		Assert.Contains("\"levelStarString\":\"3|3|0|", prefs);
		// The first launch pulled progress but fetched no config.
		Assert.DoesNotContain("IAdUnit", prefs);
		// The second launch fetches the config: the ad unit arrives, and prefs then hold the
		// promotion, flow and rating fields.
		Assert.Contains("[ads] banner created for ca-app-pub-0000000000000000/0000000000", player.Run("wait 1"));
		prefs = Prefs(player);
		foreach(string field in new[] { "\"IAdUnit\":\"ca-app-pub-", "\"tujian_icon\":\"promo\"", "\"tujian_appId\":\"com.example.promoted\"", "\"flowtujian_icon\":\"flow\"", "\"RateAppId\":\"123456789\"" })
			Assert.Contains(field, prefs);
		// With no server the game plays on.
		Player offline = new Player { Options = new[] { "--seed", "1", "--server", "127.0.0.2" } };
		string output = offline.Run("wait 1", "look", "tap Play", "wait 1", "tap Level#1", "wait 3.5", "look");
		Assert.Contains(Shown.Last(Looks(output)[0]), s => s.Name == "Play" && s.Tap);
		Assert.Equal(49, Shown.Last(output).Count(s => s.Name.StartsWith("Pipe")));
		Assert.DoesNotContain("activate", Prefs(offline));
	}

	[Fact]
	public void ProgressIsPostedOnEveryFifthSaveAndWhenChangedOnBackgroundAndQuit(){
		Player.Server();
		// Each level's winning taps, read from a fresh launch that won the levels before it.
		List<string[]> wins = new List<string[]>();
		// Each round launches a fresh player at level 1, replays the wins found so far and solves
		// the board that follows, so wins[n] carries the taps for level n+1. Each win ends with
		// OK, 15 seconds of water, Next and 3.5 seconds to pass the tip.
		for(int level = 1; level <= 7; level++){
			List<string> taps = Board.Solve(Shown.Last(New(1).Run(Then(Player.ToLevel1.Concat(wins.SelectMany(w => w)), "look"))));
			Assert.NotNull(taps);
			wins.Add(Then(taps, "tap OK", "wait 15", "tap Next", "wait 3.5"));
		}
		Player player = New(1);
		string id = Device(player);
		string[] fiveWins = Then(Player.ToLevel1.Concat(wins.Take(5).SelectMany(w => w)));
		// The four looks split the output into five parts. They are the five wins, background and
		// foreground with nothing new, level 6 then background, level 7, and the quit that Run
		// appends.
		string output = player.Run(Then(fiveWins, "look", "background", "foreground", "look").Concat(Then(wins[5], "background", "look")).Concat(Then(wins[6], "look")).ToArray());
		// Posts: at the 5th save; none on background with nothing new; on background after level 6; on quit after level 7.
		Assert.Equal(new[] { 1, 0, 1, 0, 1 }, output.Split("look:").Select(part => Regex.Matches(part, "=SaveDataToServer=").Count));
		// A post with only synctype and phoneId returns the stored record. Its LevelStarString
		// must show 1 to 3 stars for levels 1 to 7 and zeros in the other 43 of 50 fields.
		string stars = Regex.Match(Post("synctype", "updatedata", "phoneId", id), "\"LevelStarString\":\"([^\"]*)\"").Groups[1].Value;
		Assert.Matches(@"^([1-3]\|){7}(0\|){42}0$", stars);
	}

	[Fact]
	public void AdsShowWhereThePagesAsk(){
		Player.Server();
		Player player = New(1);
		// Stars on levels 1 to 3 unlock level 4. The first launch, with no config yet, prints no
		// ad line even on pausing, and the second launch only fetches the config.
		Post("synctype", "updatedata", "phoneId", Device(player), "lStarString", Levels(3, 3, 3), "lScoreString", Levels(), "score", "0", "gems", "0");
		Assert.DoesNotContain("[ads]", player.Run(Then(Player.ToLevel1, "tap Pause", "wait 1")));
		player.Run("wait 1");
		string[] toLevel4 = { "wait 1", "tap Play", "wait 1", "tap Level#4", "wait 3.5", "look" };
		// parts[0] covers the way to the board, where the banner is made and hidden. parts 1 to 3
		// follow the pause, the resume, and OK with no tile turned, which ends in game over.
		string output = player.Run(Then(toLevel4, "tap Pause", "wait 1", "look", "tap Resume", "wait 1", "look", "tap OK", "wait 3", "look"));
		string[] parts = output.Split("look:");
		Assert.Contains("[ads] banner created for ca-app-pub-0000000000000000/0000000000", parts[0]);
		Assert.Contains("[ads] banner hidden", parts[0]);
		Assert.Contains("[ads] banner shown\n[ads] interstitial shown for ca-app-pub-0000000000000000/0000000000\n", parts[1]);
		Assert.Contains("[ads] banner hidden", parts[2]);
		Assert.Contains("[ads] banner shown", parts[3]);
		string[] looks = Looks(output);
		Assert.False(Shown.Shows(looks[0], "AdView"));
		Assert.True(Shown.Shows(looks[1], "AdView"));
		Assert.False(Shown.Shows(looks[2], "AdView"));
		Assert.True(Shown.Shows(looks[3], "GameOverText") && Shown.Shows(looks[3], "AdView"));
		// The level 4 board from the first look is solved and replayed in a fourth launch under
		// the same seed.
		List<string> taps = Board.Solve(Shown.Last(looks[0]));
		Assert.NotNull(taps);
		string won = player.Run(Then(toLevel4.Concat(taps), "tap OK", "wait 15", "look"));
		Assert.True(Shown.Shows(won, "LevelCompleteWindow") && Shown.Shows(won, "AdView"));
		// No pause in this run: the banner and the interstitial come from completing level 4.
		Assert.Contains("[ads] banner shown", won);
		Assert.Contains("[ads] interstitial shown", won);
	}

	[Fact]
	public void FlowIconShowsAtEachPageAndGoesOnceTapped(){
		Player.Server();
		// The menu, level select and pause window each show the flow icon at its own place.
		// Tapping it opens its store page and removes it from the pause window, and it stays gone
		// on the next launch.
		Player player = Third(1);
		string output = player.Run("wait 1", "look", "tap Play", "wait 1", "look", "tap Level#1", "wait 3.5", "tap Pause", "wait 1", "look", "tap FlowIcon", "look");
		string[] looks = Looks(output);
		(float, float)[] places = { (-1.8f, 3.4f), (1.6f, 3.5f), (1.6f, 3f) };
		for(int i = 0; i < 3; i++)
			Assert.Contains(Shown.Last(looks[i]), s => s.Name == "FlowIcon" && s.Tap && Math.Abs(s.X - places[i].Item1) < 0.01f && Math.Abs(s.Y - places[i].Item2) < 0.01f);
		// The icon image is cached under Resources in the data folder.
		Assert.True(File.Exists(Path.Combine(player.Data, "Resources", "flow.png")));
		Assert.Contains("[android] com.unity3d.player.UnityPlayer.currentActivity.openGooglePlay(com.example.flowapp)", looks[2]);
		Assert.False(Shown.Shows(looks[2], "Popup")); // seed 1 draws the rating pop-up here, which is for iPhone only
		Assert.True(Shown.Shows(looks[3], "PauseWindow"));
		Assert.False(Shown.Shows(looks[3], "FlowIcon"));
		Assert.False(Shown.Shows(player.Run("wait 1", "look"), "FlowIcon"));
	}

	[Fact]
	public void PromotionPopUpShowsTheServersIconAndViewOpensItsPage(){
		Player.Server();
		// A third launch with seed 4 shows the promotion pop-up on pausing. One player views it,
		// another closes it.
		string[] toPause = { "wait 1", "tap Play", "wait 1", "tap Level#1", "wait 4", "tap Pause", "wait 1.5", "look" };
		Player viewed = Third(4);
		string output = viewed.Run(Then(toPause, "tap CenterButton", "wait 1.5", "look"));
		List<string> names = Shown.Last(Looks(output)[0]).Select(s => s.Name).ToList();
		Assert.Contains("Popup", names);
		Assert.Contains("PromoIcon", names);
		// Each button's label follows it in the look: View after CenterButton, Close after
		// BottomButton.
		Assert.Equal("View", names[names.IndexOf("CenterButton") + 1]);
		Assert.Equal("Close", names[names.IndexOf("BottomButton") + 1]);
		Assert.True(new FileInfo(Path.Combine(viewed.Data, "Resources", "promo.png")).Length > 0);
		Assert.Contains("currentActivity.openGooglePlay(com.example.promoted)", output);
		Assert.False(Shown.Shows(output, "Popup"));
		Player closed = Third(4);
		output = closed.Run(Then(toPause, "tap BottomButton", "wait 1.5", "look"));
		Assert.True(Shown.Shows(Looks(output)[0], "PromoIcon"));
		Assert.DoesNotContain("openGooglePlay", output);
		Assert.False(Shown.Shows(output, "Popup"));
		Assert.True(Shown.Shows(output, "PauseWindow"));
	}

	[Fact]
	public void IphoneStartsNativelyOpensAppStorePagesAndAsksForARating(){
		Player.Server();
		// Seed 2: the promotion pop-up on the menu, then the rating pop-up on pausing.
		string[] toRate = { "wait 1", "tap CenterButton", "wait 1", "tap More", "tap Play", "wait 1", "tap Level#1", "wait 4", "tap Pause", "wait 1.5", "look" };
		// liked taps Like (CenterButton#1) on the rating pop-up. The store rating page opens with
		// the server's rating id, and Rated is stored.
		Player liked = Third(2, "--platform", "iphone");
		string output = liked.Run(Then(toRate, "tap CenterButton#1", "wait 1.5", "look"));
		// The iOS start-up and Game Center sign-in come before any other output. The menu's
		// CenterButton opens the promoted app's store page, and More gives the all-apps shop call.
		Assert.StartsWith("[ios] _startup()\n[gamecenter] authenticate\n", output);
		Assert.Contains("[ios] _openAppaleShop(\"com.example.promoted\")", output);
		Assert.Contains("[ios] _showAllAppaleShop(\"test\")", output);
		List<string> names = Shown.Last(Looks(output)[0]).Select(s => s.Name).ToList();
		Assert.Equal(new[] { "CenterButton#1", "Like", "CenterButton#2", "NoThanks", "BottomButton", "Close" }, names.Skip(names.IndexOf("CenterButton#1")));
		Assert.Contains("[ios] _goToAppStoreRate(\"123456789\")", output);
		Assert.False(Shown.Shows(output, "Popup"));
		Assert.Contains("\"Rated\":1", Prefs(liked));
		Player declined = Third(2, "--platform", "iphone");
		// declined taps No Thanks. A thanks message with only the bottom button follows and no
		// rating opens, yet Rated is stored as 1 too.
		output = declined.Run(Then(toRate, "tap CenterButton#2", "wait 1.5", "look", "tap BottomButton", "wait 1.5", "look"));
		string[] looks = Looks(output);
		Assert.True(Shown.Shows(looks[1], "ThanksMessage") && Shown.Shows(looks[1], "BottomButton"));
		Assert.False(Shown.Shows(looks[1], "CenterButton"));
		Assert.False(Shown.Shows(looks[2], "Popup"));
		Assert.DoesNotContain("_goToAppStoreRate", output);
		Assert.Contains("\"Rated\":1", Prefs(declined));
	}
}
