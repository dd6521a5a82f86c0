/*
 * Moves the object once, on Awake, so that a chosen point of its sprite bounds lands on a chosen
 * point of the screen, in world units of an orthographic camera whose view is centered at the
 * origin. CalcScreenAnchor gives the target point, CalcSpriteAnchor gives the offset from the
 * transform to the sprite anchor, and Reposition subtracts the offset from the target. The screen
 * half-width and half-height are cached in static fields shared by every instance and computed
 * from the first camera that reads them. It also runs in edit mode.
 */
using UnityEngine;

[ExecuteInEditMode]
public class tk2dPositionOnScreen : MonoBehaviour 
{
	private Transform m_Transform;
	private tk2dBaseSprite m_Sprite;
	private Camera m_Camera;		
	
	/// <summary>
	/// Used only if assigned and enabled when Awake runs; otherwise cachedCamera falls back to the
	/// main camera.
	/// </summary>
	public Camera setCamera;
	/// <summary>
	/// When true the sprite bounds are ignored and the transform's own position is placed on the
	/// screen anchor.
	/// </summary>
	public bool lockTransformOnly;
	public bool logInfo;
	
	public enum ScreenAnchor
	{
		Upper,
		Middle,
		Lower,
		Left,
		Center,
		Right,
		UpperLeft,
		UpperCenter,
		UpperRight,
		MiddleLeft,
		MiddleCenter,
		MiddleRight,
		LowerLeft,
		LowerCenter,
		LowerRight,
		CustomX,
		CustomY,
		Custom
	}
	
	/// <summary>
	/// screenAnchor picks the target point on screen and spritesAnchor the point of the sprite
	/// bounds moved onto it; the percents, fractions from 0 to 1, are read only for CustomX,
	/// CustomY and Custom.
	/// </summary>
	public ScreenAnchor screenAnchor = ScreenAnchor.MiddleCenter;
	public Vector2 customScreenAnchorPercent = Vector2.zero;
	public ScreenAnchor spritesAnchor = ScreenAnchor.MiddleCenter;
	public Vector2 customSpritesAnchorPercent = Vector2.zero;
	
	/// <summary>
	/// Half-width and half-height of the view in world units; -1 means not yet computed.
	/// </summary>
	private static float m_ScreenWidth = -1;
	private static float m_ScreenHeight = -1;
	
	#region Unity Runtime
	
	void Awake()
	{
		if(setCamera && setCamera.enabled)
		{
			m_Camera = setCamera;
		}
		
		Reposition();
	}
	
	#endregion
	
	/// <summary>
	/// Returns the highest top edge among the sprites relative to this transform's position; the
	/// Lower, Left and Right helpers take the min or max the same way. An empty array would give
	/// float.MinValue, which CalcSpriteAnchor prevents by checking the length first.
	/// </summary>
	private float GetUpperPoint(tk2dBaseSprite[] sprites)
	{
		float y = float.MinValue;
			
		foreach(tk2dBaseSprite s in sprites)
		{		
			float spriteY = s.GetSpriteUpperLeft().y - cachedTransform.position.y;
			
			if(spriteY > y)
			{
				y = spriteY;
			}
		}
		
		if(logInfo)
		{
			Debug.Log("Upper - " + y);
		}
		
		return y;
	}
	
	private float GetLowerPoint(tk2dBaseSprite[] sprites)
	{
		float y = float.MaxValue;
			
		foreach(tk2dBaseSprite s in sprites)
		{		
			float spriteY = s.GetSpriteLowerRight().y - cachedTransform.position.y;
				
			if(spriteY < y)
			{
				y = spriteY;
			}
		}
		
		if(logInfo)
		{
			Debug.Log("Lower - " + y);
		}
		
		return y;
	}
	
	private float GetLeftPoint(tk2dBaseSprite[] sprites)
	{
		float x = float.MaxValue;
			
		foreach(tk2dBaseSprite s in sprites)
		{		
			float spriteX = s.GetSpriteUpperLeft().x - cachedTransform.position.x;
			
			if(spriteX < x)
			{
				x = spriteX;
			}
		}
		
		if(logInfo)
		{
			Debug.Log("Left - " + x);
		}
		
		return x;
	}
	
