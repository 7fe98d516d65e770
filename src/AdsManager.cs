using System.Collections;
using UnityEngine;
using UnityEngine.Advertisements;

public class AdsManager : MonoBehaviour {
	public interface ICallback{
		void OnInitAdsDone();
	}

	public const string TAG = "AdsManager";

	public string zoneID;

	public ICallback callback{ private get; set; }
	private float _startTime;

	public float timeout = 15f;
	private float _yieldTime = 1f;

	/// <summary>
	/// Waits first for the ads SDK to initialize, then for the zone to be ready; both waits share
	/// one timeout measured from the same start time, and callback.OnInitAdsDone is called on every
	/// exit path.
	/// </summary>
	IEnumerator Start (){
		if (string.IsNullOrEmpty (zoneID))
			zoneID = null; // If not set, initialize with default zone.
		
		_startTime = Time.timeSinceLevelLoad;
		
		// First wait until Unity ads is ready to show ads
		while(!Advertisement.isInitialized){
			if(Time.timeSinceLevelLoad - _startTime > timeout){
				Debug.LogWarning("The process for init ads has timed out. Ad not init.");
				callback.OnInitAdsDone();
				yield break;
			}
			// Polling once per _yieldTime seconds; a 15 second timeout gives at most about 15
			// checks across both loops.
			yield return new WaitForSeconds(_yieldTime); // No longer need to check every frame.
		}
		
		Debug.Log("Unity Ads has finished initializing. Waiting for ads to be ready...");
		
		// Second wait until ads are available for this placement
		while(!Advertisement.IsReady(zoneID)){
			if(Time.timeSinceLevelLoad - _startTime > timeout){
				Debug.LogWarning("The process for showing ads on load has timed out. Ad not shown.");
				callback.OnInitAdsDone();
				yield break;
			}
			yield return new WaitForSeconds(_yieldTime); // No longer need to check every frame.
		}

		Debug.Log ("Ads are available and ready. Showing ad now...");
		
		callback.OnInitAdsDone();
	}
}
