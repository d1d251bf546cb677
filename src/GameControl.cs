/*
 * Drives start-up and page switching. Start prepares data and configuration, and builds the
 * platform interface once per run. It then opens the menu page or a lock view and, after a short
 * timer, checks whether online config must be fetched, which can end in creating an ad view. Page
 * changes go through GoToPage or BackToPage: these hand the old view to PreGameView and let
 * MoveScene create the new one and tween the camera, after which ChangeSceneComplete disposes the
 * old page and initialises the new one. On quit or focus loss, data is saved to the server when
 * flagged.
 */
using UnityEngine;
using System.Collections;

public class GameControl : MonoBehaviour {
	public static int GAME_BEFORE_STATE;
	/// <summary>
	/// Holds 1-based page ids matching MENU_INDEX, LEVEL_INDEX and MAIN_INDEX; GAME_STATE - 1 is
	/// used as the index into Pages.
	/// </summary>
	public static int GAME_STATE;
	
	public IntervalTimer Time_link;
	
	private IntervalTimer UpdateEventTimer;
	private IntervalTimer DelayTimer;
	
	public static int MENU_INDEX=1;
	public static int LEVEL_INDEX=2;
	public static int MAIN_INDEX= 3;
	
	public AdS adView_link;
	private AdS adViewObj;
	
	public GameObject AndInterface;
	public GameObject IpInterface;
	public FlowAds FlowAdsObject;
	
	public GameObject LockUILink;
	
	/// <summary>
	/// Page prefabs ordered by page id: id 1 (menu) is Pages[0], id 3 (main) is Pages[2].
	/// </summary>
	public GameObject [] Pages;
	public ScreenAdaptation CameraObject;
	
	public MusicManage Music;
	public SoundManage Sound;
	
	/// <summary>
	/// PreGameView holds the page being left until ChearBeforeScene disposes it; CurGameView is the
	/// page being shown, created by MoveScene when it is null.
	/// </summary>
	private GameObject PreGameView = null;
	private GameObject CurGameView = null; 

	// Use this for initialization
	void Start () {
		GameData.InitAry();//初始化ary数据

		if(GameData.Platform == GameConfig.IPHONE){

		}else{
			GameData.Phone_UUID = SystemInfo.deviceUniqueIdentifier;
		}
		
		if(GameData.IsDebug){
			GameData.Phone_UUID = "fish3222";	
		}
		
		GameConfig.init();
		LevelConfig.init();

		// The static GameData.Init flag keeps the platform interface and GameData.InitGameData
		// from running again when Start runs on a later load.
		if(!GameData.Init){
			GameData.Init = true;
			if(GameData.Platform == GameConfig.IPHONE){				
				GameObject Link = Object.Instantiate(IpInterface)as GameObject;
				GameData.GameInterface = Link.GetComponent("IphoneInterface")as IphoneInterface;
                (GameData.GameInterface as IphoneInterface).init();
				(GameData.GameInterface  as IphoneInterface).Control = this;
			}else{
				GameObject Link = Object.Instantiate(AndInterface)as GameObject;
				GameData.GameInterface = Link.GetComponent("AndroidInterface")as AndroidInterface;
                (GameData.GameInterface as AndroidInterface).init();
				(GameData.GameInterface  as AndroidInterface).Control = this;
			}
			GameData.InitGameData();
		}
		
		CameraObject.init();//根据长宽比来缩放图片
		FlowAdsObject.Init();//初始化广告插件

		// The menu is entered with move true, but while PreGameView is null MoveScene switches
		// straight away with no tween.
		if(GameData.VerifyGame){
			GAME_STATE = MENU_INDEX;
			ChangeScene(true,"Come",new Hashtable());
		}else{
			ShowLockView();
		}
			
		//准备数据完毕，进入启动游戏
		DelayTimer = Object.Instantiate(Time_link)as IntervalTimer;
		DelayTimer.transform.parent = transform;
		DelayTimer.name = "Timer_"+IntervalTimer.ID;
		DelayTimer.ClearInterval();
		DelayTimer.StartIntervalOneTime("CheckServiceData",null,gameObject,0.3f,0);
	}
	
