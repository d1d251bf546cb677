// Stand-in for the Unity engine (not Unity itself): built-in components and assets, with no drawing or sound.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public class Collider2D : Behaviour, IComponentCopy {
		public void CopyFrom(Component src){ enabled = ((Collider2D)src).enabled; }
	}

	public class BoxCollider2D : Collider2D { }

	public class Renderer : Component, IComponentCopy {
		public bool enabled = true;
		public string sortingLayerName = "Default";
		public int sortingOrder;
		private Material[] _materials = { new Material() };
		public Material material { get { return _materials[0]; } set { _materials[0] = value; } }
		public Material[] materials { get { return _materials; } }
		public void CopyFrom(Component src){
			Renderer r = (Renderer)src;
			enabled = r.enabled;
			sortingLayerName = r.sortingLayerName;
			sortingOrder = r.sortingOrder;
			_materials = new Material[] { new Material { color = r.material.color, mainTexture = r.material.mainTexture } };
		}
	}

	public class SpriteRenderer : Renderer { }

	public class Material {
		public Color color = new Color(1, 1, 1, 1);
		public Texture mainTexture;
	}

	public class Camera : Behaviour, IComponentCopy {
		public float orthographicSize = 4f;
		public float aspect = 0.6f;
		public void CopyFrom(Component src){
			orthographicSize = ((Camera)src).orthographicSize;
			aspect = ((Camera)src).aspect;
		}
	}

	// Keeps the bools the scripts set; there are no animations.
	public class Animator : Behaviour, IComponentCopy {
		internal Dictionary<string, bool> bools = new Dictionary<string, bool>();
		public void SetBool(string name, bool value){ bools[name] = value; }
		public bool GetBool(string name){ bool v; return bools.TryGetValue(name, out v) && v; }
		public IDictionary<string, bool> Bools { get { return bools; } }
		public void CopyFrom(Component src){ bools = new Dictionary<string, bool>(((Animator)src).bools); }
	}

	// Plays nothing: each play is logged.
	public class AudioSource : Behaviour, IComponentCopy {
		public AudioClip clip;
		public bool mute;
		public void Play(){
			Debug.Log("[audio] " + gameObject.name + " plays " + (clip == null ? "nothing" : clip.name) + (mute ? " (muted)" : ""));
		}
		public void Stop(){ }
		public void PlayOneShot(AudioClip clip, float volume){
			Debug.Log("[audio] " + gameObject.name + " plays " + (clip == null ? "nothing" : clip.name) + (mute ? " (muted)" : ""));
		}
		public void CopyFrom(Component src){
			clip = ((AudioSource)src).clip;
			mute = ((AudioSource)src).mute;
		}
	}

	public class AudioClip : Object {
		public AudioClip(string name){ this.name = name; }
	}

	public class Texture : Object { }

	// Holds the file's bytes; nothing is decoded or drawn.
	public class Texture2D : Texture {
		// A 1 x 1 white PNG, the blank placeholder.
		private static readonly byte[] Blank = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8/5+hHgAHggJ/PchI7wAAAABJRU5ErkJggg==");
		private byte[] data;
		public Texture2D(){ data = Blank; }
		public Texture2D(byte[] data){ this.data = data; }
		public byte[] EncodeToPNG(){ return (byte[])data.Clone(); }
	}

	// There are no packed assets: a texture asks for by name is a blank one.
	public static class Resources {
		public static Object Load(string path){
			Texture2D t = new Texture2D();
			t.name = path;
			return t;
		}
	}
}
