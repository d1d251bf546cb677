/*
 * Destroys its own game object 1.5 seconds after it starts.
 */
using UnityEngine;
using System.Collections;

public class RemoveExplision : MonoBehaviour {
	void Start () {
		StartCoroutine(Dispose());	
	
	}
	private IEnumerator Dispose(){
		yield return new WaitForSeconds(1.5f);
		Destroy(gameObject);
	}
	
}
