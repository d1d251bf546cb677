/*
 * Runs one pipe puzzle round per level on a board of 6 columns by 9 rows. NextLevel tears down the
 * previous board, parses the level's cell types into holder and shows the tip, whose closing
 * builds the pipes and starts the timer. Pressing PipeOk walks the water from cell (0,0) one pipe
 * at a time, drawing a mask segment for each and waiting for thatsrightEnd before the next step,
 * until a type 5 cell completes the level or a blocked cell ends it. Paused and isEnd gate input,
 * and each popup reports back through a handler that picks next level, replay or the previous
 * page.
 */
using UnityEngine;
using System.Collections;

public class MainPage : PageInterface {

	public GameTimer TimerObject;
	
	public USprite EmptySprite_link;
	
	public Pipe Pipe_link;
	
	public LevelTipScript Tip_link;
	public GameButton PauseButtom;
	private LevelTipScript TipObj;
	
	public PauseWin PauseWin_link;
	private PauseWin PauseWinObj;
	
	public GameOverWin OverWin_link;
	private GameOverWin OverWinObj;
	
	public LevelCompleteWin CompletedWin_link;
	private LevelCompleteWin CompletedWinObj;
	
	private ArrayList holder;
	private int off_x=40;
	private int off_y=106;
	/// <summary>
	/// row_num is the number of cells per row and col_num the number of rows: cell k sits at column
	/// k % 6 and row k / 6, giving 54 cells.
	/// </summary>
	private int row_num=6;
	private int col_num=9;
	private int	Pipe_width = 80;
	
	/// <summary>
	/// Holds 64 entries, one per pipe type, rotation and flow (4 of each); thatsright reads it to
	/// pick the mask prefab number.
	/// </summary>
	private ArrayList pipeflow=new ArrayList(new int[]{2,1,0,1,6,5,0,0,4,4,3,0,7,8,8,7,12,9,11,10,12,9,11,10,12,9,11,10,12,9,11,10,
		2,4,3,1,6,5,8,7,2,4,3,1,6,5,8,7,12,14,11,13,16,9,15,10,12,14,11,13,16,9,15,10});
	
	private ArrayList PipeAry;
	private ArrayList MaskAry;
	
	private USprite PipeParent;
	private USprite MaskPipeParent;
	
	/// <summary>
	/// Both start true so pause and PipeOk do nothing until CloseTipHandle starts the round;
	/// resuming clears only Paused, and isEnd is cleared only when a new round starts.
	/// </summary>
	private bool Paused=true;
	private bool isEnd=true;
	
	
	public GameButton PipeOk;
	public MaskPipe[] MaskPipe_link;
	
	/// <summary>
	/// Current cell of the water walk: s_x is the column, s_y the row.
	/// </summary>
	private int s_x;
	private int s_y;
	/// <summary>
	/// Direction of travel: flow 1 lowers s_y, 2 raises s_x, 3 raises s_y, 4 lowers s_x, as the
	/// type 4 cases in CheckPathPipe show.
	/// </summary>
	private int flow=3;
	
	/// <summary>
	/// dep counts down from 100 per drawn segment and msakAdd counts up from 100 in CheckDep;
	/// NextLevel resets both for each board.
	/// </summary>
	private int dep=100;
	private int msakAdd=100;
	private bool checkNext;
	
	void Start () {
		
		if (GameData.AdaptionMain) {
			Adaptation();
		}
	
	}
	
	
	public void Adaptation(){
		if(Adapted) {
			return;
		}
		Adapted = true;
		base.Adaptation();
		
	}
	
