/*
 * Shows the level number for 1.2 seconds, then hides itself; WindowsOut then calls
 * MainPage.CloseTipHandle, which disposes this window and starts the round.
 */
using UnityEngine;
using System.Collections;

public class LevelTipScript : WindowsBase {
	
	public GameScoreScript LevelNum;

	public void init(int Num){
		IOType = 2;
		LevelNum.init ();
		LevelNum.setNumber (Num);
		init ();
	}
	
	override
	protected void WindowsIn(){
		StartCoroutine (HideWindsoHandle());
	}
	
	
	IEnumerator HideWindsoHandle(){
		
		yield return new WaitForSeconds(1.2f);
		Hide ("test");
	}
	
	override
	protected void WindowsOut(string Type){
		(Game as MainPage).CloseTipHandle();
	}
	
	public void Dispose(){
		base.Dispose ();
		Destroy (gameObject);
	}
}
