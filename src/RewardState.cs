/*
 * Shows, one at a time, the characters the finished run has unlocked, then moves to the game-over
 * state. Notify closes the session timer, saves the score and calls Tap; each Tap asks
 * Presenter.Check for the next unlockable character from idx onward, which marks it owned and
 * returns its index or -1. When none remain it restores the UI, sends a game-over analytics event
 * and switches state.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.Analytics;

public class RewardState : IState {
	Controller controller;
	ScoreManager scoreManager;
	Balance balance;
	Animation anim;
	CharacterInfo[] list;
	/// <summary>
	/// Scans start at 1, so the first list entry is never offered as a reward; idx returns to 1
	/// after each reward screen.
	/// </summary>
	int idx = 1;
	Image charIcon;
	Text nameLabel;
	int bestScore, totalScore;
	int unlockCharacterAmount = 0;
	Color originalColor;


	public RewardState (Controller controller) {
		this.controller = controller;
		scoreManager = Util.FindComponentWithTag<ScoreManager>(ScoreManager.TAG);
		balance = Util.FindComponentWithTag<Balance>(Balance.TAG);
		anim = controller.imgTarChar.GetComponent<Animation>();
		list = Util.FindComponentWithTag<CharacterList>(CharacterList.TAG).list;
		charIcon = controller.imgTarChar.GetComponent<Image>();
		this.nameLabel = controller.labelName.GetComponent<Text>();
	}

	public void Notify () {
		controller.durationSession = Time.time - controller.durationSession; // end session
		unlockCharacterAmount = 0; // init

		scoreManager.Save();
		bestScore = ScoreManager.GetBest();
		totalScore = ScoreManager.GetTotal();
		// Captured before SetActive tints the icon white, so hiding the panel can put the colour
		// back.
		originalColor = charIcon.color;

		Tap();
	}

	public void SetActive (bool isEnable) {
		controller.panelBG.SetActive(isEnable);
		controller.imgTarChar.SetActive(isEnable);
		controller.labelName.SetActive(isEnable);
		controller.labelReward.SetActive(isEnable);

		if (isEnable) {
			charIcon.color = Color.white;
		} else {
			charIcon.color = originalColor;	// back to original color
		}
	}
	
	public void PressedCreditBtn () {
		Debug.LogWarning("Do nothing!");
	}

	public void PressCharachterBtn () {
		Debug.LogWarning("Do nothing!");
	}

	public void Tap () {
		// After a hit idx stays on that entry, so the next Tap continues the scan from the last
		// unlocked character.
		idx = Presenter.Check(list, idx, bestScore, totalScore);

		if (idx < 0) {
			idx = 1;
			SetActive(false);

			NotifyAnalytics();

			controller.Set(controller.gameOverState);
			return;
		}
		if (anim.isPlaying) {
			anim.Stop();
		}
		SetActive(true);
		
		CharacterInfo info = list[idx];
		charIcon.sprite = info.icon;
		nameLabel.text = info.displayName;
		anim.Play();
		// Counted per run and reset in Notify, so the analytics event reports how many unlocks
		// this run produced.
		unlockCharacterAmount++;
	}

	void NotifyAnalytics () {
		// The analytics sku comes from the character currently loaded, not from any unlocked one.
		int loadedCharIdx =  PlayerPrefs.GetInt(PrefabsKey.LOADED_CHARACTER, 0);
		var param = new Dictionary<string, object>();
		param.Add(AnalyticsKey.CHARACTER_SKU, list[loadedCharIdx].sku);
		param.Add(AnalyticsKey.SCORE, scoreManager.score);
		param.Add(AnalyticsKey.BEST_SCORE, bestScore);
		param.Add(AnalyticsKey.TOTAL_SCORE, totalScore);
		param.Add(AnalyticsKey.CATCHED_COINS, balance.catchedCoins);
		param.Add(AnalyticsKey.UNLOCK_AMOUNT_EACH_PLAY, unlockCharacterAmount);
		param.Add(AnalyticsKey.DURATION_SESSION, controller.durationSession);
		param.Add(AnalyticsKey.IS_SECOND_CHANCE, controller.isKeepScore);

		Analytics.CustomEvent(AnalyticsKey.GAME_OVER, param);
	}
	
	public void PressedSelectBtn () {
		Tap();
	}

	public void PressBackBtn () {
		Debug.LogWarning("Do nothing!");
	}

	public void PressedCoinBtn () {
		Debug.LogWarning("Do nothing!");
	}

	public void PressedAdsBtn () {
		Debug.LogWarning("Do nothing!");
	}

	public void PressedBuyBtn () {
		Debug.LogWarning("Do nothing!");
	}
	
	public void GameOver () {
		Debug.LogWarning("Do nothing!");
	}
}
