/*
 * The texture of an avatar element, loaded from the bundle of its name, which is shaped
 * avatar_category_mesh_element ("m_top_3_blue"): the texture goes on the mesh avatar_category_mesh
 * ("m_top_3"), unless its category is a makeup one (scar, tattoo, stocking), which is painted over
 * other meshes and needs none of its own.
 */
using UnityEngine;

public class AvatarTexture : BaseAsset
{
	public string categoryName;
	public string meshName;
	public Texture2D texture;

	public AvatarTexture(string _name, bool _async) : base(_name, Type.Element, _async)
	{
		string[] items = name.Split(new char[] { '_' });
		categoryName = items[1];
		meshName = items[0] + '_' + items[1] + '_' + items[2];
	}

	public bool isMakeup
	{
		get { return AvatarTextureConfig.makups.Contains(categoryName); }
	}

	public override void Update()
	{
		base.Update();
		if (status == Status.WWW_SUCCEED)
		{
			texture = assetBundle.Load(name, typeof(Texture2D)) as Texture2D;
			status = Status.BUNDLE_LOADED;
		}
	}

	public override void Release(bool releaseGameObjects)
	{
		texture = null;
		base.Release(releaseGameObjects);
	}
}
