/*
 * Wraps the object's AudioSource with stop, play and mute controls, and keeps a cooldown table
 * keyed by sound id. CheckSoundById admits an id only while it has no entry. A per-frame
 * updateTime callback expires the entries.
 */
using UnityEngine;
using System.Collections;
public class SoundBase : USprite {
	private Hashtable WaitHash;
	void Start () {
		DalayTime = 0.02f;
		WaitHash = new Hashtable();
	}
	public void Pause (){
		this.GetComponent<AudioSource>().Stop();
		if (WaitHash != null){
			RemoveEnterFrame();
			WaitHash.Clear();
		}
	}
	public void Resume(){
		this.GetComponent<AudioSource>().Play();
	}
	public void Mute() {
		this.GetComponent<AudioSource>().mute = true;
	}
	public void UnMute() {
		this.GetComponent<AudioSource>().mute = false;	
	}
	public bool CheckSoundById(int SoundId, float WaitTime) {
		if (WaitHash.ContainsKey(SoundId)) {
			return false;
		}
		SoundUO temp_obj = new SoundUO();
		temp_obj.id = SoundId;
		temp_obj.waitTime = WaitTime;
		temp_obj.lastTime = Time.time;
		WaitHash.Add(SoundId, temp_obj);
		if (!isRunning()) {
			onEnterFrame("updateTime" ,null);
		}
		return true;
	}
	public void updateTime() {
		if (WaitHash.Count > 0) {
			foreach (DictionaryEntry tem in WaitHash) {
				SoundUO temp_o = (SoundUO) WaitHash[tem.Key];
				float current_t = Time.time;
				// Removes at most one expired entry per frame and then breaks, because the
				// enumeration cannot continue once the table has changed. The callback stops when
				// the table is empty.
				if (current_t - temp_o.lastTime> temp_o.waitTime) {
					WaitHash.Remove(tem.Key);
					break;
				}
			}
		} else {
			RemoveEnterFrame();
		}
	}
}
