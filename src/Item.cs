/*
 * Pooled moving item that requires a Rigidbody and a BoxCollider. After Move, every physics step
 * sets the velocity to direction times speed. Disabling stops this until Move is called again, and
 * enabling clears isUsed.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
[RequireComponent(typeof(BoxCollider))]
public class Item : MonoBehaviour{
	public const string TAG = "Item";

	public string sku;

	public interface ICallback{
		void OnTouchedItem();
	}

	private Rigidbody rb;
	private bool moving;

	void Awake(){
		rb = GetComponent<Rigidbody>();

		BoxCollider boxCollider = GetComponent<BoxCollider>();
		// lengthZ is half the collider's world-space depth.
		lengthZ = boxCollider.bounds.size.z * 0.5f;
	}

	void OnEnable(){
		isUsed = false;
	}

	void OnDisable(){
		moving = false;
	}

	public int speed{ private get; set; }
	public float lengthZ{ get; private set; }

	void FixedUpdate(){
		if (isActiveAndEnabled == false)
			return;

		if (moving == false)
			return;

		rb.velocity = direction * speed;
	}

	public void Move(){
		moving = true;
	}

	public Vector3 direction{ private get; set; }

	public bool isUsed{ get; set; }
	public bool isRock{ get; set; }

	public ICallback callback{ get; set; }
}
