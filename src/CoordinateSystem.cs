using UnityEngine;

/// <summary>
/// Turns the design's pixels (480 x 800, origin top-left, y down) into the engine's: pixels from
/// the centre with y up, and world units of 100 pixels. ScreenAdaptation calls Reinit with the
/// height that is left after cropping.
/// </summary>
public class CoordinateSystem {
	public static float Width = 480f;
	public static float Height = 800f;
	public static float Game_Width = 4.8f;
	
	public static void Reinit(float w, float h){
		Width = w;
		Height = h;
		Game_Width = w / 100f;
	}
	public static float FlashXToUnityX(float x){
		return x - Width / 2f;
	}
	public static float FlashYToUnityY(float y){
		return Height / 2f - y;
	}
	public static float getRealPos(float pixels){
		return pixels / 100f;
	}
}
