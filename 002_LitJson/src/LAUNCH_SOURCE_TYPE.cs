// Where the app was launched from, sent as an int with sign-in and sign-up (Launch_source).
public enum LAUNCH_SOURCE_TYPE
{
	NATIVE
}
