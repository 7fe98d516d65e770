/*
 * Tests that drive the game through the GameTest harness. Each test either loads the scene with
 * Load or resets the engine, then feeds scripted input through Do. It checks the result through
 * the controller state C, the Screen text, the logged output or PlayerPrefs. Setting
 * Advertisement.testNextResult before an input decides how the next ad attempt ends, and null is
 * used wherever no ad should play.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

/// <summary>The rules, branches and error paths the jobs rest on.</summary>
public class RuleTests : GameTest
{
	[Fact]
	public void AdsManagerGivesUpAfterItsTimeoutAndShowsTheTitle()
	{
		// Starting without play leaves the game on the splash screen while the ad attempt runs.
		// Waits of 700 and then 150 (850 in total) bracket the timeout: splash still holds after
		// the first wait, and the title state follows the second.
		Load(start: false);
		Advertisement.testNextResult = null;
		Do("wait 700");
		Assert.Same(C.splashState, C.Get());
		Do("wait 150");
		Assert.Same(C.titleState, C.Get());
		Assert.Contains("Ad not shown.", output.ToString());
	}

	[Fact]
	public void HidingTheTapHintCancelsItsPendingShow()
	{
		Load();
		// The tap hint is scheduled during the first wait, and credit hides it. If the pending
		// show were not cancelled, the label would reappear during the second wait.
		Do("wait 100", "credit", "wait 100");
		Assert.DoesNotContain("labelTap", Screen);
	}

	[Fact]
	public void PresenterUnlocksTheFirstUnownedCharacterWhoseMissionIsMet()
	{
		Engine.Reset(save);
		CharacterInfo[] list = {
			new CharacterInfo { sku = "a", type = CharacterInfo.MissionType.bestScore, value = 0, isOwn = true },
			new CharacterInfo { sku = "b", type = CharacterInfo.MissionType.bestScore, value = 3 },
			new CharacterInfo { sku = "c", type = CharacterInfo.MissionType.totalScore, value = 6 },
			new CharacterInfo { sku = "d", type = CharacterInfo.MissionType.touchItem, value = 4, itemSku = "Rock" },
			new CharacterInfo { sku = "e", type = CharacterInfo.MissionType.coin, value = 0 },
			new CharacterInfo { sku = "F", type = CharacterInfo.MissionType.bestScore, value = 0 },
		};
		PlayerPrefs.SetInt("f", 1);
		// With best 2, entry b needs 3, so nothing unlocks and -1 comes back. With best 3, index 1
		// is returned and marked owned.
		Assert.Equal(-1, Presenter.Check(list, 0, 2, 5));
		Assert.Equal(1, Presenter.Check(list, 0, 3, 5));
		Assert.True(list[1].isOwn);
		// Entry c's totalScore mission of 6 is met by the last argument.
		Assert.Equal(2, Presenter.Check(list, 1, 3, 6));
		PlayerPrefs.SetInt("rock", 4);
		// Four rock touches meet entry d's touchItem mission. The rock counter is then reset to 0.
		Assert.Equal(3, Presenter.Check(list, 3, 0, 0));
		Assert.Equal(0, PlayerPrefs.GetInt("rock", 4));
		// Even with large scores, entries e (coin) and F (bestScore 0) are not unlocked, so -1 is
		// returned.
		Assert.Equal(-1, Presenter.Check(list, 0, 9, 9));
		Assert.False(list[4].isOwn || list[5].isOwn);
	}

	[Fact]
	public void BalanceConsumesDownToZeroOnlyAndCountsOneCaughtCoinADeposit()
	{
		Load();
		Do("character");
		Balance balance = Util.FindComponentWithTag<Balance>(Balance.TAG);
		PlayerPrefs.SetInt("balance", 3);
		// The balance of 3 is consumed exactly to 0. A further Consume(1) fails and the balance
		// stays at 0.
		Assert.True(balance.Consume(3));
		Assert.False(balance.Consume(1));
		Assert.Equal(0, Balance.Inquire());
		// A deposit of 5 counts as a single caught coin, and the coin button shows the new
		// balance.
		balance.Deposit(5);
		Assert.Equal(1, balance.catchedCoins);
		Assert.Contains("coinBtn/Text \"5\"", Screen);
	}

	[Fact]
	public void ScoreManagerSavesBestOnlyWhenBeatenAndAlwaysAddsToTotal()
	{
		Load();
		ScoreManager scores = Util.FindComponentWithTag<ScoreManager>(ScoreManager.TAG);
		// For scores 5, 3, 5 the best stays 5, because 3 is lower and the second 5 only ties. The
		// total sums to 13.
		foreach (int score in new[] { 5, 3, 5 }) {
			scores.score = score;
			scores.Save();
		}
		Assert.Equal(5, ScoreManager.GetBest());
		Assert.Equal(13, ScoreManager.GetTotal());
	}

	[Fact]
	public void SpawnManagerStopsFromTheThirdJumpAndMovesLanesAheadInARing()
	{
		Load();
		Do("wait 2");
		SpwanManager spawnManager = Util.FindComponentWithTag<SpwanManager>(SpwanManager.TAG);
		GameObject first = Lanes()[0];
		BoxCollider end = first.GetComponent<Spwaner>().terminaterTrans.GetComponent<BoxCollider>();
		// The first two recycles leave the terminater collider at depth 1. The third stretches it
		// to 101, and the fourth restores 1.
		spawnManager.Recycle();
		spawnManager.Recycle();
		Assert.Equal(1f, end.size.z);
		spawnManager.Recycle();
		Assert.Equal(101f, end.size.z);
		spawnManager.Recycle();
		// After four recycles the first lane sits at x -14. After ten it sits at -26.
		Assert.Equal(-14f, first.transform.position.x, 3);
		Assert.Equal(1f, end.size.z);
		for (int i = 0; i < 6; i++)
			spawnManager.Recycle();
		Assert.Equal(-26f, first.transform.position.x, 3);
	}

	[Fact]
	public void SpwanerFillsItsLaneUpToTheTerminaterInBothDirections()
	{
		Load();
		foreach (GameObject lane in Lanes().Take(2)) {
			Spwaner spwaner = lane.GetComponent<Spwaner>();
			// dir is the z sign of item motion, so multiplying an offset by dir measures distance
			// downstream. Every item must lie before the terminater, the nearest within 3.5 of it,
			// and exactly one item behind the lane start.
			float dir = spwaner.itemMoveVector.z, start = lane.transform.position.z, end = spwaner.terminaterTrans.position.z;
			float[] zs = LaneItems(lane).Select(o => o.transform.position.z).ToArray();
			Assert.All(zs, z => Assert.True((end - z) * dir > 0));
			Assert.True(zs.Min(z => (end - z) * dir) <= 3.5f);
			Assert.Single(zs, z => (z - start) * dir < 0);
		}
	}

	[Fact]
	public void AnItemEnteringALaneAddsAPlatformUpstreamAndAtItsEndIsDeactivated()
	{
		Load();
		GameObject lane = Lanes()[0];
		Spwaner spwaner = lane.GetComponent<Spwaner>();
		GameObject end = spwaner.terminaterTrans.gameObject;
		float start = spwaner.transform.position.z, dir = spwaner.itemMoveVector.z;
		GameObject[] before = GameObject.FindGameObjectsWithTag(Item.TAG);
		Collider other = C.player.GetComponent<Collider>();
		// A player collider entering the lane or its terminater must neither add items nor
		// deactivate the player.
		lane.SendMessage("OnTriggerEnter", other);
		end.SendMessage("OnTriggerEnter", other);
		Assert.Equal(before, GameObject.FindGameObjectsWithTag(Item.TAG));
		Assert.True(C.player.activeSelf);

		GameObject item = before[0];
		// upstream is the smallest downstream offset among the lane's items. The single new item
		// must land beyond it, further upstream.
		float upstream = LaneItems(lane).Min(o => (o.transform.position.z - start) * dir);
		lane.SendMessage("OnTriggerEnter", item.GetComponent<Collider>());
		GameObject added = GameObject.FindGameObjectsWithTag(Item.TAG).Except(before).Single();
		Assert.Equal(lane.transform.position.x, added.transform.position.x, 3);
		Assert.True((added.transform.position.z - start) * dir < upstream);
		// An item reaching the terminater is deactivated.
		end.SendMessage("OnTriggerEnter", item.GetComponent<Collider>());
		Assert.False(item.activeSelf);
	}

	[Fact]
	public void ObjectPoolGrowsOnlyWhenAllowedAndOtherwiseReturnsNull()
	{
		Engine.Reset(save);
		GameObject hidden = new GameObject("prefabs");
		// The template is parented under an inactive object, so it is not active in the scene.
		hidden.SetActive(false);
		GameObject prefab = new GameObject("prefab");
		prefab.transform.SetParent(hidden.transform);
		ObjectPool pool = new GameObject("pool").AddComponent<ObjectPool>();
		pool.clonedObjs = new[] { prefab };
		pool.defPooledAmount = 2;
		pool.willGrow = false;
		pool.callback = hidden.AddComponent<Controller>();
		// One frame lets the pool create its two initial clones.
		Engine.RunFrame();
		GameObject a = pool.GetPooledObj();
		a.SetActive(true);
		pool.GetPooledObj().SetActive(true);
		// Both clones are active and growth is off, so null is returned.
		Assert.Null(pool.GetPooledObj());
		pool.willGrow = true;
		// Allowing growth adds a third clone.
		Assert.NotNull(pool.GetPooledObj());
		Assert.Equal(3, pool.pooledObjs.Count);
		pool.RecycleAll();
		// After RecycleAll, the first clone, a, is handed out again.
		Assert.Same(a, pool.GetPooledObj());
	}

	[Fact]
	public void ShopOffersCoinsOnlyWithAReadyAd()
	{
		Load();
		Advertisement.testNextResult = null;
		Do("character", "coin");
		// With no ad result set, pressing coin opens no reward panel and the selection state stays
		// current.
		Assert.DoesNotContain("imgCross", Screen);
		Assert.Same(C.selectionState, C.Get());
	}

	[Fact]
	public void EarnCoinsPaysNothingForASkippedAdAndReportsLeavingWithoutOne()
	{
		Load();
		Do("character", "coin", "back");
		// Leaving the coin screen without pressing the ad button logs zero coins and no press.
		Assert.Contains("watchAdsForCoin {totalCoins=0, isAdsBtnPressed=False}", output.ToString());
		Do("coin");
		// A skipped ad pays nothing and shows no congratulation label.
		Advertisement.testNextResult = ShowResult.Skipped;
		Do("ads");
		Assert.Equal(0, Balance.Inquire());
		Assert.DoesNotContain("earnCoinLabelCongraduation", Screen);
		Assert.Contains("isAdsBtnPressed=True, isAdsFinished=False", output.ToString());
	}

	[Fact]
	public void GameOverGivesNoSecondChanceForASkippedOrMissingAd()
	{
		Load();
		Do("tap", "tap", "fall");
		Vector3 scorePos = C.overLabelScore.transform.localPosition;
		Advertisement.testNextResult = ShowResult.Skipped;
		// A skipped ad at game over keeps the game-over state.
		Do("ads");
		Assert.Same(C.gameOverState, C.Get());
		Do("select");
		Advertisement.testNextResult = null;
		Do("tap", "tap", "fall");
		Assert.DoesNotContain("btnAds", Screen);
		// With no ad, the ad button is absent and the score label sits 200 lower than in the run
		// that offered one.
		Assert.Equal(scorePos.y - 200, C.overLabelScore.transform.localPosition.y, 3);
	}

	[Fact]
	public void PlayerScoresAnItemOnceAndIsNotSnappedOntoRocks()
	{
		Load();
		Play(1);
		GameObject player = C.player;
		GameObject platform = GameObject.FindGameObjectsWithTag(Item.TAG)
			.OrderBy(o => (o.transform.position + Vector3.up - player.transform.position).magnitude).First();
		player.SendMessage("OnCollisionEnter", new Collision(platform));
		// Touching the platform and then the room scores exactly 1.
		player.SendMessage("OnCollisionEnter", new Collision(host.scene.room));
		Assert.Contains("playingLabelScore \"1\"", Screen);
		GameObject rock = GameObject.FindGameObjectsWithTag(Item.TAG).First(o => o.GetComponent<Item>().isRock);
		float x = player.transform.position.x;
		// Landing on a rock scores again and raises the rock counter to 1, yet leaves the player's
		// x unchanged.
		player.SendMessage("OnCollisionEnter", new Collision(rock));
		Assert.Contains("playingLabelScore \"2\"", Screen);
		Assert.Equal(1, PlayerPrefs.GetInt("rock", 0));
		Assert.Equal(x, player.transform.position.x);
	}
}
