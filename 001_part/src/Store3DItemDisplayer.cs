/*
 * Shows one store item as a slowly spinning 3D preview with its own camera. Without a
 * StoreCharacter, the item is instantiated from a Resources prefab under mark. With a
 * StoreCharacter, the displayer copies the renderer the character's avatarDressing has already
 * generated for this slug, or subscribes to onCategoryGenerated and copies it when it arrives. A
 * copy is recolored, rebound to this displayer's own avatarSkeleton bones and parented to it, and
 * a model reference and a texture reference are added; OnDisable or OnDisableForGift releases
 * them. Update turns the camera on and spins the pivot only once an object exists,
 * popupShowComplete is set and the view is not hidden.
 */
using UnityEngine;
using System.Collections.Generic;

public class Store3DItemDisplayer : MonoBehaviour
{
	const float ANGULAR_SPEED = 60.0f; // degree per second
	const string DOUBLE_SIDED_SHADER_NAME = "Toon/Double Sided";
	const string PREFAB_PATH = "Store/WeaponsAndGeneralItems/";
	const string PREFAB_NAME_PREFIX = "store_";
	
	/// <summary>
	/// Child path to the chest bone that ConfigHairStand attaches the hair stand to, looked up by
	/// the gender string Start derives from isFemale.
	/// </summary>
	private static Dictionary<string, string> hairStandPath = new Dictionary<string, string>
	{
		{"male", "gameskeleton/transform3/g_root/g_Root_M/g_BackA_M/g_Chest_M"},
		{"female", "gameskeleton/g_Root/g_Waist/g_BackA/g_Chest"}
	};
	
    public Transform pivot; // 旋转的轴
    public Transform mark; // 展示的东西的父节点 Transform
	public StoreCharacter storeCharacter;
	public string slug;
	public string dressingCategory;
	public float modelScaleFactor = 1.0f;
	public float modelYOffset = 0.0f;
	public float modelXRotate = 0.0f;
	public float modelYRotate = 0.0f;
	public float modelZRotate = 0.0f;
	public bool needHairStand = false;
	public bool isFemale  = false;
	public bool needDoubleSidedShader = false;
	public Camera cameraRef;
	public GameObject avatarSkeleton;
	
	private GameObject hairStand;
	
	private string gender;
	/// <summary>
	/// Bone lookup by name over avatarSkeleton, filled in Start and read by
	/// ConfigRendererAndMaterial to rebind skinned meshes.
	/// </summary>
	private Dictionary<string, Transform> bones;
	
	private GameObject gameObjectToShow;
	/// <summary>
	/// Set only by CopyGameObject, so OnDisable destroys the object and releases asset references
	/// only for avatar copies, not for prefab instances.
	/// </summary>
	private bool gameObjectCopied = false;
	public bool popupShowComplete = false;
	
	private bool hidden = false;
	
	public void ChangeCameraDepthForGift()
	{
		cameraRef.depth = 100;
	}
	
	public void ChangePositionForGift()
	{
		this.pivot.position = new Vector3(10000f, 9994.4f, this.pivot.position.z);
	}
		
	/// <summary>
	/// The camera stays off here and Update enables it later. The avatar branch needs
	/// avatarSkeleton, and the bone lookup is built before the copy because
	/// ConfigRendererAndMaterial reads it.
	/// </summary>
	public void Start()
	{
		cameraRef.enabled = false;
		
		if(storeCharacter == null)
		{
			InitGameObjectToDisplayFromPrefab();
		}
		else
		{
			if(isFemale)
				gender = "female";
			else
				gender = "male";
			
			bones = new Dictionary<string, Transform>();
	        foreach (Transform bone in avatarSkeleton.GetComponentsInChildren<Transform>())
	        {
	            // Only the first transform with a given name is kept; later transforms with the
	            // same name are ignored.
	            if (!bones.ContainsKey(bone.name))
	            {
	                bones.Add(bone.name, bone);
	            }
	        }
			
			// 模型位置、旋转、缩放设置
			avatarSkeleton.transform.localPosition = new Vector3(0, modelYOffset, 0);
	        avatarSkeleton.transform.localScale = new Vector3(modelScaleFactor, modelScaleFactor, modelScaleFactor);
	        avatarSkeleton.transform.localRotation = Quaternion.Euler(modelXRotate, modelYRotate, modelZRotate);
			
			InitGameObjectToDisplayFromAvatar();
		}
	}
	
