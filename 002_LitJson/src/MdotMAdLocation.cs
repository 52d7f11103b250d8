/// <summary>
/// Seven screen anchors: four corners, top and bottom centres, and the centre.
/// </summary>
public enum MdotMAdLocation
{
	TopLeft,
	TopCenter,
	TopRight,
	Centered,
	BottomLeft,
	BottomCenter,
	BottomRight
}
