/*
 * Follows targetTrans at the offset measured in Start, moving a speed-scaled fraction of the
 * remaining gap each fixed step while isFollow is set.
 */
using UnityEngine;

public class Spoorer : MonoBehaviour {

    public float speed = 10f;
    public Transform targetTrans;
    public bool isFollow;

    private Transform mTrans;
    private Vector3 offset;

	private void Awake() {

        mTrans = transform;
	}

    private void Start()
    {
        offset = mTrans.position - targetTrans.position;
    }

    private void FixedUpdate()
    {
        if (!isFollow)
        {
            return;
        }
        Vector3 next = targetTrans.position + offset;
        if (mTrans.position == next)
        {
            return;
        }
        // Inside FixedUpdate, deltaTime is the fixed step, so speed 10 with a 0.02 step covers 20
        // percent of the gap per step.
        mTrans.position = Vector3.Lerp(mTrans.position, next, speed * Time.deltaTime);
    }
}
