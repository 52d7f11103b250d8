/// <summary>
/// Same seven anchors as MdotMAdLocation, with identical order and values.
/// </summary>
public enum MdotMAdPosition
{
	TopLeft,
	TopCenter,
	TopRight,
	Centered,
	BottomLeft,
	BottomCenter,
	BottomRight
}
