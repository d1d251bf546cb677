/*
 * A message row that spawns the prefab picked by title_id from message as its child.
 */
using UnityEngine;
using System.Collections;

public class wintopMess:MonoBehaviour {
    public GameObject[] message;
    [HideInInspector]
    public int height=40;
	public void init(Hashtable para)
	{
		int message_id=(int)para["title_id"];
		GameObject message = Instantiate(this.message[message_id]) as GameObject;
		message.transform.parent=transform;
		// height/3 is integer division: 40/3 = 13, so the child sits 13/200f*4 = 0.26 below the
		// row.
		message.transform.position = new Vector3(transform.position.x+1.1f, transform.position.y- height/3/200f*4, transform.position.z);
	}
	public void Dispose()
	{
		Destroy(this.gameObject);
	}
}
