/*
 * Bobs a ripple up and down between its starting height and FLOATING_DIS below it, after a random
 * start delay. It gives the rock and ripple renderers one sorting layer and order. On disable it
 * resets the ripple's height. If a reference transform is set, it also moves the rock to a random
 * spot around that reference, keeping the rock's original height.
 */
using UnityEngine;

public class Wave : MonoBehaviour 
{
	public string SORTING_LAYER_NAME;
	public int SORTING_ORDER;
	public float SMOOTH;
	public float FLOATING_DIS;
	public float MIN_X;
	public float MAX_X;
	public float MIN_Z;
	public float MAX_Z;
	public MeshRenderer rockRenderer;
	public MeshRenderer rippleRenderer;
	public Transform refTrans;
	public Transform rockTrans;
	
	private Transform rippleTrans;
	private float startTime;
	private float delay;
	private float originalPosY;
	private float bottomPosY;
	private Vector3 offset;
	private Vector3 rockOriginalPos;
	private Vector3 toPos;
	
	void Awake() 
	{
		rippleTrans = transform;
		rockOriginalPos = rockTrans.position;
		if (refTrans != null) 
		{ 
			// Captured once, so every later placement keeps the rock's starting relation to the
			// reference.
			offset = rockOriginalPos - refTrans.position; 
		}
		originalPosY = rippleTrans.position.y;
		bottomPosY = originalPosY - FLOATING_DIS;
		// A per-instance delay of 0 to 1 s keeps several waves from bobbing in step.
		delay = Random.Range(0f, 1f);
	}
	
	void Start() 
	{
		rockRenderer.sortingLayerName = SORTING_LAYER_NAME;
		rippleRenderer.sortingLayerName = SORTING_LAYER_NAME;
		rockRenderer.sortingOrder = SORTING_ORDER;
		rippleRenderer.sortingOrder = SORTING_ORDER;
	}
	
	void OnEnable ()
	{
		// Reset on each enable, so the delay applies again after reuse.
		startTime = Time.time;
	}

	void OnDisable ()
	{
		ReplaceRock();
		Vector3 pos = rippleTrans.position;
		rippleTrans.position = new Vector3(pos.x, originalPosY, pos.z);
	}

	void ReplaceRock ()
	{
		if (refTrans == null) { return; }
		float offsetX = Random.Range(MIN_X, MAX_X);
		float offsetZ = Random.Range(MIN_Z, MAX_Z);
		Vector3 middle = refTrans.position + offset;
		rockTrans.position = new Vector3(middle.x + offsetX, rockOriginalPos.y, middle.z + offsetZ);
	}
	
	void FixedUpdate ()
	{
		if (Time.time - startTime < delay) { return; }
		
		Vector3 pos = rippleTrans.position;
		// The 0.05 margins are needed because Lerp only approaches its target and never exactly
		// reaches it. Between the margins the previous target is kept.
		if (pos.y <= bottomPosY + 0.05f) 
		{
			toPos = new Vector3(pos.x, originalPosY, pos.z);
		}
		else if (pos.y >= originalPosY - 0.05f) 
		{
			toPos = new Vector3(pos.x, bottomPosY, pos.z);
		}
		
		// Each step covers a fraction Time.deltaTime * SMOOTH of the remaining distance. With
		// SMOOTH 2 and a step of 0.02 s, that is 4%, so motion slows near each end.
		rippleTrans.position = Vector3.Lerp(pos, toPos, Time.deltaTime * SMOOTH);
	}
}
