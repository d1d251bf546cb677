/*
 * Bridges PhoneInterface calls on iOS to native functions linked into the app through
 * DllImport("__Internal"), and sends ad calls to Control. When GameData.IsDebug is set, native
 * calls are skipped and some are only printed. init starts the native side and creates the
 * GameCenter child that score submission and the leaderboard depend on, so those calls do nothing
 * before init. SaveScoreData and SaveStarData only print their data.
 */
using UnityEngine;
using System.Runtime.InteropServices;
public class IphoneInterface :PhoneInterface 
{
    public GameCenter GameCenter_link;
    private GameCenter GameCenterObj;
    
    [DllImport("__Internal")]
    private static extern void _startup();
    [DllImport("__Internal")]
    private static extern void _ShowWainingBox(string strTitle, string strText);
    [DllImport("__Internal")]
    private static extern void _openAppaleShop(string appid);
	[DllImport("__Internal")]
	private static extern void _showAllAppaleShop(string developName);
	[DllImport("__Internal")]
	private static extern void _goToAppStoreRate(string appId);

    public void init()
    {
        if (!GameData.IsDebug)
        {
            _startup();
        }
        GameCenterObj = Object.Instantiate(GameCenter_link) as GameCenter;
        GameCenterObj.transform.parent = transform;
    }
    /// <summary>
    /// Submits only a nonzero best score that beats the last submitted value for that index. For
    /// example, a best of 120 against a submitted 100 is sent, and calling again with 120 does
    /// nothing. The bookkeeping also runs in debug, where only the GameCenter call is skipped.
    /// </summary>
    public void SubmitScoreAuto(int index)
    {
        int bestScore = GameData.getHighScore(index);
        if (GameCenterObj != null && bestScore != 0 && bestScore > (int)GameData.SubmitHighScore[index])
        {
            GameData.SubmitHighScore[index] = bestScore;
            GameData.CanSubmitToServer[index] = true;
            if (!GameData.IsDebug)
            {
                GameCenterObj.SubmitScore(bestScore, index);
            }
        }
    }

    /// <summary>
    /// The id must be longer than 5 characters and the build must not be in debug.
    /// </summary>
    public void OpenRatePage()
    {
        if (!GameData.RateAppId.Equals(string.Empty) &&
            GameData.RateAppId.Length > 5 && !GameData.IsDebug)
        {
            _goToAppStoreRate(GameData.RateAppId);
        }
    }

    /// <summary>
    /// Same length and debug checks as OpenRatePage. In debug the id is only printed.
    /// </summary>
    public void OpenAppleAppPage(string appleId)
    {
        if(GameData.IsDebug){
			print("OpenAppleAppPage==="+appleId);
		}
		if (!appleId.Equals(string.Empty) &&
			appleId.Length > 5 && !GameData.IsDebug)
		{
			_openAppaleShop(appleId);
		}
    }

    public void ShowLeaderBoard()
    {
        if (GameCenterObj!=null)
        {
            GameCenterObj.ShowLeaderboard();
        }
    }
	
	public void ShowInterstitial(){
		Control.ShowInterstitial();
	}
	
	public void ShowMoreGame(){
		if(GameData.IsDebug){
			print("ShowMoreGame");
		}
		if(!GameData.IsDebug){
			_showAllAppaleShop("test");
		}
	}
    public void SaveScoreData(string data)
    {
        print(data);
    }
    public void SaveStarData(string data)
    {
        print(data);
    }

    public void ShowWindows(string title,string content)
    {
        if (!GameData.IsDebug)
        {
            _ShowWainingBox(title, content);
        }
    }

    public void GetNetWorkState()
    {

    }
	public void HideAd(){
		Control.HideAd();
	}
	public void ShowAd(){
		Control.ShowAd();
	}
}
