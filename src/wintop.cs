/*
 * A header row that spawns the title prefab picked by title_id as its child.
 */
using UnityEngine;
using System.Collections;

public class wintop : MonoBehaviour {
    public GameObject[] title;
    [HideInInspector]
    public int height=42;
	
	public void init(Hashtable para)
	{
		int message_id=(int)para["title_id"];
		GameObject title = Instantiate(this.title[message_id]) as GameObject;
		title.transform.parent=transform;
		// height/3 is integer division: 42/3 = 14, and 14/200f*4 = 0.28 below the row.
		title.transform.position = new Vector3(transform.position.x+1.1f, transform.position.y- height/3/200f*4, transform.position.z);
	}
	public void Dispose()
	{
		Destroy(this.gameObject);
	}
}
