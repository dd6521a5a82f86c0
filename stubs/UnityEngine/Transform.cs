// Stand-in for Unity's engine: Transform, an object's place in the hierarchy with local and world position, rotation and scale.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Vector3 m_LocalPosition = Vector3.zero;
		internal Quaternion m_LocalRotation = Quaternion.identity;
		internal Vector3 m_LocalScale = Vector3.one;
		internal Transform m_Parent;
		internal List<Transform> m_Children = new List<Transform>();

		internal Transform()
		{
		}

		public Vector3 position
		{
			get { return ReferenceEquals( m_Parent, null ) ? m_LocalPosition : m_Parent.TransformPoint( m_LocalPosition ); }
			set { m_LocalPosition = ReferenceEquals( m_Parent, null ) ? value : m_Parent.InverseTransformPoint( value ); }
		}

		public Vector3 localPosition
		{
			get { return m_LocalPosition; }
			set { m_LocalPosition = value; }
		}

		public Quaternion rotation
		{
			get { return ReferenceEquals( m_Parent, null ) ? m_LocalRotation : Quaternion.Multiply( m_Parent.rotation, m_LocalRotation ); }
			set { m_LocalRotation = ReferenceEquals( m_Parent, null ) ? value : Quaternion.Multiply( Quaternion.Inverse( m_Parent.rotation ), value ); }
		}

		public Quaternion localRotation
		{
			get { return m_LocalRotation; }
			set { m_LocalRotation = value; }
		}

		public Vector3 localScale
		{
			get { return m_LocalScale; }
			set { m_LocalScale = value; }
		}

		/// <summary>
		/// This is internal in this stub, while Unity's lossyScale is public.
		/// </summary>
		internal Vector3 lossyScale
		{
			get { return ReferenceEquals( m_Parent, null ) ? m_LocalScale : Vector3.Scale( m_Parent.lossyScale, m_LocalScale ); }
		}

		// Keeps the world position, rotation and scale, as Unity does.
		public Transform parent
		{
			get { return m_Parent; }
			set
			{
				if( ReferenceEquals( value, m_Parent ) )
					return;
				Vector3 p = position;
				Quaternion r = rotation;
				Vector3 s = lossyScale;
				if( !ReferenceEquals( m_Parent, null ) )
					m_Parent.m_Children.Remove( this );
				m_Parent = value;
				if( !ReferenceEquals( value, null ) )
					value.m_Children.Add( this );
				position = p;
				rotation = r;
				m_LocalScale = ReferenceEquals( value, null ) ? s : Vector3.Divide( s, value.lossyScale );
				m_GameObject.UpdateLiveTree();
			}
		}

		public Vector3 right
		{
			get { return Quaternion.RotateVector( rotation, new Vector3( 1f, 0f, 0f ) ); }
			set
			{
				// the shortest turn from +x onto value (half way: (0, -z, y) axis, 1 + x)
				Vector3 to = value.normalized;
				rotation = to.x < -0.99999f ? Quaternion.AngleAxis( 180f, new Vector3( 0f, 0f, 1f ) ) : new Quaternion( 0f, -to.z, to.y, 1f + to.x ).Normalized();
			}
		}

		public Vector3 TransformPoint( Vector3 position )
		{
			Vector3 p = m_LocalPosition + Quaternion.RotateVector( m_LocalRotation, Vector3.Scale( m_LocalScale, position ) );
			return ReferenceEquals( m_Parent, null ) ? p : m_Parent.TransformPoint( p );
		}

		public Vector3 InverseTransformPoint( Vector3 position )
		{
			Vector3 p = ReferenceEquals( m_Parent, null ) ? position : m_Parent.InverseTransformPoint( position );
			return Vector3.Divide( Quaternion.RotateVector( Quaternion.Inverse( m_LocalRotation ), p - m_LocalPosition ), m_LocalScale );
		}

		// A child's name or an "A/B" path, over active and inactive children.
		public Transform Find( string name )
		{
			Transform t = this;
			foreach( string part in name.Split( '/' ) )
			{
				Transform found = null;
				foreach( Transform child in t.m_Children )
				{
					if( child.m_GameObject.m_Name == part )
					{
						found = child;
						break;
					}
				}
				if( ReferenceEquals( found, null ) )
					return null;
				t = found;
			}
			return t;
		}

		public Transform FindChild( string name )
		{
			return Find( name );
		}

		public IEnumerator GetEnumerator()
		{
			return m_Children.ToArray().GetEnumerator();
		}
	}
}
