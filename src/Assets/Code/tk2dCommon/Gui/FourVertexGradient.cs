/*
 * Draws a flat four-corner quad whose corner colours form a two-colour vertical gradient, using
 * one shared material built at runtime from shader source. Setup, run from Awake or OnEnable,
 * creates a Mesh, gives it to the MeshFilter and calls Build, which fills corners and colours,
 * sets two triangles, then applies the material and the gradient colours. The colour and scale
 * setters write straight into that mesh through UpdateColors and UpdateVertices, so the mesh must
 * exist before they are used. The PlayColourAnimation overloads start coroutines that ease color1
 * and color2 frame by frame, and a shared counter lets a newer animation end an older one.
 */
using UnityEngine;
using System.Collections;
#pragma warning disable 219

[RequireComponent(typeof(MeshFilter))]
[ExecuteInEditMode]
[RequireComponent(typeof(MeshRenderer))]

public class FourVertexGradient : tk2dGuiElement
{
	[HideInInspector]
	public bool isAnimatingColour = false;
	private int m_ColourAnimation = 0;	// bumped when a new colour animation cuts the running one off: StopCoroutine("coColour") stops none started by enumerator

	Mesh mesh = null;

	Vector3[]   meshVertices = null;
	Color[]     meshColors = null;
	Color[]     colors;

	[SerializeField][HideInInspector]
	protected Color _color1 = Color.white;
	[HideInInspector][SerializeField]
	protected Color _color2 = Color.white;
	
	[HideInInspector][SerializeField]
	protected Vector3 _scale = new Vector3(1.0f, 1.0f, 1.0f);

	[HideInInspector]
	public bool useGradient = true;
	[HideInInspector]
	public bool premultipliedAlpha = true;

	
	private static Material s_WhiteMaterial = null;
	private bool m_IsSetup = false;

	/// <summary>
	/// Sets both gradient ends to one colour; the update runs when either end differs from the new
	/// value.
	/// </summary>
	public Color color { get { return _color1; } set { if (value != _color1 || value != _color2) { _color1 = _color2 = value; UpdateColors(); } } }
	public Color color1 { get { return _color1; } set { if (value != _color1) { _color1 = value; UpdateColors(); } } } 
	public Color color2 { get { return _color2; } set { if (value != _color2) { _color2 = value; UpdateColors(); } } } 
	public Vector3 scale { get { return _scale; } set { if (value != _scale) { _scale = value; UpdateVertices(); } } }

	void Awake()
	{
		if (this.enabled && !m_IsSetup) 
		{
			Setup();
		}
	}

	void OnEnable()
	{
		if (!m_IsSetup) 
		{
			Setup();
		}
	}
	
	void Setup()
	{
		mesh = new Mesh();
		GetComponent<MeshFilter>().mesh = mesh;
		Build();
	}

	protected void OnDestroy()
	{
		if (mesh) {
			GameObject.Destroy(mesh);
		}
	}

	public void Build()
	{
		meshVertices = new Vector3[4];
		meshColors = new Color[4];

		SetPositions(meshVertices);
		SetColors(meshColors);

		if (mesh != null)
		{
			mesh.Clear();

			mesh.vertices = meshVertices;
			mesh.colors = meshColors;
			// All four UVs are the same point; the shared material binds only vertex position and
			// colour, so no texture is sampled.
			mesh.uv = new Vector2[] { new Vector2(0, 1), new Vector2(0, 1), new Vector2(0, 1), new Vector2(0, 1) };
			// Two triangles share the 1-2 edge, which is the diagonal between the bottom-left and
			// top-right corners; the material disables culling, so winding order does not hide
			// either one.
			mesh.triangles = new int[] { 0, 1, 2, 1, 2, 3 };
		}
		
		UpdateMaterial();
		// Runs last so the gradient colours replace the flat colours SetColors just wrote.
		UpdateColors();
	}

	protected void UpdateGeometry() { UpdateGeometryImpl(); }

	protected void UpdateColors() { UpdateColorsImpl(); }

	protected void UpdateVertices() { UpdateVerticesImpl(); }
	
