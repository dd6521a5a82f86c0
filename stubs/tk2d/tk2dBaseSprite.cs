// Stand-in for 2D Toolkit's tk2dBaseSprite (with this game's local additions): a sprite of a placeholder collection, drawn as a blank box mesh.
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(MeshFilter), typeof(MeshRenderer))]
public abstract class tk2dBaseSprite : tk2dGuiElement
{
	public tk2dSpriteCollectionData collection;

	[SerializeField]
	protected Color _color = Color.white;
	[SerializeField]
	protected Vector3 _scale = new Vector3(1.0f, 1.0f, 1.0f);
	[SerializeField]
	protected int _spriteId = 0;

	[HideInInspector]
	public bool isAnimatingColour = false;
	[HideInInspector]
	public float colourAnimDuration = 0.0f;

	private Mesh m_Mesh = null;

	public Color color { get { return _color; } set { _color = value; UpdateColours(); } }
	public Vector3 scale { get { return _scale; } set { _scale = value; Build(); } }
	public int spriteId { get { return _spriteId; } set { _spriteId = value; Build(); } }

	// Half extent of the current sprite's box (its definition's bounds times scale).
	public Vector2 size
	{
		get
		{
			Vector3 center, half;
			GetLocalBox(out center, out half);
			return new Vector2(half.x, half.y);
		}
	}

	protected void Awake()
	{
		Build();
	}

	public void Start()
	{
		Build();
	}

	public abstract void Build();

	public int GetSpriteIdByName(string name)
	{
		return collection.GetSpriteIdByName(name);
	}

	public bool TryGetSpriteIdByName(string name, out int id)
	{
		return collection.TryGetSpriteIdByName(name, out id);
	}

	// World corners of the sprite's box.
	public Vector2 GetSpriteUpperLeft()
	{
		Vector3 center, half;
		GetLocalBox(out center, out half);
		return cachedTransform.TransformPoint(new Vector3(center.x - half.x, center.y + half.y, 0));
	}

	public Vector2 GetSpriteLowerRight()
	{
		Vector3 center, half;
		GetLocalBox(out center, out half);
		return cachedTransform.TransformPoint(new Vector3(center.x + half.x, center.y - half.y, 0));
	}

	// Tests a world point against the sprite's world box.
	public bool Contains(Vector2 point)
	{
		Vector2 ul = GetSpriteUpperLeft();
		Vector2 lr = GetSpriteLowerRight();
		return point.x >= Mathf.Min(ul.x, lr.x) && point.x <= Mathf.Max(ul.x, lr.x)
			&& point.y >= Mathf.Min(ul.y, lr.y) && point.y <= Mathf.Max(ul.y, lr.y);
	}

	public void SetVertsToCurrent()
	{
		Build();
	}

	public override bool UsesSpriteCollection(tk2dSpriteCollectionData spriteCollection)
	{
		return collection == spriteCollection;
	}

	public override void ForceBuild()
	{
		Build();
	}

	protected tk2dSpriteDefinition currentDefinition
	{
		get
		{
			if (collection == null || _spriteId < 0 || _spriteId >= collection.spriteDefinitions.Length)
			{
				return null;
			}
			return collection.spriteDefinitions[_spriteId];
		}
	}

	// The box in local space: boundsData[0] (center) and boundsData[1] (size) of the definition times scale; no definition = empty box.
	protected virtual void GetLocalBox(out Vector3 center, out Vector3 half)
	{
		tk2dSpriteDefinition def = currentDefinition;
		Vector3 c = (def != null) ? def.boundsData[0] : Vector3.zero;
		Vector3 s = (def != null) ? def.boundsData[1] : Vector3.zero;
		center = new Vector3(c.x * _scale.x, c.y * _scale.y, c.z * _scale.z);
		half = new Vector3(Mathf.Abs(s.x * _scale.x) / 2, Mathf.Abs(s.y * _scale.y) / 2, Mathf.Abs(s.z * _scale.z) / 2);
	}

	// Keeps the MeshFilter's mesh as a quad over the local box, so the renderer's bounds follow the sprite.
	protected void BuildMesh()
	{
		if (m_Mesh == null)
		{
			m_Mesh = new Mesh();
			MeshFilter filter = GetComponent<MeshFilter>();
			if (filter != null)
			{
				filter.mesh = m_Mesh;
			}
		}
		Vector3 c, h;
		GetLocalBox(out c, out h);
		m_Mesh.Clear();
		m_Mesh.vertices = new Vector3[] { new Vector3(c.x - h.x, c.y - h.y, c.z), new Vector3(c.x + h.x, c.y - h.y, c.z),
										  new Vector3(c.x - h.x, c.y + h.y, c.z), new Vector3(c.x + h.x, c.y + h.y, c.z) };
		// Every sprite gets UVs over the whole texture, from 0 to 1, while real 2D Toolkit builds
		// its positions and UVs from the sprite definition.
		m_Mesh.uv = new Vector2[] { new Vector2(0, 0), new Vector2(1, 0), new Vector2(0, 1), new Vector2(1, 1) };
		m_Mesh.triangles = new int[] { 0, 1, 2, 2, 1, 3 };
		m_Mesh.bounds = new Bounds(c, new Vector3(h.x * 2, h.y * 2, h.z * 2));
		UpdateColours();
	}

	void UpdateColours()
	{
		if (m_Mesh != null)
		{
			m_Mesh.colors = new Color[] { _color, _color, _color, _color };
		}
	}

	#region Colour animation (as the game's FourVertexGradient and tk2dSlider do it)
	public void PlayColourAnimation(float r, float g, float b, float a, float duration)
	{
		if (!cachedRenderer.enabled)
		{
			return;
		}

		isAnimatingColour = true;
		StartCoroutine(coColour(r, g, b, a, duration));
	}

	public void PlayColourAnimationAfter(float r, float g, float b, float a, float duration, float delay)
	{
		StartCoroutine(coColourAnimDelayed(r, g, b, a, duration, delay));
	}

	public IEnumerator coColourAnimDelayed(float r, float g, float b, float a, float duration, float delay)
	{
		yield return new WaitForSeconds(delay);
		PlayColourAnimation(r, g, b, a, duration);
	}

	public IEnumerator coColour(float r, float g, float b, float a, float duration)
	{
		colourAnimDuration = duration;
		Color startColour = _color;
		Color endColour = new Color(r, g, b, a);

		float t = 0;
		while (t < duration)
		{
			t += Time.deltaTime;
			if (t > duration)
			{
				t = duration;
			}
			color = LerpColour(startColour, endColour, t / duration);
			yield return 0;
		}
		color = endColour;
		isAnimatingColour = false;
	}

	internal static Color LerpColour(Color from, Color to, float t)
	{
		return new Color(Mathf.Lerp(from.r, to.r, t), Mathf.Lerp(from.g, to.g, t), Mathf.Lerp(from.b, to.b, t), Mathf.Lerp(from.a, to.a, t));
	}
	#endregion
}
