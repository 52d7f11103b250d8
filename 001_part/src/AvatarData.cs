/*
 * Parses one avatar's XML node into its name, its clothing and body categories and its animation
 * names, and builds asset paths from them. The constructor runs AnalyzeData once, which fills
 * categories and animations. GetMeshPath and GetTexturePath then join basePath with a category
 * folder. GetItemArr reads item names directly from the stored assetsData node. The in-use
 * dictionaries start empty and are not filled here.
 */
using System;
using System.Xml;
using System.IO;
using System.Collections.Generic;
using UnityEngine;

public class AvatarData
{
	public GameObject avatarObject;
	public XmlNode assetsData;
	public Dictionary<string,string> meshInUse;
	public Dictionary<string,Renderer> smrInUse;
	public Dictionary<string,Transform> boneInUse;
	public Dictionary<string,string> itemInUse;
	public List<string> animations;
	public string[] categories;
	public string baseFBXPath;
	public string avatarName;
	string	basePath;

	public AvatarData (XmlNode node)
	{
		meshInUse = new Dictionary<string,string>();
		smrInUse = new Dictionary<string, Renderer>();
		boneInUse = new Dictionary<string, Transform>();
		itemInUse = new Dictionary<string,string>();

		assetsData = node;
		AnalyzeData (node);
	}

	void AnalyzeData(XmlNode source)
	{
		avatarName = source.Name;
		// basePath is the characters folder plus Misc.ToTitleCase of the node name. baseFBXPath
		// nests the raw name twice, so a node named cowboy gives basePath/cowboy/cowboy.fbx.
		basePath = PathCombine(new string[]{"Assets/characters",Misc.ToTitleCase(avatarName)});
		baseFBXPath = PathCombine(new string[]{basePath,source.Name,source.Name+".fbx"});

		List<string> catList = new List<string>();

		foreach(XmlNode node in source.ChildNodes)
		{
			// Only children that have children of their own are counted, so empty nodes are
			// ignored, and animations stays null when no such animation node exists.
			if(node.HasChildNodes)
			{
				if(node.Name == "animation")
				{
					List<string> temp = new List<string>();
					foreach(XmlNode itemNode in node.ChildNodes)
					{
						temp.Add(itemNode.Name);
					}
					animations = temp;
				}else
				{
					// The category is the text after the first underscore, so cowboy_hat yields
					// hat. Categories keep the order they have in the XML.
					string catName = node.Name.Split('_')[1];
					catList.Add(catName);
				}
			}
		}

		categories = catList.ToArray();
	}

	public string GetMeshPath(string categoryName, string meshName)
	{
		// Example: avatar cowboy, category hat and mesh hat_a give
		// basePath/cowboy_hat/hat_a/hat_a.fbx.
		string path = PathCombine (new string[]{basePath, avatarName + "_" + categoryName});
		string meshPath = PathCombine(new string[]{path,meshName,meshName + ".fbx"});
		return meshPath;
	}

	public string GetTexturePath(string categoryName, string meshName, string textureName)
	{
		string path = PathCombine (new string[]{basePath, avatarName + "_" + categoryName});
		string texturePath = PathCombine(new string[]{path,meshName,"textures/" + textureName});
		return texturePath;
	}

	/// <summary>
	///  combine the paths together
	/// </summary>
	/// <param name="components">double or more paths</param>
	string PathCombine(params string[] components)
	{
		if (components == null)
			return null;
		// Each later part is joined with Path.Combine, so a single component comes back unchanged.
		string path = components[0];
		if(components.Length > 1)
		{
			for(int i = 1;i < components.Length; i ++)
			{
				path = Path.Combine(path,components[i]);
			}
		}
		return path;
	}

	/// <summary>
	/// get the item collection by cate name
	/// </summary>
	/// <returns>item list</returns>
	public List<string> GetItemArr(string categoryName)
	{
		XmlNode catNode = assetsData[avatarName + "_" + categoryName];
		List<string> resultArr = new List<string>();
		// Head items are direct children and use their third underscore part. Other categories
		// nest items one level deeper and use the third and fourth parts, so a_b_c_d becomes c_d.
		if(categoryName == "head")
		{
			foreach(XmlNode n in catNode.ChildNodes)
			{
				string nodeName = n.Name.Split('_')[2];
				resultArr.Add(nodeName);
			}
		}else
		{
			// Every category except bodybase starts with a None entry at index 0. MainView never
			// sends index 0 to UpdateAvatar.
			if (categoryName != "bodybase") {
				resultArr.Add ("None");
			}
			foreach(XmlNode n in catNode.ChildNodes)
			{
				foreach(XmlNode n2 in n.ChildNodes)
				{
					string nodeName = n2.Name.Split('_')[2] + "_" + n2.Name.Split('_')[3];
					resultArr.Add(nodeName);
				}
			}
		}
		return resultArr;
	}
}
