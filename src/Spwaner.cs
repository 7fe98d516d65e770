/*
 * SpwanManager calls Init, which picks a speed and derives itemMoveVector from direction, then
 * places the lane and calls StartSpwan. PreSpwan lines the lane from this transform to the
 * terminater, and a plain lane also gets one platform just upstream. Each later Item entering the
 * trigger adds another platform there until Stop. brotherLength carries the last upstream
 * platform's length between these calls so the next is spaced behind it. Rock lanes draw from
 * their own pool, offset their rocks and never move them.
 */
using UnityEngine;

/// <summary>
/// One lane. It fills itself with platforms up to its Terminater, adds another platform each time
/// an Item enters its trigger until Stop, and gives some platforms a coin.
/// </summary>
public class Spwaner : MonoBehaviour
{
    public const string TAG = "Spwaner";

    public interface ICallback
    {
        void NotifyReset(Spwaner spwaner);
    }

    /// <summary>
    /// The values act as signs: left moves items along Vector3.back, right along forward.
    /// </summary>
    public enum Direction {right = -1, left = 1};

    [Range(1, 100)]
    public int itemMinSpeed = 10;
    [Range(1, 100)]
    public int itemMaxSpeed = 15;

    [Range(1, 100)]
    public int spwanCoinChances;
    private bool canSpwan;

    public int itemSpeed;

    public GameObject coinPrefabs;

    private SpwanManager spwanManager;

    /// <summary>
    /// Half the trigger depth after PreSpwan, then the length of the last upstream platform; it
    /// spaces the next platform.
    /// </summary>
    private float brotherLength;


    public ScoreManager scoreManager { private get; set; }

    public ObjectPool platformPool { private get; set; }

    public ObjectPool platformRockPooler { private get; set; }

    public ObjectPool coinPool { private get; set; }

    public Direction direction { get; set; }

    public Vector3 itemMoveVector { get; private set; }

    public ICallback callback { private get; set; }

    public Transform terminaterTrans { get; set; }

