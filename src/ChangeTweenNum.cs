/*
 * Keeps the shown score and a TargetScore. reInit jumps straight to a value with no steps. init
 * reads the callback names and target from the Hashtable before handing over to NumEffect's init.
 * Change starts UpdateTween every frame, and UpdateTween removes itself once score reaches the
 * target.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Counts the shown number towards a new score by "add" each frame, after an optional delay,
/// sending updateCallback on each step and Callback at the end to CallbackTarget.
/// </summary>
public class ChangeTweenNum : NumEffect {
	private int TargetScore;
	private int AddNum = 1;
	private float Delay;
	private float StartTime;
	private string Callback;
	private string UpdateCallback;
	private GameObject CallbackTarget;
	
	public ChangeTweenNum(){
		Name = "ChangeTweenNum";
	}
	/// <summary>
	/// Removes any running per-frame update first, so a count still in progress cannot carry on
	/// past the new value.
	/// </summary>
	public void reInit(int initScore){
		RemoveEnterFrame();
		score = initScore;
		TargetScore = initScore;
		ShowScore();
	}
	public void init(GameScoreScript Target, int tScore, Hashtable Value){
		Callback = (string)Value["Callback"];
		UpdateCallback = (string)Value["updateCallback"];
		CallbackTarget = (GameObject)Value["CallbackTarget"];
		base.init(Target, tScore, Value);
	}
	public void Change(Hashtable Value){
		TargetScore = (int)Value["Score"];
		// An add of zero or less becomes 1, so the count always moves.
		AddNum = (int)Value["add"] > 0 ? (int)Value["add"] : 1;
		Delay = Value.Contains("delay") ? (float)Value["delay"] : 0f;
		StartTime = Time.time;
		onEnterFrame("UpdateTween", null);
	}
	public void UpdateTween(){
		if(Time.time - StartTime < Delay){
			return;
		}
		if(score < TargetScore){
			// Each step is clamped at the target: counting from 10 towards 25 with add 4 shows 14,
			// 18, 22, 25, then sends Callback and stops.
			score = score + AddNum > TargetScore ? TargetScore : score + AddNum;
		}else{
			// When score already equals TargetScore, this branch keeps it there, so one frame
			// shows it and Callback is sent at once.
			score = score - AddNum < TargetScore ? TargetScore : score - AddNum;
		}
		ShowScore();
		if(CallbackTarget != null && UpdateCallback != null){
			CallbackTarget.SendMessage(UpdateCallback, score);
		}
		if(score == TargetScore){
			RemoveEnterFrame();
			if(CallbackTarget != null && Callback != null){
				CallbackTarget.SendMessage(Callback);
			}
		}
	}
}
