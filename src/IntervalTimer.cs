/*
 * Calls a method by name on a target GameObject through SendMessage, driven by Time.time in
 * LateUpdate. loopType picks the mode: 1 repeats every timeValue seconds, 2 sends a "Percent"
 * progress table each frame until timeValue passes and then calls the complete handler, and 3
 * fires once after timeValue. An optional delay runs before any mode. Pausing records the pause
 * moment, and resuming shifts LastTime forward by the paused span. ClearInterval resets all state,
 * and a Start call is needed to run again.
 */
using UnityEngine;
using System.Collections;

public class IntervalTimer : MonoBehaviour {
    /// <summary>
    /// Shared across all instances and increased on every construction. GameTimer uses it to name
    /// its timer objects.
    /// </summary>
    public static int ID = 0;
    private bool Running;
    private bool Pause;
    private float PauseTimes;
    private string updateHandle;
    private GameObject updatetarget;
    private Hashtable updatePara;
    private float timeValue;
    /// <summary>
    /// 0 means "not stamped yet": the next running LateUpdate sets it to Time.time.
    /// </summary>
    private float LastTime;
    private float loopType;
    private float DelayTime;
    private string completeHandle;
    private Hashtable completePara;

    [HideInInspector]
    public int Ease;

    public IntervalTimer()
    {
        ID++;
    }
    /// <summary>
    /// Ignored when not running. The new value is used from the next comparison, and in mode 2 it
    /// also rescales Percent.
    /// </summary>
    public void UpdateTimeValue(float t)
    {
        if (Running)
        {
            timeValue = t;
        }
    }


    /// <summary>
    /// LastTime is not reset here. After ClearInterval it is 0, so the count starts from the next
    /// LateUpdate.
    /// </summary>
    public void StartIntervalLoop(string OnUpdate, Hashtable OnUpdatePara , GameObject Target , float time , float delay)
    {
        this.loopType = 1;
        this.updateHandle = OnUpdate;
        this.updatePara = OnUpdatePara;
        this.updatetarget = Target;
        this.timeValue = time;
        this.DelayTime = delay;
        this.Running = true;
    }

    public void StartIntervalOneTime(string OnComplete, Hashtable OnCompletePara , GameObject Target , float time , float delay)
    {
        this.loopType = 3;
        this.updateHandle = OnComplete;
        this.updatePara = OnCompletePara;
        this.updatetarget = Target;
        this.timeValue = time;
        this.DelayTime = delay;
        this.Running = true;
    }

    /// <summary>
    /// When OnCompletePara is null and OnUpdatePara is not, both fields refer to the same
    /// Hashtable, so the complete handler also receives the last Percent written.
    /// </summary>
    public void StartIntervalLoopInTimer(string OnUpdate, Hashtable OnUpdatePara, GameObject Target, string OnComplete, Hashtable OnCompletePara, float Limittime, float delay)
    {
        this.loopType = 2;
        this.updateHandle = OnUpdate;
        this.updatePara = OnUpdatePara;
        this.updatetarget = Target;
        this.completeHandle = OnComplete;
        if (OnCompletePara == null)
        {
            this.completePara = OnUpdatePara;
        }
        else
        {
            this.completePara = OnCompletePara;
        }
        this.timeValue = Limittime;
        this.DelayTime = delay;
        this.Running = true;
    }

