using UnityEngine;

/// <summary>
/// A sprite that dispatches UEvent.EVENT_MOUSE_UP when it is tapped.
/// </summary>
public class GameButton : USprite {
	void OnMouseUp(){
		dispatch(UEvent.EVENT_MOUSE_UP);
	}
}
