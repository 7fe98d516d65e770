/*
 * Holds the character list. On Awake it calls Own for every entry not yet owned whose lowercased
 * sku is stored as 1, so each of those also sends the unlock event again.
 */
using UnityEngine;

public class CharacterList : MonoBehaviour {
	public const string TAG = "PlayerList";

	[HideInInspector]
	public CharacterInfo[] list;

	void Awake(){
		LoadData ();
	}

	private void LoadData(){
		foreach (CharacterInfo cInfo in list) {
			if(cInfo.isOwn)
				continue;

			bool isOwn = PlayerPrefs.GetInt (cInfo.sku.ToLower (), 0) == 1 ? true : false;
			
			if(isOwn)
				cInfo.Own();
		}
	}
}
