/*
 * Level-select point that keeps its level id and sets the Animator's "unlock" flag when the id is
 * at most LevelConfig.unlock_level.
 */
using UnityEngine;

public class SelectPointBase : USprite {
	//关卡编号
	[HideInInspector] public int 	levelId;
	
	public Animator BackGrooud_Obj;
	[HideInInspector]	public GameControl Game;
	
	protected string Name = "Point";
	
	public void init(int levelid){
		this.levelId = levelid;
		if(levelId <= LevelConfig.unlock_level){
			BackGrooud_Obj.SetBool("unlock" , true);
		}
	}
	public void Dispose(){
		this.Game = null;
		base.Dispose ();
		Destroy(gameObject);
	}
}
