/*
 * Shows one text prefab inside a frame stretched to that text's width. The window closes itself
 * 1.3 seconds after it has come in and destroys itself when it goes out.
 */
using System;
using UnityEngine;

public class TxtTip : WindowsBase {
	public GameObject leftObj;
	public GameObject centerObj;
	public GameObject rightObj;
	public IntervalTimer hideTime;
	public GameObject[] txt;
	public float[] widths;
	
	private IntervalTimer DimissTime;
	private float left_width = 25f;
	private float center_width = 10f;
	private float right_width = 25f;
	public void init (int txtId) {
		// The dismiss timer is cloned once and reused on later calls.
		if(DimissTime == null){
			DimissTime =(IntervalTimer) GameObject.Instantiate(hideTime);
			DimissTime.transform.parent = transform;
			DimissTime.name = "Timer_" + IntervalTimer.ID;
			DimissTime.ClearInterval();
		}
		IOType = 1;
		GameObject tempObj = (GameObject)GameObject.Instantiate(txt[txtId]);
		tempObj.transform.parent = transform;
		tempObj.transform.position = new Vector3(transform.position.x , transform.position.y ,0);
		// The center piece is 10 pixels wide. A text 200 pixels wide scales it by 20. Each cap
		// then moves outward by 200/2/100 + 25/2/100 = 1.125 units, relative to its current
		// position.
		centerObj.transform.localScale = new Vector3(widths[txtId] / center_width ,1 ,1);
		leftObj.transform.position = new Vector3(leftObj.transform.position.x - widths[txtId] / 2f / 100f - left_width / 2f / 100f , leftObj.transform.position.y , 0);
		rightObj.transform.position = new Vector3(rightObj.transform.position.x + widths[txtId] / 2f / 100f + right_width / 2f / 100f, rightObj.transform.position.y , 0);
		
		this.init ();
	}
	protected void WindowsIn() {
		DimissTime.ClearInterval();
		// Restarts the one-shot timer so that WaitDissComplete runs 1.3 seconds after the window
		// has come in.
		DimissTime.StartIntervalOneTime("WaitDissComplete", null,gameObject , 1.3f , 0);
	}
	public void WaitDissComplete(){
		DimissTime.ClearInterval ();
		Hide (string.Empty);
	}
	protected void WindowsOut(string Type) {
		Dispose();
	}
	public void Dispose() {
		DimissTime.Dispose ();
		base.Dispose();
		Destroy(gameObject);
	}
}
