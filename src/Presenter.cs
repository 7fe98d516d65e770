using UnityEngine;

public class Presenter
{ // *** No state, it's just help ctrl to check reward state***

	/// <summary>
	/// Unlocks at most one character per call, the first unowned match at or after idx, and returns
	/// its index, or -1 when none qualify.
	/// </summary>
	public static int Check (CharacterInfo[] list, int idx, int bestScore, int totalScore) {
		for (; idx < list.Length; idx++) {
			CharacterInfo info = list[idx];

			// owned character is ignored
			if (IsOwn(info)) continue;
			
			switch (info.type) {
			case CharacterInfo.MissionType.bestScore:
				if (bestScore >= info.value) {
					info.Own();
					return idx;
				}
				break;
			case CharacterInfo.MissionType.totalScore:
				if (totalScore >= info.value) {
					info.Own();
					return idx;
				}
				break;
			// The touch count is reset on unlock, so the next item-based character must be earned
			// from zero.
			case CharacterInfo.MissionType.touchItem:
				int touchCountSoFar = PlayerPrefs.GetInt(info.itemSku.ToLower(), 0);
				if (touchCountSoFar >= info.value) {
					info.Own();
					PlayerPrefs.SetInt(info.itemSku.ToLower(), 0);		// reset touch count
					return idx;
				}
				break;
			// Coin characters are only bought, never unlocked here.
			default:
				// coin, never reach this code block
				break;
			}
		}
		return -1;
	}

	/// <summary>
	/// Owned either by a nonzero sku flag in PlayerPrefs or by the in-memory isOwn flag.
	/// </summary>
	static bool IsOwn (CharacterInfo element) {
		bool isOwn = PlayerPrefs.GetInt(element.sku.ToLower(), 0) == 0 ? false : true;
		if (element.isOwn) isOwn = true;
		
		return isOwn;
	}

}
