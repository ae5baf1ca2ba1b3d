// Stand-in for Unity's script attributes: SerializeField, RequireComponent, ExecuteInEditMode.
using System;

namespace UnityEngine
{
	/// <summary>
	/// Marks a non-public field as serialized (filled from scene and prefab files).
	/// </summary>
	[AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
	public sealed class SerializeField : Attribute
	{
	}

	/// <summary>
	/// Names a component type that a behaviour needs on the same object.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, Inherited = true, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		/// <summary>The required component type (Unity's field name).</summary>
		public Type m_Type0;

		/// <summary>Requires one component type.</summary>
		public RequireComponent(Type requiredComponent)
		{
			m_Type0 = requiredComponent;
		}
	}

	/// <summary>
	/// Makes a behaviour run in the editor too; nothing to do here.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = false)]
	public sealed class ExecuteInEditMode : Attribute
	{
	}
}
