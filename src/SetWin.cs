/*
 * Settings window that shows and toggles the music and sound flags held in GameData, and offers
 * play, menu and more-games buttons. init places each toggle knob at its on or off x position for
 * the current flags, binds every handler to mouse-up, and disables the three navigation colliders
 * before calling base.init. WindowsIn turns those colliders back on. Play and menu disable them
 * again before Hide, so no other click can start during the closing animation. Each toggle flips
 * its flag, tweens the knob over 0.3 seconds and then notifies Game.
 */
using UnityEngine;

/// <summary>
/// 设置窗口
/// </summary>
public class SetWin : WindowsBase
{
	public GameButton MusicSelect;//背景音乐选项按钮
	public GameButton SoundSelect;//音效选项按钮
	
	public GameButton MenuButton;//返回按钮
	public GameButton PlayButton;//开始游戏按钮
	public GameButton MoreButton;//更多游戏按钮

    /// <summary>
    /// The music knob's on position sits 0.399 units right of its off position (-0.516 against
    /// -0.915).
    /// </summary>
    private float Music_on_x = -0.516f;
    private float Music_off_x = -0.915f;

	/// <summary>
	/// The sound knob's on position sits 0.4 units right of its off position (1.206 against 0.806).
	/// </summary>
	private float Sound_on_x = 1.206f;
	private float Sound_off_x = 0.806f;

	/** 初始化 */
	public void init(){
		IOType = 3;
		//设置选项按钮位置
		if(GameData.music)
		{
            // Only x is replaced and y and z are kept, so on opening the knob jumps straight to
            // place without a tween.
            MusicSelect.transform.position = new Vector3(Music_on_x, MusicSelect.transform.position.y, MusicSelect.transform.position.z);
		}else{
            MusicSelect.transform.position = new Vector3(Music_off_x, MusicSelect.transform.position.y, MusicSelect.transform.position.z);
        }
		if(GameData.sound)
		{
			SoundSelect.transform.position = new Vector3(Sound_on_x,SoundSelect.transform.position.y,SoundSelect.transform.position.z);
		}else{
			SoundSelect.transform.position = new Vector3(Sound_off_x,SoundSelect.transform.position.y,SoundSelect.transform.position.z);
		}
		//选项按钮绑定
		MusicSelect.addEventListener(UEvent.EVENT_MOUSE_UP,MusicSelectHandle);
		SoundSelect.addEventListener(UEvent.EVENT_MOUSE_UP,SoundSelectHandle);

        MenuButton.gameObject.GetComponent<Collider2D>().enabled = false;//窗口动画期间禁止这个物体响应
        PlayButton.gameObject.GetComponent<Collider2D>().enabled = false;//窗口动画期间禁止这个物体响应
        MoreButton.gameObject.GetComponent<Collider2D>().enabled = false;//窗口动画期间禁止这个物体响应
		MenuButton.addEventListener(UEvent.EVENT_MOUSE_UP,MenuHandle);
		PlayButton.addEventListener(UEvent.EVENT_MOUSE_UP,PlayHandle);
		MoreButton.addEventListener(UEvent.EVENT_MOUSE_UP,MoreHandle);

        // Called last, after every listener is bound and the navigation colliders are off.
        base.init();
	}

	/** 开始游戏 */
	public void PlayHandle()
	{
        MenuButton.gameObject.GetComponent<Collider2D>().enabled = false;//窗口动画期间禁止这个物体响应
        PlayButton.gameObject.GetComponent<Collider2D>().enabled = false;//窗口动画期间禁止这个物体响应
        MoreButton.gameObject.GetComponent<Collider2D>().enabled = false;//窗口动画期间禁止这个物体响应
        // The click sound plays before Hide starts the closing animation.
        Game.Control.Sound.PlaySound(GameConfig.ButtonClip, 1f, 0f);
		Hide("Play");
	}
	/** 返回主菜单 */
	public void MenuHandle()
	{
        MenuButton.gameObject.GetComponent<Collider2D>().enabled = false;//窗口动画期间禁止这个物体响应
        PlayButton.gameObject.GetComponent<Collider2D>().enabled = false;//窗口动画期间禁止这个物体响应
        MoreButton.gameObject.GetComponent<Collider2D>().enabled = false;//窗口动画期间禁止这个物体响应
        Game.Control.Sound.PlaySound(GameConfig.ButtonClip, 1f, 0f);
		Hide("Menu");
	}
	/**更多游戏按钮*/
	public void MoreHandle()
	{
        // Unlike play and menu, this leaves the window open and its colliders enabled.
        Game.Control.Sound.PlaySound(GameConfig.ButtonClip, 1f, 0f);
		GameData.ShowMoreGame();
		
	}

	/** 窗口显示动画完成后回调 */
	protected void WindowsIn()
	{
        MenuButton.gameObject.GetComponent<Collider2D>().enabled = true;//动画完成后允许这个物体响应
        PlayButton.gameObject.GetComponent<Collider2D>().enabled = true;//动画完成后允许这个物体响应
        MoreButton.gameObject.GetComponent<Collider2D>().enabled = true;//动画完成后允许这个物体响应
	}
	/** 窗口隐藏动画完成后回调 */
	protected void WindowsOut(string Type)
	{
		(Game as  MenuPage).CloseWinHandle(Type);
	}

	/** 背景音乐开关 */
	public void MusicSelectHandle()
	{
        Game.Control.Sound.PlaySound(GameConfig.ButtonClip, 1f, 0f);
		// The flag is flipped first, so the branch below tweens toward the new state; for example,
		// music true becomes false and the knob moves to x -0.915.
		GameData.music = !GameData.music;
		if(GameData.music)
		{
            iTween.MoveTo(MusicSelect.gameObject, iTween.Hash("x", Music_on_x, "time", 0.3f));
		}else{
            iTween.MoveTo(MusicSelect.gameObject, iTween.Hash("x", Music_off_x, "time", 0.3f));
		}
		// Called only after GameData.music already holds the new value.
		Game.MusicSelectHandle();
	}
	/** 音效开关 */
	public void SoundSelectHandle()
	{
        Game.Control.Sound.PlaySound(GameConfig.ButtonClip, 1f, 0f);
		GameData.sound = !GameData.sound;
		if(GameData.sound)
		{
			iTween.MoveTo(SoundSelect.gameObject ,iTween.Hash("x",Sound_on_x,"time",0.3f));
		}else{
			iTween.MoveTo(SoundSelect.gameObject ,iTween.Hash("x",Sound_off_x,"time",0.3f));
		}
		// Called only after GameData.sound already holds the new value.
		Game.SoundSelectHandle();
	}
	
	/** 释放窗口 销毁内存 */
	public new void Dispose()
	{
		// Base cleanup runs before the GameObject is destroyed; Unity's Destroy takes effect at
		// the end of the frame.
		base.Dispose();

		Destroy(this.gameObject);
	}
}
