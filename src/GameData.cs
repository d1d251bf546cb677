/*
 * Keeps game-wide settings, level progress and leaderboard totals in static fields, loading them
 * from PlayerPrefs and writing them back. InitAry must run before any high-score call, because it
 * sizes HIGHSCORE, SubmitHighScore, CanSubmitToServer and HighscoreType. InitGameData then reads
 * the stored values, rebuilds the hint, star and score lists from '|'-separated strings and works
 * out the unlocked level. The save methods turn the lists back into those strings and, when
 * GameInterface is set, forward them to the Android or iPhone interface chosen by Platform. Ad,
 * leaderboard and more-games calls are routed the same way.
 */
using UnityEngine;
using System.Collections;
using System;


public class GameData : MonoBehaviour {

	public static bool music=true;
	public static bool sound=true;
	public static float Step=10;
	public static PhoneInterface GameInterface;
	public static int levelMode_Index;

	/// <summary>
	/// Number of leaderboard slots; InitAry fills HIGHSCORE, SubmitHighScore and CanSubmitToServer
	/// with this many entries.
	/// </summary>
	public  static int LeaderNum =1;

	public  static int scoreMode_Index; //排行榜中模式排行（0--经典 1--楚门模式  2--挑战模式）
	public static System.Collections.ArrayList HIGHSCORE; //排行榜最佳业绩（当排行榜index==0 时里面存储等于scoreAry之和，经典模式）

	public static System.Collections.ArrayList SubmitHighScore; //记录星星或者分数是否等于排行榜最佳业绩，是等于 1，比前一次大于 2，否则为0
	public static System.Collections.ArrayList CanSubmitToServer; //记录该模式的数据库完是否有变化 ，为true时提交后台

	public static System.Collections.ArrayList leaderboardID; //XCode中配置的LeaderBoard id 集合

	public static System.Collections.ArrayList HighscoreType; //(0--累计的值 1-- 直接设定的值)

	public static bool Init=false;

	/// <summary>
	/// Set to true by CheckAndroidPackId or CheckPackageInfo; nothing here sets it back to false.
	/// </summary>
	public static bool VerifyGame=false;

	public static System.Collections.ArrayList levelStarAry;//记录Levelpage.cs 关卡星星

	public static System.Collections.ArrayList levelScoreAry;//记录Levelpage.cs 关卡的分数

	public static System.Collections.ArrayList HintArr; //记录每一关是否使用过提示，默认没有显示2，是1，0是已经
	public static int ScreenWidth;
	public static int ScreeHeight;


	public static string Phone_UUID="";
	public static string Phone_Name="";

	public static string more_url="https://itunes.apple.com/us/artist/sample-developer/id000000000";

	public static string PhoneRatio=""; //横竖屏分辨率

	public static bool IsDebug=false;


	public static bool AdaptionMain; //自适应  没用姑且保留

	public static int tuijian_Rate=0;


	public static int update_time;
	public static int update_time_cha=1;

	public static int  appId=20; //用于自己服务器上广告推荐

	public static bool updateData;

	public static int updateVersion=0;
	public static bool needUpdateOnline=true;


	public static string image_Path="images/icon/";
	public static string tujian_icon=""; //推荐高清大图

	public static string tujian_appId="";
	public static string flowtujian_icon="";

	public static string flowtui_appleId="";

	public static float GameVersion=1.01f; // 当前游戏版本

	public static string develop_Name="sample-developer";

	public static string ServerHost="www.gamehost.example/";
	public static int InAdShow=0;
	public static int IAd_Show=0;
	public static string IAd_Unit=""; //广告ID
	public static int showhelp=0;


	public static string UserEmails="";
	public static string RateAppId="";

	public static int logTime=0;
	public static int Rated=0;


	public static bool check_sign=true;
	public static bool LogSign=true;

	/// <summary>
	/// Minimum gap, in publicMethods.GetTimes units, between two sign-ins checked by CheckSignIn;
	/// EarnTimes below plays the same role for CheckEarnTime.
	/// </summary>
	public static int DayTimes=40000;

	public static int EarnTimes=20000;

	/// <summary>
	/// Counts star improvements since the last server push; SaveLeveStarAndScore pushes and resets
	/// it once it reaches 5.
	/// </summary>
	public static int SaveTims=0;

