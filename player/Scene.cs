// The host's part: the objects that the engine's scene and prefabs would hold, with blank art
// (a plain SpriteRenderer each), and the scripts' public links wired as the scripts use them.
using UnityEngine;

public static class Scene {
	/// <summary>
	/// Set at the start of Build and read by Number, so every GameScoreScript shares this one Num
	/// prefab. Any Number call made before that would get null.
	/// </summary>
	private static Num NumLink;

	// A scene object (or a part of a prefab) under parent, at a local position.
	private static GameObject Obj(string name, GameObject parent, float x, float y, bool art = true){
		GameObject go = new GameObject(name);
		if(parent != null) go.transform.parent = parent.transform;
		go.transform.localPosition = new Vector3(x, y, 0);
		// The SpriteRenderer is what lets Program's look list an object. Objects made with art
		// false show there only if they also get a Collider2D.
		if(art) go.AddComponent<SpriteRenderer>();
		return go;
	}

	private static T Script<T>(string name, GameObject parent, float x, float y, bool art = true) where T : Component, new(){
		// Returns the added component; callers reach the object through its gameObject.
		return Obj(name, parent, x, y, art).AddComponent<T>();
	}

	private static GameButton Button(string name, GameObject parent, float x, float y){
		GameObject go = Obj(name, parent, x, y);
		// The BoxCollider2D is what look marks as tap and what makes the object something
		// Program.Tap can hand to Engine.Tap.
		go.AddComponent<BoxCollider2D>();
		return go.AddComponent<GameButton>();
	}

	private static T Prefab<T>(T link) where T : Component {
		// Marks the object as a prefab and returns the same component, so a link can be built and
		// assigned in one expression.
		Engine.MakePrefab(link.gameObject);
		return link;
	}

	private static GameObject Prefab(string name, bool art = true){
		// Prefabs made by name have no parent and sit at the origin.
		GameObject go = Obj(name, null, 0, 0, art);
		Engine.MakePrefab(go);
		return go;
	}

	private static GameObject[] Prefabs(params string[] names){
		GameObject[] list = new GameObject[names.Length];
		// One prefab per name, in order. A repeated name, such as Label in the bottom button's
		// titles, gives separate objects with that same name.
		for(int i = 0; i < names.Length; i++) list[i] = Prefab(names[i]);
		return list;
	}

	private static T Hidden<T>(T c) where T : Component {
		// Deactivates the object and returns the component, so hidden parts can be assigned
		// inline.
		c.gameObject.SetActive(false);
		return c;
	}

	private static GameScoreScript Number(string name, GameObject parent, float x, float y, int wei, string type){
		// Numbers have no art of their own. type is one of Num1, Num2 or TipNum, the names of
		// Num's arrays, which Build points at the same digits.
		GameScoreScript s = Script<GameScoreScript>(name, parent, x, y, false);
		s.num = NumLink;
		s.wei = wei;
		s.Name = type;
		s.numWidth = 0.2f;
		return s;
	}

