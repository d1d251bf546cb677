/*
 * Shows one page of the level map at a time and slides between pages. OnInit creates a shared
 * parent, roadParent, and calls flipPage. flipPage finds the map holding a level through
 * getMapInfo and builds a new page of level thumbnails and road points under it. It then either
 * finishes at once or tweens roadParent sideways by one screen width. ChangePageComplete runs
 * after the slide: it destroys the old page, zeroes the positions, and may walk the You icon along
 * the road from the previous level to the current one. flipReady stays false from flipPage until
 * that work ends, so the flip buttons do nothing in between.
 */
using System.Collections;
using UnityEngine;
using System.Xml.Serialization;
using System;

public class LevelPage : PageInterface {
	
	public GameButton FeedBack;
	public GameButton FaceBook;
	public GameObject empty_link;
	public LevelSelectThume selectThume_link;
	public SelectPointBase selectPoint_link;
	public LevelIcon YouIcon_link;
	public GameObject PageLock_link;
	
	public GameButton flipPrev;
	public GameButton flipNext;
	public GameButton MenuButton;
	public GameObject TopMenu;
	float TopMenu_y = 3.66f;
	
	LevelIcon YouIconObject;
	GameObject roadParent;
	GameObject curentpageObject;
	GameObject beforepageObject;
	/// <summary>
	/// Thumbnails and road points in creation order, so an index into this list follows the road on
	/// the page.
	/// </summary>
	ArrayList SelectObj_ary;
	ArrayList BeforeSelectObj_ary;
	
	int map_id = -1;
	/// <summary>
	/// Ids of the first and last level on the shown map; both are 1-based.
	/// </summary>
	int start_id = -1;
	int end_id = -1;
	/// <summary>
	/// 1-based counts into SelectObj_ary taken right after adding the before and current level
	/// thumbnails; -1 means unset.
	/// </summary>
	int before_pos = -1;
	int current_pos = -1;
	
	bool nextEnable = false;
	bool prevEnable = false;
	bool flipReady = false;
	bool faceShow = false;
	public static int TmpLevel = 1;
	
	// Use this for initialization
	void Start () {
		flipPrev.addEventListener(UEvent.EVENT_MOUSE_UP,PrevPageHandle);
		flipNext.addEventListener(UEvent.EVENT_MOUSE_UP,NextPageHandle);
		MenuButton.addEventListener(UEvent.EVENT_MOUSE_UP,BackMenuHandle);
		MoveBy(flipPrev.transform, ScreenAdaptation.clip_height);
		MoveBy(flipNext.transform, ScreenAdaptation.clip_height);
		flipPrev.gameObject.SetActive(false);
		flipNext.gameObject.SetActive(false);
	}
	public void PrevPageHandle(){
		Control.Sound.PlaySound(GameConfig.ButtonClip,1,0);
		PrevPage();
	}
	public void NextPageHandle(){
		Control.Sound.PlaySound(GameConfig.ButtonClip,1,0);
		NextPage();
	}
	public void BackMenuHandle(){
		Control.Sound.PlaySound(GameConfig.ButtonClip,1,0);
		// Removed before navigating so that further taps on the menu button do nothing after the
		// first.
		MenuButton.removeEventListener(UEvent.EVENT_MOUSE_UP,BackMenuHandle);
		Hashtable Para = new Hashtable();
		Control.BackToPage(PAGE_INDEX-1,Para);
	}
	public void OnInit(GameControl game,int PAGE_INDEX,Hashtable Para){
		// Guards against a repeated OnInit building a second roadParent or adding the button
		// listeners twice.
		if(!init){
			init = true;
			OnInit(game,PAGE_INDEX);
			PageName = "LevelPage";
			Init();
			Control.FlowAdsObject.ShowFlowAds(400.0f,50.0f);
			FeedBack.addEventListener(UEvent.EVENT_MOUSE_UP,FeedBackHandle);
			FaceBook.addEventListener(UEvent.EVENT_MOUSE_UP,FaceBookHandle);
		}
	}
	void Init (){
		roadParent = (GameObject)Instantiate(empty_link);
		roadParent.transform.parent = this.transform;
		roadParent.name = "roadParent";
		flipPrev.gameObject.SetActive(true);
		flipNext.gameObject.SetActive(true);
		YouIconObject = (LevelIcon)Instantiate(YouIcon_link);
		YouIconObject.transform.parent = roadParent.transform;
		YouIconObject.gameObject.SetActive(false);
		flipPage("init");
	}
	
