/*
 * Places itself distance road lengths behind the RefPoint object, opposite Player.DIRECTION, and
 * recycles any IRecyclable that enters its trigger.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
[RequireComponent(typeof(Rigidbody))]
public class RecycleBin : MonoBehaviour {
	public const string TAG = "RecycleBin";

	public int distance; // assigned in inspector screen
	
	SpwanManager spwanManager;
	
	void Awake () {
		spwanManager = Util.FindComponentWithTag<SpwanManager>(SpwanManager.TAG);

		var refObject = GameObject.FindGameObjectWithTag("RefPoint");

		// A negative GetPoint steps backward: DIS_EACH_ROAD 2 and distance 3 put the bin 6 units
		// opposite DIRECTION.
		transform.position = 
			new Ray(refObject.transform.position, Player.DIRECTION)
				.GetPoint(-spwanManager.DIS_EACH_ROAD * distance);
	}

	void OnTriggerEnter(Collider other) {
		var obj = other.GetComponent<IRecyclable>();
		if (obj != null) {
			obj.Recycle();
		}
	}	
}
