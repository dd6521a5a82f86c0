/*
 * Abstract base for GUI components that finds sibling components on the same GameObject the first
 * time each is asked for, keeps the reference, and looks it up again only while it is null. The
 * camera is found differently: the lookup climbs the parent chain and falls back to the scene's
 * main camera. Subclasses must say whether they use a given sprite collection and rebuild when
 * forced.
 */
using UnityEngine;

public abstract class tk2dGuiElement : MonoBehaviour, tk2dRuntime.ISpriteCollectionForceBuild
{
	private Transform m_Transform;
	private Camera m_Camera;
	private Renderer m_Renderer;
	private tk2dBaseSprite m_Sprite;
	private tk2dButton m_Button;
	protected tk2dTextMesh m_Text;
	private FourVertexGradient m_Gradient;
	protected tk2dSlider m_Slider;
	private bool m_CheckedForSprite = false;
	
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
	
	public Camera cachedCamera
	{
		get
		{
			if(m_Camera == null)
			{
				Transform tr = cachedTransform;
				
				// Climbs the ancestors; at each parent, a child named "Main Camera" that has a
				// camera is taken and ends the climb.
				while(tr && tr.camera == null)
				{
					tr = tr.parent;
					
					if(tr)
					{
						Transform childCam = tr.FindChild("Main Camera");
						
						if(childCam)
						{
							m_Camera = childCam.camera;
						}
						
						if(m_Camera != null)
						{
							break;
						}
					}
				}
				
				// Runs when the climb stopped on a transform with its own camera, which can be
				// this one.
				if(tr && tr.camera != null)
				{
					m_Camera = tr.camera;
				}
				
				if(m_Camera == null)
				{
					m_Camera = Camera.mainCamera;
				}
			}
			
			return m_Camera;
		}
	}
	
	public Renderer cachedRenderer 
	{
		get 
		{
			if(m_Renderer == null)
			{			
				m_Renderer = GetComponent<Renderer>();
			}
			
			return m_Renderer;
		}
	}
	
	public tk2dBaseSprite cachedSprite 
	{
		get 
		{
			// The flag limits a missing sprite to one lookup, so a sprite added after the first
			// access is not found.
			if(m_CheckedForSprite == false && m_Sprite == null)
			{
				m_Sprite = GetComponent<tk2dBaseSprite>();
				m_CheckedForSprite = true;
			}
			
			return m_Sprite;
		}
	}
	
	public tk2dButton cachedButton
	{
		get
		{
			if(m_Button == null)
			{
				m_Button = GetComponent<tk2dButton>();
			}
			
			return m_Button;
		}
	}
	
	public virtual tk2dTextMesh cachedText
	{
		get
		{
			if(m_Text == null)
			{
				m_Text = GetComponent<tk2dTextMesh>();
			}
			
			return m_Text;
		}
	}
	
	public FourVertexGradient cachedGradient
	{
		get
		{
			if(m_Gradient == null)
			{
				m_Gradient = GetComponent<FourVertexGradient>();
			}
			
			return m_Gradient;
		}
	}
	
	public tk2dSlider cachedSlider
	{
		get
		{
			if(m_Slider == null)
			{
				m_Slider = GetComponent<tk2dSlider>();
			}
			return m_Slider;
		}
	}
	
	#region implemented abstract members of tk2dRuntime.ISpriteCollectionForceBuild
	
	public abstract bool UsesSpriteCollection(tk2dSpriteCollectionData spriteCollection);
	
	public abstract void ForceBuild();
	
	#endregion
}
