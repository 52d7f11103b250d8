/*
 * Loads four store XML files in sequence through FileLoader coroutines: items, the localised item
 * strings, cloths and clothes gangs. Each success callback starts the next read, and the last one
 * builds StoreInfo. Each path ends in Terminate, which passes storeInfo to the callback and then
 * removes the component. storeInfo is still null when any file failed. Callers use
 * InitializeStoreInfo to add the component and set the callback.
 */
using UnityEngine;
using System;
using System.Xml;

public class StoreInfoInitializer : MonoBehaviour
{
	private XmlDocument itemsXml;
	private XmlDocument stringsXml;
	private XmlDocument clothsXml;
	private XmlDocument clothesGangsXml;
	
	private Action<StoreInfo> callback;
	/// <summary>
	/// Stays null unless all four files load, and Terminate passes it on as it is.
	/// </summary>
	private StoreInfo storeInfo = null;
	
	private void Start()
	{
		HNDebug.Log("[StoreInfoInitializer Start]");
		LoadItemsXml();
	}
	
	private void LoadItemsXml()
	{
		HNDebug.Log("[StoreInfoInitializer LoadItemsXml]");
		StartCoroutine(FileLoader.ReadFileContext("StoreItems", "items.xml", ReadItemsXmlCallback, ReadItemsXmlErrback));
	}
	
	private void ReadItemsXmlCallback(string xmlContent)
	{
		HNDebug.Log("[StoreInfoInitializer ReadItemsXmlCallback]");
		
		itemsXml = new XmlDocument();
		itemsXml.LoadXml(xmlContent);
		
		HNDebug.Log("Current language: " + HNLocalizationUtils.GetCurrentLanguage());
		// For English, for example, the name becomes item_strings_English.xml.
		StartCoroutine(FileLoader.ReadFileContext("StoreItems", string.Format("item_strings_{0}.xml", HNLocalizationUtils.GetCurrentLanguage()), ReadItemStringsXmlCallback, ReadItemStringsXmlErrback));
	}
	
	private void ReadItemsXmlErrback(string error)
	{
		// Each errback reports a different progress value, 120 to 123, before terminating.
		LoadingProgress.SetProgress (120);
		HNDebug.Log("Unexcepted error when reading items.xml: " + error);
		Terminate();
	}
	
	private void ReadItemStringsXmlCallback(string xmlContent)
	{
		HNDebug.Log("[StoreInfoInitializer ReadItemStringsXmlCallback]");
		stringsXml = new XmlDocument();
		stringsXml.LoadXml(xmlContent);
		StartCoroutine(FileLoader.ReadFileContext("StoreItems", "cloths.xml", ReadClothsXmlCallback, ReadClothsXmlErrback));
	}
	
	private void ReadItemStringsXmlErrback(string error)
	{
		LoadingProgress.SetProgress (121);
		// A missing localised file falls back to English once. The retry reuses the normal
		// callback, so the chain continues. A second failure terminates.
		if (HNLocalizationUtils.GetCurrentLanguage() != "English")
		{
			StartCoroutine(FileLoader.ReadFileContext("StoreItems", "item_strings_English.xml", ReadItemStringsXmlCallback, e => { HNDebug.Log("Unexcepted error when reading items strings: " + e); Terminate(); }));
		}
		else
		{
			HNDebug.Log("Unexcepted error when reading items strings: " + error);
			Terminate();
		}
	}
	
	private void ReadClothsXmlCallback(string xmlContent)
	{
		HNDebug.Log("[StoreInfoInitializer ReadClothsXmlCallback]");
		
		clothsXml = new XmlDocument();
		clothsXml.LoadXml(xmlContent);

		StartCoroutine(FileLoader.ReadFileContext("StoreItems", "clothesgangs.xml", ReadClothesGangsXmlCallback, ReadClothesGangsXmlErrback));
	}

	private void ReadClothesGangsXmlCallback(string xmlContent)
	{
		HNDebug.Log("[StoreInfoInitializer ReadClothesGangsXmlCallback]");
		
		clothesGangsXml = new XmlDocument();
		clothesGangsXml.LoadXml(xmlContent);
		
		storeInfo = new StoreInfo(itemsXml, stringsXml, clothsXml, clothesGangsXml);
		Terminate();
	}
	
	private void ReadClothsXmlErrback(string error)
	{
		LoadingProgress.SetProgress (122);
		HNDebug.Log("Unexcepted error when reading cloths.xml: " + error);
		Terminate();
	}
	
	private void ReadClothesGangsXmlErrback(string error)
	{
		LoadingProgress.SetProgress (123);
		HNDebug.Log("Unexcepted error when reading cloths.xml: " + error);
		Terminate();
	}

	
	private void Terminate()
	{
		HNDebug.Log("[StoreInfoInitializer Terminate] callback = " + callback);
		if (callback != null)
		{
			callback(storeInfo);
		}
		// Removes only this component and leaves the GameObject in place.
		Destroy(this);
	}

	public static void InitializeStoreInfo(GameObject attachedObj, Action<StoreInfo> callback)
	{
		// Start runs after AddComponent returns, so the callback is assigned before the first read
		// begins.
		StoreInfoInitializer storeInfoInitializer = attachedObj.AddComponent<StoreInfoInitializer>();
		storeInfoInitializer.callback = callback;
	}

}
