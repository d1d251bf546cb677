using UnityEngine;

/// <summary>
/// The iPhone leaderboard through Social: the player signs in when the object starts.
/// </summary>
public class GameCenter : MonoBehaviour {
	void Start(){
		Social.localUser.Authenticate(success => {});
	}
	public void SubmitScore(int score, int index){
		if(Social.localUser.authenticated){
			Social.ReportScore(score, (string)GameData.leaderboardID[index], success => {});
		}
	}
	public void ShowLeaderboard(){
		if(Social.localUser.authenticated){
			Social.ShowLeaderboardUI();
		}
	}
}
