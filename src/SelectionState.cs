/*
 * Character-select state: Notify shows the picker UI and the coin button's extra marker when an ad
 * is ready. Back returns to the title state, Coin goes to the coin-earning state only while an ad
 * is ready, Buy is passed to the Businessman, and Select either starts playing with the loaded
 * character or switches to the title state and loads the chosen one.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class SelectionState : IState {
	Controller controller;
	ScrollView scrollView;
	Businessman businessman;
	AdsManager ads;
	GameObject coinExtraBtn;

	public SelectionState (Controller controller) {
		this.controller = controller;
		businessman = Util.FindComponentWithTag<Businessman>(Businessman.TAG);
		ads = Util.FindComponentWithTag<AdsManager>(AdsManager.TAG);
		// imgCross, a child of the coin button, is shown only while an ad is ready and hidden on
		// every way out of this state.
		coinExtraBtn = controller.coinBtn.transform.FindChild("imgCross").gameObject;
	}
	
	public void Notify () {
		SetActive(true);

		// Is ads ready
		if (Advertisement.isSupported && Advertisement.IsReady(ads.zoneID)) {
			coinExtraBtn.SetActive(true);
		} 
	}

	public void SetActive (bool isEnable) {
		controller.panelBG.SetActive(isEnable);
		controller.scrollView.SetActive(isEnable);
		controller.btnBack.SetActive(isEnable);
		controller.btnSelection.SetActive(isEnable);
		controller.btnBuy.SetActive(isEnable);
		controller.labelName.SetActive(isEnable);
		controller.labelTag.SetActive(isEnable);
		controller.labelDes.SetActive(isEnable);
		controller.labelCondirionDes.SetActive(isEnable);
		controller.imgTarChar.SetActive(isEnable);
	}

	public void PressedCreditBtn () {
		Debug.LogWarning("Do nothing!");
	}

	public void PressCharachterBtn () {
		Debug.LogWarning("Do nothing!");
	}

	public void Tap () {
		Debug.LogWarning("Do nothing!");
	}

	public void PressBackBtn () {
		coinExtraBtn.SetActive(false);
		SetActive(false);
		controller.Set(controller.titleState);
	}

	public void PressedAdsBtn () {
		Debug.LogWarning("Do nothing!");
	}

	public void PressedCoinBtn () {
		if (!Advertisement.isSupported) {
			return;
		}
		if (!Advertisement.IsReady(ads.zoneID)) {
			return;
		}
		
		coinExtraBtn.SetActive(false);
		SetActive(false);
		controller.Set(controller.earnCoinState);
	}

	public void PressedBuyBtn () {
		businessman.Buy();
	}

	public void PressedSelectBtn () {
		if (scrollView == null) {
			// Looked up on the first press rather than in the constructor.
			scrollView = Util.FindComponentWithTag<ScrollView>(ScrollView.TAG);
		}
		int loadedCharacter = PlayerPrefs.GetInt(PrefabsKey.LOADED_CHARACTER, 0);	// Default, first character
		// Picking the character already loaded (PlayerPrefs default 0) skips reloading and starts
		// play directly.
		if (scrollView.selectedCharIdx == loadedCharacter) {
			coinExtraBtn.SetActive(false);
			SetActive(false);
			controller.Set(controller.playingState);
			return;
		}
		coinExtraBtn.SetActive(false);
		SetActive(false);
		
		// The state switches to title before Load is called with the new index.
		controller.Set(controller.titleState);

		// reload charactor
		controller.Load(scrollView.selectedCharIdx);
	}
	
	public void GameOver () {
		Debug.LogWarning("Do nothing!");
	}
}
