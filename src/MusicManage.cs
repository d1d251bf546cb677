/*
 * Adds nothing to SoundBase; every behaviour comes from that base type.
 */
using UnityEngine;

public class MusicManage : SoundBase {
			
}
