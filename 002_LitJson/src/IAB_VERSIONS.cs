/// <summary>
/// Version numbers stored as values: VER2 is 2 and VER3 follows at 3.
/// </summary>
public enum IAB_VERSIONS
{
	VER2 = 2,
	VER3
}
