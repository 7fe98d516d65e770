/*
 * Keeps the coin balance in PlayerPrefs under PrefabsKey.BALANCE and counts the coins caught in
 * the current run. Deposit and Consume read the stored value, change it, write it back and then
 * notify the single registered callback.
 */
using UnityEngine;
using UnityEngine.UI;

public class Balance : MonoBehaviour{
	public const string TAG = "Balance";

	/// <summary>
	/// Interface, 值發生改變時 會透過此通知
	/// </summary>
	public interface Callback{
		void OnBalanceChanged();
	}

	public Animation anim;

    public int catchedCoins { get; private set; }
	public Callback callback{ private get; set; }

	public void ResetCatchedCoins(){
        catchedCoins = 0;
    }

	public void Deposit(int deposit){
		int balance = PlayerPrefs.GetInt( PrefabsKey.BALANCE, 0 );
		balance += deposit;
		PlayerPrefs.SetInt( PrefabsKey.BALANCE, balance );

        // Adds one caught coin per call whatever the amount, so Deposit(10) also adds one.
        catchedCoins++;

		callback.OnBalanceChanged ();

		if( !anim.isPlaying )
			anim.Play ();
	}

	public bool Consume(int amount){
		int balance = PlayerPrefs.GetInt( PrefabsKey.BALANCE, 0 );
		balance -= amount;
		// A purchase that would go below zero is refused and storage stays untouched, e.g. 5 minus
		// 8 fails while 5 minus 5 leaves 0.
		if (balance < 0)
			return false;

		PlayerPrefs.SetInt( PrefabsKey.BALANCE, balance );
		callback.OnBalanceChanged ();

		return true;
	}

	public static int Inquire(){
		return PlayerPrefs.GetInt( PrefabsKey.BALANCE, 0 );
	}
}