	public static int earn_gem=0;

	public static int activate_bool=0;

	public static string IAd_InterId=""; //插页广告ID

	public static int InterAd_rate=3; //定义插页广告显示概率分母是 10
	public static int cmaxLevel=1; //总关卡限制提示降低
	public static int cmaxHint=1; //总关卡限制提示降低
	public static int NetAvailable=1;  //定义网络是否可用   防止审核时 弹出网络不可用  0 不可用 1 可用

	public static int local_config_version=0;
	public static int web_config_version=1; // 初始化为一个大于0的值 不然每次启动都会去请求服务器了


	public static string packId = "com.example.app";
	/// <summary>
	/// Sets NetAvailable by platform: Android starts at 0 and the others at 1, and debug forces 1.
	/// It then creates the leaderboard lists. HighscoreType and leaderboardID get one entry each,
	/// so getHighScore works for index 0. HIGHSCORE and its companion lists get LeaderNum entries,
	/// starting at 0 or false. Calling it again discards earlier totals.
	/// </summary>
	public static void InitAry()
	{
		if (Platform == GameConfig.ANDROID)
		{
			NetAvailable = 0;
		}
		else
		{
			NetAvailable = 1;
		}

		if(IsDebug){
			NetAvailable = 1;
		}
 
		HighscoreType=new System.Collections.ArrayList();
		HighscoreType.Add(0);

		HIGHSCORE=new System.Collections.ArrayList();
		SubmitHighScore=new System.Collections.ArrayList();
		CanSubmitToServer = new System.Collections.ArrayList();
		for(int i=0;i<LeaderNum;i++){
			HIGHSCORE.Add(0);
			SubmitHighScore.Add(0);
			CanSubmitToServer.Add(false);
		}

		leaderboardID=new System.Collections.ArrayList();
		leaderboardID.Add("com.example.game.ClassicMode");
	}

	/// <summary>
	/// Compared against GameConfig.ANDROID and GameConfig.IPHONE to pick which interface cast is
	/// used; a value matching neither makes the if/else-if platform calls do nothing.
	/// </summary>
	public static int Platform = 2;

	public static bool ShowMainAd = true;