	private void InitGameObjectToDisplayFromPrefab()
	{
		string name = slug;
		
		bool use_preset = false;
		
		if(name.StartsWith("preset"))
		{
			// "preset-abc" becomes "abc"; with no dash, IndexOf gives -1 and the whole name is
			// kept.
			name = name.Substring(name.IndexOf('-') + 1);
			use_preset = true;
		}
		
		GameObject prefab = Resources.Load(PREFAB_PATH + PREFAB_NAME_PREFIX + Misc.DashToUnderscore(name)) as GameObject;
		
		// A missing prefab logs, returns without broadcasting and leaves gameObjectToShow null, so
		// Update never starts the camera or rotation.
		if(!prefab)
		{
			HNDebug.LogError("[Store3DItemDisplayer InitGameObjectToDisplayFromPrefab] Nothing to instantiate. slug = " + name);
			return;
		}
		
		gameObjectToShow = Instantiate(prefab) as GameObject;
		
		if(use_preset)
		{
			// The color lookup uses the full slug, preset prefix included, while the prefab was
			// loaded with the stripped name; r.material gives each renderer its own material
			// instance before it is tinted.
			StoreClothsColor colorInfo = UserContext.storeInfo.getClothColor(Misc.DashToUnderscore(slug));
			foreach(Renderer r in (gameObjectToShow.GetComponentsInChildren(typeof(Renderer))))
        	{
				r.material.SetTexture("_ToonShade", WeaponUtils.gunCubeMap);
				r.material.SetColor("_Color", colorInfo.mainColor);
				r.material.SetColor("_MaskedTintR", colorInfo.MaskR);
				r.material.SetColor("_MaskedTintG", colorInfo.MaskG);
				r.material.SetColor("_MaskedTintB", colorInfo.MaskB);
			}
		}
		ConfigItemTransform(gameObjectToShow.transform);
		Messenger.Broadcast(MessengerEventType.ALL_CATEGORY_GENERATED);
	}
	
	private void ConfigItemTransform(Transform transform)
	{
		transform.parent = mark;
		transform.localPosition = new Vector3(0, modelYOffset, 0);
        transform.localScale = new Vector3(modelScaleFactor, modelScaleFactor, modelScaleFactor);
        transform.localRotation = Quaternion.Euler(modelXRotate, modelYRotate, modelZRotate);
	}
	
	/// <summary>
	/// An already generated renderer is reused only when its shader is listed under _MainTex and
	/// its main texture name is a prefix of slug, meaning the character is wearing this item;
	/// otherwise the displayer waits for the generation event.
	/// </summary>
	private void InitGameObjectToDisplayFromAvatar()
	{
		Transform t = null;
		
		// 已经生成了的，直接拿来用
		if(storeCharacter.avatarDressing.categoryRenderers.ContainsKey(dressingCategory))
			t = storeCharacter.avatarDressing.categoryRenderers[dressingCategory].transform;
		
		if(null != t)
		{
			string shaderName = t.renderer.material.shader.name;
			if(AvatarTextureConfig.availableShaders["_MainTex"].Contains(shaderName))
			{
				Texture mainTexture = t.renderer.material.GetTexture("_MainTex");
				if(null != mainTexture && slug.StartsWith(mainTexture.name))
				{
					CopyGameObject(t);
					Messenger.Broadcast(MessengerEventType.ALL_CATEGORY_GENERATED);
					return;
				}
			}
		}
		
		// 没有生成，等待生成
		if(storeCharacter.avatarDressing)
			storeCharacter.avatarDressing.onCategoryGenerated += OnCategoryGenerated;
	}
	
	public void OnDisable()
	{
		if(gameObjectCopied)
		{
			Destroy(gameObjectToShow);
			// The model key is the slug up to its last underscore ("a_b_c" gives "a_b"), matching
			// the pair of references CopyGameObject added, so the slug has to contain an
			// underscore.
			AvatarAssetManager.Instance.ReduceAssetReference(BaseAsset.Type.AVATAR_MODEL, slug.Substring(0, slug.LastIndexOf('_')));
			AvatarAssetManager.Instance.ReduceAssetReference(BaseAsset.Type.AVATAR_TEXTURE, slug);
		}
		if(null != hairStand)
			Destroy(hairStand);
		
		if(storeCharacter && storeCharacter.avatarDressing)
			storeCharacter.avatarDressing.onCategoryGenerated -= OnCategoryGenerated;
		
		this.pivot = null;
		this.storeCharacter = null;
	}
	
