/*
 * Credits screen state. Notify shows the panel background, the back button, two link buttons and
 * the credit label. Back hides them and returns to the title state, and every other input only
 * logs a warning.
 */
using UnityEngine;

public class CreditStat : IState {
	private Controller controller;

	public CreditStat( Controller controller ){
		this.controller = controller;
	}

	public void Notify(){
		SetActive (true);
	}

	/// <summary>
	/// Toggles exactly the objects this screen owns: true on entry, false on leaving.
	/// </summary>
	public void SetActive (bool isEnable){
		controller.panelBG.SetActive (isEnable);
		controller.btnBack.SetActive (isEnable);
		controller.btnCreditLink1.SetActive (isEnable);
		controller.btnCreditLink2.SetActive (isEnable);
		controller.labelCredit.SetActive (isEnable);
	}

	public void PressedCreditBtn (){
		Debug.LogWarning ("Do nothing!");
	}
	
	public void PressCharachterBtn (){
		Debug.LogWarning ("Do nothing!");
	}

	public void Tap(){
		Debug.LogWarning ("Do nothing!");
	}
	public void PressedSelectBtn (){
		Debug.LogWarning ("Do nothing!");
	}
	public void PressBackBtn (){
		SetActive (false);
		controller.Set (controller.titleState);
	}
	
	public void PressedCoinBtn (){
		Debug.LogWarning ("Do nothing!");
	}	
	
	public void PressedAdsBtn(){
		Debug.LogWarning ("Do nothing!");
	}
	
	public void PressedBuyBtn(){
		Debug.LogWarning ("Do nothing!");
	}

	public void GameOver(){
		Debug.LogWarning ("Do nothing!");
	}
}
