/*
 * Drives one of two short animations for a pipe piece, then reports completion to the owning
 * MainPage. init takes a type code from 1 to 16. Codes 1–8 offset the object by 0.4 on each axis
 * and start a frame-counted spin of the clockwise and counterclockwise transform sets. Codes 9–16
 * keep the given position and start a timed slide of TargetMask's pivot from an off-centre value
 * back to 0.5. Whichever update method init hands to onEnterFrame runs until its end condition,
 * then calls RemoveEnterFrame and flowCompleted. tmp_time is shared by init and every update
 * method, and a zero value means no start time has been recorded yet.
 */
using UnityEngine;

public class MaskPipe : USprite
{
	[HideInInspector]
	public MainPage Game;
	/// <summary>
	/// Anchor point stored by init after any offset; Update1–8 derive the counterclockwise
	/// transforms' position from it.
	/// </summary>
	protected float xx = 0;
	protected float yy = 0;
	/// <summary>
	/// Duration in seconds of the pivot slide in Update9.
	/// </summary>
	private float RMTime = 0.4f;
	/// <summary>
	/// Start time of the current animation. 0 is a sentinel, so an update method that sees it only
	/// records Time.time on that call instead of animating.
	/// </summary>
	private float tmp_time = 0;
	
	private float cur_Angles = 0; //旋转角度的初始值
	private float end_Angles = 90; //旋转结束角度
	private float cha_Angles = 6; //每帧旋转角度
	public Transform[] clockwise;
	public Transform[] counterclockwise;
	
