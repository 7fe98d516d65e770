/*
 * Disables every Item that enters its trigger. RuinLine grows the box by 100 along local z on each
 * call, and Reset restores the size captured in Start.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class Terminater : MonoBehaviour {

    public const string TAG = "Terminater";

    private BoxCollider boxCollider;

    private Vector3 colliderSize;

    private void Awake()
    {
        boxCollider = GetComponent<BoxCollider>();
    }

    private void Start()
    {
        colliderSize = boxCollider.size;
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag != Item.TAG)
        {
            return;
        }

        other.gameObject.SetActive(false);
    }

    public void RuinLine()
    {
        // The size grows about the box's centre, so the zone extends 50 each way.
        boxCollider.size += Vector3.forward * 100;
    }

    public void Reset()
    {
        boxCollider.size = colliderSize;
    }
}
