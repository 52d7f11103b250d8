// Stand-in for UnityEngine.AndroidJavaClass: a Java class on Android, for static calls; they do nothing (see AndroidJavaObject).
namespace UnityEngine
{
	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
