// Stand-in for Unity's engine: GameObject, a scene object holding a Transform and components (active state, tag, layer, messages, copies).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal static List<GameObject> s_All = new List<GameObject>();	// creation order; destroyed ones are dropped each frame
		// Objects being built (scene builders, prefabs, Instantiate) get no messages until their scope ends.
		internal static List<List<GameObject>> s_Scopes = new List<List<GameObject>>();

		internal List<Component> m_Components = new List<Component>();
		internal bool m_ActiveSelf = true;
		internal bool m_IsAsset;
		internal bool m_Building;
		internal bool m_Dying;
		string m_Tag = "Untagged";
		int m_Layer;
		Transform m_Transform;

		public GameObject( string name )
		{
			m_Name = name;
			m_Transform = new Transform();
			m_Transform.m_GameObject = this;
			m_Components.Add( m_Transform );
			s_All.Add( this );
			if( s_Scopes.Count > 0 )
			{
				m_Building = true;
				s_Scopes[s_Scopes.Count - 1].Add( this );
			}
		}

		// Unity 4: reads activeInHierarchy, setting it activates or deactivates this object.
		public bool active
		{
			get { return activeInHierarchy; }
			set
			{
				if( m_ActiveSelf == value )
					return;
				m_ActiveSelf = value;
				UpdateLiveTree();
			}
		}

		internal bool activeInHierarchy
		{
			get
			{
				Transform parent = m_Transform.m_Parent;
				return m_ActiveSelf && ( ReferenceEquals( parent, null ) || parent.m_GameObject.activeInHierarchy );
			}
		}

		// In the scene: active, not an asset, not destroyed. Live: also not being built, so it gets messages.
		internal bool inScene { get { return !m_Destroyed && !m_Dying && !m_IsAsset && activeInHierarchy; } }
		internal bool live { get { return !m_Building && inScene; } }

		public Transform transform { get { return m_Transform; } }

		/// <summary>
		/// Any string is stored here, unlike Unity, which gives an error when the tag is not
		/// defined in the project's tag list.
		/// </summary>
		public string tag
		{
			get { return m_Tag; }
			set { m_Tag = value; }
		}

		/// <summary>
		/// There is no range check here: Unity allows only layers 0 to 31 and logs an error for
		/// others, while this stub stores any int.
		/// </summary>
		public int layer
		{
			get { return m_Layer; }
			set { m_Layer = value; }
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }

		public T GetComponent<T>() where T : Component
		{
			foreach( Component c in m_Components )
				if( c is T )
					return (T)c;
			return null;
		}

		internal Component GetComponentOf( Type type )
		{
			foreach( Component c in m_Components )
				if( type.IsInstanceOfType( c ) )
					return c;
			return null;
		}

		// Components of T here and, with children, in active children depth first.
		internal void Collect<T>( List<T> found, bool children ) where T : Component
		{
			if( children && !activeInHierarchy )
				return;
			foreach( Component c in m_Components )
				if( c is T )
					found.Add( (T)c );
			if( children )
				foreach( Transform child in m_Transform.m_Children )
					child.m_GameObject.Collect( found, true );
		}

		// [RequireComponent] types first (not the ones Unity cannot add: abstract ones, the Collider and Renderer bases);
		// Awake and OnEnable at once unless this object is being built.
		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponentOf( typeof( T ) );
		}

		internal Component AddComponentOf( Type type )
		{
			foreach( RequireComponent required in type.GetCustomAttributes( typeof( RequireComponent ), true ) )
				foreach( Type t in new Type[] { required.m_Type0, required.m_Type1 } )
					if( t != null && !t.IsAbstract && t != typeof( Collider ) && t != typeof( Renderer ) && GetComponentOf( t ) == null )
						AddComponentOf( t );
			Component c = Attach( type );
			if( !m_Building )
				c.UpdateLive();
			return c;
		}

		Component Attach( Type type )
		{
			Component c = (Component)Activator.CreateInstance( type, true );
			c.m_GameObject = this;
			m_Components.Add( c );
			if( c is MonoBehaviour )
				MonoBehaviour.s_All.Add( (MonoBehaviour)c );
			return c;
		}

		/// <summary>
		/// A missing receiver passes silently here, unlike Unity, whose default RequireReceiver
		/// option logs an error when no component on the object has the method.
		/// </summary>
		public void SendMessage( string methodName )
		{
			Dispatch( methodName, null, false );
		}

		public void SendMessage( string methodName, object value )
		{
			Dispatch( methodName, value, true );
		}

		// Every component's method of that name, private or public; none is fine. Inactive objects get nothing.
		internal void Dispatch( string methodName, object value, bool hasValue )
		{
			if( m_Destroyed || !activeInHierarchy )
				return;
			foreach( Component c in m_Components.ToArray() )
				if( !c.m_Destroyed )
					EngineHost.Send( c, methodName, value, hasValue );
		}

		// A name, "A/B" (B under A) or "/A/B" (A a root); active scene objects only.
		public static GameObject Find( string name )
		{
			bool rooted = name.StartsWith( "/" );
			string[] parts = name.Trim( '/' ).Split( '/' );
			foreach( GameObject go in s_All )
			{
				if( go.m_Name != parts[parts.Length - 1] || !go.inScene )
					continue;
				Transform t = go.m_Transform;
				int i = parts.Length - 2;
				for( ; i >= 0; i-- )
				{
					t = t.m_Parent;
					if( ReferenceEquals( t, null ) || t.m_GameObject.m_Name != parts[i] )
						break;
				}
				if( i < 0 && ( !rooted || ReferenceEquals( t.m_Parent, null ) ) )
					return go;
			}
			return null;
		}

		/// <summary>
		/// An undefined tag just gives null here, while Unity throws for a tag that is not in its
		/// tag list.
		/// </summary>
		public static GameObject FindGameObjectWithTag( string tag )
		{
			foreach( GameObject go in s_All )
				if( go.m_Tag == tag && go.inScene )
					return go;
			return null;
		}

		/// <summary>
		/// An undefined tag gives an empty array here, where Unity throws.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag( string tag )
		{
			List<GameObject> found = new List<GameObject>();
			foreach( GameObject go in s_All )
				if( go.m_Tag == tag && go.inScene )
					found.Add( go );
			return found.ToArray();
		}

		internal void UpdateLiveTree()
		{
			UpdateLiveSelf();
			foreach( Transform child in m_Transform.m_Children.ToArray() )
				child.m_GameObject.UpdateLiveTree();
		}

		internal void UpdateLiveSelf()
		{
			foreach( Component c in m_Components.ToArray() )
				if( !c.m_Destroyed )
					c.UpdateLive();
		}

		// OnDisable where running, OnDestroy where awoken, over the whole subtree; then it leaves its parent.
		internal void DestroyNow()
		{
			if( m_Dying )
				return;
			SetDying();
			UpdateLiveTree();
			SendDestroy();
			Transform parent = m_Transform.m_Parent;
			if( !ReferenceEquals( parent, null ) )
			{
				parent.m_Children.Remove( m_Transform );
				m_Transform.m_Parent = null;
			}
		}

		void SetDying()
		{
			m_Dying = true;
			foreach( Transform child in m_Transform.m_Children )
				child.m_GameObject.SetDying();
		}

		void SendDestroy()
		{
			foreach( Component c in m_Components.ToArray() )
			{
				if( c.m_Destroyed )
					continue;
				c.m_Dying = true;
				if( c.m_Awoken )
					EngineHost.Send( c, "OnDestroy" );
				c.m_Destroyed = true;
			}
			foreach( Transform child in m_Transform.m_Children.ToArray() )
				child.m_GameObject.SendDestroy();
			m_Destroyed = true;
		}

		internal static void BeginScope()
		{
			s_Scopes.Add( new List<GameObject>() );
		}

		// Ends the innermost scope: an asset scope marks its objects as assets; else, outside any scope, each new
		// object in creation order gets Awake then OnEnable per component (an inactive one waits until it is activated).
		internal static void EndScope( bool asset )
		{
			List<GameObject> built = s_Scopes[s_Scopes.Count - 1];
			s_Scopes.RemoveAt( s_Scopes.Count - 1 );
			if( asset )
			{
				foreach( GameObject go in built )
				{
					go.m_IsAsset = true;
					go.m_Building = false;
				}
			}
			else if( s_Scopes.Count > 0 )
				s_Scopes[s_Scopes.Count - 1].AddRange( built );
			else
			{
				foreach( GameObject go in built )
				{
					go.m_Building = false;
					if( !go.m_Destroyed )
						go.UpdateLiveSelf();
				}
			}
		}

		#region Instantiate

		internal static GameObject Clone( GameObject original, Dictionary<Object, Object> map )
		{
			List<Component> originals = new List<Component>();
			GameObject copy;
			BeginScope();
			try
			{
				copy = CopyTree( original, null, map, originals );
				foreach( Component c in originals )
					CopyFields( c, (Component)map[c], map );
				copy.m_Name = original.m_Name + "(Clone)";
				copy.m_Transform.m_LocalPosition = original.m_Transform.position;
				copy.m_Transform.m_LocalRotation = original.m_Transform.rotation;
			}
			finally
			{
				EndScope( false );
			}
			return copy;
		}

		static GameObject CopyTree( GameObject original, Transform parent, Dictionary<Object, Object> map, List<Component> originals )
		{
			GameObject copy = new GameObject( original.m_Name );
			copy.m_Tag = original.m_Tag;
			copy.m_Layer = original.m_Layer;
			copy.m_ActiveSelf = original.m_ActiveSelf;
			map[original] = copy;
			map[original.m_Transform] = copy.m_Transform;
			Transform t = copy.m_Transform;
			t.m_LocalPosition = original.m_Transform.m_LocalPosition;
			t.m_LocalRotation = original.m_Transform.m_LocalRotation;
			t.m_LocalScale = original.m_Transform.m_LocalScale;
			if( !ReferenceEquals( parent, null ) )
			{
				t.m_Parent = parent;
				parent.m_Children.Add( t );
			}
			foreach( Component c in original.m_Components )
			{
				if( c is Transform || c.m_Destroyed )
					continue;
				map[c] = copy.Attach( c.GetType() );
				originals.Add( c );
			}
			foreach( Transform child in original.m_Transform.m_Children )
				CopyTree( child.m_GameObject, t, map, originals );
			return copy;
		}

		static Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();
		static Dictionary<Type, bool> s_Serializable = new Dictionary<Type, bool>();

		static void CopyFields( Component from, Component to, Dictionary<Object, Object> map )
		{
			if( from is Behaviour )
				( (Behaviour)to ).m_Enabled = ( (Behaviour)from ).m_Enabled;
			foreach( FieldInfo f in SerializedFields( from.GetType() ) )
				f.SetValue( to, CopyValue( f.GetValue( from ), map, 0 ) );
		}

		// Scripts: public or [SerializeField] fields of types Unity serializes. Engine components: all such fields.
		static FieldInfo[] SerializedFields( Type type )
		{
			FieldInfo[] fields;
			if( s_Fields.TryGetValue( type, out fields ) )
				return fields;
			List<FieldInfo> list = new List<FieldInfo>();
			for( Type t = type; t != typeof( MonoBehaviour ) && t != typeof( Behaviour ) && t != typeof( Component ) && t != typeof( Object ) && t != typeof( object ); t = t.BaseType )
			{
				bool engine = t.Assembly == typeof( Object ).Assembly;
				foreach( FieldInfo f in t.GetFields( BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly ) )
				{
					if( ( engine || f.IsPublic || f.IsDefined( typeof( SerializeField ), false ) ) && !f.IsDefined( typeof( NonSerializedAttribute ), false ) && !f.IsInitOnly && IsSerializable( f.FieldType ) )
						list.Add( f );
				}
			}
			fields = list.ToArray();
			s_Fields[type] = fields;
			return fields;
		}

		/// <summary>
		/// This check is wider than Unity's: every struct counts, even without [Serializable], and
		/// nested collections such as int[][] or List&lt;List&lt;int&gt;&gt; pass, though Unity's
		/// serializer skips them.
		/// </summary>
		static bool IsSerializable( Type type )
		{
			bool result;
			if( s_Serializable.TryGetValue( type, out result ) )
				return result;
			if( typeof( Delegate ).IsAssignableFrom( type ) )
				result = false;
			else if( type.IsValueType || type == typeof( string ) || typeof( Object ).IsAssignableFrom( type ) )
				result = true;
			else if( type.IsArray )
				result = type.GetArrayRank() == 1 && IsSerializable( type.GetElementType() );
			else if( type.IsGenericType && type.GetGenericTypeDefinition() == typeof( List<> ) )
				result = IsSerializable( type.GetGenericArguments()[0] );
			else
				result = type.IsClass && !type.IsAbstract && !type.IsGenericType && type.IsDefined( typeof( SerializableAttribute ), false ) && type.Assembly != typeof( object ).Assembly;
			s_Serializable[type] = result;
			return result;
		}

		// References into the copied hierarchy point into the copy; arrays, lists and [Serializable] classes are copied.
		static object CopyValue( object value, Dictionary<Object, Object> map, int depth )
		{
			if( value == null || value.GetType().IsValueType || value is string )
				return value;
			Object o = value as Object;
			if( !ReferenceEquals( o, null ) )
			{
				Object mapped;
				return map.TryGetValue( o, out mapped ) ? mapped : o;
			}
			if( value is Array )
			{
				Array array = (Array)( (Array)value ).Clone();
				for( int i = 0; i < array.Length; i++ )
					array.SetValue( CopyValue( array.GetValue( i ), map, depth ), i );
				return array;
			}
			if( value is IList )
			{
				IList list = (IList)Activator.CreateInstance( value.GetType() );
				foreach( object item in (IList)value )
					list.Add( CopyValue( item, map, depth ) );
				return list;
			}
			if( depth >= 7 )
				return null;
			Type type = value.GetType();
			object copy = type.GetConstructor( BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null ) != null
				? Activator.CreateInstance( type, true ) : RuntimeHelpers.GetUninitializedObject( type );
			foreach( FieldInfo f in SerializedFields( type ) )
				f.SetValue( copy, CopyValue( f.GetValue( value ), map, depth + 1 ) );
			return copy;
		}

		#endregion
	}
}
