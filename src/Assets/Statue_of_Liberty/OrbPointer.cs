/*
 * Draws an on-screen arrow toward a target Transform while that target is off camera, and hides it
 * when the target is missing or in view. Each frame Update turns the arrow toward the target and
 * pins it just inside the camera's edges at the target's coordinates. Lazily cached properties
 * supply the components and the camera's half-height and half-width; the half extents are read
 * once.
 */
using UnityEngine;

public class OrbPointer : MonoBehaviour
{
	#region Private Variables
	private Transform m_Transform = null;
	private Renderer m_Renderer = null;
	private Camera m_Camera = null;
	private Transform m_CameraTrans = null;
	private tk2dSprite m_Sprite = null;
	/// <summary>
	/// float.MaxValue marks "not read yet" for the lazy getters below, so later changes to the
	/// camera's size are never picked up.
	/// </summary>
	private float m_CameraHeight = float.MaxValue;
	private float m_CameraWidth = float.MaxValue;
	#endregion /* Private Variables */
	
	#region Public Variables
	public Transform target;
	#endregion /* Public Variables */
	
	#region Unity Methods
	private void Update()
	{
		if(target == null)
		{
			cachedRenderer.enabled = false;
			return;
		}
		
		// The rectangle is the camera center plus or minus the half extents, which is the whole
		// visible area; Contains tests only x and y.
		if(new Rect(cachedCameraTrans.position.x - cachedCameraWidth,
			cachedCameraTrans.position.y - cachedCameraHeight,
			cachedCameraWidth*2, cachedCameraHeight*2).Contains(target.position))
		{
			cachedRenderer.enabled = false;
			return;
		}
		
		// The angle is measured from the arrow's current position, before it is moved below.
		float angle = Mathf.Atan2(target.position.y - cachedTransform.position.y, target.position.x - cachedTransform.position.x)*Mathf.Rad2Deg;
		
		// Subtracting 90 turns atan2's angle from +x into one from +y. Lerping halfway each frame
		// smooths the turn, so its speed depends on frame rate.
		cachedTransform.rotation = Quaternion.Lerp(cachedTransform.rotation, Quaternion.Euler(0, 0, angle-90), 0.5f);
		
		// Clamps toward the side the target is on, with a different inset on each edge; e.g.
		// camera x 0, half-width 1024, target x 2000 gives min(824, 2000) = 824.
		float xPos = target.position.x < cachedCameraTrans.position.x ?
			Mathf.Max(cachedCameraTrans.position.x - cachedCameraWidth+400, target.position.x) :
			Mathf.Min(m_CameraTrans.position.x + cachedCameraWidth-200, target.position.x);
		
		float yPos = target.position.y < cachedCameraTrans.position.y ?
			Mathf.Max(cachedCameraTrans.position.y - cachedCameraHeight+250, target.position.y) :
			Mathf.Min(m_CameraTrans.position.y + cachedCameraHeight-578, target.position.y);
		
		cachedTransform.position = new Vector3(xPos, yPos, cachedTransform.localPosition.z);
		
		cachedRenderer.enabled = true;
	}
	#endregion /* Unity Methods */

	#region Public Properties
	public Transform cachedTransform
	{
		get
		{
			if(m_Transform == null)
			{	m_Transform = transform;	}
			return m_Transform;
		}
	}
	
	public Renderer cachedRenderer
	{
		get
		{
			if(m_Renderer == null)
			{	m_Renderer = renderer;	}
			return m_Renderer;
		}
	}
	
	public Camera cachedCamera
	{
		get
		{
			if(m_Camera == null)
			{	m_Camera = Camera.mainCamera;	}
			return m_Camera;
		}
	}
	
	public Transform cachedCameraTrans
	{
		get
		{
			if(m_CameraTrans == null)
			{	m_CameraTrans = cachedCamera.transform;	}
			return m_CameraTrans;
		}
	}
	
	public tk2dSprite cachedSprite
	{
		get
		{
			if(m_Sprite == null)
			{	m_Sprite = GetComponent<tk2dSprite>();	}
			return m_Sprite;
		}
	}
	
	public float cachedCameraHeight
	{
		get
		{
			if(m_CameraHeight == float.MaxValue)
			{	m_CameraHeight = cachedCamera.orthographicSize;	}
			return m_CameraHeight;
		}
	}
	
	public float cachedCameraWidth
	{
		get
		{
			// A nonzero ScreenBorders.s_MaxScreenWidth takes precedence; otherwise half-width is
			// orthographicSize times aspect, e.g. 768 * 1.333 = 1024.
			if(m_CameraWidth == float.MaxValue)
			{	m_CameraWidth = ScreenBorders.s_MaxScreenWidth != 0 ? ScreenBorders.s_MaxScreenWidth : cachedCamera.orthographicSize*cachedCamera.aspect;	}
			return m_CameraWidth;
		}
	}
	#endregion /* Public Properties */
}