	public SpriteMask TargetMask;
	/// <summary>
	/// Start and end pivot values used by Update9. Each init branch overwrites one axis, and the
	/// other axis keeps 0.5 from these initializers, so its change is 0.
	/// </summary>
	private float init_pivot_x = 0.5f;
	private float init_pivot_y = 0.5f;
	private float end_pivot_x = 0.5f;
	private float end_pivot_y = 0.5f;
	/// <summary>
	/// Total change from init_pivot to end_pivot; Update9 scales it by elapsed time over RMTime.
	/// </summary>
	private float cha_pivot_x = 0f;
	private float cha_pivot_y = 0f;
	
	
	public void init(int Type,float xx,float yy,int dep)
	{
		tmp_time = Time.time;
		
		// Types 11 and 12 take the given sorting order only when Game.CheckDep reports false for
		// the unshifted position. Every other code, including unknown ones, always takes it.
		if(Type < 11 || Type > 12)
		{
			TargetMask.getRenderer().sortingOrder = dep;
		}
		else
		{
			if(!Game.CheckDep(xx,yy))
			{
				TargetMask.getRenderer().sortingOrder = dep;
			}
		}
		
		// Codes 1–8 shift the point diagonally by 0.4 before storing it. For type 1 at (2,3) the
		// object sits at (1.6,3.4), and Update1 later pins the counterclockwise transforms back at
		// (2,3). A code outside 1–16 matches no branch, so no update starts and flowCompleted is
		// never reached.
		if(Type == 1)
		{
			xx = xx - 0.4f;
			yy = yy + 0.4f;
			this.xx = xx;
			this.yy = yy;
			this.transform.position = new Vector3(xx,yy);
			onEnterFrame("Update1");
		}
		else if(Type == 2)
		{
			xx = xx - 0.4f;
			yy = yy + 0.4f;
			this.xx = xx;
			this.yy = yy;
			this.transform.position = new Vector3(xx,yy);
			onEnterFrame("Update2");
		}
		else if(Type == 3)
		{
			xx = xx + 0.4f;
			yy = yy - 0.4f;
			this.xx = xx;
			this.yy = yy;
			this.transform.position = new Vector3(xx,yy);
			onEnterFrame("Update3");
		}
		else if(Type == 4)
		{
			xx = xx + 0.4f;
			yy = yy - 0.4f;
			this.xx = xx;
			this.yy = yy;
			this.transform.position = new Vector3(xx,yy);
			onEnterFrame("Update4");
		}
		else if(Type == 5)
		{
			xx = xx + 0.4f;
			yy = yy + 0.4f;
			this.xx = xx;
			this.yy = yy;
			this.transform.position = new Vector3(xx,yy);
			onEnterFrame("Update5");
		}
		else if(Type == 6)
		{
			xx = xx + 0.4f;
			yy = yy + 0.4f;
			this.xx = xx;
			this.yy = yy;
			this.transform.position = new Vector3(xx,yy);
			onEnterFrame("Update6");
		}
		else if(Type == 7)
		{
			xx = xx - 0.4f;
			yy = yy - 0.4f;
			this.xx = xx;
			this.yy = yy;
			this.transform.position = new Vector3(xx,yy);
			onEnterFrame("Update7");
		}
		else if(Type == 8)
		{
			xx = xx - 0.4f;
			yy = yy - 0.4f;
			this.xx = xx;
			this.yy = yy;
			this.transform.position = new Vector3(xx,yy);
			onEnterFrame("Update8");
		}
		else if(Type == 9)//上右
		{
			// Types 9–16 keep the given position and differ only in which pivot axis starts at 1.5
			// or -0.5; all of them run Update9.
			this.xx = xx;
			this.yy = yy;
			this.transform.position = new Vector3(xx,yy);
			// x slides from 1.5 to 0.5, so cha_pivot_x is -1 and cha_pivot_y is 0.
			init_pivot_x = 1.5f;
			end_pivot_x = 0.5f;
			cha_pivot_x = end_pivot_x-init_pivot_x;
			cha_pivot_y = end_pivot_y-init_pivot_y;
			onEnterFrame("Update9");
		}
		else if(Type == 10)//上左
		{
			this.xx = xx;
			this.yy = yy;
			this.transform.position = new Vector3(xx,yy);
			init_pivot_x = -0.5f;
			end_pivot_x = 0.5f;
			cha_pivot_x = end_pivot_x-init_pivot_x;
			cha_pivot_y = end_pivot_y-init_pivot_y;
			onEnterFrame("Update9");
		}
		else if(Type == 11)//右上
		{
			this.xx = xx;
			this.yy = yy;
			this.transform.position = new Vector3(xx,yy);
			init_pivot_y = -0.5f;
			end_pivot_y = 0.5f;
			cha_pivot_x = end_pivot_x-init_pivot_x;
			cha_pivot_y = end_pivot_y-init_pivot_y;
			onEnterFrame("Update9");
		}
		else if(Type == 12)//右下
		{
			this.xx = xx;
			this.yy = yy;
			this.transform.position = new Vector3(xx,yy);
			init_pivot_y = 1.5f;
			end_pivot_y = 0.5f;
			cha_pivot_x = end_pivot_x-init_pivot_x;
			cha_pivot_y = end_pivot_y-init_pivot_y;
			onEnterFrame("Update9");
		}
		else if(Type == 13)//下右
		{
			this.xx = xx;
			this.yy = yy;
			this.transform.position = new Vector3(xx,yy);
			init_pivot_x = -0.5f;
			end_pivot_x = 0.5f;
			cha_pivot_x = end_pivot_x-init_pivot_x;
			cha_pivot_y = end_pivot_y-init_pivot_y;
			onEnterFrame("Update9");
		}
		else if(Type == 14)//下左
		{
			this.xx = xx;
			this.yy = yy;
			this.transform.position = new Vector3(xx,yy);
			init_pivot_x = 1.5f;
			end_pivot_x = 0.5f;
			cha_pivot_x = end_pivot_x-init_pivot_x;
			cha_pivot_y = end_pivot_y-init_pivot_y;
			onEnterFrame("Update9");
		}
		else if(Type == 15)//左下
		{
			this.xx = xx;
			this.yy = yy;
			this.transform.position = new Vector3(xx,yy);
			init_pivot_y = -0.5f;
			end_pivot_y = 0.5f;
			cha_pivot_x = end_pivot_x-init_pivot_x;
			cha_pivot_y = end_pivot_y-init_pivot_y;
			onEnterFrame("Update9");
		}
		else if(Type == 16)//左上
		{
			this.xx = xx;
			this.yy = yy;
			this.transform.position = new Vector3(xx,yy);
			init_pivot_y = 1.5f;
			end_pivot_y = 0.5f;
			cha_pivot_x = end_pivot_x-init_pivot_x;
			cha_pivot_y = end_pivot_y-init_pivot_y;
			onEnterFrame("Update9");
		}
	}
	
