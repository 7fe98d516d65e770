/*
 * Buys the character selected in the scroll view with coins. Buy charges the character's value
 * through Balance.Consume, marks it owned, and increments a persistent purchase counter. It then
 * sends that counter as the sequence, with the sku and price, in a buy-with-coins analytics event.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Analytics;

public class Businessman : MonoBehaviour {
    public const string TAG = "Businessman";

    public ScrollView scrollView;

    private Balance balance;
	private CharacterInfo [] list;

	void Awake(){
		list = Util.FindComponentWithTag<CharacterList> ( CharacterList.TAG ).list; // find previous object which tag name is "PlayerList"

        balance = Util.FindComponentWithTag<Balance>(Balance.TAG); // find previous object which tag name is "Balance"
    }

    public bool Buy(){
        CharacterInfo info = list[scrollView.selectedCharIdx];
        bool isSuccessful = balance.Consume(info.value);

        // With too few coins, nothing is owned, counted or reported.
        if (isSuccessful == false)
            return false;

        info.Own();

        // The counter defaults to 0, so the first purchase reports sequence 1.
        int sequence = PlayerPrefs.GetInt(PrefabsKey.COST_COIN_BUY_CHARACTER_AMOUNT, 0);
        sequence++;
        PlayerPrefs.SetInt(PrefabsKey.COST_COIN_BUY_CHARACTER_AMOUNT, sequence);

        var eventData = new Dictionary<string, object>();
        eventData.Add(AnalyticsKey.CHARACTER_SKU, info.sku);
        eventData.Add(AnalyticsKey.PRICE_COINS, info.value);
        eventData.Add(AnalyticsKey.SEQUENCE, sequence);
        Analytics.CustomEvent(AnalyticsKey.BUY_CHARACTER_WITH_COINS, eventData);

        return true;
    }
}