	// Builds the scene and returns the GameControl that the engine starts.
	public static GameControl Build(){
		// The ten digit prefabs are shared by all three of Num's arrays, so every number style
		// draws the same blank digits.
		GameObject[] digits = Prefabs("Digit0", "Digit1", "Digit2", "Digit3", "Digit4", "Digit5", "Digit6", "Digit7", "Digit8", "Digit9");
		// This must come before any page builder calls Number.
		NumLink = Prefab(Script<Num>("Num", null, 0, 0, false));
		NumLink.Num1 = digits;
		NumLink.Num2 = digits;
		NumLink.TipNum = digits;

		ScreenAdaptation camera = Script<ScreenAdaptation>("Camera", null, 0, 0, false);
		// This is the only Camera built, so it is the one Program.OnScreen measures the view with.
		// Every other object is made at z 0.
		camera.transform.position = new Vector3(0, 0, -10);
		camera.cameras = new Camera[] { camera.gameObject.AddComponent<Camera>() };
		// Top, Bottom and Background have neither art nor collider, so look never lists them.
		camera.Top = Obj("Top", null, 0, 3.8f, false);
		camera.Buttom = Obj("Bottom", null, 0, -3.8f, false);
		camera.Bg = Obj("Background", null, 0, 0, false);

		MusicManage music = Script<MusicManage>("Music", null, 0, 0, false);
		// Music's AudioSource holds its clip. Sound's source starts empty, and its clips are kept
		// on SoundManage, one per field.
		music.gameObject.AddComponent<AudioSource>().clip = new AudioClip("music");
		SoundManage sound = Script<SoundManage>("Sound", null, 0, 0, false);
		sound.gameObject.AddComponent<AudioSource>();
		sound.ButtobClip = new AudioClip("button");
		sound.RotateClip = new AudioClip("rotate");
		sound.RunClip = new AudioClip("run");
		sound.Star1Clip = new AudioClip("star1");
		sound.Star2Clip = new AudioClip("star2");
		sound.Star3Clip = new AudioClip("star3");
		sound.LevelClearClip = new AudioClip("levelclear");
		sound.GameOverClip = new AudioClip("gameover");
		sound.LevelTipClip = new AudioClip("leveltip");

		// The same UHttp prefab goes to FlowAds and to the popup's image loader. FlowAds makes its
		// own copy with Instantiate before it loads.
		UHttp http = Prefab(Script<UHttp>("Http", null, 0, 0, false));
		IntervalTimer timer = Prefab(Script<IntervalTimer>("Timer", null, 0, 0, false));
		Popup popup = PopupPrefab(http);

		FlowAds flow = Script<FlowAds>("FlowAds", null, 0, 0, false);
		flow.UHttp_link = http;
		// The icon is a tappable child of FlowAds; FlowAds.Init hides it at first.
		flow.Icon = Button("FlowIcon", flow.gameObject, 0, 0);

		// Both platform bridges are built whatever --platform selected.
		IphoneInterface iphone = Prefab(Script<IphoneInterface>("IphoneInterface", null, 0, 0, false));
		iphone.GameCenter_link = Prefab(Script<GameCenter>("GameCenter", null, 0, 0, false));

		// GameControl itself is a scene object without art, not a prefab.
		GameControl control = Script<GameControl>("GameControl", null, 0, 0, false);
		control.Time_link = timer;
		control.adView_link = Prefab(Script<AdS>("AdView", null, 0, -3.6f));
		control.AndInterface = Prefab(Script<AndroidInterface>("AndroidInterface", null, 0, 0, false)).gameObject;
		control.IpInterface = iphone.gameObject;
		control.FlowAdsObject = flow;
		control.LockUILink = Prefab("LockView");
		control.CameraObject = camera;
		control.Music = music;
		control.Sound = sound;
		// Pages are stored in the order menu, level, main. Each builder returns a prefab
		// component, and only its object is kept.
		control.Pages = new GameObject[] { MenuPrefab(popup).gameObject, LevelPrefab(popup).gameObject, MainPrefab(popup, timer).gameObject };
		return control;
	}

	private static Popup PopupPrefab(UHttp http){
		// The popup has art. Its title, message, button and image parts are separate parentless
		// prefabs linked to it, not children.
		Popup popup = Script<Popup>("Popup", null, 0, 0);
		popup.wintop_link = Prefab(Script<wintop>("PopupTitle", null, 0, 0));
		popup.wintop_link.title = Prefabs("RateTitle", "Title", "PromoTitle");
		popup.wintopMess_link = Prefab(Script<wintopMess>("PopupMessage", null, 0, 0));
		popup.wintopMess_link.message = Prefabs("RateMessage", "ThanksMessage");
		popup.wincenterbutton_link = Script<wincenterbutton>("PopupButton", null, 0, 0, false);
		// The button is a child at local (1.1, -0.17) of a parent at the origin, so its world
		// position is the same.
		popup.wincenterbutton_link.ButtonBG = Button("CenterButton", popup.wincenterbutton_link.gameObject, 1.1f, -0.17f);
		popup.wincenterbutton_link.title = Prefabs("Like", "NoThanks", "Label", "View");
		Prefab(popup.wincenterbutton_link);
		popup.winButtomButton_link = Script<winButtomButton>("PopupBottom", null, 0, 0, false);
		popup.winButtomButton_link.ButtonBG = Button("BottomButton", popup.winButtomButton_link.gameObject, 1.1f, -0.2f);
		popup.winButtomButton_link.title = Prefabs("Label", "Label", "Close");
		Prefab(popup.winButtomButton_link);
		popup.winImageload_link = Script<winImageload>("PopupImage", null, 0, 0, false);
		popup.winImageload_link.UHttp_link = http;
		popup.winImageload_link.Images = Obj("PromoIcon", popup.winImageload_link.gameObject, 1.1f, -0.4f);
		Prefab(popup.winImageload_link);
		return Prefab(popup);
	}

