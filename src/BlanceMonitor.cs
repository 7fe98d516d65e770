/*
 * Shows the stored coin balance in the child Text named "Text". It registers itself as the Balance
 * callback in Awake, then rereads PlayerPrefs on Start and on every change.
 */
using UnityEngine;
using UnityEngine.UI;

public class BlanceMonitor : MonoBehaviour, Balance.Callback {
	private Balance balance;

	private Text balanceLabel;

	void Awake(){
		balanceLabel = transform.FindChild ("Text").GetComponent<Text> ();

		balance = Util.FindComponentWithTag<Balance> ( Balance.TAG ); // find previous object which tag name is "Balance"

		balance.callback = this;
	}

	void Start (){
		Refresh ();
	}

	public void OnBalanceChanged(){
		Refresh ();
	}

	private void Refresh(){
		balanceLabel.text = string.Empty + Balance.Inquire ();
	}
}
