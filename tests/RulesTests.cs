using System.Collections;
using LitJson;
using UnityEngine;

namespace Tests;

public abstract class RulesFixture : IDisposable {
	private readonly string dataDir = Path.Combine(Path.GetTempPath(), "rules-" + Guid.NewGuid().ToString("N"));

	protected RulesFixture(){
		// This must come before DeleteAll. The stub reloads prefs whenever the folder changes, so
		// DeleteAll empties this test's prefs.json and not the previous one's.
		Application.persistentDataPath = dataDir;
		PlayerPrefs.DeleteAll();
		// The configs load first because the lists are sized from LevelConfig.total_level. They
		// are then replaced by all-zero lists and the three levels set to -1, so each test starts
		// with no progress.
		GameConfig.init();
		LevelConfig.init();
		GameData.InitAry();
		GameData.levelStarAry = new ArrayList(new int[LevelConfig.total_level]);
		GameData.levelScoreAry = new ArrayList(new int[LevelConfig.total_level]);
		LevelConfig.unlock_level = LevelConfig.current_level = LevelConfig.before_level = -1;
		// Clears more static state that earlier tests may have set.
		GameData.GameInterface = null;
		GameData.levelMode_Index = 0;
		GameData.SaveTims = 0;
	}

	public void Dispose(){
		// Every object is made inactive and destroyed, then one more frame runs before the folder
		// is deleted.
		foreach(GameObject go in Engine.Objects){
			go.SetActive(false);
			UnityEngine.Object.Destroy(go);
		}
		Engine.Step();
		if(Directory.Exists(dataDir)) Directory.Delete(dataDir, true);
	}

	/// <summary>
	/// Returns (unlock, current, before) so all three can be compared at once.
	/// </summary>
	protected static (int, int, int) Levels() => (LevelConfig.unlock_level, LevelConfig.current_level, LevelConfig.before_level);

	protected static void AllZero(ArrayList list) => Assert.All(list.Cast<int>(), v => Assert.Equal(0, v));

	/// <summary>
	/// One Engine.Step per frame.
	/// </summary>
	protected static void Steps(int frames){
		for(int i = 0; i < frames; i++) Engine.Step();
	}
}

public class LevelDataRulesTests : RulesFixture {
	[Fact]
	public void InitLevelAry_ParsesLongStrings_AndUnlocksTwoPastTheLastPositiveField(){
		// Six fields, past the five-field minimum the next test shows. The last positive star is
		// at index 1, so unlock_level becomes 3.
		GameData.InitLevelAry("3|2|0|0|0|0", "star");
		Assert.Equal(LevelConfig.total_level, GameData.levelStarAry.Count);
		Assert.Equal(new[] { 3, 2, 0, 0, 0, 0 }, GameData.levelStarAry.Cast<int>().Take(6));
		Assert.Equal(3, LevelConfig.unlock_level);
		// The score string moves unlock_level too: 150 at index 3 gives 5.
		GameData.InitLevelAry("0|0|0|150|0|0|0", "score");
		Assert.Equal((150, 5), ((int)GameData.levelScoreAry[3], LevelConfig.unlock_level));
	}

	[Fact]
	public void InitLevelAry_IgnoresFiveOrFewerFields_ResettingTheList(){
		// Five fields or fewer reset the list to zeros, clearing even this preset 3, and leave
		// unlock_level at -1.
		GameData.levelStarAry[0] = 3;
		GameData.InitLevelAry("3|2|1|1|1", "star");
		GameData.InitLevelAry("9|9|9|9|9", "score");
		AllZero(GameData.levelStarAry);
		AllZero(GameData.levelScoreAry);
		Assert.Equal(LevelConfig.total_level, GameData.levelStarAry.Count);
		Assert.Equal(-1, LevelConfig.unlock_level);
	}

	[Fact]
	public void GetUnlockLevel_IsTwoPastTheLastPositiveField_OrMinusOne(){
		// The last positive field at index 2 gives 4, and four fields are enough here, unlike
		// InitLevelAry. All zeros and null give -1.
		Assert.Equal(4, GameData.GetUnlockLevel("1|0|2|0"));
		Assert.Equal(-1, GameData.GetUnlockLevel("0|0|0"));
		Assert.Equal(-1, GameData.GetUnlockLevel(null));
	}