	protected void UpdateColorsImpl()
	{
		SetColors(meshColors);
		// The mesh must already exist, which is why the setters only work after Setup.
		mesh.colors = meshColors;
		Color startColour = this._color1;
		Color endColour = this._color2;
		if (colors == null)
		{
			colors = new Color[4];
		}
		if (this.useGradient)
		{
			if (colors.Length < 4)
			{
				colors = new Color[4];
			}
			// Corners 0 and 1 sit at -y and corners 2 and 3 at +y, so color2 colours the bottom
			// edge and color1 the top. These colours go in as given, without the alpha premultiply
			// that SetColors applies.
			colors[0] = colors[1] = endColour;
			colors[2] = colors[3] = startColour;
		}
		else
		{
			//just use color1
			for (int i=0; i < colors.Length; i++)
			{
				colors[i] = this._color1;
			}
		}
		
		mesh.colors = colors;
	}
	
	protected void UpdateVerticesImpl() 
	{
		SetPositions(meshVertices);
		mesh.vertices = meshVertices;
		mesh.uv = new Vector2[] { new Vector2(0, 1), new Vector2(0, 1), new Vector2(0, 1), new Vector2(0, 1) };
		mesh.bounds = GetBounds();
	}

	protected void UpdateGeometryImpl()
	{
		// A rebuild happens only when the mesh does not hold four vertices; a mesh that already
		// has four only gets the error log.
		if (mesh.vertexCount != 4) {
			meshVertices = new Vector3[4];
			meshColors = new Color[4];
			SetPositions(meshVertices);
			SetColors(meshColors);
			
			mesh.Clear();
			mesh.vertices = meshVertices;
			mesh.colors = meshColors;
			mesh.uv = new Vector2[] { new Vector2(0, 1), new Vector2(0, 1), new Vector2(0, 1), new Vector2(0, 1) };
			mesh.bounds = GetBounds();
			mesh.triangles = new int[] { 0, 1, 2, 1, 2, 3 };
		}
		else
		{
			Debug.LogError("Should never get here");
		}
	}

	protected void UpdateMaterial()
	{
		// Skips the assignment when the renderer already uses the shared material.
		if (renderer.sharedMaterial != cachedWhiteMaterial)
		{
			renderer.material = cachedWhiteMaterial;
		}
	}

	protected int GetCurrentVertexCount()
	{
		return meshVertices.Length;
	}
	
	public Bounds GetBounds()
	{
		// Returns empty bounds when no transform is cached.
		if (cachedTransform == null)
		{
			return new Bounds(Vector3.zero, Vector3.zero);
		}
			// The centre is the origin in x and y at the local z; each size is twice scale times
			// local scale, e.g. scale (1,1,1) and local scale (3,2,1) give size (6,4,2).
			return new Bounds(new Vector3(0, 
			                              0,
			                              cachedTransform.localPosition.z),
			                  new Vector3(_scale.x * cachedTransform.localScale.x * 2, 
			            				  _scale.y * cachedTransform.localScale.y * 2, 
			                              _scale.z * cachedTransform.localScale.z * 2));
	}
	
	protected int GetNumVertices() { return 3; }
	protected int GetNumIndices() { return 3; }

	protected void SetColors(Color[] dest)
	{
		// With premultipliedAlpha, each channel is multiplied by alpha, e.g. (1, 0.5, 0, 0.5)
		// becomes (0.5, 0.25, 0, 0.5).
		Color curColor = this._color1;
		if (premultipliedAlpha)
		{
			curColor.r *= curColor.a;
			curColor.g *= curColor.a;
			curColor.b *= curColor.a;
		}

		// Fills only the first GetNumVertices() entries, which is three.
		int vertNum = GetNumVertices();
		for (int i = 0; i < vertNum; ++i) dest[i] = curColor;
	}

	protected void SetPositions(Vector3[] positions)
	{
		// scale holds half-extents: scale (2,1) puts the corners at (2,-1), (-2,-1), (2,1) and
		// (-2,1), all at the transform's local z.
		positions[0] = new Vector3(_scale.x, -_scale.y, cachedTransform.localPosition.z);
		positions[1] = new Vector3(-_scale.x, -_scale.y, cachedTransform.localPosition.z);
		positions[2] = new Vector3(_scale.x, _scale.y, cachedTransform.localPosition.z);
		positions[3] = new Vector3(-_scale.x, _scale.y, cachedTransform.localPosition.z);
	}

