using UnityEngine;

/// <summary>
/// The promoted app's floating icon (GameData.flowtujian_icon, flowtui_appleId). It is loaded from
/// the server like the promotion pop-up's image, shows at the place each page asks for, and once
/// tapped it opens the app's store page and is not offered again.
/// </summary>
public class FlowAds : MonoBehaviour {
	public UHttp UHttp_link;
	public GameButton Icon;
	private UHttp Http;
	private bool Loaded = false;
	private bool Wanted = false;
	private float Show_x;
	private float Show_y;
	
	public void Init(){
		Icon.gameObject.SetActive(false);
		Icon.addEventListener(UEvent.EVENT_MOUSE_UP, IconHandle);
		LoadIcon();
	}
	/// <summary>
	/// Nothing is offered before the server has named an app, or after its icon was tapped.
	/// </summary>
	private bool CanShow(){
		if(GameData.flowtujian_icon.Equals(string.Empty) || GameData.flowtui_appleId.Equals(string.Empty)){
			return false;
		}
		return GameData.ReadIntPrefs(GameData.flowtui_appleId + "_flowtui", 0) != 1;
	}
	private void LoadIcon(){
		if(Http != null || !CanShow()){
			return;
		}
		Http = Instantiate(UHttp_link) as UHttp;
		Http.transform.parent = transform;
		Http.addEventListener(UHttp.EVENT_HTTP_LOCDCOMPLTE, loadCompletedHandle);
		Http.Read(GameData.flowtujian_icon + ".png", UHttp.image, true, false, GameData.ServerHost + GameData.image_Path);
	}
	public void loadCompletedHandle(){
		Loaded = true;
		Icon.GetComponent<Renderer>().material.mainTexture = Http.GetTexture();
		if(Wanted){
			ShowFlowAds(Show_x, Show_y);
		}
	}
	/// <summary>
	/// x and y are design pixels. An icon still loading shows there when it arrives.
	/// </summary>
	public void ShowFlowAds(float x, float y){
		Wanted = true;
		Show_x = x;
		Show_y = y;
		LoadIcon();
		if(Loaded && CanShow()){
			Icon.gameObject.SetActive(true);
			Icon.SetFlashPostion(x, y);
		}
	}
	public void HideFlowAds(){
		Wanted = false;
		Icon.gameObject.SetActive(false);
	}
	public void IconHandle(){
		GameData.SaveIntPrefs(GameData.flowtui_appleId + "_flowtui", 1);
		HideFlowAds();
		if(GameData.Platform == GameConfig.IPHONE){
			(GameData.GameInterface as IphoneInterface).OpenAppleAppPage(GameData.flowtui_appleId);
		}else{
			(GameData.GameInterface as AndroidInterface).OpenGooglePlay(GameData.flowtui_appleId);
		}
	}
}
