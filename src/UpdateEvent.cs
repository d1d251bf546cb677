/*
 * Plain data holder pairing a state string with an integer type, both set by its constructor.
 */
using UnityEngine;

public class UpdateEvent{
	public UpdateEvent(string state , int type){
		this.type = type;
		this.state = state;
	}
	public int type;
	public string state = string.Empty;
}
