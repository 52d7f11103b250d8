/// <summary>
/// Wallet transaction kinds, each with an explicit number from 1 to 33, so reordering members keeps
/// their values, while changing a number changes what stored or sent values mean.
/// </summary>
public enum TRANS_TYPE
{
	TRANS_DUEL_REWARD = 1,
	TRANS_IAP = 2,
	TRANS_BALANCE_ADJUSTMENT = 3,
	TRANS_BALANCE_START = 4,
	TRANS_THEFT = 5,
	TRANS_ITEM_PURCHASE = 6,
	TRANS_BONUS_LEVELUP = 7,
	TRANS_BONUS_SURVEY = 8,
	TRANS_BONUS_FB_FRIENDS = 9,
	TRANS_BONUS_FB_SIGNUP = 10,
	TRANS_BONUS_REACTIVE_OLD_USERS = 11,
	TRANS_BONUS_PROMO = 12,
	CUSTOMER_SUPPORT = 13,
	TRANS_AGC_FRIEND_SIGNUP = 14,
	TRANS_FB_FRIEND_SIGNUP = 15,
	BLACK_FRIDAY_WANPUM_BONUS = 16,
	DAILY_SUPRISE = 17,
	TRANS_BONUS_SIGNUP = 18,
	TRANS_BONUS_TAPJOY = 19,
	TRANS_BONUS_APPCIRCLE = 20,
	TRANS_BONUS_ADCOLONY = 21,
	TRANS_BONUS_APPCIRCLE_CLIPS = 22,
	
	/// <summary>
	/// Slot machine results: a win and a bet are recorded as separate kinds.
	/// </summary>
	TRANS_SLOT_MACHINE_WIN = 23,
	TRANS_SLOT_MACHINE_BET = 24,
	
	TRANS_IAB = 25,
	
	COMPETITION_BONUS = 26,
	
	HN1_MIGRATION = 27,
	
	/// <summary>
	/// Building and city resource kinds take numbers 28 to 31.
	/// </summary>
	TRANS_BUILDING_SPEEDUP = 28,
	TRANS_BUILDING_RESELECT_BOOST = 29,
	TRANS_CITY_RESOURCE = 30,
	TRANS_BUILDING_INSTANT = 31,

	MISSION_RANKUP = 32,
	TRANS_MISSION_AUTOCOMPLETE = 33,
}