	private static MenuPage MenuPrefab(Popup popup){
		MenuPage page = Script<MenuPage>("MenuPage", null, 0, 0, false);
		page.PopUp_link = popup;
		// The main buttons hang under Panel at y -4.3, so Play's local 0.8 lands at world -3.5,
		// and Help's -0.8 lands at -5.1.
		page.ICON = Obj("Logo", page.gameObject, 0, 2.4f);
		page.BG = Obj("Panel", page.gameObject, 0, -4.3f);
		page.PlayButtom = Button("Play", page.BG, 0, 0.8f);
		page.MoreButton = Button("More", page.BG, 0, 0);
		page.HelpButton = Button("Help", page.BG, -0.9f, -0.8f);
		page.SetButton = Button("Settings", page.BG, 0.9f, -0.8f);
		page.FeedBack = Button("Feedback", page.gameObject, -1.9f, 3.6f);
		page.FaceBook = Button("Facebook", page.gameObject, 1.9f, 3.6f);

		// The settings and help windows reuse the names Play, Menu and More. When two of these
		// share the screen, look lists them as Play#1, Play#2 and so on.
		SetWin set = Script<SetWin>("SettingsWindow", null, 0, 0);
		set.MusicSelect = Button("Music", set.gameObject, 0, 1);
		set.SoundSelect = Button("Sound", set.gameObject, 0, 0.4f);
		set.PlayButton = Button("Play", set.gameObject, 0, -0.4f);
		set.MenuButton = Button("Menu", set.gameObject, -0.9f, -1.2f);
		set.MoreButton = Button("More", set.gameObject, 0.9f, -1.2f);
		page.SetWin_link = Prefab(set);

		HelpWins help = Script<HelpWins>("HelpWindow", null, 0, 0);
		help.PlayButton = Button("Play", help.gameObject, 0, -0.4f);
		help.MenuButton = Button("Menu", help.gameObject, -0.9f, -1.2f);
		help.MoreButton = Button("More", help.gameObject, 0.9f, -1.2f);
		page.HelpWin_link = Prefab(help);
		return Prefab(page);
	}

	private static LevelPage LevelPrefab(Popup popup){
		LevelPage page = Script<LevelPage>("LevelPage", null, 0, 0, false);
		page.PopUp_link = popup;
		// Empty has neither art nor collider, so its copies never show in look.
		page.empty_link = Prefab("Empty", false);
		// TopMenu's buttons are children at local y 0, so they all sit at world y 3.66.
		page.TopMenu = Obj("TopMenu", page.gameObject, 0, 3.66f);
		page.MenuButton = Button("Menu", page.TopMenu, -1.9f, 0);
		page.FeedBack = Button("Feedback", page.TopMenu, 1.2f, 0);
		page.FaceBook = Button("Facebook", page.TopMenu, 1.9f, 0);
		page.flipPrev = Button("Prev", page.gameObject, -2, -3.6f);
		page.flipNext = Button("Next", page.gameObject, 2, -3.6f);
		page.PageLock_link = Prefab("PageLock");

		// The thumbnail itself is tappable: it has art, a BoxCollider2D and its own Animator,
		// stored as BackGrooud_Obj.
		LevelSelectThume thumb = Script<LevelSelectThume>("Level", null, 0, 0);
		thumb.gameObject.AddComponent<BoxCollider2D>();
		thumb.BackGrooud_Obj = thumb.gameObject.AddComponent<Animator>();
		// The level number uses wei 2 with the Num1 digits, and the score uses wei 5 with the Num2
		// digits.
		thumb.levelNum = Number("LevelNumber", thumb.gameObject, 0, 0, 2, "Num1");
		thumb.ScoreNum = Number("Score", thumb.gameObject, 0, -0.3f, 5, "Num2");
		thumb.ScoreBG = Obj("ScoreBG", thumb.gameObject, 0, -0.3f);
		// The lock and the three stars start inactive, so a fresh thumbnail shows none of them.
		thumb.slock = Obj("Lock", thumb.gameObject, 0, 0);
		thumb.slock.SetActive(false);
		thumb.star1 = Hidden(Script<Animator>("Star1", thumb.gameObject, -0.2f, 0.25f));
		thumb.star2 = Hidden(Script<Animator>("Star2", thumb.gameObject, 0, 0.3f));
		thumb.star3 = Hidden(Script<Animator>("Star3", thumb.gameObject, 0.2f, 0.25f));
		page.selectThume_link = Prefab(thumb);

		// Page dots get art and an Animator but no collider, so they cannot be tapped.
		SelectPointBase dot = Script<SelectPointBase>("Dot", null, 0, 0);
		dot.BackGrooud_Obj = dot.gameObject.AddComponent<Animator>();
		page.selectPoint_link = Prefab(dot);

		LevelIcon marker = Script<LevelIcon>("Marker", null, 0, 0);
		// Script<Animator> makes a child object with art that carries the Animator.
		marker.light = Script<Animator>("MarkerLight", marker.gameObject, 0, 0);
		page.YouIcon_link = Prefab(marker);
		return Prefab(page);
	}

