/*
 * Drives the jumping character: each Jump moves a reference point ahead along DIRECTION, pushes
 * the rigidbody with a fixed force and asks the spawn manager to recycle. Collisions decide
 * whether a jump is allowed: staying on an Item or Room sets grounded, and leaving one clears it.
 * First contact with an Item scores it once, counts the touch per item sku in PlayerPrefs and,
 * unless it is a rock, snaps the player onto the item's x.
 */
using UnityEngine;

[RequireComponent(typeof(Transform))]
[RequireComponent(typeof(Rigidbody))]
[RequireComponent(typeof(BoxCollider))]
[RequireComponent(typeof(AudioSource))]
[RequireComponent(typeof(Animation))]
public class Player : MonoBehaviour {
	public const string TAG = "Player";
	public const string ROOM = "Room";
	public static Vector3 DIRECTION = Vector3.left;
	
	ScoreManager scoreManager;
	SpwanManager spwanManager;
	
	Transform mTrans;
	Rigidbody rb;
	AudioSource audioSource;
	Animation anim;
	public Vector3 FORCE = new Vector3(-1,1,0);
	public int POWER = 555;
	public float JUMP_LENGTH = 2f;
	
	bool grounded = false;

	public Transform refPoint { get; set; }
	
	void Awake () {
		scoreManager = Util.FindComponentWithTag<ScoreManager>(ScoreManager.TAG);
		spwanManager = Util.FindComponentWithTag<SpwanManager>(SpwanManager.TAG);
		mTrans = transform;
		rb = GetComponent<Rigidbody>();
		audioSource = GetComponent<AudioSource>();
		anim = GetComponent<Animation>();
	}

	void OnEnable () {
		rb.velocity = Vector3.zero;
	}
	
	public void Jump () {

		if (!grounded) return; 

		grounded = false;
		anim.Stop();

		// With DIRECTION left and JUMP_LENGTH 2, a refPoint at x=5 moves to x=3.
		Ray ray = new Ray(refPoint.position, DIRECTION);
		var newPosition = ray.GetPoint(JUMP_LENGTH);

		refPoint.position = newPosition;

		rb.AddForceAtPosition(FORCE * POWER, mTrans.position);
		audioSource.Play();

		spwanManager.Recycle();
	}

	void OnCollisionEnter (Collision collision) {
		if (collision.gameObject.tag != Item.TAG) {
			return;
		}
		Item item = collision.gameObject.GetComponent<Item>();
		if (item == null || item.isUsed) {
			return;
		}
		item.isUsed = true;
		scoreManager.Add();
		if (item.callback != null) {
			item.callback.OnTouchedItem();
		}
		
		// Touch counts are keyed by the lower-cased sku, the same key Presenter reads for
		// touchItem missions.
		int touchCountSoFar = PlayerPrefs.GetInt(item.sku.ToLower(), 0);
		touchCountSoFar++;
		PlayerPrefs.SetInt(item.sku.ToLower(), touchCountSoFar);
		if (item.isRock) {
			return;
		}
		var currentPos = mTrans.position;
		var newPos = collision.transform.position;
		mTrans.position = new Vector3(newPos.x, currentPos.y, currentPos.z);
	}

	void OnCollisionStay (Collision collision) {
		if (collision.gameObject.tag != Item.TAG && collision.gameObject.tag != ROOM) {
			return;
		}
		grounded = true;
		anim.Play();
	}

	void OnCollisionExit (Collision collision) {
		if (collision.gameObject.tag != Item.TAG && collision.gameObject.tag != ROOM) {
			return;
		}
		grounded = false;
		anim.Stop();
	}
	
}
