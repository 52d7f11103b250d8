/// <summary>
/// Turns an integer error code into a localized message string.
/// </summary>
public delegate string LocalizedError(int errorCode);
