/*
 * Runs a countdown with a three-star rating and a mask-based progress bar. init must run before
 * start: it clones the IntervalTimer prefab and the fire effect. start schedules UpdateTimeHandler
 * every timeSpeed/1000 seconds. Each tick lowers _timer by one and relights the stars from the
 * ratio of remaining time to allTime. The tick that finds the count already at zero calls
 * Game.timeOutHandle. updateBar, registered through onEnterFrame, eases the mask pivot toward the
 * elapsed fraction and moves the fire effect with it. pause and unPause freeze both the ticks and
 * the bar.
 */
using UnityEngine;

public class GameTimer : USprite {
	[HideInInspector]
	public MainPage Game;
	public Animator Star1,Star2,Star3;
	private bool star1_light=true;
	private bool star2_light=true;
	private bool star3_light=true;
	public GameObject TimeFire_link;
	public IntervalTimer TimerLink;
	private IntervalTimer UpdateTimer;
	private float _timer;
	private float timerStep;
	private float allTime;
	private bool _isPause;
	private bool TimeOver;
	private GameObject TimeFireObj;
	public SpriteMask MaskObject;
	private float init_pivot=0.5f;
	private float end_pivot=1.5f;
	
	/// <summary>
	/// The fire sits at fire_end_x when the bar is full. It moves left by fire_cha_x (2.1) per unit
	/// of pivot offset, so it reaches fire_init_x at an offset of 1.
	/// </summary>
	private float fire_init_x=-0.98f;
	private float fire_end_x=1.12f;
	private float fire_cha_x;
	
	public float timer{
		get{
			return _timer;
		}
	}
	private int _starNum=3;
	public void init () {
		fire_cha_x=fire_end_x-fire_init_x;
		UpdateTimer=Object.Instantiate(TimerLink) as IntervalTimer;
        UpdateTimer.transform.parent = transform;
        UpdateTimer.name = "Timer_" + IntervalTimer.ID;
        UpdateTimer.ClearInterval();
		
		
		TimeFireObj=Object.Instantiate(TimeFire_link) as GameObject;
		TimeFireObj.transform.parent=transform;
		TimeFireObj.GetComponent<Renderer>().sortingLayerName="Effect";
		TimeFireObj.transform.position=new Vector3(fire_end_x,transform.position.y,0);
	}
	public void reinit(){
		_starNum=3;
		star3_light=true;
		this.Star3.SetBool("Light",star3_light);
		star2_light=true;
		this.Star2.SetBool("Light",star2_light);
		star1_light=true;
		this.Star1.SetBool("Light",star1_light);
	}
	/// <summary>
	/// TimeOver makes the unPause below skip resuming the interval. Only the bar keeps animating
	/// toward empty.
	/// </summary>
	public void TimerPerToZero(){
		TimeOver=true;
		_timer=0;
		this.unPause();
	}
	/// <summary>
	/// timeSpeed is in milliseconds, so 1000 gives one tick per second, and _timer counts ticks.
	/// stopTime zeroes _timer, so it has to run before startTime is stored.
	/// </summary>
	public void start(float startTime,float timeSpeed,float allTime) {
		TimeOver=false;
		stopTime();
		_timer=startTime;
		timerStep=timeSpeed/1000;
		this.allTime=allTime;
		_isPause=false;
		RemoveEnterFrame();
		onEnterFrame("updateBar",null);
		UpdateTimer.ClearInterval();
		UpdateTimer.StartIntervalLoop("UpdateTimeHandler", null, gameObject, this.timerStep, 0);
	}

