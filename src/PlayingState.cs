/*
 * Game-play state of the Controller's state machine: Notify resets caught coins and, unless
 * isKeepScore is set, the score, shows the play UI and records the session start time. Each tap
 * makes the player jump; GameOver hides the play UI and hands over to the reward state.
 */
using UnityEngine;

public class PlayingState : IState {
	Controller controller;
	Balance balance;
	ScoreManager scoreManager;
	Player player;
	Animation zoomAnim;
	
	public PlayingState (Controller controller) {
		this.controller = controller;
		balance = Util.FindComponentWithTag<Balance>(Balance.TAG);
		scoreManager = Util.FindComponentWithTag<ScoreManager>(ScoreManager.TAG);
		zoomAnim = controller.cameraTrans.GetComponent<Animation>();
	}
	
	public void Notify () {
		balance.ResetCatchedCoins();
		if (!controller.isKeepScore) {
			scoreManager.Reset();
		}
		player = controller.player.GetComponent<Player>();
		SetActive(true);
		
		// Holds a start timestamp here; RewardState.Notify later subtracts it from Time.time to
		// get the session length.
		controller.durationSession = Time.time; //start session
	}
	
	public void SetActive (bool isEnable) {
		if (isEnable) {
			zoomAnim.Play();
		}
		controller.playingLabelScore.SetActive(isEnable);
		controller.coinBtn.SetActive(isEnable);
		if (isEnable) {
			// Following is only switched on here; disabling the state leaves the camera setting as
			// it is.
			controller.cameraSpoorer.isFollow = true;
		}
		controller.ShowTapLabel(isEnable, 2f);
	}

	public void PressedCreditBtn () {
		Debug.LogWarning("Do nothing!");
	}

	public void PressCharachterBtn () {
		Debug.LogWarning("Do nothing!");
	}

	public void Tap () {
		player.Jump();
		controller.ShowTapLabel(false, 5f);
	}
	
	public void PressedSelectBtn () {
		Debug.LogWarning("Do nothing!");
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
		SetActive(false);
		
		controller.Set(controller.rewardState);
	}
}