	public void OnInit(GameControl game, int PAGE_INDEX, Hashtable Para) { 
	// The init flag makes repeat calls no-ops; the music paused here is resumed in Dispose.
	if(!init) {
		this.PageName = "MainPage";
		init = true;
		OnInit(game, PAGE_INDEX);
		Control.Music.Pause();
		InitMainUI();
		NextLevel();
		}
	}
	
	
	private void InitMainUI(){
		TimerObject.init ();
		TimerObject.Game = this;
		PipeOk.addEventListener (UEvent.EVENT_MOUSE_UP, new EventHandlerFunction(PipeOkHandle));
		PauseButtom.addEventListener (UEvent.EVENT_MOUSE_UP, new EventHandlerFunction(PauseHandle));
	}
	/// <summary>
	/// Also serves replay: only LevelCompleteOut raises startLevel, so calling this after a game
	/// over rebuilds the same level.
	/// </summary>
	public void NextLevel(){
	
		dep=100;
		msakAdd=100;
		if(PipeAry!=null){
			for(int i=0;i<PipeAry.Count;i++){
				Pipe p=PipeAry[i] as Pipe;
				if(p!=null){
					p.Dispose();
					
				}
				
			}
			PipeAry=null;
		}
		if (PipeParent != null){
			Destroy (PipeParent.gameObject);
			PipeParent=null;
		}
		if(MaskAry!=null){
			for(int i=0;i<MaskAry.Count;i++){
				MaskPipe p=MaskAry[i] as MaskPipe;
				p.Dispose();
				
			}
			MaskAry=null;
		}
		if (MaskPipeParent != null){
			Destroy (MaskPipeParent.gameObject);
			MaskPipeParent=null;
		}
		
		
		holder = new ArrayList();
		PipeAry=new ArrayList();
		
		PipeParent=GameObject.Instantiate (EmptySprite_link) as USprite;
		PipeParent.transform.parent=this.transform;
		
		
		MaskPipeParent=GameObject.Instantiate (EmptySprite_link) as USprite;
		MaskPipeParent.transform.parent=this.transform;
		
		// startLevel is 1-based, and the string needs at least 54 comma-separated integers, one
		// per cell, because displaypipes reads holder[0] to holder[53].
		string curLevelData = GameConfig.levelData[GameConfig.startLevel-1] as string;
		string[] dataBits = curLevelData.Split(','); 
		for ( int i = 0; i < dataBits.Length; i++ ) 
		{
			holder.Add(int.Parse(dataBits[i]));
		}
		ShowLevelTip ();
	}
	
	private void ShowLevelTip(){
		this.Control.Sound.PlaySound (GameConfig.LevelTipClip);
		TipObj=GameObject.Instantiate(Tip_link) as LevelTipScript;
		TipObj.transform.parent=this.transform;
		TipObj.Game=this;
		TipObj.init (GameConfig.startLevel);
		
	}
	public void CloseTipHandle(){
		
		isEnd=false;
		Paused=false;
		GameData.HideAd ();
		TipObj.Dispose();
		TipObj=null;
		displaypipes();
		TimerObject.reinit();
		TimerObject.start (45,1000,45);
	}
	
	public void PauseHandle(){
		if(Paused==false&&isEnd==false){
			this.Control.Sound.PlaySound (GameConfig.ButtonClip);
			Paused=true;
			TimerObject.pause();
			HidePipe();
			ShowPauseWins();
		}
		
	}
	
	
	private void ShowPauseWins(){
		GameData.ShowAd ();
		PauseWinObj=GameObject.Instantiate(PauseWin_link) as PauseWin;
		PauseWinObj.transform.parent=this.transform;
		PauseWinObj.Game=this;
		PauseWinObj.init ();
	}
	
	/// <summary>
	/// Any type other than "Resume" or "Menu" only closes the window and leaves the round paused.
	/// </summary>
	public void PauseWinCloseHandle(string Type){
		PauseWinObj.Dispose();
		PauseWinObj=null;
		if(Type.Equals ("Resume")){
			GameData.HideAd ();
			ShowPipe();
			Paused=false;
			TimerObject.unPause();
		}else if(Type.Equals ("Menu")){
			Hashtable Para=new Hashtable();
			Control.BackToPage(PAGE_INDEX-1, Para);
		}
	}
	
	
	private void ShowPipe(){
		PipeParent.alpha=1;
	}
	
	private void HidePipe(){
		PipeParent.alpha=0;
	}
	
	public bool CanPressPipe(){
		if(isEnd==true||Paused==true){
			return false;
		}else{
			return true;
		}
	}
	
