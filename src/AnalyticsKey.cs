/*
 * String keys for Unity Analytics custom events. The first group names the events passed to
 * Analytics.CustomEvent, and the second names the entries in the dictionaries sent with them.
 * Businessman, CharacterInfo, EarnCoinState and GameOverState build their payloads from these, so
 * changing a value renames that event or property in the collected data.
 */
using UnityEngine;

public class AnalyticsKey{
	// event name key
	public const string UNLOCK_CHARACTER = "unlockCharacter";
	public const string GAME_OVER = "gameOver";
	public const string SECOND_CHANCE = "secondChance";
	public const string WATCH_ADS_2_EARN_COIN = "watchAdsForCoin";
	public const string BUY_CHARACTER_WITH_COINS = "buyCharWithCoin";

	// property key
	public const string SCORE = "score";
	public const string BEST_SCORE = "bestScore";
	public const string TOTAL_SCORE = "totalScore";
	public const string CATCHED_COINS = "catchedCoins";
	public const string TOTAL_COINS = "totalCoins";
	public const string CHARACTER_SKU = "characterSku";
	public const string UNLOCK_AMOUNT_EACH_PLAY = "unlockAmount";
	public const string UNLOCK_MISSION_TYPE = "unlockMissionType";
	public const string DURATION_SESSION = "sessionDuration";
	public const string IS_SECOND_CHANCE = "isSecondChance";
	public const string PRICE_COINS = "priceCoins";
	public const string SEQUENCE = "sequence";
	public const string ADS_IS_SUPPORT = "isAdsSupported";
	public const string ADS_IS_READY = "isAdsReady";
	public const string ADS_IS_FINISHED = "isAdsFinished";
	public const string IS_PRESSED_ADS_BTN = "isAdsBtnPressed";
}
