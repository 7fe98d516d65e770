/*
 * Finds the first object with a tag and returns its component of type T. If either is missing it
 * logs a warning and returns default, so callers get null for reference types.
 */
using UnityEngine;

public class Util 
{
	public static T FindComponentWithTag<T>(string gameObjTag) 
	{
		GameObject obj = GameObject.FindGameObjectWithTag(gameObjTag);
		if (obj == null) 
		{
			Debug.LogWarning("Cannot find GameObject with the tag '" + gameObjTag + "'.");
			return default(T);
		}
		
		T target = obj.GetComponent<T>();
		if (target == null) 
		{
			Debug.LogWarning("Cannot find the requested script");
			return default(T);
		}
		
		return target;
	}
}