	private static MainPage MainPrefab(Popup popup, IntervalTimer timer){
		MainPage page = Script<MainPage>("MainPage", null, 0, 0, false);
		page.PopUp_link = popup;
		page.EmptySprite_link = Prefab(Script<USprite>("Board", null, 0, 0, false));
		page.PauseButtom = Button("Pause", page.gameObject, -1.9f, 3.6f);
		page.PipeOk = Button("OK", page.gameObject, 1.9f, -3.6f);

		// The clock sits under the page and is given the same Timer prefab that GameControl gets
		// as Time_link.
		GameTimer clock = Script<GameTimer>("Clock", page.gameObject, 0, 3.6f, false);
		clock.Star1 = Script<Animator>("Star1", clock.gameObject, -0.6f, 0);
		clock.Star2 = Script<Animator>("Star2", clock.gameObject, 0, 0);
		clock.Star3 = Script<Animator>("Star3", clock.gameObject, 0.6f, 0);
		clock.TimeFire_link = Prefab("Fire");
		clock.TimerLink = timer;
		clock.MaskObject = Script<SpriteMask>("TimeBar", clock.gameObject, 0, -0.3f);
		page.TimerObject = clock;

		// The pipe is tappable through its collider; its tiles come from the five prefabs in bg.
		Pipe pipe = Script<Pipe>("Pipe", null, 0, 0, false);
		pipe.gameObject.AddComponent<BoxCollider2D>();
		pipe.bg = Prefabs("Tile1", "Tile2", "Tile3", "Tile4", "Tile5");
		page.Pipe_link = Prefab(pipe);

		// Sixteen water prefabs, Water1 to Water16. Each has one clockwise Flow transform, an
		// empty counterclockwise list and its own SpriteMask.
		page.MaskPipe_link = new MaskPipe[16];
		for(int i = 0; i < 16; i++){
			MaskPipe water = Script<MaskPipe>("Water" + (i + 1), null, 0, 0, false);
			water.clockwise = new Transform[] { Obj("Flow", water.gameObject, 0, 0).transform };
			water.counterclockwise = new Transform[0];
			water.TargetMask = Script<SpriteMask>("WaterMask", water.gameObject, 0, 0);
			page.MaskPipe_link[i] = Prefab(water);
		}

		LevelTipScript tip = Script<LevelTipScript>("LevelTip", null, 0, 0);
		// The tip's number uses wei 2 with the TipNum digits.
		tip.LevelNum = Number("TipNumber", tip.gameObject, 0, 0, 2, "TipNum");
		page.Tip_link = Prefab(tip);

		// The pause window reuses the names Feedback, Facebook, Music, Sound, Menu and More from
		// the other pages.
		PauseWin pause = Script<PauseWin>("PauseWindow", null, 0, 0);
		pause.FeedBack = Button("Feedback", pause.gameObject, -1.9f, 3.6f);
		pause.FaceBook = Button("Facebook", pause.gameObject, 1.9f, 3.6f);
		pause.MusicSelect = Button("Music", pause.gameObject, 0, 1);
		pause.SoundSelect = Button("Sound", pause.gameObject, 0, 0.4f);
		pause.Resume = Button("Resume", pause.gameObject, 0, -0.4f);
		pause.Menu = Button("Menu", pause.gameObject, -0.9f, -1.2f);
		pause.More = Button("More", pause.gameObject, 0.9f, -1.2f);
		page.PauseWin_link = Prefab(pause);

		GameOverWin over = Script<GameOverWin>("GameOverWindow", null, 0, 0);
		// Both texts are made active at the same spot, (0, 1) in the window.
		over.OverTxt = Obj("GameOverText", over.gameObject, 0, 1);
		over.TimeOutTxt = Obj("TimeOutText", over.gameObject, 0, 1);
		over.Replay = Button("Replay", over.gameObject, 0, 0);
		over.Menu = Button("Menu", over.gameObject, -0.9f, -0.8f);
		over.More = Button("More", over.gameObject, 0.9f, -0.8f);
		page.OverWin_link = Prefab(over);

		LevelCompleteWin done = Script<LevelCompleteWin>("LevelCompleteWindow", null, 0, 0);
		// LitStar is a separate prefab; star1 to star3 are plain children of the window at three
		// fixed spots.
		done.LightStar_link = Prefab("LitStar");
		done.star1 = Obj("Star1", done.gameObject, -0.6f, 1);
		done.star2 = Obj("Star2", done.gameObject, 0, 1.2f);
		done.star3 = Obj("Star3", done.gameObject, 0.6f, 1);
		done.NextLevel = Button("Next", done.gameObject, 0, 0);
		done.Menu = Button("Menu", done.gameObject, -0.9f, -0.8f);
		done.More = Button("More", done.gameObject, 0.9f, -0.8f);
		page.CompletedWin_link = Prefab(done);
		return Prefab(page);
	}
}
