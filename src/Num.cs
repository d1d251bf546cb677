/*
 * Shows a single digit. init instantiates ten children from the prefab set chosen by type. The
 * selected digit is moved onto this object's position, and the others are parked at y 1000. init
 * must run before Reset or setNum, because both index the list it builds.
 */
using System.Collections;
using UnityEngine;

public class Num : MonoBehaviour {
	public GameObject[] Num1;
	public GameObject[] Num2;
	public GameObject[] TipNum;
	string NumName = "";
	int currentNum = 0;
	ArrayList NumberArray;
	[HideInInspector]
	public bool visible = false;
	bool show = false;
	
	// Use this for initialization
	void Start () {
	}
	public void init(string type,bool show,float size,string sortName,int sortid){
		this.show = show;
		NumName = type;
		for(int i=0;i<10;i++){
			if(NumberArray==null){
				NumberArray = new ArrayList();
			}
			// getQuoteObj picks the prefab from Num1, Num2 or TipNum, so the chosen array needs at
			// least ten entries.
			GameObject tmp = (GameObject)Instantiate(getQuoteObj(i), new Vector3 (this.transform.position.x,this.transform.position.y,0), Quaternion.identity);
			tmp.transform.parent = this.transform;
			tmp.transform.localScale = new Vector3(size,size,0);
			// The sorting layer and order are applied only when a layer name is given.
			if(!sortName.Equals(string.Empty)){
				tmp.GetComponent<Renderer>().sortingLayerName = sortName;
				tmp.GetComponent<Renderer>().sortingOrder = sortid;
			}
			NumberArray.Add(tmp);
			// currentNum is 0 here, so only digit 0 starts visible, and only when show is set.
			if(currentNum!=i || !show){
				setNumGone(tmp);
			}else{
				visible = true;
			}
		}
	}
	public void Reset(){
		currentNum = 0;
		visible = false;
		for(int i=0;i<10;i++){
			GameObject tmp = NumberArray[i] as GameObject;
			if(currentNum!=i || !show){
				setNumGone(tmp);
			}else{
				visible = true;
				setNumShow(tmp);
			}
		}
	}
	void setNumGone(GameObject tmp){
		// Parks the digit at y 1000 instead of deactivating it.
		tmp.transform.position = new Vector3 (this.transform.position.x,1000,this.transform.position.z);
	}
	void setNumShow(GameObject tmp){
		tmp.transform.position = this.transform.position;
	}
	
	/// <summary>
	/// tmp must be -1 or a digit from 0 to 9, because it indexes NumberArray.
	/// </summary>
	public void setNum(int tmp){
		// -1 hides the shown digit and resets currentNum to 0.
		if(tmp==-1){
			visible = false;
			setNumGone(NumberArray[currentNum] as GameObject);
			currentNum = 0;
		}else{
			if((visible = true) && currentNum!=tmp){
				setNumGone(NumberArray[currentNum] as GameObject);
				currentNum = tmp;
				setNumShow(NumberArray[currentNum] as GameObject);
			}
			else{
				visible = true;
				currentNum = tmp;
				setNumShow(NumberArray[currentNum] as GameObject);
			}
		}
	}
	GameObject getQuoteObj(int index){
		if(NumName.Equals("Num1")){
			return Num1[index];
		}else if(NumName.Equals("Num2")){
			return Num2[index];
		}else if(NumName.Equals("TipNum")){
			return TipNum[index];
		}
		return null;
	} 
}
