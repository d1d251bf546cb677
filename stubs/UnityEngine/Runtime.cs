// Stand-in for the Unity engine (not Unity itself): time, screen, device, application and saved prefs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine {
	public static class Time {
		/// <summary>
		/// In this stub this is a plain field that stays where code sets it, unlike Unity, where
		/// Time.time is read-only and advances with the frames.
		/// </summary>
		public static float time;
	}

	public static class Screen {
		public static int width = 480;
		public static int height = 800;
	}

	public enum RuntimePlatform { WindowsEditor, OSXEditor, Android, IPhonePlayer }

	public static class Application {
		public static RuntimePlatform platform = RuntimePlatform.Android;
		// The data folder: prefs, the device id and cached files live here.
		public static string persistentDataPath = Path.Combine(Directory.GetCurrentDirectory(), "data");
		/// <summary>
		/// In this stub this is the same folder as persistentDataPath, unlike Unity, where dataPath
		/// is the game's own data folder.
		/// </summary>
		public static string dataPath { get { return persistentDataPath; } }
	}

	public static class SystemInfo {
		// Made once per data folder and kept there.
		public static string deviceUniqueIdentifier {
			get {
				string file = Path.Combine(Application.persistentDataPath, "device_id");
				if(!File.Exists(file)){
					Directory.CreateDirectory(Application.persistentDataPath);
					File.WriteAllText(file, Guid.NewGuid().ToString("N"));
				}
				return File.ReadAllText(file).Trim();
			}
		}
	}

	public static class Debug {
		public static void Log(object message){ Console.WriteLine(message); }
	}

	// Kept in prefs.json in the data folder, written on every change.
	public static class PlayerPrefs {
		private static Dictionary<string, JsonElement> values;
		private static string loadedFrom;

		private static string FilePath { get { return Path.Combine(Application.persistentDataPath, "prefs.json"); } }

		private static Dictionary<string, JsonElement> Values {
			get {
				if(values == null || loadedFrom != FilePath){
					loadedFrom = FilePath;
					values = File.Exists(FilePath)
						? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath))
						: new Dictionary<string, JsonElement>();
				}
				return values;
			}
		}

		private static void Set(string key, object value){
			Values[key] = JsonSerializer.SerializeToElement(value);
			Save();
		}

		private static void Save(){
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllText(FilePath, JsonSerializer.Serialize(values));
		}

		public static int GetInt(string key){
			JsonElement v;
			return Values.TryGetValue(key, out v) && v.ValueKind == JsonValueKind.Number ? v.GetInt32() : 0;
		}
		public static string GetString(string key){
			JsonElement v;
			return Values.TryGetValue(key, out v) && v.ValueKind == JsonValueKind.String ? v.GetString() : "";
		}
		public static void SetInt(string key, int value){ Set(key, value); }
		public static void SetString(string key, string value){ Set(key, value); }
		public static void DeleteAll(){
			Values.Clear();
			Save();
		}
	}
}
