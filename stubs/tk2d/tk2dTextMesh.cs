// Stand-in for 2D Toolkit's tk2dTextMesh (with this game's local additions): keeps its text and measures it with a placeholder font.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(MeshFilter), typeof(MeshRenderer))]
public class tk2dTextMesh : tk2dGuiElement
{
	[SerializeField]
	protected string _text = "";
	[SerializeField]
	protected Color _color = Color.white;
	[SerializeField]
	protected Vector3 _scale = new Vector3(1.0f, 1.0f, 1.0f);

	public float spacing = 0.0f;

	// The placeholder font: every char advances 1.
	private static Dictionary<char, tk2dFontChar> s_FontChars = new Dictionary<char, tk2dFontChar>();
	private Mesh m_Mesh = null;

	public string text { get { return _text; } set { _text = value; } }
	public Color color { get { return _color; } set { _color = value; UpdateColours(); } }
	public Vector3 scale { get { return _scale; } set { _scale = value; } }

	// Width and height of the current text (GetMeshDimensionsForString).
	public Vector2 size { get { return GetMeshDimensionsForString(_text); } }

	protected void Awake()
	{
		Commit();
	}

	// Keeps the MeshFilter's mesh as a quad over the measured text, centred on the origin.
	public void Commit()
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
		Vector2 d = GetMeshDimensionsForString(_text);
		float w = d.x / 2, h = d.y / 2;
		m_Mesh.Clear();
		m_Mesh.vertices = new Vector3[] { new Vector3(-w, -h, 0), new Vector3(w, -h, 0), new Vector3(-w, h, 0), new Vector3(w, h, 0) };
		m_Mesh.uv = new Vector2[] { new Vector2(0, 0), new Vector2(1, 0), new Vector2(0, 1), new Vector2(1, 1) };
		m_Mesh.triangles = new int[] { 0, 1, 2, 2, 1, 3 };
		m_Mesh.bounds = new Bounds(Vector3.zero, new Vector3(d.x, d.y, 0));
		UpdateColours();
	}

	// Simple measure: each char of a line advances (its font char's advance + spacing) * scale.x; '\n' starts a new line;
	// the width is the widest line, the height is the number of lines * scale.y.
	public Vector2 GetMeshDimensionsForString(string str)
	{
		float width = 0, line = 0;
		int lines = 1;
		foreach (char c in str)
		{
			if (c == '\n')
			{
				lines++;
				line = 0;
				continue;
			}
			line += (FontChar(c).advance + spacing) * _scale.x;
			width = Mathf.Max(width, line);
		}
		return new Vector2(width, lines * _scale.y);
	}

	public tk2dFontChar GetCharDataForCharAtIndex(int index)
	{
		return FontChar(_text[index]);
	}

	static tk2dFontChar FontChar(char c)
	{
		tk2dFontChar fontChar;
		if (!s_FontChars.TryGetValue(c, out fontChar))
		{
			fontChar = new tk2dFontChar();
			fontChar.advance = 1.0f;
			s_FontChars[c] = fontChar;
		}
		return fontChar;
	}

	void UpdateColours()
	{
		if (m_Mesh != null)
		{
			m_Mesh.colors = new Color[] { _color, _color, _color, _color };
		}
	}

	public override bool UsesSpriteCollection(tk2dSpriteCollectionData spriteCollection)
	{
		return false;
	}

	public override void ForceBuild()
	{
		Commit();
	}

	#region Colour animation (as the game's FourVertexGradient and tk2dSlider do it)
	public void PlayColourAnimation(float r, float g, float b, float a, float duration)
	{
		if (!cachedRenderer.enabled)
		{
			return;
		}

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
			color = tk2dBaseSprite.LerpColour(startColour, endColour, t / duration);
			Commit();
			yield return 0;
		}
		color = endColour;
		Commit();
	}
	#endregion
}