	/// <summary>
	/// Releases the object and both references regardless of gameObjectCopied, then destroys the
	/// whole displayer GameObject as well as the hair stand.
	/// </summary>
	public void OnDisableForGift() {
		Destroy(gameObjectToShow);
		AvatarAssetManager.Instance.ReduceAssetReference(BaseAsset.Type.AVATAR_MODEL, slug.Substring(0, slug.LastIndexOf('_')));
		AvatarAssetManager.Instance.ReduceAssetReference(BaseAsset.Type.AVATAR_TEXTURE, slug);
		gameObjectCopied = false;
		
		Destroy(this.gameObject);
		
		if(null != hairStand)
			Destroy(hairStand);
		
		if(storeCharacter && storeCharacter.avatarDressing)
			storeCharacter.avatarDressing.onCategoryGenerated -= OnCategoryGenerated;
		
		this.pivot = null;
		this.storeCharacter = null;
	}
	
	public void Update()
	{
		if(gameObjectToShow && popupShowComplete && !hidden)
		{
			// 相机的初始化会惊到主角端正准备发出去的图片，所以延迟到这里开启相机
			if(!cameraRef.enabled) cameraRef.enabled = true;
			
			// Turns at 60 degrees per second around the pivot's own up axis; at 30 fps that is
			// about 2 degrees per frame.
			pivot.Rotate(Vector3.up * ANGULAR_SPEED * Time.deltaTime);
		}
	}
	
	/// <summary>
	/// Clearing hidden again in Show lets Update resume rotating.
	/// </summary>
	public void Hide()
	{
		hidden = true;
		cameraRef.enabled = false;
	}
	
	public void Show()
	{
		hidden = false;
		cameraRef.enabled = true;
	}
	
	/// <summary>
	/// The renderer setup must come before ConfigTransform, and the references are counted and the
	/// flag set last so OnDisable releases exactly what was added here.
	/// </summary>
	private void CopyGameObject(Transform t)
	{
		gameObjectToShow = InstantiateCopiedGameObject(t.gameObject);
		
		ConfigRendererAndMaterial(gameObjectToShow);
		
		ConfigHairStand();
		
		ConfigTransform(gameObjectToShow.transform);
		
		// 引用计数引用（计数+1）
		AvatarAssetManager.Instance.AddAssetReference(BaseAsset.Type.AVATAR_MODEL, slug.Substring(0, slug.LastIndexOf('_')));
		AvatarAssetManager.Instance.AddAssetReference(BaseAsset.Type.AVATAR_TEXTURE, slug);
		
		gameObjectCopied = true;
	}

    /// <summary>
    /// The name is reset to the source name because Instantiate appends "(Clone)" and
    /// ConfigTransform parses the name. Only hair that uses a cut mesh is swapped through
    /// SwitchRealMesh; every other case returns the plain copy.
    /// </summary>
    private GameObject InstantiateCopiedGameObject(GameObject go)
    {
        GameObject copiedMesh = Instantiate(go) as GameObject;
        copiedMesh.name = go.name;

        string dressingCategory = GameUtils.GetDressingCategory(go.name);
        if (dressingCategory != "hair")
        {
            return copiedMesh;
        }

        Renderer originalSkinmesh = copiedMesh.renderer;

        if (!AvatarDressingController.HairIsUsingCutMesh(originalSkinmesh))
        {
            return copiedMesh;
        }

        return storeCharacter.avatarDressing.SwitchRealMesh(originalSkinmesh, false).gameObject;
    }
	
