// A plain stand-in for the ad service's view: no ad is fetched or drawn; the view is on screen while
// shown, and each request is logged.
using UnityEngine;

public class AdS : MonoBehaviour {
	private string unitId;

	public void Init(string unitId){
		this.unitId = unitId;
		gameObject.SetActive(false);
		print("[ads] banner created for " + unitId);
	}
	public void Show(){
		gameObject.SetActive(true);
		print("[ads] banner shown");
	}
	public void Hide(){
		gameObject.SetActive(false);
		print("[ads] banner hidden");
	}
	public void ShowInterstitial(){
		print("[ads] interstitial shown for " + unitId);
	}
}
