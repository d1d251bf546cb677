/*
 * Maps GameAudioSoundType ids to the assigned clips and plays them as one-shots on the shared
 * AudioSource. A positive wait routes through the cooldown table in SoundBase. An id that matches
 * no case plays nothing.
 */
using UnityEngine;

public class SoundManage : SoundBase{
	public AudioClip ButtobClip;     //按钮声音
	public AudioClip RotateClip;     //旋转声音
	public AudioClip RunClip;        //滚动声音      
	public AudioClip Star1Clip;      //鱼声音 1
	public AudioClip Star2Clip;      //鱼声音 2
	public AudioClip Star3Clip;      //鱼声音 3
	public AudioClip LevelClearClip; //关卡完成
	public AudioClip GameOverClip;   //游戏结束
	public AudioClip LevelTipClip;
    
	public void PlaySound(int SoundId, float v = 1f, float wait = 0f) {
		switch (SoundId) {
			case GameAudioSoundType.BUTTON_V:     //按钮声音播放
				Play(ButtobClip, v, wait, SoundId);
				break;
			case GameAudioSoundType.ROTATE_V:     //旋转按钮声音播放
				Play(RotateClip, v, wait, SoundId);
				break;
			case GameAudioSoundType.MOVE_V:      //滚动声音播放
				Play(RunClip, v, wait, SoundId);
				break;
			case GameAudioSoundType.STAR1_V:    //鱼声音 1
				Play(Star1Clip, v, wait, SoundId);
				break;
			case GameAudioSoundType.STAR2_V:    //鱼声音 2
				Play(Star2Clip, v, wait, SoundId);
				break;
			case GameAudioSoundType.STAR3_V:    //鱼声音 3
				Play(Star3Clip, v, wait, SoundId);
				break;
			case GameAudioSoundType.LEVEL_CLEAR_V:    //关卡完成
				Play(LevelClearClip, v, wait, SoundId);
				break;
			case GameAudioSoundType.GAME_OVER_V:    //游戏结束
				Play(GameOverClip, v, wait, SoundId);
				break;
			case GameAudioSoundType.TIP_V:		//提示
				Play(LevelTipClip , v ,wait , SoundId);
				break;
		}
	}
	/// <summary>
	/// With wait &gt; 0, a repeat of the same id is silent until its entry expires. For example,
	/// two BUTTON_V calls with wait 0.2 that come 0.1 seconds apart play once. The id plays again
	/// once more than 0.2 seconds have passed and a frame update has removed the entry.
	/// </summary>
	private void Play(AudioClip SoundClip, float v, float wait, int SoundId) {
		if (wait > 0) {
			if (CheckSoundById(SoundId, wait)) {
				GetComponent<AudioSource>().PlayOneShot(SoundClip,v);
			} else {
				
			}
		} else {
			GetComponent<AudioSource>().PlayOneShot(SoundClip,v);
		}
	}
}
/// <summary>
/// One cooldown entry: the sound id, the time it was added, and the seconds it blocks repeats.
/// </summary>
public class SoundUO {    
	public int id;
	public float lastTime;
	public float waitTime;   
}
