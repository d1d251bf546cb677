/*
 * Carries a single text string as an event payload.
 */
using UnityEngine;
public class TxtEvent {
	public string txt;
	public TxtEvent(string txt) {
		this.txt = txt;
	}
}
