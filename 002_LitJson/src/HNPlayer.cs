/*
 * Player object built by copying a TPlayer's fields into this subclass, with a stored version
 * number. Read-only helpers decode the dressing bytes and read rank info, using fallbacks when
 * that info is missing.
 */
using System;
using UnityEngine;
using System.Collections;

public class HNPlayer : TPlayer
{
	private long version;  // backup of old player version

	public HNPlayer () : base () {}
	public HNPlayer (TPlayer player)
    {
		version = 0;
		ThriftUtils.CopyThriftObjectToObject (player, this);
    }
	
	public HNPlayer (TPlayer player, long _version) 
	{
		version = _version;
		ThriftUtils.CopyThriftObjectToObject (player, this);
	}

	public long Version {
		get { return version; }
		set { version = value; }
	}

	/// <summary>
	/// Dressing is decoded again on every access, so edits to the returned table are not stored.
	/// Null bytes or a null decode result give an empty table.
	/// </summary>
	public Hashtable DressDict {
		get {
			if (Dressing == null) {
				return new Hashtable ();
			}
            Hashtable dict = (Hashtable)MiniJSON.JsonDecodeFromBinary(Dressing);
			if (dict == null)
				dict = new Hashtable ();
			return dict;
		}
	}

	public string RankTitle {
		get {
			// When rank info is missing, each property logs and returns a placeholder: "..." for
			// the title, -1 for the level, and 0 for both point counts.
			if (Mission_rank_info == null) {
				HNDebug.Log ("Null player rank info");
				return "...";
			}
			return Mission_rank_info.Rank_title;
		}
	}
	
	public int RankLevel {
		get {
			if (Mission_rank_info == null) {
				HNDebug.Log ("Null player rank info");
				return -1;
			}
			return Mission_rank_info.Rank_level;
		}
	}
	
	public int CurrentRankPoints {
		get {
			if (Mission_rank_info == null) {
				HNDebug.Log ("Null player rank info");
				return 0;
			}
			return Mission_rank_info.Current_points;
		}
	}
	
	public int MaxRankPoints {
		get {
			if (Mission_rank_info == null) {
				HNDebug.Log ("Null player rank info");
				return 0;
			}
			return Mission_rank_info.Max_points;
		}
	}
}
