// Stand-in for Unity's engine: the attributes that scripts put on their classes and fields.
using System;

namespace UnityEngine
{
	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu( string menuName )
		{
		}
	}

	public sealed class ExecuteInEditMode : Attribute
	{
	}

	public sealed class HideInInspector : Attribute
	{
	}

	// AddComponent adds these types first when the GameObject has none.
	[AttributeUsage( AttributeTargets.Class, AllowMultiple = true, Inherited = true )]
	public sealed class RequireComponent : Attribute
	{
		internal Type m_Type0;
		internal Type m_Type1;

		public RequireComponent( Type requiredComponent )
		{
			m_Type0 = requiredComponent;
		}

		public RequireComponent( Type requiredComponent, Type requiredComponent2 )
		{
			m_Type0 = requiredComponent;
			m_Type1 = requiredComponent2;
		}
	}

	public sealed class SerializeField : Attribute
	{
	}
}