	/// <summary>
	/// This runs once per frame and turns by cha_Angles (6 degrees) each frame, so it is frame-rate
	/// bound. It reaches end_Angles (90) after 15 frames whatever the elapsed time.
	/// </summary>
	public void Update1()
	{
		if(tmp_time == 0)
		{
			tmp_time = Time.time;
			return;
		}
		// cur_Angles only counts the turn so far; the transforms are rotated by one step each
		// call.
		cur_Angles = cur_Angles + cha_Angles;
		for(int i=0; i<clockwise.Length; i++) 
		{
			Transform clock_trans = clockwise[i];
			// A negative z step turns this set clockwise. Update4, 6 and 8 use the same signs, and
			// Update2, 3, 5 and 7 use the reverse.
			clock_trans.Rotate(0,0,-cha_Angles);
		}
		for(int j=0; j<counterclockwise.Length; j++) 
		{
			Transform clock_trans1 = counterclockwise[j];
			clock_trans1.Rotate(0,0,cha_Angles);
			// Re-pinning on every call holds these transforms at the point passed to init, at z 0.
			clock_trans1.position = new Vector3(xx+0.4f,yy-0.4f,0);
		}
		// A 6-degree step divides 90 evenly, so this fires at exactly 90. Resetting tmp_time to 0
		// makes a restarted animation record a fresh start time.
		if(cur_Angles >= end_Angles)
		{
			tmp_time = 0;
			RemoveEnterFrame();
			flowCompleted();
		}
	}
	
	public void Update2()
	{
		if(tmp_time == 0)
		{
			tmp_time = Time.time;
			return;
		}
		cur_Angles = cur_Angles + cha_Angles;
		for(int i=0; i<clockwise.Length; i++) 
		{
			Transform clock_trans = clockwise[i];
			clock_trans.Rotate(0,0,cha_Angles);
		}
		for(int j=0; j<counterclockwise.Length; j++) 
		{
			Transform clock_trans1 = counterclockwise[j];
			clock_trans1.Rotate(0,0,-cha_Angles);
			// Same offset as Update1, because types 1 and 2 shift the anchor the same way.
			clock_trans1.position = new Vector3(xx+0.4f,yy-0.4f,0);
		}
		if(cur_Angles >= end_Angles)
		{
			tmp_time = 0;
			RemoveEnterFrame();
			flowCompleted();
		}
	}
	
	public void Update3()
	{
		if(tmp_time == 0)
		{
			tmp_time = Time.time;
			return;
		}
		cur_Angles = cur_Angles + cha_Angles;
		for(int i=0; i<clockwise.Length; i++) 
		{
			Transform clock_trans = clockwise[i];
			clock_trans.Rotate(0,0,cha_Angles);
		}
		for(int j=0; j<counterclockwise.Length; j++) 
		{
			Transform clock_trans1 = counterclockwise[j];
			clock_trans1.Rotate(0,0,-cha_Angles);
			// Types 3 and 4 shifted the anchor by +0.4,-0.4, so this places the transforms back at
			// the original point.
			clock_trans1.position = new Vector3(xx-0.4f,yy+0.4f,0);
		}
		if(cur_Angles >= end_Angles)
		{
			tmp_time = 0;
			RemoveEnterFrame();
			flowCompleted();
		}
	}
	
	public void Update4()
	{
		if(tmp_time == 0)
		{
			tmp_time = Time.time;
			return;
		}
		cur_Angles = cur_Angles + cha_Angles;
		for(int i=0; i<clockwise.Length; i++) 
		{
			Transform clock_trans = clockwise[i];
			clock_trans.Rotate(0,0,-cha_Angles);
		}
		for(int j=0; j<counterclockwise.Length; j++) 
		{
			Transform clock_trans1 = counterclockwise[j];
			clock_trans1.Rotate(0,0,cha_Angles);
			clock_trans1.position = new Vector3(xx-0.4f,yy+0.4f,0);
		}
		if(cur_Angles >= end_Angles)
		{
			tmp_time = 0;
			RemoveEnterFrame();
			flowCompleted();
		}
	}
	
