// Stand-in for the Unity engine (not Unity itself): the Android side of the app and Game Center, which
// only log each call. The package name this Android side reports is the stand-in player's, never the game's.
using System;

namespace UnityEngine {
	public class AndroidJavaObject {
		public static string PackageName = "org.standin.player";
		protected string className;

		public AndroidJavaObject(string className, params object[] args){
			this.className = className;
			Debug.Log("[android] new " + className + "(" + string.Join(", ", args) + ")");
		}
		public void Call(string methodName, params object[] args){
			Debug.Log("[android] " + className + "." + methodName + "(" + string.Join(", ", args) + ")");
		}
		/// <summary>
		/// Only getPackageName returns a value, the fixed PackageName; other calls give default,
		/// where Unity returns the Java method's result.
		/// </summary>
		public T Call<T>(string methodName, params object[] args){
			Call(methodName, args);
			if(typeof(T) == typeof(string) && methodName == "getPackageName") return (T)(object)PackageName;
			return default(T);
		}
		public T GetStatic<T>(string fieldName){
			Debug.Log("[android] " + className + "." + fieldName);
			if(typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(className + "." + fieldName);
			return default(T);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject {
		public AndroidJavaClass(string className) : base(className) { }
	}

	public interface ILocalUser {
		bool authenticated { get; }
		void Authenticate(Action<bool> callback);
	}

	public static class Social {
		private class LocalUser : ILocalUser {
			public bool authenticated { get; private set; }
			/// <summary>
			/// Always succeeds at once; on a real device, sign-in can fail.
			/// </summary>
			public void Authenticate(Action<bool> callback){
				Debug.Log("[gamecenter] authenticate");
				authenticated = true;
				callback(true);
			}
		}
		public static ILocalUser localUser = new LocalUser();
		public static void ReportScore(long score, string board, Action<bool> callback){
			Debug.Log("[gamecenter] report score " + score + " to " + board);
			callback(true);
		}
		public static void ShowLeaderboardUI(){ Debug.Log("[gamecenter] show leaderboard"); }
	}
}
