/*
 * Holds one item's description, built either from a TItemDesc whose Effects bytes decode as a JSON
 * array of hashtables, or from values passed in directly. The first decoded hashtable becomes
 * attributes and supplies the name and atlas slug, and an optional second becomes
 * secondaryAttributes. The properties give read-only access to the fields, but the hashtables are
 * handed out by reference.
 */
using System;
using System.Collections;
public class ItemDescription
{
	private string name;
	private string slug;
	private string atlasSlug;
	private bool passive;
	private double interval;
	private Hashtable attributes;
	private Hashtable secondaryAttributes;
	/// <summary>
	/// Recomputed from slug through Misc.ToTitleCase on each read.
	/// </summary>
	public String PrefabName
	{
		get
		{
			return Misc.ToTitleCase(slug);
		}
	}
	
	public ItemDescription(TItemDesc tDesc)
	{
		ArrayList ar = (ArrayList)MiniJSON.JsonDecodeFromBinary(tDesc.Effects);
		attributes = ((Hashtable)ar[0]);
		string rawname = (string)attributes["effect"];
		// Keeps the text before the first "Effect", so "FreezeEffect" gives "Freeze". A value
		// without it is kept whole.
		name = rawname.Split(new string[]{"Effect"}, StringSplitOptions.None)[0];
		slug = tDesc.Slug;
		passive = tDesc.Is_passive;
		interval = tDesc.Apply_interval;
		atlasSlug = (string)attributes["atlas_slug"];
		// An absent atlas_slug key gives an empty string rather than null.
		if (atlasSlug == null)
		{
			atlasSlug = string.Empty;
		}		
		// secondaryAttributes stays null when the array has a single element.
		if (ar.Count>1) 
		{
			secondaryAttributes = (Hashtable)ar[1];
		}
	}

	public ItemDescription(string _name, string _slug, string _atlasSlug, bool _passive, double _interval, Hashtable _attributes, Hashtable _secondaryAttributes=null)
	{
		name = _name;
		slug = _slug;
		atlasSlug = _atlasSlug;
		passive = _passive;
		interval = _interval;
		attributes = _attributes;
		secondaryAttributes = _secondaryAttributes;
	}

	public override string ToString()
	{
		return "Name : " + name + "\nSlug : " + slug + "\nAtlas Slug : " + atlasSlug + "\nPassive : " + passive + "\nInterval : " + interval;
	}

	#region Accessors
	public string Name
	{
		get{return name;}
	}
	
	public string Slug
	{
		get{return slug;}
	}
	
	public string AtlasSlug
	{
		get{return atlasSlug;}
	}
	
	public bool Passive
	{
		get{return passive;}
	}
	
	public double Interval
	{
		get{return interval;}
	}
	
	public Hashtable Attributes
	{
		get{return attributes;}
	}
	
	public Hashtable SecondaryAttributes
	{
		get{return secondaryAttributes;}
	}
	#endregion
}
