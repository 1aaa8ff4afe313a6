// Stand-in for Unity's script attributes and message options: SerializeField, HideInInspector, ExecuteInEditMode, AddComponentMenu, RequireComponent, SendMessageOptions, HideFlags.
using System;

namespace UnityEngine
{
	public sealed class SerializeField : Attribute
	{
	}

	public sealed class HideInInspector : Attribute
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

	/// <summary>AddComponent adds the required component first when the GameObject lacks it.</summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public sealed class RequireComponent : Attribute
	{
		internal readonly Type _type;

		public RequireComponent(Type requiredComponent)
		{
			_type = requiredComponent;
		}
	}

	public enum SendMessageOptions
	{
		RequireReceiver,
		DontRequireReceiver,
	}

	[Flags]
	public enum HideFlags
	{
		HideAndDontSave = 61,
	}
}
