/*
 * Drives the game end to end through the shared GameTest base. Apart from J17, which calls
 * Intersection directly, each test loads the scene on a fresh temp save folder and sends text
 * commands such as tap, land, fall, wait N, scroll N or a button's name. It then asserts on the
 * Screen text, the controller's current state, PlayerPrefs and lines written to the captured
 * console. Load(start: false) lets a test change the scene, such as a lane prefab's coin chance,
 * before Start. J06 and J13 quit and load again on the same folder to check that saved progress is
 * read back at the next start.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>One test a job of the game, through the start's scene and commands.</summary>
public class JobTests : GameTest
{
	[Fact]
	public void J01_SplashShowsUntilAdsAreReadyThenTitleAndMusic()
	{
		// Without Start the splash stays up, so its background is on the screen and the controller
		// is still in the splash state; only after Start is it expected in title with the music
		// playing.
		Load(start: false);
		Assert.Contains("splashBG", Screen);
		Assert.Same(C.splashState, C.Get());
		host.Start();
		Assert.Same(C.titleState, C.Get());
		Assert.True(C.splashBG == null && C.splashPanel == null && C.splashAnim == null);
		Assert.True(C.bgm.isPlaying);
	}

	[Fact]
	public void J02_TitleShowsButtonsAndTheTapHintAfterThreeSeconds()
	{
		Load();
		Assert.Contains("btnEntry, btnCredit", Screen);
		Assert.True(C.titleImg.GetComponent<Animation>().isPlaying);
		// The hint must still be absent after wait 140 and present after 20 more, so its
		// appearance is pinned between those two counts.
		Do("wait 140");
		Assert.DoesNotContain("labelTap", Screen);
		Do("wait 20");
		Assert.Contains("labelTap", Screen);
		Do("character");
		Assert.Same(C.selectionState, C.Get());
		Do("back", "credit");
		Assert.Same(C.creditState, C.Get());
		Do("back", "tap");
		Assert.Same(C.playingState, C.Get());
	}

	[Fact]
	public void J03_CreditsOpenTheirLinksAndBackReturnsToTitle()
	{
		Load();
		// Each link command is expected to print an OpenURL line with its own address to the
		// captured console; the credit label stays until back returns to title.
		Do("credit", "link1", "link2");
		Assert.Contains("labelCredit", Screen);
		Assert.Contains("OpenURL http://example.com/music", output.ToString());
		Assert.Contains("OpenURL http://example.org/art", output.ToString());
		Do("back");
		Assert.Same(C.titleState, C.Get());
		Assert.DoesNotContain("labelCredit", Screen);
	}

	[Fact]
	public void J04_ShopShowsEachCharacterWithItsConditionAndButton()
	{
		Load();
		Do("character");
		// The shop opens on the first character, and scroll N shows the one at index N, its tag
		// reading N + 1 of 5: scroll 3 gives "4 / 5".
		Assert.Contains("btnSelection, labelName \"Bear\", labelTag \"1 / 5\", labelDes \"Loves a swim.\"", Screen);
		Do("scroll 1");
		Assert.Contains("labelCondirionDes \"Best Score: 0 / 3\", imgTarChar (grey)", Screen);
		Do("scroll 2");
		Assert.Contains("Total Jumps: 0 / 6", Screen);
		Do("scroll 3");
		Assert.Contains("labelTag \"4 / 5\", labelDes \"Knows every platform.\", labelCondirionDes \"Touch Counts: 0 / 4\"", Screen);
		// With btnBack stripped out, no other button may remain, so a character still locked
		// behind a condition offers neither select nor buy.
		Assert.DoesNotContain("btn", Screen.Replace("btnBack", ""));
		Do("scroll 4");
		Assert.Contains("btnBuy, btnBuy/labelPrice \"5\", labelName \"Cat\"", Screen);
	}

	[Fact]
	public void J05_BuyingWithCoinsOwnsTheCharacterOnlyWhenTheBalanceCovers()
	{
		Load();
		// The first buy must fail at the starting balance; after the balance is set to 7 the price
		// of 5 is taken, leaving 7 - 5 = 2 on the coin button.
		Do("character", "scroll 4", "buy");
		Assert.False(Characters[4].isOwn);
		Assert.Contains("btnBuy", Screen);
		PlayerPrefs.SetInt("balance", 7);
		Do("buy");
		Assert.True(Characters[4].isOwn);
		Assert.Equal(1, PlayerPrefs.GetInt("cat", 0));
		Assert.Contains("coinBtn/Text \"2\"", Screen);
		Assert.Contains("btnSelection, labelName \"Cat\"", Screen);
		// Splitting on the event name yields one piece more than its occurrences, so this demands
		// exactly one buyCharWithCoin event although buy was pressed twice.
		Assert.Equal(1, output.ToString().Split("buyCharWithCoin").Length - 1);
		Assert.Contains("buyCharWithCoin {characterSku=cat, priceCoins=5, sequence=1}", output.ToString());
	}

	[Fact]
	public void J06_ChoosingAnOwnedCharacterLoadsItAndTheLoadedOneGoesToPlay()
	{
		Load();
		PlayerPrefs.SetInt("fox", 1);
		host.Quit();
		Load();
		Do("character", "scroll 1", "select");
		Assert.Same(C.titleState, C.Get());
		Assert.Equal("Fox", C.player.name);
		Assert.Equal(1, PlayerPrefs.GetInt("loadedcharacter", 0));
		GameObject fox = C.player;
		// Selecting an owned character that is not loaded loads it and returns to title; selecting
		// the loaded one goes to play and keeps the very same player object.
		Do("character", "scroll 1", "select");
		Assert.Same(C.playingState, C.Get());
		Assert.Same(fox, C.player);
	}

	[Fact]
	public void J07_AFinishedVideoAdPaysTheReward()
	{
		Load();
		Do("character");
		Assert.Contains("coinBtn/imgCross", Screen);
		Do("coin");
		Assert.Contains("earnCoinLabelDes \"Watch a video to earn 5 x    \"", Screen);
		// The ads stub's next result defaults to Finished, so the 5-coin reward is paid from a
		// balance of 0 and the event logs isAdsFinished=True.
		Do("ads");
		Assert.Equal(5, Balance.Inquire());
		Assert.Contains("coinBtn/Text \"5\", btnBack, earnCoinLabelCongraduation \"You earned 5 x        \"", Screen);
		Assert.Contains("watchAdsForCoin {totalCoins=0, isAdsBtnPressed=True, isAdsFinished=True}", output.ToString());
		Do("back");
		Assert.Same(C.selectionState, C.Get());
	}

	[Fact]
	public void J08_LanesAreLaidOutAheadAlternatingWithARockLane()
	{
		Load();
		GameObject[] lanes = Lanes();
		Assert.Equal(6, lanes.Length);
		var left = Spwaner.Direction.left;
		var right = Spwaner.Direction.right;
		Assert.Equal(new[] { left, right, left, right, right, left }, lanes.Select(l => l.GetComponent<Spwaner>().direction));
		// Lanes() sorts by descending x, so lane i must sit at x = -2(i + 1), from -2 for i = 0 to
		// -12 for i = 5; only the fourth lane, i = 3, holds rocks, and every item on it is a rock.
		for (int i = 0; i < lanes.Length; i++) {
			Assert.Equal(-2f * (i + 1), lanes[i].transform.position.x, 3);
			Item[] items = LaneItems(lanes[i]).Select(o => o.GetComponent<Item>()).ToArray();
			Assert.True(items.Length >= 5);
			Assert.All(items, item => Assert.Equal(i == 3, item.isRock));
		}
	}

	[Fact]
	public void J09_ATapJumpsFromTheGroundAndLandingScoresAndCollectsTheCoin()
	{
		Load(start: false);
		// Set on the prefab before Start so the lanes built from it are expected to use the raised
		// coin chance; the first landing must then collect a coin.
		host.scene.lanePrefab.GetComponent<Spwaner>().spwanCoinChances = 100;
		host.Start();
		Do("tap", "wait 100");
		Vector3 camera = C.cameraTrans.position;
		Do("tap");
		// refPoint is read as the jump target: the tap after the wait aims it at x = -2, the first
		// lane, and a second tap in mid-air must leave it unchanged.
		Vector3 landing = C.refPoint.position;
		Assert.Equal(-2f, landing.x, 3);
		Do("tap");
		Assert.Equal(landing, C.refPoint.position);
		Do("land");
		Assert.Contains("coinBtn/Text \"1\", playingLabelScore \"1\"", Screen);
		Assert.Equal(1, PlayerPrefs.GetInt("platform", 0));
		Do("wait 50");
		// 50 waits after landing, the camera must have followed by one lane spacing, 2 units
		// toward negative x, to one decimal place.
		Assert.Equal(camera.x - 2, C.cameraTrans.position.x, 1);
	}

	[Fact]
	public void J10_FallingSavesScoresAndShowsEachUnlockOnePerTap()
	{
		Load();
		// With platform preset to 1, three landings bring the touch count to 1 + 3 = 4, meeting
		// index 3's target of 4 (Duck), and the best of 3 meets index 1's 3 (Fox). Total jumps of
		// 3 stay under index 2's 6, and each tap on the reward screen shows the next unlock.
		PlayerPrefs.SetInt("platform", 1);
		Play(3);
		Do("tap", "fall");
		Assert.Same(C.rewardState, C.Get());
		Assert.Contains("labelName \"Fox\"", Screen);
		Assert.Equal(3, ScoreManager.GetBest());
		Assert.Equal(3, ScoreManager.GetTotal());
		Do("tap");
		Assert.Contains("labelName \"Duck\"", Screen);
		Do("tap");
		Assert.Same(C.gameOverState, C.Get());
		Assert.True(Characters[1].isOwn && Characters[3].isOwn && !Characters[2].isOwn);
		Assert.Contains("gameOver {characterSku=bear, score=3, bestScore=3, totalScore=3, catchedCoins=", output.ToString());
	}

	[Fact]
	public void J11_ASecondChanceResumesPlayOncePerRunThenSelectResets()
	{
		Load();
		Play(1);
		Do("tap", "fall");
		Assert.Contains("overLabelScore \"1\", overLabelBest \"1\", btnShare, btnAds", Screen);
		// The ad continues the run at score 1, and the next fall ends it at 2 without offering the
		// ad again; sharing afterwards does not bring it back.
		Do("ads");
		Assert.Same(C.playingState, C.Get());
		Assert.Contains("playingLabelScore \"1\"", Screen);
		Do("tap", "land", "tap", "fall");
		Assert.Contains("overLabelScore \"2\"", Screen);
		Assert.DoesNotContain("btnAds", Screen);
		Assert.Contains("isSecondChance=True", output.ToString());
		Do("share");
		Assert.DoesNotContain("btnAds", Screen);
		// Select from game over returns to title with the player shown again and the jump target
		// back at the origin.
		Do("select");
		Assert.Same(C.titleState, C.Get());
		Assert.True(C.player.activeSelf);
		Assert.Equal(Vector3.zero, C.refPoint.position);
	}

	[Fact]
	public void J12_ShareWritesAScreenshotAndHandsItToTheShareSheet()
	{
		Load();
		Do("tap", "tap", "fall", "share");
		string png = Path.Combine(save, "shared.png");
		// Only the first four bytes of the written file are compared; the logged share call must
		// carry the send action and the file's path as a file URI.
		Assert.Equal(new byte[] { 137, 80, 78, 71 }, File.ReadAllBytes(png).Take(4));
		string intent = output.ToString().Split('\n').Single(l => l.StartsWith("startActivity"));
		Assert.Contains("android.intent.action.SEND", intent);
		Assert.Contains("file://" + png, intent);
		Assert.Contains("btnSelection, overLabelScore \"0\", overLabelBest \"0\", btnShare", Screen);
	}

	[Fact]
	public void J13_ProgressComesBackAtTheNextStart()
	{
		Load(start: false);
		host.scene.lanePrefab.GetComponent<Spwaner>().spwanCoinChances = 100;
		host.Start();
		Play(1);
		// One landing with the raised coin chance earns 1 coin, the ad adds 5 and the cat costs 5,
		// so 1 + 5 - 5 = 1 coin, with best 1, total 1 and touch count 1, must survive the quit and
		// reload.
		Do("tap", "fall", "select", "character", "coin", "ads", "back", "scroll 4", "buy", "select");
		host.Quit();
		Load();
		Assert.Equal("Cat", C.player.name);
		Assert.True(Characters[4].isOwn);
		Do("character", "scroll 1");
		Assert.Contains("coinBtn/Text \"1\"", Screen);
		Assert.Contains("Best Score: 1 / 3", Screen);
		Do("scroll 2");
		Assert.Contains("Total Jumps: 1 / 6", Screen);
		Do("scroll 3");
		Assert.Contains("Touch Counts: 1 / 4", Screen);
	}

	[Fact]
	public void J14_SceneryRipplesFadeWavesBobAndBackgroundsLeapfrog()
	{
		Load();
		float waveY = host.scene.wave.transform.position.y;
		GameObject ripple = null;
		// Frames are stepped until a ripple appears, up to 300, then up to 100 more until it
		// deactivates, by which time its material alpha must be below 0.01.
		for (int i = 0; i < 300 && ripple == null; i++) {
			host.Frame();
			ripple = GameObject.FindGameObjectsWithTag("RockRipple").FirstOrDefault();
		}
		Assert.NotNull(ripple);
		for (int i = 0; i < 100 && ripple.activeSelf; i++)
			host.Frame();
		Assert.False(ripple.activeSelf);
		Assert.True(ripple.GetComponent<MeshRenderer>().material.color.a < 0.01f);
		Assert.NotEqual(waveY, host.scene.wave.transform.position.y);

		GameObject spawner = GameObject.FindGameObjectWithTag("SparkSpawner");
		SpraySpawner spray = spawner.GetComponent<SpraySpawner>();
		// A spark is cloned by hand and given the spawner's center and ripple pooler, then thrown
		// down at 20 from 3 below; after wait 300 its vertical velocity must no longer point down.
		Spark spark = Object.Instantiate(spray.clonableSpray).GetComponent<Spark>();
		spark.center = spawner.transform;
		spark.ripplePooler = spray.ripplePooler;
		Rigidbody body = spark.GetComponent<Rigidbody>();
		body.velocity = Vector3.down * 20;
		spark.transform.position = Vector3.down * 3;
		Do("wait 300");
		Assert.True(body.velocity.y >= 0);
		// Triggers are fired by message: the background detector deactivates the spray spawner,
		// and the recycle bin moves the background to x = -80, after which the spawner is active
		// again.
		host.scene.bgDetact.SendMessage("OnTriggerEnter", spawner.GetComponent<Collider>());
		Assert.False(spawner.activeSelf);
		GameObject background = host.scene.background;
		host.scene.recycleBin.SendMessage("OnTriggerEnter", background.GetComponent<Collider>());
		Assert.Equal(-80f, background.transform.position.x, 3);
		Assert.True(spawner.activeSelf);
	}

	[Fact]
	public void J15_FpsDisplayShowsFrameTimeAndRate()
	{
		Load();
		Do("wait 100");
		// A 20.0 ms frame time is shown as 1000 / 20 = 50 fps.
		Assert.EndsWith("| 20.0 ms (50 fps)", Screen);
	}

	[Fact]
	public void J16_MusicStopFadesOutThenStops()
	{
		Load();
		host.scene.music.GetComponent<BGM>().Stop();
		// After 20 waits the music still plays at a lowered volume; after 60 more it has stopped.
		Do("wait 20");
		Assert.True(C.bgm.isPlaying && C.bgm.volume < 1f);
		Do("wait 60");
		Assert.False(C.bgm.isPlaying);
	}

	[Fact]
	public void J17_IntersectionGivesTheCrossingPoint()
	{
		// The second line is read as point (2, 0) with direction (-1, 1), reaching (1, 1) after
		// one step, where y = x also passes; taken as two points, the lines would cross at (0.5,
		// 0.5), so the expected (1, 1) matches only the point-and-direction reading.
		Vector2 p = Intersection.Get(new Vector2(0, 0), new Vector2(1, 1), new Vector2(2, 0), new Vector2(-1, 1));
		Assert.Equal(1f, p.x, 4);
		Assert.Equal(1f, p.y, 4);
	}
}
