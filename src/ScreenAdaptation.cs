/*
 * Fits an orthographic camera laid out for 480x800 (100 pixels per unit) to the device screen. On
 * screens wider than 0.6, it shortens the visible height, caps the aspect at maxRatio, and shifts
 * the camera, Bg, Top and Buttom by half of the cut. It also sets GameData.ShowMainAd and
 * AdaptionMain from the ratio.
 */
using UnityEngine;
/*	*
 * 	用与屏幕适配
 * 	自动进行放缩，（加边）
 */
public class ScreenAdaptation : AdapteInterface {
	public Camera[] cameras;
	
	public GameObject Top;
	public GameObject Buttom;
	public GameObject Bg;
	public static float width = 480f;
	public static float height = 800f;
	public static float maxRatio = 0.69f;
	public static float clip_height;
	//广告显示的临界点
	public static float MainAdShowRatio = 0.668f;
	//主界面适配限制
	public static float AdaptionMainRatio = 0.72f;
	public void Adaptation() {
		if(GameData.Platform == GameConfig.IPHONE){
			maxRatio = 0.64f;	
		}else if(GameData.Platform == GameConfig.ANDROID){
			maxRatio = 0.605f;
		}
		Camera camera = this.gameObject.GetComponent <Camera>();
		float w = width;
		float h = height;
		
		float ratio = (float)Screen.width / (float)Screen.height;
		
		if(ratio > MainAdShowRatio && GameData.Platform == GameConfig.IPHONE){
			GameData.ShowMainAd = false;
		}else if(GameData.Platform == GameConfig.IPHONE 
				&& ratio <= MainAdShowRatio){
			maxRatio = 0.605f;
		}
		if(ratio > AdaptionMainRatio 
			|| GameData.Platform == GameConfig.ANDROID ){
			GameData.AdaptionMain = true;
		}
		
		if(w / h < ratio ){
			if(ratio > maxRatio ){
				// Worked example, iPhone 768x1024: the ratio 0.75 is above 0.668, so the main ad
				// is hidden and maxRatio stays 0.64. Then h = 480/0.64 = 750, orthographicSize is
				// 3.75, and clip_height = (800-750)/2/100 = 0.25.
				h = width / maxRatio;
			}else{
				h = (float)Screen.height *(width / (float)Screen.width);
			}
			
			camera.orthographicSize = h / 100f / 2f;
			camera.aspect = w / h;
			
			clip_height = (height - h) / 2f / 100f;
			CoordinateSystem.Reinit(width ,h);
			//1)上下位置重设（根据高度裁取情况重置位置）
			transform.position = new Vector3( transform.position.x , transform.position.y + clip_height,transform.position.z);
			Bg.transform.position = new Vector3( Bg.transform.position.x , Bg.transform.position.y + clip_height,Bg.transform.position.z);
			Top.transform.position = new Vector3( Top.transform.position.x , Top.transform.position.y - clip_height, Top.transform.position.z);	
			Buttom.transform.position = new Vector3( Buttom.transform.position.x , Buttom.transform.position.y + clip_height, Buttom.transform.position.z);	
		}else{
			// Screens of ratio 0.6 or narrower keep the full 800 height, and only the aspect is
			// set.
			camera.aspect = w / h;
		}	
	}
	public void init() {
		Adaptation();
	}
}
