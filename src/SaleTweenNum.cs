/*
 * On each score change, pulses the target's scale from 1 up to 1.5 and back, two 0.3-second phases
 * run by a per-frame callback, after an optional start delay.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

public class SaleTweenNum : NumEffect {
	private float SaleCurTime;
	private float SaledoTime = 0.3f;
	private bool DoBack;
	private float SaleDelay;
	public SaleTweenNum(){
		Name = "SaleTweenNum";	
		DalayTime = 0.01f;
	}
	public void reInit(){
		base.reInit ();
	}
	public void init(GameScoreScript Target , int tScore , System.Collections.Hashtable Value){
		// When no delay is given, a random delay from 0 to 0.8 seconds spreads the start times of
		// several numbers.
		if(Value.ContainsKey("SaleDelay")){
			SaleDelay = (float)Value["SaleDelay"];
		}else{
			SaleDelay = UnityEngine.Random.Range (0f,0.8f);
		}
		base.init (Target , tScore , Value);
	}
	/// <summary>
	/// Stops any running pulse and resets the phase before restarting, so a new score restarts the
	/// pulse from scale 1.
	/// </summary>
	public void Change(System.Collections.Hashtable Value){
		this.score = (int)Value["Score"];
		this.ShowScore ();
		RemoveEnterFrame ();
		DoBack = false;
		SaleCurTime = 0f;
		onEnterFrame ("UpdateTween" , null);
	}
	public void UpdateTween(){
		//线性缩放
		if(SaleCurTime == 0f){
			SaleCurTime = Time.time;
		}
		float dt = Time.time - SaleCurTime;
		// After the delay passes, SaleDelay becomes 0 for good, so later calls to Change pulse
		// without waiting.
		if(SaleDelay > 0f){
			if(dt >= SaleDelay){
				SaleDelay = 0f;
				SaleCurTime = 0f;
			}
			return;
		}
		if(dt < SaledoTime){
			float scal = 1f;
			if(!DoBack){
				// For example, 0.15 seconds into a phase gives dt/0.3 = 0.5, so the scale is 1.25
				// on the way up and again on the way back.
				scal = 1f + linear (0f , 0.5f , dt / SaledoTime);
			}else{
				scal = 1f + linear (0.5f ,0f , dt / SaledoTime);
			}
			Target.transform.localScale = new Vector3(scal ,scal ,scal);
		}else if(!DoBack){
			SaleCurTime = 0f;
			DoBack = true;
		}else{
			Target.transform.localScale = new UnityEngine.Vector3(1f , 1f , 1f);
			RemoveEnterFrame();
		}
	
	}
	private float linear (float start , float end, float value)  {
		return Mathf.Lerp(start, end, value);	
	}
}
