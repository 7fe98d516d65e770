/*
 * Serializable description of one character and its unlock rule. Own marks it owned and stores 1
 * under the lowercased sku. It then sends an unlock analytics event with the mission type and
 * notifies the optional callback.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Analytics;


[System.Serializable]
public class CharacterInfo{
	public interface Callback{
		void OnIsOwnChanged(bool isOwn);
	}

    public enum MissionType
    {
		bestScore,
		totalScore,
		touchItem,
		coin
	}

	public string displayName;
	public string sku;
	public Sprite icon;
	public GameObject prefabs;
	public string des;
	public bool isOwn;
	public MissionType type;
	public int value;
	public string itemSku;

	public Callback callback{ private get; set; }

	public void Own(){
		isOwn = true;
		// CharacterList reads this same lowercased key when it loads.
		PlayerPrefs.SetInt ( sku.ToLower(), 1 );

        var eventData = new Dictionary<string, object>();
        eventData.Add(AnalyticsKey.CHARACTER_SKU, sku);
        eventData.Add(AnalyticsKey.UNLOCK_MISSION_TYPE, type.ToString());
        Analytics.CustomEvent(AnalyticsKey.UNLOCK_CHARACTER, eventData);

        if (callback != null)
			callback.OnIsOwnChanged (isOwn);
	}
}
