/*
 * Shows an integer as a row of digit sprites, one clone of the Num prefab per digit position, laid
 * out around this object's x position. init must run first: it clones `wei` digits into NumList
 * and draws crrrentScore. setNumber writes each digit, hides leading zeros and repositions the
 * digits it shows. TweenToNumber creates the Effect_Link effect the first time it is called and
 * hands it this object and the current score, so the effect can drive the display. ReInit resets
 * through that effect when it exists, and otherwise sets the number directly.
 */
using UnityEngine;
using System.Collections;

public class GameScoreScript : MonoBehaviour {
	public Num num;
	public string SortName=string.Empty;
	public NumEffect Effect_Link;
	public string align="center";
	public string Name;
	public float numWidth=0.5f;
	public int wei;
	public int SortId;
	public bool showAll;
	private ArrayList NumList;
	public int crrrentScore;
	private NumEffect NumTween;
	public float Sale=1f;
	public void ReInit(int InitScore){
		if(NumTween!=null){
			if(NumTween.Name.Equals("ChangeTweenNum")){
				(NumTween as ChangeTweenNum).reInit(InitScore);
			}else if(NumTween.Name.Equals("SaleTweenNum")){
				(NumTween as SaleTweenNum).reInit(InitScore);
			}
		}else{
			setNumber(InitScore);
		}
	}
	/// <summary>
	/// Each call appends another `wei` clones to NumList, while setNumber only reads the first
	/// `wei` entries.
	/// </summary>
	public void init(){
		if(NumList==null){
			NumList=new ArrayList();
		}
		for(int i=0;i<this.wei;i++){
			Num num=Object.Instantiate(this.num) as Num;
			num.transform.parent=transform;
			num.init(Name,showAll,Sale,SortName,SortId);
			NumList.Add(num);
		}
		setNumber(crrrentScore);	
	}

	/// <summary>
	/// The effect type is picked by its Name string. For ChangeTweenNum, Value must not be null and
	/// must hold an int under "addNum" on every call, because unboxing a missing entry throws. The
	/// callback keys become null when they are absent.
	/// </summary>
	public void TweenToNumber(int score,Hashtable Value){
		if(NumTween==null){
			NumTween=Object.Instantiate(Effect_Link) as NumEffect;
			NumTween.transform.parent=transform;
			if(NumTween.Name.Equals("ChangeTweenNum")){
				Hashtable v=new Hashtable();
				v.Add("Callback",(string)Value["callback"]);
				v.Add("updateCallback",(string)Value["updateCallback"]);
				v.Add("CallbackTarget",(GameObject)Value["callbackTarget"]);
				(NumTween as ChangeTweenNum).init(this,crrrentScore,v);
			}else if(NumTween.Name.Equals("SaleTweenNum")){
				Hashtable v=new Hashtable();
				if(Value!=null && Value.ContainsKey("SaleDelay")){
					v.Add("SaleDelay",(float)Value["SaleDelay"]);
				}
				(NumTween as SaleTweenNum).init(this,crrrentScore,v);
			}else{
				print("eroor=====init=========================");
			}
		}
		if(NumTween.Name.Equals("ChangeTweenNum")){
			Hashtable para = new Hashtable();
			para.Add("Score",score);
			para.Add("add",(int)Value["addNum"]);
			if(Value.Contains("delay"))
			{
				para.Add("delay",(float)Value["delay"]);
			}
			(NumTween as ChangeTweenNum).Change(para);
		}
		else if(NumTween.Name.Equals("SaleTweenNum")){
			Hashtable para = new Hashtable();
			para.Add("Score",score);
			(NumTween as SaleTweenNum).Change(para);
		}
		else{
			print("eroor=====cahnge=========================");
		}
	}
	/// <summary>
	/// When the score goes down, every digit is Reset first. Digit 0 is always drawn. A higher
	/// digit i is shown if it is nonzero, if it is a zero that is already visible while the score
	/// is nonzero, or if the score is above 10^(i+1)-1. Otherwise a visible digit is hidden with
	/// setNum(-1), and the scan stops at the first digit that was already hidden. For example, 105
	/// with wei 4 draws 5, 0 (because 105 &gt; 99) and 1, then stops, so 3 digits are visible.
	/// </summary>
	public void setNumber(int score){
		if(score<crrrentScore){
			for(int i=0;i<wei;i++){
				(NumList[i] as Num).Reset();
			}
		}
		crrrentScore=score;
		int visibleNum=0;
		int number;
		for (int i = 0; i < wei; i++) {

			number=0;
			if(i==0){
				visibleNum++;
				
				number=score%10;
				(NumList[i] as Num).setNum(number);
				
			}else{
				number=(int)(Mathf.Floor(score/Mathf.Pow(10,i))%10);
				Num num=(NumList[i] as Num);
				
				if(number>0||(number==0 && num.visible && score!=0)||score>Mathf.Pow(10,i+1)-1){
					visibleNum++;
					num.setNum(number);
				}else{
					if(showAll){
						break;
					}
					if(num.visible){
						num.setNum(-1);
						
					}else{
						break;
					}
				}
			}
		}
		// With showAll, all `wei` digits are positioned even though the scan above stopped early.
		if(showAll){
			visibleNum=wei;
		}
		if(visibleNum>0){
			for(int i=0;i<visibleNum;i++){
				Num num=(NumList[i] as Num);
				num.transform.position=new Vector3(transform.position.x+getpositionX(i,visibleNum),transform.position.y,0);
			}
		}
	}
	/// <summary>
	/// Gives digit p's x offset, with p=0 as the ones digit. "left" starts the row at x, with the
	/// ones digit rightmost. "right" ends the row at x, so it grows leftwards. Centered with an odd
	/// count puts the middle digit on x: for 3 digits of width 0.5 the offsets are 0.5, 0 and -0.5.
	/// An even count shifts by half a width: for 2 digits they are 0.25 and -0.25.
	/// </summary>
	private float getpositionX(int p,int weiNum){
		if(align.Equals("left")){
			p=weiNum-p-1;
			return numWidth*p+numWidth/2;
		}else if(align.Equals("right")){
			return -numWidth*p-numWidth/2;
		}else{
			if(weiNum%2==1){
				return (Mathf.Floor(weiNum/2)-p)*numWidth;
			}
		}
		return (Mathf.Floor(weiNum/2)-p)*numWidth-numWidth/2;
	}
	public void Dispose(){
		if(NumTween!=null){
			NumTween.Dispose();
		}
		Destroy(this.gameObject);
	}

}
