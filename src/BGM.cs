/*
 * Wraps the required AudioSource for background music. Play restarts it at full volume, and Stop
 * fades it down by volumeDown every wait seconds before stopping it.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(AudioSource))]
public class BGM : MonoBehaviour {

	private AudioSource bgm;

	public float volumeDown = 0.1f;
	public float wait = 0.15f;

	public bool IsPlaying(){
		return bgm.isPlaying;
	}

	public void Play(){
		bgm.Play ();
		bgm.volume = 1f;
	}

	public void Stop(){
		StartCoroutine ("StopAudio");
	}

	IEnumerator StopAudio() {
		while(bgm.volume > 0.1f)
		{
			bgm.volume -= volumeDown;
			yield return new WaitForSeconds(wait);
		}
		bgm.Stop();
	}


	void Awake ()
	{
		bgm = GetComponent<AudioSource> ();
	}

	void OnDisable(){
		// Disabling the object halts a running fade, which leaves the volume wherever the fade had
		// reached.
		StopCoroutine ("StopAudio");
	}
}
