using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game scene's texts and game-over panel. The best score is kept in PlayerPrefs "maxScore".
/// </summary>
public class UImanager : MonoBehaviour {

	public Text scoreText;
	public Text bonusText;
	public GameObject gameOverPanel;
	private int score;

	public void bonusTextUpdate()
	{
		bonusText.text = PlayerPrefs.GetInt("bonus").ToString();
	}

	public void ScoreChange()
	{
		score += 1;
		scoreText.text = score.ToString();
	}

	public void PlayerDead()
	{
		gameOverPanel.SetActive(true);
		if (score > PlayerPrefs.GetInt("maxScore"))
		{
			PlayerPrefs.SetInt("maxScore", score);
		}
	}
}