	private float GetRightPoint(tk2dBaseSprite[] sprites)
	{
		float x = float.MinValue;
			
		foreach(tk2dBaseSprite s in sprites)
		{		
			float spriteX = s.GetSpriteLowerRight().x - cachedTransform.position.x;
			
			if(spriteX > x)
			{
				x = spriteX;
			}
		}
		
		if(logInfo)
		{
			Debug.Log("Right - " + x);
		}
		
		return x;
	}
	
	/// <summary>
	/// Single-axis anchors such as Upper or Left keep the transform's current coordinate on the
	/// other axis. Custom percents map 0 to 1 onto the full span: with half-width 7.5, x 0.25 gives
	/// 7.5*0.25*2-7.5 = -3.75; y 0 is the bottom edge and 1 the top.
	/// </summary>
	private Vector2 CalcScreenAnchor()
	{		
		switch(screenAnchor)
		{
		case ScreenAnchor.Upper:
			return new Vector2(cachedTransform.position.x, cachedScreenHeight);
		case ScreenAnchor.Middle:
			return new Vector2(cachedTransform.position.x, 0f);
		case ScreenAnchor.Lower:
			return new Vector2(cachedTransform.position.x, -cachedScreenHeight);
		case ScreenAnchor.Left:
			return new Vector2(-cachedScreenWidth, cachedTransform.position.y);
		case ScreenAnchor.Center:
			return new Vector2(0f, cachedTransform.position.y);
		case ScreenAnchor.Right:
			return new Vector2(cachedScreenWidth, cachedTransform.position.y);
		case ScreenAnchor.UpperLeft:
			return new Vector2(-cachedScreenWidth, cachedScreenHeight);
		case ScreenAnchor.UpperCenter:
			return new Vector2(0f, cachedScreenHeight);
		case ScreenAnchor.UpperRight:
			return new Vector2(cachedScreenWidth, cachedScreenHeight);
		case ScreenAnchor.MiddleLeft:
			return new Vector2(-cachedScreenWidth, 0f);
		case ScreenAnchor.MiddleCenter:
			return Vector2.zero;
		case ScreenAnchor.MiddleRight:
			return new Vector2(cachedScreenWidth, 0f);
		case ScreenAnchor.LowerLeft:
			return new Vector2(-cachedScreenWidth, -cachedScreenHeight);
		case ScreenAnchor.LowerCenter:
			return new Vector2(0f, -cachedScreenHeight);
		case ScreenAnchor.LowerRight:
			return new Vector2(cachedScreenWidth, -cachedScreenHeight);
		case ScreenAnchor.CustomX:
			return new Vector2(cachedScreenWidth * customScreenAnchorPercent.x * 2f - cachedScreenWidth, cachedTransform.position.y);
		case ScreenAnchor.CustomY:
			return new Vector2(cachedTransform.position.x, cachedScreenHeight * customScreenAnchorPercent.y * 2f - cachedScreenHeight);
		case ScreenAnchor.Custom:
			return new Vector2(cachedScreenWidth * customScreenAnchorPercent.x * 2f - cachedScreenWidth, cachedScreenHeight * customScreenAnchorPercent.y * 2f - cachedScreenHeight);
		default:
			return new Vector2(cachedTransform.position.x, cachedTransform.position.y);
		}
	}
	
