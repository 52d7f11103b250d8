/*
 * Reads the slug and color attributes from an XML node; an absent attribute leaves its property
 * null.
 */
using System.Xml;

public class StoreColorInfo 
{
	public StoreColorInfo(XmlNode colorNode)
	{
	    slug = colorNode.Attributes["slug"] == null ? null : colorNode.Attributes["slug"].Value;
	    color = colorNode.Attributes["color"] == null ? null : colorNode.Attributes["color"].Value;
	}
	
	public string slug { get; private set; }
	public string color { get; private set; }
}