	/// <summary>
	/// colorInfo can be null, and then the materials keep their own colors.
	/// </summary>
	void ConfigRendererAndMaterial(GameObject gameObjectToShow)
	{
		StoreClothsColor colorInfo = UserContext.storeInfo.getClothColor(Misc.DashToUnderscore(slug));
		if(gameObjectToShow.renderer is SkinnedMeshRenderer)
        {
            SkinnedMeshRenderer smr = gameObjectToShow.renderer as SkinnedMeshRenderer;
            List<Transform> newBones = new List<Transform>();
            // Each bone is rebound by name to this displayer's skeleton, and bones with no match
            // are dropped, so the array can end up shorter than before.
            foreach (Transform bone in smr.bones)
            {
                if (bones.ContainsKey(bone.name))
                {
                    newBones.Add(bones[bone.name]);
                }
            }
            smr.bones = newBones.ToArray();
			
			// Only the first material is kept; any further sub-materials on the skinned mesh are
			// discarded.
			Material[] colorfulMaterial = new Material[] { smr.materials[0] };
			if(null != colorInfo)
			{
				colorfulMaterial[0].SetColor("_Color", colorInfo.mainColor);
				colorfulMaterial[0].SetColor("_MaskedTintR", colorInfo.MaskR);
				colorfulMaterial[0].SetColor("_MaskedTintG", colorInfo.MaskG);
				colorfulMaterial[0].SetColor("_MaskedTintB", colorInfo.MaskB);
			}
			smr.materials = colorfulMaterial;
        }
        else
        {
			Material m = gameObjectToShow.renderer.material;
			if(null != colorInfo)
			{
				m.SetColor("_Color", colorInfo.mainColor);
				m.SetColor("_MaskedTintR", colorInfo.MaskR);
				m.SetColor("_MaskedTintG", colorInfo.MaskG);
				m.SetColor("_MaskedTintB", colorInfo.MaskB);
			}
			
            // The double-sided shader swap applies only to non-skinned items.
            if (needDoubleSidedShader)
            {
                m.shader = Shader.Find(DOUBLE_SIDED_SHADER_NAME);
            }
        }
	}
	
	private void ConfigTransform(Transform gameObjectToShow)
	{
		if(gameObjectToShow.renderer is SkinnedMeshRenderer)
		{
			gameObjectToShow.parent = avatarSkeleton.transform;
			gameObjectToShow.localPosition = Vector3.zero;
			gameObjectToShow.localScale = Vector3.zero;
			gameObjectToShow.localRotation = Quaternion.identity;
		}
		else
		{
			// Hat(Scarf)
	        Vector3 localPosition = gameObjectToShow.transform.localPosition;
	        // The local pose is saved before reparenting and restored afterwards, because
	        // assigning parent keeps the world pose and would otherwise change the prefab's local
	        // offsets.
	        Vector3 localScale = gameObjectToShow.transform.localScale;
	        Quaternion localRotataion = gameObjectToShow.transform.localRotation;
			
			// The second underscore-separated part of the name picks the bone: "x_hat_y" goes
			// under the hair transform, anything else goes under the head.
			string elementType = gameObjectToShow.name.Split('_')[1];
			if ("hat" == elementType)
         	{
	            gameObjectToShow.parent = avatarSkeleton.transform.FindChild(AvatarDressingController.HairTransformPaths[gender]);
	        }
	        else
	        {
	            gameObjectToShow.parent = avatarSkeleton.transform.FindChild(AvatarDressingController.HeadTransformPaths[gender]);
	        }
			
			gameObjectToShow.transform.localPosition = localPosition;
			gameObjectToShow.transform.localScale = localScale;
			gameObjectToShow.transform.localRotation = localRotataion;
		}
	}
	
	private void ConfigHairStand()
	{
		if(needHairStand)
		{
			hairStand = Instantiate(Resources.Load("Store/HairStand/"+gender+"_hairstand_prefab")) as GameObject;
	        Vector3 localPosition = hairStand.transform.localPosition;
	        Vector3 localScale = hairStand.transform.localScale;
	        Quaternion localRotataion = hairStand.transform.localRotation;
			// The same save-reparent-restore pattern keeps the hair stand prefab's own local
			// offsets on the chest bone.
			hairStand.transform.parent = avatarSkeleton.transform.FindChild(hairStandPath[gender]);
			hairStand.transform.localPosition = localPosition;
			hairStand.transform.localScale = localScale;
			hairStand.transform.localRotation = localRotataion;
		}
	}
	
	/// <summary>
	/// Generations for other elements or destroyed objects are ignored. After the first match, the
	/// handler unsubscribes so a later regeneration does not make a second copy.
	/// </summary>
	private void OnCategoryGenerated(string categoryName, string elementName, GameObject generatedGo)
	{
		if(generatedGo && elementName == slug)
		{
			HNDebug.Log("[Store3DItemDisplayer OnCategoryGenerated] The game object has been generated");
			// 当 OnPopupShowComplete 还没有被调用时，展示没有开始，直接抢生成好的
			CopyGameObject(generatedGo.transform);
          	
			if(storeCharacter && storeCharacter.avatarDressing)
				storeCharacter.avatarDressing.onCategoryGenerated -= OnCategoryGenerated;
		}
	}
	
    public void OnPopupShowComplete(Transform placeHolder, Camera nguiCamera)
    {
		// 当 CopyGameObject 还没有被调用时，gameObjectToShow == null，此后生成的会自动旋转
  		popupShowComplete = true;
    }
}
