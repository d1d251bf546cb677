/*
 * Thumbnail for one level on the map page. Locked levels show a lock and cannot be clicked;
 * unlocked levels show their number, earned stars and best score. A tap shakes the thumbnail and,
 * when the shake ends, passes the level id to Game.LevelSelectHandle.
 */
using UnityEngine;
using System.Xml.Serialization;

public class LevelSelectThume : SelectPointBase {
	public GameScoreScript levelNum;
	public GameScoreScript ScoreNum;
	public GameObject ScoreBG;
	public GameObject slock;
	public Animator star1;
	public Animator star2;
	public Animator star3;
	// Use this for initialization
	void Start () {
	}
	public void init(int levelid){
		Name = "Name";
		base.init(levelid);
		// Turning off the collider keeps OnMouseDown from ever firing for a locked level.
		if(levelId>LevelConfig.unlock_level){
			GetComponent<Collider2D>().enabled = false;
			slock.SetActive(true);
			ScoreBG.SetActive(false);
		}else{
			levelNum.init();
			levelNum.setNumber(levelId);
			ScoreNum.init();
			setStarValue();
			setScoreValue();
			if(levelid==LevelConfig.current_level){
				// The current level's thumbnail sets DalayTime to 1.5 and then registers
				// UpdateAnim through onEnterFrame; Dispose removes it again.
				DalayTime = 1.5f;
				onEnterFrame("UpdateAnim",null);
			}
		}
	}
	public void UpdateAnim(){
		iTween.ShakeScale(gameObject, iTween.Hash("amount",new Vector3(0.25f,0.25f,0.0f), "time",0.2f));
	}
	public void setStarValue(){
		int starvalue = GameData.getStarOfLevel(levelId);
		// When any star is earned, all three star objects are enabled, and the first starvalue of
		// them get "light" set; for example, 2 lights star1 and star2.
		if(starvalue>0){
			star1.gameObject.SetActive(true);
			star2.gameObject.SetActive(true);
			star3.gameObject.SetActive(true);
			if(starvalue == 1){
				star1.SetBool("light",true);
			}else if(starvalue == 2){
				star1.SetBool("light",true);
				star2.SetBool("light",true);
			}else if(starvalue==3){
				star1.SetBool("light",true);
				star2.SetBool("light",true);
				star3.SetBool("light",true);
			}
		}
	}
	public void setScoreValue(){
		int levelscore = GameData.getScoreOflevel(levelId);
		// A score of zero or less hides both the score number and its background.
		if(levelscore>0){
			ScoreNum.gameObject.SetActive(true);
			ScoreNum.setNumber(levelscore);
		}else{
			ScoreNum.gameObject.SetActive(false);
			ScoreBG.SetActive(false);
		}
	}
	void OnMouseDown(){
		// The collider is turned off at the first tap, so a second tap during the 0.3 s shake
		// cannot report the level again.
		GetComponent<Collider2D>().enabled = false;
		iTween.ShakePosition(gameObject, iTween.Hash("amount",new Vector3(0.0f,0.08f,0.0f), "time",0.3f,"oncompletetarget",gameObject,"oncomplete","ShakeComplete"));
	}
	public void ShakeComplete(){
		Game.LevelSelectHandle(levelId);
	}
	public void Dispose(){
		RemoveEnterFrame();
		Game = null;
		base.Dispose();
		Destroy(gameObject);
	}
}
