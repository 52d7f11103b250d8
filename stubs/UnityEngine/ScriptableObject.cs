// Stand-in for UnityEngine.ScriptableObject: a data asset of the game's own type, not in the scene.
using System;

namespace UnityEngine
{
	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject { return (T)Activator.CreateInstance(typeof(T), true); }
	}
}