    /// <summary>
    /// Reads every persisted value into the static fields. It relies on LevelConfig.total_level and
    /// cmaxHint being set beforehand. Because ReadIntPrefs treats stored zeros as missing, defaults
    /// such as 1 for web_config_version survive a saved 0.
    /// </summary>
    public static void InitGameData()
	{

		ScreenWidth=Screen.width;
		ScreeHeight=Screen.height;
		PhoneRatio=Screen.width+"x"+Screen.height;

		// Width divided by 9, then 2, then 3, i.e. by 54, so a width of 1080 gives 20.
		Step=( ScreenWidth/9f)/2f/3f;
		// Falls back to 480x800 when Screen reports a zero size; PhoneRatio above already holds
		// the raw values.
		if( ScreenWidth == 0 ||  ScreeHeight ==0)
		{
			ScreenWidth = 480;
			ScreeHeight =800;
		}





		// In debug builds all stored preferences are wiped first, so every read below returns its
		// default.
		if(IsDebug)  
			PlayerPrefs.DeleteAll();

		local_config_version = ReadIntPrefs("local_config_version",0);
		web_config_version = ReadIntPrefs("web_config_version",1);
		activate_bool= ReadIntPrefs("activate",0);
		earn_gem= ReadIntPrefs("earn_gem",0);
		if(IsDebug) //in case user SeverIP is failed
		{
			earn_gem=1;
		}

		// Replaces the field's initial 3; with nothing stored the rate becomes 5 out of 10.
		InterAd_rate = ReadIntPrefs("InterAd_rate",5);
		showhelp = ReadIntPrefs("showhelp",0);


		//用于跳转引导广告
		logTime=ReadIntPrefs("logTime",0);
		// Launch counter: with nothing stored it reads 0, becomes 1 on the first launch and is
		// saved straight back. CheckAndroidPackId reads it, so this step must come before that
		// call.
		logTime++;
		PlayerPrefs.SetInt("logTime",logTime);


		//GemsNum
		GameConfig.GemsNum=ReadIntPrefs("GemNum",0);

		if(Phone_Name==string.Empty)
			Phone_Name=ReadStringPrefs("PhoneName",string.Empty);

		if(UserEmails==string.Empty)
			UserEmails=ReadStringPrefs("UserEmails",string.Empty);

		updateVersion=ReadIntPrefs("updateVersion",0);
		update_time_cha=ReadIntPrefs("updateTimeCha",1);	//定义当时间过去了n天后开始升级 n=1,

		Rated=ReadIntPrefs("Rated",0);

		//广告信息 首先应该从本地读取，这样保持只要用户访问过servector一旦网络不行 仍旧可以显示图片
		InAdShow=ReadIntPrefs("InAdShow",0);
		IAd_Show=ReadIntPrefs("IAdShow",0);
		IAd_Unit = ReadStringPrefs("IAdUnit",string.Empty);


		RateAppId = ReadStringPrefs("RateAppId",string.Empty);
		tujian_icon= ReadStringPrefs("tujian_icon",string.Empty);
		tujian_appId= ReadStringPrefs("tujian_appId",string.Empty);


		flowtujian_icon=ReadStringPrefs("flowtujian_icon",string.Empty);
		flowtui_appleId=ReadStringPrefs("flowtui_appleId",string.Empty);




		tuijian_Rate=ReadIntPrefs("tuijian_Rate",0);


		// The star string is parsed before the score string, and both can set
		// LevelConfig.unlock_level. Whenever the score string has a positive entry, its last one
		// decides the final value.
		InitHintAry( ReadStringPrefs("HintString",string.Empty));

		InitLevelAry( ReadStringPrefs("levelStarString",string.Empty),"star");
		InitLevelAry( ReadStringPrefs("levelScoreString",string.Empty),"score");

		// If unlock_level is still -1, progress starts at level 1 with no previous level;
		// otherwise play resumes at the highest unlocked level.
		if (LevelConfig.unlock_level == -1) {
			LevelConfig.unlock_level = 1;
			LevelConfig.current_level = 1;
			LevelConfig.before_level = -1;

		} else {
			LevelConfig.current_level = LevelConfig.unlock_level;
		}




		CheckAndroidPackId(); //检查包名是否存在

		// CheckSignIn may clear LogSign, but only if sign-in checking is switched on here.
		if (check_sign == true) {
			CheckSignIn();
		}

	}

	/// <summary>
	/// Asks the platform interface for fresh game data only while activate_bool (the stored
	/// "activate" value) is 0, and then clears needUpdateOnline. The network-state query runs on
	/// every call when GameInterface is set.
	/// </summary>
	public static void  RequestUnityData(){

		if(activate_bool ==0)	//判断是否已经激活
		{
			if(Platform == GameConfig.ANDROID && GameInterface != null)
				(GameInterface as AndroidInterface).RequestGameData();

			else if(Platform == GameConfig.IPHONE && GameInterface != null)
				(GameInterface as IphoneInterface).RequestGameData();

			needUpdateOnline = false; //不再向本地保存配置文件


		}

		//用于与服务器间的统计
		if(Platform == GameConfig.ANDROID && GameInterface != null)
			(GameInterface as AndroidInterface).GetNetWorkState();

		else if(Platform == GameConfig.IPHONE && GameInterface != null)
			(GameInterface as IphoneInterface).GetNetWorkState();



	}




	/// <summary>
	/// On non-Android platforms and in debug builds, VerifyGame always ends up true. On Android, a
	/// stored VerifyGame value of 1 verifies at once. Otherwise a package check is started through
	/// the interface, and the first four launches (logTime 1 to 4) are verified whatever its
	/// outcome. CheckPackageInfo stores the flag when the package matches.
	/// </summary>
	public static void CheckAndroidPackId(){
		if(Platform == GameConfig.ANDROID) //这只对android验证
		{
			int ifVerify = ReadIntPrefs("VerifyGame",0);
			if(ifVerify == 1)
			{
				VerifyGame = true;
			}else{
				if(GameInterface != null)
					(GameInterface as AndroidInterface).VerifyPackageId();

				if(logTime<5)
				{
					VerifyGame = true;
				}
			}

			if(IsDebug){
				VerifyGame = true;
			}
		}else{
			VerifyGame = true;
		}




	}