	[Fact]
	public void LoadGameData_AcceptsLongData_GrowingTheListAndSavingIt(){
		// Six fields with the last positive at index 5 make unlock and current 7, and the string
		// is saved as given.
		GameData.LoadGameData(0, "score", "0|0|0|0|0|40");
		Assert.Equal((LevelConfig.total_level, 40), (GameData.levelScoreAry.Count, (int)GameData.levelScoreAry[5]));
		Assert.Equal((7, 7), (LevelConfig.unlock_level, LevelConfig.current_level));
		Assert.Equal("0|0|0|0|0|40", PlayerPrefs.GetString("levelScoreString"));
		// total_level + 2 fields with the last one positive grow the list to that length and make
		// unlock Length + 1.
		string[] fields = Enumerable.Repeat("0", LevelConfig.total_level + 2).ToArray();
		fields[0] = "2";
		fields[^1] = "1";
		string data = string.Join("|", fields);
		GameData.LoadGameData(0, "star", data);
		Assert.Equal((fields.Length, 1), (GameData.levelStarAry.Count, (int)GameData.levelStarAry[^1]));
		Assert.Equal((fields.Length + 1, fields.Length + 1), (LevelConfig.unlock_level, LevelConfig.current_level));
		Assert.Equal(data, PlayerPrefs.GetString("levelStarString"));
	}

	[Fact]
	public void LoadGameData_IgnoresShortOrMissingData_AndPicksTheStartLevel(){
		// Three fields are ignored, so nothing is loaded or saved. With unlock_level -1, the start
		// is level 1, current follows it and before_level goes back to -1.
		LevelConfig.before_level = 4;
		GameData.LoadGameData(0, "star", "1|2|3");
		AllZero(GameData.levelStarAry);
		Assert.Equal("", PlayerPrefs.GetString("levelStarString"));
		Assert.Equal((1, 1, -1), Levels());
		// With no data, current_level follows an existing unlock_level of 6.
		LevelConfig.unlock_level = 6;
		GameData.LoadGameData(0, "score", null);
		Assert.Equal((6, 6), (LevelConfig.unlock_level, LevelConfig.current_level));
	}

	[Fact]
	public void SaveLeveStarAndScore_FirstClearUnlocksTheNextLevel_EvenWithNoStars(){
		// Level numbers are 1-based, so level 3 lands at index 2. Clearing the unlocked level
		// moves unlock and current to 4 and before to 3, and saves full-length strings and a 500
		// high score.
		LevelConfig.unlock_level = 3;
		GameData.SaveLeveStarAndScore(3, 2, 500);
		Assert.Equal((4, 4, 3), Levels());
		Assert.Equal((2, 500), (GameData.getStarOfLevel(3), GameData.getScoreOflevel(3)));
		string stars = PlayerPrefs.GetString("levelStarString");
		Assert.Equal(LevelConfig.total_level, stars.Split('|').Length);
		Assert.StartsWith("0|0|2|0|", stars);
		Assert.StartsWith("0|0|500|0|", PlayerPrefs.GetString("levelScoreString"));
		Assert.True((bool)GameData.CanSubmitToServer[0]);
		Assert.Equal(500, PlayerPrefs.GetInt("HIGHSCORES_0"));
		// Zero stars still clear level 4 and unlock 5.
		GameData.SaveLeveStarAndScore(4, 0, 0);
		Assert.Equal((5, 5, 4), Levels());
	}

	[Fact]
	public void SaveLeveStarAndScore_KeepsTheBest_AndReplaysDoNotMoveTheUnlock(){
		LevelConfig.unlock_level = LevelConfig.current_level = 4;
		// The stored best for level 3 is 2 stars and 500.
		GameData.levelStarAry[2] = 2;
		GameData.levelScoreAry[2] = 500;
		// A worse replay keeps 2 and 500, writes neither string and leaves nothing to submit.
		GameData.SaveLeveStarAndScore(3, 1, 100);
		Assert.Equal((2, 500), (GameData.getStarOfLevel(3), GameData.getScoreOflevel(3)));
		Assert.Equal(("", ""), (PlayerPrefs.GetString("levelStarString"), PlayerPrefs.GetString("levelScoreString")));
		Assert.False((bool)GameData.CanSubmitToServer[0]);
		// A better replay of an earlier level stores its 3 stars without moving any of the three
		// levels.
		GameData.SaveLeveStarAndScore(1, 3, 50);
		Assert.Equal((3, (4, 4, -1)), (GameData.getStarOfLevel(1), Levels()));
	}

