/*
 * Fades its material from BEGIN_COLOR to TO_COLOR whenever enabled, then deactivates itself; Start
 * gives it and childRenderer the same sorting layer and order.
 */
using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
public class Ripple : MonoBehaviour {
	public MeshRenderer childRenderer;
	public string SORTING_LAYER_NAME;
	public int SORTING_ORDER;
	public float smooth;
	public Color BEGIN_COLOR;
	public Color TO_COLOR;

	MeshRenderer mRenderer;
	Material material;

	void Awake () {
		mRenderer = GetComponent<MeshRenderer>();
		material = mRenderer.material;
	}

	void Start () {
		mRenderer.sortingLayerName = SORTING_LAYER_NAME;
		mRenderer.sortingOrder = SORTING_ORDER;
		
		childRenderer.sortingLayerName = SORTING_LAYER_NAME;
		childRenderer.sortingOrder = SORTING_ORDER;		
	}
	
	void OnEnable () {
		material.color = BEGIN_COLOR;
	}
	
	void Update () {
		
		var currentColor = material.color;
		if (currentColor == TO_COLOR) {
			gameObject.SetActive(false);
			return;
		}
		// Each frame closes a fraction of the gap, e.g. 10% with smooth 5 at 0.02 s; Unity's
		// approximate Color equality ends the fade.
		material.color = Color.Lerp(currentColor, TO_COLOR, Time.deltaTime * smooth);
	}
}