	/// <summary>
	/// Rebuilds the star or score list as total_level zeros. It copies in the '|'-separated values
	/// only when the string has more than 5 fields, so empty or short strings leave all zeros. Each
	/// positive field at index i sets unlock_level to i + 2; for example "3|2|0|1|0|0" ends with
	/// unlock_level 5. Any type other than "star" or "score" changes nothing.
	/// </summary>
	public static void InitLevelAry(string str,string type){

		if(type.Equals("star")){
			levelStarAry=new System.Collections.ArrayList(); //初始化为总关卡数
			for(int i=0; i<LevelConfig.total_level;i++)
				levelStarAry.Add(0);
			
			if(str != null)
			{
				string[] strTmpAry;
				strTmpAry=str.Split('|');
				if(strTmpAry.Length > 5)
				{
					for(int i=0;i<strTmpAry.Length;i++)
					{
						levelStarAry[i]=int.Parse(strTmpAry[i]);
						if(int.Parse(strTmpAry[i]) >0)
						{
							LevelConfig.unlock_level = i+2;
						}
					}
				}
				
				
			}
		}else if(type.Equals("score")){
			levelScoreAry=new System.Collections.ArrayList(); //初始化为总关卡数
			for(int i=0; i<LevelConfig.total_level;i++)
				levelScoreAry.Add(0);
			
			
			if(str != null)
			{
				string[] strTmpAry;
				strTmpAry=str.Split('|');
				if(strTmpAry.Length > 5)
				{
					for(int i=0;i<strTmpAry.Length;i++)
					{
						levelScoreAry[i]=int.Parse(strTmpAry[i]);
						if(int.Parse(strTmpAry[i]) >0)
						{
							LevelConfig.unlock_level = i+2;
						}
					}
				}
				
				
			}
		}
		

	}

	/// <summary>
	/// GemChange can only be switched on here: once it is true, later calls leave it true. GemsNum
	/// is saved under GemNum on every call.
	/// </summary>
	public static void  SaveGemNum(bool change){
        if (!GameConfig.GemChange) {
			GameConfig.GemChange=change;
			
		}
		PlayerPrefs.SetInt("GemNum",GameConfig.GemsNum);
	}
	// 读取指定key的存储值 防止出现读取为默认=0
	public static int ReadIntPrefs(string key,int defaultValue){

		// Values of 0 or below count as unset and return defaultValue, so a stored 0 or negative
		// can't be read back; a stored 0 for updateTimeCha, for example, yields 1.
		int LocalTMP=PlayerPrefs.GetInt(key);
		if(LocalTMP <= 0)
			return defaultValue;
		else
			return LocalTMP;
	}

	public static void InitHintAry(string HintTmp){

		HintArr=new System.Collections.ArrayList();

		// 2 marks a hint not yet shown. A saved string of at least cmaxHint fields gives the first
		// cmaxHint entries.
		for(int i=0;i<cmaxHint;i++)
			HintArr.Add(2);
		if(HintTmp!=null){
			
			string[] strTmpAry;
			strTmpAry=HintTmp.Split('|');
			// Fields beyond cmaxHint are ignored, and an empty string keeps the defaults even
			// though Split returns one field.
			if(strTmpAry.Length >= cmaxHint && !HintTmp.Equals(string.Empty))
			{
				for(int i=0;i<cmaxHint;i++)
					HintArr[i]=int.Parse(strTmpAry[i]);
			}
			
		}

	}

	public static void SaveIntPrefs(string Key, int Value)
	{
		PlayerPrefs.SetInt(Key,Value);
	}

	/// <summary>
	/// Null and empty both count as unset and return defaultValue, so an empty string can't be
	/// stored and read back as itself.
	/// </summary>
	public static string ReadStringPrefs(string key,string defaultValue){

		string LocalTMP=PlayerPrefs.GetString(key);
		if(LocalTMP == null || ( LocalTMP!= null && LocalTMP.Equals(string.Empty)))
			return defaultValue;
		else
			return LocalTMP;

	}