	[Fact]
	public void GetHighScore_SumsLevelScores_OrReadsTheStoredOne_AndNeverFalls(){
		// With HighscoreType 0 the high score is the level sum, 120 + 80 = 200, and it never
		// falls: dropping the first level to 10 (sum 90) still gives 200. Type 1 reads
		// HIGHSCORES_0 as stored.
		GameData.levelScoreAry[0] = 120;
		GameData.levelScoreAry[1] = 80;
		Assert.Equal(200, GameData.getHighScore(0));
		GameData.levelScoreAry[0] = 10;
		Assert.Equal(200, GameData.getHighScore(0));
		Assert.Equal(200, PlayerPrefs.GetInt("HIGHSCORES_0"));
		GameData.HighscoreType[0] = 1;
		PlayerPrefs.SetInt("HIGHSCORES_0", 300);
		Assert.Equal(300, GameData.getHighScore(0));
	}
}

public class ScoreDigitsTests : RulesFixture {
	/// <summary>
	/// Ten digit prefabs named 0 to 9 sit under one Num prefab. The score gets wei places 0.5 wide,
	/// and init runs only after every field is set.
	/// </summary>
	private static GameScoreScript MakeScore(int wei, string align = "center", bool showAll = false){
		GameObject numGo = new GameObject("num");
		Num num = numGo.AddComponent<Num>();
		num.Num1 = Enumerable.Range(0, 10).Select(d => new GameObject(d.ToString())).ToArray();
		foreach(GameObject digit in num.Num1) Engine.MakePrefab(digit);
		Engine.MakePrefab(numGo);
		GameScoreScript score = new GameObject("score").AddComponent<GameScoreScript>();
		(score.num, score.wei, score.Name, score.align, score.showAll, score.numWidth) = (num, wei, "Num1", align, showAll, 0.5f);
		score.init();
		return score;
	}

	// The digits read left to right; each Num shows at most one sprite, at its own position, and no two overlap.
	private static string Shown(GameScoreScript score){
		List<(float x, string digit)> lit = new List<(float, string)>();
		foreach(Transform n in score.transform){
			// A digit counts as lit unless it is parked at y 1000. The lit one must sit on its
			// Num's position and match its visible flag.
			List<Transform> on = n.Cast<Transform>().Where(d => d.position.y != 1000f).ToList();
			Assert.True(on.Count <= 1);
			Assert.Equal(on.Count == 1, n.GetComponent<Num>().visible);
			if(on.Count == 1){
				Assert.Equal(n.position, on[0].position);
				lit.Add((n.position.x, on[0].name));
			}
		}
		Assert.Equal(lit.Count, lit.Select(p => p.x).Distinct().Count());
		return string.Concat(lit.OrderBy(p => p.x).Select(p => p.digit));
	}

	[Fact]
	public void ShowsTheUnitsAlways_AndInnerZeros_ButNoLeadingOrStaleZeros(){
		GameScoreScript score = MakeScore(5);
		// With nothing set, the units digit still shows 0. After 4075, setting 5 must hide the
		// three higher digits.
		Assert.Equal("0", Shown(score));
		score.setNumber(4075);
		Assert.Equal("4075", Shown(score));
		score.setNumber(5);
		Assert.Equal("5", Shown(score));
	}

	[Fact]
	public void ShowAllPadsWithLeadingZeros(){
		// showAll pads to all four places, so 42 shows as 0042.
		GameScoreScript score = MakeScore(4, showAll: true);
		Assert.Equal("0000", Shown(score));
		score.setNumber(42);
		Assert.Equal("0042", Shown(score));
	}

