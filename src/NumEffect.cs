/*
 * Holds a score and the GameScoreScript it belongs to. ShowScore writes that score to the display,
 * and reInit() sets it back to zero.
 */
using UnityEngine;
using System.Collections;

public class NumEffect : USprite {
	protected GameScoreScript Target;
	protected int score = 0;
	public string Name = "NumEffect";
	// Use this for initialization
	public void reInit(){
		score = 0;
	}
	public void init(GameScoreScript Target,int score, Hashtable Value){
		this.Target = Target;
		this.score = score;
	}
	public void Change(Hashtable Value){
	}
	public void reInit(int initScore){
	}
	public void ShowScore(){
		Target.setNumber(score);
	}
}