	/// <summary>
	/// PipeAry keeps one slot per cell, with null for empty cells. CheckPathPipe indexes it as
	/// s_x + s_y*row_num.
	/// </summary>
	private void displaypipes(){
		// Example: k=13 gives row 2 and column 1, so the pipe is placed at (40+80, 106+160) =
		// (120, 266).
		int _num = row_num * col_num;
		for(int k=0;k<_num;k++){
			int type=(int)holder[k];
			if(type>0){
				Pipe pipe=GameObject.Instantiate(this.Pipe_link) as Pipe;
				pipe.transform.parent=PipeParent.transform;
				pipe.typeofpipe=type;
				pipe.Game=this;
				pipe.init();
				int row = Mathf.FloorToInt(k/row_num);
				int column = k - row*row_num;
				pipe.SetFlashPostion(off_x+column*Pipe_width,off_y+row*Pipe_width);
				PipeAry.Add(pipe);
			} else{
				PipeAry.Add(null);
			}
			
		}
	}
	
	/// <summary>
	/// Sets isEnd at once, so the path is checked once per round; the walk always enters cell (0,0)
	/// with flow 3.
	/// </summary>
	public void PipeOkHandle(){
		if(Paused==false&&isEnd==false){
			this.Control.Sound.PlaySound (GameConfig.RunClip);
			Paused=true;
			isEnd=true;
			TimerObject.pause();
			s_x=0;
			s_y=0;
			flow=3;
			checkNext=false;
			MaskAry=new ArrayList();
			CheckPathPipe();
		}
	}
	
	/// <summary>
	/// Called after CheckPathPipe has set the new flow but before it moves s_x/s_y, so the mask is
	/// drawn on the current cell and the lookup uses the outgoing flow. Example: type 3, dir 2, new
	/// flow 4 gives index 2*16+1*4+3=39. Each segment gets a dep one lower than the one before.
	/// </summary>
	private void thatsright(int pipetype,int pipedir){
		dep--;
		int index=(pipetype-1)*16+(pipedir-1)*4+flow-1;
		int typeAdd=(int)pipeflow[index];
		MaskPipe mark=GameObject.Instantiate (MaskPipe_link[typeAdd-1]) as MaskPipe;
		mark.Game=this;
		mark.transform.parent=MaskPipeParent.transform;
		
		mark.init (typeAdd,CoordinateSystem.FlashXToUnityX (off_x+s_x*Pipe_width)/100f,CoordinateSystem.FlashYToUnityY(off_y+s_y*Pipe_width)/100f,dep);
		MaskAry.Add (mark);
	}
	/// <summary>
	/// Clearing checkNext first makes extra calls no-ops, so the walk moves at most one cell per
	/// drawn segment.
	/// </summary>
	public void thatsrightEnd(){
		if(checkNext==true){
			checkNext=false;
			CheckPathPipe();
		}
	}
	
	/// <summary>
	/// Returns true when some mask's position equals (xx, yy) exactly, as floats. When there are at
	/// least two masks, it also raises msakAdd and gives the newest mask's TargetMask that sorting
	/// order, higher than any order handed out before on this board.
	/// </summary>
	public bool CheckDep(float xx,float yy){
		bool NeedDepUp=false;
		for(int i=0;i<MaskAry.Count;i++){
			MaskPipe mp= MaskAry[i] as MaskPipe;
			if (mp.transform.position.x ==xx){ 
				if(mp.transform.position.y==yy){
					NeedDepUp=true;
					if(MaskAry.Count-1>0){
						msakAdd++;
						(MaskAry[MaskAry.Count-1] as MaskPipe).TargetMask.getRenderer().sortingOrder=msakAdd;
					}
					break;
				}
			}
		}
		return NeedDepUp;
	}
	