	//检查是否需要从服务器取数据
	public void CheckServiceData(){
		// The one-shot timer is cleared and released before the request; the listener is added
		// before UpdateOnlineConfig so its completion event reaches UpdateFishOnlineComplete.
		DelayTimer.ClearInterval();
		DelayTimer.Dispose();
		DelayTimer = null;
		GameData.RequestUnityData();
		if(GameData.needUpdateOnline){
			if(GameData.Platform == GameConfig.IPHONE){												
				(GameData.GameInterface  as IphoneInterface).addEventListener("Event_UpdateComplete",new DataEventHandlerFunction(UpdateFishOnlineComplete));
				(GameData.GameInterface  as IphoneInterface).UpdateOnlineConfig();
			}else{
				(GameData.GameInterface  as AndroidInterface).addEventListener("Event_UpdateComplete",new DataEventHandlerFunction(UpdateFishOnlineComplete));
				(GameData.GameInterface  as AndroidInterface).UpdateOnlineConfig();
			}
		}
	}
	
	public void UpdateFishOnlineComplete(CEvent C_data){
		UpdateEvent e = (C_data.data as UpdateEvent);
		// An ad view is created only when the update succeeded, IAd_Show is 1 and the unit string
		// is longer than 10 characters; any other result leaves ads off.
		if(e.state!=null && e.state == "success"){
			
			if(GameData.IAd_Show == 1){
				if(GameData.IAd_Unit.Length > 10){
					if(UpdateEventTimer != null){
						UpdateEventTimer.ClearInterval();						
					}
					CreateAd();
				}
			}
			
		}
		
	}
	
	//创建一个广告
	public void CreateAd(){
		// The guard makes repeated calls create at most one ad view; ShowAd, HideAd and
		// ShowInterstitial do nothing until it exists.
		if(adViewObj == null){
			adViewObj = Object.Instantiate(adView_link) as AdS;
			adViewObj.transform.parent = transform;
			adViewObj.Init(GameData.IAd_Unit);
		}
	}
	
	public void ShowLockView(){		
		GameObject Link = Object.Instantiate(LockUILink)as GameObject;
		Link.transform.parent = transform;
	}
	
	//显示广告
	public void ShowAd(){
		if(adViewObj != null){
			adViewObj.Show();
		}
	}
	
	//隐藏广告
	public void HideAd(){
		if(adViewObj != null){
			adViewObj.Hide();
		}
	}

	//插屏广告
	public void ShowInterstitial(){
		if(adViewObj != null){
			adViewObj.ShowInterstitial();
		}
	}
	
	//切换界面
	
	//清除前一个界面
	private void ChearBeforeScene(){	
		if(PreGameView != null){
			FlowAdsObject.HideFlowAds();
			
			// Dispose goes through the concrete page type when it is one of the three known pages,
			// otherwise through PageInterface.
			PageInterface P = PreGameView.GetComponent("PageInterface")as PageInterface;
			if(P is MenuPage){
				(P as MenuPage).Dispose();
			}else if(P is LevelPage){
				(P as LevelPage).Dispose();
			}else if(P is MainPage){
				(P as MainPage).Dispose();
			}else{
				P.Dispose();
			}
			PreGameView = null;
		}		
	}
	
	//初始化当前的界面
	private void InitCurentScene(Hashtable Para){
		if(CurGameView != null){
			PageInterface P = CurGameView.GetComponent("PageInterface")as PageInterface;
			if(P is MenuPage){
				(P as MenuPage).OnInit(this,GAME_STATE,Para);
			}else if(P is LevelPage){
				(P as LevelPage).OnInit(this,GAME_STATE,Para);
			}else if(P is MainPage){
				(P as MainPage).OnInit(this,GAME_STATE,Para);
			}else{
				P.Dispose();
			}
		}
		
	}
	
	//直接切换界面
	//如果切换界面存在转场动画   move 参数为true   否则切换为false
	private void ChangeScene(bool move,string MoveDirect,Hashtable Para){
		
		if(move){
			MoveScene(MoveDirect,Para);
		}else{
			ChearBeforeScene();
			// After a tween the camera sits one screen width away; the new page and the camera
			// both return to x 0 so the next move starts from the origin, with the camera keeping
			// its y and z at -10.
			CurGameView.transform.position = new Vector3(0,0,0);
			
			CameraObject.gameObject.transform.position = new  Vector3(0,CameraObject.gameObject.transform.position.y,-10);
			
			InitCurentScene(Para);
		}
	}
	
