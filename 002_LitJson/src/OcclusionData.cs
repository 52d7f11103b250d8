/*
 * Saves and loads per-character occlusion data as files in an OcclusionData folder beside the
 * project's data folder. Each file holds one XML-serialized OcclusionData, whose jsonData field
 * carries the actual data as JSON. LoadFromFile decodes that JSON into a Hashtable on a new
 * CharacterOcclusionData.
 */
using UnityEngine;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Text;
using System.Collections;

public class OcclusionData 
{
	private const string FOLDER_NAME = "OcclusionData";
	public string jsonData;

	/// <summary>
	/// Builds the folder path from Application.dataPath plus "..", creates the folder if it's
	/// missing, and returns it with a trailing separator so a file name can be appended directly.
	/// </summary>
	public static string OcclusionDataRoot
	{
		get
		{
			string path = Application.dataPath + Path.DirectorySeparatorChar + ".." + Path.DirectorySeparatorChar + FOLDER_NAME;
			if (!Directory.Exists(path))
				Directory.CreateDirectory(path);
			return path + Path.DirectorySeparatorChar;
		}
	}

	public static void StoreToFile(string characterName, OcclusionData data)
	{
		string filePath = OcclusionDataRoot + characterName;
		FileInfo fileInfo = new FileInfo(filePath);
		StreamWriter sw = fileInfo.CreateText();
		string dataString = SerializeObject(data);
		// Written with WriteLine, and LoadFromFile reads back only the first line, so the XML must
		// stay on one line.
		sw.WriteLine(dataString);
		sw.Close();
	}

	/// <summary>
	/// If no file exists for the name, it returns a fresh CharacterOcclusionData with data left
	/// unset.
	/// </summary>
	public static CharacterOcclusionData LoadFromFile(string characterName)
	{
		CharacterOcclusionData newCharacterOcclusionData = ScriptableObject.CreateInstance<CharacterOcclusionData>();
		string filePath = OcclusionDataRoot + characterName;
		if (File.Exists(filePath))
		{
			StreamReader sr = File.OpenText(filePath);
			string fileContents = sr.ReadLine();
			OcclusionData loadedOcclusionData = DeserializeObject(fileContents) as OcclusionData;
			sr.Close();

			var dictionary = MiniJSON.JsonDecode(loadedOcclusionData.jsonData) as Hashtable;
			newCharacterOcclusionData.data = dictionary;
		}
		return newCharacterOcclusionData;		
	}


	#region Serialize / Deserialize Function
	/// <summary>
	/// Serialize an object into an XML string
	/// </summary>
	private static string SerializeObject(object pObject)
	{ 
		string xmlizedString = string.Empty;
		MemoryStream memoryStream = new MemoryStream();
		XmlSerializer xs = new XmlSerializer(typeof(OcclusionData));
		XmlTextWriter xmlTextWriter = new XmlTextWriter(memoryStream, Encoding.UTF8);
		xs.Serialize(xmlTextWriter, pObject);
		// The XML is read back from the writer's underlying memory stream, so the bytes are taken
		// after serialization into that stream has finished.
		memoryStream = (MemoryStream)xmlTextWriter.BaseStream;
		xmlizedString = UTF8ByteArrayToString(memoryStream.ToArray());
		return xmlizedString;
	}
 
	/// <summary>
	/// Reconstruct an object from an XML string
	/// </summary>
	private static object DeserializeObject(string pXmlizedString)
	{ 
		XmlSerializer xs = new XmlSerializer(typeof(OcclusionData));
		MemoryStream memoryStream = new MemoryStream(StringToUTF8ByteArray(pXmlizedString));
		return xs.Deserialize(memoryStream); 
	}
 
	/// <summary>
	/// convert a UTF-8 byte array to a string
	/// </summary>
	private static string UTF8ByteArrayToString(byte[] bytes)
	{ 
		UTF8Encoding encoding = new UTF8Encoding(); 
		string str = encoding.GetString(bytes); return str; 
	}
 
	/// <summary>
	/// convert a string into an UTF-8 byte array
	/// </summary>
	private static byte[] StringToUTF8ByteArray(string pXmlString)
	{ 
		UTF8Encoding encoding = new UTF8Encoding();
		byte[] byteArray = encoding.GetBytes(pXmlString); 
		return byteArray; 
	}
	#endregion
}