	public static void SaveStringPrefs(string Key, string Value)
	{
		PlayerPrefs.SetString(Key,Value);
	}



	/// <summary>
	/// Compares now (publicMethods.GetTimes) with the stored LastTimes. Once DayTimes or more have
	/// passed, it stores now and clears LogSign. A missing or non-positive LastTimes counts as 0,
	/// so the first check passes whenever GetTimes is at least DayTimes.
	/// </summary>
	public static void  CheckSignIn(){

		int lastTimes=PlayerPrefs.GetInt("LastTimes");
		if(lastTimes <=0)
			lastTimes = 0;

		int tmp = publicMethods.GetTimes();
		if( (tmp - lastTimes) >= DayTimes )
		{
			PlayerPrefs.SetInt("LastTimes",tmp);
			LogSign = false;  //-执行签到操作
		}

	}

	/// <summary>
	/// Returns true once EarnTimes or more have passed since LastEarnTimes. It stores nothing, so
	/// the wait only restarts after SaveEarnTime.
	/// </summary>
	public static bool CheckEarnTime(){

		int lastEarnTimes = PlayerPrefs.GetInt("LastEarnTimes");
		if(lastEarnTimes<=0)
			lastEarnTimes = 0;
		int  Now = publicMethods.GetTimes();
		if((Now - lastEarnTimes) >=  EarnTimes)
			return  true;
		else
			return false;

	}

	public static void SaveEarnTime(){
		PlayerPrefs.SetInt("LastEarnTimes",publicMethods.GetTimes());
	}

	/// <summary>
	/// Returns the level after the last positive '|' field (index + 2), or -1 for null input or
	/// when no field is positive; e.g. "0|4|0" gives 3. Unlike InitLevelAry, it has no minimum
	/// field count.
	/// </summary>
	public static int GetUnlockLevel(string Data){

		if(Data != null)
		{
			int unlockTmp = -1;
			string[] strTmpAry;
			strTmpAry=Data.Split('|');
			for(int i=0;i<strTmpAry.Length;i++)
			{
				if(int.Parse(strTmpAry[i]) >0)
				{
					unlockTmp = i + 2;
				}
			}

			return unlockTmp;
		}
		
		return -1;
	}

	/// <summary>
	/// Works like InitLevelAry, with two differences. It grows the list to the incoming field count
	/// when that exceeds total_level. It stores Data back to PlayerPrefs when Data has more than 5
	/// fields; otherwise it prints a format message and leaves zeros. It ends with the same unlock
	/// fallback as InitGameData.
	/// </summary>
	public static void LoadGameData(int index,string Type,string Data){
		
		if(Type.Equals("star")){
			levelStarAry=new System.Collections.ArrayList(); //初始化为总关卡数
			for(int i=0; i<LevelConfig.total_level;i++)
				levelStarAry.Add(0);

			if(Data!=null){
				string[] strTmpAry;
				strTmpAry=Data.Split('|');
				if(strTmpAry.Length > levelStarAry.Count)   //数据远程更新
				{
					levelStarAry=new System.Collections.ArrayList(); //初始化为总关卡数
					for(int i=0; i<strTmpAry.Length;i++)
						levelStarAry.Add(0);
				}
				
				if(strTmpAry.Length > 5)
				{
					for(int i=0;i<strTmpAry.Length;i++){
						levelStarAry[i]=int.Parse(strTmpAry[i]);
						if(int.Parse(strTmpAry[i]) >0)
						{
							LevelConfig.unlock_level = i+2;
						}
					}
					PlayerPrefs.SetString("levelStarString",Data);
				}else
				{
					print("LoadGameData=star=Format eror");
				}
			}
		}else if(Type.Equals("score")){
			
			levelScoreAry=new System.Collections.ArrayList(); //初始化为总关卡数
			for(int i=0; i<LevelConfig.total_level;i++)
				levelScoreAry.Add(0);
			if(Data!=null){
				string[] strTmpAry;
				strTmpAry=Data.Split('|');
				
				if(strTmpAry.Length > levelScoreAry.Count)   //数据远程更新
				{
					levelScoreAry=new System.Collections.ArrayList(); //初始化为总关卡数
					for(int i=0; i<strTmpAry.Length;i++)
						levelScoreAry.Add(0);
				}
				if(strTmpAry.Length > 5)
				{
					for(int i=0;i<strTmpAry.Length;i++)
					{
						levelScoreAry[i]=int.Parse(strTmpAry[i]);
						if(int.Parse(strTmpAry[i]) >0)
						{
							LevelConfig.unlock_level = i+2;
						}
					}
					PlayerPrefs.SetString("levelScoreString",Data);
				}else
				{
					print("LoadGameData=score=Format eror");
				}
			}
			
		}
		
		if (LevelConfig.unlock_level == -1) {
			LevelConfig.unlock_level = 1;
			LevelConfig.current_level = 1;
			LevelConfig.before_level = -1;
			
		} else {
			LevelConfig.current_level = LevelConfig.unlock_level;
		}
	}

