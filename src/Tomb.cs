/*
 * Handles what touches the tomb. A coin is simply deactivated. A player is deactivated and a death
 * effect is shown at its position. Once the death animation stops, the effect is hidden and the
 * controller's GameOver is called.
 */
using UnityEngine;
using System.Collections;

public class Tomb : MonoBehaviour
{
	public Transform sparkDiedTrans;
	public Animation diedAnim;

	private Controller controller;

	void Awake ()
	{
		controller = Util.FindComponentWithTag<Controller>(Controller.TAG);
		// Moves the tomb to one unit below the object tagged RefPoint, keeping its x and z.
		Replace();
	}
	
	void OnTriggerEnter(Collider other)
	{
		switch (other.gameObject.tag) 
		{
		case Player.TAG:
			other.gameObject.SetActive(false);
			sparkDiedTrans.position = other.transform.position;
			sparkDiedTrans.gameObject.SetActive(true);
			// Started by name, so the string must match the coroutine's method name.
			StartCoroutine("WaitForAnimEnd");
			break;
		case Coin.TAG:
			other.gameObject.SetActive(false);
			break;
		}
	}
	
	IEnumerator WaitForAnimEnd ()
	{
		// Polls every 0.1 s, and ends at once if the animation is not playing.
		while (diedAnim.isPlaying) { yield return new WaitForSeconds(0.1f); }
		sparkDiedTrans.gameObject.SetActive(false);
		controller.GameOver();
	}
	
	void Replace()
	{
		GameObject refObject = GameObject.FindGameObjectWithTag("RefPoint");
		float offsetY = refObject.transform.position.y - 1f;
		transform.position = new Vector3(transform.position.x, offsetY, transform.position.z);
	}
}
