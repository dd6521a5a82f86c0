// Stand-in for Unity's engine: Component (a part of a GameObject) and Behaviour (a component that can be switched on and off).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject m_GameObject;
		internal bool m_Awoken;
		internal bool m_Running;	// OnEnable sent, OnDisable not yet
		internal bool m_Dying;

		/// <summary>
		/// Nothing here checks whether the component was destroyed, so a destroyed component still
		/// answers; Unity throws a MissingReferenceException when you read transform or gameObject
		/// from a destroyed component.
		/// </summary>
		public Transform transform { get { return m_GameObject.transform; } }
		public GameObject gameObject { get { return m_GameObject; } }

		public string tag
		{
			get { return m_GameObject.tag; }
			set { m_GameObject.tag = value; }
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }

		public T GetComponent<T>() where T : Component
		{
			return m_GameObject.GetComponent<T>();
		}

		public Component GetComponent( Type type )
		{
			return m_GameObject.GetComponentOf( type );
		}

		public T[] GetComponents<T>() where T : Component
		{
			List<T> found = new List<T>();
			m_GameObject.Collect( found, false );
			return found.ToArray();
		}

		// Depth first over active GameObjects only (Unity 4).
		public T GetComponentInChildren<T>() where T : Component
		{
			return FindInChildren<T>( m_GameObject );
		}

		// Active GameObjects only (Unity 4, no includeInactive).
		public T[] GetComponentsInChildren<T>() where T : Component
		{
			List<T> found = new List<T>();
			m_GameObject.Collect( found, true );
			return found.ToArray();
		}

		static T FindInChildren<T>( GameObject go ) where T : Component
		{
			if( !go.activeInHierarchy )
				return null;
			T found = go.GetComponent<T>();
			foreach( Transform child in go.transform.m_Children )
			{
				if( !ReferenceEquals( found, null ) )
					break;
				found = FindInChildren<T>( child.m_GameObject );
			}
			return found;
		}

		// Sends Awake / OnEnable / OnDisable as this component's state now asks; leaving the scene stops its coroutines.
		internal void UpdateLive()
		{
			bool live = m_GameObject.live && !m_Dying && !m_Destroyed;
			if( live && !m_Awoken )
			{
				m_Awoken = true;
				EngineHost.Send( this, "Awake" );
				live = m_GameObject.live && !m_Dying && !m_Destroyed;
			}
			Behaviour behaviour = this as Behaviour;
			bool run = live && ( ReferenceEquals( behaviour, null ) || behaviour.m_Enabled );
			if( run && !m_Running )
			{
				m_Running = true;
				EngineHost.Send( this, "OnEnable" );
			}
			else if( !run && m_Running )
			{
				m_Running = false;
				EngineHost.Send( this, "OnDisable" );
			}
			if( !live && this is MonoBehaviour )
				Coroutine.Stop( (MonoBehaviour)this );
		}

		internal void DestroyNow()
		{
			if( this is Transform )
			{
				Debug.LogError( "Can't destroy the Transform of '" + name + "': destroy the GameObject instead." );
				return;
			}
			m_Dying = true;
			UpdateLive();
			if( m_Awoken )
				EngineHost.Send( this, "OnDestroy" );
			m_GameObject.m_Components.Remove( this );
			m_Destroyed = true;
		}
	}

	public class Behaviour : Component
	{
		internal bool m_Enabled = true;

		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				if( m_Enabled == value )
					return;
				m_Enabled = value;
				UpdateLive();
			}
		}
	}
}