	public override bool UsesSpriteCollection(tk2dSpriteCollectionData spriteCollection)
	{
		return false;
	}
	
	public override void ForceBuild()
	{
	}
	
	public static Material cachedWhiteMaterial
	{
		get
		{
			// Built on first use and kept in a static field, so every instance shares one
			// material. Its shader blends by source alpha, turns culling off and binds only vertex
			// position and colour.
			if (s_WhiteMaterial == null) 
			{
				string shader = "Shader \"Premul White Mat\" {SubShader {" +
					"	Tags {\"Queue\"=\"Transparent\" \"IgnoreProjector\"=\"True\" \"RenderType\"=\"Transparent\" }" +
					"	LOD 100" +
					"	Blend SrcAlpha OneMinusSrcAlpha " + 
					"	Cull Off" +
					"	BindChannels {" +
					"		Bind \"Vertex\", vertex" +
					"		Bind \"Color\", color" +
					"	}" +
					"	Pass  { }" +
					"}}";
				s_WhiteMaterial = new Material(shader);
			}
			
			return s_WhiteMaterial;
		}
	}

	public void PlayColourAnimation(float r, float g, float b, float a, float duration)
	{
		// A hidden renderer makes the call a no-op, so no animation starts.
		if (!renderer.enabled)
		{
			return;
		}

		if (isAnimatingColour)
		{
			StopCoroutine("coColour");	
			// Any running animation sees the changed counter after its next frame and exits.
			m_ColourAnimation++;
		}

		isAnimatingColour = true;
		// Passes the same colour for both ends, so both gradient ends fade to one colour.
		StartCoroutine(coColour(r, g, b, a, r, g, b, a, duration));
	}

	public void PlayColourAnimation(float r1, float g1, float b1, float a1, float r2, float g2, float b2, float a2, float duration)
	{
		if (!renderer.enabled)
		{
			return;
		}
		
		if (isAnimatingColour)
		{
			StopCoroutine("coColour");	
			m_ColourAnimation++;
		}
		
		isAnimatingColour = true;
		StartCoroutine(coColour(r1, g1, b1, a1, r2, g2, b2, a2, duration));
	}

	public void PlayColourAnimation(float r1, float g1, float b1, float a1, float r2, float g2, float b2, float a2, float duration,bool disableRendererAfter)
	{
		if (!renderer.enabled)
		{
			return;
		}
		
		if (isAnimatingColour)
		{
			StopCoroutine("coColour");	
			m_ColourAnimation++;
		}
		
		isAnimatingColour = true;
		StartCoroutine(coColour(r1, g1, b1, a1, r2, g2, b2, a2, duration, disableRendererAfter));
	}
	
	public void PlayColourAnimationAfter(float r1, float g1, float b1, float a1, float r2, float g2, float b2, float a2, float duration, float delay)
	{
		// The renderer check and the cancelling of a running animation happen only when the delay
		// ends. A later animation does not cancel this wait.
		StartCoroutine(coColourAnimDelayed(r1, g1, b1, a1, r2, g2, b2, a2, duration, delay));
	}

	public IEnumerator coColourAnimDelayed(float r1, float g1, float b1, float a1, float r2, float g2, float b2, float a2, float duration, float delay)
	{
		yield return new WaitForSeconds(delay);
		PlayColourAnimation(r1,g1,b1,a1,r2,g2,b2,a2,duration);
	}

	public IEnumerator coColour(float r, float g, float b, float a, float duration)
	{
		yield return StartCoroutine(coColour(r,g,b,a,r,g,b,a,duration));
	}

