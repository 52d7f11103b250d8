/*
 * Builds the players' avatars and keeps the asset bundles they are made of. Begin loads the avatar
 * catalogue (GameAssetDatabase, a GameDatabase) and the base bundle of each avatar type
 * (male_avatarbase, female_avatarbase); basePrepared tells when that is done. CreateAvatar puts a
 * copy of the base under the three avatar controllers and dresses it; the meshes, element
 * textures and animation packages they ask for are registered here once by name, loaded in the
 * background each frame (except while Pause holds it) and counted by the users' references.
 * Without a catalogue nothing is known; without a base bundle an avatar is an empty object. An
 * avatar without body-part colliders gets them on their bones.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class AvatarAssetManager : HNBaseBehaviour
{
	const string DATABASE_NAME = "GameAssetDatabase";
	const string DEFAULT_CUBEMAP_PATH = "Toon Shading/Sources/Textures/toony_lighting_skin";
	static readonly string[] AVATAR_TYPES = { GameUtils.MALE_AVATAR_TYPE, GameUtils.FEMALE_AVATAR_TYPE };

	static AvatarAssetManager instance;
	static bool paused;

	public Cubemap defaultCubeMap;
	public List<GameObject> avatarObjectsInUse = new List<GameObject>();
	public bool basePrepared { get; private set; }

	GameDatabase database = new GameDatabase("<database/>");
	Dictionary<string, AvatarElement> elements = new Dictionary<string, AvatarElement>();
	Dictionary<string, BaseAsset> bases = new Dictionary<string, BaseAsset>();

	public static AvatarAssetManager Instance
	{
		get
		{
			if (instance == null)
			{
				GameObject go = new GameObject("AvatarAssetManager");
				DontDestroyOnLoad(go);
				instance = go.AddComponent<AvatarAssetManager>();
			}
			return instance;
		}
	}

	public static void Pause()
	{
		paused = true;
	}

	public static void Resume()
	{
		paused = false;
	}

	public override void Begin()
	{
		defaultCubeMap = Resources.Load(DEFAULT_CUBEMAP_PATH, typeof(Cubemap)) as Cubemap;
		foreach (string avatarType in AVATAR_TYPES)
		{
			BaseAsset avatarBase = new BaseAsset(avatarType + "_avatarbase", BaseAsset.Type.AvatarBase, false);
			avatarBase.AddReference();
			BaseAsset.Register(avatarBase);
			bases[avatarType] = avatarBase;
		}
		StartCoroutine(LoadDatabase());
		base.Begin();
	}

	IEnumerator LoadDatabase()
	{
		WWW www = new WWW(Settings.AssetBundleBaseURL + DATABASE_NAME);
		yield return www;
		if (www.error == null)
		{
			database = new GameDatabase(www.text);
		}
		else
		{
			HNDebug.LogError("Avatar catalogue failed to load: " + www.error);
		}
		while (!bases.Values.All(b => b.status == BaseAsset.Status.WWW_SUCCEED || b.status == BaseAsset.Status.WWW_FAILED))
		{
			yield return null;
		}
		basePrepared = true;
	}

	void Update()
	{
		if (!Running || paused)
		{
			return;
		}
		foreach (BaseAsset asset in BaseAsset.All)
		{
			asset.Update();
		}
	}

	// The bones of the body parts a duel hits, each holding its collider (PlayerController's hit table names them), which
	// an avatar whose base holds none (a blank one) gets.
	static readonly string[] BODY_PARTS = {
		"g_Head", "g_Hair", "g_Neck", "g_Root", "g_Chest", "g_Scapula_L", "g_Elbow_L", "g_Shoulder_L",
		"g_Scapula_R", "g_Elbow_R", "g_Shoulder_R", "g_Hip_L", "g_Knee_L", "g_Ankle_L", "g_Hip_R", "g_Knee_R", "g_Ankle_R"
	};

	public AvatarComponents CreateAvatar(string avatarType, string weaponSlug, Hashtable dressing, Vector3 shadowParams, Color mainColor, params string[] animPackages)
	{
		BaseAsset avatarBase;
		GameObject prefab = null;
		if (bases.TryGetValue(avatarType, out avatarBase) && avatarBase.assetBundle != null)
		{
			prefab = avatarBase.assetBundle.Load(avatarType, typeof(GameObject)) as GameObject;
		}
		GameObject avatar = prefab != null ? (GameObject)Instantiate(prefab) : new GameObject();
		if (avatar.GetComponentsInChildren<Collider>().Length == 0)
		{
			foreach (string bodyPart in BODY_PARTS)
			{
				GameObject bone = new GameObject(bodyPart);
				bone.transform.parent = avatar.transform;
				// Tagged as the base prefabs' colliders are: a shot tells a body part by it (PlayerController.cs:826).
				GameObject part = new GameObject(bodyPart + "_collider", typeof(BoxCollider)) { tag = GameUtils.AVATAR_COLLIDER_TAG };
				part.transform.parent = bone.transform;
			}
		}
		avatar.name = avatarType;
		// As the base prefabs are tagged: a tap's ray tells an avatar by it (SaloonScene.OnTap), and a level's unload keeps it.
		avatar.tag = GameUtils.AVATAR_TAG;
		avatarObjectsInUse.Add(avatar);

		if (avatar.animation == null)
		{
			avatar.AddComponent<Animation>();
		}
		AvatarDressingController dressingCtrl = avatar.AddComponent<AvatarDressingController>();
		AvatarMiscController miscCtrl = avatar.AddComponent<AvatarMiscController>();
		AvatarAnimController animCtrl = avatar.AddComponent<AvatarAnimController>();
		miscCtrl.Reset(weaponSlug, shadowParams);
		animCtrl.Reset(weaponSlug, animPackages);
		dressingCtrl.Reset(dressing, mainColor);
		return new AvatarComponents(miscCtrl, animCtrl, dressingCtrl);
	}

	public void UnspawnAvatarBaseObject(GameObject avatar)
	{
		avatarObjectsInUse.Remove(avatar);
		Destroy(avatar);
	}

	public bool IsRegistered(BaseAsset asset)
	{
		return BaseAsset.IsRegistered(asset);
	}

	public AvatarMesh RegisterMesh(string meshName, bool async)
	{
		AvatarMesh mesh = BaseAsset.Find(BaseAsset.Type.Mesh, meshName) as AvatarMesh;
		if (mesh == null)
		{
			mesh = new AvatarMesh(meshName, async);
			BaseAsset.Register(mesh);
		}
		return mesh;
	}

	// The registered mesh of that name, registered now if it is not yet: the dressing asks for a mesh by the name its
	// element gives, and uses it as it is. A name without a category (AvatarMesh) is no avatar mesh's renderer: none.
	public AvatarMesh FetchAvatarMesh(string meshName)
	{
		return meshName.Contains("_") ? RegisterMesh(meshName, true) : null;
	}

	public AvatarElement RegisterElement(string elementName)
	{
		string[] items = string.IsNullOrEmpty(elementName) ? new string[0] : elementName.Split('_');
		if (items.Length < 4)
		{
			return null;
		}
		AvatarElement element;
		if (elements.TryGetValue(elementName, out element) && BaseAsset.IsRegistered(element.texture))
		{
			return element;
		}
		string textureName = string.Join("_", items, 0, 4);
		AvatarTexture texture = BaseAsset.Find(BaseAsset.Type.Element, textureName) as AvatarTexture;
		if (texture == null)
		{
			texture = new AvatarTexture(textureName, true);
			BaseAsset.Register(texture);
		}
		element = new AvatarElement(elementName, texture, items.Length > 4 ? items[4] : null);
		elements[elementName] = element;
		return element;
	}

	// Null for a package the catalogue does not list.
	public AvatarAnimClipPackage RegisterAnimClipPackage(string packageName)
	{
		if (!database.ContainsClip(packageName))
		{
			return null;
		}
		AvatarAnimClipPackage package = BaseAsset.Find(BaseAsset.Type.AnimClip, packageName) as AvatarAnimClipPackage;
		if (package == null)
		{
			package = new AvatarAnimClipPackage(packageName, true);
			BaseAsset.Register(package);
		}
		return package;
	}

	public void AddAssetReference(BaseAsset.Type type, string assetName)
	{
		BaseAsset asset = BaseAsset.Find(type, assetName);
		if (asset == null && type == BaseAsset.Type.Mesh)
		{
			asset = RegisterMesh(assetName, true);
		}
		else if (asset == null && type == BaseAsset.Type.Element)
		{
			AvatarElement element = RegisterElement(assetName);
			asset = element != null ? element.texture : null;
		}
		if (asset != null)
		{
			asset.AddReference();
		}
	}

	public void ReduceAssetReference(BaseAsset.Type type, string assetName)
	{
		BaseAsset asset = BaseAsset.Find(type, assetName);
		if (asset != null)
		{
			asset.ReduceReference();
		}
	}

	public Hashtable RandomDressingTable(string avatarType)
	{
		return database.ConstructDressingTableRandomly(avatarType);
	}

	public List<string> CategoriesOnAvatar(string avatarType)
	{
		return database.CategoriesOnAvatar(avatarType);
	}

	// The element after `current` in the category, wrapping round; `preload` starts loading it.
	public string NextElementInCategoryOfAvatar(string avatarType, string category, string current, bool preload)
	{
		string next = database.PopNextAvailableElementInCategory(avatarType, category, current);
		if (preload)
		{
			RegisterElement(next);
		}
		return next;
	}
}
