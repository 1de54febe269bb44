// Stand-in for the Unity engine (headless): the attributes scripts put on classes and fields.
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0;

		public RequireComponent(Type requiredComponent)
		{
			m_Type0 = requiredComponent;
		}
	}
}

namespace UnityEngine.SceneManagement
{
	// Imported by the game, nothing in it is used.
	internal static class NamespaceMarker
	{
	}
}

namespace UnityEngine.EventSystems
{
	// Imported by the game, nothing in it is used.
	internal static class NamespaceMarker
	{
	}
}
