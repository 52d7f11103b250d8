/*
 * Static lookup tables for clothing textures. They record which texture properties each shader
 * declares, which categories count as makeup, the material property each category's texture goes
 * into, and, per category, a table of target categories each paired with an int. The static
 * constructor turns shaderInfo around into availableShaders before any member is used. For
 * example, stocking lists bottom, boots and dress, each paired with 2.
 */
using System.Collections.Generic;

public class AvatarTextureConfig
{
	/// <summary>
	/// Filled only by the static constructor, as texture property name → names of the shaders that
	/// declare it; for example, "_SkinTex" → {"Toon/Basic-2-Alpha-Blended-Textures"}.
	/// </summary>
	public static Dictionary<string, HashSet<string>> availableShaders = new Dictionary<string, HashSet<string>>();
	/// <summary>
	/// Makeup category names, matched exactly and case-sensitively by isMakeup.
	/// </summary>
	public static HashSet<string> makups = new HashSet<string> { "scar", "tattoo", "stocking" };
	
	public static Dictionary<string, string[]> shaderInfo = new Dictionary<string, string[]>()
	{
		{"Toon/Basic-2-Alpha-Blended-Textures", new string[] {"_SkinTex", "_BlendTex"}},
		{"Toon/Basic-RGB-Masked-Tint", new string[] {"_MainTex", "_ToonShade"}}
	};
	
	public static Dictionary<string, int> head_tex_info = new Dictionary<string, int>()
	{
		{"head", 1},
		{"top", 2},
		{"bottom", 2},
		{"dress", 2},
		{"boots", 2}
	};
	
	public static Dictionary<string, int> top_tex_info = new Dictionary<string, int>()
	{
		{"top", 1}
	};
	
	public static Dictionary<string, int> bottom_tex_info = new Dictionary<string, int>()
	{
		{"bottom", 1}
	};
	
	public static Dictionary<string, int> dress_tex_info = new Dictionary<string, int>()
	{
		{"dress", 1}
	};
	
	public static Dictionary<string, int> boots_tex_info = new Dictionary<string, int>()
	{
		{"boots", 1}
	};
	
	public static Dictionary<string, int> hair_tex_info = new Dictionary<string, int>()
	{
		{"hair", 1}
	};
	
	public static Dictionary<string, int> beard_tex_info = new Dictionary<string, int>()
	{
		{"beard", 1}
	};

	public static Dictionary<string, int> glasses_tex_info = new Dictionary<string, int>()
	{
		{"glasses", 1}
	};
	
	public static Dictionary<string, int> scar_tex_info = new Dictionary<string, int>()
	{
		{"head", 2}
	};
	
	public static Dictionary<string, int> tattoo_tex_info = new Dictionary<string, int>()
	{
		{"top", 2}
	};

	public static Dictionary<string, int> stocking_tex_info = new Dictionary<string, int>()
	{
		{"bottom", 2},
		{"boots", 2},
		{"dress", 2}
	};

	public static Dictionary<string, int> hat_tex_info = new Dictionary<string, int>()
	{
		{"hat", 1}
	};

	/// <summary>
	/// Category → its table of target categories. Its twelve keys are the same twelve as in
	/// textureRefName.
	/// </summary>
	public static Dictionary<string, Dictionary<string, int>> textureApplyInfo = new Dictionary<string, Dictionary<string, int>>()
	{
		{"head", head_tex_info},
		{"top", top_tex_info},
		{"bottom", bottom_tex_info},
		{"dress", dress_tex_info},
		{"boots", boots_tex_info},
		{"hair", hair_tex_info},
		{"beard", beard_tex_info},
		{"glasses", glasses_tex_info},
		{"scar", scar_tex_info},
		{"tattoo", tattoo_tex_info},
		{"stocking", stocking_tex_info},
		{"hat", hat_tex_info}
	};

	/// <summary>
	/// Category → name of the material texture property that receives that category's texture.
	/// </summary>
	public static Dictionary<string, string> textureRefName = new Dictionary<string, string>()
	{
		{"head", "_SkinTex"},
		{"top", "_MainTex"},
		{"bottom", "_MainTex"},
		{"dress", "_MainTex"},
		{"boots", "_MainTex"},
		{"hair", "_MainTex"},
		{"beard", "_MainTex"},
		{"glasses", "_MainTex"},
		{"scar", "_BlendTex"},
		{"tattoo", "_BlendTex"},
		{"stocking", "_BlendTex"},
		{"hat", "_MainTex"}
	};
	
	/// <summary>
	/// Each property of each shader adds that shader to the property's set, creating the set on
	/// first sight. No property appears in both shaders here, so every set holds one name.
	/// </summary>
	static AvatarTextureConfig()
	{
		foreach (string shader in shaderInfo.Keys)
		{
			foreach (string textureName in shaderInfo[shader])
			{
				if (!availableShaders.ContainsKey(textureName))
				{
					availableShaders.Add(textureName, new HashSet<string>());
				}
				availableShaders[textureName].Add(shader);
			}
		}
	}
	
	public static bool isMakeup(string categoryName)
	{
		return makups.Contains(categoryName);
	}
}
