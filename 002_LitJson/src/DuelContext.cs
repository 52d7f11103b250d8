/*
 * Holds the state of one duel between the local player and an opponent: both players and their
 * data, the opponent's movement vectors, the start countdown, a cached result message, and each
 * side's secondary and luck items. Building a new context makes it the static instance, and Reset
 * clears that reference, so code between those two calls reaches the current duel through
 * instance.
 */
using System.Collections.Generic;
using UnityEngine;

public class DuelContext
{
    public enum DuelType
    {
        Default,
        Practice,
        /// <summary>
        /// TUTORIAL is an alias with the same value as Practice, so the two compare equal.
        /// </summary>
        TUTORIAL = Practice
    };

	public HNPlayer me;
	public HNPlayer opponent;

	public TDuelConf conf;

	public TPlayerData myData;
	public TPlayerData opponentData;
	
	public Vector2 opponentMV;
	public Vector2 opponentDest;

	public float opponentMVLen;
	public string challengeReason = null;
	public double duelStartCountDown;

	public DuelResult2Message cachedDuelResultMessage = null;
	public bool runFromChallenge = false;
	public bool initiatedByMe;
	public bool fromWildcat;

	public bool skipHolster = true;

	public ItemDescription mySecondaryItem;
	public ItemDescription myLuckItem;
	public ItemDescription opponentSecondaryItem;
	public ItemDescription opponentLuckItem;

	public double myGrantHp;
	public double opponentGrantHp;

	public DuelType duelType = DuelType.Default;
    
    public DuelContext()
    {  
        HNDebug.Log("[DuelContext ctor]");
        instance = this;
    }

    public static DuelContext instance = null;

	/// <summary>
	/// Builds a fresh list on every call, with the secondary item first and then the luck item, and
	/// skips null slots. A side with no items gives an empty list, not null.
	/// </summary>
	public List<ItemDescription> GetItems(bool belongsToMe)
	{
		List<ItemDescription> itemDescriptions = new List<ItemDescription> ();

		if (belongsToMe) {
			if (mySecondaryItem != null) {
				itemDescriptions.Add(mySecondaryItem);
			}

			if (myLuckItem != null) {
				itemDescriptions.Add(myLuckItem);
			}
		} else {
			if (opponentSecondaryItem != null) {
				itemDescriptions.Add(opponentSecondaryItem);
			}

			if (opponentLuckItem != null) {
				itemDescriptions.Add(opponentLuckItem);
			}
		}

		return itemDescriptions;
	}

    /// <summary>
    /// Only drops the static reference. The fields of the old object are not cleared.
    /// </summary>
    public static void Reset()
    {
        HNDebug.Log("[DuelContext Reset]");
        instance = null;
    }
}
