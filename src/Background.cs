/*
 * A repeating background tile. Recycle jumps it forward by twice areaLength along
 * Player.DIRECTION, and both Recycle and enabling the object switch every listed child back on.
 */
using UnityEngine;

public class Background : MonoBehaviour, IRecyclable {

	public float areaLength;

	public GameObject [] childs;

	private GameObject mGameObject;
	private Transform mTrans;


	// Use this for initialization
	void Awake () {
		mGameObject = gameObject;
		mTrans = transform;
	}

	public void Recycle(){
		mGameObject.SetActive(false);
		mTrans.position += Player.DIRECTION * areaLength * 2;
		mGameObject.SetActive(true);
		ActiveChild ();
	}

	void OnEnable(){
		ActiveChild ();	
	}

	private void ActiveChild(){
		if (childs == null)
			return;

		for (int i = 0, len = childs.Length; i < len; i++) {
			childs[i].SetActive(true);
		}
	}
}
