/*
 * Level button sprite whose light is hidden when passed true, or shown with a 0.4-second
 * grow-from-zero scale when passed false.
 */
using UnityEngine;

public class LevelIcon : USprite {
	public Animator light;
	public void SetLightGone(bool BOOL){
		if(BOOL){
			this.light.gameObject.SetActive(false);
		}else{
			this.light.gameObject.SetActive(true);
			iTween.ScaleFrom(this.light.gameObject,iTween.Hash("scale",new Vector3(0,0,0),"time",0.4));
		}
	}
	public new void Dispose() {
		base.Dispose();
		Destroy(this.gameObject);
	}
}
