/*
 * State for earning coins by watching a rewarded ad. The constructor appends the reward amount to
 * both labels once and sets up show options whose callback pays adsReward when the ad finishes.
 * Each entry starts a fresh analytics payload with the current coin total. The watch-ads event is
 * sent on leaving without pressing the ad button, or on each ad result.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using System.Text;
using System.Collections.Generic;
using UnityEngine.Analytics;

public class EarnCoinState : IState {
	private const string ADS_BTN_TEXT = "Earn Bear";

	private Controller controller;
	
	private Balance balance;
	private AdsManager ads;

	private ShowOptions options;

	private Dictionary<string, object> eventData;

	private bool isPressedAdsBtn;

	public EarnCoinState( Controller controller ){
		this.controller = controller;

		ads = Util.FindComponentWithTag<AdsManager> ( AdsManager.TAG );
		balance = Util.FindComponentWithTag<Balance> ( Balance.TAG ); // find previous object which tag name is "Balance"

		InitText();

		//Configure the Show Options
		options = new ShowOptions();
        options.resultCallback = ResultCallback;
	}

	private void InitText(){
		// 取得實體
		StringBuilder sbLabelDes = new StringBuilder (26);
		StringBuilder sbLabelCongrat = new StringBuilder (20);

		Text labelDes = controller.earnCoinLabelDes.GetComponent<Text> ();
		Text labelCongrat = controller.earnCoinLabelCongraduation.GetComponent<Text> (); 
		
		// Appends to the label's scene text, e.g. "Watch for " with adsReward 10 becomes "Watch
		// for 10 x    ". This runs once per construction, so later visits do not append again.
		labelDes.text = sbLabelDes.Append( labelDes.text ).Append( controller.adsReward ).Append( " x    " ).ToString() ;
		labelCongrat.text = sbLabelCongrat.Append( labelCongrat.text ).Append( controller.adsReward ).Append( " x        " ).ToString();

		// 丟掉垃圾
		sbLabelDes = null;
		sbLabelCongrat = null;
	}

	public void Notify(){
		// Resetting the flag on each entry keeps an ad press from an earlier visit from
		// suppressing the leave event.
		isPressedAdsBtn = false;
		eventData = new Dictionary<string, object> ();
		eventData.Add(AnalyticsKey.TOTAL_COINS, Balance.Inquire());
		// 按下此按鈕的意義是 我已經確認看了廣告了 此時會轉到廣告畫面 但要給獎勵是要等廣告看完
		controller.labelAdsBtn.text = ADS_BTN_TEXT;

		SetActive (true);
		// SetActive(true) also enables the congratulation label, so it is switched off again here.
		controller.earnCoinLabelCongraduation.SetActive ( false );
	}

	public void SetActive (bool isEnable){
		controller.panelBG.SetActive(isEnable);
		
		controller.btnBack.SetActive(isEnable);
		controller.btnAds.SetActive(isEnable);
		controller.earnCoinLabelDes.SetActive(isEnable);
		
		controller.earnCoinLabelCongraduation.SetActive(isEnable);
	}

	public void PressedCreditBtn (){
		Debug.LogWarning ("Do nothing!");
	}
	
	public void PressCharachterBtn (){
		Debug.LogWarning ("Do nothing!");
	}

	public void PressedSelectBtn (){
		Debug.LogWarning ("Do nothing!");
	}

	public void Tap(){
		PressBackBtn ();
	}
	
	public void PressBackBtn (){
        // 如果不是按廣告按鈕離開的 則送按鈕沒有按下的analytics
        if (isPressedAdsBtn == false)
        {
            // The event is sent here only when no ad was requested; otherwise ResultCallback
            // reports it.
            eventData.Add(AnalyticsKey.IS_PRESSED_ADS_BTN, isPressedAdsBtn);
            Analytics.CustomEvent(AnalyticsKey.WATCH_ADS_2_EARN_COIN, eventData);
        }

        SetActive (false);
		controller.Set (controller.selectionState);
	}
	
	public void PressedCoinBtn (){
		Debug.LogWarning ("Do nothing!");
	}	

	public void PressedAdsBtn(){
		isPressedAdsBtn = true;
		// The indexer is used instead of Add, so pressing the button again does not throw on the
		// existing key.
		eventData[AnalyticsKey.IS_PRESSED_ADS_BTN] = isPressedAdsBtn;
		Advertisement.Show (ads.zoneID, options);
	}

	private void ResultCallback(ShowResult result){
		// Only a finished ad pays out. Skipped or failed results record false and leave the
		// balance unchanged.
		if (result == ShowResult.Finished) {
			balance.Deposit (controller.adsReward);

			controller.btnAds.SetActive(false);
			controller.earnCoinLabelDes.SetActive(false);

			controller.earnCoinLabelCongraduation.SetActive(true);

            eventData[AnalyticsKey.ADS_IS_FINISHED] = true;
            Analytics.CustomEvent(AnalyticsKey.WATCH_ADS_2_EARN_COIN, eventData);
        } else {
            eventData[AnalyticsKey.ADS_IS_FINISHED] = false;
            Analytics.CustomEvent(AnalyticsKey.WATCH_ADS_2_EARN_COIN, eventData);
        }
	}

	public void PressedBuyBtn(){
		Debug.LogWarning ("Do nothing!");
	}

	public void GameOver(){
		Debug.LogWarning ("Do nothing!");
	}
}