    private void Awake()
    {
        spwanManager = Util.FindComponentWithTag<SpwanManager>(SpwanManager.TAG);
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag != Item.TAG || !canSpwan)
        {
            return;
        }
        // Until Stop, each Item entering the trigger adds one platform upstream, spaced by
        // itemDistance.
        Spwan(2, spwanManager.itemDistance);
    }

    public void Init()
    {
        RandomSpeed();
        itemMoveVector = SpwanManager.ITEM_DEF_VECTOR * (int)direction;
    }

    public void StartSpwan()
    {
        canSpwan = true;
        PreSpwan();
    }

    private void OnDisable()
    {
        // Cleared on disable so trigger events are ignored until StartSpwan runs again.
        canSpwan = false;
    }

    private void OnEnable()
    {
        // terminaterTrans is unset on the first enable, before SpwanManager assigns it.
        if(terminaterTrans != null)
        {
            terminaterTrans.GetComponent<Terminater>().Reset();
        }
    }

    public void Stop()
    {
        canSpwan = false;
        // Enlarging the terminater's trigger lets it disable items over a longer stretch of the
        // lane.
        terminaterTrans.GetComponent<Terminater>().RuinLine();
    }

    private void PreDebugSpwan()
    {
        if (!canSpwan)
        {
            return;
        }

        GameObject obj = null;
        bool isSpawnRock = spwanManager.ShouldSpawnRock();
        if (!isSpawnRock)
        {
            obj = platformPool.GetPooledObj();
        }
        else
        {
            obj = platformRockPooler.GetPooledObj();
        }

        if (obj == null)
        {
            Debug.LogWarning("ObjPool response null obj.");
            return;
        }
        float calDistance = spwanManager.ROAD_LENGTH / 2;
        Ray spwanRay = new Ray(transform.position, itemMoveVector);
        Vector3 spwanPoint = spwanRay.GetPoint(calDistance);

        Item item = obj.GetComponent<Item>();
        InitItem(obj, item, spwanPoint, isSpawnRock);
    }

    private void PreSpwan()
    {
        if (!canSpwan)
        {
            return;
        }

        Vector3 lastPosition = transform.position;
        // The first gap starts from half the trigger depth; later gaps start from the previous
        // platform's length.
        float distance = GetComponent<BoxCollider>().bounds.size.z / 2;
        bool isSpawnRock = spwanManager.ShouldSpawnRock();

        while (true)
        {
            GameObject obj = null;
            if (!isSpawnRock)
            {
                obj = platformPool.GetPooledObj();
            }
            else
            {
                obj = platformRockPooler.GetPooledObj();
            }
            Item item = obj.GetComponent<Item>();
            float lengthZ = 0.5f;
            if(!isSpawnRock && item != null)
            {
                lengthZ = item.lengthZ;
            }
            // Example: trigger depth 2, itemDistance 1.5 and lengthZ 2 put the first platform 4.5
            // along the lane and the next one 5.5 beyond it.
            float itemScaleFactor = distance + spwanManager.itemDistance + lengthZ;

            Ray ray = new Ray(lastPosition, itemMoveVector);
            Vector3 spwanPoint = ray.GetPoint(itemScaleFactor);
            //not spwan in this area
            if (spwanPoint.z == terminaterTrans.position.z)
            {
                break;
            }

            // Together with the checks around it, any point at or past the terminater along the
            // direction of travel ends the fill.
            if(spwanPoint.z > terminaterTrans.position.z)
            {
                if(itemMoveVector.z >= 0)
                {
                    break;
                }
            }

            if(spwanPoint.z < terminaterTrans.position.z)
            {
                if(itemMoveVector.z < 0)
                {
                    break;
                }
            }
            InitItem(obj, item, spwanPoint, isSpawnRock);
            lastPosition = spwanPoint;
            distance = lengthZ;
        }

        brotherLength = GetComponent<BoxCollider>().bounds.size.z / 2;
        
        // Only plain lanes get the extra platform just upstream, 0.01 beyond the spacing set by
        // half the trigger depth.
        if (!isSpawnRock)
        {
            Spwan(1, 0.01f);
        }
    }

    private void Spwan(int brotherLenC, float itemDis)
    {
        GameObject obj = platformPool.GetPooledObj();
        if (obj == null)
        {
            Debug.LogWarning("ObjPool response null obj.");
            return;
        }

        Item item = obj.GetComponent<Item>();
        // A negative distance places the platform upstream; brotherLength 1, brotherLenC 2,
        // itemDis 1.5 and lengthZ 2 put it 5.5 behind this transform.
        float scaleFactor = -(brotherLength * brotherLenC + itemDis + item.lengthZ);
        
        Ray ray = new Ray(transform.position, itemMoveVector);
        Vector3 spwanPoint = ray.GetPoint(scaleFactor);

        InitItem(obj, item, spwanPoint, false);

        // The next call spaces its platform from this platform's length.
        brotherLength = item.lengthZ;
    }

    private void InitItem(GameObject obj, Item item, Vector3 position, bool isRock)
    {
        Vector3 offset = Vector3.zero;
        if (isRock)
        {
            // Rocks are shifted by this offset and are never told to move.
            offset = new Vector3(0.5f, -2, 0.5f);
        }
        item.isRock = isRock;
        obj.transform.position = offset + position;
        item.direction = itemMoveVector;
        item.speed = itemSpeed;
        obj.SetActive(true);
        if (!isRock)
        {
            // The coin's Item.ICallback, or null when no coin spawned, becomes the platform's
            // callback.
            Item.ICallback itemCallback = SpwanCoin(position);
            item.callback = itemCallback;
            item.Move();
        }
    }

    private Item.ICallback SpwanCoin(Vector3 itemPos)
    {
        // Random.value lies in 0..1, so a value of 30 gives roughly a 30 percent chance.
        if (UnityEngine.Random.value * 100 > spwanCoinChances)
        {
            return null;
        }

        GameObject obj = coinPool.GetPooledObj();
        if (obj == null)
        {
            return null;
        }
        // The coin sits one unit above the platform's position.
        obj.transform.position = new Vector3(itemPos.x, itemPos.y + 1, itemPos.z);
        obj.SetActive(true);
        return obj.GetComponent<Item.ICallback>();
    }

    private void RandomSpeed()
    {
        itemSpeed = UnityEngine.Random.Range(itemMinSpeed, itemMaxSpeed);
    }
}
