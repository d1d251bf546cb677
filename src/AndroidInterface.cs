using UnityEngine;

/// <summary>
/// The Android build's bridge: ads go to GameControl, everything else to the app's Android
/// activity.
/// </summary>
public class AndroidInterface : PhoneInterface
{
    private AndroidJavaObject Activity;

    public void init()
    {
        AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        Activity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
    }
    /// <summary>
    /// Hands the installed package name to GameData, which keeps the game verified when it matches.
    /// </summary>
    public void VerifyPackageId()
    {
        GameData.CheckPackageInfo(Activity.Call<string>("getPackageName"));
    }
    public void SubmitScoreAuto(int index)
    {
        // The same rule as on iPhone: only a best score above the last submitted one is sent.
        int bestScore = GameData.getHighScore(index);
        if (bestScore != 0 && bestScore > (int)GameData.SubmitHighScore[index])
        {
            GameData.SubmitHighScore[index] = bestScore;
            GameData.CanSubmitToServer[index] = true;
            Activity.Call("submitScore", bestScore, index);
        }
    }
    public void ShowLeaderBoard()
    {
        Activity.Call("showLeaderBoard");
    }
    public void ShowMoreGame()
    {
        Activity.Call("showMoreGame", GameData.develop_Name);
    }
    public void OpenGooglePlay(string appId)
    {
        Activity.Call("openGooglePlay", appId);
    }
    public void ShowFeedBack()
    {
        Activity.Call("showFeedBack");
    }
    public void ShowFaceBook()
    {
        Activity.Call("showFaceBook");
    }
    public void SaveScoreData(string data)
    {
        Activity.Call("saveScoreData", data);
    }
    public void SaveStarData(string data)
    {
        Activity.Call("saveStarData", data);
    }
    public void GetNetWorkState()
    {
        Activity.Call("getNetWorkState");
    }
    public void ShowInterstitial()
    {
        Control.ShowInterstitial();
    }
    public void HideAd()
    {
        Control.HideAd();
    }
    public void ShowAd()
    {
        Control.ShowAd();
    }
}
