/*
 * Holds inactive copies of the clonedObjs prefabs and hands out any inactive one, treating
 * inactive as free. Start creates defPooledAmount copies, then signals the Controller;
 * GetPooledObj grows the pool when willGrow is set.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObjectPool : MonoBehaviour {
	
	public GameObject[] clonedObjs;
	public int defPooledAmount;
	public bool willGrow = true;
	public bool isRandom = true;
	public List<GameObject> pooledObjs;
	public Controller callback;
	
	void Start () {
		pooledObjs = new List<GameObject>(defPooledAmount);
		for (int i = 0; i < defPooledAmount; i++) {
			Instantiate();
		}
		callback.OnObjectPoolReady();
	}
	
	public void RecycleAll () {
		foreach (GameObject obj in pooledObjs) {
			if (obj.activeInHierarchy) {
				obj.SetActive(false);
			}
		}
	}
	
	public GameObject GetPooledObj () {
		for (int i = 0; i < pooledObjs.Count; i++) {
			if (!pooledObjs[i].activeInHierarchy) {
				return pooledObjs[i];
			}
		}
		if (willGrow) {
			return Instantiate();
		}
		return null;
	}
	
	/// <summary>
	/// Random.Range on ints excludes the upper bound, so idx can reach every prefab; each new copy
	/// starts inactive, so it counts as free at once.
	/// </summary>
	GameObject Instantiate () {
		int idx = 0;
		if (isRandom) {
			idx = Random.Range(0, clonedObjs.Length);
		}
		GameObject obj = Object.Instantiate(clonedObjs[idx]);
		obj.SetActive(false);
		pooledObjs.Add(obj);
		return obj;
	}
}