	// 验证是否能够显示推荐应用
	public  static void CheckPackageInfo(string package){

		// A matching package name verifies the game and stores the flag that CheckAndroidPackId
		// reads on later launches.
		if(package.Equals(packId)){
			VerifyGame = true;
			PlayerPrefs.SetInt("VerifyGame",1);
		}
	}

	/// <summary>
	/// Acts only when the stored entry differs from Value and Index is between 0 and 14. The entry
	/// then steps down by one, never below 0, rather than taking Value. The first cmaxHint entries
	/// are then saved as a '|' string; e.g. 2 becomes 1.
	/// </summary>
	public static void SaveHint(int Index,int Value){
		if((int)HintArr[Index] != Value)
		{
			if(Index>=0 && Index <=14){

				if((int)HintArr[Index] >0)
					HintArr[Index] = (int)HintArr[Index] - 1;
				else
					HintArr[Index] = 0;

				string str=string.Empty;
				for(int i=0; i<cmaxHint; i++){
					if(i==cmaxHint-1){
						str=str+HintArr[i];
					}else{
						str=str+HintArr[i]+"|";
					}
				}
				PlayerPrefs.SetString("HintString",str);
			}
		}
	}
	/// <summary>
	/// Records a new star count for 1-based level lev when it beats the old count or the old count
	/// is 0. Finishing the highest unlocked level, or any later one, unlocks lev + 1 and makes it
	/// current. All total_level entries are saved as a string such as "2|0|1" and sent to the
	/// platform interface.
	/// </summary>
	public  static void SaveLevelStar(int lev,int strNum){

		if((int)levelStarAry[lev-1] < strNum || (int)levelStarAry[lev-1] == 0){


			if(lev >= LevelConfig.unlock_level)
			{
				LevelConfig.unlock_level = lev+1;
				LevelConfig.current_level = LevelConfig.unlock_level; //保存最后一次打开的关卡
				LevelConfig.before_level = lev ;
			}
			levelStarAry[lev-1]=strNum;
			string str=string.Empty;
			for(int i=0; i<LevelConfig.total_level; i++){
				if(i==LevelConfig.total_level - 1){
					str=str+levelStarAry[i];
				}else{
					str=str+levelStarAry[i]+"|";
				}
			}
			PlayerPrefs.SetString("levelStarString",str);
			
			if(GameInterface != null){

				if(Platform == GameConfig.ANDROID ){
					(GameInterface as AndroidInterface).SaveStarData(str);
				}

				else if( Platform == GameConfig.IPHONE){
					(GameInterface as IphoneInterface).SaveStarData(str);
				}
			}
			
		}
	}

	/// <summary>
	/// Applies the same rule to scores: a higher score, or any score over a previous 0, is stored,
	/// saved as a '|' string and sent to the platform. It is then folded into the leaderboard total
	/// for levelMode_Index through saveHighSore.
	/// </summary>
	public  static void saveLevelScore(int lev,int sco){
		
		
		if((int)levelScoreAry[lev-1] < sco || (int)levelScoreAry[lev-1] == 0 )
		{
			
			levelScoreAry[lev-1]=sco;
			string str=string.Empty;
			for(int i=0; i<LevelConfig.total_level; i++){
				if(i==LevelConfig.total_level - 1){
					str=str+levelScoreAry[i];
				}else{
					str=str+levelScoreAry[i]+"|";
				}
			}
			PlayerPrefs.SetString("levelScoreString",str);
			if(GameInterface != null){
				
				if(Platform == GameConfig.ANDROID ){
					(GameInterface as AndroidInterface).SaveScoreData(str);
				}
				else if( Platform == GameConfig.IPHONE){
					(GameInterface as IphoneInterface).SaveScoreData(str);
				}

			}
			saveHighSore(levelMode_Index);
			
		}
		
	}
	
