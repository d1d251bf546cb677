/*
 * Runs the main menu page. It wires the menu buttons, slides the button panel in and out with
 * iTween, and opens the settings or help window once the panel has slid away. The four main button
 * colliders are switched off while the panel moves or a window is open, and ShowMenuComplete turns
 * them back on. WinName records which window a slide-out is for, so HideMenuComplete and
 * CloseWinHandle know which object to create or dispose. OnInit does its setup once but slides the
 * panel in on every call.
 */
using UnityEngine;
using System.Collections;

public class MenuPage : PageInterface{
	
	public GameButton FeedBack;
	public GameButton FaceBook;
	public GameButton PlayButtom;
	public GameButton MoreButton;
	public GameButton HelpButton;
	public GameButton SetButton;
	public GameObject ICON;
	public GameObject BG;
	public SetWin SetWin_link;
	private SetWin SetWinObj;
	public HelpWins HelpWin_link;
	private HelpWins HelpWinObj;
	
	private float ShowButtom_y = -0.26f;
	private float HideButtom_y = -4.3f;
	private string WinName = string.Empty;
	
	void Start(){
		Adaptation();
	}
	public void Adaptation(){
		
		// Start and OnInit both call this; the Adapted flag keeps the offsets from being applied
		// twice.
		if(Adapted){
			return;
		}
		
		Adapted = true;
		
		base.Adaptation();
		
		// Raises the shown panel height and the icon by twice the clip height.
		ShowButtom_y += ScreenAdaptation.clip_height*2;
		
		MoveBy(ICON.transform,ScreenAdaptation.clip_height*2);
	}
	public void OnInit(GameControl game,int PAGE_INDEX,Hashtable Para){
		if(!init){
			PageName = "MenuPage";
			init = true;
			OnInit(game,PAGE_INDEX);
			
			Adaptation();	
			
			// Kept off until the slide-in tween calls ShowMenuComplete, so taps during the motion
			// do nothing.
			PlayButtom.gameObject.GetComponent<Collider2D>().enabled = false;
			HelpButton.gameObject.GetComponent<Collider2D>().enabled = false;
			MoreButton.gameObject.GetComponent<Collider2D>().enabled = false;
			SetButton.gameObject.GetComponent<Collider2D>().enabled = false;
			
			PlayButtom.addEventListener (UEvent.EVENT_MOUSE_UP, PlayHandle);
			MoreButton.addEventListener (UEvent.EVENT_MOUSE_UP, MoreHandle);
			SetButton.addEventListener (UEvent.EVENT_MOUSE_UP, SetHandle);
			HelpButton.addEventListener (UEvent.EVENT_MOUSE_UP, HelpHandle);
			FeedBack.addEventListener(UEvent.EVENT_MOUSE_UP,FeedBackHandle);
			FaceBook.addEventListener(UEvent.EVENT_MOUSE_UP,FaceBookHandle);
			
			// Random.Range with ints excludes 10, so index is 0–9 and each prompt has an even
			// chance.
			int index = Random.Range(0,10);
			if(index < 5){
				ShowPopUpRate(false);
			}else{
				showTuijianApp(false);
			}
			Control.FlowAdsObject.ShowFlowAds(60f,60f);
		}
		ShowMenuButton();
	}
	
	private void ShowMenuButton(){
		// iTween calls ShowMenuComplete by name on this object, so renaming that method stops the
		// buttons from being re-enabled.
		iTween.MoveTo(BG.gameObject,iTween.Hash("y", ShowButtom_y,"time",0.5f,"oncompletetarget",gameObject, "oncomplete","ShowMenuComplete"));
	}
	
	private void HidMenuButton(){
		iTween.MoveTo(BG.gameObject,iTween.Hash("y", HideButtom_y,"time",0.5f,"oncompletetarget",gameObject, "oncomplete","HideMenuComplete"));
	}
	
	public void ShowMenuComplete(){
		PlayButtom.gameObject.GetComponent<Collider2D>().enabled = true;
		HelpButton.gameObject.GetComponent<Collider2D>().enabled = true;
		MoreButton.gameObject.GetComponent<Collider2D>().enabled = true;
		SetButton.gameObject.GetComponent<Collider2D>().enabled = true;
	}
	
	public void HideMenuComplete(){
		// Runs after the slide-out; WinName was set by SetHandle or HelpHandle just before it
		// started.
		if(WinName.Equals("SET")){
			ShowSetWins();
		}else if(WinName.Equals("HELP")){
			ShowHelpWins();
		}
	}
	
	public void PlayHandle(){
		// Ignored while the settings window exists.
		if(SetWinObj!=null){
			return;
		}
		Control.Sound.PlaySound(GameConfig.ButtonClip,1,0);
		// Removing the listener before leaving stops a second tap from navigating again.
		PlayButtom.removeEventListener (UEvent.EVENT_MOUSE_UP, PlayHandle);
		Control.GoToPage(GameControl.LEVEL_INDEX);
	}
	
	public void MoreHandle(){
		if(SetWinObj!=null){
			return;
		}
		Control.Sound.PlaySound(GameConfig.ButtonClip,1,0);
		GameData.ShowMoreGame();
	}
	
	public void SetHandle(){
		Control.Sound.PlaySound(GameConfig.ButtonClip,1,0);
		PlayButtom.gameObject.GetComponent<Collider2D>().enabled = false;
		HelpButton.gameObject.GetComponent<Collider2D>().enabled = false;
		MoreButton.gameObject.GetComponent<Collider2D>().enabled = false;
		SetButton.gameObject.GetComponent<Collider2D>().enabled = false;
		WinName = "SET";
		HidMenuButton();
	}
	
	public void ShowSetWins(){
		SetWinObj = Instantiate(SetWin_link) as SetWin;
		SetWinObj.transform.parent = transform;
		SetWinObj.Game = this;
		SetWinObj.init();
	}
	
	public void CloseWinHandle(string Type){
		if(WinName.Equals("SET")){
			SetWinObj.Dispose();
			SetWinObj = null;
		}else if(WinName.Equals("HELP")){
			HelpWinObj.Dispose();
			HelpWinObj = null;
		}
		WinName = string.Empty;
		
		// Any Type other than Menu or Play leaves the panel hidden and the buttons disabled.
		if(Type.Equals("Menu")){
			ShowMenuButton();
		}else if(Type.Equals("Play")){
			Control.GoToPage(GameControl.LEVEL_INDEX);
		}
	}
	
	public void HelpHandle(){
		Control.Sound.PlaySound(GameConfig.ButtonClip,1,0);
		PlayButtom.gameObject.GetComponent<Collider2D>().enabled = false;
		HelpButton.gameObject.GetComponent<Collider2D>().enabled = false;
		MoreButton.gameObject.GetComponent<Collider2D>().enabled = false;
		SetButton.gameObject.GetComponent<Collider2D>().enabled = false;
		WinName = "HELP";
		HidMenuButton();
	}
	
	public void ShowHelpWins(){
		HelpWinObj = Instantiate(HelpWin_link) as HelpWins;
		HelpWinObj.transform.parent = transform;
		HelpWinObj.Game = this;
		HelpWinObj.init();
	}
	
	public void Dispose(){
		base.Dispose();
		Destroy(this.gameObject);
	}
}