	/// <summary>
	/// The zero check comes before the decrement. Starting at 3, the ticks give 2, 1 and 0, and the
	/// fourth tick calls timeOutHandle. Each star's "Light" bool is only sent when it changes.
	/// </summary>
	private void UpdateTimeHandler() {
		if (this._timer == 0) {
			UpdateTimer.ClearInterval();
			this.Game.timeOutHandle();
		}
		else{
			this._timer--;
		}
		// Example: 30 ticks left of 60 gives 0.5. Each GameConfig threshold must be strictly
		// exceeded to keep that star.
		float per=this._timer/this.allTime;
		if(per>GameConfig.Star3_percent){
			this._starNum=3;
			if(!star3_light){
				star3_light=true;
				this.Star3.SetBool("Light",star3_light);
			}
			if(!star2_light){
				star2_light=true;
				this.Star2.SetBool("Light",star2_light);
			}
			if(!star1_light){
				star1_light=true;
				this.Star1.SetBool("Light",star1_light);
			}
		}else if(per>GameConfig.Star2_percent){
			this._starNum=2;
			if(star3_light){
				star3_light=false;
				this.Star3.SetBool("Light",star3_light);
			}
			if(!star2_light){
				star2_light=true;
				this.Star2.SetBool("Light",star2_light);
			}
			if(!star1_light){
				star1_light=true;
				this.Star1.SetBool("Light",star1_light);
			}
		}else if(per>GameConfig.Star1_percent){
			this._starNum=1;
			if(star3_light){
				star3_light=false;
				this.Star3.SetBool("Light",star3_light);
			}
			if(star2_light){
				star2_light=false;
				this.Star2.SetBool("Light",star2_light);
			}
			if(!star1_light){
				star1_light=true;
				this.Star1.SetBool("Light",star1_light);
			}
		}else{
			this._starNum=0;
			if(star3_light){
				star3_light=false;
				this.Star3.SetBool("Light",star3_light);
			}
			if(star2_light){
				star2_light=false;
				this.Star2.SetBool("Light",star2_light);
			}
			if(star1_light){
				star1_light=false;
				this.Star1.SetBool("Light",star1_light);
			}
		}
	}
	/// <summary>
	/// Each call closes 10% of the gap between the pivot offset and the elapsed fraction. With half
	/// the time gone and offset 0, the pivot becomes 0.55, then 0.595.
	/// </summary>
	private void updateBar(){
		if(this._isPause){
			return;
		}
		float per=1-this._timer/this.allTime;
		float cha=(this.MaskObject.pivot.x-this.init_pivot);
		float s=(per-cha)*0.1f;
		this.MaskObject.pivot=new Vector2(this.MaskObject.pivot.x+s , this.init_pivot);
		this.TimeFireObj.transform.position=new Vector3(fire_end_x-fire_cha_x*(this.MaskObject.pivot.x-this.init_pivot) , transform.position.y , 0);
	}
	/// <summary>
	/// Clamped to allTime, so the bar and the star ratio never go above full.
	/// </summary>
	public void addTime(float time){
		this._timer+=time;
		if(this._timer>this.allTime){
			this._timer=this.allTime;
		}
	}
	public void subTime(float time){
		this._timer-=time;
		if(this._timer<0){
			this._timer=0;
		}
	}
	public int getStarNum(){
		return this._starNum;
	}
	/// <summary>
	/// Also drops the updateBar registration, so the bar stops until the next start.
	/// </summary>
	public void stopTime() {
		_timer=0;
		RemoveEnterFrame();
		if (UpdateTimer != null) {
			UpdateTimer.ClearInterval();
		}
	}
	/// <summary>
	/// Does nothing before init, when UpdateTimer does not exist yet.
	/// </summary>
	public void pause(){
		if(UpdateTimer!=null){
			_isPause=true;
			UpdateTimer.PauseTimer();
		}
	}
	
	public void unPause(){
		if(UpdateTimer!=null){
			_isPause=false;
			if(!TimeOver){
				UpdateTimer.ResumeTimer();
			}
		}
	}
	/// <summary>
	/// Truncates, so 2.7 remaining ticks report as 2.
	/// </summary>
	public int getLefTime(){
		return (int)_timer;
	}
}