	/// <summary>
	/// Child i holds the i-th digit from the units, and the digits sit 0.5 apart. left puts the
	/// highest shown digit half a width right of 0 (0.25 for 123), right puts the units half a
	/// width left of 0 (-0.25), and center spreads the shown digits around 0. Only the shown digits
	/// count, not wei 5.
	/// </summary>
	[Theory]
	[InlineData("left", 123, new[] { 1.25f, 0.75f, 0.25f })]
	[InlineData("right", 123, new[] { -0.25f, -0.75f, -1.25f })]
	[InlineData("center", 123, new[] { 0.5f, 0f, -0.5f })]
	[InlineData("center", 4075, new[] { 0.75f, 0.25f, -0.25f, -0.75f })]
	public void DigitsAreLaidOutByAlign_UnitsFirst(string align, int value, float[] xFromUnits){
		GameScoreScript score = MakeScore(5, align);
		score.setNumber(value);
		Assert.Equal(xFromUnits, xFromUnits.Select((_, i) => score.transform.GetChild(i).position.x));
	}
}

public class TimerRulesTests : RulesFixture {
	/// <summary>
	/// Done is private. StartIntervalOneTime gets only its name and the probe's GameObject, and
	/// calls counts how often it ran.
	/// </summary>
	private class Probe : MonoBehaviour {
		public int calls;
		private void Done(){ calls++; }
	}

	private static GameTimer MakeTimer(){
		GameObject root = new GameObject("timer");
		GameTimer timer = root.AddComponent<GameTimer>();
		// Each part hangs under the timer's root object.
		T Child<T>(string name) where T : Component, new(){
			GameObject go = new GameObject(name);
			go.transform.parent = root.transform;
			return go.AddComponent<T>();
		}
		(timer.Star1, timer.Star2, timer.Star3) = (Child<Animator>("star1"), Child<Animator>("star2"), Child<Animator>("star3"));
		timer.MaskObject = Child<SpriteMask>("mask");
		timer.TimeFire_link = new GameObject("fire");
		timer.TimeFire_link.AddComponent<SpriteRenderer>();
		// The fire and tick objects are registered as prefabs, and init and reinit run only after
		// every link is set.
		Engine.MakePrefab(timer.TimeFire_link);
		timer.TimerLink = new GameObject("tick").AddComponent<IntervalTimer>();
		Engine.MakePrefab(timer.TimerLink.gameObject);
		timer.init();
		timer.reinit();
		return timer;
	}

	private static string Stars(GameTimer t){
		// Star count, a colon, then each star's Light as 1 or 0, such as 2:110.
		string Lit(Animator a) => a.GetBool("Light") ? "1" : "0";
		return t.getStarNum() + ":" + Lit(t.Star1) + Lit(t.Star2) + Lit(t.Star3);
	}

	private static void StepUntilLeft(GameTimer t, int left){
		// Stops after at most 5000 frames, so a timer that never reaches left fails the assert
		// instead of looping.
		for(int i = 0; i < 5000 && t.getLefTime() != left; i++) Engine.Step();
		Assert.Equal(left, t.getLefTime());
	}

	[Fact]
	public void GameTimer_TicksOncePerSecond_AndStarBandsFollowTheTimeLeft_ThresholdsFallingLow(){
		GameTimer timer = MakeTimer();
		// 260 frames take the 20 seconds left down to 15.
		timer.start(20, 1000, 20);
		Steps(5 * 50 + 10);
		Assert.Equal(15, timer.getLefTime());
		// From 20 seconds: three stars down to 11 left, two from 10 to 7, one from 6, and never
		// none, even at 0.
		foreach((int left, string stars) in new[] { (11, "3:111"), (10, "2:110"), (7, "2:110"), (6, "1:100"), (0, "1:100") }){
			StepUntilLeft(timer, left);
			Assert.Equal(stars, Stars(timer));
		}
		// Adding 50 at 0 left gives 20, not 50, and the stars light again.
		timer.addTime(50);
		Assert.Equal(20, timer.getLefTime());
		StepUntilLeft(timer, 19);
		Assert.Equal("3:111", Stars(timer));
	}

