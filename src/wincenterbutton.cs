/*
 * A button row for Popup: init spawns the title prefab picked by title_id and listens for mouse-up
 * on ButtonBG, which sends the stored ButtonName to Popup_Root.
 */
using UnityEngine;
using System.Collections;

public class wincenterbutton:MonoBehaviour {
	[HideInInspector]
    public Popup Popup_Root;
    	private string ButtonName;
    public GameObject[] title;
    public GameButton ButtonBG;
    [HideInInspector]
    public int height=35;
	public void init(Hashtable para)
	{
		ButtonName=(string)para["ButtonName"];
		int type=(int)para["title_id"];
		GameObject message = Instantiate(title[type]) as GameObject;
		message.transform.parent=transform;
		// 35/200f puts the title 0.175 below the row; the +1.1 cancels the -1.1 shift that Popup
		// later gives the row.
		message.transform.position = new Vector3(transform.position.x+1.1f, transform.position.y-height/200f, transform.position.z);
		ButtonBG.addEventListener(UEvent.EVENT_MOUSE_UP,ButtonHandle);
	}
		private void ButtonHandle()
		{
			Popup_Root.DoButtonHandle(ButtonName);
		}
	public void Dispose()
	{
		Popup_Root=null;
		Destroy(this.gameObject);
	}
}
