/*
 * Describes a mission boss: avatar type, weapon and dressing table decoded from the boss dress
 * description by GameUtils.RetrieveAvatarInfo, plus a name and ids. ParseInfo resets the decoded
 * fields, decodes, and falls back to a fixed default look when decoding fails. It then copies the
 * mission id, name and boss id; Clone and ToString read the result.
 */
using System.Text;
using System.Collections;

public class MissionBossDesc
{
	/// <summary>
	/// -1 until ParseInfo assigns the mission id.
	/// </summary>
	private int mGUID = -1;
	private string avatarType;
	private string weaponSlug;
	private Hashtable dressing = new Hashtable();
	private string name;
	//Field for Boss and Bounty
	private long bossID = -1;
	
	public MissionBossDesc() { }
	
	public int MissionGUID { get { return mGUID; } set { mGUID = value; } }
	public string AvatarType { get { return avatarType; } }
	public string WeaponSlug { get { return weaponSlug; } }
	public Hashtable Dressing { get { return dressing; } private set { dressing = value; } }
	public string Name { get { return name; } set { name = value; } }
	public long BossID { get { return bossID; } set { bossID = value;} }
	
	public void ParseInfo(TMissionBossDesc tBossDesc)
	{
		if (tBossDesc == null)
		{
			return;
		}
		
		// Clears the decoded fields first so values from an earlier parse do not mix with this
		// one.
		ResetBossDescInfo();
		
		if (!GameUtils.RetrieveAvatarInfo(tBossDesc.Boss_dress_desc, out avatarType, out weaponSlug, out dressing))
		{
			HNDebug.LogWarning("Cannot retrieve boss avatar dressing and weapon");
			SetDefaultBossAvatar();
		}
		
		MissionGUID = tBossDesc.Mission_id;
		// Assigned after the fallback, so the 'Boss' name set by SetDefaultBossAvatar is always
		// replaced by the message's name.
		name = tBossDesc.Name;
		BossID = tBossDesc.Boss_id;
	}
	
	private void ResetBossDescInfo()
	{
		avatarType = null;
		weaponSlug = null;
		dressing = null;
		name = null;
	}
	
	private void SetDefaultBossAvatar()
	{
		avatarType = "male";
		weaponSlug = "rusty-revolver";
		dressing = GameUtils.GetDefaultDressing(false);
		name = "Boss";
	}
	
	/// <summary>
	/// Hashtable.Clone is shallow: the copy has its own table but shares the dressing keys and
	/// values.
	/// </summary>
	public MissionBossDesc Clone()
	{
		return new MissionBossDesc()
		{
			MissionGUID = MissionGUID,
			name = Name,
			avatarType = AvatarType,
			weaponSlug = WeaponSlug,
			BossID = BossID,
			Dressing = Dressing.Clone() as Hashtable,
		};
	}

	public override string ToString()
	{
		StringBuilder sb = new StringBuilder();
		sb.Append("Boss:" + "\n");
		sb.Append("ID: " + MissionGUID + "\n");
		sb.Append("AvatarType: " + (AvatarType != null ? AvatarType : string.Empty) + "\n");
		sb.Append("WeaponSlug: " + (WeaponSlug != null ? WeaponSlug : string.Empty) + "\n");
		sb.Append("Dressing: {");
		foreach(DictionaryEntry entry in Dressing)
		{
			sb.Append(entry.Key + ":" + entry.Value + ",");
		}
		sb.Append("}\n");
		sb.Append("Name: " + (Name != null ? Name : string.Empty) + "\n");
		return sb.ToString();
	}

}