	[Fact]
	public void IntervalTimer_OneTimeCallsBackOnce_NotCountingAPausedSpan(){
		Probe probe = new GameObject("probe").AddComponent<Probe>();
		IntervalTimer interval = new GameObject("interval").AddComponent<IntervalTimer>();
		// A 1-second one-shot: 26 frames, 100 paused ones that do not count, then 20 more make 46
		// with no call. 10 more, 56 in all, give the single call, and 150 further frames add none.
		interval.StartIntervalOneTime("Done", null, probe.gameObject, 1f, 0);
		Steps(26);
		interval.PauseTimer();
		Steps(100);
		Assert.Equal(0, probe.calls);
		Assert.True(interval.isRunning());
		interval.ResumeTimer();
		Steps(20);
		Assert.Equal(0, probe.calls);
		Steps(10);
		Assert.Equal(1, probe.calls);
		Assert.False(interval.isRunning());
		Steps(150);
		Assert.Equal(1, probe.calls);
	}
}

public class SaveKeyValueTests : RulesFixture {
	private static void Apply(string key, string json){
		// Each reply gets a new PhoneInterface. key names the field handled, and json is passed
		// both raw and as parsed by LitJson.
		new GameObject("phone").AddComponent<PhoneInterface>().SaveKeyValue(key, json, JsonMapper.ToObject(json));
	}

	[Fact]
	public void ConfigVersionOnlyMovesForward(){
		GameData.web_config_version = 5;
		// A lower version is ignored and not stored, and a higher one sets both.
		Apply("CongfigVersion", "{\"CongfigVersion\":3}");
		Assert.Equal((5, 0), (GameData.web_config_version, PlayerPrefs.GetInt("web_config_version")));
		Apply("CongfigVersion", "{\"CongfigVersion\":7}");
		Assert.Equal((7, 7), (GameData.web_config_version, PlayerPrefs.GetInt("web_config_version")));
	}

	[Fact]
	public void ActivateGrantsGemsOnce_AndSetsTheFlagEvenWithoutGems(){
		GameData.activate_bool = 0;
		GameConfig.GemsNum = 10;
		// Gems are added once, since the second reply finds activate_bool already 1. With the flag
		// and prefs cleared, a reply without Gems still sets the flag, and GemsNum keeps its 15.
		Apply("activate", "{\"Gems\":5}");
		Apply("activate", "{\"Gems\":5}");
		Assert.Equal((15, 15), (GameConfig.GemsNum, PlayerPrefs.GetInt("GemNum")));
		Assert.Equal((1, 1), (GameData.activate_bool, PlayerPrefs.GetInt("activate")));
		GameData.activate_bool = 0;
		PlayerPrefs.DeleteAll();
		Apply("activate", "{\"state\":\"success\"}");
		Assert.Equal(15, GameConfig.GemsNum);
		Assert.Equal((1, 1), (GameData.activate_bool, PlayerPrefs.GetInt("activate")));
	}

	[Fact]
	public void ScoreKeepsTheHighestPositiveValue(){
		// The score arrives as a string. A non-number and a lower value both leave 300.
		Apply("score", "{\"score\":\"300\"}");
		Assert.Equal((300, 300), ((int)GameData.SubmitHighScore[0], (int)GameData.HIGHSCORE[0]));
		Assert.Equal(300, PlayerPrefs.GetInt("HIGHSCORES_0"));
		Apply("score", "{\"score\":\"abc\"}");
		Apply("score", "{\"score\":\"100\"}");
		Assert.Equal((300, 300), ((int)GameData.SubmitHighScore[0], GameData.getHighScore(0)));
	}

	[Fact]
	public void LevelStarStringLoadsOnlyWhenItUnlocksMore(){
		// Server stars that unlock only level 3 (last positive at index 0) lose to unlock_level 5
		// and change nothing. Index 6 gives 8, so that string loads and sets current too.
		LevelConfig.unlock_level = 5;
		GameData.levelStarAry[0] = 3;
		Apply("LevelStarString", "{\"LevelStarString\":\"2|0|0|0|0|0\"}");
		Assert.Equal((3, 5), ((int)GameData.levelStarAry[0], LevelConfig.unlock_level));
		Assert.Equal("", PlayerPrefs.GetString("levelStarString"));
		Apply("LevelStarString", "{\"LevelStarString\":\"1|1|1|1|1|1|2|0\"}");
		Assert.Equal((2, 8, 8), ((int)GameData.levelStarAry[6], LevelConfig.unlock_level, LevelConfig.current_level));
		Assert.Equal("1|1|1|1|1|1|2|0", PlayerPrefs.GetString("levelStarString"));
	}