	public void Update5()
	{
		if(tmp_time == 0)
		{
			tmp_time = Time.time;
			return;
		}
		cur_Angles = cur_Angles + cha_Angles;
		for(int i=0; i<clockwise.Length; i++) 
		{
			Transform clock_trans = clockwise[i];
			clock_trans.Rotate(0,0,cha_Angles);
		}
		for(int j=0; j<counterclockwise.Length; j++) 
		{
			Transform clock_trans1 = counterclockwise[j];
			clock_trans1.Rotate(0,0,-cha_Angles);
			// Reverses the +0.4,+0.4 shift of types 5 and 6.
			clock_trans1.position = new Vector3(xx-0.4f,yy-0.4f,0);
		}
		if(cur_Angles >= end_Angles)
		{
			tmp_time = 0;
			RemoveEnterFrame();
			flowCompleted();
		}
	}
	
	public void Update6()
	{
		if(tmp_time == 0)
		{
			tmp_time = Time.time;
			return;
		}
		cur_Angles = cur_Angles + cha_Angles;
		for(int i=0; i<clockwise.Length; i++) 
		{
			Transform clock_trans = clockwise[i];
			clock_trans.Rotate(0,0,-cha_Angles);
		}
		for(int j=0; j<counterclockwise.Length; j++) 
		{
			Transform clock_trans1 = counterclockwise[j];
			clock_trans1.Rotate(0,0,cha_Angles);
			clock_trans1.position = new Vector3(xx-0.4f,yy-0.4f,0);
		}
		if(cur_Angles >= end_Angles)
		{
			tmp_time = 0;
			RemoveEnterFrame();
			flowCompleted();
		}
	}
	
	public void Update7()
	{
		if(tmp_time == 0)
		{
			tmp_time = Time.time;
			return;
		}
		cur_Angles = cur_Angles + cha_Angles;
		for(int i=0; i<clockwise.Length; i++) 
		{
			Transform clock_trans = clockwise[i];
			clock_trans.Rotate(0,0,cha_Angles);
		}
		for(int j=0; j<counterclockwise.Length; j++) 
		{
			Transform clock_trans1 = counterclockwise[j];
			clock_trans1.Rotate(0,0,-cha_Angles);
			// Reverses the -0.4,-0.4 shift of types 7 and 8.
			clock_trans1.position = new Vector3(xx+0.4f,yy+0.4f,0);
		}
		if(cur_Angles >= end_Angles)
		{
			tmp_time = 0;
			RemoveEnterFrame();
			flowCompleted();
		}
	}
	
	public void Update8()
	{
		if(tmp_time == 0)
		{
			tmp_time = Time.time;
			return;
		}
		cur_Angles = cur_Angles + cha_Angles;
		for(int i=0; i<clockwise.Length; i++) 
		{
			Transform clock_trans = clockwise[i];
			clock_trans.Rotate(0,0,-cha_Angles);
		}
		for(int j=0; j<counterclockwise.Length; j++) 
		{
			Transform clock_trans1 = counterclockwise[j];
			clock_trans1.Rotate(0,0,cha_Angles);
			clock_trans1.position = new Vector3(xx+0.4f,yy+0.4f,0);
		}
		if(cur_Angles >= end_Angles)
		{
			tmp_time = 0;
			RemoveEnterFrame();
			flowCompleted();
		}
	}
	
	public void Update9()
	{
		if(tmp_time == 0)
		{
			tmp_time = Time.time;
			return;
		}
		float tmpnow = Time.time;
		float cha = tmpnow-tmp_time;
		// Past RMTime the pivot snaps to the exact end value, so the last frame never stops short
		// of 0.5.
		if(cha > RMTime)
		{
			tmp_time = 0;
			TargetMask.pivot=new Vector2(end_pivot_x,end_pivot_y);
			RemoveEnterFrame();
			flowCompleted();
		}
		else
		{
			// Linear progress from 0 to 1. For type 9 after 0.2 s it is 0.5, giving pivot x 1.5 +
			// (-1 × 0.5) = 1.0.
			float FrameSpeed = cha/RMTime;
			TargetMask.pivot=new Vector2(init_pivot_x+cha_pivot_x*FrameSpeed,init_pivot_y+cha_pivot_y*FrameSpeed);
		}
	}
	
	/// <summary>
	/// Called at the end of either animation kind to hand control back to MainPage through
	/// thatsrightEnd.
	/// </summary>
	public void flowCompleted()
	{
		Game.thatsrightEnd();
	}
	
	public void Dispose()
	{
		// References are dropped before base.Dispose, and the GameObject is destroyed last.
		counterclockwise = null;
		clockwise = null;
		Game = null;
		base.Dispose();
		Destroy(this.gameObject);
	}
}
