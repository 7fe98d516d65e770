/*
 * Counts the run's score, shows it and passes it to SpeedController; Save adds it to the stored
 * total and raises the stored best.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreManager : MonoBehaviour {
	public const string TAG = "ScoreManager";

	public int score { get; set; }
	public Text scoreText;

	public void Reset () {
		score = 0;
		Update();
	}

	public void Add () {
		score++;
		Update();
	}

	public void Save () {
		UpdateTotalScore();
		

		// Ties keep the old best: with a stored best of 10, a score of 10 returns here, while 12
		// is stored.
		if (score <= PlayerPrefs.GetInt(PrefabsKey.BEST_SCORE, 0)) {
			return;
		}
		
		// Save the score!!
		PlayerPrefs.SetInt(PrefabsKey.BEST_SCORE, score);
		PlayerPrefs.Save();
	}

	void UpdateTotalScore () {
		var total = PlayerPrefs.GetInt(PrefabsKey.TOTAL_SCORE, 0) + score;
		PlayerPrefs.SetInt(PrefabsKey.TOTAL_SCORE, total);
	}

	/// <summary>
	/// Named Update, so Unity also calls it every frame besides the calls from Reset and Add.
	/// </summary>
	void Update () {
		scoreText.text = "" + score;

		SpeedController.Change(score);
	}

	public static int GetTotal () {
		return PlayerPrefs.GetInt(PrefabsKey.TOTAL_SCORE, 0);
	}

	public static int GetBest () {
		return PlayerPrefs.GetInt(PrefabsKey.BEST_SCORE, 0);
	}
}
