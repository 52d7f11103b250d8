/*
 * Loads one avatar part from an asset bundle: a required primary renderer object, an optional
 * secondary one, and an AvatarMeshInfo holding bone names. Update drives loading once the download
 * status is WWW_SUCCEED. The sync path loads everything in one call, while the async path polls
 * three requests until all finish. Each loaded object is put in its own GameObjectPool, and its
 * original local transform is saved. The fetch methods spawn from these pools and restore that
 * saved transform, and Release removes both pools.
 */
using UnityEngine;

public class AvatarMesh : BaseAsset
{
	public const string RENDEROBJ_KEY = "rendererobject";
	public const string SECONDARY_RENDEROBJ_KEY = "secondaryrendererobject";
	/// <summary>
	/// Key of the AvatarMeshInfo asset that supplies both bone-name lists.
	/// </summary>
	public const string BONENAMES_KEY = "temporary";
	public string categoryName;
	
	private AssetBundleRequest rdRequest;
	private AssetBundleRequest rd2Request;
	private Renderer rd;
	private Vector3 rdLocalPosition;
	private Quaternion rdLocalRotation;
	private Vector3 rdLocalScale;
	private Renderer rd2;
	private Vector3 rd2LocalPosition;
	private Quaternion rd2LocalRotation;
	private Vector3 rd2LocalScale;
	private AssetBundleRequest infoRequest;
	private string[] boneNames;
	private string[] secondaryBoneNames;

	public GameObjectPool meshPool;
	public GameObjectPool secondaryMeshPool;

	public AvatarMesh(string _name, bool _async) : base(_name, Type.Mesh, _async)
	{
		// The category is the second '_' token of the name, so "f_top_2" gives "top". A name
		// without '_' throws IndexOutOfRangeException here.
		string[] items = name.Split(new char[] { '_' });
		categoryName = items[1];
	}
	
	public bool hasSecondaryMesh
	{
		get
		{
			// This is true only once a secondary object was found and pooled, and it is false
			// again after Release.
			return secondaryMeshPool != null; // null means not exist
		}
	}

	public override void Update()
	{
		base.Update();
		switch (status)
		{
		case Status.WWW_SUCCEED:
			{
				// The status is set before Load because the sync branch of Load overwrites it with
				// BUNDLE_LOADED. The async branch leaves it, so later Updates poll the requests.
				status = Status.BUNDLE_LOADING;
				Load();
			}
			break;
		case Status.BUNDLE_LOADING:
			{
				if (async)
				{
					// All three requests must be done before any pool is built. A null secondary
					// asset leaves secondaryMeshPool null, which is how hasSecondaryMesh reports
					// that there is no secondary mesh.
					if (rdRequest.isDone && rd2Request.isDone && infoRequest.isDone)
					{
						PrepareMeshPool(rdRequest.asset as GameObject, false);
						if(rd2Request.asset != null)
						{
							PrepareMeshPool(rd2Request.asset as GameObject, true);
						}
						status = Status.BUNDLE_LOADED;
					}
				}
			}
			break;
		default:
			break;
		}
	}
	
	private void Load()
	{
		if (async)
		{
			rdRequest = assetBundle.LoadAsync(RENDEROBJ_KEY, typeof(GameObject));
			rd2Request = assetBundle.LoadAsync(SECONDARY_RENDEROBJ_KEY, typeof(GameObject));
			infoRequest = assetBundle.LoadAsync(BONENAMES_KEY, typeof(AvatarMeshInfo));
		}
		else
		{
			// The primary object is required; if the bundle lacks it, this line throws
			// NullReferenceException.
			rd = (assetBundle.Load(RENDEROBJ_KEY, typeof(GameObject)) as GameObject).renderer;
			GameObject rdSecondaryObject = assetBundle.Load(SECONDARY_RENDEROBJ_KEY, typeof(GameObject)) as GameObject;
			if (rdSecondaryObject != null)
			{
				rd2 = rdSecondaryObject.renderer;
			}
			AvatarMeshInfo avatarInfo = assetBundle.Load(BONENAMES_KEY, typeof(AvatarMeshInfo)) as AvatarMeshInfo;
			// Bone names are cached only on this sync path; in async mode the properties read them
			// from infoRequest on every call.
			boneNames = avatarInfo.boneNames;
			secondaryBoneNames = avatarInfo.secondaryBoneNames;
			PrepareMeshPool(rd.gameObject, false);
			if(rd2 != null)
			{
				PrepareMeshPool(rd2.gameObject, true);
			}
			status = Status.BUNDLE_LOADED;
		}
	}
	
	/// <summary>
	/// The prefab's local transform is recorded before pooling so that every spawned instance can
	/// be put back into the prefab's pose.
	/// </summary>
	private void PrepareMeshPool(GameObject meshObject, bool isSecondary)
	{
		Transform trans = meshObject.transform;
		if (isSecondary)
		{
			rd2LocalPosition = trans.localPosition;
			rd2LocalRotation = trans.localRotation;
			rd2LocalScale = trans.localScale;
			secondaryMeshPool = GameObjectPool.Create(meshObject, 2, false);
		}
		else
		{
			rdLocalPosition = trans.localPosition;
			rdLocalRotation = trans.localRotation;
			rdLocalScale = trans.localScale;
			meshPool = GameObjectPool.Create(meshObject, 2, false);
		}
	}
	
	private void ResetGameObjectTransform(GameObject go, bool isSecondary)
	{
		if (go == null) return;

		Transform trans = go.transform;
		trans.localPosition = isSecondary ? rd2LocalPosition : rdLocalPosition;
		trans.localRotation = isSecondary ? rd2LocalRotation : rdLocalRotation;
		trans.localScale = isSecondary ? rd2LocalScale : rdLocalScale;
	}

	public Renderer fetchRenderer()
	{
		// Valid only after BUNDLE_LOADED, since meshPool is null until PrepareMeshPool runs and
		// again after Release.
		GameObject meshObject = meshPool.Spawn();
		ResetGameObjectTransform(meshObject, false);
		return meshObject.renderer;
	}
	
	public Renderer fetchSecondaryRenderer()
	{
		if (secondaryMeshPool == null)
			return null;

		GameObject meshObject = secondaryMeshPool.Spawn();
		ResetGameObjectTransform(meshObject, true);
		return meshObject.renderer;
	}

	public string[] BoneNames
	{
		get
		{
			// The async branch needs infoRequest to be finished; before Load or before it
			// completes, the cast gives null and this throws.
			return async ? (infoRequest.asset as AvatarMeshInfo).boneNames : boneNames;
		}
	}
	
	public string[] SecondaryBoneNames
	{
		get
		{
			return async ? (infoRequest.asset as AvatarMeshInfo).secondaryBoneNames : secondaryBoneNames;
		}
	}

	public override void Release(bool releaseGameObjects)
	{
		// Both pools are removed from PoolsManager before the references are dropped and the base
		// class releases the bundle.
		PoolsManager.instance.Remove(meshPool);
		PoolsManager.instance.Remove(secondaryMeshPool);
		meshPool = null;
		secondaryMeshPool = null;
		base.Release(releaseGameObjects);
	}
}