	//界面切换完后的回调函数
	public void ChangeSceneComplete(Hashtable Para){
		ChangeScene(false,"Come",Para);
	}
	
	//移动界面
	//以move的形式切换界面时	
	private void MoveScene(string direct,Hashtable Para){
		
		// Traced: GoToPage(3) sets GAME_STATE to 3, so Pages[2] is instantiated.
		GameObject P = Pages[GAME_STATE - 1];
		if(CurGameView==null){
			CurGameView = Object.Instantiate(P)as GameObject;
			CurGameView.transform.parent = transform;
		}
		
		if(direct.Equals("Come")){
			if(PreGameView == null){
				ChangeScene(false,"Come",Para);
			}else{
				// Come places the new page one Game_Width to the right and tweens the camera there
				// over 0.5 s; Back mirrors this to the left. Para rides through the tween to
				// ChangeSceneComplete.
				CurGameView.transform.position = new Vector3(CoordinateSystem.Game_Width,0,CurGameView.transform.position.z);
				iTween.MoveTo(CameraObject.gameObject,iTween.Hash(
															"x",CoordinateSystem.Game_Width,
															"time",0.5f,
															"oncompletetarget",gameObject,
															"oncompleteparams",Para,
															"oncomplete","ChangeSceneComplete"
															));
			}
		}else if(direct.Equals("Back")){
			CurGameView.transform.position = new Vector3(-CoordinateSystem.Game_Width,0,CurGameView.transform.position.z);
			iTween.MoveTo(CameraObject.gameObject,iTween.Hash(
															"x",-CoordinateSystem.Game_Width,
															"time",0.5f,
															"oncompletetarget",gameObject,
															"oncompleteparams",Para,
															"oncomplete","ChangeSceneComplete"
															));			
		}
	}
	
	
	public void GoToPage(int Page_id,Hashtable Para = null){
		// The current view becomes PreGameView and CurGameView is cleared so MoveScene creates the
		// new page; a null Para becomes an empty Hashtable.
		PreGameView = CurGameView;
		CurGameView = null;
		GAME_BEFORE_STATE = GAME_STATE;
		GAME_STATE = Page_id;
		ChangeScene(true,"Come",Para == null ? new Hashtable():Para);
	}
	
	public void BackToPage(int Page_id,Hashtable Para){
		PreGameView = CurGameView;
		CurGameView = null;
		GAME_BEFORE_STATE = GAME_STATE;
		GAME_STATE = Page_id;
		
		ChangeScene(true,"Back",Para == null ? new Hashtable():Para);
	}
	
	public void BackChangePage(string page, Hashtable Para){
		// Only "level" and "menu" are recognised; any other name does nothing.
		if(page.Equals("level")){
			BackToPage(LEVEL_INDEX,Para == null ? new Hashtable():Para);
		}else if(page.Equals("menu")){
			BackToPage(MENU_INDEX,Para == null ? new Hashtable():Para);
		}
	}
	

	public void LevelSelectHandle(int lev){
		// The level is both stored globally and passed to the main page under "Level".
		GameConfig.startLevel = lev;
		Sound.PlaySound(GameConfig.ButtonClip,1,0);
		Hashtable P = new Hashtable();
		P.Add("Level",lev);
		GoToPage(MAIN_INDEX,P);
	}
	
	void OnApplicationQuit() {
		// Saves when gems changed, or when the entry for the current level mode in
		// CanSubmitToServer, read as a boxed bool, is true; the same rule applies on focus loss.
		if(GameConfig.GemChange){
			GameData.SaveDataToServer();
		}else{
			if(GameData.CanSubmitToServer != null){
				if((bool)GameData.CanSubmitToServer[GameData.levelMode_Index]){
					GameData.SaveDataToServer();
				}
			}
		}
	}
	
	void OnApplicationFocus(bool focusStatus) {
		// Only losing focus triggers a save; regaining it does nothing.
		if(!focusStatus){
			if(GameConfig.GemChange){
				GameData.SaveDataToServer();
			}else{
				if(GameData.CanSubmitToServer != null){
					if((bool)GameData.CanSubmitToServer[GameData.levelMode_Index]){
						GameData.SaveDataToServer();
					}
				}
			}
		}
	}
}