	[Fact]
	public void IosidIsAppliedOnlyWhenTheReplyHasIt(){
		GameData.RateAppId = "";
		Apply("iosid", "{\"iosid\":\"123\"}");
		// A reply without iosid leaves 123.
		Apply("iosid", "{\"state\":\"success\"}");
		Assert.Equal(("123", "123"), (GameData.RateAppId, PlayerPrefs.GetString("RateAppId")));
	}

	[Fact]
	public void AnEmptyAdUnitIsNeverStored(){
		GameData.IAd_Unit = "";
		// The key is IAdUnit but the field read is IAd_Unit. An empty value leaves unit-1.
		Apply("IAdUnit", "{\"IAd_Unit\":\"unit-1\"}");
		Apply("IAdUnit", "{\"IAd_Unit\":\"\"}");
		Assert.Equal(("unit-1", "unit-1"), (GameData.IAd_Unit, PlayerPrefs.GetString("IAdUnit")));
	}

	[Fact]
	public void ANewPromotionIdResetsTheOldIdsCounters(){
		(GameData.tujian_appId, GameData.flowtui_appleId) = ("old", "oldflow");
		// Counters are stored under names built from the old ids. A new id zeroes them, the shared
		// LastPopTuiTimes too, and stores the ids. Sending the same ids again keeps the counters.
		foreach((string key, int n) in new[] { ("old_tui", 4), ("LastPopTuiTimes", 2), ("oldflow_flowtui", 6) }) PlayerPrefs.SetInt(key, n);
		Apply("TuiAppId", "{\"TuiAppId\":\"new\"}");
		Apply("FlowTuiAppleId", "{\"FlowTuiAppleId\":\"newflow\"}");
		Assert.Equal((0, 0, 0), (PlayerPrefs.GetInt("old_tui"), PlayerPrefs.GetInt("LastPopTuiTimes"), PlayerPrefs.GetInt("oldflow_flowtui")));
		Assert.Equal(("new", "newflow"), (GameData.tujian_appId, GameData.flowtui_appleId));
		Assert.Equal(("new", "newflow"), (PlayerPrefs.GetString("tujian_appId"), PlayerPrefs.GetString("flowtui_appleId")));
		foreach((string key, int n) in new[] { ("new_tui", 3), ("LastPopTuiTimes", 2), ("newflow_flowtui", 3) }) PlayerPrefs.SetInt(key, n);
		Apply("TuiAppId", "{\"TuiAppId\":\"new\"}");
		Apply("FlowTuiAppleId", "{\"FlowTuiAppleId\":\"newflow\"}");
		Assert.Equal((3, 2, 3), (PlayerPrefs.GetInt("new_tui"), PlayerPrefs.GetInt("LastPopTuiTimes"), PlayerPrefs.GetInt("newflow_flowtui")));
	}

	[Fact]
	public void SubmitGapIsStoredOnlyWhenPositive(){
		GameData.update_time_cha = 1;
		// 0 is ignored, and 3 is stored both as update_time_cha and as updateTimeCha.
		Apply("Submit_Cha", "{\"Submit_Cha\":0}");
		Assert.Equal(1, GameData.update_time_cha);
		Apply("Submit_Cha", "{\"Submit_Cha\":3}");
		Assert.Equal((3, 3), (GameData.update_time_cha, PlayerPrefs.GetInt("updateTimeCha")));
	}

	[Fact]
	public void RenamedFieldsAreReadUnderTheServersNames(){
		(GameData.updateVersion, GameData.IAd_Show) = (0, 0);
		// Key and field names differ: updateVersion reads updateVer, and IAdShow reads IAd_Show.
		Apply("updateVersion", "{\"updateVer\":4}");
		Apply("IAdShow", "{\"IAd_Show\":1}");
		Assert.Equal((4, 1), (GameData.updateVersion, GameData.IAd_Show));
		Assert.Equal((4, 1), (PlayerPrefs.GetInt("updateVersion"), PlayerPrefs.GetInt("IAdShow")));
	}
}
