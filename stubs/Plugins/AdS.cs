// A plain stand-in for the ad service's view: no ad is fetched or drawn, each request is logged.
using UnityEngine;

public class AdS : MonoBehaviour {
	private string unitId;
	private bool shown;

	public void Init(string unitId){
		this.unitId = unitId;
		print("[ads] banner created for " + unitId);
	}
	public void Show(){
		shown = true;
		print("[ads] banner shown");
	}
	public void Hide(){
		shown = false;
		print("[ads] banner hidden");
	}
	public void ShowInterstitial(){
		print("[ads] interstitial shown for " + unitId);
	}
}
