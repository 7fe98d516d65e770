/*
 * Game-over state. On entry it hides the player and shows the best and current scores. It offers a
 * second-chance ad when ads are supported and ready and the run was not already a kept-score
 * continuation. A finished ad sets Controller.isKeepScore and goes straight back to title through
 * PressedSelectBtn. Without the ad button, the score labels move to fill the space.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.Advertisements;
using UnityEngine.Analytics;

public class GameOverState : IState {
	private const string ADS_BTN_TEXT = "Second Chance?";

	private Controller controller;

	private Text bestLabel;
	private Text scoreLabel;
	private Vector3 originalBestPos;
	private Vector3 originalScorePos;

	private AdsManager ads;
	private ScoreManager scoreManager;

	private ShowOptions options;

	private bool shouldAnalytics;

	private Dictionary<string, object> eventData;

	public GameOverState( Controller controller ){
		this.controller = controller;

		ads = Util.FindComponentWithTag<AdsManager> ( AdsManager.TAG );
		scoreManager = Util.FindComponentWithTag<ScoreManager> ( ScoreManager.TAG );

		bestLabel = controller.overLabelBest.GetComponent<Text>();
		scoreLabel = controller.overLabelScore.GetComponent<Text>();

		// Original label positions are stored so ShowAdsUI can restore them after a visit without
		// the ad button has moved them.
		originalBestPos = bestLabel.rectTransform.localPosition;
		originalScorePos = scoreLabel.rectTransform.localPosition;

		// prepare for analytics
		options = new ShowOptions ();
		options.resultCallback = ResultCallback;
	}

	public void Notify(){
		controller.player.gameObject.SetActive (false);

		// 計算分數
		int best = ScoreManager.GetBest();
		bestLabel.text = string.Empty + best;
		scoreLabel.text = string.Empty + scoreManager.score;

		// The leave event is wanted only for runs that could be offered the ad; ResultCallback
		// clears this flag once an ad result has been reported.
		if (controller.isKeepScore == false)
			shouldAnalytics = true;
		else
			shouldAnalytics = false;

		eventData = new Dictionary<string, object> ();
		eventData.Add(AnalyticsKey.BEST_SCORE, best);

		controller.labelAdsBtn.text = ADS_BTN_TEXT;

		SetActive (true);

		// Runs after SetActive, which always hides btnAds, so the button comes back only when an
		// ad can be offered.
		ShowAdsUI ();

		Resources.UnloadUnusedAssets ();
	}

	public void SetActive (bool isEnable){
		controller.panelBG.SetActive(isEnable);
		controller.btnSelection.SetActive(isEnable);
		controller.btnShare.SetActive(isEnable);
		controller.overLabelScore.SetActive(isEnable);
		controller.overLabelBest.SetActive(isEnable);

		controller.btnAds.SetActive (false);
	}

	public void PressedCreditBtn (){
		Debug.LogWarning ("Do nothing!");
	}
	
	public void PressCharachterBtn (){
		Debug.LogWarning ("Do nothing!");
	}
	
	public void PressedSelectBtn (){
		if( shouldAnalytics == true ){
			eventData.Add(AnalyticsKey.IS_PRESSED_ADS_BTN, false);
			Analytics.CustomEvent(AnalyticsKey.SECOND_CHANCE, eventData);
		}

		controller.Reset ();

		SetActive (false);
		controller.Set (controller.titleState);
	}
	
	public void Tap(){
		PressedSelectBtn ();
	}

	public void PressBackBtn (){
		PressedSelectBtn ();
	}
	
	public void PressedCoinBtn (){
		Debug.LogWarning ("Do nothing!");
	}
	
	public void PressedAdsBtn(){
		eventData[AnalyticsKey.IS_PRESSED_ADS_BTN] = true;
		Advertisement.Show (ads.zoneID, options);
	}

	public void PressedBuyBtn(){
		Debug.LogWarning ("Do nothing!");
	}

	public void GameOver(){
		Debug.LogWarning ("Do nothing!");
	}

	private void ShowAdsUI(){
        bool adReady = Advertisement.IsReady(ads.zoneID);

        eventData.Add(AnalyticsKey.ADS_IS_SUPPORT, Advertisement.isSupported);
        eventData.Add(AnalyticsKey.ADS_IS_READY, adReady);

        // e.g. ads are supported and ready but isKeepScore is true because a second-chance run
        // just ended: the else branch clears the flag, so the next game over can offer the ad
        // again.
        if ( Advertisement.isSupported && adReady && controller.isKeepScore == false ) {
			controller.btnAds.SetActive (true);

			scoreLabel.rectTransform.localPosition = originalScorePos;
			bestLabel.rectTransform.localPosition = originalBestPos;
		} else {
			controller.isKeepScore = false;
			// The score label moves down 200 and the best label moves up 100 local units from
			// their stored positions.
			scoreLabel.rectTransform.localPosition = originalScorePos + Vector3.down * 200;
			bestLabel.rectTransform.localPosition = originalBestPos + Vector3.up * 100;
		}
	}

	private void ResultCallback(ShowResult result){
        // Any result, finished or not, sends the event here, so leaving afterwards must not send
        // it again.
        shouldAnalytics = false;
        if (result == ShowResult.Finished)
        {
            eventData[AnalyticsKey.ADS_IS_FINISHED] = true;
            Analytics.CustomEvent(AnalyticsKey.SECOND_CHANCE, eventData);
            controller.isKeepScore = true;
            // Going through the controller reaches this state's PressedSelectBtn, which resets the
            // scene and returns to title with isKeepScore still set.
            controller.PressedSelectBtn();
        }
        else{
            eventData[AnalyticsKey.ADS_IS_FINISHED] = false;
            Analytics.CustomEvent(AnalyticsKey.SECOND_CHANCE, eventData);
        }
	}
}
