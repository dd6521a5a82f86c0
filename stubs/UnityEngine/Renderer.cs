// Stand-in for Unity's engine: Renderer, MeshRenderer, Material, Mesh, MeshFilter, Texture, Texture2D (nothing is drawn; they hold their values).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		static List<Renderer> s_Visible = new List<Renderer>();

		bool m_Enabled = true;
		Material m_Material;

		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
		public Material sharedMaterial { get { return m_Material; } set { m_Material = value; } }
		// one material for both: the stand-in makes no per-renderer copy
		public Material material { get { return m_Material; } set { m_Material = value; } }

		// the MeshFilter's mesh bounds in world space, else a 1x1x1 box at the position, scaled
		internal Bounds worldBounds
		{
			get
			{
				MeshFilter filter = GetComponent<MeshFilter>();
				if( filter != null && filter.sharedMesh != null )
					return filter.sharedMesh.bounds.Transformed( transform.TransformPoint );
				return new Bounds( transform.position, Vector3.Abs( transform.lossyScale ) );
			}
		}

		// After Update and the coroutines: OnBecameVisible / OnBecameInvisible when an enabled renderer enters / leaves the main camera's view.
		internal static void UpdateVisibility()
		{
			// Only the main camera counts, and its view is a box, whereas Unity sends these
			// messages when any camera, the scene view included, starts or stops seeing the
			// renderer.
			Camera main = Camera.FindMain();
			Bounds view = main != null ? main.viewBounds : new Bounds();
			List<Renderer> renderers = FindLive<Renderer>();
			List<Renderer> visible = new List<Renderer>();
			for( int i = 0; i < renderers.Count; i++ )
			{
				if( main != null && renderers[i].m_Enabled && renderers[i].worldBounds.Intersects( view ) )
					visible.Add( renderers[i] );
			}
			HashSet<object> now = new HashSet<object>( visible, ReferenceEqualityComparer.Instance );
			HashSet<object> before = new HashSet<object>( s_Visible, ReferenceEqualityComparer.Instance );
			List<Renderer> previous = s_Visible;
			s_Visible = visible;
			for( int i = 0; i < previous.Count; i++ )
			{
				Renderer r = previous[i];
				if( !now.Contains( r ) && r != null && r.gameObject.activeInHierarchy )
					r.gameObject.SendMessage( "OnBecameInvisible" );
			}
			for( int i = 0; i < visible.Count; i++ )
			{
				Renderer r = visible[i];
				if( !before.Contains( r ) && r != null && r.gameObject.activeInHierarchy )
					r.gameObject.SendMessage( "OnBecameVisible" );
			}
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class Material : Object
	{
		/// <summary>
		/// The shader text is ignored and nothing is built from it, unlike Unity, whose constructor
		/// makes a material from that text.
		/// </summary>
		[System.Obsolete]
		public Material( string contents )
		{
		}
	}

	public class Mesh : Object
	{
		Vector3[] m_Vertices = new Vector3[0];
		Vector2[] m_Uv = new Vector2[0];
		Color[] m_Colors = new Color[0];
		int[] m_Triangles = new int[0];
		Bounds m_Bounds;

		// setting the vertices recomputes the bounds, as Unity does
		public Vector3[] vertices
		{
			get { return (Vector3[])m_Vertices.Clone(); }
			set
			{
				m_Vertices = value != null ? (Vector3[])value.Clone() : new Vector3[0];
				RecalculateBounds();
			}
		}

		public Vector2[] uv { get { return (Vector2[])m_Uv.Clone(); } set { m_Uv = value != null ? (Vector2[])value.Clone() : new Vector2[0]; } }
		public Color[] colors { get { return (Color[])m_Colors.Clone(); } set { m_Colors = value != null ? (Color[])value.Clone() : new Color[0]; } }
		public int[] triangles { get { return (int[])m_Triangles.Clone(); } set { m_Triangles = value != null ? (int[])value.Clone() : new int[0]; } }
		public Bounds bounds { get { return m_Bounds; } set { m_Bounds = value; } }
		public int vertexCount { get { return m_Vertices.Length; } }

		public void Clear()
		{
			m_Vertices = new Vector3[0];
			m_Uv = new Vector2[0];
			m_Colors = new Color[0];
			m_Triangles = new int[0];
			m_Bounds = new Bounds();
		}

		void RecalculateBounds()
		{
			if( m_Vertices.Length == 0 )
			{
				m_Bounds = new Bounds();
				return;
			}
			Vector3 lo = m_Vertices[0], hi = m_Vertices[0];
			for( int i = 1; i < m_Vertices.Length; i++ )
			{
				lo = Vector3.Min( lo, m_Vertices[i] );
				hi = Vector3.Max( hi, m_Vertices[i] );
			}
			m_Bounds = Bounds.FromMinMax( lo, hi );
		}
	}

	public class MeshFilter : Component
	{
		Mesh m_Mesh;

		// a filter without a mesh makes one when asked for it
		public Mesh mesh
		{
			get
			{
				if( m_Mesh == null )
					m_Mesh = new Mesh();
				return m_Mesh;
			}
			set { m_Mesh = value; }
		}

		public Mesh sharedMesh { get { return m_Mesh; } set { m_Mesh = value; } }
	}

	public class Texture : Object
	{
		internal int m_Width;
		internal int m_Height;

		public virtual int width { get { return m_Width; } }
		public virtual int height { get { return m_Height; } }
	}

	public class Texture2D : Texture
	{
	}
}
