/*
 * Drives one spray droplet. After a random wait it reappears at a random spot around center at its
 * starting height, gets a random upward push and a pooled ripple beneath it. Once it falls below
 * that height it hides and waits again. While in flight its colour blends from bottomColor to
 * topColor by height, and isPause, startTime and wait carry this cycle between fixed steps.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
[RequireComponent(typeof(MeshRenderer))]
[RequireComponent(typeof(Transform))]

public class Spark : MonoBehaviour
{

    public string SORTING_LAYER_NAME;
    public int SORTING_ORDER;
    public Color bottomColor, topColor;
    public float bottomBound, topBound;

    public float MIN_X, MAX_X, MIN_Z, MAX_Z;

    public float MIN_WAIT, MAX_WAIT;

    public int POWER;
    public int MIN_POWER;
    public int MAX_POWER;

    private Transform mTrans;
    private Rigidbody rb;
    private MeshRenderer mRenderer;
    private Material material;

    public ObjectPool ripplePooler { private get; set; }
    public Transform center { private get; set; }
    private GameObject ripple;

    private float wait, startTime;

    private int maxY;
    private int startPosY;

    private bool isPause;

    private void Awake()
    {
        mTrans = transform;
        rb = GetComponent<Rigidbody>();
        mRenderer = GetComponent<MeshRenderer>();
        material = mRenderer.material;
        // The start height is truncated to an int, so 2.7 becomes 2 and -0.5 becomes 0; every
        // relaunch and landing test uses this value.
        startPosY = (int)mTrans.position.y;

        mRenderer.sortingLayerName = SORTING_LAYER_NAME;
        mRenderer.sortingOrder = SORTING_ORDER;
    }

    private void OnEnable()
    {
        wait = Random.Range(MIN_WAIT, MAX_WAIT);
        startTime = Time.time;
        // Starting paused gives each enable a fresh random wait before the first launch.
        isPause = true;
    }

    private void OnDisable()
    {
        isPause = true;
    }

    private void FixedUpdate()
    {
        if (!isPause)
        {
            if (mTrans.position.y < startPosY)
            {
                mRenderer.enabled = false;
                startTime = Time.time;
                isPause = true;
            }
        }

        if (isPause)
        {
            if (Time.time - startTime < wait)
            {
                return;
            }

            // The previous launch's ripple is hidden before a new one is taken from the pool.
            if (ripple != null)
            {
                ripple.SetActive(false);
            }
            ResetPos();
            mRenderer.enabled = true;
            Push();
            isPause = false;
        }

        ChangeColor();
    }

    private void ResetPos()
    {
        Vector3 cPos = center.position;
        float px = cPos.x + Random.Range(MIN_X, MAX_X);
        float pz = cPos.z + Random.Range(MIN_Z, MAX_Z);
        mTrans.position = new Vector3(px, startPosY, pz);
        mTrans.position = new Vector3(mTrans.position.x, startPosY, mTrans.position.z);
    }

    private void Push()
    {
        // Integer Random.Range excludes the maximum, so MIN_POWER 5 and MAX_POWER 10 give 5 to 9.
        int randomPow = Random.Range(MIN_POWER, MAX_POWER);
        float randomX = Random.Range(-1f, 1f);
        float randomZ = Random.Range(-1f, 1f);
        Vector3 power = new Vector3(POWER * randomX, randomPow, POWER * randomZ);
        Vector3 pos = mTrans.position;
        ripple = ripplePooler.GetPooledObj();
        ripple.transform.position = new Vector3(pos.x + randomX, pos.y - 1, pos.z + randomZ);
        ripple.SetActive(true);
        rb.velocity = Vector3.zero;
        rb.AddForceAtPosition(power, pos);
    }

    private void ChangeColor()
    {
        // InverseLerp clamps to 0..1, so heights at or beyond topBound use topColor exactly.
        float ratio = Mathf.InverseLerp(bottomBound, topBound, mTrans.position.y);
        material.color = Color.Lerp(bottomColor, topColor, ratio);
    }
}
