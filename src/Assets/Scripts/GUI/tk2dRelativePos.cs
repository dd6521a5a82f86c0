/*
 * Places the object from a relative screen position measured against the main camera's
 * orthographic half-size and aspect, and optionally rescales it when the screen's aspect differs
 * from a chosen design aspect. Start disables the component when there is no main camera;
 * otherwise coSetup sets m_TargetRatio and m_CurrentRatio, detects children, scales, then
 * positions while keeping the current y. The RelativePosition setter repositions afterwards using
 * the m_CurrentRatio that coSetup stored. It also runs in edit mode.
 */
using UnityEngine;
using System.Collections;

[ExecuteInEditMode]
public class tk2dRelativePos : MonoBehaviour 
{
	public enum TargetRes
	{
		ResAutodetect,
		Res1024x768,
		Res768x1024,
		Res960x640,
		Res640x960,
		Res480x320,
		Res320x480
	}
	
	/// <summary>
	/// Design resolution whose aspect ratio is the reference for UpdateScale; Autodetect uses the
	/// camera's own aspect.
	/// </summary>
	[SerializeField]
	protected TargetRes m_ScreenResolution = TargetRes.Res1024x768;
	
	[SerializeField]
	protected Vector2 m_RelativePosition;
	/// <summary>
	/// A new value moves the object at once, y included; an equal value is ignored.
	/// </summary>
	public Vector2 RelativePosition {
		get {
			return m_RelativePosition;
		}
		set {
			if (value != m_RelativePosition)
			{
				m_RelativePosition = value;
				m_OldRelativePosition = value;
				UpdatePosition(false);
			}
		}
	}
	
	public float m_TargetRatio;
	public float m_CurrentRatio;
	
	private Vector2 m_OldRelativePosition;
	private Vector2 m_RealPos;
	
	public bool m_ShouldScaleDown = false;
	public bool m_ShouldScaleUp = false;
	
	public bool m_DontScaleX = false;
	public bool m_DontScaleY = false;
	public bool m_DontScaleZ = false;
	
	private bool m_HasChildren;
	
    private tk2dBaseSprite m_Sprite;
    private Transform m_Transform;
    private Camera m_Camera;
	
    /// <summary>
    /// Without a camera the component disables itself and setup never runs.
    /// </summary>
    void Start()
    {
		if(!cachedCamera)
		{
			enabled = false;
			return;
		}
		
		StartCoroutine(coSetup());
    }
	
	IEnumerator coSetup()
	{
		yield return 0;
		
		SetupCurrentRes();
		
		if(cachedCamera)
		{
			m_CurrentRatio = cachedCamera.aspect;
		}
		else
		{
			m_CurrentRatio = 1f;
		}
		
		// The array includes this object's own Transform, so a length above 1 means at least one
		// child.
		m_HasChildren = GetComponentsInChildren<Transform>().Length > 1;
		
		UpdateScale();
		UpdatePosition(true);
	}
	
	void UpdatePosition(bool inGameLoad)
	{
		// x in -0.5..0.5 and y in 0..1 span the view: with orthographicSize 384 and ratio 4/3 the
		// half-width is 512, so x 0.25 gives 0.75*1024-512 = 256 and y 0.5 gives 0.
		m_RealPos = new Vector2(((m_RelativePosition.x + 0.5f) * (cachedCamera.orthographicSize * m_CurrentRatio) * 2) - (cachedCamera.orthographicSize * m_CurrentRatio), (m_RelativePosition.y * cachedCamera.orthographicSize * 2) - cachedCamera.orthographicSize);

		// x and y are rounded to whole units plus 0.1 and z is rounded; when inGameLoad is true
		// the current y is kept instead of the computed one.
		cachedTransform.position = new Vector3(Mathf.RoundToInt(m_RealPos.x) + 0.1f, Mathf.RoundToInt(inGameLoad ? cachedTransform.position.y : m_RealPos.y) + 0.1f, Mathf.RoundToInt(cachedTransform.position.z));
		m_OldRelativePosition = m_RelativePosition;
	}

	void SetupCurrentRes()
	{
		switch(m_ScreenResolution)
		{
		case TargetRes.ResAutodetect:
			m_TargetRatio = cachedCamera.aspect;
			break;
		case TargetRes.Res1024x768:
			m_TargetRatio = (float)1024 / 768;
			break;
		case TargetRes.Res768x1024:
			m_TargetRatio = (float)768 / 1024;
			break;
		case TargetRes.Res960x640:
		// 480x320 shares the ratio of 960x640, as 320x480 shares that of 640x960.
		case TargetRes.Res480x320:
			m_TargetRatio = (float)960 / 640;
			break;
		case TargetRes.Res640x960:
		case TargetRes.Res320x480:
			m_TargetRatio = (float)640 / 960;
			break;
		default:
			break;
		}
	}
	
	void UpdateRelativePosition()
	{
		if(!cachedCamera)
		{
			return;
		}
		
		m_RealPos = new Vector2(cachedTransform.position.x, cachedTransform.position.y);
		// The inverse of UpdatePosition, except that the width uses m_TargetRatio instead of
		// m_CurrentRatio.
		m_RelativePosition = new Vector2(((m_RealPos.x + (cachedCamera.orthographicSize * m_TargetRatio)) / 2) / (cachedCamera.orthographicSize * m_TargetRatio) - 0.5f, (m_RealPos.y + (cachedCamera.orthographicSize)) / 2 / (cachedCamera.orthographicSize));        
		m_OldRelativePosition = m_RelativePosition;
	}
	
	void UpdateScale()
	{
		// The factor is current over target, e.g. 1.5 / 1.333 = 1.125; with Autodetect the ratios
		// are equal and nothing changes. Each call multiplies the existing scale again; with
		// children the transform is scaled, otherwise the sprite's scale.
		if((m_CurrentRatio < m_TargetRatio && m_ShouldScaleDown) || (m_CurrentRatio > m_TargetRatio && m_ShouldScaleUp))
		{
			if(m_HasChildren)
			{
				cachedTransform.localScale = new Vector3(m_DontScaleX ? cachedTransform.localScale.x : cachedTransform.localScale.x * (m_CurrentRatio / m_TargetRatio), m_DontScaleY ? cachedTransform.localScale.y : cachedTransform.localScale.y * (m_CurrentRatio / m_TargetRatio), m_DontScaleZ ? cachedTransform.localScale.z : cachedTransform.localScale.z * (m_CurrentRatio / m_TargetRatio));
			}
			else if(cachedSprite)
			{
				cachedSprite.scale = new Vector3(m_DontScaleX ? cachedSprite.scale.x : cachedSprite.scale.x * (m_CurrentRatio / m_TargetRatio), m_DontScaleY ? cachedSprite.scale.y : cachedSprite.scale.y * (m_CurrentRatio / m_TargetRatio), m_DontScaleZ ? cachedSprite.scale.z : cachedSprite.scale.z * (m_CurrentRatio / m_TargetRatio));
			}
		}
	}
	
	void Update()
	{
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
}