	/// <summary>
	/// The score part saves the string and updates the submitted total but makes no SaveScoreData
	/// call. The star part also unlocks the next level, flags the mode for upload and counts the
	/// save. Only star improvements advance SaveTims, so every fifth one triggers SaveDataToServer.
	/// </summary>
	public static void SaveLeveStarAndScore(int lev,int strNum,int sco){

		string str=string.Empty;
		string str2=string.Empty;
		if((int)levelScoreAry[lev-1] < sco || (int)levelScoreAry[lev-1] == 0 )
		{
			levelScoreAry[lev-1]=sco; //记录单项最高分
			for(int i=0; i<LevelConfig.total_level; i++){ 
				if(i==LevelConfig.total_level - 1){
					str2=str2+levelScoreAry[i];
				}else{
					str2=str2+levelScoreAry[i]+"|";
				}
			}
			PlayerPrefs.SetString("levelScoreString",str2);
			saveHighSore(levelMode_Index); //accumulate得到总分
		}
		
		if((int)levelStarAry[lev-1] < strNum || (int)levelStarAry[lev-1] == 0)
		{

			CanSubmitToServer[levelMode_Index] = true; //next time should save to server

			if(lev >= LevelConfig.unlock_level)
			{
				LevelConfig.unlock_level = lev+1;
				LevelConfig.current_level = LevelConfig.unlock_level; //保存最后一次打开的关卡
				LevelConfig.before_level = lev ;
			}
			levelStarAry[lev-1]=strNum;

			for(int i=0; i<LevelConfig.total_level; i++){ 
				if(i==LevelConfig.total_level - 1){
					str=str+levelStarAry[i];
				}else{
					str=str+levelStarAry[i]+"|";
				}
			}
			PlayerPrefs.SetString("levelStarString",str);
			
			CanSubmitToServer[levelMode_Index] = true; //next time should save to server
			SaveTims++;


			//存储5次之后提交服务器
			if(SaveTims >=5 )
			{
				SaveDataToServer();
			}
			
		}
		
	}

	/// <summary>
	/// Sends the full star and score strings in one call, with 1 as the first argument. SaveTims
	/// and the mode's upload flag are reset even when GameInterface is null.
	/// </summary>
	public static void SaveDataToServer()
	{
		print("============================SaveDataToServer===");
		CanSubmitToServer[levelMode_Index] = false;
		SaveTims=0;
		string str=string.Empty;
		string str2=string.Empty;
		if(str.Equals(string.Empty)){
			for(int i=0; i<LevelConfig.total_level; i++){ 
				if(i==LevelConfig.total_level - 1){
					str=str+levelStarAry[i];
				}else{
					str=str+levelStarAry[i]+"|";
				}
			}
		}

		if(str2.Equals(string.Empty)){
			for(int i=0; i<LevelConfig.total_level; i++){ 
				if(i==LevelConfig.total_level - 1){
					str2=str2+levelScoreAry[i];
				}else{
					str2=str2+levelScoreAry[i]+"|";
				}
			}
		}
		
		
		if(GameInterface != null)
			GameInterface.SaveLeveStarAndScore(1,str,str2);
	}

	/// <summary>
	/// lev is 1-based, so level 1 reads entry 0; the same holds for getStarOfLevel.
	/// </summary>
	public static int getScoreOflevel(int lev){
		return (int)levelScoreAry[lev-1];
	}

	public static int getStarOfLevel(int lev){
		return (int)levelStarAry[lev-1];
	}

