// Stand-in for UnityEngine.AndroidJavaObject: a Java object on Android. There is no Java side here: calls do nothing
// and give back defaults (a Java object asked for is another such empty object).
using System;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		public AndroidJavaObject(string className, params object[] args) { }

		public void Call(string methodName, params object[] args) { }

		public T Call<T>(string methodName, params object[] args) { return Default<T>(); }

		public void CallStatic(string methodName, params object[] args) { }

		public T CallStatic<T>(string methodName, params object[] args) { return Default<T>(); }

		public T Get<T>(string fieldName) { return Default<T>(); }

		public T GetStatic<T>(string fieldName) { return Default<T>(); }

		public void Set<T>(string fieldName, T val) { }

		public void SetStatic<T>(string fieldName, T val) { }

		public void Dispose() { }

		static T Default<T>()
		{
			if (typeof(T) == typeof(AndroidJavaClass))
				return (T)(object)new AndroidJavaClass("");
			return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject("") : default(T);
		}
	}
}
