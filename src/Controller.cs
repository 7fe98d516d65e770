/*
 * Central game controller. It builds eight IState objects, keeps the current one, and forwards
 * every button press, tap and back key to that state, which decides what the input means. The
 * public objects here are the shared UI and scene pieces that the states toggle. Setup runs once
 * four object pools have reported ready. Reset returns the moved scene objects to their Awake
 * positions for a new run.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class Controller : MonoBehaviour{
	public const string TAG = "Controller";

	public SpwanManager spawnManager;

	public Camera mCamera;
	public Transform cameraTrans;
	public Spoorer cameraSpoorer;

	public int adsReward;

	public SplashAnim splashAnim;
	public GameObject panelBG;
	public GameObject titleImg;
	public GameObject coinBtn;
	public GameObject splashBG;
	public GameObject splashPanel;

	public GameObject btnEntry;
	public GameObject btnCredit;
	public GameObject labelTap;

	public GameObject btnBack;
	public GameObject btnCreditLink1;
	public GameObject btnCreditLink2;
	public GameObject labelCredit;

	public GameObject scrollView;
	public GameObject btnSelection;
	public GameObject btnBuy;
	public GameObject labelName;
	public GameObject labelTag;
	public GameObject labelDes;
	public GameObject labelCondirionDes;
	public GameObject imgTarChar;

	public GameObject labelReward;

	public GameObject playingLabelScore;

	public GameObject overLabelScore;
	public GameObject overLabelBest;
	public GameObject btnShare;
	public GameObject btnAds;
	public Text labelAdsBtn;

	public GameObject earnCoinLabelDes;
	public GameObject earnCoinLabelCongraduation;

	public Transform recycleBin;
	public Transform background;
	public Transform background2;

	private Vector3 bgOriginalPos;
	private Vector3 bgOriginalPos2;
	private Vector3 recycleBinPos;

	public AdsManager adsManager;
	public AudioSource bgm;

	private IState state;

	private Vector3 refPointOriginalPos;
	private Vector3 tombOriginalPos;
	public Transform refPoint;
	public Transform tomb;

	public GameObject player{ get; private set; }

	public bool isKeepScore{ get; set; }

	public float durationSession { get; set; }

	private CharacterInfo [] characterList;

	private int readyPoolAmount; // ObjectPool 放了幾個了 

	void Awake(){
		Application.targetFrameRate = 55;

		characterList = Util.FindComponentWithTag<CharacterList> ( CharacterList.TAG ).list; // find previous object which tag name is "PlayerList"

		// Starting positions are captured here so Reset can restore them after a run has moved
		// these objects.
		refPointOriginalPos = refPoint.position;
		tombOriginalPos = tomb.position;

		bgOriginalPos = background.position;
		bgOriginalPos2 = background2.position;
		recycleBinPos = recycleBin.position;
		
		// state init
		splashState = new SplashState (this);
		titleState = new TitleState(this);
		selectionState = new SelectionState (this);
		earnCoinState = new EarnCoinState (this);
		creditState = new CreditStat (this);
		playingState = new PlayingState (this);
		rewardState = new RewardState (this);
		gameOverState = new GameOverState (this);

		// Every state is built before Set, because Set immediately calls the splash state's
		// Notify, and the states switch between each other by reading these properties.
		Set (splashState);
	}

	/// <summary>
	/// Counts pool-ready reports. Calls one to three return early, and the fourth runs Init, which
	/// spawns and loads the saved character.
	/// </summary>
	public void OnObjectPoolReady(){
		readyPoolAmount ++;

		if (readyPoolAmount < 4)
			return;

		Init ();
	}

	private void Init(){
		spawnManager.Spwan ();

		int loadedCharacterIdx = PlayerPrefs.GetInt( PrefabsKey.LOADED_CHARACTER, 0 );
		InitCharacter (loadedCharacterIdx);
	}

	public void OpenLink(Text text){
		string url = "http://" + text.text;
		Application.OpenURL (url);
	}

	public void InitCharacter(int characterIdx){
		// The prefab must carry a Player component, which gets the shared refPoint.
		player = Instantiate (characterList [characterIdx].prefabs);
		Player p = player.GetComponent<Player> ();
		p.refPoint = refPoint;
	}

	public void Load(int characterIdx){
		if (player != null)
			Destroy (player);

		InitCharacter (characterIdx);
		PlayerPrefs.SetInt (PrefabsKey.LOADED_CHARACTER, characterIdx);
	}

	public void Reset(){
		refPoint.position = refPointOriginalPos;
		tomb.position = tombOriginalPos;

		player.transform.position = refPoint.position + Vector3.up;

		// Objects are deactivated, moved and then reactivated, so OnEnable handlers such as
		// Background's child reactivation run at the reset positions.
		recycleBin.gameObject.SetActive (false);

		background.gameObject.SetActive (false);
		background2.gameObject.SetActive (false);

		recycleBin.position = recycleBinPos;
		background.position = bgOriginalPos;
		background2.position = bgOriginalPos2;

		
		background.gameObject.SetActive (true);
		background2.gameObject.SetActive (true);
		recycleBin.gameObject.SetActive (true);
		
		spawnManager.Reset ();

		player.SetActive (true);
	}

	void Update(){
		MobileInput ();
	}

	/// <summary>
	/// Switching only swaps the reference and calls Notify. Each state hides its own UI before
	/// calling Set.
	/// </summary>
	public void Set(IState state){
		this.state = state;
		this.state.Notify ();
	}

	public IState Get(){
		return state;
	}

	/// <summary>
	/// Showing is delayed through Invoke by name, and hiding cancels any pending show first, so a
	/// hide that comes soon after a show keeps the label hidden.
	/// </summary>
	public void ShowTapLabel(bool isEnable, float delay){
		if (isEnable) {
			Invoke ("ShowTapLabel", delay);
		} else {
			HideTapLabel ();
		}
	}
	
	private void ShowTapLabel(){
		labelTap.SetActive (true);
	}

	private void HideTapLabel(){
		CancelInvoke ("ShowTapLabel");

		labelTap.SetActive (false);
	}

	#region States
	public IState splashState{ get; private set; }
	public IState titleState{ get; private set; }
	public IState selectionState{ get; private set; }
	public IState earnCoinState{ get; private set; }
	public IState creditState{ get; private set; }
	public IState playingState{ get; private set; }
	public IState rewardState{ get; private set; }
	public IState gameOverState{ get; private set; }
	#endregion

	#region Event
	/// <summary>
	/// Each handler forwards to the current state, so the same button does different things on
	/// different screens.
	/// </summary>
	public void PressedCreditBtn(){
		state.PressedCreditBtn ();
	}
	public void PressedSelectBtn(){
		state.PressedSelectBtn ();
	}
	public void PressCharachterBtn(){
		state.PressCharachterBtn ();
	}
	public void PressedBuyBtn(){
		state.PressedBuyBtn ();
	}
	public void PressedCoinBtn(){
		state.PressedCoinBtn ();
	}
	public void PressedAdsBtn(){
		state.PressedAdsBtn ();
	}
	public void Tap(){
		state.Tap ();
	}
	public void PressBackBtn(){
		state.PressBackBtn ();
	}
	public void GameOver(){
		state.GameOver ();
	}
	#endregion

	#region Input
	void KeyboardInput(){
		if (Input.GetKeyDown(KeyCode.J)){
			Tap();
		}
	}
	
	void MobileInput(){
		// Escape, the Android back key, goes to PressBackBtn, and Menu is swallowed; both end this
		// frame's input handling.
		if( Input.GetKeyDown( KeyCode.Escape ) ) {
			PressBackBtn();
			return;
		} else if( Input.GetKeyDown( KeyCode.Menu ) ) {
			return;
		}
		
		// Only single-finger touches are handled, and only in the Began phase. Touches over UI
		// elements are left to the EventSystem, so a button press is not also a tap.
		if (Input.touchCount!=1)return;
		
		Touch touch = Input.GetTouch(0);
		
		if(touch.phase == TouchPhase.Began){
			if(EventSystem.current.IsPointerOverGameObject(touch.fingerId))return;
			Tap();
		}
	}
	#endregion
}
