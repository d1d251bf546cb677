/*
 * Exchanges data with a game server on port 7538 through WWW form posts, then writes the JSON
 * replies into GameData, GameConfig and PlayerPrefs. UpdateOnlineConfig, RequestGameData and
 * SaveLeveStarAndScore each start a coroutine. Each coroutine posts synctype, appId and phoneType,
 * plus its own fields. Every reply field goes through SaveKeyValue, which holds one case per key.
 * Each case changes static state only under its own condition and persists the new value. Only the
 * config request dispatches Event_UpdateComplete. The config and data requests also set
 * GameData.NetAvailable to 0 or 1.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LitJson;

public class PhoneInterface : EventDispatcher {
	[HideInInspector]	public GameControl Control;
	private static Dictionary<string,int> AppIDScoreMap;
	/*
	 * 	初始化
	 */
	public void init(){
	}
	/*
	 * 	显示更多游戏
	 */
	public void ShowMoreGame () {
	}
	/*
	 * 	显示当前关卡排行榜
	 */
	public void ShowLeaderBoard() {
	}
	/*
	 * 	自动提交分数
	 */
	public void SubmitScoreAuto(){
	}
	/*
	 * 	自动提交无尽模式分数
	 */
	public void SubmitInfiniteScoreAuto(){
	}
	/*
	 * 	手动提交当前关最高分
	 */
	public void SubmitHighScore() {
	}
	/*
	 * 	显示toast信息
	 */
	public void TostMessage(string msg) {
	}
	/*
	 * 	显示意见反馈
	 */
	public void ShowFeedBack() {
	}
	/*
	 * 	显示facebook分享
	 */
	public void ShowFaceBook(){
	}
	/*
	 * 	显示twitter分享
	 */
	public void ShowTwitter(){
	}
	/*
	 * 	显示share分享
	 */
	public void ShowShare() {
	}
	/*
	 * 	显示插页广告
	 */
	public void ShowInterstitial() {
	}
	/*
	 * 	隐藏横幅广告
	 */
	public void HideAd() {
	}
	/*
	 * 	显示横幅广告
	 */
	public void ShowAd() {
	}
	public void SaveScoreData(string data){
	}
	public void SaveStarData(string data){
	}
	public void LeaderBoardScoreCallback(string score){
	}
	/**
	 * 	验证包名
	 */
	public void VerifyPackageId() {
	}
	/**
	 * 	窗口显示
	 */
	public void ShowWindows(string title ,string content) {
	}
	/**
	 * 	获取网络连接状态
	 */
	public void GetNetWorkState() {
	}
	/// <summary>
	/// Applies one field of a parsed reply, picked by key, to the matching static setting. Cases
	/// that use JsonStr need the raw reply text, while the others are called with null. Most cases
	/// write only when the value differs, so an unchanged reply causes no PlayerPrefs writes. The
	/// case label does not always match the JSON field: "updateVersion" reads "updateVer", and
	/// "IAdShow" reads "IAd_Show".
	/// </summary>
	public void SaveKeyValue( string key , string JsonStr , JsonData data){
		switch(key){
			case "iosid":
				// The substring test on the raw text guards the lookup, so a reply without this
				// field leaves RateAppId untouched.
				if(JsonStr.Contains("iosid")){
					string iosid = (string)data["iosid"];
					if(GameData.RateAppId != iosid){
						GameData.RateAppId = iosid;
						GameData.SaveStringPrefs("RateAppId" , GameData.RateAppId);
					}
				}
				break;
			case "CongfigVersion":
				// Only a positive version larger than the stored one is kept. For example, with 3
				// stored, a reply of 5 saves 5, while replies of 2 or 0 are ignored.
				if(JsonStr.Contains("CongfigVersion")){
					int Congfig =(int)data["CongfigVersion"];
					if(Congfig > 0){
						if(Congfig > GameData.web_config_version){
							GameData.web_config_version = Congfig;
							GameData.SaveIntPrefs("web_config_version" ,GameData.web_config_version);
						}
					}
				}
				break;
			case "score":
				string str_score = (string)data["score"];
				int scorenum = 0;
				// If parsing fails, scorenum keeps 0, so the guard below skips the whole score
				// update.
				if(!int.TryParse(str_score , out scorenum)){
				}
				if(scorenum > 0){
					// For example, with 100 stored for the current mode, a reply of "120" raises
					// it to 120. saveHighSore still runs with the received value even when that
					// value is lower.
					if(scorenum > (int)GameData.SubmitHighScore[GameData.levelMode_Index])
					{
						GameData.SubmitHighScore[GameData.levelMode_Index] = scorenum;
					}
					GameData.saveHighSore(GameData.levelMode_Index , scorenum , false);
				}
				break;
			case "LevelScoreString":
				GameData.LoadGameData(GameData.levelMode_Index ,"score" , (string)data["LevelScoreString"]);
				break;
			case "LevelStarString":
				// Server star data is loaded only when GetUnlockLevel of the received string is
				// greater than LevelConfig.unlock_level.
				if(GameData.GetUnlockLevel((string)data["LevelStarString"]) > LevelConfig.unlock_level){
					GameData.LoadGameData(GameData.levelMode_Index ,"star" , (string)data["LevelStarString"]);
				}
				break;
			case "activate":
				// The Gems bonus is added once only, while activate_bool is 0. For example, 10
				// gems plus a bonus of 5 gives 15. The flag is then set to 1 and saved whether or
				// not gems were granted, so later replies grant nothing.
				if(GameData.activate_bool == 0 && JsonStr.Contains("Gems") ){
					int gems = (int)data["Gems"];
					GameConfig.GemsNum = GameConfig.GemsNum + gems;
					GameData.SaveGemNum(false);
				}
				GameData.activate_bool = 1;
				GameData.SaveIntPrefs("activate" , 1);
				break;
			case "updateVersion":
				GameData.updateVersion = (int)data["updateVer"];
				GameData.SaveIntPrefs("updateVersion" , GameData.updateVersion);
				break;
			case "Submit_Cha":
				int Submit_Cha = (int)data["Submit_Cha"];
				if(Submit_Cha > 0){
					GameData.update_time_cha = Submit_Cha;
					GameData.SaveIntPrefs("updateTimeCha" , GameData.update_time_cha);
				}
				break;
			case "InAdShow":
				int InAdShow = (int)data["InAdShow"];
				if(InAdShow != GameData.InAdShow){
					GameData.InAdShow = InAdShow;
					GameData.SaveIntPrefs("InAdShow" , GameData.InAdShow);
				}
				break;
			case "TuiRate":
				int tuiRate = (int)data["TuiRate"];
				if(GameData.tuijian_Rate != tuiRate){
					GameData.tuijian_Rate = tuiRate;
					GameData.SaveIntPrefs("tuijian_Rate" , GameData.tuijian_Rate);
				}
				break;
			case "TuiIcon":
				string tuiIcon = (string)data["TuiIcon"];
				if(GameData.tujian_icon != tuiIcon){
					GameData.tujian_icon = tuiIcon;
					GameData.SaveStringPrefs("tujian_icon"  , GameData.tujian_icon);
				}
				break;
			case "TuiAppId":
				string tuiAppId = (string)data["TuiAppId"];
				if(GameData.tujian_appId != tuiAppId){
					// The reset counter key is built from the old tujian_appId, so these resets
					// must come before the id is replaced. Doing them afterwards would clear the
					// new id's counter instead.
					GameData.SaveIntPrefs(GameData.tujian_appId + "_tui" , 0);
					GameData.SaveIntPrefs("LastPopTuiTimes" , 0);
					GameData.tujian_appId = tuiAppId;
					GameData.SaveStringPrefs("tujian_appId" ,GameData.tujian_appId);
				}
				break;
			case "IAdShow":
				int IAd_Show = (int)data["IAd_Show"];
				if(GameData.IAd_Show != IAd_Show){
					GameData.IAd_Show = IAd_Show;
					GameData.SaveIntPrefs("IAdShow" , GameData.IAd_Show);
				}
				break;
			case "IAdUnit":
				if(data["IAd_Unit"] != null){
					string unit =(string)data["IAd_Unit"];
					// An empty or unchanged unit is ignored, so a blank reply cannot overwrite a
					// stored unit.
					if(unit != null && !unit.Equals(string.Empty) && !unit.Equals(GameData.IAd_Unit)){
						GameData.IAd_Unit = unit;
						GameData.SaveStringPrefs("IAdUnit" , GameData.IAd_Unit);
					}
				}
				break;
			case "FlowTuiIcon":
				string flowicon =(string)data["FlowTuiIcon"];
				if(GameData.flowtujian_icon != flowicon){
					GameData.flowtujian_icon = flowicon;
					GameData.SaveStringPrefs("flowtujian_icon" , GameData.flowtujian_icon);
				}
				break;
			case "FlowTuiAppleId":
				string flowappleId =(string)data["FlowTuiAppleId"];
				if(GameData.flowtui_appleId != flowappleId){
					
					// As with TuiAppId, the counter of the old id is cleared before the id
					// changes. The new id is written straight to PlayerPrefs.
					GameData.SaveIntPrefs(GameData.flowtui_appleId+"_flowtui" , 0);
					GameData.flowtui_appleId = flowappleId;
					PlayerPrefs.SetString("flowtui_appleId" ,GameData.flowtui_appleId);
				}
				break;
		}	
	}
	
	public void UpdateOnlineConfig(){
		StartCoroutine(GET_UPDATE());
	}
	/// <summary>
	/// Requests the online config (synctype "branddata") and applies it. Every outcome except an
	/// unrecognized state ends in an Event_UpdateComplete dispatch or a NetAvailable change.
	/// </summary>
	private IEnumerator GET_UPDATE(){
		string host = adaptationHost(GameData.ServerHost ,"7538");
		
		WWWForm form = new WWWForm();
		form.AddField("synctype" , "branddata");
		form.AddField ("appId",GameData.appId);
		if(GameData.Platform == GameConfig.IPHONE){
			form.AddField ("phoneType","iphone");
		}else{
			form.AddField ("phoneType","android");
		}
		// In debug builds "ver" is sent as 0 instead of the stored updateVersion.
		if(GameData.IsDebug){
			form.AddField ("ver",0);
		}else{
			form.AddField ("ver",GameData.updateVersion);
		}
		WWW getData = new WWW(host , form);
		yield return getData;
		// A transport error and an empty body are handled the same way: NetAvailable becomes 0.
		// The "error" event with type 1 is dispatched only in debug builds, so outside debug,
		// listeners receive no event for these failures.
		if(getData.error != null ){
			if(GameData.IsDebug)
				print ("error :" + getData.error);
			
			if(GameData.IsDebug){
				UpdateEvent temp_data = new UpdateEvent("error" , 1);
				dispatch ("Event_UpdateComplete" ,temp_data);
			}
			GameData.NetAvailable = 0;
		}else if(getData.text == string.Empty)
		{
			if(GameData.IsDebug){
				UpdateEvent temp_data = new UpdateEvent("error" , 1);
				dispatch ("Event_UpdateComplete" ,temp_data);
			}
			GameData.NetAvailable = 0;
		}else{
			
			if(GameData.IsDebug)
				print(getData.text);
			GameData.NetAvailable = 1;
			string JsonStr = getData.text;
			JsonData data = JsonMapper.ToObject(JsonStr);
			string state = (string)data["state"];
			
			// The config version is applied before the state is checked, so it is stored even when
			// the state is "error".
			SaveKeyValue ("CongfigVersion" , JsonStr , data);
			
			if(state.Equals("success")){
				int type = (int)data["type"];
				// Only type 1 carries the full settings batch. Other types only dispatch success.
				if(type == 1){
					SaveKeyValue("iosid" , JsonStr , data);
					SaveKeyValue("updateVersion" , null , data);
					SaveKeyValue("Submit_Cha" , null , data);
					SaveKeyValue("InAdShow" , null , data);
					SaveKeyValue("TuiRate" , null , data);
					SaveKeyValue("TuiIcon" , null , data);
					SaveKeyValue("TuiAppId" , null , data);
					SaveKeyValue("IAdShow" , null , data);
					SaveKeyValue("IAdUnit" , null ,data);
					SaveKeyValue("FlowTuiIcon" , null ,data);
					SaveKeyValue("FlowTuiAppleId" , null , data);
				}
				
				UpdateEvent temp_data = new UpdateEvent("success" , 1);
				dispatch ("Event_UpdateComplete" ,temp_data);
			}else if(state.Equals("error")){
				// The server's error_type is passed to listeners as the event value.
				int error_type = (int)data["error_type"];
				UpdateEvent temp_data = new UpdateEvent("error" , error_type);
				dispatch ("Event_UpdateComplete" ,temp_data);
			}
		}
	}
	/**
	 * 	对当前服务器的Host进行格式化: 最后不留'/'
	 * 		增加部分port端口
	 * 	 	参数： 	hostStr: 初始化,
	 * 				part:port端口字符串
	 */
	private string adaptationHost(string hostStr ,string part){
		string str = hostStr;
		if(str.EndsWith("/")){
			str = hostStr.Substring( 0 , hostStr.Length - 1);
		}
		str = str + ":" + part;
		return str;
	}
	/**
	 * 	请求服务器数据,需要传PHONEID
	 */
	public void RequestGameData(){
		StartCoroutine(GET());
	}
	/// <summary>
	/// Posts device details (synctype "updatedata") and applies the reply. This request dispatches
	/// no event and only sets NetAvailable.
	/// </summary>
	private IEnumerator GET(){
		string host = adaptationHost(GameData.ServerHost ,"7538");
		
		WWWForm form = new WWWForm();
		form.AddField("synctype" , "updatedata");
		form.AddField ("appId",GameData.appId);
		if(GameData.Platform == GameConfig.IPHONE){
			form.AddField ("phoneType","iphone");
		}else{
			form.AddField ("phoneType","android");
		}
		form.AddField ("phoneId",GameData.Phone_UUID);
		form.AddField ("Ratio",GameData.PhoneRatio);
		form.AddField ("PName",GameData.Phone_Name);
		form.AddField ("Emails",GameData.UserEmails);
		//提交数据
		WWW getData = new WWW(host , form);
		yield return getData;
		
		if(getData.error != null ){
			if(GameData.IsDebug)
				print ("error :" + getData.error);
			
			GameData.NetAvailable = 0;
		}else if(getData.text == string.Empty)
		{
			if(GameData.IsDebug)
				print ("error============================");
			
			GameData.NetAvailable = 0;
		}else{
			
			GameData.NetAvailable = 1;
			string JsonStr = getData.text;
			if(GameData.IsDebug){
				print(JsonStr);
			}
			JsonData data = JsonMapper.ToObject(JsonStr);
			string state = (string)data["state"];
			
			// iosid and activate are applied before the state is checked, so they take effect on
			// any parsed reply.
			SaveKeyValue ("iosid" , JsonStr , data);
			SaveKeyValue ("activate" , JsonStr , data);
			if(state.Equals("success")){
				int type = (int)data["type"];
				if(type == 1){//0.没有任何更新
					
				}else if(type == 2){//1.排行榜更新
					SaveKeyValue("score" , null , data);
					SaveKeyValue("LevelScoreString" , null , data);
					SaveKeyValue("LevelStarString" , null , data);
				}else if(type == 3){//2.提示信息发布
					
				}
			}else if(state.Equals("error")){
				
			}
		}
	}
	
	/**
	 * 	提交服务器数据
	 * 	data :  stardata# scoredata#
	 * */
	public void SaveLeveStarAndScore(int score , string stardata , string scoredata){
		StartCoroutine(PostLeveStarAndScore(score , stardata , scoredata));
	}
	/// <summary>
	/// Uploads the gem count, the score and the level star and score strings with device details.
	/// From the reply, only iosid is applied, and NetAvailable is left unchanged whatever the
	/// outcome.
	/// </summary>
	private IEnumerator PostLeveStarAndScore(int score , string stardata , string scoredata){
		string host = adaptationHost(GameData.ServerHost ,"7538");
		WWWForm form = new WWWForm();
		form.AddField("synctype" , "updatedata");
		form.AddField ("appId",GameData.appId);
		if(GameData.Platform == GameConfig.IPHONE){
			form.AddField ("phoneType","iphone");
		}else{
			form.AddField ("phoneType","android");
		}
		form.AddField ("phoneId",GameData.Phone_UUID);
		form.AddField ("gems",GameConfig.GemsNum);
		form.AddField ("score",score);
		form.AddField ("lStarString",stardata);
		form.AddField ("lScoreString",scoredata);
		form.AddField ("Ratio",GameData.PhoneRatio);
		form.AddField ("PName",GameData.Phone_Name);
		form.AddField ("Emails",GameData.UserEmails);
		
		WWW getData = new WWW(host , form);
		
		yield return getData;
		if(getData.error != null ){
		}else if(getData.text == string.Empty)
		{
			yield break;
		}else{
			string JsonStr = getData.text;
			JsonData data = JsonMapper.ToObject(JsonStr);
			string state = (string)data["state"];
			if(GameData.IsDebug) print(JsonStr);
			SaveKeyValue ("iosid" , JsonStr , data);
			if(state.Equals("success")){
				yield break;
			}else if(state.Equals("error")){
			}
		}
	}
}
