/*
 * Attaches a pooled weapon model to an avatar's right hand and a pooled shadow under its root, and
 * toggles the avatar's colliders. The GameObject's name must be "male" or "female", because that
 * name is the first key for every per-skeleton table: the hand and shadow paths, the shadow scale
 * and the weapon transforms. Weapon and shadow objects come from static pools shared by all
 * instances, so each instance returns its objects to the pools when it swaps them or is destroyed.
 * References are cached by Start or lazily by Reset; Reset then calls ToggleWeapon, which spawns
 * and tints the weapon, and ModifyShadow, which creates, updates or removes the shadow.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AvatarMiscController : HNBaseBehaviour {

	#region Public Types

	/// <summary>
	/// Modes for the weapon pose, each mapped to a mode key in WEAPON_TRANSFORM_PARAMS by
	/// ModifyWeaponTransform.
	/// </summary>
	public enum WEAPON_POSITION_TYPE {
		WEAPON_NORMAL,
		WEAPON_DUEL,
		WEAPON_WILDCAT_OPPONENT,
		WEAPON_WILDCAT_PLAYER,
		/// <summary>
		/// These three share values with the first members, so ON_TABLE, IN_HAND and WILD_CAT
		/// select the same cases as WEAPON_NORMAL, WEAPON_DUEL and WEAPON_WILDCAT_PLAYER.
		/// </summary>
		ON_TABLE = WEAPON_NORMAL,
		IN_HAND = WEAPON_DUEL,
		WILD_CAT = WEAPON_WILDCAT_PLAYER
	}

	#endregion // Public Types

	#region Private Fields

	private const string SHADOW_PREFAB_PATH = "Saloon/ShadowUnderAvatar/ShadowUnderAvatarPrefab";

	/// <summary>
	/// Nested lookup: body name, then weapon type from GetWeaponDefaultSlug, then mode ("normal",
	/// "duel", "wildcat_opponent", "wildcat_player"), then "scale", "position" or "rotation" (Euler
	/// degrees). The values are local to the hand bone. Male scales are near 0.02 to 0.34 and
	/// female scales near 0.4 to 6 because the two skeletons differ. For each body, revolver and
	/// uzi have identical entries.
	/// </summary>
	private static Dictionary<string,Dictionary<string,Dictionary<string,Dictionary<string,UnityEngine.Vector3>>>> WEAPON_TRANSFORM_PARAMS = new Dictionary<string,Dictionary<string,Dictionary<string,Dictionary<string,UnityEngine.Vector3>>>>() {
		{"male", new Dictionary<string,Dictionary<string,Dictionary<string,UnityEngine.Vector3>>>() {
			{"revolver", new Dictionary<string,Dictionary<string,UnityEngine.Vector3>>() {
				{"normal", new Dictionary<string,UnityEngine.Vector3>() {
					{"scale", Vector3.one * 0.024f},
					{"position", new Vector3(-0.009386379f, -0.002798466f, -0.001813862f)},
					{"rotation", new Vector3(13.98785f, 258.8501f, 95.47589f)}
				}},
				{"duel", new Dictionary<string,UnityEngine.Vector3>() {
					{"scale", Vector3.one * 0.0214f},
					{"position", new Vector3(-0.009012472f, -0.002474777f, -0.0003210751f)},
					{"rotation", new Vector3(2.155947f, 282.619f, 102.2225f)}
				}},
				{"wildcat_opponent", new Dictionary<string,UnityEngine.Vector3>() {
					{"scale", Vector3.one * 0.024f},
					{"position", new Vector3(-0.008622311f, -0.00340558f, -0.001572178f)},
					{"rotation", new Vector3(19.77445f, 257.8629f, 90.78965f)}
				}},
				{"wildcat_player", new Dictionary<string,UnityEngine.Vector3>() {
					{"scale", Vector3.one * 0.024f},
					{"position", new Vector3(-0.009508146f, -0.003108726f, -0.00187433f)},
					{"rotation", new Vector3(19.98625f, 258.1024f, 89.8683f)}
				}}
			}},
			{"uzi", new Dictionary<string,Dictionary<string,UnityEngine.Vector3>>() {
				{"normal", new Dictionary<string,UnityEngine.Vector3>() {
					{"scale", Vector3.one * 0.024f},
					{"position", new Vector3(-0.009386379f, -0.002798466f, -0.001813862f)},
					{"rotation", new Vector3(13.98785f, 258.8501f, 95.47589f)}
				}},
				{"duel", new Dictionary<string,UnityEngine.Vector3>() {
					{"scale", Vector3.one * 0.0214f},
					{"position", new Vector3(-0.009012472f, -0.002474777f, -0.0003210751f)},
					{"rotation", new Vector3(2.155947f, 282.619f, 102.2225f)}
				}},
				{"wildcat_opponent", new Dictionary<string,UnityEngine.Vector3>() {
					{"scale", Vector3.one * 0.024f},
					{"position", new Vector3(-0.008622311f, -0.00340558f, -0.001572178f)},
					{"rotation", new Vector3(19.77445f, 257.8629f, 90.78965f)}
				}},
				{"wildcat_player", new Dictionary<string,UnityEngine.Vector3>() {
					{"scale", Vector3.one * 0.024f},
					{"position", new Vector3(-0.009508146f, -0.003108726f, -0.00187433f)},
					{"rotation", new Vector3(19.98625f, 258.1024f, 89.8683f)}
				}}
			}},
			{"rifle", new Dictionary<string,Dictionary<string,UnityEngine.Vector3>>() {
				{"normal", new Dictionary<string,UnityEngine.Vector3>() {
					{"scale", Vector3.one * 0.066f},
					{"position", new Vector3(-0.01067591f, -0.005057125f, -0.009209621f)},
					{"rotation", new Vector3(4.673089f, 205.5224f, 68.87868f)}
				}},
				{"duel", new Dictionary<string,UnityEngine.Vector3>() {
					{"scale", Vector3.one * 0.06645022f},
					{"position", new Vector3(-0.01230214f, -0.00267604f, -0.001264673f)},
					{"rotation", new Vector3(350.6176f, 273.8194f, 113.0641f)}
				}},
				{"wildcat_opponent", new Dictionary<string,UnityEngine.Vector3>() {
					{"scale", Vector3.one * 0.066f},
					{"position", new Vector3(-0.008335411f, -0.0060207f, -0.003153476f)},
					{"rotation", new Vector3(23.09623f, 231.9483f, 95.43596f)}
				}},
				{"wildcat_player", new Dictionary<string,UnityEngine.Vector3>() {
					{"scale", Vector3.one * 0.066f},
					{"position", new Vector3(-0.00664903f, -0.005637356f, -0.008468947f)},
					{"rotation", new Vector3(13.91793f, 178.8591f, 94.58701f)}
				}}
			}},
			{"shotgun", new Dictionary<string,Dictionary<string,UnityEngine.Vector3>>() {
				{"normal", new Dictionary<string,UnityEngine.Vector3>() {
					{"scale", Vector3.one * 0.34f},
					{"position", new Vector3(-0.0120063f, -0.004165596f, -0.009481642f)},
					{"rotation", new Vector3(5.258414f, 197.7068f, 74.19395f)}
				}},
				{"duel", new Dictionary<string,UnityEngine.Vector3>() {
					{"scale", Vector3.one * 0.3170745f},
					{"position", new Vector3(-0.01623339f, -0.0008863504f, 0.0002601221f)},
					{"rotation", new Vector3(349.1495f, 269.5951f, 115.0307f)}
				}},
				{"wildcat_opponent", new Dictionary<string,UnityEngine.Vector3>() {
					{"scale", Vector3.one * 0.2853034f},
					{"position", new Vector3(-0.01207057f, -0.006674104f, -0.004100857f)},
					{"rotation", new Vector3(23.2597f, 230.581f, 95.06783f)}
				}},
				{"wildcat_player", new Dictionary<string,UnityEngine.Vector3>() {
					{"scale", Vector3.one * 0.3512647f},
					{"position", new Vector3(-0.008796195f, -0.005978164f, -0.01061624f)},
					{"rotation", new Vector3(14.5747f, 188.4787f, 99.4291f)}
				}}
			}},
			{"scope", new Dictionary<string,Dictionary<string,UnityEngine.Vector3>>() {
				{"normal", new Dictionary<string,UnityEngine.Vector3>() {
					{"scale", Vector3.one * 0.097f},
					{"position", new Vector3( -0.009416725f, -0.006431945f, -0.007420174f)},
					{"rotation", new Vector3( 6.396729f, 203.1146f, 61.07377f)}
				}},
				{"duel", new Dictionary<string,UnityEngine.Vector3>() {
					{"scale", Vector3.one * 0.0758891f},
					{"position", new Vector3(-0.0136161f, -0.003651526f, -0.0003823506f)},
					{"rotation", new Vector3(350.3817f, 272.7959f, 114.2241f)}
				}},
				{"wildcat_opponent", new Dictionary<string,UnityEngine.Vector3>() {
					{"scale", Vector3.one * 0.07970802f},
					{"position", new Vector3(-0.0107297f, -0.008093358f, -0.003532491f)},
					{"rotation", new Vector3(23.30354f, 230.4255f, 96.06776f)}
				}},
				{"wildcat_player", new Dictionary<string,UnityEngine.Vector3>() {
					{"scale", Vector3.one * 0.07970802f},
					{"position", new Vector3(-0.008064536f, -0.005453008f, -0.005618711f)},
					{"rotation", new Vector3(7.988313f, 194.2971f, 98.28147f)}
				}}
			}}
		}},
		{"female", new Dictionary<string,Dictionary<string,Dictionary<string,UnityEngine.Vector3>>>() {
			{"revolver", new Dictionary<string,Dictionary<string,UnityEngine.Vector3>>() {
				{"normal", new Dictionary<string,UnityEngine.Vector3>() {
					{"scale", Vector3.one * 0.4017102f},
					{"position", new Vector3(0.1111719f, 0.0791215f, 0.06032388f)},
					{"rotation", new Vector3(318.5511f, 50.6086f, 213.8168f)}
				}},
				{"duel", new Dictionary<string,UnityEngine.Vector3>() {
					{"scale", Vector3.one * 0.3881054f},
					{"position", new Vector3(0.1145693f, 0.08148553f, 0.05422609f)},
					{"rotation", new Vector3(312.53f, 52.38157f, 206.2505f)}
				}},
				{"wildcat_opponent", new Dictionary<string,UnityEngine.Vector3>() {
					{"scale", Vector3.one * 0.4017102f},
					{"position", new Vector3(0.1098631f, 0.06716126f, 0.05956721f)},
					{"rotation", new Vector3(329.7116f, 50.19184f, 211.8184f)}
				}},
				{"wildcat_player", new Dictionary<string,UnityEngine.Vector3>() {
					{"scale", Vector3.one * 0.4017102f},
					{"position", new Vector3(0.1170397f, 0.08134075f, 0.05602282f)},
					{"rotation", new Vector3(318.351f, 46.05145f, 216.3303f)}
				}}
			}},
			{"uzi", new Dictionary<string,Dictionary<string,UnityEngine.Vector3>>() {
				{"normal", new Dictionary<string,UnityEngine.Vector3>() {
					{"scale", Vector3.one * 0.4017102f},
					{"position", new Vector3( 0.1111719f, 0.0791215f, 0.06032388f)},
					{"rotation", new Vector3( 318.5511f, 50.6086f, 213.8168f)}
				}},
				{"duel", new Dictionary<string,UnityEngine.Vector3>() {
					{"scale", Vector3.one * 0.3881054f},
					{"position", new Vector3(0.1145693f, 0.08148553f, 0.05422609f)},
					{"rotation", new Vector3(312.53f, 52.38157f, 206.2505f)}
				}},
				{"wildcat_opponent", new Dictionary<string,UnityEngine.Vector3>() {
					{"scale", Vector3.one * 0.4017102f},
					{"position", new Vector3(0.1098631f, 0.06716126f, 0.05956721f)},
					{"rotation", new Vector3(329.7116f, 50.19184f, 211.8184f)}
				}},
				{"wildcat_player", new Dictionary<string,UnityEngine.Vector3>() {
					{"scale", Vector3.one * 0.4017102f},
					{"position", new Vector3(0.1170397f, 0.08134075f, 0.05602282f)},
					{"rotation", new Vector3(318.351f, 46.05145f, 216.3303f)}
				}}
			}},
			{"rifle", new Dictionary<string,Dictionary<string,UnityEngine.Vector3>>() {
				{"normal", new Dictionary<string,UnityEngine.Vector3>() {
					{"scale", Vector3.one * 1.210791f},
					{"position", new Vector3( 0.1772945f, 0.05830933f, 0.0581261f)},
					{"rotation", new Vector3( 16.38685f, 58.45428f, 172.5072f)}
				}},
				{"duel", new Dictionary<string,UnityEngine.Vector3>() {
					{"scale", Vector3.one * 1.120187f},
					{"position", new Vector3( 0.1648374f, 0.1243613f, 0.0549727f)},
					{"rotation", new Vector3( 320.4197f, 46.74579f, 213.7471f)}
				}},
				{"wildcat_opponent", new Dictionary<string,UnityEngine.Vector3>() {
					{"scale", Vector3.one * 1.218412f},
					{"position", new Vector3(0.1383308f, 0.07612467f, 0.05707981f)},
					{"rotation", new Vector3(343.7999f, 46.36712f, 196.3641f)}
				}},
				{"wildcat_player", new Dictionary<string,UnityEngine.Vector3>() {
					{"scale", Vector3.one * 1.076259f},
					{"position", new Vector3(0.186233f, 0.04491426f, 0.05859852f)},
					{"rotation", new Vector3(19.32909f, 70.72343f, 203.792f)}
				}}
			}},
			{"shotgun", new Dictionary<string,Dictionary<string,UnityEngine.Vector3>>() {
				{"normal", new Dictionary<string,UnityEngine.Vector3>() {
					{"scale", Vector3.one * 5.977191f},
					{"position", new Vector3( 0.2410493f, 0.05766431f, 0.1087499f)},
					{"rotation", new Vector3( 18.38035f, 61.60705f, 185.6869f)}
				}},
				{"duel", new Dictionary<string,UnityEngine.Vector3>() {
					{"scale", Vector3.one * 4.951898f},
					{"position", new Vector3( 0.1946926f, 0.1841301f, 0.1203201f)},
					{"rotation", new Vector3( 324.8536f, 47.55914f, 213.2834f)}
				}},
				{"wildcat_opponent", new Dictionary<string,UnityEngine.Vector3>() {
					{"scale", Vector3.one * 5.414485f},
					{"position", new Vector3( 0.1782381f, 0.1269035f, 0.1124888f)},
					{"rotation", new Vector3( 345.0674f, 46.05689f, 194.132f)}
				}},
				{"wildcat_player", new Dictionary<string,UnityEngine.Vector3>() {
					{"scale", Vector3.one * 5.414485f},
					{"position", new Vector3(0.2352442f, 0.04323707f, 0.1038953f)},
					{"rotation", new Vector3(16.07342f, 67.31065f, 206.2921f)}
				}}
			}},
			{"scope", new Dictionary<string,Dictionary<string,UnityEngine.Vector3>>() {
				{"normal", new Dictionary<string,UnityEngine.Vector3>() {
					{"scale", Vector3.one * 1.317856f},
					{"position", new Vector3(0.1993215f, 0.05181846f, 0.0466627f)},
					{"rotation", new Vector3(15.90787f, 60.44306f, 179.4819f)}
				}},
				{"duel", new Dictionary<string,UnityEngine.Vector3>() {
					{"scale", Vector3.one * 1.317856f},
					{"position", new Vector3(0.1918234f, 0.1595631f, 0.06947529f)},
					{"rotation", new Vector3(322.2261f, 49.8055f, 214.1402f)}
				}},
				{"wildcat_opponent", new Dictionary<string,UnityEngine.Vector3>() {
					{"scale", Vector3.one * 1.317856f},
					{"position", new Vector3(0.1739461f, 0.09510438f, 0.06204154f)},
					{"rotation", new Vector3(343.53f, 46.39804f, 195.4564f)}
				}},
				{"wildcat_player", new Dictionary<string,UnityEngine.Vector3>() {
					{"scale", Vector3.one * 1.317856f},
					{"position", new Vector3(0.2028621f, 0.05169092f, 0.04475903f)},
					{"rotation", new Vector3(11.73572f, 65.17383f, 194.3486f)}
				}}
			}}
		}}
	};

	/// <summary>
	/// Uniform local scale for the shadow, keyed by body name like the other tables.
	/// </summary>
	private static Dictionary<string, float> SHADOW_SCALE_FACTORS = new Dictionary<string, float>() {
		{"male", 0.0644f},
		{"female", 1.2f}
	};

	/// <summary>
	/// Paths from the avatar root, passed to Transform.Find. If a path is not found,
	/// handTransformRef is null and spawned weapons are left unparented.
	/// </summary>
	private static Dictionary<string,string> RIGHT_HAND_TRANSFORM_PATHS = new Dictionary<string,string>() {
		{"male", "gameskeleton/transform3/g_root/g_Root_M/g_BackA_M/g_Chest_M/g_Scapula_R/g_Shoulder_R/g_Elbow_R/g_Wrist_R"},
		{"female", "gameskeleton/g_Root/g_Waist/g_BackA/g_Chest/g_Scapula_R/g_Shoulder_R/g_Elbow_R/g_Wrist_R"}
	};

	/// <summary>
	/// Bone under which the shadow is parented, so the shadow follows the skeleton root.
	/// </summary>
	private static Dictionary<string,string> SHADOW_PARENT_TRANSFORM_PATHS = new Dictionary<string,string>() {
		{"male", "gameskeleton/transform3/g_root"},
		{"female", "gameskeleton/g_Root"}
	};

	public Dictionary<string, UnityEngine.GameObject> itemOnBodyDict = new Dictionary<string, GameObject>();

	/// <summary>
	/// Weapon currently spawned from a weapon pool. It is null when the avatar has no weapon.
	/// </summary>
	private GameObject weaponObjectRef;

	private Transform handTransformRef;

	/// <summary>
	/// Last value passed to ModifyShadow: x and z are the local offset, and y is the alpha. A
	/// negative y means no shadow, and a y above 1.001 means keep the material's current alpha.
	/// </summary>
	private Vector3 shadowParams;

	private GameObject shadowObjectRef;
	private Transform shadowParentRef;

	private BoxCollider boxColliderRef;

	/// <summary>
	/// Built by CacheReferences and keyed by collider name, so of several colliders with the same
	/// name only the last one found is kept. It is null until references are cached.
	/// </summary>
	public Dictionary<string, Collider> bodypartColliders;

	/// <summary>
	/// Static pools shared by every avatar. weaponPools is keyed by weapon type and can hold a null
	/// entry for a type whose prefab failed to load.
	/// </summary>
	public static GameObjectPool shadowPool;
	public static Dictionary<string, GameObjectPool> weaponPools = new Dictionary<string, GameObjectPool> ();

	/// <summary>
	/// Lets Reset cache references when it runs before Start.
	/// </summary>
	private bool referencesCached = false;

	/// <summary>
	/// Checked in this order by GetWeaponDefaultSlug, so the first type found inside a slug wins.
	/// </summary>
	private static string[] defaultWeaponTypes = {"uzi", "revolver", "shotgun", "rifle", "scope"};

	#endregion // Private Fields

	#region Public Properties

	/// <summary>
	/// The slug last applied by ToggleWeapon, with a leading "preset-" segment stripped. It is null
	/// after UnspawnWeapon removes a weapon.
	/// </summary>
	public string weaponSlug {get; private set;}

	public GameObject WeaponObjectRef {
		get {
			return weaponObjectRef;
		}
	}
	
	public GameObject ShadowObjectRef {
		get {
			return shadowObjectRef;
		}
	}

	#endregion // Public Properties

	#region Public Methods

	/// <summary>
	/// Loads the shadow prefab and creates the shared pool only once. Later calls do nothing while
	/// the pool exists.
	/// </summary>
	public static void CreateShadowPool(){
		if (shadowPool == null){
			GameObject shadowPrefab = Resources.Load(SHADOW_PREFAB_PATH, typeof(GameObject)) as GameObject;
			shadowPool = GameObjectPool.Create(shadowPrefab, 10, false, null);
		}
	}
		 
	/// <summary>
	/// Pre-creates a pool for each slug in GameUtils.DEFAULT_WEAPON_SLUGS, skipping slugs already
	/// present. A failed load still stores a null entry for that slug.
	/// </summary>
	public static void CreateWeaponPools(){
		foreach (string weaponSlug in GameUtils.DEFAULT_WEAPON_SLUGS) {
			if (weaponPools.ContainsKey(weaponSlug)) { 
				continue; 
			}

			GameObjectPool createdPool = AvatarMiscController.CreateWeaponPool(weaponSlug);

			weaponPools[weaponSlug] = createdPool;
		}
	}
	
	/// <summary>
	/// The resource path is "AvatarWeapon/", then the slug converted by Misc.ToTitleCase, then
	/// "LowPrefab". It returns null, after logging, when Resources.Load finds no prefab.
	/// </summary>
	private static GameObjectPool CreateWeaponPool(string weaponSlug) {
		string prefabPath = "AvatarWeapon/" + Misc.ToTitleCase(weaponSlug) + "LowPrefab";
		GameObject weaponPrefab = Resources.Load(prefabPath) as GameObject;
		
		if(weaponPrefab == null) {
			HNDebug.Log("No opponent weapon prefab found for weapon name: " + weaponSlug);
			return null;
		}
		
		GameObjectPool objectPool = GameObjectPool.Create(weaponPrefab, 2, true, null);
		return objectPool;
	}

	/// <summary>
	/// Entry point for reusing an avatar. It makes sure references exist before ToggleWeapon
	/// parents to the hand bone and ModifyShadow parents to the shadow bone.
	/// </summary>
	public void Reset(string newWeaponSlug, Vector3 newShadowParams) {
		if (!this.referencesCached) {
			CacheReferences();
		}
		ToggleWeapon(newWeaponSlug);
		ModifyShadow(newShadowParams);
	}

	public void Start(){
		CacheReferences();
	}

	#endregion // Public Methods

	#region Protected Methods

	/// <summary>
	/// The base call runs first, and transformRef is then used for the lookups. Both path lookups
	/// throw KeyNotFoundException if the object's name is not "male" or "female".
	/// </summary>
	protected override void CacheReferences() {
		base.CacheReferences();
		shadowParentRef = transformRef.Find(SHADOW_PARENT_TRANSFORM_PATHS[name]);
		handTransformRef = transformRef.Find(RIGHT_HAND_TRANSFORM_PATHS[name]);
		bodypartColliders = new Dictionary<string, Collider>();
		// Passing true includes colliders on inactive children, so colliders disabled now can
		// still be re-enabled later.
		foreach (Collider bodypart in GetComponentsInChildren<Collider>(true)) {
			bodypartColliders[bodypart.name] = bodypart;
		}
		this.referencesCached = true;
	}


	/// <summary>
	/// Spawns from the shared pool, creating it on first use. Every transform in the spawned
	/// object, including its root, is tagged "AvatarChild".
	/// </summary>
	private static GameObject InstantiateShadow() {
		if (shadowPool == null) {
			AvatarMiscController.CreateShadowPool();
		}
		
		GameObject createdShadow = shadowPool.Spawn();
		Transform[] childShadowTransforms = createdShadow.GetComponentsInChildren<Transform>();
		
		foreach( Transform childShadowTransform in childShadowTransforms ){
			childShadowTransform.tag = "AvatarChild";
		}
		
		return createdShadow;
	}

	/// <summary>
	/// Returns null for an empty slug or a missing pool. A pool is created on the first request for
	/// a slug and stored even when it is null, so later requests for that slug log and return null
	/// without another Resources.Load.
	/// </summary>
	private static GameObject InstantiateWeapon(string newWeaponDefaultSlug){
		if (string.IsNullOrEmpty (newWeaponDefaultSlug)) { return null; }

		GameObjectPool createdPool = null;
		if (weaponPools.ContainsKey (newWeaponDefaultSlug)) {
			createdPool = weaponPools [newWeaponDefaultSlug];
		} else {
			createdPool = AvatarMiscController.CreateWeaponPool (newWeaponDefaultSlug);
			weaponPools [newWeaponDefaultSlug] = createdPool;
		}

		if(createdPool == null) {
			HNDebug.Log("Can not get weapon pool with slug " + newWeaponDefaultSlug);
			return null;
		}
		
		GameObject createdWeapon = createdPool.Spawn();
		Transform[] weaponChildTransforms = createdWeapon.GetComponentsInChildren<Transform>();
		
		foreach(Transform weaponChildTransform in weaponChildTransforms){
			weaponChildTransform.tag = "AvatarChild";
		}
		
		// Runs after the loop, so only the root ends up tagged "AvatarWeapon" and its children
		// keep "AvatarChild".
		createdWeapon.tag = "AvatarWeapon";
		
		return createdWeapon;
	}

	/// <summary>
	/// Reduces a full weapon slug to a weapon type. The first type in defaultWeaponTypes found as a
	/// substring wins; for example, "preset-gold-shotgun" gives "shotgun", and "x-rifle-scope"
	/// gives "rifle" because rifle is checked before scope.
	/// </summary>
	private static string GetWeaponDefaultSlug(string weaponSlug) {
		if (string.IsNullOrEmpty(weaponSlug)) { return null; }

		for (int weaponTypeIndex = 0; weaponTypeIndex < defaultWeaponTypes.Length; weaponTypeIndex ++) {
			if (weaponSlug.Contains(defaultWeaponTypes[weaponTypeIndex])) {
				return defaultWeaponTypes[weaponTypeIndex];
			}
		}

		// Used only when no type matches: "abc-def-ghi" gives "def", and "abc" with no dash gives
		// "abc". Such a result has no entry in WEAPON_TRANSFORM_PARAMS.
		string[] splittedByDash = weaponSlug.Split(new char[] {'-'});
		if (splittedByDash.Length > 1) {
			return splittedByDash[1];
		}

		return splittedByDash[0];
	}

	/// <summary>
	/// Spawns a weapon, parents it to the right hand and applies the "normal" pose. The table
	/// lookups throw if the body name or weapon type has no entry.
	/// </summary>
	private GameObject CreateAndConfigWeapon(string weaponDefaultSlug) {
		GameObject weaponObject = AvatarMiscController.InstantiateWeapon(weaponDefaultSlug);

		if (weaponObject != null) {
			Transform weaponTransform = weaponObject.transform;
			
			// The parent is set before the local values, so they are applied relative to the hand
			// bone.
			weaponTransform.parent = this.handTransformRef;
			weaponTransform.localScale = WEAPON_TRANSFORM_PARAMS[base.gameObject.name][weaponDefaultSlug]["normal"]["scale"];
			weaponTransform.localPosition = WEAPON_TRANSFORM_PARAMS[base.gameObject.name][weaponDefaultSlug]["normal"]["position"];
			weaponTransform.localRotation = Quaternion.Euler(WEAPON_TRANSFORM_PARAMS[base.gameObject.name][weaponDefaultSlug]["normal"]["rotation"]);
		}

		return weaponObject;
	}

	#endregion // Protected Methods

	#region Public Methods

	/// <summary>
	/// Hands the pooled shadow and weapon back to the shared pools when the avatar is destroyed.
	/// </summary>
	public void OnDestroy(){
		UnspawnShadow();
		UnspawnWeapon();
	}
	
	/// <summary>
	/// The reference is cleared even when there was no shadow or no pool, so ModifyShadow will
	/// spawn a new shadow next time.
	/// </summary>
	public void UnspawnShadow() {
		if (shadowObjectRef && shadowPool) {
			shadowPool.Unspawn (shadowObjectRef);
		}
		this.shadowObjectRef = null;
	}
	
	/// <summary>
	/// Finds the pool by the weapon type derived from weaponSlug. It returns early when there is no
	/// slug or no pool for that type.
	/// </summary>
	public void UnspawnWeapon() {
		GameObjectPool createdPool = null;

		if (weaponSlug == null) { return; }

		string createdWeaponDefaultSlug = GetWeaponDefaultSlug (weaponSlug);

		if (createdWeaponDefaultSlug != null && weaponPools.ContainsKey(createdWeaponDefaultSlug)) {
			createdPool = weaponPools[createdWeaponDefaultSlug];
		}
		
		// weaponSlug stays set here and when no weapon object exists; it is cleared only when the
		// weapon is actually unspawned.
		if (!createdPool) {
			return;
		}
		
		if (weaponObjectRef) {
			
			if (weaponObjectRef.animation != null) {
				weaponObjectRef.animation.Stop();
			}
			
			// The layer is set back to "Default" before the weapon returns to the pool, so a later
			// avatar does not receive a weapon left on this avatar's layer.
			NGUITools.SetLayer(weaponObjectRef, LayerMask.NameToLayer("Default"));
			createdPool.Unspawn(weaponObjectRef);
			
			this.weaponObjectRef = null;
			this.weaponSlug = null;
		}
	}
	
	/// <summary>
	/// Does nothing when there is no weapon or when the weapon has no legacy Animation component.
	/// </summary>
	public void PlayWeaponAnimation(string animClipName){
		if(weaponObjectRef!=null && weaponObjectRef.animation!=null){
			weaponObjectRef.animation.Play(animClipName);
		}
	}
	
	/// <summary>
	/// Swaps the weapon for newWeaponSlug. A null or empty slug just removes the current weapon. If
	/// spawning fails, weaponObjectRef stays null and weaponSlug stays null.
	/// </summary>
	public void ToggleWeapon(string newWeaponSlug) {
		// The compared value is the stored slug, which for preset weapons is stripped of its
		// prefix.
		if (newWeaponSlug == this.weaponSlug) { return; }

		UnspawnWeapon();
		
		if (string.IsNullOrEmpty(newWeaponSlug)) { return; }

		string weaponDefaultSlug = GetWeaponDefaultSlug (newWeaponSlug);

		this.weaponObjectRef = CreateAndConfigWeapon (weaponDefaultSlug);

		if (this.weaponObjectRef == null) { return; }

		this.weaponSlug = newWeaponSlug;

		// A slug starting with "preset" gets a masked-tint material with colours from the store;
		// any other slug gets plain "Toon/Basic".
		if(this.weaponSlug.StartsWith("preset")){
			// The colour lookup uses the full slug with dashes changed by Misc.DashToUnderscore,
			// so it must run before the prefix is stripped on the next line.
			StoreClothsColor presetColor = UserContext.storeInfo.getClothColor(Misc.DashToUnderscore(weaponSlug));

			// Keeps the text after the first dash: "preset-gold-revolver" becomes "gold-revolver".
			this.weaponSlug = weaponSlug.Substring(weaponSlug.IndexOf('-')+1);

			// One material is created for the whole weapon and assigned to each child renderer,
			// after which the four colours are set on each renderer's material.
			Material newMaterial = new Material(Shader.Find("Toon/Basic-RGB-Masked-Tint"));
			
			foreach (Renderer renderer in this.weaponObjectRef.GetComponentsInChildren<Renderer>()) {
				renderer.material = newMaterial;
				renderer.material.SetColor("_Color",presetColor.mainColor);
				renderer.material.SetColor("_MaskedTintR",presetColor.MaskR);
				renderer.material.SetColor("_MaskedTintG",presetColor.MaskG);
				renderer.material.SetColor("_MaskedTintB",presetColor.MaskB);
			}
		}else{
			Material newMaterial = new Material(Shader.Find("Toon/Basic"));
			foreach (Renderer renderer in this.weaponObjectRef.GetComponentsInChildren<Renderer>()) {
				renderer.material = newMaterial;
			}
		}

		// The texture is chosen from the stored slug, which is already stripped for presets.
		Texture gunTexture = WeaponUtils.GetGunTexture(this.weaponSlug);
		WeaponUtils.ConfigMaterial(gunTexture, WeaponUtils.gunCubeMap, this.weaponObjectRef.transform);
	}
	
	/// <summary>
	/// Applies shadow parameters: x and z are the offset, with local y pinned to 0; y is the alpha.
	/// A negative alpha removes the shadow, an alpha above 1.001 keeps the material's current
	/// alpha, and other values are clamped to 0..1. Unchanged parameters return at once, so because
	/// shadowParams starts at zero, a first call with (0,0,0) creates nothing.
	/// </summary>
	public void ModifyShadow(Vector3 newShadowParams) {
		// if shadow params haven't been updated
		if (newShadowParams == shadowParams) { return;  }
		
		//if avatar doesn't have a shadow, create the shadow
		if (this.shadowObjectRef == null) {
			float shadowAlpha = newShadowParams.y;

			// A negative alpha with no shadow spawns nothing, but the parameters are still
			// recorded at the end.
			if (shadowAlpha >= 0) {
				this.shadowObjectRef = AvatarMiscController.InstantiateShadow();
				this.shadowObjectRef.transform.parent = this.shadowParentRef;

				if (this.shadowObjectRef.layer != this.gameObject.layer) { 
					this.shadowObjectRef.layer = this.gameObject.layer;
				}

				// The female skeleton needs a 90° turn on x and z for the shadow to lie flat; the
				// male uses no rotation. The scale comes from SHADOW_SCALE_FACTORS.
				if (name == "female") {
					this.shadowObjectRef.transform.localRotation = Quaternion.Euler(90, 0, 90);
				} else {
					this.shadowObjectRef.transform.localRotation = Quaternion.identity;
				}

				this.shadowObjectRef.transform.localScale = Vector3.one * SHADOW_SCALE_FACTORS[gameObject.name];

				// An alpha of, for example, 2 reads back the alpha already on the material; for a
				// freshly spawned shadow, that is whatever the pooled instance last held.
				if (shadowAlpha > 1.001f) { 
					shadowAlpha = shadowObjectRef.renderer.material.GetColor ("_Color").a;
				}
				
				shadowAlpha = Mathf.Clamp (shadowAlpha, 0.0f, 1.0f);
				this.shadowObjectRef.renderer.material.SetColor("_Color", new Color(0,0,0,shadowAlpha));
				// For example, parameters (0.1, 0.5, -0.2) give alpha 0.5 and local position (0.1,
				// 0, -0.2).
				this.shadowObjectRef.transform.localPosition = new Vector3(newShadowParams.x, 0.0f, newShadowParams.z);
			}
		} else {
			// Updates an existing shadow with the same alpha and offset rules as above, or
			// unspawns it when the alpha is negative.
			float shadowAlpha = newShadowParams.y;
			
			if (shadowAlpha >= 0){
				if (shadowAlpha > 1.001f) { 
					shadowAlpha = shadowObjectRef.renderer.material.GetColor ("_Color").a;
				}
				
				shadowAlpha = Mathf.Clamp (shadowAlpha, 0.0f, 1.0f);
				this.shadowObjectRef.renderer.material.SetColor("_Color", new Color(0,0,0,shadowAlpha));
				this.shadowObjectRef.transform.localPosition = new Vector3(newShadowParams.x, 0.0f, newShadowParams.z);
			}else{
				UnspawnShadow();
			}
		}
		
		// Stored after every path that did not return early, including removal, so repeating the
		// same parameters is a no-op.
		this.shadowParams = newShadowParams;
	}

	/// <summary>
	/// Tweens the existing shadow's alpha and local position with iTween. It returns false when
	/// there is no shadow. Unlike ModifyShadow, it moves local y to targetOffsetY and leaves
	/// shadowParams unchanged, so a later ModifyShadow still compares against its own last value.
	/// </summary>
	public bool AnimateShadow (float targetAlpha, float targetOffsetX, float targetOffsetY, float targetOffsetZ, float delay, float duration) {
		if (this.shadowObjectRef == null) { 
			return false; 
		}

		// "namedcolorvalue" makes ColorTo tween the "_Color" property, and only its alpha is
		// given, clamped to 0..1.
		Hashtable shadowAlphaParams = new Hashtable ();
		shadowAlphaParams["a"] = Mathf.Clamp (targetAlpha, 0.0f, 1.0f);
		shadowAlphaParams["delay"] = delay;
		shadowAlphaParams["time"] = duration;
		shadowAlphaParams["namedcolorvalue"] = "_Color";
		iTween.ColorTo (this.shadowObjectRef, shadowAlphaParams);

		// "isLocal" makes MoveTo treat x, y and z as a local position under the shadow's parent.
		Hashtable shadowOffsetParams = new Hashtable ();
		shadowOffsetParams["isLocal"] = true;
		shadowOffsetParams["x"] = targetOffsetX;
		shadowOffsetParams["y"] = targetOffsetY;
		shadowOffsetParams["z"] = targetOffsetZ;
		shadowOffsetParams["delay"] = delay;
		shadowOffsetParams["time"] = duration;
		iTween.MoveTo (this.shadowObjectRef, shadowOffsetParams);
	
		return true;
	}

	/// <summary>
	/// Adds one box collider with the shared avatar center and size. A second call does nothing
	/// while boxColliderRef is set.
	/// </summary>
	public void AddBoxCollider () {
		if (this.boxColliderRef != null) { return; }

		this.boxColliderRef = objectRef.AddComponent<BoxCollider> ();
		this.boxColliderRef.center = GameUtils.AVATAR_BOX_COLLIDER_CENTER;
		this.boxColliderRef.size = GameUtils.AVATAR_BOX_COLLIDER_SIZE;
	}

	public void RemoveBoxCollider () {
		if (boxColliderRef != null) { Destroy (boxColliderRef); }
	}

	/// <summary>
	/// Requires cached references, because bodypartColliders is null before CacheReferences runs.
	/// </summary>
	public void EnableBodyPartColliders () {
		foreach (Collider bodypart in bodypartColliders.Values) {
			bodypart.enabled = true;
		}
	}

	public void DisableBodyPartColliders () {
		foreach (Collider bodypart in bodypartColliders.Values) {
			bodypart.enabled = false;
		}
	}

	/// <summary>
	/// Overrides the weapon's local position and rotation without changing its scale. A weapon must
	/// be spawned, or this throws.
	/// </summary>
	public void ModifyWeaponPositionAndRotation (Vector3 position, Vector3 rotation) {
		weaponObjectRef.transform.localPosition = position;
		weaponObjectRef.transform.localRotation = Quaternion.Euler (rotation);
	}
	
	/// <summary>
	/// Applies the table pose for the current weapon type and body. Enum values outside the four
	/// cases fall back to "normal". It requires a spawned weapon and a weaponSlug whose type is in
	/// the table.
	/// </summary>
	public void ModifyWeaponTransform (WEAPON_POSITION_TYPE eType) {
		string strPositionMode = string.Empty;
		
		switch( eType ) {
		case WEAPON_POSITION_TYPE.WEAPON_NORMAL:
			strPositionMode = "normal";
			break;
		case WEAPON_POSITION_TYPE.WEAPON_DUEL:
			strPositionMode = "duel";
			break;
		case WEAPON_POSITION_TYPE.WEAPON_WILDCAT_OPPONENT:
			strPositionMode = "wildcat_opponent";
			break;
		case WEAPON_POSITION_TYPE.WEAPON_WILDCAT_PLAYER:
			strPositionMode = "wildcat_player";
			break;
		}
		
		string weaponDefaultSlug = AvatarMiscController.GetWeaponDefaultSlug (this.weaponSlug);
		string paramModeString = strPositionMode == string.Empty ? "normal" : strPositionMode;
		weaponObjectRef.transform.localScale = WEAPON_TRANSFORM_PARAMS[base.gameObject.name][weaponDefaultSlug][paramModeString]["scale"];
		weaponObjectRef.transform.localPosition = WEAPON_TRANSFORM_PARAMS[base.gameObject.name][weaponDefaultSlug][paramModeString]["position"];
		weaponObjectRef.transform.localRotation = Quaternion.Euler(WEAPON_TRANSFORM_PARAMS[base.gameObject.name][weaponDefaultSlug][paramModeString]["rotation"]);
	}

	/// <summary>
	/// Destroys the named objects outright rather than pooling them, and removes them from
	/// itemOnBodyDict. Names not in the dictionary are skipped.
	/// </summary>
	public void DestroyItemOnBody(params string[] itemNames)
	{
		foreach( string itemName in itemNames ){
			if( itemOnBodyDict.ContainsKey(itemName) ){
				GameObject.Destroy(itemOnBodyDict[itemName]);
				itemOnBodyDict.Remove(itemName);
			}
		}
	}

	/// <summary>
	/// Does nothing without a weapon. Otherwise it reapplies materials with the new cube map and
	/// passes null for the texture.
	/// </summary>
	public void ModifyWeaponToonMap(Cubemap newGunToonMap) {
		if (weaponObjectRef == null) { return; }

		WeaponUtils.ConfigMaterial (null, newGunToonMap, weaponObjectRef.transform);
	} 

	#endregion // Public Methods
}
