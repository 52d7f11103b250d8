// Result code of the push notification register and unregister responses (PN*ResponseMessage.Result_code).
public enum Result
{
	OK
}
