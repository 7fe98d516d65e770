/*
 * Builds the game's whole scene in code, as Unity would load it: UI under a canvas, templates kept
 * as prefabs, the world objects and the tagged managers, with inspector fields wired between them.
 * Everything hangs under two parents that are inactive while it is built. The root is turned on at
 * the end, so behaviours first wake with the whole scene in place; the prefabs parent is never
 * turned on. Make, Ui, Item and Pool create the tagged objects, and order matters wherever a later
 * step reads an earlier one. Host reads the public fields to deliver input and contacts.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game's scene, built in code as Unity would load it from the scene file: objects, tags,
/// components, inspector values and prefabs. Art is blank placeholders.
/// </summary>
public class Scene
{
	/// <summary>
	/// Parent of the world, the UI and the managers; everything that runs each frame must sit under
	/// it.
	/// </summary>
	readonly GameObject root = new GameObject("Scene");
	/// <summary>
	/// Parent of the templates. It stays inactive, and Engine.RunFrame only starts and updates
	/// behaviours whose object is active in the hierarchy, so the player, item, lane, spark and
	/// ripple scripts placed here never run.
	/// </summary>
	readonly GameObject prefabs = new GameObject("Prefabs");
	public readonly GameObject canvas;
	public readonly Controller controller;
	public readonly ShareImage shareImage;
	/// <summary>
	/// Public for Host: a new or re-enabled player stands on room, the fall command sends tomb a
	/// trigger, and the list's elements are looked for among content's children.
	/// </summary>
	public readonly GameObject room, tomb, content, lanePrefab, music, background, recycleBin, bgDetact, wave;

	/// <summary>Each character: name, sku, description, mission type and value (the price for coin).</summary>
	static readonly (string name, string des, CharacterInfo.MissionType type, int value)[] characters = {
		("Bear", "Loves a swim.", CharacterInfo.MissionType.bestScore, 0),
		("Fox", "Quick on its feet.", CharacterInfo.MissionType.bestScore, 3),
		("Frog", "Born to jump.", CharacterInfo.MissionType.totalScore, 6),
		("Duck", "Knows every platform.", CharacterInfo.MissionType.touchItem, 4),
		("Cat", "Hates the water.", CharacterInfo.MissionType.coin, 5),
	};

	public Scene()
	{
		// Kept off so no Awake or OnEnable runs on a half-built scene; the activation near the end
		// of the constructor turns it on.
		root.SetActive(false);
		prefabs.SetActive(false);
		// Must come before the first Ui call, since Ui falls back to the canvas as parent; with
		// canvas still null, Make would dereference a null parent.
		canvas = Make("Canvas", root, ui: true);

		// UI, hidden until a state shows it; the splash shows first.
		GameObject splashBG = Ui("splashBG", active: true);
		// Made with Make rather than Ui, so it is active from the start and carries the
		// SplashPanel tag.
		GameObject splashPanel = Make("splashPanel", canvas, "SplashPanel", true);
		GameObject panelBG = Ui("panelBG"), titleImg = Ui("titleImg");
		// coinText, labelPrice and adsText are active children of hidden buttons, so each shows
		// whenever its button does. Two of them are named "Text"; Host's screen listing tells them
		// apart by the parent prefix, as in "coinBtn/Text".
		GameObject coinBtn = Ui("coinBtn"), coinText = Ui("Text", "0", coinBtn, true);
		Ui("imgCross", parent: coinBtn).AddComponent<Image>();
		GameObject btnEntry = Ui("btnEntry"), btnCredit = Ui("btnCredit"), labelTap = Ui("labelTap", "Tap to play");
		GameObject btnBack = Ui("btnBack"), labelCredit = Ui("labelCredit", "Music and art by the game's friends");
		GameObject btnCreditLink1 = Ui("btnCreditLink1", "example.com/music");
		GameObject btnCreditLink2 = Ui("btnCreditLink2", "example.org/art");
		// Starts hidden; content below it is active itself but shows only while the list does.
		GameObject scrollView = Make("scrollView", canvas, ScrollView.TAG, true, false);
		content = Make("content", scrollView, ui: true);
		GameObject btnSelection = Ui("btnSelection"), btnBuy = Ui("btnBuy");
		Text labelPrice = Ui("labelPrice", "", btnBuy, true).GetComponent<Text>();
		GameObject labelName = Ui("labelName", ""), labelTag = Ui("labelTag", ""), labelDes = Ui("labelDes", "");
		GameObject labelCondirionDes = Ui("labelCondirionDes", ""), imgTarChar = Ui("imgTarChar");
		GameObject labelReward = Ui("labelReward", "New character!"), playingLabelScore = Ui("playingLabelScore", "0");
		GameObject overLabelScore = Ui("overLabelScore", "0"), overLabelBest = Ui("overLabelBest", "0");
		GameObject btnShare = Ui("btnShare"), btnAds = Ui("btnAds"), adsText = Ui("Text", "", btnAds, true);
		GameObject earnCoinLabelDes = Ui("earnCoinLabelDes", "Watch a video to earn ");
		GameObject earnCoinLabelCongraduation = Ui("earnCoinLabelCongraduation", "You earned ");
		foreach (GameObject image in new[] { splashBG, panelBG, titleImg, imgTarChar })
			image.AddComponent<Image>();
		// coinBtn's Animation must exist before Balance takes it through GetComponent further
		// down, or balance.anim would be null.
		foreach (GameObject animated in new[] { titleImg, imgTarChar, coinBtn })
			animated.AddComponent<Animation>();

		// Prefabs: a player per character, the lane's parts, the shop's element and the scenery's.
		GameObject platform = Item("platform", new Vector3(1, 0.2f, 2));
		GameObject rock = Item("rock", Vector3.one);
		GameObject coin = Make("coin", prefabs, Coin.TAG);
		coin.AddComponent<BoxCollider>();
		coin.AddComponent<Coin>();
		lanePrefab = Make("lane", prefabs, Spwaner.TAG);
		lanePrefab.AddComponent<BoxCollider>().size = new Vector3(1, 1, 2);
		Spwaner lane = lanePrefab.AddComponent<Spwaner>();
		lane.spwanCoinChances = 50;
		GameObject terminater = Make("terminater", prefabs);
		terminater.AddComponent<BoxCollider>();
		terminater.AddComponent<Terminater>();
		GameObject element = Make("element", prefabs, ui: true);
		element.AddComponent<Image>();
		element.AddComponent<ScrollViewElement>();
		element.AddComponent<BoxCollider2D>();
		element.AddComponent<LayoutElement>();
		GameObject spark = Make("spark", prefabs);
		spark.transform.position = new Vector3(0, -1, 0);
		spark.AddComponent<Rigidbody>();
		spark.AddComponent<MeshRenderer>();
		Spark sparkC = spark.AddComponent<Spark>();
		sparkC.SORTING_LAYER_NAME = "Water";
		sparkC.bottomColor = Color.white;
		sparkC.topColor = Color.gray;
		sparkC.topBound = 5;
		sparkC.MIN_X = sparkC.MIN_Z = -2;
		sparkC.MAX_X = sparkC.MAX_Z = 2;
		sparkC.MIN_WAIT = 0.5f;
		sparkC.MAX_WAIT = 3;
		sparkC.POWER = 50;
		sparkC.MIN_POWER = 200;
		sparkC.MAX_POWER = 300;
		GameObject ripple = Make("ripple", prefabs, "RockRipple");
		ripple.AddComponent<MeshRenderer>();
		ripple.AddComponent<BoxCollider>();
		Ripple rippleC = ripple.AddComponent<Ripple>();
		rippleC.childRenderer = Make("ring", ripple).AddComponent<MeshRenderer>();
		rippleC.SORTING_LAYER_NAME = "Water";
		rippleC.smooth = 10;
		rippleC.BEGIN_COLOR = Color.white;
		rippleC.TO_COLOR = new Color(1, 1, 1, 0);

		// The world.
		GameObject refPoint = Make("RefPoint", root, "RefPoint");
		room = Make("Room", root, Player.ROOM);
		room.AddComponent<BoxCollider>();
		GameObject cameraObj = Make("Camera", root);
		cameraObj.transform.position = new Vector3(6, 10, -6);
		Camera mCamera = cameraObj.AddComponent<Camera>();
		cameraObj.AddComponent<Animation>();
		Spoorer spoorer = cameraObj.AddComponent<Spoorer>();
		spoorer.targetTrans = refPoint.transform;
		music = Make("Music", root);
		AudioSource bgm = music.AddComponent<AudioSource>();
		music.AddComponent<BGM>();
		// Starts inactive; Tomb gets its transform and its Animation.
		GameObject sparkDied = Make("SparkDied", root, active: false);
		tomb = Make("Tomb", root);
		// 200 by 200 across, so a fall anywhere near the lanes meets it.
		tomb.AddComponent<BoxCollider>().size = new Vector3(200, 1, 200);
		Tomb tombC = tomb.AddComponent<Tomb>();
		tombC.sparkDiedTrans = sparkDied.transform;
		tombC.diedAnim = sparkDied.AddComponent<Animation>();
		recycleBin = Make("RecycleBin", root);
		recycleBin.AddComponent<BoxCollider>();
		recycleBin.AddComponent<Rigidbody>();
		recycleBin.AddComponent<RecycleBin>().distance = 3;
		background = Make("Background", root);
		background.transform.position = new Vector3(0, -1, 0);
		GameObject background2 = Make("Background2", root);
		// One areaLength behind the first background along x: 0 − 40 = −40.
		background2.transform.position = new Vector3(-40, -1, 0);
		background2.AddComponent<Background>().areaLength = 40;
		foreach (GameObject area in new[] { background, background2 })
			area.AddComponent<BoxCollider>();
		bgDetact = Make("BGDetact", root);
		bgDetact.AddComponent<BoxCollider>();
		bgDetact.AddComponent<BGDetact>();
		Make("FPSDisplay", root).AddComponent<FPSDisplay>();

		// The managers the scripts find by tag.
		controller = Make("Controller", root, Controller.TAG).AddComponent<Controller>();
		CharacterList characterList = Make("PlayerList", root, CharacterList.TAG).AddComponent<CharacterList>();
		characterList.list = new CharacterInfo[characters.Length];
		// One player prefab and one CharacterInfo for each of the five entries. The sku is the
		// lower-cased name, so "Fox" gives "fox". Only index 0, Bear, is owned at the start.
		for (int i = 0; i < characters.Length; i++) {
			GameObject playerPrefab = Make(characters[i].name, prefabs, Player.TAG);
			// One unit up, the same offset Host uses when it sets a player down on an item.
			playerPrefab.transform.position = Vector3.up;
			playerPrefab.AddComponent<Rigidbody>();
			playerPrefab.AddComponent<BoxCollider>();
			playerPrefab.AddComponent<AudioSource>();
			playerPrefab.AddComponent<Animation>();
			playerPrefab.AddComponent<Player>();
			characterList.list[i] = new CharacterInfo {
				displayName = characters[i].name, sku = characters[i].name.ToLower(), icon = new Sprite { name = characters[i].name },
				prefabs = playerPrefab, des = characters[i].des, isOwn = i == 0, type = characters[i].type,
				value = characters[i].value, itemSku = "platform"
			};
		}
		Balance balance = Make("Balance", root, Balance.TAG).AddComponent<Balance>();
		balance.anim = coinBtn.GetComponent<Animation>();
		coinBtn.AddComponent<BlanceMonitor>();
		ScoreManager scoreManager = Make("ScoreManager", root, ScoreManager.TAG).AddComponent<ScoreManager>();
		scoreManager.scoreText = playingLabelScore.GetComponent<Text>();
		AdsManager adsManager = Make("AdsManager", root, AdsManager.TAG).AddComponent<AdsManager>();
		// Same object that Host sends OnTriggerEnter2D to. Host then searches content's children
		// for the ScrollViewElement whose idx was scrolled to, and element here is the sample it
		// would be cloned from.
		ScrollView scrollViewC = scrollView.AddComponent<ScrollView>();
		scrollViewC.selectBtn = btnSelection;
		scrollViewC.buyBtn = btnBuy;
		scrollViewC.nameLabel = labelName.GetComponent<Text>();
		scrollViewC.desLabel = labelDes.GetComponent<Text>();
		scrollViewC.conditionLabel = labelCondirionDes.GetComponent<Text>();
		scrollViewC.amountLabel = labelTag.GetComponent<Text>();
		scrollViewC.contentPanel = content.transform;
		scrollViewC.sampleElement = element;
		scrollViewC.targetImg = imgTarChar.GetComponent<Image>();
		Make("Businessman", root, Businessman.TAG).AddComponent<Businessman>().scrollView = scrollViewC;
		// Each pool gets a single prefab and a starting count: 10 coins, 30 platforms, 10 rocks
		// and 10 ripples.
		ObjectPool coinPool = Pool("CoinPool", coin, 10), platformPool = Pool("PlatformPool", platform, 30);
		ObjectPool rockPool = Pool("RockPool", rock, 10), ripplePool = Pool("RipplePool", ripple, 10);
		SpwanManager spawnManager = Make("SpawnManager", root, SpwanManager.TAG).AddComponent<SpwanManager>();
		spawnManager.FREQUENCY = 4;
		spawnManager.AMOUNT = 6;
		spawnManager.scoreManager = scoreManager;
		spawnManager.coinPool = coinPool;
		spawnManager.platformPool = platformPool;
		spawnManager.platformRockPooler = rockPool;
		spawnManager.cloneTerminater = terminater;
		spawnManager.cloneSpwaner = lanePrefab;
		spawnManager.DIS_EACH_ROAD = 2;
		spawnManager.ROAD_LENGTH = 20;

		// Scenery: the spray spawner is a child of the first background, which shows it again.
		GameObject spraySpawner = Make("SpraySpawner", background, "SparkSpawner");
		spraySpawner.transform.position = new Vector3(-6, -1, 4);
		spraySpawner.AddComponent<BoxCollider>();
		SpraySpawner spraySpawnerC = spraySpawner.AddComponent<SpraySpawner>();
		spraySpawnerC.ripplePooler = ripplePool;
		spraySpawnerC.clonableSpray = spark;
		spraySpawnerC.AMOUNT = 3;
		spraySpawnerC.refPoint = refPoint.transform;
		// The first background's Background component comes only now, after its child spray
		// spawner exists, so childs can list it.
		Background backgroundC = background.AddComponent<Background>();
		backgroundC.areaLength = 40;
		backgroundC.childs = new[] { spraySpawner };
		wave = Make("Wave", root);
		wave.transform.position = new Vector3(-10, -1, 3);
		GameObject waveRock = Make("waveRock", wave);
		Wave waveC = wave.AddComponent<Wave>();
		waveC.SORTING_LAYER_NAME = "Water";
		waveC.SMOOTH = 2;
		waveC.FLOATING_DIS = 0.5f;
		waveC.MIN_X = waveC.MIN_Z = -1;
		waveC.MAX_X = waveC.MAX_Z = 1;
		waveC.rippleRenderer = wave.AddComponent<MeshRenderer>();
		waveC.rockRenderer = waveRock.AddComponent<MeshRenderer>();
		waveC.refTrans = refPoint.transform;
		waveC.rockTrans = waveRock.transform;

		// Short alias for the long run of field assignments that follows.
		Controller c = controller;
		c.spawnManager = spawnManager;
		c.mCamera = mCamera;
		c.cameraTrans = cameraObj.transform;
		c.cameraSpoorer = spoorer;
		c.adsReward = 5;
		// The SplashAnim sits on splashPanel, while its own splashPanel field takes splashBG.
		c.splashAnim = splashPanel.AddComponent<SplashAnim>();
		c.splashAnim.splashPanel = splashBG;
		c.panelBG = panelBG;
		c.titleImg = titleImg;
		c.coinBtn = coinBtn;
		c.splashBG = splashBG;
		c.splashPanel = splashPanel;
		c.btnEntry = btnEntry;
		c.btnCredit = btnCredit;
		c.labelTap = labelTap;
		c.btnBack = btnBack;
		c.btnCreditLink1 = btnCreditLink1;
		c.btnCreditLink2 = btnCreditLink2;
		c.labelCredit = labelCredit;
		c.scrollView = scrollView;
		c.btnSelection = btnSelection;
		c.btnBuy = btnBuy;
		c.labelName = labelName;
		c.labelTag = labelTag;
		c.labelDes = labelDes;
		c.labelCondirionDes = labelCondirionDes;
		c.imgTarChar = imgTarChar;
		c.labelReward = labelReward;
		c.playingLabelScore = playingLabelScore;
		c.overLabelScore = overLabelScore;
		c.overLabelBest = overLabelBest;
		c.btnShare = btnShare;
		c.btnAds = btnAds;
		// The Text child of btnAds, made active together with it above.
		c.labelAdsBtn = adsText.GetComponent<Text>();
		c.earnCoinLabelDes = earnCoinLabelDes;
		c.earnCoinLabelCongraduation = earnCoinLabelCongraduation;
		c.recycleBin = recycleBin.transform;
		c.background = background.transform;
		c.background2 = background2.transform;
		c.adsManager = adsManager;
		c.bgm = bgm;
		c.refPoint = refPoint.transform;
		c.tomb = tomb.transform;

		// Host's share command calls this component's share method.
		shareImage = Make("ShareImage", root, ShareImage.TAG).AddComponent<ShareImage>();
		shareImage.controller = controller;
		shareImage.scoreManager = scoreManager;
		shareImage.shareBtn = btnShare;
		shareImage.bestScoreLabel = overLabelBest.GetComponent<Text>();
		shareImage.scoreLabel = overLabelScore.GetComponent<Text>();
		shareImage.charIcon = imgTarChar.GetComponent<Image>();
		// These casts hold only because the objects were made through Ui, which passes ui: true,
		// so Make gave them a RectTransform.
		shareImage.charIconTrans = (RectTransform)imgTarChar.transform;
		shareImage.bestTrans = (RectTransform)overLabelBest.transform;
		shareImage.scoreTrans = (RectTransform)overLabelScore.transform;
		shareImage.titleTrans = (RectTransform)titleImg.transform;

		// Loaded as Unity loads a scene: all of it active before the first Awake.
		root.SetActive(true);
		// Added once the root is active. Animator.Update runs the SplashFadein behaviour each
		// frame until Stop is called.
		Animator splashAnimator = splashPanel.AddComponent<Animator>();
		splashAnimator.behaviours.Add(ScriptableObject.CreateInstance<SplashFadein>());
	}

	GameObject Make(string name, GameObject parent, string tag = "Untagged", bool ui = false, bool active = true)
	{
		// UI objects get a RectTransform when they are created, so later casts to it hold.
		GameObject go = ui ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
		go.tag = tag;
		go.transform.SetParent(parent.transform);
		// The active flag is set last, after parenting, so activeInHierarchy already reflects the
		// new parent.
		go.SetActive(active);
		return go;
	}

	/// <summary>A UI object, hidden unless said otherwise, with a Text when given one.</summary>
	GameObject Ui(string name, string text = null, GameObject parent = null, bool active = false)
	{
		// The parent defaults to the canvas and the object starts hidden, so a state has to show
		// it.
		GameObject go = Make(name, parent ?? canvas, ui: true, active: active);
		if (text != null)
			go.AddComponent<Text>().text = text;
		return go;
	}

	GameObject Item(string sku, Vector3 size)
	{
		// global:: is needed because inside Scene the bare name Item binds to this method, not to
		// the Item type.
		GameObject go = Make(sku, prefabs, global::Item.TAG);
		go.AddComponent<Rigidbody>();
		go.AddComponent<BoxCollider>().size = size;
		go.AddComponent<global::Item>().sku = sku;
		return go;
	}

	ObjectPool Pool(string name, GameObject prefab, int amount)
	{
		// Each pool sits under the root, so unlike its prefab it is active and runs.
		ObjectPool pool = Make(name, root).AddComponent<ObjectPool>();
		pool.clonedObjs = new[] { prefab };
		pool.defPooledAmount = amount;
		pool.callback = controller;
		return pool;
	}
}