	/// <summary>
	/// Stores the current total from getHighScore under HIGHSCORES_&lt;index&gt; and, when submit
	/// is true, asks the platform to submit it.
	/// </summary>
	public static void  saveHighSore(int index,bool submit=true){
		
		PlayerPrefs.SetInt("HIGHSCORES_"+index, getHighScore(index));
		if(submit && GameInterface != null){
			
			if(Platform == GameConfig.ANDROID ){
				(GameInterface as AndroidInterface).SubmitScoreAuto(index);
			}

			else if( Platform == GameConfig.IPHONE){
				(GameInterface as IphoneInterface).SubmitScoreAuto(index);
			}

		} //存储得分历史记录
		
		
	}
	
	//tempHigh 用于排行榜上的记录只适用于setting.cs 只查看排行榜查看历史值到tempHigh中  clash模式的最高记录会被覆盖
	public static void saveHighSore(int index,int tempHigh,bool submit=true){
		
		
		// Only a value above the current total replaces it in HIGHSCORE and PlayerPrefs.
		// Submission happens either way, and any platform other than iPhone goes through the
		// Android interface.
		if(tempHigh> getHighScore(index)){
			
			HIGHSCORE[index]=tempHigh;
			PlayerPrefs.SetInt("HIGHSCORES_"+index, tempHigh);
			
		}
		if(submit && GameInterface != null){
			if(Platform == GameConfig.IPHONE){
				(GameInterface as IphoneInterface).SubmitScoreAuto(index);
			}else{
				(GameInterface as AndroidInterface).SubmitScoreAuto(index);
			}
			
		} //存储得分历史记录
		
		
	}
	
	/// <summary>
	/// Type 0 sums every level's score, so 100, 0 and 250 give 350; other types read the stored
	/// HIGHSCORES_&lt;index&gt;. HIGHSCORE only ever rises: a lower result returns the cached best,
	/// and a higher one replaces it and is saved. It needs InitAry and the score list to exist.
	/// </summary>
	public static int getHighScore(int index){

		int tmp=0;
		if((int)HighscoreType[index]==0){//如果index是0或者\1采用每一关保存的累积获取
			
			for(int i=0;i<LevelConfig.total_level;i++)
				tmp+=(int)levelScoreAry[i];
		}else{
			tmp=PlayerPrefs.GetInt("HIGHSCORES_"+index);
			
		}

		if (tmp > (int)HIGHSCORE[index]) {
			HIGHSCORE[index]=tmp;
			PlayerPrefs.SetInt("HIGHSCORES_"+index,tmp);
		}
		return (int)HIGHSCORE[index];
	}

	public static void  ShowLeaderBoard()
	{
		if(Platform == GameConfig.ANDROID){
			(GameInterface as AndroidInterface).ShowLeaderBoard();
		} else if( Platform == GameConfig.IPHONE){
			(GameInterface as IphoneInterface).ShowLeaderBoard();

		}


	}

	public static void ShowMoreGame()
	{
		if(Platform == GameConfig.ANDROID){
			
			(GameInterface as AndroidInterface).ShowMoreGame();

		} else if( Platform == GameConfig.IPHONE){
			(GameInterface as IphoneInterface).ShowMoreGame();
		}

	}



	//隐藏广告
	public static void HideAd()
	{
		if (IsDebug) {
			print ("HideAd");		
				}
		if(Platform == GameConfig.ANDROID ){
			(GameInterface as AndroidInterface).HideAd();
	
		}else if( Platform == GameConfig.IPHONE)
		{
			(GameInterface as IphoneInterface).HideAd();
		}
	}

	//显示广告
	public static void ShowAd()
	{
		if (IsDebug) {
			print ("ShowAd");
		}
		if(Platform == GameConfig.ANDROID ){
			(GameInterface as AndroidInterface).ShowAd();
		}else if( Platform == GameConfig.IPHONE)
		{
			(GameInterface as IphoneInterface).ShowAd();
		}
	}

	//显示插页广告
	public static void ShowInterstitial()
	{
		if(Platform == GameConfig.ANDROID ){
			(GameInterface as AndroidInterface).ShowInterstitial();
		}else if( Platform == GameConfig.IPHONE)
		{
			
			// Range(0,10) on integers yields 0 to 9, so InterAd_rate 3 shows the ad about 3 times
			// in 10; Android shows it on every call.
			if(UnityEngine.Random.Range(0,10) < InterAd_rate)
				(GameInterface as IphoneInterface).ShowInterstitial();
		}
	}

}
