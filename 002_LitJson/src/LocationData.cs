/// <summary>
/// Position fix with float coordinates and accuracies and a double timestamp.
/// </summary>
public struct LocationData
{
	public float latitude;

	public float longitude;

	public float altitude;

	public float horizontalAccuracy;

	public float verticalAccuracy;

	public double timestamp;
}
