// The start: sets the options, builds the scene, lets the engine start GameControl and reads
// typed commands (look, tap NAME[#k], wait SECONDS, background, foreground, quit).
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public static class Program {
	private const string Usage = "usage: Player [--platform android|iphone] [--screen WxH] [--data DIR] [--server HOST] [--seed N]";

	public static int Main(string[] args){
		// Each option reads the next argument as its value, and the i++ at the end skips that
		// value. An unknown option prints Usage and returns 2 before anything is built.
		for(int i = 0; i < args.Length; i++){
			string value = i + 1 < args.Length ? args[i + 1] : null;
			switch(args[i]){
				case "--platform":
					// Any other value, even a missing one, selects Android for both GameData and
					// Application.
					bool iphone = value == "iphone";
					GameData.Platform = iphone ? GameConfig.IPHONE : GameConfig.ANDROID;
					Application.platform = iphone ? RuntimePlatform.IPhonePlayer : RuntimePlatform.Android;
					break;
				case "--screen":
					// Width and height are split on 'x', so 480x800 gives Screen.width 480 and
					// Screen.height 800.
					string[] size = value.Split('x');
					Screen.width = int.Parse(size[0]);
					Screen.height = int.Parse(size[1]);
					break;
				case "--data":
					Application.persistentDataPath = Path.GetFullPath(value);
					break;
				case "--server":
					// A missing trailing slash is added, because paths are appended directly to
					// it, as in FlowAds with GameData.ServerHost + GameData.image_Path.
					GameData.ServerHost = value.EndsWith("/") ? value : value + "/";
					break;
				case "--seed":
					UnityEngine.Random.InitState(int.Parse(value));
					break;
				default:
					Console.Error.WriteLine(Usage);
					return 2;
			}
			i++;
		}
		Scene.Build();
		string line;
		while((line = Console.ReadLine()) != null){
			// At most two parts: the command word and the whole rest, so a tapped name may contain
			// spaces. The rest is trimmed again below.
			string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
			if(words.Length == 0) continue;
			string arg = words.Length > 1 ? words[1].Trim() : "";
			switch(words[0]){
				case "look": Look(); break;
				case "tap": Tap(arg); break;
				case "wait": Wait(arg); break;
				case "background": Engine.Broadcast("OnApplicationFocus", false); break;
				case "foreground": Engine.Broadcast("OnApplicationFocus", true); break;
				// quit returns right after its broadcast, and end of input reaches the same
				// broadcast below, so OnApplicationQuit goes out once on either path.
				case "quit": Engine.Broadcast("OnApplicationQuit"); return 0;
				default: Console.WriteLine("unknown command: " + words[0]); break;
			}
		}
		Engine.Broadcast("OnApplicationQuit");
		return 0;
	}

	private static void Wait(string seconds){
		float s;
		if(!float.TryParse(seconds, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out s)){
			Console.WriteLine("usage: wait SECONDS");
			return;
		}
		// Whole frames only: seconds divided by Engine.FrameStep, rounded. If FrameStep were 0.02,
		// wait 0.5 runs 25 steps and wait 0.005 runs none. Zero or negative seconds run none.
		for(long n = (long)Math.Round(s / Engine.FrameStep); n > 0; n--) Engine.Step();
	}

	// What is on screen: active objects with art or a collider inside the camera's view, in the
	// order they were made, a name used by several numbered #k.
	private static List<KeyValuePair<string, GameObject>> OnScreen(){
		// Takes the Camera of the first active object that has one. With none, cam stays null and
		// nothing is cut by the view.
		Camera cam = null;
		foreach(GameObject go in Engine.Objects){
			if(cam == null && go.activeInHierarchy) cam = go.GetComponent<Camera>();
		}
		List<GameObject> shown = new List<GameObject>();
		foreach(GameObject go in Engine.Objects){
			Renderer art = go.GetComponent<Renderer>();
			// An object counts if it is drawn (enabled Renderer with alpha above 0) or if it has a
			// Collider2D, even without art.
			bool drawn = art != null && art.enabled && art.material.color.a > 0;
			if(!go.activeInHierarchy || (!drawn && go.GetComponent<Collider2D>() == null)) continue;
			if(cam != null){
				Vector3 c = cam.transform.position, p = go.transform.position;
				// Only the position is tested against the view's half-width (orthographicSize
				// times aspect) and half-height. With size 4 and aspect 0.6, objects within 2.4
				// across and 4 up or down are kept.
				if(Math.Abs(p.x - c.x) > cam.orthographicSize * cam.aspect || Math.Abs(p.y - c.y) > cam.orthographicSize) continue;
			}
			shown.Add(go);
		}
		// Two passes are needed because totals must be known before numbering. That way the first
		// of two Play objects becomes Play#1, while a unique name stays bare.
		Dictionary<string, int> total = new Dictionary<string, int>(), seen = new Dictionary<string, int>();
		foreach(GameObject go in shown) total[go.name] = total.ContainsKey(go.name) ? total[go.name] + 1 : 1;
		List<KeyValuePair<string, GameObject>> list = new List<KeyValuePair<string, GameObject>>();
		foreach(GameObject go in shown){
			seen[go.name] = seen.ContainsKey(go.name) ? seen[go.name] + 1 : 1;
			list.Add(new KeyValuePair<string, GameObject>(total[go.name] > 1 ? go.name + "#" + seen[go.name] : go.name, go));
		}
		return list;
	}

	private static void Look(){
		Console.WriteLine("look:");
		foreach(KeyValuePair<string, GameObject> item in OnScreen()){
			GameObject go = item.Value;
			Vector3 p = go.transform.position;
			string line = "  " + item.Key + " (" + Math.Round(p.x, 2) + ", " + Math.Round(p.y, 2) + ")";
			float turn = go.transform.eulerAngles.z;
			if(Math.Abs(turn) > 0.5f) line += " turn " + Math.Round(turn);
			Collider2D col = go.GetComponent<Collider2D>();
			if(col != null && col.enabled) line += " tap";
			Animator anim = go.GetComponent<Animator>();
			if(anim != null){
				foreach(KeyValuePair<string, bool> flag in anim.Bools) line += " " + flag.Key + "=" + flag.Value;
			}
			Console.WriteLine(line);
		}
		Console.WriteLine("end");
	}

	private static void Tap(string name){
		// Names come from a fresh OnScreen list, so a #k from an earlier look only matches while
		// the same objects are still shown in the same order.
		foreach(KeyValuePair<string, GameObject> item in OnScreen()){
			if(item.Key == name){
				if(!Engine.Tap(item.Value)) Console.WriteLine(name + " does not take taps now");
				return;
			}
		}
		Console.WriteLine("nothing called " + name + " on screen");
	}
}
