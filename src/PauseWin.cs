/*
 * Shows the pause window over MainPage, with music and sound toggles plus resume, menu and
 * more-games buttons. init lays out the controls from GameData and leaves the three main buttons
 * without colliders. WindowsIn turns those colliders on and shows the ads and prompts. Resume and
 * Menu pass a tag to Hide, and WindowsOut forwards a tag to MainPage.PauseWinCloseHandle. Dispose
 * hides the flow ads that WindowsIn showed.
 */
using UnityEngine;

public class PauseWin : WindowsBase
{
	public GameButton FeedBack;
	public GameButton FaceBook;
	public GameButton MusicSelect;
	public GameButton SoundSelect;
	public GameButton Resume;
	public GameButton Menu;
	public GameButton More;
	public void init()
	{
		IOType = 3;
		
		//FeedBack
		MoveBy(FeedBack.transform,-ScreenAdaptation.clip_height*2);
		
		//Facebook
		MoveBy(FaceBook.transform,-ScreenAdaptation.clip_height*2);
		
		// Places each knob at its on or off x to match the stored setting, without animating.
		if(GameData.music)
		{
			MusicSelect.transform.position = new Vector3(Music_on_x,MusicSelect.transform.position.y,MusicSelect.transform.position.z);
		}else{
			MusicSelect.transform.position = new Vector3(Music_off_x,MusicSelect.transform.position.y,MusicSelect.transform.position.z);
		}
		
		if(GameData.sound)
		{
			SoundSelect.transform.position = new Vector3(Sound_on_x,SoundSelect.transform.position.y,SoundSelect.transform.position.z);
		}else{
			SoundSelect.transform.position = new Vector3(Sound_off_x,SoundSelect.transform.position.y,SoundSelect.transform.position.z);
		}
		
		MusicSelect.addEventListener(UEvent.EVENT_MOUSE_UP, MusicSelectHandle);
		SoundSelect.addEventListener(UEvent.EVENT_MOUSE_UP, SoundSelectHandle);
		
		Resume.gameObject.GetComponent<Collider2D>().enabled = false;
		More.gameObject.GetComponent<Collider2D>().enabled = false;
		Menu.gameObject.GetComponent<Collider2D>().enabled = false;
		
		Resume.addEventListener(UEvent.EVENT_MOUSE_UP, ResumeHandle);
		More.addEventListener(UEvent.EVENT_MOUSE_UP, MoreHandle);
		Menu.addEventListener(UEvent.EVENT_MOUSE_UP, MenuHandle);
		FeedBack.addEventListener(UEvent.EVENT_MOUSE_UP, Game.FeedBackHandle);
		FaceBook.addEventListener(UEvent.EVENT_MOUSE_UP, Game.FaceBookHandle);

		base.init();
	}
	
	public void ResumeHandle()
	{
		Game.Control.Sound.PlaySound(GameConfig.ButtonClip,1,0);
		Hide("Resume");
	}
	public void MoreHandle()
	{
		Game.Control.Sound.PlaySound(GameConfig.ButtonClip,1,0);
		GameData.ShowMoreGame();
	}
	
	public void MenuHandle()
	{
		Game.Control.Sound.PlaySound(GameConfig.ButtonClip,1,0);
		Hide("Menu");
	}
	
	/// <summary>
	/// Requires Game to be a MainPage, since the as cast yields null for any other page type.
	/// </summary>
	protected void WindowsOut(string Type){
		(Game as MainPage).PauseWinCloseHandle(Type);
	}
	
	
	protected void WindowsIn(){
		Game.Control.FlowAdsObject.ShowFlowAds(400f,100f);
		// Index is 0–9, so the rate prompt shows 40% of the time and the app suggestion 60%.
		int index = Random.Range(0,10);
		if(index < 4){
			Game.ShowPopUpRate(false);
		}else{
			Game.showTuijianApp(false);
		}
		GameData.ShowInterstitial();
		Resume.gameObject.GetComponent<Collider2D>().enabled = true;
		More.gameObject.GetComponent<Collider2D>().enabled = true;
		Menu.gameObject.GetComponent<Collider2D>().enabled = true;
	}
	
	private float Music_on_x = -0.516f;
	private float Music_off_x = -0.915f;
	public void MusicSelectHandle()
	{
		Game.Control.Sound.PlaySound(GameConfig.ButtonClip,1,0);
		// The flag flips first, so both the knob's tween target and Game.MusicSelectHandle see the
		// new state.
		GameData.music = !GameData.music;
		if(GameData.music)
		{
			iTween.MoveTo(MusicSelect.gameObject,iTween.Hash("x",Music_on_x,"time",0.3f));
		}else{
			iTween.MoveTo(MusicSelect.gameObject,iTween.Hash("x",Music_off_x,"time",0.3f));
		}
		
		Game.MusicSelectHandle();
	}
	
	private float Sound_on_x = 1.206f;
	private float Sound_off_x = 0.806f;
	public void SoundSelectHandle()
	{
		Game.Control.Sound.PlaySound(GameConfig.ButtonClip,1,0);
		// Same order as the music toggle: flip, tween the knob over 0.3 s, then let Game apply it.
		GameData.sound = !GameData.sound;
		if(GameData.sound)
		{
			iTween.MoveTo(SoundSelect.gameObject,iTween.Hash("x",Sound_on_x,"time",0.3f));
		}else{
			iTween.MoveTo(SoundSelect.gameObject,iTween.Hash("x",Sound_off_x,"time",0.3f));
		}
		Game.SoundSelectHandle();
	}
	
	public void Dispose()
	{
		// Hides the ads shown in WindowsIn before the window is destroyed.
		Game.Control.FlowAdsObject.HideFlowAds();
		
		base.Dispose();
		Destroy(this.gameObject);
	}
}
