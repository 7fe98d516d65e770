/*
 * Deactivates any object tagged RockRipple or SparkSpawner that enters this trigger and ignores
 * every other collider.
 */
using UnityEngine;

public class BGDetact : MonoBehaviour {

	void OnTriggerEnter (Collider other){
		if(!other.tag.Equals("RockRipple") && !other.tag.Equals("SparkSpawner"))
			return;

		other.gameObject.SetActive (false);
	}
}
