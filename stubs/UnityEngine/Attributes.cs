// Stand-in for the UnityEngine attributes the game puts on its scripts and fields (markers for the editor; RequireComponent names the component it needs).
using System;

namespace UnityEngine
{
	public sealed class HideInInspector : Attribute
	{
	}

	public sealed class SerializeField : Attribute
	{
	}

	public sealed class ExecuteInEditMode : Attribute
	{
	}

	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName)
		{
		}
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public RequireComponent(Type requiredComponent)
		{
			m_Type0 = requiredComponent;
		}

		public Type m_Type0;
	}
}
