// Stand-in for Unity's engine: Object, the base of scene objects and assets (a destroyed one == null and is false in if (obj)).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		// Objects that are neither GameObjects nor components (materials, textures, meshes…), for FindSceneObjectsOfType.
		internal static List<WeakReference<Object>> s_Assets = new List<WeakReference<Object>>();
		internal static List<Object> s_PendingDestroy = new List<Object>();

		internal string m_Name = "";
		internal bool m_Destroyed;
		bool m_DestroyPending;

		public Object()
		{
			if( !( this is GameObject ) && !( this is Component ) )
				AddAsset( this );
		}

		static int s_PruneAt = 1024;

		static void AddAsset( Object asset )
		{
			if( s_Assets.Count >= s_PruneAt )
			{
				PruneAssets();
				s_PruneAt = Math.Max( 1024, s_Assets.Count * 2 );
			}
			s_Assets.Add( new WeakReference<Object>( asset ) );
		}

		static void PruneAssets()
		{
			s_Assets.RemoveAll( w => { Object o; return !w.TryGetTarget( out o ) || o.m_Destroyed; } );
		}

		public string name
		{
			get
			{
				Component c = this as Component;
				return !ReferenceEquals( c, null ) ? c.m_GameObject.m_Name : m_Name;
			}
			set
			{
				Component c = this as Component;
				if( !ReferenceEquals( c, null ) )
					c.m_GameObject.m_Name = value;
				else
					m_Name = value;
			}
		}

		// Takes effect at the end of the frame.
		public static void Destroy( Object obj )
		{
			if( IsNull( obj ) || obj.m_DestroyPending )
				return;
			obj.m_DestroyPending = true;
			s_PendingDestroy.Add( obj );
		}

		public static void DestroyImmediate( Object obj )
		{
			if( IsNull( obj ) )
				return;
			if( obj is GameObject )
				( (GameObject)obj ).DestroyNow();
			else if( obj is Component )
				( (Component)obj ).DestroyNow();
			else
				obj.m_Destroyed = true;
		}

		internal static void DestroyPending()
		{
			// OnDestroy may queue more: they go in this same pass
			for( int i = 0; i < s_PendingDestroy.Count; i++ )
				DestroyImmediate( s_PendingDestroy[i] );
			s_PendingDestroy.Clear();
		}

		// A deep copy of a GameObject (or of a component's GameObject, answering the copied component), live at once.
		public static Object Instantiate( Object original )
		{
			if( IsNull( original ) )
				throw new ArgumentException( "The thing you want to instantiate is null." );
			Component component = original as Component;
			GameObject go = !ReferenceEquals( component, null ) ? component.m_GameObject : original as GameObject;
			if( ReferenceEquals( go, null ) )
			{
				Object copy = (Object)original.MemberwiseClone();
				copy.m_Name = original.m_Name + "(Clone)";
				copy.m_DestroyPending = false;
				AddAsset( copy );
				return copy;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>( ReferenceEqualityComparer.Instance );
			GameObject clone = GameObject.Clone( go, map );
			return !ReferenceEquals( component, null ) ? map[component] : clone;
		}

		// Live GameObjects or components of that type, or loaded assets of that type.
		public static Object[] FindSceneObjectsOfType( Type type )
		{
			List<Object> found = new List<Object>();
			if( type == typeof( GameObject ) )
			{
				foreach( GameObject go in GameObject.s_All )
					if( go.inScene )
						found.Add( go );
			}
			else if( typeof( Component ).IsAssignableFrom( type ) )
			{
				foreach( Component c in FindLive<Component>() )
					if( type.IsInstanceOfType( c ) )
						found.Add( c );
			}
			else
			{
				PruneAssets();
				foreach( WeakReference<Object> w in s_Assets )
				{
					Object o;
					if( w.TryGetTarget( out o ) && type.IsInstanceOfType( o ) )
						found.Add( o );
				}
			}
			return found.ToArray();
		}

		// Components of T on GameObjects active in the scene (not destroyed, not assets), in creation order.
		internal static List<T> FindLive<T>() where T : Component
		{
			List<T> found = new List<T>();
			foreach( GameObject go in GameObject.s_All )
			{
				if( !go.inScene )
					continue;
				foreach( Component c in go.m_Components )
				{
					if( c is T && !c.m_Destroyed )
						found.Add( (T)c );
				}
			}
			return found;
		}

		internal static bool IsNull( Object o )
		{
			return ReferenceEquals( o, null ) || o.m_Destroyed;
		}

		public static implicit operator bool( Object exists )
		{
			return !IsNull( exists );
		}

		public static bool operator ==( Object x, Object y )
		{
			bool xNull = IsNull( x ), yNull = IsNull( y );
			if( xNull || yNull )
				return xNull && yNull;
			return ReferenceEquals( x, y );
		}

		public static bool operator !=( Object x, Object y )
		{
			return !( x == y );
		}

		public override bool Equals( object other )
		{
			if( other != null && !( other is Object ) )
				return false;
			return this == (Object)other;
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public override string ToString()
		{
			return m_Destroyed ? "null" : name + " (" + GetType().FullName + ")";
		}
	}
}
