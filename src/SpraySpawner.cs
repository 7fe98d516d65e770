/*
 * Clones AMOUNT sprays in Start, each centred on this transform and sharing ripplePooler. It then
 * shows or hides all of them as this object is enabled or disabled.
 */
using UnityEngine;

public class SpraySpawner : MonoBehaviour
{
    public ObjectPool ripplePooler;
    public GameObject clonableSpray;
    public int AMOUNT;
    public Transform refPoint;

    private Transform mTrans;
    private GameObject[] objs;

    private void Awake()
    {
        mTrans = transform;
    }

    private void Start()
    {
        objs = new GameObject[AMOUNT];
        for (int i = 0; i < AMOUNT; i++)
        {
            GameObject obj = Instantiate(clonableSpray);
            objs[i] = obj;
            
            Spark spark = obj.GetComponent<Spark>();
            spark.center = mTrans;
            spark.ripplePooler = ripplePooler;
            obj.SetActive(true);
        }
    }

    private void OnEnable()
    {
        EnableSpray(true);
    }

    private void OnDisable()
    {
        EnableSpray(false);
    }

    private void EnableSpray(bool isEnable)
    {
        // objs is still null on the first OnEnable, which runs before Start, so that call does
        // nothing.
        if (objs == null)
        {
            return;
        }
        for (int i = 0; i < AMOUNT; i++)
        {
            if (objs[i] == null)
            {
                // A missing or destroyed clone ends the loop, leaving later entries untouched.
                break;
            }
            objs[i].SetActive(isEnable);
        }
    }
}
