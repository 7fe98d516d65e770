/*
 * A pooled coin that hides itself when the player collides with it or when it is recycled. Its
 * Item.ICallback hook, OnTouchedItem, hides it and deposits one coin into Balance.
 */
using UnityEngine;

public class Coin : MonoBehaviour, IRecyclable, Item.ICallback {
	public const string TAG = "Coin";
	private Balance balance;

	void Awake(){
		balance = Util.FindComponentWithTag<Balance> ( Balance.TAG ); // find previous object which tag name is "Balance"
	}

	void OnCollisionEnter(Collision collision){
		if (collision.gameObject.tag != Player.TAG)
			return;

		gameObject.SetActive (false);
	}

	public void Recycle(){
		gameObject.SetActive (false);
	}

	public void OnTouchedItem(){
		gameObject.SetActive (false);
		balance.Deposit (1);
	}
}
