// Stand-in for Unity's engine: Camera, an orthographic view of the scene (it draws nothing).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		float m_OrthographicSize = 5f;
		float m_Aspect;
		bool m_AspectSet;

		public float orthographicSize { get { return m_OrthographicSize; } set { m_OrthographicSize = value; } }

		// width / height of the screen unless a script set it
		public float aspect
		{
			get { return m_AspectSet ? m_Aspect : (float)Screen.s_Width / Screen.s_Height; }
			set { m_Aspect = value; m_AspectSet = true; }
		}

		[System.Obsolete]
		public static Camera mainCamera { get { return FindMain(); } }

		internal static Camera FindMain()
		{
			List<Camera> cameras = FindLive<Camera>();
			for( int i = 0; i < cameras.Count; i++ )
			{
				if( cameras[i].enabled && cameras[i].gameObject.tag == "MainCamera" )
					return cameras[i];
			}
			return null;
		}

		// Screen pixels (0,0 bottom left) and z = distance in front of the camera -> world point.
		public Vector3 ScreenToWorldPoint( Vector3 position )
		{
			float halfHeight = m_OrthographicSize;
			float halfWidth = m_OrthographicSize * aspect;
			Vector3 local = new Vector3( ( position.x / Screen.s_Width * 2f - 1f ) * halfWidth, ( position.y / Screen.s_Height * 2f - 1f ) * halfHeight, position.z );
			return transform.position + Quaternion.RotateVector( transform.rotation, local );
		}

		internal Vector3 WorldToScreenPoint( Vector3 position )
		{
			Vector3 local = Quaternion.RotateVector( Quaternion.Inverse( transform.rotation ), position - transform.position );
			float halfHeight = m_OrthographicSize;
			float halfWidth = m_OrthographicSize * aspect;
			return new Vector3( ( local.x / halfWidth + 1f ) * 0.5f * Screen.s_Width, ( local.y / halfHeight + 1f ) * 0.5f * Screen.s_Height, local.z );
		}

		public Ray ScreenPointToRay( Vector3 position )
		{
			Vector3 origin = ScreenToWorldPoint( new Vector3( position.x, position.y, 0f ) );
			return new Ray( origin, Quaternion.RotateVector( transform.rotation, new Vector3( 0f, 0f, 1f ) ) );
		}

		// The world box the camera sees (all depths).
		internal Bounds viewBounds
		{
			get
			{
				Vector3 a = ScreenToWorldPoint( new Vector3( 0f, 0f, 0f ) );
				Vector3 b = ScreenToWorldPoint( new Vector3( Screen.s_Width, Screen.s_Height, 0f ) );
				Bounds view = Bounds.FromMinMax( Vector3.Min( a, b ), Vector3.Max( a, b ) );
				view.extents = new Vector3( view.extents.x, view.extents.y, float.MaxValue );
				return view;
			}
		}
	}
}
