/*
 * The local settings that Settings.GetLocalSettings reads by reflection: a development build
 * (Release false) that fetches its server list from the game-server stand-in (stubs/GameServer)
 * on this machine. The stand-in takes its default port and list path from ServerListUrl. Its content updates
 * (ResourceManager) are on; the server names their URL (resourceUpdateURL).
 */
public static class LocalSettings
{
	public static bool Release {
		get { return false; }
	}

	public static bool isResourceManagerEnabled {
		get { return true; }
	}

	public static string ServerListUrl {
		get { return "http://127.0.0.1:47780/broker_list"; }
	}
}
