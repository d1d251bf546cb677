// Stand-in for the Unity engine (not Unity itself): objects, components, cloning and messages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute { }

	public class Object {
		private string _name = "";
		internal bool destroyed;
		public virtual string name { get { return _name; } set { _name = value; } }

		// A destroyed object compares equal to null, as in the engine.
		public static bool operator ==(Object a, Object b){
			bool an = (object)a == null || a.destroyed;
			bool bn = (object)b == null || b.destroyed;
			if(an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b){ return !(a == b); }
		public static implicit operator bool(Object o){ return o != null; }
		public override bool Equals(object o){ return ReferenceEquals(this, o); }
		public override int GetHashCode(){ return base.GetHashCode(); }

		public static Object Instantiate(Object original){ return Engine.Clone(original); }
		/// <summary>
		/// The rotation argument is ignored, unlike Unity, which gives the clone that rotation.
		/// </summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation){
			Object clone = Engine.Clone(original);
			GameObject go = clone is GameObject ? (GameObject)clone : ((Component)clone).gameObject;
			go.transform.position = position;
			return clone;
		}
		public static void Destroy(Object obj){ Engine.Destroy(obj); }
	}

	public class GameObject : Object {
		internal List<Component> components = new List<Component>();
		internal bool active = true;
		internal bool prefab;
		public Transform transform { get; private set; }

		public GameObject() : this("GameObject") { }
		public GameObject(string name){
			this.name = name;
			transform = new Transform();
			transform.gameObject = this;
			components.Add(transform);
			Engine.Register(this);
		}
		internal GameObject(string name, bool prefab){
			this.name = name;
			this.prefab = prefab;
			transform = new Transform();
			transform.gameObject = this;
			components.Add(transform);
			if(!prefab) Engine.Register(this);
		}
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		/// <summary>
		/// Only the flag changes: no OnEnable or OnDisable is sent, unlike Unity.
		/// </summary>
		public void SetActive(bool value){ active = value; }

		public T AddComponent<T>() where T : Component, new(){
			return (T)AddComponent(typeof(T));
		}
		/// <summary>
		/// Unity calls Awake and OnEnable on a new script at once; this stub calls neither.
		/// </summary>
		public Component AddComponent(Type type){
			Component c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			return c;
		}
		public T GetComponent<T>() where T : class {
			foreach(Component c in components){
				if(!c.destroyed && c is T) return c as T;
			}
			return null;
		}
		// Finds a component by its class name or the name of any of its base classes.
		public Component GetComponent(string type){
			foreach(Component c in components){
				if(c.destroyed) continue;
				for(Type t = c.GetType(); t != null; t = t.BaseType){
					if(t.Name == type) return c;
				}
			}
			return null;
		}
		public Component[] GetComponents(){ return components.FindAll(c => !c.destroyed).ToArray(); }
		public void SendMessage(string methodName){ Engine.Send(this, methodName, null, false); }
		public void SendMessage(string methodName, object value){ Engine.Send(this, methodName, value, true); }
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }
		public Component GetComponent(string type){ return gameObject.GetComponent(type); }
		public void SendMessage(string methodName){ gameObject.SendMessage(methodName); }
		public void SendMessage(string methodName, object value){ gameObject.SendMessage(methodName, value); }
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool started;
		public static void print(object message){ Debug.Log(message); }
		public Coroutine StartCoroutine(IEnumerator routine){ return Engine.StartCoroutine(this, routine); }
	}

	// Positions compose by translation only: a child's world position is its parent's plus its own.
	public class Transform : Component, IEnumerable {
		private Transform _parent;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localEulerAngles;
		public Vector3 localScale = Vector3.one;

		public Transform parent {
			get { return _parent; }
			set {
				Vector3 world = position;
				Vector3 angles = eulerAngles;
				if(_parent != null) _parent.children.Remove(this);
				_parent = value;
				if(_parent != null) _parent.children.Add(this);
				position = world;
				eulerAngles = angles;
			}
		}
		public Vector3 position {
			get { return _parent == null ? localPosition : _parent.position + localPosition; }
			set { localPosition = _parent == null ? value : value - _parent.position; }
		}
		public Vector3 eulerAngles {
			get { return _parent == null ? localEulerAngles : Wrap(_parent.eulerAngles + localEulerAngles); }
			set { localEulerAngles = Wrap(_parent == null ? value : value - _parent.eulerAngles); }
		}
		public Transform GetChild(int index){ return children[index]; }
		public void Rotate(float x, float y, float z){ localEulerAngles = Wrap(localEulerAngles + new Vector3(x, y, z)); }
		public IEnumerator GetEnumerator(){ return new List<Transform>(children).GetEnumerator(); }

		private static Vector3 Wrap(Vector3 v){ return new Vector3(Wrap(v.x), Wrap(v.y), Wrap(v.z)); }
		private static float Wrap(float a){
			a %= 360f;
			return a < 0 ? a + 360f : a;
		}
	}
}
