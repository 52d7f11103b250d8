// Stand-in for UnityEngine.SystemLanguage: the device language Application.systemLanguage reports.
namespace UnityEngine
{
	public enum SystemLanguage
	{
		English, Unknown
	}
}
