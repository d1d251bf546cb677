// Stand-in for the Unity engine (not Unity itself): the frame loop that the host (player/) drives.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public static class Engine {
		// Seconds per frame; Time.time grows by this much each Step.
		public static float FrameStep = 0.02f;
		public static long Frame;
		private static List<GameObject> live = new List<GameObject>();
		private static List<Object> toDestroy = new List<Object>();
		private static List<Coroutine> routines = new List<Coroutine>();
		private const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		// Every object in the scene, in creation order (prefabs are not in it).
		public static List<GameObject> Objects { get { return live.FindAll(g => !g.destroyed && !toDestroy.Contains(g)); } }

		internal static void Register(GameObject go){ live.Add(go); }

		// Takes a hierarchy out of the scene so that it only serves as a prefab for Instantiate.
		public static void MakePrefab(GameObject root){
			root.prefab = true;
			live.Remove(root);
			foreach(Transform child in root.transform) MakePrefab(child.gameObject);
		}

		// One frame: Start for new components, Update, coroutines, LateUpdate, then destroys.
		public static void Step(){
			Frame++;
			// Time moves on by a fixed FrameStep per frame, not by real time as in Unity, so every
			// run sees the same Time.time values.
			Time.time = (float)(Frame * (double)FrameStep);
			foreach(MonoBehaviour b in Behaviours()){
				// The frame loop sends no Awake or OnEnable, unlike Unity, which calls them before
				// Start.
				if(!b.started && Runs(b)){
					b.started = true;
					Call(b, "Start");
				}
			}
			foreach(MonoBehaviour b in Behaviours()){
				if(b.started && Runs(b)) Call(b, "Update");
			}
			foreach(Coroutine c in routines.ToArray()){
				if(!Runs(c.owner)){
					routines.Remove(c);
				}else if(c.Ready()){
					c.Next();
					if(c.done) routines.Remove(c);
				}
			}
			foreach(MonoBehaviour b in Behaviours()){
				if(b.started && Runs(b)) Call(b, "LateUpdate");
			}
			Flush();
		}

		// A tap on an object with an enabled 2D collider: OnMouseDown, then OnMouseUp.
		public static bool Tap(GameObject go){
			Collider2D col = go.GetComponent<Collider2D>();
			if(go.destroyed || go.prefab || !go.activeInHierarchy || col == null || !col.enabled) return false;
			foreach(Component c in go.GetComponents()){
				if(c is MonoBehaviour) Call((MonoBehaviour)c, "OnMouseDown");
			}
			foreach(Component c in go.GetComponents()){
				if(c is MonoBehaviour) Call((MonoBehaviour)c, "OnMouseUp");
			}
			Flush();
			return true;
		}

		// Sends an application message (OnApplicationQuit, OnApplicationFocus) to every script.
		public static void Broadcast(string message, params object[] args){
			foreach(MonoBehaviour b in Behaviours()){
				if(Runs(b)) Call(b, message, args);
			}
			Flush();
		}

		private static List<MonoBehaviour> Behaviours(){
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach(GameObject go in live.ToArray()){
				foreach(Component c in go.components.ToArray()){
					if(c is MonoBehaviour) list.Add((MonoBehaviour)c);
				}
			}
			return list;
		}

		private static bool Runs(MonoBehaviour b){
			return !b.destroyed && !b.gameObject.destroyed && !b.gameObject.prefab && b.enabled && b.gameObject.activeInHierarchy;
		}

		// The most derived method of that name, private ones too.
		private static MethodInfo Find(Type type, string name, int args){
			for(Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType){
				foreach(MethodInfo m in t.GetMethods(All)){
					if(m.Name == name && m.GetParameters().Length == args) return m;
				}
			}
			return null;
		}

		private static bool Call(MonoBehaviour b, string name, params object[] args){
			MethodInfo m = Find(b.GetType(), name, args.Length);
			if(m == null) return false;
			Invoke(m, b, args);
			return true;
		}

		private static void Invoke(MethodInfo m, object target, object[] args){
			try{
				object result = m.Invoke(target, args);
				if(result is IEnumerator) StartCoroutine((MonoBehaviour)target, (IEnumerator)result);
			}catch(TargetInvocationException e){
				System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
		}

		internal static void Send(GameObject go, string name, object value, bool hasValue){
			bool received = false;
			foreach(Component c in go.GetComponents()){
				if(!(c is MonoBehaviour)) continue;
				MethodInfo m = hasValue ? Find(c.GetType(), name, 1) : null;
				if(m != null){
					Invoke(m, c, new object[] { value });
				}else if((m = Find(c.GetType(), name, 0)) != null){
					Invoke(m, c, new object[0]);
				}else{
					continue;
				}
				received = true;
			}
			// Unity reports a missing receiver as an error by default; this stub only logs a line.
			if(!received) Debug.Log("SendMessage " + name + " has no receiver on " + go.name + "!");
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine){
			Coroutine c = new Coroutine(owner, routine);
			c.Next();
			if(!c.done) routines.Add(c);
			return c;
		}

		internal static void Destroy(Object obj){
			if((object)obj == null || obj.destroyed || toDestroy.Contains(obj)) return;
			toDestroy.Add(obj);
		}

		private static void Flush(){
			while(toDestroy.Count > 0){
				Object obj = toDestroy[0];
				toDestroy.RemoveAt(0);
				if(obj is GameObject){
					Kill((GameObject)obj);
				}else if(obj is Component){
					obj.destroyed = true;
					((Component)obj).gameObject.components.Remove((Component)obj);
				}
			}
		}

		/// <summary>
		/// No OnDisable or OnDestroy is sent to the destroyed scripts, unlike Unity.
		/// </summary>
		private static void Kill(GameObject go){
			foreach(Transform child in go.transform) Kill(child.gameObject);
			go.transform.parent = null;
			go.destroyed = true;
			foreach(Component c in go.components) c.destroyed = true;
			live.Remove(go);
		}

		// Instantiate: a copy of the whole hierarchy, with links inside it pointed at the copies.
		internal static Object Clone(Object original){
			GameObject root = original is GameObject ? (GameObject)original : ((Component)original).gameObject;
			Dictionary<object, object> map = new Dictionary<object, object>();
			GameObject copy = CloneTree(root, map);
			copy.transform.localPosition = root.transform.position;
			copy.transform.localEulerAngles = root.transform.eulerAngles;
			foreach(KeyValuePair<object, object> pair in map){
				if(pair.Key is MonoBehaviour) CopyFields((Component)pair.Key, (Component)pair.Value, map);
			}
			return (Object)map[original];
		}

		private static GameObject CloneTree(GameObject src, Dictionary<object, object> map){
			GameObject dst = new GameObject(src.name);
			dst.active = src.active;
			map[src] = dst;
			map[src.transform] = dst.transform;
			dst.transform.localPosition = src.transform.localPosition;
			dst.transform.localEulerAngles = src.transform.localEulerAngles;
			dst.transform.localScale = src.transform.localScale;
			foreach(Component c in src.components){
				if(c is Transform) continue;
				Component d = dst.AddComponent(c.GetType());
				map[c] = d;
			}
			foreach(Component c in src.components){
				if(!(c is Transform) && !(c is MonoBehaviour)) ((IComponentCopy)map[c]).CopyFrom(c);
			}
			foreach(Transform child in src.transform){
				GameObject cc = CloneTree(child.gameObject, map);
				cc.transform.parent = dst.transform;
				cc.transform.localPosition = child.localPosition;
				cc.transform.localEulerAngles = child.localEulerAngles;
			}
			return dst;
		}

		// Public and [SerializeField] fields are copied, as the engine serialises them.
		private static void CopyFields(Component src, Component dst, Dictionary<object, object> map){
			for(Type t = src.GetType(); t != typeof(MonoBehaviour); t = t.BaseType){
				foreach(FieldInfo f in t.GetFields(All)){
					if(f.IsInitOnly || f.IsLiteral) continue;
					if(!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
					if(!Serialized(f.FieldType)) continue;
					f.SetValue(dst, Remap(f.GetValue(src), map));
				}
			}
		}

		private static bool Serialized(Type t){
			if(t.IsArray) return Serialized(t.GetElementType());
			return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
				|| t == typeof(Vector2) || t == typeof(Vector3) || t == typeof(Color);
		}

		private static object Remap(object value, Dictionary<object, object> map){
			if(value is Array){
				Array src = (Array)value;
				Array dst = Array.CreateInstance(src.GetType().GetElementType(), src.Length);
				for(int i = 0; i < src.Length; i++) dst.SetValue(Remap(src.GetValue(i), map), i);
				return dst;
			}
			if(value != null && map.ContainsKey(value)) return map[value];
			return value;
		}
	}

	internal interface IComponentCopy {
		void CopyFrom(Component src);
	}

	public class Coroutine {
		internal MonoBehaviour owner;
		internal bool done;
		private IEnumerator routine;
		private float resumeAt;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine){
			this.owner = owner;
			this.routine = routine;
		}
		internal bool Ready(){
			object wait = routine.Current;
			if(wait is WaitForSeconds) return Time.time >= resumeAt;
			if(wait is WWW) return ((WWW)wait).isDone;
			if(wait is Coroutine) return ((Coroutine)wait).done;
			return true;
		}
		internal void Next(){
			if(!routine.MoveNext()){
				done = true;
				return;
			}
			if(routine.Current is WaitForSeconds) resumeAt = Time.time + ((WaitForSeconds)routine.Current).seconds;
		}
	}

	public class WaitForSeconds {
		internal float seconds;
		public WaitForSeconds(float seconds){ this.seconds = seconds; }
	}
}
