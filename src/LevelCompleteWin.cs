/*
 * Runs the level-complete window: it reveals one highlight star per earned star in turn, then
 * unlocks its three buttons and, past level 3, shows a rating or app prompt and an interstitial.
 * init must run first to store the level and star count and wire the buttons. WindowsIn then
 * starts the star chain, and Next or Menu close the window with a type string that WindowsOut
 * hands to MainPage.LevelCompleteOut.
 */
using UnityEngine;

public class LevelCompleteWin : WindowsBase {
	public GameObject LightStar_link;
	
	public GameObject star1;
	public GameObject star2;
	public GameObject star3;
	
	public GameButton NextLevel;
	
	public GameButton Menu;
	
	public GameButton More;
	
	
	private int stars;
	private int levelnum;

	/// <summary>
	/// Colliders stay off until the star chain ends in showInfoComplete, so the buttons cannot be
	/// pressed while stars animate.
	/// </summary>
	public void init(int levelnum,int star){
		this.levelnum=levelnum;
		
		stars = star;
		
		NextLevel.gameObject.GetComponent<Collider2D> ().enabled=false;
		Menu.gameObject.GetComponent<Collider2D> ().enabled=false;
		More.gameObject.GetComponent<Collider2D> ().enabled=false;
		
		NextLevel.addEventListener (UEvent.EVENT_MOUSE_UP, new EventHandlerFunction (NextLevelHandle));
		
		Menu.addEventListener (UEvent.EVENT_MOUSE_UP, new EventHandlerFunction (MenuHandle));
		
		More.addEventListener (UEvent.EVENT_MOUSE_UP, new EventHandlerFunction (MoreHandle));
		
		init ();
	}
	public void MenuHandle(){
		this.Game.Control.Sound.PlaySound (GameConfig.ButtonClip);
		// "menu" here and "next" below must match the strings MainPage.LevelCompleteOut compares.
		base.Hide("menu");
	}
	public void NextLevelHandle(){
		this.Game.Control.Sound.PlaySound (GameConfig.ButtonClip);
		base.Hide("next");
	}
	public void MoreHandle(){
		this.Game.Control.Sound.PlaySound (GameConfig.ButtonClip);
		GameData.ShowMoreGame();
	}
	
	
	override
	protected void WindowsOut(string Type){
		(Game as MainPage).LevelCompleteOut(Type);
	}
	
	override
	protected void WindowsIn(){
		this.Game.Control.FlowAdsObject.ShowFlowAds(400,100);
		showStarHandle (1);
	}
	
	
	/// <summary>
	/// Runs once per star: tstar 1 starts it, and each tween's oncomplete calls it by name with
	/// tstar+1, so renaming it breaks the chain. With 2 stars the calls are 1, 2, then 3 fails
	/// stars&gt;=tstar and ends the chain; with 3 stars tstar 4 ends it; with 0 stars the first
	/// call ends it.
	/// </summary>
	public void showStarHandle(int tstar){
		if(this.stars>=tstar&&tstar<=3){
			// Stars 1..3 play the clips from Star1Clip on.
			this.Game.Control.Sound.PlaySound (GameConfig.Star1Clip + tstar - 1);
			
			
			
			GameObject HightLightStar=GameObject.Instantiate(this.LightStar_link) as GameObject;
			HightLightStar.transform.parent=this.transform;
			if(tstar==1){
				HightLightStar.transform.position=new Vector3(star1.transform.position.x,star1.transform.position.y,0);
			}else if(tstar==2){
				HightLightStar.transform.position=new Vector3(star2.transform.position.x,star2.transform.position.y,0);
			}else if(tstar==3){
				HightLightStar.transform.position=new Vector3(star3.transform.position.x,star3.transform.position.y,0);
			}
			iTween.ScaleFrom(HightLightStar,iTween.Hash("scale",new Vector3(5,5,5),"easeType","easeOutBack","time",0.3f,"oncompleteparams",tstar+1,"oncompletetarget",gameObject,"oncomplete","showStarHandle"));
		}else{
			showInfoComplete();
		}
	}
	
	public void showInfoComplete(){
		
		NextLevel.gameObject.GetComponent<Collider2D> ().enabled=true;
		Menu.gameObject.GetComponent<Collider2D> ().enabled=true;
		More.gameObject.GetComponent<Collider2D> ().enabled=true;
		if(levelnum>3){
			// Random.Range with int bounds excludes 10, so i is 0 to 9 and i<4 picks the rate
			// popup 4 times in 10.
			int i = UnityEngine.Random.Range (0, 10);
			if(i<4)
			{
				this.Game.ShowPopUpRate(false);
			}else{
				this.Game.showTuijianApp(false);
			}
			GameData.ShowInterstitial();
		}
		
		
		
	}
	
	
	public void Dispose(){
		Game.Control.FlowAdsObject.HideFlowAds();
		base.Dispose ();
		Destroy (gameObject);
	}
}
