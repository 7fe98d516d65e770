/*
 * Key names shared by the classes that read and write PlayerPrefs values, such as the best and
 * total scores and the loaded character index.
 */
using UnityEngine;

public class PrefabsKey
{ // *** Working with playerPrefs ***
	// balance field
	public const string BALANCE = "balance";
	
	// character info field
	public const string BEST_SCORE = "bestscore";
	public const string TOTAL_SCORE = "totalscore";
	public const string LOADED_CHARACTER = "loadedcharacter";
	public const string MAX_ADS_COIN = "maxadscoin";
	public const string MAX_ADS_SECOND_CHANSE = "maxadssecondchanse";
	public const string COST_COIN_BUY_CHARACTER_AMOUNT = "buycharwithcoinamount";
}
