/*
 * Builds a popup from a list of poppara entries by creating one child piece per entry, with the
 * prefab chosen by its type, and stacking the pieces top to bottom under this object. Each piece's
 * integer height, divided by 100 to give world units, pushes the next piece down. Once all pieces
 * exist, every piece is raised by half the total height, rounded up to a whole unit, and moved 1.1
 * to the left. The base init() then starts the opening tween. Button pieces call DoButtonHandle,
 * which runs the closing tween, and the end of that tween reports to Game.
 */
using UnityEngine;
using System.Collections;

public class Popup : WindowsBase {
	public wintop  wintop_link;
	public wintopMess  wintopMess_link;
	public wincenterbutton  wincenterbutton_link;
	public winButtomButton winButtomButton_link;
	public winImageload  winImageload_link;
	private int window_width=220;
	private int window_height;
	private float init_x=0;
	private float init_y=0;
	private ArrayList ObjAry;
	public Popup ()
	{
	}
	public void init(ArrayList popAry)
	{
		ObjAry = new ArrayList();
		// Types 0 to 4 map to the five prefab links; any other type value adds nothing and leaves
		// the layout unchanged.
		for(int i=0 ; i<popAry.Count ; i++)
		{
			poppara poppara=popAry[i] as poppara;
			if(poppara.type==0){
				wintop wintop=Instantiate(wintop_link) as wintop;
				wintop.transform.parent=transform;
				// Each piece starts at the parent's position, pushed down by the heights of the
				// pieces before it; init_y is the running total in height units.
				wintop.transform.position=new Vector3(transform.parent.position.x, transform.parent.position.y-init_y/100, transform.parent.position.z);
				// Example for types 0, 2, 3 (heights 42, 35, 40): the pieces sit 0, 0.42 and 0.77
				// below the parent, and init_y ends at 117.
				init_y=init_y+wintop.height;
				Hashtable para =new Hashtable();
				para.Add("title_id",poppara.title_id);
				wintop.init(para);
				ObjAry.Add(wintop);
			}else if(poppara.type==1)
			{
				wintopMess wintopMess=Instantiate(wintopMess_link) as wintopMess;
				wintopMess.transform.parent=transform;
				wintopMess.transform.position=new Vector3(transform.parent.position.x, transform.parent.position.y-init_y/100, transform.parent.position.z);
				init_y=init_y+wintopMess.height;
				Hashtable para =new Hashtable();
				para.Add("title_id",poppara.title_id);
				para.Add("ButtonName",poppara.ButtonName);
				wintopMess.init(para);
				ObjAry.Add(wintopMess);
			}else if(poppara.type==2)
			{
				wincenterbutton wincenterbutton=Instantiate(wincenterbutton_link) as wincenterbutton;
				wincenterbutton.transform.parent=transform;
				wincenterbutton.transform.position=new Vector3(transform.parent.position.x, transform.parent.position.y-init_y/100, transform.parent.position.z);
				init_y=init_y+wincenterbutton.height;
				Hashtable para =new Hashtable();
				para.Add("title_id",poppara.title_id);
				para.Add("ButtonName",poppara.ButtonName);
				// Popup_Root is set before init so the piece's button handler has a popup to call
				// back.
				wincenterbutton.Popup_Root=this;
				wincenterbutton.init(para);
				ObjAry.Add(wincenterbutton);
			}else if(poppara.type==3)
			{
				winButtomButton winButtomButton=Instantiate(winButtomButton_link) as winButtomButton;
				winButtomButton.transform.parent=transform;
				winButtomButton.transform.position=new Vector3(transform.parent.position.x, transform.parent.position.y-init_y/100, transform.parent.position.z);
				init_y=init_y+winButtomButton.height;
				Hashtable para =new Hashtable();
				para.Add("title_id",poppara.title_id);
				para.Add("ButtonName",poppara.ButtonName);
				winButtomButton.Popup_Root=this;
				winButtomButton.init(para);
				ObjAry.Add(winButtomButton);
			}else if(poppara.type==4)
			{
				winImageload winImageload=Instantiate(winImageload_link) as winImageload;
				winImageload.transform.parent=transform;
				winImageload.transform.position=new Vector3(transform.parent.position.x,transform.parent.position.y-init_y/100, transform.parent.position.z);
				init_y=init_y+winImageload.height;
				// The image piece takes nothing from its poppara entry and gets an empty table.
				Hashtable para =new Hashtable();
				winImageload.init(para);
				ObjAry.Add(winImageload);
			}
		}
		for(int i=0 ; i<ObjAry.Count ; i++)
		{
			if(ObjAry[i] is wintop)
			{
				wintop wintop=ObjAry[i] as wintop;
				// In the example, Mathf.Ceil(117/2/100) = Ceil(0.585) = 1, so the pieces end at 1,
				// 0.58 and 0.23 above the parent's y.
				wintop.transform.position=new Vector3(wintop.transform.position.x-1.1f, wintop.transform.position.y+Mathf.Ceil(init_y/2/100), wintop.transform.position.z);
			}else if(ObjAry[i] is wintopMess)
			{
				wintopMess wintopMess=ObjAry[i] as wintopMess;
				wintopMess.transform.position=new Vector3(wintopMess.transform.position.x-1.1f, wintopMess.transform.position.y+Mathf.Ceil(init_y/2/100), wintopMess.transform.position.z);
			}else if(ObjAry[i] is wincenterbutton)
			{
				wincenterbutton wincenterbutton=ObjAry[i] as wincenterbutton;
				wincenterbutton.transform.position=new Vector3(wincenterbutton.transform.position.x-1.1f, wincenterbutton.transform.position.y+Mathf.Ceil(init_y/2/100), wincenterbutton.transform.position.z);
			}else if(ObjAry[i] is winButtomButton)
			{
				winButtomButton winButtomButton=ObjAry[i] as winButtomButton;
				winButtomButton.transform.position=new Vector3(winButtomButton.transform.position.x-1.1f, winButtomButton.transform.position.y+Mathf.Ceil(init_y/2/100), winButtomButton.transform.position.z);
			}else if(ObjAry[i] is winImageload)
			{
				winImageload winImageload=ObjAry[i] as winImageload;
				winImageload.transform.position=new Vector3(winImageload.transform.position.x-1.1f, winImageload.transform.position.y+Mathf.Ceil(init_y/2/100), winImageload.transform.position.z);
			}
		}
		// init() in WindowsBase assigns the Id and animates the whole object with its already
		// placed children.
		init();
	}
	/// <summary>
	/// Button pieces pass their ButtonName here; it travels through the closing tween and arrives
	/// in WindowsOut as Type.
	/// </summary>
	public void DoButtonHandle(string Name)
	{
		Hide(Name);
	}
	/// <summary>
	/// iTween invokes this by name when the closing tween finishes, and it passes the button name
	/// on to Game.
	/// </summary>
	protected void WindowsOut(string Type)
	{
		Game.PopUpCloseHandle(Type);
	}
	public void Dispose()
	{
		// Each piece destroys its own GameObject before the base Dispose releases the Id.
		for(int i=0 ; i<ObjAry.Count ; i++)
		{
			if(ObjAry[i] is wintop)
			{
				wintop wintop=ObjAry[i] as wintop;
				wintop.Dispose();
			}else if(ObjAry[i] is wintopMess)
			{
				wintopMess wintopMess=ObjAry[i] as wintopMess;
				wintopMess.Dispose();
			}else if(ObjAry[i] is wincenterbutton)
			{
				wincenterbutton wincenterbutton=ObjAry[i] as wincenterbutton;
				wincenterbutton.Dispose();
			}else if(ObjAry[i] is winButtomButton)
			{
				winButtomButton winButtomButton=ObjAry[i] as winButtomButton;
				winButtomButton.Dispose();
			}
			else if(ObjAry[i] is winImageload)
			{
				winImageload winImageload=ObjAry[i] as winImageload;
				winImageload.Dispose();
			}
			
		}
		ObjAry=null;
		base.Dispose();
		Destroy(gameObject);
	}
}