	/// <summary>
	/// A sprite on this object is used alone; otherwise all sprites in children are merged into one
	/// bounding box. With no sprites the offset is zero, so the pivot itself lands on the screen
	/// anchor.
	/// </summary>
	private Vector2 CalcSpriteAnchor()
	{
		tk2dBaseSprite[] sprites;
		
		if(cachedSprite != null)
		{
			sprites = new tk2dBaseSprite[] { cachedSprite };
		}
		else
		{
			sprites = GetComponentsInChildren<tk2dBaseSprite>();
		}
		
		if(sprites.Length == 0)
		{
			return Vector2.zero;
		}
		
		switch(spritesAnchor)
		{
		case ScreenAnchor.Upper:
			return new Vector2(0f, GetUpperPoint(sprites));
		case ScreenAnchor.Middle:
			float lowerM = GetLowerPoint(sprites);
			float upperM = GetUpperPoint(sprites);
			// Lower minus upper is negative, so adding half of it to the upper edge gives the
			// vertical midpoint: upper 2 and lower -1 give 2 + (-3/2) = 0.5.
			float diff = lowerM - upperM;
			
			return new Vector2(0f, upperM + (diff / 2f));
		case ScreenAnchor.Lower:
			return new Vector2(0f, GetLowerPoint(sprites));
		case ScreenAnchor.Left:
			return new Vector2(GetLeftPoint(sprites), 0f);
		case ScreenAnchor.Center:
			float leftC = GetLeftPoint(sprites);
			float rightC = GetRightPoint(sprites);
			
			float spriteWidth = Mathf.Abs(Mathf.Max(leftC, rightC) - Mathf.Min(leftC, rightC));
			
			return new Vector2(leftC + (spriteWidth / 2f), 0f);
		case ScreenAnchor.Right:
			return new Vector2(GetRightPoint(sprites), 0f);
		case ScreenAnchor.UpperLeft:
			return new Vector2(GetLeftPoint(sprites), GetUpperPoint(sprites));
		case ScreenAnchor.UpperCenter:
			float spriteWidthUC = Mathf.Abs(Mathf.Max(GetLeftPoint(sprites), GetRightPoint(sprites)) - Mathf.Min(GetLeftPoint(sprites), GetRightPoint(sprites)));
			
			return new Vector2(GetLeftPoint(sprites) + (spriteWidthUC / 2f), GetUpperPoint(sprites));
		case ScreenAnchor.UpperRight:
			float spriteWidthUR = Mathf.Abs(Mathf.Max(GetLeftPoint(sprites), GetRightPoint(sprites)) - Mathf.Min(GetLeftPoint(sprites), GetRightPoint(sprites)));
			
			return new Vector2(GetLeftPoint(sprites) + spriteWidthUR, GetUpperPoint(sprites));
		case ScreenAnchor.MiddleLeft:
			float lowerML = GetLowerPoint(sprites);
			float upperML = GetUpperPoint(sprites);
			float diffML = lowerML - upperML;
			
			return new Vector2(GetLeftPoint(sprites), upperML + (diffML / 2f));
		case ScreenAnchor.MiddleCenter:
			float lowerMC = GetLowerPoint(sprites);
			float upperMC = GetUpperPoint(sprites);
			float leftMC = GetLeftPoint(sprites);
			float rightMC = GetRightPoint(sprites);
			
			float diffMC = lowerMC - upperMC;
			float spriteWidthMC = Mathf.Abs(Mathf.Max(leftMC, rightMC) - Mathf.Min(leftMC, rightMC));
			
			return new Vector2(leftMC + (spriteWidthMC / 2f), upperMC + (diffMC / 2f));
		case ScreenAnchor.MiddleRight:
			float lowerMR = GetLowerPoint(sprites);
			float upperMR = GetUpperPoint(sprites);
			float leftMR = GetLeftPoint(sprites);
			float rightMR = GetRightPoint(sprites);
			
			float diffMR = lowerMR - upperMR;
			float spriteWidthMR = Mathf.Abs(Mathf.Max(leftMR, rightMR) - Mathf.Min(leftMR, rightMR));
			
			return new Vector2(leftMR + spriteWidthMR, upperMR + (diffMR / 2f));
		case ScreenAnchor.LowerLeft:
			return new Vector2(GetLeftPoint(sprites), GetLowerPoint(sprites));
		case ScreenAnchor.LowerCenter:
			float spriteWidthLC = Mathf.Abs(Mathf.Max(GetLeftPoint(sprites), GetRightPoint(sprites)) - Mathf.Min(GetLeftPoint(sprites), GetRightPoint(sprites)));
			
			return new Vector2(GetLeftPoint(sprites) + (spriteWidthLC / 2f), GetLowerPoint(sprites));
		case ScreenAnchor.LowerRight:
			float spriteWidthLR = Mathf.Abs(Mathf.Max(GetLeftPoint(sprites), GetRightPoint(sprites)) - Mathf.Min(GetLeftPoint(sprites), GetRightPoint(sprites)));
			
			return new Vector2(GetLeftPoint(sprites) + spriteWidthLR, GetLowerPoint(sprites));
		// For sprite anchors x 0 is the left edge and 1 the right, while y 0 is the top edge and 1
		// the bottom, the reverse of the screen anchor's y.
		case ScreenAnchor.CustomX:
			float leftCX = GetLeftPoint(sprites);
			float rightCX = GetRightPoint(sprites);
			
			float widthCX = Mathf.Abs(Mathf.Max(leftCX, rightCX) - Mathf.Min(leftCX, rightCX));
			
			return new Vector2((leftCX + (widthCX * customSpritesAnchorPercent.x)), 0f);
		case ScreenAnchor.CustomY:
			float lowerMCY = GetLowerPoint(sprites);
			float upperMCY = GetUpperPoint(sprites);
			
			float diffMCY = lowerMCY - upperMCY;
			
			return new Vector2(0f, upperMCY + (diffMCY * customSpritesAnchorPercent.y));
		case ScreenAnchor.Custom:
			float lowerMCTotal = GetLowerPoint(sprites);
			float upperMCTotal = GetUpperPoint(sprites);
			float leftMCTotal = GetLeftPoint(sprites);
			float rightMCTotal = GetRightPoint(sprites);
			
			float diffMCTotal = lowerMCTotal - upperMCTotal;
			float spriteWidthMCTotal = Mathf.Abs(Mathf.Max(leftMCTotal, rightMCTotal) - Mathf.Min(leftMCTotal, rightMCTotal));
			
			return new Vector2(leftMCTotal + (spriteWidthMCTotal * customSpritesAnchorPercent.x), upperMCTotal + (diffMCTotal * customSpritesAnchorPercent.y));
		default:
			return Vector2.zero;
		}
	}
	
