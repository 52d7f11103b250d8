/*
 * Wraps an XML catalogue whose root element "database" holds avatar nodes. Each avatar node holds
 * category nodes, these hold mesh nodes, and those hold element nodes, while an "animations"
 * category holds clip nodes instead. Lookups build XPath paths from the '_' tokens of names shaped
 * avatar_category_mesh_element. Other methods list avatars, categories or meshes, draw a random
 * element per category, or step to the next element in a category, wrapping at the end.
 */
using System.Xml;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameDatabase
{
	private const string DATABASE_ROOT = "database";
	
	private XmlNode root;
	
	public GameDatabase(string xml)
	{
		XmlDocument doc = new XmlDocument();
		try
		{
			// Malformed XML makes the constructor throw, because the catch passes the exception
			// on.
			doc.LoadXml(xml);
		}
		catch (System.Exception e)
		{
			throw e;
		}
		
		// This matches only when the document element is named "database". Otherwise root is null
		// and every later lookup throws.
		root = doc.SelectSingleNode(DATABASE_ROOT);//access the child nodes that have name "database" 
	}

	private string[] avatars = null;
	public string[] Avatars
	{
		get
		{
			// Built on first read and cached. Every child node counts, including comment nodes,
			// which carry the name "#comment".
			if (avatars == null) // lazy create
			{
				List<string> list = new List<string>();
				foreach (XmlNode avatarNode in root.ChildNodes) // if there are multiple child nodes under "database"
				{
					list.Add(avatarNode.Name);
				}
				avatars = list.ToArray();
			}
			return avatars;
		}
	}
	
	public bool ContainsClip(string pckName)
	{
		// A clip name needs exactly two '_' tokens; "m_walk" is looked up at
		// "m/animations/m_walk".
		if (pckName == null || pckName == string.Empty) return false;
		string[] tags = pckName.Split(new char[] { '_' });
		if (tags.Length != 2)
		{
			return false;
		}
		string path = tags[0] + "/animations/" + pckName;
		XmlNode node = root.SelectSingleNode(path);
		return node != null;
	}
	
	public bool ContainsElement(string elementName)
	{
		// Four or five tokens are accepted, and a fifth is ignored. For example, "m_top_3_blue" is
		// looked up at "m/top/m_top_3/m_top_3_blue".
		string[] tags = elementName.Split(new char[] {'_'});
		if (tags.Length != 4 && tags.Length != 5)
		{
			return false;
		}
		string meshName = tags[0] + '_' + tags[1] + '_' + tags[2];
		string elementNodeName = meshName + '_' + tags[3];
		// node path is {avatar, category, mesh, element}
		string [] elements = new string[] {tags[0], tags[1], meshName, elementNodeName};
		string path = string.Join("/", elements);
		
		XmlNode node = root.SelectSingleNode(path);
		return (node != null);
	}
	
	/// <summary>
	/// Returns mesh name → element names, with a null list for a mesh without children. The
	/// animations category is not skipped, so its clips appear as keys. A mesh name repeated across
	/// categories makes Dictionary.Add throw.
	/// </summary>
	public Dictionary<string, List<string>> ListAllMeshesAndElementsOfAvatar(string avatarType)
	{
		XmlNode avatarNode = root.SelectSingleNode(avatarType);
		if (avatarNode == null || !avatarNode.HasChildNodes)
		{
			return null;
		}
		Dictionary<string, List<string>> result = new Dictionary<string, List<string>>();
		foreach (XmlNode categoryNode in avatarNode.ChildNodes)
		{
			if (!categoryNode.HasChildNodes)
			{
				continue;
			}
			foreach (XmlNode meshNode in categoryNode.ChildNodes)
			{
				List<string> elements = null;
				if (meshNode.HasChildNodes)
				{
					elements = new List<string>();
					foreach (XmlNode element in meshNode.ChildNodes)
					{
						elements.Add(element.Name);
					}
				}
				result.Add(meshNode.Name, elements);
			}
		}
		return result;
	}
	
	public Hashtable ConstructDressingTableRandomly(string avatarType)
	{
		// Reading Avatars fills the avatars field, which the random branch below indexes directly.
		if(Avatars.Length == 0) return null;
		
		int index = 0;
		string currentAvatar = avatarType;
		if (currentAvatar == null || currentAvatar == string.Empty)
		{//random
			index = UnityEngine.Random.Range(0, avatars.Length);
			currentAvatar = avatars[index];
		}
		
		XmlNode avatarNode = root.SelectSingleNode(currentAvatar);
		if (avatarNode == null || !avatarNode.HasChildNodes)
		{
			return null;
		}
		Hashtable result = new Hashtable();
		foreach (XmlNode categoryNode in avatarNode.ChildNodes)
		{
			// Empty categories and the clip list are left out of the outfit.
			if (!categoryNode.HasChildNodes || categoryNode.Name == "animations") continue; // ignor anim node

			string categoryName = categoryNode.Name;
			index = UnityEngine.Random.Range(0, categoryNode.ChildNodes.Count);
			XmlNode meshNode = categoryNode.ChildNodes[index];
			string elementName = null;
			if (meshNode.HasChildNodes)//if there is a child node
			{
				index = UnityEngine.Random.Range(0, meshNode.ChildNodes.Count);
				elementName = meshNode.ChildNodes[index].Name;
			}
			else
			{
				// A mesh without element nodes contributes "<mesh>_default" as its element name.
				elementName = meshNode.Name + "_default";
			}

			result.Add(categoryName, elementName);
		}
		return result;
	}
	
	public List<string> CategoriesOnAvatar(string avatarType)
	{
		if (avatarType == null || avatarType == string.Empty) return null;
		string path = avatarType + "/*";
		XmlNodeList categories = root.SelectNodes(path);
		if (categories == null)
		{
			return null;
		}
		List<string> result = new List<string>();
		foreach (XmlNode categoryNode in categories)
		{
			if (categoryNode.Name == "animations")
			{
				continue;
			}
			result.Add(categoryNode.Name);
		}
		return result;
	}
	
	public string PopNextAvailableElementInCategory(string avatarType, string categoryName, string currentElementName)
	{
		string nextElement = null;
		string path = avatarType + '/' + categoryName;
		XmlNode categoryNode = root.SelectSingleNode(path); // already select which category, such as head
		if (categoryNode == null || !categoryNode.HasChildNodes)
		{
			return null;
		}
		
		List<string> meshElementList = new List<string>();
		// Head children are used directly as entries "<child>_default", without descending to
		// element nodes.
		if (categoryName == "head") // because the head category is missing "mesh"
		{
			foreach (XmlNode head in categoryNode.ChildNodes)
			{
				meshElementList.Add(head.Name + "_default"); // for various head, add "_default"
			}
		}
		else
		{
			foreach (XmlNode meshNode in categoryNode.ChildNodes)
			{
				if (!meshNode.HasChildNodes)
				{
					continue;
				}
				foreach (XmlNode elementNode in meshNode.ChildNodes)
				{
					meshElementList.Add(elementNode.Name);
				}
			}
		}
		
		if (currentElementName == null || currentElementName == string.Empty)
		{
			// If no entry was collected, the list is empty and this index throws
			// ArgumentOutOfRangeException.
			nextElement = meshElementList[0];
		}
		else
		{
			// Wraps around: with [a, b, c], "b" gives "c" and "c" gives "a". An unmatched name
			// leaves the result null. The loop does not stop at a match, so with duplicates the
			// last match decides.
			for (int i = 0, c = meshElementList.Count; i < c; i ++)
			{
				if (meshElementList[i] == currentElementName)
				{
					if (i == c - 1)
					{
						nextElement = meshElementList[0];
					}
					else
					{
						nextElement = meshElementList[i + 1];
					}
				}
			}
		}
		return nextElement;
	}
}