	//从右边 开始检查  检查余下的连接关系  如果到达终点 则说明成功，如果到达其他点则说明失败。
	private void CheckPathPipe(){
		
		checkNext=false;
		int blocked=1;
		int type=0;
		Pipe pipe=null;
		int index=s_x+s_y*row_num;
		int dir=0;
		// Leaving the grid gives pipe=null and type=0, which counts as blocked. s_x is tested by
		// itself because a sideways step off the board would otherwise wrap: s_x=6, s_y=0 gives
		// index 6, column 0 of row 1.
		if(s_x<0||s_x>=row_num||index>=row_num*col_num||index<0){
			pipe=null;
		}else{
			type=(int)holder[index];
			if(PipeAry[index]!=null){
				pipe=PipeAry[index] as Pipe;
				dir=pipe.dir;
			}
		}
		
		
		// flow 1 to 4 is the incoming direction. Each pipe type and rotation either moves the
		// water to a neighbouring cell with a new flow, or leaves blocked=1, which ends the walk
		// as a failure.
		if(pipe!=null){
			if(flow==1){
				if(type==1){
					
					if(dir==3){
						flow=2;
						blocked=0;
						thatsright(type,dir);
						s_x+=1;
					}else if(dir==4){
						flow=4;
						blocked=0;
						thatsright(type,dir);
						s_x-=1;
					}
					
				}
				
				if(type==2){
					if(dir==2||dir==4){
						flow=1;
						blocked=0;
						thatsright(type,dir);
						s_y-=1;
					}
						
				}
					
				if(type==3){
					if(dir==1||dir==3){
						flow=2;
						blocked=0;
						thatsright(type,dir);
						s_x+=1;
					}else if (dir==2||dir==4){
						flow=4;
						blocked=0;
						thatsright(type,dir);
						s_x-=1;
					}
				}
						
				if(type==4){
					flow=1;
					blocked=0;
					thatsright(type,dir);
					s_y-=1;
				}
						
					
			}else if(flow==2){
				if(type==1){
					if(dir==1){
						flow=1;
						blocked=0;
						thatsright(type,dir);
						s_y-=1;
					}else if(dir==4){
						flow=3;
						blocked=0;
						thatsright(type,dir);
						s_y+=1;
					}
				}
						
				if(type==2){
					if(dir==1||dir==3){
						flow=2;
						blocked=0;
						thatsright(type,dir);
						s_x+=1;
					}	
				}
						
				if(type==3){
					if(dir==1||dir==3){
						flow=1;
						blocked=0;
						thatsright(type,dir);
						s_y-=1;
					}else if(dir==2||dir==4){
						flow=3;
						blocked=0;
						thatsright(type,dir);
						s_y+=1;
					}
				}
						
				if(type==4){
					flow=2;
					blocked=0;
					thatsright(type,dir);
					s_x+=1;
				}	
						
			}else if(flow==3){
				if(type==1){
					if(dir==1){
						flow=4;
						blocked=0;
						thatsright(type,dir);
						s_x-=1;
					}else if(dir==2){
						flow=2;
						blocked=0;
						thatsright(type,dir);
						s_x+=1;
					}
				}
						
				if(type==2){
					if(dir==2||dir==4){
						flow=3;
						blocked=0;
						thatsright(type,dir);
						s_y+=1;
					}
				}
						
				if(type==3){
					if(dir==1||dir==3){
						flow=4;
						blocked=0;
						thatsright(type,dir);
						s_x-=1;
					}else if(dir==2||dir==4){
						flow=2;
						blocked=0;
						thatsright(type,dir);
						s_x+=1;
					}
				}
						
				if(type==4){
					flow=3;
					blocked=0;
					thatsright(type,dir);
					s_y+=1;
				}
						
			}else if(flow==4){
				if(type==1){
					if(dir==2){
						flow=1;
						blocked=0;
						thatsright(type,dir);
						s_y-=1;
					}else if(dir==3){
						flow=3;
						blocked=0;
						thatsright(type,dir);
						s_y+=1;
					}
				}
						
				if(type==2){
					if(dir==1||dir==3){
						flow=4;
						blocked=0;
						thatsright(type,dir);
						s_x-=1;
					}
				}
						
				if(type==3){
					if(dir==1||dir==3){
						flow=3;
						blocked=0;
						thatsright(type,dir);
						s_y+=1;
					}else if(dir==2||dir==4){
						flow=1;
						blocked=0;
						thatsright(type,dir);
						s_y-=1;
					}
				}
						
				if(type==4){
					flow=4;
					blocked=0;
					thatsright(type,dir);
					s_x-=1;
				}
						
			}
		}else{
			blocked=1;
		}
		// type 5 is tested before blocked, so reaching a type 5 cell completes the level even
		// though no flow branch above matches it. Otherwise a successful step only sets checkNext,
		// and the next cell is tested when thatsrightEnd is called.
		if(type==5){
			blocked=0;
			LevelComplete();
		}else{
			if(blocked>0){
				PathErrorHandle();
			}else{
				if(pipe==null){
					CheckPathPipe();
				}else{
					checkNext=true;
				}
			}
		}
	}	
	
