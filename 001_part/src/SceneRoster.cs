/*
 * Names of the game's levels, as loaded by HNSceneManager and kept in AppController.currentLevel.
 */
public static class SceneRoster
{
	public const string SaloonScene = "SaloonScene";
	public const string WildcatScene = "WildcatScene";
}
