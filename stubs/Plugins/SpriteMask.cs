// A small replacement for the SpriteMask plug-in, written from the game's calls: the mask's pivot
// and the renderer whose sorting order the game sets.
using UnityEngine;

public class SpriteMask : MonoBehaviour {
	public Vector2 pivot = new Vector2(0.5f, 0.5f);

	public Renderer getRenderer(){
		return GetComponent<Renderer>();
	}
}