    /// <summary>
    /// The delay is measured from the first running frame. When it ends, LastTime goes back to 0,
    /// so timing restarts on the following frame. In mode 1 LastTime becomes now after each fire,
    /// so lateness carries forward and at most one callback fires per frame. In mode 2 with
    /// timeValue 2, 0.5 seconds in gives Percent 0.25. An update never sends 1, because the
    /// complete handler is sent instead.
    /// </summary>
    void LateUpdate()
    {
        if (this.Running && !this.Pause)
        {
            if (this.LastTime == 0)
            {
                this.LastTime = Time.time;
            }
            if (this.DelayTime > 0)
            {
                float now = Time.time;
                if (now - this.LastTime >= this.DelayTime)
                {
                    this.DelayTime = 0;
                    this.LastTime = 0;
                }
                return;
            }
            if (this.loopType == 1)
            {
                float now = Time.time;
                if (now - this.LastTime >= this.timeValue)
                {
                    this.LastTime = now;
                    if (this.updateHandle != null)
                    {
                        CallBack(updateHandle, updatePara);
                    }
                }
            }
            else if (this.loopType == 2)
            {
                float now = Time.time;
                if (now - this.LastTime >= this.timeValue)
                {
                    this.Running = false;
                    CallBack(completeHandle, completePara);
                }
                else
                {
                    float per = (now - this.LastTime) / this.timeValue;
                    if (this.updatePara == null)
                    {
                        this.updatePara = new Hashtable();
                    }
                    if (this.updatePara.ContainsKey("Percent"))
                    {
                        updatePara["Percent"] = per;
                    }
                    else
                    {
                        updatePara.Add("Percent", per);
                    }
                    CallBack(updateHandle, updatePara);
                }
            }
            else if (this.loopType == 3)
            {
                float now = Time.time;
                if (now - this.LastTime >= this.timeValue)
                {
                    this.Running = false;
                    if (this.updateHandle != null)
                    {
                        CallBack(updateHandle, updatePara);
                    }
                }
            }
            
        }
    }

    /// <summary>
    /// Guarded so a second pause keeps the first pause moment.
    /// </summary>
    public void PauseTimer()
    {
        if (this.Running && !this.Pause)
        {
            PauseTimes = Time.time;
            this.Pause = true;
        }
    }

    /// <summary>
    /// Example: LastTime 10, paused at 12 and resumed at 15 gives LastTime 13, so the 2 seconds
    /// that had passed are kept.
    /// </summary>
    public void ResumeTimer()
    {
        if (this.Pause)
        {
            this.LastTime = this.LastTime + Time.time - this.PauseTimes;
            this.Pause = false;
        }
    }

    /// <summary>
    /// Writes to updatePara, the table sent to the update and one-shot handlers. It throws if no
    /// table was given or created.
    /// </summary>
    public void ChangeCompletePara(object Key, object Value)
    {
        if(this.updatePara.Contains(Key)){
			this.updatePara.Remove(Key);
		}
		this.updatePara.Add(Key, Value);
    }
	
	/// <summary>
	/// A missing key yields null from the Hashtable indexer. The key is removed after it is read.
	/// </summary>
	public object GetCompleteParavalue(object Key){
		object value = this.updatePara[Key];
		if(this.updatePara.Contains(Key)){
			this.updatePara.Remove(Key);
		}
		return value;
	}

    /// <summary>
    /// Before the first stamp it reports the full timeValue, and it reports 0 once the timer has
    /// stopped.
    /// </summary>
    public float GetOnTimeLeftTime()
    {
        if (this.Running)
        {
            if (LastTime == 0)
            {
                return timeValue;
            }

            float now = Time.time;
            float left = timeValue - (now - LastTime);
            if (left <= 0)
            {
                return 0;
            }
            else
            {
                return left;
            }
        }
        else
        {
            return 0;
        }
    }

    public bool isRunning(){
        return Running;
    }
    /// <summary>
    /// Falls back to this object when no target was set. With no parameters it uses the
    /// one-argument SendMessage, so the handler can take no arguments, as GameTimer's
    /// UpdateTimeHandler does.
    /// </summary>
    private void CallBack(string callbackType, Hashtable callbackPara)
    {
        GameObject target;
        if (updatetarget == null)
        {
            target = gameObject;
        }
        else
        {
            target = updatetarget;
        }
		if(callbackPara!=null){
            target.SendMessage(callbackType, callbackPara);
		}else{
            target.SendMessage(callbackType);
		}
    }

    /// <summary>
    /// Also clears Pause and zeroes LastTime, so the next Start begins fresh and unpaused.
    /// </summary>
    public void ClearInterval()
    {
        this.Ease = 0;
        this.loopType = 0;
        this.LastTime = 0;
        this.DelayTime = 0;
        this.Running = false;
        this.Pause = false; 
        this.updateHandle = null;
        this.updatePara = null;
        this.updatetarget = null;
        this.completeHandle = null;
        this.completePara = null;
    }
    public void Dispose()
    {
        ClearInterval();
        Destroy(this.gameObject);
    }
}
