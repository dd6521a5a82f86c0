	/*
	 * Sizes and places the two gradient panels under this object, "BorderLeft" and "BorderRight",
	 * so they cover the part of the orthographic parent camera's view that lies beyond
	 * ±maxScreenWidth horizontally. Start computes the layout once; when playing at an aspect
	 * below 1.5 it instead hides the borders and disables the component. Update repeats the layout
	 * every frame in play mode, so changes in aspect are followed. Because of ExecuteInEditMode,
	 * Start also runs in the editor, where a narrow aspect does not disable anything.
	 */
	#region UsingDirectiviesAndNamespace
	
using System;

using UnityEngine;

using Object = System.Object;

#pragma warning disable 0414

	#endregion

	#region Class ScreenBorders

	[ExecuteInEditMode]
	public class ScreenBorders : MonoBehaviour
	{
		#region MemberVariables
		
		private Transform m_Transform = null;
		
		private Camera m_Camera = null;
		
		private FourVertexGradient m_BorderLeft = null;
		private FourVertexGradient m_BorderRight = null;
		
		/// <summary>
		/// Shared by every instance: the first one to start sets it, and the others leave it as it
		/// is.
		/// </summary>
		public static int s_MaxScreenWidth = 0;

		private float m_CamHeight = 0.0f;
		 
		public int maxScreenWidth = 1152;

		#endregion
		
		#region UnityMessages
		
		private void Start()
		{
			// Any value set in the inspector is overwritten here.
			maxScreenWidth = 1152;
			
			if (cachedCamera != null && cachedCamera.enabled == true)
			{
				m_CamHeight = cachedCamera.orthographicSize;
				
				if (maxScreenWidth == 0)
				{
					maxScreenWidth = Mathf.FloorToInt(m_CamHeight * 1.5f);
				}

				if (s_MaxScreenWidth == 0)
				{
					s_MaxScreenWidth = maxScreenWidth;
				}
				
				// An aspect of exactly 1.5 falls into the else branch, so the borders are shown.
				if (cachedCamera.aspect < 1.5f)
				{
					if (Application.isPlaying)
					{
						cachedBorderLeft.cachedRenderer.enabled = false;
						cachedBorderRight.cachedRenderer.enabled = false;
						
						enabled = false;
						// Returning here skips the layout, and since the component is now
						// disabled, Update will not run.
						return;
					}
				}
				else
				{
					cachedBorderLeft.cachedRenderer.enabled = true;
					cachedBorderRight.cachedRenderer.enabled = true;
					
					enabled = true;
				}

				// The x scale is how far the camera's half-width goes beyond maxScreenWidth.
				// Example: orthographicSize 768 at aspect 2.0 gives a half-width of 1536, so the
				// left scale is -(1536 - 1152) = -384, the right scale is 384, and the positions
				// come out at -384 - 1152 = -1536 and 384 + 1152 = 1536. A z of 10 places them
				// behind content at z 0.
				cachedBorderLeft.cachedTransform.localScale = new Vector3(-(m_CamHeight * cachedCamera.aspect - maxScreenWidth), m_CamHeight, 1.0f);
				cachedBorderRight.cachedTransform.localScale = new Vector3(-cachedBorderLeft.cachedTransform.localScale.x, m_CamHeight, 1.0f);
				
				cachedBorderLeft.cachedTransform.localPosition = new Vector3(cachedBorderLeft.cachedTransform.localScale.x - maxScreenWidth, cachedTransform.localPosition.y, 10.0f);
				cachedBorderRight.cachedTransform.localPosition = new Vector3(cachedBorderRight.cachedTransform.localScale.x + maxScreenWidth, cachedTransform.localPosition.y, 10.0f);
			}
		}
		
		/// <summary>
		/// Works only in play mode. It only ever turns the renderers on, and only at an aspect
		/// strictly above 1.5.
		/// </summary>
		private void Update()
		{
			if (cachedCamera == null || cachedCamera.enabled == false)
			{
				return;
			}
			
			if (cachedCamera.enabled == true && Application.isPlaying)
			{
				// If we're doing this from the editor we might not have a camHeight yet
				if (m_CamHeight == 0.0f)
				{
					m_CamHeight = cachedCamera.orthographicSize;
				}
				
				if (maxScreenWidth == 0)
				{
					maxScreenWidth = Mathf.FloorToInt(m_CamHeight * 1.5f);
				}

				if (s_MaxScreenWidth == 0)
				{
					s_MaxScreenWidth = maxScreenWidth;
				}

				cachedBorderLeft.cachedTransform.localScale = new Vector3(-(m_CamHeight * cachedCamera.aspect - maxScreenWidth), m_CamHeight, 1.0f);
				cachedBorderRight.cachedTransform.localScale = new Vector3(-cachedBorderLeft.cachedTransform.localScale.x, m_CamHeight, 1.0f);
				
				cachedBorderLeft.cachedTransform.localPosition = new Vector3(cachedBorderLeft.cachedTransform.localScale.x - maxScreenWidth, cachedTransform.localPosition.y, 10.0f);
				cachedBorderRight.cachedTransform.localPosition = new Vector3(cachedBorderRight.cachedTransform.localScale.x + maxScreenWidth, cachedTransform.localPosition.y, 10.0f);
			
				if (cachedCamera.aspect > 1.5f)
				{
					cachedBorderLeft.cachedRenderer.enabled = true;
					cachedBorderRight.cachedRenderer.enabled = true;
				}
			}
		}
		
		#endregion
		
		#region Accessors & Mutators
		
		public new Transform cachedTransform {
			get {
				if (m_Transform == null)
				{
					m_Transform = transform;
				}
				
				return m_Transform;
			}
		}
		
		/// <summary>
		/// The camera is looked up on the parent transform. If the parent has no Camera, this
		/// returns null, and Start and Update then do nothing.
		/// </summary>
		public Camera cachedCamera { 
			get {
				if (m_Camera == null)
				{
					m_Camera = ((Camera)cachedTransform.parent.GetComponent(typeof(Camera)));
				}
				return m_Camera;
			}
		}
		
		public FourVertexGradient cachedBorderLeft { 
			get {
				if (m_BorderLeft == null)
				{
					// The lookup is by exact child name, so renaming the child breaks it.
					m_BorderLeft = ((FourVertexGradient)cachedTransform.FindChild("BorderLeft").GetComponent(typeof(FourVertexGradient)));
				}
				return m_BorderLeft;
			}
		}
		
		public FourVertexGradient cachedBorderRight { 
			get {
				if (m_BorderRight == null)
				{
					m_BorderRight = ((FourVertexGradient)cachedTransform.FindChild("BorderRight").GetComponent(typeof(FourVertexGradient)));
				}
				return m_BorderRight;
			}
		}
		
		#endregion 
	}

	#endregion
