/*
 * Places and recycles AMOUNT lanes along the player's path. Spwan builds each lane once, with its
 * own Terminater clone and the shared pools. MakeSpwaner and MakeTerminater then place it at the
 * crossing DIS_EACH_ROAD times sequence from the RefPoint. sequence counts lanes placed so far and
 * decides each lane's position, direction and whether it is a rock lane. Recycle walks two
 * trailing indices around the lane array, stopping one lane and re-placing the one before it
 * further ahead.
 */
using UnityEngine;
using System;

public class SpwanManager : MonoBehaviour , Spwaner.ICallback
{
    public const string TAG = "SpawnManager";

    public int FREQUENCY = 10;

    [Range(5, 10)]
    public int AMOUNT;

    public static Vector3 ITEM_DEF_VECTOR = Vector3.back;

    public ScoreManager scoreManager;

    public ObjectPool coinPool;

    public ObjectPool platformPool;

    public ObjectPool platformRockPooler;

    public GameObject cloneTerminater;
    public GameObject cloneSpwaner;

    [Range(0.1f, 10f)]
    public float itemDistance = 1.5f;

    public float DIS_EACH_ROAD;
    public float ROAD_LENGTH;

    private int sequence;
    private Vector3 originPos;
    private int nextDirection;
    private GameObject[] spwaners;

    /// <summary>
    /// Trace: the first two Recycle calls do nothing and the third stops lane 0. The fourth stops
    /// lane 1 and disables lane 0, whose NotifyReset moves it to the next sequence slot.
    /// </summary>
    private int spwanerStopIdx = -3;
    private int spwanerDisableIdx = -4;

    private void Awake()
    {
        sequence = 1;
        GameObject refPoint = GameObject.FindGameObjectWithTag("RefPoint");
        originPos = refPoint.transform.position;
        spwaners = new GameObject[AMOUNT];
    }

    public void Reset()
    {
        sequence = 1;
        spwanerStopIdx = -3;
        spwanerDisableIdx = -4;
        platformPool.RecycleAll();
        platformRockPooler.RecycleAll();
        foreach(GameObject spwaner in spwaners)
        {
            // Reset re-places every lane from sequence 1, so lanes are laid out again from the
            // RefPoint.
            spwaner.SetActive(false);
            Spwaner spwanerC = spwaner.GetComponent<Spwaner>();
            NotifyReset(spwanerC);
        }
    }

    public void Recycle()
    {
        spwanerStopIdx += 1;
        spwanerDisableIdx += 1;
        if (spwanerStopIdx >= spwaners.Length)
        {
            spwanerStopIdx = 0;
        }
        if(spwanerDisableIdx >= spwaners.Length)
        {
            spwanerDisableIdx = 0;
        }
        StopSpwaner();
        DisableSpwaner();
    }

    private void StopSpwaner()
    {
        if(spwanerStopIdx < 0)
        {
            return;
        }
        spwaners[spwanerStopIdx].GetComponent<Spwaner>().Stop();
    }

    private void DisableSpwaner()
    {
        if(spwanerDisableIdx < 0)
        {
            return;
        }
        GameObject spwaner = spwaners[spwanerDisableIdx];
        spwaner.SetActive(false);
        NotifyReset(spwaner.GetComponent<Spwaner>());
    }

    public void Spwan()
    {
        // Runs only while sequence is at most AMOUNT, so once all lanes exist a later call adds
        // nothing.
        while (sequence <= AMOUNT)
        {
            GameObject obj = Instantiate(cloneSpwaner);
            Spwaner spwaner = obj.GetComponent<Spwaner>();

            GameObject terminaterObj = Instantiate(cloneTerminater);
            spwaner.terminaterTrans = terminaterObj.transform;
            spwaner.scoreManager = scoreManager;
            
            spwaner.platformPool = platformPool;
            spwaner.platformRockPooler = platformRockPooler;
            spwaner.coinPool = coinPool;
            // Slot sequence-1 is read before sequence advances, so lanes fill the array in
            // placement order.
            spwaners[sequence-1] = obj;
            MakeSpwaner(spwaner);
            MakeTerminater(spwaner);
            spwaner.StartSpwan();
            sequence++;
        }
    }

    public void NotifyReset(Spwaner spwaner)
    {
        MakeSpwaner(spwaner);
        MakeTerminater(spwaner);
        spwaner.gameObject.SetActive(true);
        spwaner.StartSpwan();
        sequence++;
    }

    private void SetDirection(Spwaner spwaner)
    {
        // nextDirection 0 gives left, and 1 gives right. A rock lane does not advance
        // nextDirection, so the lane after it keeps the same direction.
        spwaner.direction = nextDirection == 0 ? Spwaner.Direction.left : Spwaner.Direction.right;
        bool isSpawnRock = ShouldSpawnRock();
        if (!isSpawnRock)
        {
            nextDirection += 1;
        }
        if (nextDirection > 1)
        {
            nextDirection = 0;
        }
    }

    public bool ShouldSpawnRock()
    {
        // Example: FREQUENCY 10 makes lanes 10, 20, 30 and so on rock lanes; lane 1 never is one.
        return sequence > 1 && sequence % FREQUENCY == 0;
    }

    private void MakeSpwaner(Spwaner spwaner)
    {
        SetDirection(spwaner);
        spwaner.Init();
        spwaner.callback = this;
        spwaner.transform.position = GetSpwanerBornPosition(spwaner);
    }

    private Vector3 GetSpwanerBornPosition(Spwaner spwaner)
    {
        Vector3 colPoint = GetIntersectionWithPlayer();
        Ray spwanRay = new Ray(colPoint, ITEM_DEF_VECTOR);

        // Example: with ROAD_LENGTH 20 and a crossing at z 0, a left lane (1) sits at z 10 because
        // the ray points back, and a right lane (-1) sits at z -10. Either way its items start
        // upstream of the crossing.
        return spwanRay.GetPoint(-(int)spwaner.direction * (ROAD_LENGTH/2));
    }

    private Vector3 GetIntersectionWithPlayer()
    {
        float scaleFactor = DIS_EACH_ROAD * sequence;
        Ray ray = new Ray(originPos, Player.DIRECTION);
        // Ray normalises its direction, so the point lies exactly DIS_EACH_ROAD times sequence
        // from the RefPoint.
        return ray.GetPoint(scaleFactor);
    }

    private void MakeTerminater(Spwaner spwaner)
    {
        Ray ray = new Ray(spwaner.transform.position, spwaner.itemMoveVector);
        // The terminater sits a full road length downstream, for example at z -10 for the left
        // lane above.
        Vector3 terminaterPoint = ray.GetPoint(ROAD_LENGTH);
        spwaner.terminaterTrans.position = terminaterPoint;
    }
}
