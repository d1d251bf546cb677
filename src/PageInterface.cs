/*
 * Base type for game pages. It keeps the GameControl and the page index, and it offers handlers
 * for music and sound, feedback and social buttons. It also offers two throttled popups: a rate
 * prompt that runs only on iPhone, and an app recommendation. Both share the single PopupObj
 * field, and every show method returns early while one is already open. PopUpCloseHandle disposes
 * the popup and acts on the button name it is given. Each popup kind stores its last time in prefs
 * and compares the gap against PopRateTime or PopTuiTime.
 */
using System.Collections;
using UnityEngine;
using System.Xml.Serialization;
using System;

public class PageInterface : AdapteInterface {
	[HideInInspector]
	public GameControl Control;
	[HideInInspector]
	public int PAGE_INDEX;
	/// <summary>
	/// Set by subclasses to run their one-time setup once.
	/// </summary>
	protected bool init = false;
	protected string PageName = "PageInterface";
	public Popup PopUp_link;
	Popup PopupObj;
	/// <summary>
	/// Minimum gap, in publicMethods.GetTimes units, between two popups of the same kind.
	/// </summary>
	public static int PopRateTime = 10000;
	public static int PopTuiTime = 10000;
	public void OnInit(GameControl game,int PAGE_INDEX){
		this.Control = game;
		this.PAGE_INDEX = PAGE_INDEX;
	}
	public void MusicSelectHandle(){
		// Applies the stored flag; it does not toggle it.
		if(GameData.music){
			Control.Music.UnMute();
		}else{
			Control.Music.Mute();
		}
	}
	public void SoundSelectHandle(){
		if(GameData.sound){
			Control.Sound.UnMute();
		}else{
			Control.Sound.Mute();
		}
	}
	public void FeedBackHandle(){
		Control.Sound.PlaySound(GameConfig.ButtonClip,1,0);
		// Platforms other than Android and iPhone do nothing here.
		if(GameData.Platform == GameConfig.ANDROID){
			(GameData.GameInterface as AndroidInterface).ShowFeedBack();
		}else if(GameData.Platform == GameConfig.IPHONE){
			(GameData.GameInterface as IphoneInterface).ShowFeedBack();
		}
	}
	public void FaceBookHandle(){
		Control.Sound.PlaySound(GameConfig.ButtonClip,1,0);
		if(GameData.Platform == GameConfig.ANDROID){
			(GameData.GameInterface as AndroidInterface).ShowFaceBook();
		}else if(GameData.Platform == GameConfig.IPHONE){
			(GameData.GameInterface as IphoneInterface).ShowFaceBook();
		}
	}
	/// <summary>
	/// Returns false when offline. When it returns true, it also saves the new time, which starts
	/// the next wait. For example, last 5000 and now 16000 give a gap of 11000, so it returns true
	/// and saves 16000.
	/// </summary>
	public bool EnablePopRate(){
		if(GameData.NetAvailable==0){
			return false;
		}
		int lastPopTimes = GameData.ReadIntPrefs("LastPopRateTimes",0);
		int currentTimes = publicMethods.GetTimes();
		if(currentTimes - lastPopTimes>=PopRateTime){
			GameData.SaveIntPrefs("LastPopRateTimes",currentTimes);
			return true;
		}
		return false;
	}
	public void ShowPopUpRate(bool Show){
		if(GameData.Platform!=GameConfig.IPHONE){
			return;
		}
		if(GameData.IsDebug){
			print("ShowPopUpRate============"+GameData.RateAppId+"===="+GameData.Rated);
		}
		if(PopupObj!=null){
			return;
		}
		if(!Show){
			// Random.Range(0,10) yields 0 to 9, so a tuijian_Rate of 3 lets an unforced prompt
			// through about 30% of the time.
			int ratio = UnityEngine.Random.Range(0,10);
			if(ratio>=GameData.tuijian_Rate){
				return;
			}
		}
		if(GameData.RateAppId.Equals(string.Empty) || GameData.Rated==1){
			return;
		}
		// Checked last because a true result writes the timestamp; earlier refusals do not use up
		// the wait.
		if(!EnablePopRate()){
			return;
		}
		PopupObj = (Popup)Instantiate(PopUp_link);
		PopupObj.transform.parent = this.transform;
		ArrayList Value = new ArrayList();
		poppara backData = new poppara();
		backData.type = 0;
		backData.title_id = 0;
		Value.Add(backData);
		poppara contentData = new poppara();
		contentData.type = 1;
		contentData.title_id = 0;
		Value.Add(contentData);
		poppara ButtonData1 = new poppara();
		ButtonData1.type = 2;
		ButtonData1.title_id = 0;
		// The ButtonName strings are the values that PopUpCloseHandle switches on.
		ButtonData1.ButtonName = "like";
		Value.Add(ButtonData1);
		poppara ButtonData2 = new poppara();
		ButtonData2.type = 2;
		ButtonData2.title_id = 1;
		ButtonData2.ButtonName = "nolike";
		Value.Add(ButtonData2);
		poppara ButtonData3 = new poppara();
		ButtonData3.type = 3;
		ButtonData3.title_id = 2;
		ButtonData3.ButtonName = "close";
		Value.Add(ButtonData3);

		PopupObj.Game = this;
		PopupObj.init(Value);
	}
	/// <summary>
	/// Same shape as the rate prompt, but only the close button remains.
	/// </summary>
	public void ShowThanksPop(){
		if(PopupObj!=null){
			return;
		}
		PopupObj = (Popup)Instantiate(PopUp_link);
		PopupObj.transform.parent = this.transform;
		ArrayList Value = new ArrayList();
		poppara backData = new poppara();
		backData.type = 0;
		backData.title_id = 0;
		Value.Add(backData);
		poppara contentData = new poppara();
		contentData.type = 1;
		contentData.title_id = 1;
		Value.Add(contentData);
		poppara ButtonData3 = new poppara();
		ButtonData3.type = 3;
		ButtonData3.title_id = 2;
		ButtonData3.ButtonName = "close";
		Value.Add(ButtonData3);
		PopupObj.Game = this;
		PopupObj.init(Value);
	}
	public bool enableTuijian(){
		if(GameData.tujian_appId.Equals(string.Empty)){
			return false;
		}
		// viewTuijianApp saves appId+"_tui" as 1, which marks the recommendation as seen.
		if(GameData.ReadIntPrefs(GameData.tujian_appId+"_tui",0)==1){
			return false;
		}
		return true;
	}
	public void viewTuijianApp(){
		GameData.SaveIntPrefs(GameData.tujian_appId+"_tui",1);
		// Any platform other than iPhone is treated as Android here.
		if(GameData.Platform == GameConfig.IPHONE){
			(GameData.GameInterface as IphoneInterface).OpenAppleAppPage(GameData.tujian_appId);
		}else{
			(GameData.GameInterface as AndroidInterface).OpenGooglePlay(GameData.tujian_appId);
		}
	}
	public void PopUpCloseHandle(string ButtonName){
		// PopupObj is cleared first so that ShowThanksPop, which refuses while a popup exists, can
		// open.
		PopupObj.Dispose();
		PopupObj = null;
		if(ButtonName.Equals("like")){
			// Both "like" and "nolike" persist Rated, so ShowPopUpRate never offers the prompt
			// again.
			GameData.Rated = 1;
			PlayerPrefs.SetInt("Rated",1);
			(GameData.GameInterface as IphoneInterface).OpenRatePage();
		}else if(ButtonName.Equals("nolike")){
			GameData.Rated = 1;
			PlayerPrefs.SetInt("Rated",1);
			ShowThanksPop();
		}else if(ButtonName.Equals("view")){
			viewTuijianApp();
		}else if(ButtonName.Equals("close")){
		}
	}
	public bool EnablePopTui(){
		if(GameData.NetAvailable==0){
			return false;
		}
		int lastPopTimes = GameData.ReadIntPrefs("LastPopTuiTimes",0);
		int currentTimes = publicMethods.GetTimes();
		// Same scheme as EnablePopRate, but with its own prefs key and gap.
		if(currentTimes - lastPopTimes>=PopTuiTime){
			GameData.SaveIntPrefs("LastPopTuiTimes",currentTimes);
			return true;
		}
		return false;
	}
	public void showTuijianApp(bool Show){
		if(GameData.IsDebug){
			print("showTuijianApp============"+GameData.RateAppId+"===="+GameData.Rated);
		}
		if(PopupObj!=null){
			return;
		}
		if(!Show){
			int ratio = UnityEngine.Random.Range(0,10);
			if(ratio>=GameData.tuijian_Rate){
				return;
			}
		}
		if(GameData.tujian_icon.Equals(string.Empty) || GameData.tujian_appId.Equals(string.Empty)){
			return;
		}
		if(GameData.ReadIntPrefs(GameData.tujian_appId+"_tui",0)==1){
			return;
		}
		if(!EnablePopTui()){
			return;
		}
		PopupObj = (Popup)Instantiate(PopUp_link);
		PopupObj.transform.parent = this.transform;
		ArrayList Value = new ArrayList();
		poppara backData = new poppara();
		backData.type = 0;
		backData.title_id = 2;
		Value.Add(backData);
		poppara contentData = new poppara();
		contentData.type = 4;
		Value.Add(contentData);
		poppara ButtonData1 = new poppara();
		ButtonData1.type = 2;
		ButtonData1.title_id = 3;
		ButtonData1.ButtonName = "view";
		Value.Add(ButtonData1);
		poppara ButtonData3 = new poppara();
		ButtonData3.type = 3;
		ButtonData3.title_id = 2;
		ButtonData3.ButtonName = "close";
		Value.Add(ButtonData3);
		PopupObj.Game = this;
		PopupObj.init(Value);
	}
	public void Dispose (){
		// Clears the controller reference and destroys this page's game object.
		this.Control = null;
		Destroy(gameObject);
	}
}