	private void Reposition()
	{
		// Subtracting the sprite offset puts that point, not the pivot, on the anchor: with
		// half-size 7.5 by 5 and both anchors UpperRight, sprite bounds right 1 and top 0.5 give
		// position (6.5, 4.5); z is kept.
		Vector2 posToAdd = CalcScreenAnchor();
		Vector2 posToRemove = lockTransformOnly == false ? CalcSpriteAnchor() : Vector2.zero;
		
		if(logInfo)
		{
			Debug.Log(new Vector3(posToAdd.x - posToRemove.x, posToAdd.y - posToRemove.y, cachedTransform.position.z) + ", " + posToRemove);
			// Clearing the flag limits logging to one pass; the Get*Point logs of this pass were
			// already printed inside CalcSpriteAnchor.
			logInfo = false;
		}
		
		cachedTransform.position = new Vector3(posToAdd.x - posToRemove.x, posToAdd.y - posToRemove.y, cachedTransform.position.z);
	}
	
	public Transform cachedTransform
	{
		get
		{
			if(m_Transform == null)
			{
				m_Transform = GetComponent<Transform>();
			}
			
			return m_Transform;
		}
	}
	
	public tk2dBaseSprite cachedSprite
	{
		get
		{
			if(m_Sprite == null)
			{
				m_Sprite = GetComponent<tk2dBaseSprite>();
			}
			
			return m_Sprite;
		}
	}
	
	/// <summary>
	/// Falls back to the main camera whenever none is stored, including when setCamera was unusable
	/// in Awake.
	/// </summary>
	public Camera cachedCamera
	{
		get
		{
			if(m_Camera == null)
			{
				m_Camera = Camera.mainCamera;
			}
			
			return m_Camera;
		}
	}
	
	public float cachedScreenWidth
	{
		get
		{
			if(m_ScreenWidth == -1 && cachedCamera != null)
			{
				// A nonzero ScreenBorders.s_MaxScreenWidth takes precedence; otherwise the
				// half-width is orthographicSize times aspect, e.g. 5 * 1.5 = 7.5. With no camera
				// the value stays -1 and -1 is returned.
				m_ScreenWidth = ScreenBorders.s_MaxScreenWidth != 0 ? ScreenBorders.s_MaxScreenWidth : cachedCamera.orthographicSize * cachedCamera.aspect;
			}
			
			return m_ScreenWidth;
		}
		// The assigned value is ignored: any set only resets the shared cache to -1 so the next
		// get recomputes it for all instances.
		set
		{
			m_ScreenWidth = -1;
		}
	}
	
	public float cachedScreenHeight
	{
		get
		{
			if(m_ScreenHeight == -1 && cachedCamera != null)
			{
				// For an orthographic camera orthographicSize is half the view height in world
				// units.
				m_ScreenHeight = cachedCamera.orthographicSize;
			}
			
			return m_ScreenHeight;
		}
		set
		{
			m_ScreenHeight = -1;
		}
	}
}
