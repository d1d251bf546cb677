/*
 * Wraps a GameObject with screen-style position, rotation, alpha and visibility properties, plus a
 * throttled per-frame callback. The x and y setters store the value and move the transform through
 * CoordinateSystem, while X and Y only store it. onEnterFrame saves a method name and an optional
 * table. Update then sends that name at most once per DalayTime seconds until RemoveEnterFrame or
 * Dispose clears it. The message goes to the PageInterface under "target" when one is given, and
 * otherwise to this object.
 */
using UnityEngine;
using System.Collections;

public class USprite : EventDispatcher {
	private bool Runing;
	private float LastTime;
	private string UpdateHandle;
	private Hashtable UpdatePara;
	protected bool PauseRuning=false;
	protected float DalayTime=0.018f;
	private float _x=0f;
	private float _y=0f;
	private float _rotation;
	private float _alpha=1f;
		
	public  float rotation
	{
		get
		{
			return _rotation;
		}
		set
		{
			_rotation = value;
			// The z angle is set to the negative of rotation, so it turns opposite to a positive
			// Unity z rotation; a NaN value leaves the transform unchanged.
			SetFlashRotation();
		}
	}
	public  float x
	{
		get
		{
			return _x;
		}
		set{
			_x = value;
			SetFlashPostion(_x,_y);
		}
	}
	public  float y
	{
		get
		{
			return _y;
		}
		set{
			_y = value;
			SetFlashPostion(_x,_y);
		}
	}
	public  float X
	{
		get
		{
			return _x;
		}
		set{
			_x = value;
		}
	}
	public  float Y
	{
		get
		{
			return _y;
		}
		set{
			_y = value;
		}
	}
	public  float alpha
	{
		get
		{
			return _alpha;
		}
		set{
			_alpha = value;
			// alphaTo recolours the first material of this object and of every descendant to white
			// with this alpha, so any other tint is replaced.
			alphaTo(gameObject,_alpha);
		}	
	}
	public  bool visible
	{
		get{
			return _alpha>0?true:false;
		}
		set{
			if(value)
			{
				if(_alpha!=1) alpha=1f;
				if(gameObject.GetComponent<Collider2D>()!=null) gameObject.GetComponent<Collider2D>().enabled=true;
			}else{
				// Hiding runs only when alpha is not already 0, so an object already faded to 0
				// through alpha keeps its collider state.
				if(_alpha!=0) 
				{
					alpha=0f;	
					if(gameObject.GetComponent<Collider2D>()!=null) gameObject.GetComponent<Collider2D>().enabled=false;
				}
			}
		}
		
	}
    public  float scale
    {
        get
        {
            return transform.localScale.x;
        }
        set
        {
			transform.localScale=new Vector3(value,value,value);
        }
    }
	public void SetPostion(float x,float y)
	{
		transform.position=new Vector3(CoordinateSystem.getRealPos(x),CoordinateSystem.getRealPos(y),0);
	}
	public void SetLocalPostion(float x,float y)
	{
		transform.localPosition=new Vector3(CoordinateSystem.getRealPos(x),CoordinateSystem.getRealPos(y),0);
	}
	public void SetFlashPostion(float x,float y)
	{
		_x=x;_y=y;
		SetPostion(CoordinateSystem.FlashXToUnityX(x),CoordinateSystem.FlashYToUnityY(y));
	}
	public void SetFlashRotation()
	{
		 if(!float.IsNaN(_rotation)){
			transform.eulerAngles=new Vector3(0,0,-_rotation);
		 }else
		 {
			 print("is Nan============"+_rotation);
		 }
	}
    private void alphaTo(GameObject target,float a)
    {
			foreach(Transform child in target.transform)
			{
				alphaTo(child.gameObject,a);
			}
            if (target.GetComponent<Renderer>())
			{
				if(target.gameObject.GetComponent<Renderer>().materials.Length>0)
				{
            		target.gameObject.GetComponent<Renderer>().materials[0].color = new Color(1f,1f,1f,a);
				}else
				{
					target.gameObject.GetComponent<Renderer>().material.color = new Color(1f,1f,1f,a);
				}
			}

    }
	void Update()
	{
	 	if(Runing&&!PauseRuning)DoEnterEvent();
	}
	private void DoEnterEvent ()
	{
		// LastTime 0 marks the first frame after onEnterFrame and starts the clock, so the first
		// send comes only after DalayTime has passed.
		if (LastTime == 0f) 
		{
			LastTime = Time.time;
		}
		float now = Time.time;
		// Example: with DalayTime 0.018 and frames 0.0167 s apart, the frame after a send falls
		// under the gap and the next one sends, giving about 30 sends a second.
		if (now - LastTime >= DalayTime) 
		{
			LastTime = Time.time;
			if (UpdatePara!=null && UpdatePara.Contains("target")) 
			{
					(UpdatePara["target"] as PageInterface).SendMessage(UpdateHandle,UpdatePara);
			}else
			{
					this.gameObject.SendMessage(UpdateHandle,UpdatePara);
			}
		}
	}
	public void onEnterFrame(string updateHandle,Hashtable updatePara = null)
	{
		LastTime=0;
		UpdateHandle=updateHandle;
		UpdatePara=updatePara;
		Runing = true;
	}
	public void RemoveEnterFrame()
	{
		Runing = false;
		UpdateHandle=null;
		UpdatePara=null;
	}
	public bool isRunning()
	{
		return Runing;
	}
    public void Dispose()
    {
		RemoveEnterFrame();
        Destroy(this.gameObject);
    }
}
