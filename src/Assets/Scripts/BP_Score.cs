/*
 * Score pushes each new value into the score texts. When it exceeds the stored highscore, it saves
 * the value, flags the highscore animation and posts the score to the leaderboard if the local
 * user is authenticated.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class BP_Score : BP_Singleton<BP_Score>
{
	public bool shouldAnimateHighscore;

	int _score;
	public int Score
	{
		get
		{
			return _score;
		}
		set
		{
			_score = value;

			BP_UIManager.Instance.scoreText.text = Score.ToString();

			BP_UIManager.Instance.overScoreText.text = "" + Score;

			// The default message is overwritten below whenever the stored highscore is beaten.
			BP_UIManager.Instance.beatOrNotText.text = "You Didn't Beat Your Highscore!";

			if(BP_Storage.Score < Score)
			{
				BP_UIManager.Instance.beatOrNotText.text = "New Highscore!";

				if(Social.localUser.authenticated)
				{
					BP_PlayServices.Instance.PostScoreToLeaderboard(_score, "LEADERBOARD_ID");
				}
				
				BP_Storage.Score = Score;
				shouldAnimateHighscore = true;
			}
		}
	}

	public void ResetScore()
	{
		Score = 0;
	}
}
