/*
 * Settings kept for the testing tools: under TESTING_TOOLS_URLS the player preferences hold the
 * server-list addresses (";"-separated) that a test build asks instead of the release one.
 */
public static class GenericTestingTools
{
	public const string TESTING_TOOLS_URLS = "TESTING_TOOLS_URLS";
}
