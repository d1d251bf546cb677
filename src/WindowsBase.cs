/*
 * Base for popup windows that hands out ids, tracks open windows and plays their opening and
 * closing tweens. Ids and WinsPool are static, so all windows share the free ids 0 to 19 and the
 * list of ids in use. IOType picks the animation: 1 scales from and to zero, 2 slides along x and
 * 3 slides along y. iTween calls WindowsIn by name after the opening tween, and WindowsOut with
 * the Hide type after the closing tween.
 */
using UnityEngine;
using System.Collections;

public  class WindowsBase : AdapteInterface {
    [HideInInspector]
    public PageInterface Game;
    [HideInInspector]
    public int Id;
	[HideInInspector]
	public int IOType=1;//固定动画弹出弹窗方式
    public static ArrayList Ids = new ArrayList() { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16, 17, 18, 19 };
    public static ArrayList WinsPool = new ArrayList() { };
    //获取弹窗池子的数量
    public static int GetWinNum()
    {
        return WinsPool.Count;
    }
    //查看判断是否存在
    public static bool Contain(int w_id)
    {
        if (WinsPool.Contains(w_id)) return true;
        return false;
    }
    public void init()
    {
      // An Id under 20, including the default 0, is replaced by a random free id, which stays out
      // of Ids until Dispose; a larger Id is kept as set.
      if(Id<20) { int r = Random.Range(0, Ids.Count); Id = (int)Ids[r]; Ids.RemoveAt(r); }
      WinsPool.Add(Id);
	  if(GameData.IsDebug) print("WindowsBase==init==="+Id+"===="+WinsPool.Count+"==="+Ids.Count);
		// IOType 3 passes twice the clip_height to MoveBy that the other types pass, before its
		// tween starts.
		if(IOType==3)
			MoveBy(transform,2f*ScreenAdaptation.clip_height);
		else MoveBy(transform,ScreenAdaptation.clip_height);
		if(IOType==1) iTween.ScaleFrom(gameObject, iTween.Hash("scale",new Vector3(0, 0, 0), "easeType", "easeOutBack", "time", 0.4f, "oncomplete", "WindowsIn", "oncompletetarget", gameObject));
		else if(IOType==2) iTween.MoveFrom( transform.gameObject, iTween.Hash( "x",GameConfig.Game_Width,"easeType","easeOutBack", "time", 0.5f, "oncomplete", "WindowsIn", "oncompletetarget", this.gameObject));
		else if(IOType==3)
		iTween.MoveFrom( transform.gameObject, iTween.Hash( "y",-GameConfig.Game_Height,"time", 0.5f, "oncomplete", "WindowsIn", "oncompletetarget", this.gameObject));
    }
    //设置开始动画之后方法
    protected virtual void WindowsIn() { }
	public void Hide(string Type)
	{
		// A null Type becomes empty so that WindowsOut always receives a string.
		if(Type==null) Type=string.Empty;
		if(IOType==1)
			iTween.ScaleTo(gameObject, iTween.Hash("scale",new Vector3(0, 0, 0), "easeType", "easeInBack", "time", 0.4f, "oncomplete", "WindowsOut", "oncompletetarget", gameObject,"oncompleteparams",Type));
		else if(IOType==2)
			iTween.MoveTo( gameObject, iTween.Hash( "x",-GameConfig.Game_Width,"easeType","easeInBack", "time", 0.4f,"delay",0.1f,  "oncomplete", "WindowsOut", "oncompletetarget", gameObject,"oncompleteparams",Type));
		else if(IOType==3)
			iTween.MoveTo( gameObject, iTween.Hash( "y",-GameConfig.Game_Height, "time", 0.8f, "delay",0.1f, "oncomplete", "WindowsOut", "oncompletetarget", gameObject,"oncompleteparams",Type));
	}
	protected virtual void WindowsOut(string Type){ }
    public void Dispose()
    {
        // Only ids under 20 go back to the free list, and an id is never added there twice.
        if (Id < 20 && Ids.Contains(Id) == false) Ids.Add(Id);
        WinsPool.Remove(Id);
		if(GameData.IsDebug) print("WindowsBase==Dispose==="+Id+"===="+WinsPool.Count+"==="+Ids.Count);
        Game = null;
        Destroy(gameObject);
    }
}
