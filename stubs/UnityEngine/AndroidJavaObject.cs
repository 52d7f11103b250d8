// Stand-in for UnityEngine.AndroidJavaObject: a Java object on Android. There is no Java side here: a Java class whose
// plug-in has a stand-in (a C# class of the same full name, e.g. net.hockeyapp.android.CrashManager) answers static
// calls and fields, and the calls on an object of that class, through its static members; every other call does nothing
// and gives back defaults (a Java object asked for is another such empty object).
using System;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		readonly Type standIn;

		public AndroidJavaObject(string className, params object[] args)
		{
			if (!string.IsNullOrEmpty(className))
				standIn = EngineHost.Assemblies().Select(a => a.GetType(className)).FirstOrDefault(t => t != null);
		}

		public void Call(string methodName, params object[] args) { CallStatic<object>(methodName, args); }

		public T Call<T>(string methodName, params object[] args) { return CallStatic<T>(methodName, args); }

		public void CallStatic(string methodName, params object[] args) { CallStatic<object>(methodName, args); }

		public T CallStatic<T>(string methodName, params object[] args)
		{
			MethodInfo m = standIn?.GetMethod(methodName, BindingFlags.Public | BindingFlags.Static);
			return m != null ? (T)m.Invoke(null, args) : Default<T>();
		}

		public T Get<T>(string fieldName) { return Default<T>(); }

		public T GetStatic<T>(string fieldName)
		{
			FieldInfo f = standIn?.GetField(fieldName, BindingFlags.Public | BindingFlags.Static);
			return f != null ? (T)f.GetValue(null) : Default<T>();
		}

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
