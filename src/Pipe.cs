/*
 * Represents one pipe tile that shows a prefab chosen by type and, for types 1–3, turns in
 * 90-degree steps when tapped. dir holds the facing from 1 to 4. JumpTo either snaps BG to that
 * facing or starts UpdateAnimhandle, which tweens the rotation over RTime and blocks taps until it
 * finishes. Types 4 and above stay at dir 1 and ignore taps.
 */
using UnityEngine;

public class Pipe : USprite
{
	public MainPage Game;
	public GameObject[] bg;
	private int _typeofpipe;
	/**
	 *type = 1 大圆型
	 *type = 2 中圆型
	 *type = 3 小圆型
	 *type = 4 直线型
	 *type = 5 -型
	 *type = 6 8字型
	 *type = 7 大圆型 no import
	 */
	
	public int typeofpipe
	{
		set
		{
			// Only a changed value rebuilds BG. The value indexes bg from 1, so it must be between
			// 1 and bg.Length.
			if(value != _typeofpipe)
			{
				_typeofpipe = value;
				if(BG != null)
				{
					Destroy(BG.gameObject);
					BG = null;
				}
				BG = Instantiate(bg[_typeofpipe-1]) as GameObject;
				BG.transform.parent = transform;
			}
		}
	
		get
		{
			return _typeofpipe;
		}
	
	}
	private GameObject BG;
	//1:UP => 2:right => 3:down => 4:left
	
	[HideInInspector]
	public int dir;
	
	private bool CanPress;
	
	private float tmp_time = 0;
	private float RTime = 0.3f; //流程动画所用的时间
	private float cur_Angles = 0; //旋转角度的初始值
	private float end_Angles = 0; //旋转结束角度
	private float cha_Angles = 0;
	
	
	public void init()
	{
		// The int overload of Random.Range excludes 5, giving 1–4.
		dir = Random.Range(1,5);
		if(typeofpipe>3){
			dir = 1;
		}
		
		// dir 1 already matches the prefab's zero rotation, so only other facings need a snap.
		if(typeofpipe < 4 && dir > 1)
		{
			JumpTo(false);
		}
		CanPress = true;
	}
	
	public void JumpTo(bool tween)
	{
		if(typeofpipe < 4)
		{
			if(!tween)
			{
				if(dir == 2)
				{
					BG.transform.eulerAngles = new Vector3(0,0,-90);
				}else if(dir == 3)
				{
					BG.transform.eulerAngles = new Vector3(0,0,-180);
				}else if(dir == 4)
				{
					BG.transform.eulerAngles = new Vector3(0,0,90);
				}else if(dir == 1)
				{
					BG.transform.eulerAngles = new Vector3(0,0,0);
				}
				return;
			}else{
				CanPress = false;
				if(dir == 2)
				{
					// Each step starts at the previous facing's angle and turns -90; dir 4 starts
					// at 180, the same facing as -180.
					cur_Angles = 0;
					end_Angles = -90;
				}else if(dir == 3)
				{
					cur_Angles = -90;
					end_Angles = -180;
				}else if(dir == 4)
				{
					cur_Angles = 180;
					end_Angles = 90;
				}else if(dir == 1)
				{
					cur_Angles = 90;
					end_Angles = 0;
				}
				
				tmp_time = Time.time;
				cha_Angles = end_Angles-cur_Angles;
				onEnterFrame("UpdateAnimhandle");
				
			}
		}
		
	}
	
	public void UpdateAnimhandle()
	{
		if(tmp_time == 0)
		{
			tmp_time = Time.time;
			return;
		}
		var tmpnow = Time.time;
		float cha = tmpnow-tmp_time;
		if(cha > RTime)
		{
			tmp_time = 0;
			CanPress = true;
			BG.transform.eulerAngles = new Vector3(0,0,cur_Angles+cha_Angles);
			RemoveEnterFrame();
		}else{
			// For dir 3 at 0.15 s, FrameSpeed is 0.5 and the angle is -90 + (-90 × 0.5) = -135.
			float FrameSpeed = cha/RTime;
			BG.transform.eulerAngles = new Vector3(0,0,cur_Angles+cha_Angles*FrameSpeed);
		}
	}
	
	void OnMouseDown()
	{
		// Taps are ignored for fixed types, during a rotation, or when MainPage disallows them.
		if(typeofpipe > 3 || !CanPress || !Game.CanPressPipe()){
			return;
		}
		Game.Control.Sound.PlaySound(GameConfig.RotateClip,1,0);
		dir = dir + 1;
		if(dir == 5){
			dir = 1;
		}
		JumpTo(true);
	}
	
	public void Dispose(){
		base.Dispose();
		Destroy(this.gameObject);
	}
}