	public IEnumerator coColour(float r1, float g1, float b1, float a1, float r2, float g2, float b2, float a2, float duration)
	{
		// The start colours are read when the coroutine begins, so the animation eases from
		// whatever colours were showing then.
		Color startColour1 = color1;
		Color startColour2 = color2;
		Color endColour1 = new Color(r1, g1, b1, a1);
		Color endColour2 = new Color(r2, g2, b2, a2);
		int animation = m_ColourAnimation;

		// With a zero or negative duration the loop never runs: the colours stay unchanged and the
		// flag is cleared at once.
		float t =0;
		while(t < duration)
		{
			t+= Time.deltaTime;
			// Clamping makes the last frame land exactly on the target. Duration 0.5 with
			// 0.2-second frames gives fractions 0.4, 0.8, then 1.0.
			if(t > duration)
			{
				t = duration;
			}

			// A channel that already matches its target is copied, not eased.
			Color tmpColour1 = new Color(startColour1.r == endColour1.r ? startColour1.r : tk2dEasing.Ease(startColour1.r, endColour1.r, t/duration), 
										 startColour1.g == endColour1.g ? startColour1.g : tk2dEasing.Ease(startColour1.g, endColour1.g, t/duration), 
										 startColour1.b == endColour1.b ? startColour1.b : tk2dEasing.Ease(startColour1.b, endColour1.b, t/duration),
										 startColour1.a == endColour1.a ? startColour1.a : tk2dEasing.Ease(startColour1.a, endColour1.a, t/duration));
			Color tmpColour2 = Color.white;

			if (useGradient)
			{
				tmpColour2 = new Color(startColour2.r == endColour2.r ? startColour2.r : tk2dEasing.Ease(startColour2.r, endColour2.r, t/duration), 
									   startColour2.g == endColour2.g ? startColour2.g : tk2dEasing.Ease(startColour2.g, endColour2.g, t/duration), 
										startColour2.b == endColour2.b ? startColour2.b : tk2dEasing.Ease(startColour2.b, endColour2.b, t/duration),
									    startColour2.a == endColour2.a ? startColour2.a : tk2dEasing.Ease(startColour2.a, endColour2.a, t/duration));
			}

			color1 = tmpColour1;
			// Without the gradient only color1 is animated, and color2 keeps its value.
			if(useGradient)
			{
				color2 = tmpColour2;
			}
			yield return 0;
			// A newer animation has taken over. Exiting here leaves isAnimatingColour set for that
			// one.
			if (animation != m_ColourAnimation)
				yield break;
		}
		// The flag is cleared only when the animation runs to its end.
		isAnimatingColour = false;
	}
	
	public IEnumerator coColour(float r1, float g1, float b1, float a1, float r2, float g2, float b2, float a2, float duration, bool disableRendererAfter)
	{
		Color startColour1 = color1;
		Color startColour2 = color2;
		Color endColour1 = new Color(r1, g1, b1, a1);
		Color endColour2 = new Color(r2, g2, b2, a2);
		int animation = m_ColourAnimation;
		
		float t =0;
		while(t < duration)
		{
			t+= Time.deltaTime;
			if(t > duration)
			{
				t = duration;
			}
			
			Color tmpColour1 = new Color(startColour1.r == endColour1.r ? startColour1.r : tk2dEasing.Ease(startColour1.r, endColour1.r, t/duration), 
			                             startColour1.g == endColour1.g ? startColour1.g : tk2dEasing.Ease(startColour1.g, endColour1.g, t/duration), 
			                             startColour1.b == endColour1.b ? startColour1.b : tk2dEasing.Ease(startColour1.b, endColour1.b, t/duration),
			                             startColour1.a == endColour1.a ? startColour1.a : tk2dEasing.Ease(startColour1.a, endColour1.a, t/duration));
			Color tmpColour2 = Color.white;
			
			if (useGradient)
			{
				tmpColour2 = new Color(startColour2.r == endColour2.r ? startColour2.r : tk2dEasing.Ease(startColour2.r, endColour2.r, t/duration), 
				                       startColour2.g == endColour2.g ? startColour2.g : tk2dEasing.Ease(startColour2.g, endColour2.g, t/duration), 
				                       startColour2.b == endColour2.b ? startColour2.b : tk2dEasing.Ease(startColour2.b, endColour2.b, t/duration),
				                       startColour2.a == endColour2.a ? startColour2.a : tk2dEasing.Ease(startColour2.a, endColour2.a, t/duration));
			}
			
			color1 = tmpColour1;
			if(useGradient)
			{
				color2 = tmpColour2;
			}
			yield return 0;
			if (animation != m_ColourAnimation)
				yield break;
		}
		isAnimatingColour = false;
		// Hiding the renderer also makes later PlayColourAnimation calls return early until it is
		// enabled again.
		if(disableRendererAfter)
			renderer.enabled = false;
	}

}