	private void PathErrorHandle(){
		TimerObject.stopTime();
		
		Paused=true;
		isEnd=true;
		
		ShowGmaOverWin("GameOver");
		
	}
	
	private void LevelComplete(){
		this.Control.Sound.PlaySound (GameConfig.LevelClearClip);
		TimerObject.pause();
		Paused=true;
		isEnd=true;
		ShowLevelCompleted();
	}
	
	//Display Level Completed 
	private void ShowLevelCompleted(){
		
		GameData.ShowAd();
		CompletedWinObj=GameObject.Instantiate(CompletedWin_link) as LevelCompleteWin;
		CompletedWinObj.transform.parent=this.transform;
		CompletedWinObj.Game=this;
		GameData.SaveLeveStarAndScore(GameConfig.startLevel,TimerObject.getStarNum(),0);
		CompletedWinObj.init(GameConfig.startLevel, TimerObject.getStarNum());
	}
	
	/// <summary>
	/// startLevel rises only while another level exists: when it equals LevelConfig.total_level,
	/// "next" returns to the previous page just like "menu".
	/// </summary>
	public void LevelCompleteOut(string Type){
		CompletedWinObj.Dispose();
		CompletedWinObj=null;
		if(Type.Equals ("menu")){
			Hashtable Para=new Hashtable();
			Control.BackToPage(PAGE_INDEX-1, Para);
		}else if(Type.Equals ("next")){
			if (GameConfig.startLevel + 1<= LevelConfig.total_level) {
				GameConfig.startLevel++;
				NextLevel();
			} else {
				Hashtable Para=new Hashtable();
				Control.BackToPage(PAGE_INDEX-1,Para	);
			}
			
		}
	}
	
	//Game over
	
	public void timeOutHandle(){
		TimerObject.stopTime();
		Paused=true;
		isEnd=true;
		HidePipe();
		ShowGmaOverWin("timeout");
	}
	
	private void ShowGmaOverWin(string Type){
		GameData.ShowAd();
		this.Control.Sound.PlaySound (GameConfig.GameOverClip);
		OverWinObj=GameObject.Instantiate(OverWin_link) as GameOverWin;
		OverWinObj.transform.parent=this.transform;
		OverWinObj.Game=this;
		OverWinObj.init(Type);
	}
	
	public void GameOverWinout(string Type){
		OverWinObj.Dispose();
		OverWinObj=null;
		// "replay" calls NextLevel without changing startLevel, so the same level restarts with a
		// fresh board and tip.
		if(Type.Equals ("replay")){
			NextLevel();
		}else if(Type.Equals ("menu")){
			Hashtable Para=new Hashtable();
			Control.BackToPage(PAGE_INDEX-1, Para);
		}
	}
	
	public void ClearMain(){
		if(PipeAry!=null){
			for(int i=0;i<PipeAry.Count;i++){
				Pipe p=PipeAry[i] as Pipe;
				if(p!=null){
					p.Dispose();
					
				}
				
			}
			PipeAry=null;
		}
		if (PipeParent != null){
			Destroy (PipeParent.gameObject);
			PipeParent=null;
		}
		if(MaskAry!=null){
			for(int i=0;i<MaskAry.Count;i++){
				MaskPipe p=MaskAry[i] as MaskPipe;
				p.Dispose();
				
			}
			MaskAry=null;
		}
		if (MaskPipeParent != null){
			Destroy (MaskPipeParent.gameObject);
			MaskPipeParent=null;
		}
		
		if (TimerObject != null) {
			TimerObject.Dispose();
			TimerObject=null;
		}
		
		
	}
	
	public void Dispose() {
		Control.Music.Resume();
		ClearMain();
		base.Dispose();
		Destroy(this.gameObject);		
	}
	
}
