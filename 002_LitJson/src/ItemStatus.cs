/// <summary>
/// Three item states: available, casting, or marked for destruction.
/// </summary>
public enum ItemStatus
{
	AVAILABLE,
	CASTING,
	TO_DESTROY
}