	void flipPage(string type){
		flipReady = false;
		// The outgoing page and its objects are parked in the before fields and stay visible
		// during the slide until ChangePageComplete destroys them.
		beforepageObject = curentpageObject;
		curentpageObject = null;
		BeforeSelectObj_ary = SelectObj_ary;
		SelectObj_ary = null;
		curentpageObject = (GameObject)Instantiate(empty_link);
		curentpageObject.transform.parent = roadParent.transform;
		SelectObj_ary = new ArrayList();
		string mapInfo = "";
		if(type.Equals("init")){
			mapInfo = getMapInfo(LevelConfig.current_level);
		}else if(type.Equals("next")){
			// The new page starts one screen to the right, and roadParent then tweens to
			// -Game_Width, which brings it to the centre. "prev" mirrors this on the left.
			curentpageObject.transform.position = new Vector3(CoordinateSystem.Game_Width,0,0);
			mapInfo = getMapInfo(end_id+1);
		}else if(type.Equals("prev")){
			mapInfo = getMapInfo(start_id-1);
			curentpageObject.transform.position = new Vector3(-CoordinateSystem.Game_Width,0,0);
		}
		// getMapInfo returns "map|start|end". With maps of 10 and 12 levels, level 13 gives
		// "1|11|22".
		string[] mapTmp = mapInfo.Split('|');
		map_id = int.Parse(mapTmp[0]);
		start_id = int.Parse(mapTmp[1]);
		end_id = int.Parse(mapTmp[2]);
		// For example, start_id 1 turns off the previous-page button.
		prevEnable = (start_id>1)?true:false;
		nextEnable = (end_id<LevelConfig.total_level)?true:false;
		
		ArrayList tmpAry = LevelConfig.map[map_id] as ArrayList;
		int colCount = tmpAry.Count;
		
		// Entry j of the map is a string of x|y pairs. The first pair places the thumbnail of
		// level start_id+j. The remaining pairs are road points toward the next level, so they are
		// inited with levelId+1.
		for(int j=0;j<colCount;j++){
			int levelId = start_id+j;
			if(levelId<=LevelConfig.total_level){
				string pointInfo = (string)tmpAry[j];
				string[] tmpPoint = pointInfo.Split('|');
				for (int k = 0; k < tmpPoint.Length; k += 2){
					float PointX = float.Parse(tmpPoint[k]);
					float PointY = float.Parse(tmpPoint[k + 1]);	
					if(k==0){
						LevelSelectThume tmp=(LevelSelectThume)Instantiate(selectThume_link);
						tmp.transform.parent = curentpageObject.transform;
						tmp.SetLocalPostion(
							CoordinateSystem.FlashXToUnityX(PointX),
							CoordinateSystem.FlashYToUnityY(PointY)  + ScreenAdaptation.clip_height*100
						);
						tmp.Game = Control;
						tmp.init(levelId);
						SelectObj_ary.Add(tmp);
						// The player has just cleared before_level, and current_level is the next
						// one on this page. The icon starts on before_level's thumbnail, and
						// before_pos marks where its walk begins.
						if(!faceShow && LevelConfig.before_level!=-1 && levelId==LevelConfig.before_level && LevelConfig.current_level-LevelConfig.before_level==1 && LevelConfig.current_level>=start_id && LevelConfig.current_level<=end_id){
							faceShow = true;
							before_pos = SelectObj_ary.Count;
							YouIconObject.gameObject.SetActive(true);
							YouIconObject.transform.localPosition = new Vector3(tmp.transform.position.x,tmp.transform.position.y+0.40f,0);
						}else if(!faceShow && levelId==LevelConfig.current_level){
							// Otherwise the icon sits straight on the current level: either the
							// step was not exactly one level, or the previous level lies on
							// another page.
							if(LevelConfig.current_level-LevelConfig.before_level!=1 || (LevelConfig.current_level-LevelConfig.before_level==1 && (LevelConfig.before_level<start_id || LevelConfig.before_level>end_id))){
								faceShow = true;
								YouIconObject.gameObject.SetActive(true);
								YouIconObject.transform.localPosition = new Vector3(tmp.transform.position.x,tmp.transform.position.y+0.40f,0);
							}
						}
						if(levelId==LevelConfig.current_level){
							current_pos = SelectObj_ary.Count;
						}
						// Stops after the last level's thumbnail, so no road points are placed
						// past the final level.
						if(levelId==LevelConfig.total_level && j<colCount){
							break;
						}
					}else if(k>0){
						SelectPointBase tmp=(SelectPointBase)Instantiate(selectPoint_link);
						tmp.transform.parent = curentpageObject.transform;
						tmp.SetLocalPostion(
							CoordinateSystem.FlashXToUnityX(PointX),
							CoordinateSystem.FlashYToUnityY(PointY)  + ScreenAdaptation.clip_height*100
						);
						tmp.Game = Control;
						tmp.init(levelId+1);
						SelectObj_ary.Add(tmp);
					}
				}
			}
		}
		flipPrev.gameObject.SetActive(prevEnable);
		flipNext.gameObject.SetActive(nextEnable);
		// A page whose first level is beyond unlock_level gets a lock overlay, pushed to z -2 so
		// it draws in front.
		if(start_id>LevelConfig.unlock_level){
			GameObject LockObj = (GameObject)Instantiate(PageLock_link);
			LockObj.transform.parent = curentpageObject.transform;
			LockObj.transform.localPosition = new Vector3(0,0+ScreenAdaptation.clip_height,LockObj.transform.localPosition.z);
			LockObj.transform.position = new Vector3(LockObj.transform.position.x,LockObj.transform.position.y,-2);
		}
		if(type.Equals("init")){
			ChangePageComplete();
		}else if(type.Equals("next")){
			// After 0.5 s, iTween calls ChangePageComplete on this object.
			iTween.MoveTo(roadParent.gameObject, iTween.Hash("x",-CoordinateSystem.Game_Width, "time",0.5f,"oncompletetarget",gameObject,"oncomplete","ChangePageComplete"));
		}else if(type.Equals("prev")){
			iTween.MoveTo(roadParent.gameObject, iTween.Hash("x",CoordinateSystem.Game_Width, "time",0.5f,"oncompletetarget",gameObject,"oncomplete","ChangePageComplete"));
		}
	}
	public void ChangePageComplete(){
		if(BeforeSelectObj_ary!=null){
			for(int j=0;j<BeforeSelectObj_ary.Count;j++){
				SelectPointBase pointObj = BeforeSelectObj_ary[j] as SelectPointBase;
				if(pointObj is LevelSelectThume){
					(pointObj as LevelSelectThume).Dispose();
				}else{
					pointObj.Dispose();
				}
			}
		}
		BeforeSelectObj_ary = null;
		if(beforepageObject!=null){
			Destroy(beforepageObject.gameObject);
			beforepageObject = null;
		}
		// roadParent at -Game_Width and the page at +Game_Width net to zero, so zeroing both keeps
		// the page in place. The icon, also under roadParent, is put back at the world position
		// saved here.
		Vector3 TmpYouPos = new Vector3(YouIconObject.transform.position.x,YouIconObject.transform.position.y,YouIconObject.transform.position.z);
		roadParent.transform.position = new Vector3(0,0,0);
		curentpageObject.transform.position = new Vector3(0,0,0);
		if(YouIconObject.gameObject.activeSelf){
			YouIconObject.transform.position = TmpYouPos;
		}
		if(!faceShow){
			YouIconObject.gameObject.SetActive(false);
		}
		if(before_pos!=-1 && current_pos!=-1 && faceShow){
			// The path runs from the before thumbnail to the current one. For example, before_pos
			// 3 and current_pos 6 read entries 2 through 5 into 4 points.
			Vector3[] point_ary = new Vector3[current_pos-before_pos+1];
			int point_index = 0;
			for(int j=before_pos-1;j<current_pos;j++){
				SelectPointBase pointObj = SelectObj_ary[j] as SelectPointBase;
				point_ary[point_index] = new Vector3(pointObj.transform.position.x,pointObj.transform.position.y+0.40f,0);
				point_index++;
			}
			YouIconObject.gameObject.transform.position = new Vector3(point_ary[0].x,point_ary[0].y,point_ary[0].z);
			// The icon waits 1 s, then moves at speed 2. Both the start and end callbacks come
			// back to this object.
			iTween.MoveTo (YouIconObject.gameObject, iTween.Hash ("path",point_ary,"speed",2,"delay",1,"onstarttarget",gameObject,"onstart","MoveYouIconStart","oncompletetarget",gameObject,"oncomplete","MoveYouIconComplete"));
		}else{
			before_pos = -1;
			current_pos = -1;
			flipReady = true;
			faceShow = false;
		}
	}
	public void MoveYouIconStart(){
		YouIconObject.SetLightGone(true);
	}
	public void MoveYouIconComplete(){
		before_pos = -1;
		current_pos = -1;
		faceShow = false;
		flipReady = true;
		YouIconObject.SetLightGone(false);
		// Recording current_level as before_level stops the walk from replaying on the next visit.
		LevelConfig.before_level = LevelConfig.current_level;
	}
	public void NextPage(){
		if(flipReady && nextEnable){
			flipPage("next");
		}
	}
	public void PrevPage(){
		if(flipReady && prevEnable){
			flipPage("prev");
		}
	}
	/// <summary>
	/// Builds consecutive level ranges from the map sizes and stops at the first range containing
	/// level. If none matches, map_id stays -1.
	/// </summary>
	string getMapInfo(int level){
		int map_id = -1;
		int StartLevelID = 0;
		int EndLevelID = 0;
		int mapTotal = LevelConfig.map.Count;
		for(int i=0;i<mapTotal;i++){
			ArrayList tmpAry = LevelConfig.map[i] as ArrayList;
			StartLevelID = EndLevelID + 1;
			EndLevelID = StartLevelID + tmpAry.Count - 1;
			if(level>=StartLevelID && level<=EndLevelID){
				map_id = i;
				break;
			}
		}
		string ret = map_id + "|" + StartLevelID + "|" + EndLevelID;
		return ret;
	}
	public string Get2AryObj(ArrayList tmpAry,int rowIndex,int colIndex){
		ArrayList rowAry = tmpAry[rowIndex] as ArrayList;
		// Concatenating with string.Empty turns the element into a string.
		return rowAry[colIndex]+ string.Empty;
	}
	/// <summary>
	/// Disposes the items of both pages and the icon, and removes the flip listeners. base.Dispose
	/// then clears Control and destroys this object.
	/// </summary>
	public void Dispose(){
		if(BeforeSelectObj_ary!=null){
			for(int j=0;j<BeforeSelectObj_ary.Count;j++){
				SelectPointBase pointObj = BeforeSelectObj_ary[j] as SelectPointBase;
				if(pointObj is LevelSelectThume){
					(pointObj as LevelSelectThume).Dispose();
				}else{
					pointObj.Dispose();
				}
			}
		}
		BeforeSelectObj_ary = null;
		if(SelectObj_ary!=null){
			for(int j=0;j<SelectObj_ary.Count;j++){
				SelectPointBase pointObj = SelectObj_ary[j] as SelectPointBase;
				if(pointObj is LevelSelectThume){
					(pointObj as LevelSelectThume).Dispose();
				}else{
					pointObj.Dispose();
				}
			}
		}
		SelectObj_ary = null;
		if(YouIconObject!=null){
			YouIconObject.Dispose();
			YouIconObject = null;
		}
		flipPrev.removeEventListener(UEvent.EVENT_MOUSE_UP,PrevPageHandle);
		flipNext.removeEventListener(UEvent.EVENT_MOUSE_UP,NextPageHandle);
		base.Dispose();
		Destroy(gameObject);
	}
}
