/*
 * Switches a menu screen's child tk2d elements on and off in two independent groups:
 * Appear/Disappear toggle the renderers of sprites, gradient sprites, mask sprites and text
 * meshes, while Enable/Disable toggle button and CustomAnimation components. Each group's
 * components are found lazily through the cached* properties and reused until a ClearCache method
 * resets the arrays, so later changes to the children are seen only after a clear. The methods are
 * virtual, so subclasses can extend them.
 */
using UnityEngine;
using System.Collections;

public class tk2dMenuScreen : tk2dGuiElement 
{
	/// <summary>
	/// Each cache array stays null until its cached* property fills it; null means search the
	/// children again on the next access.
	/// </summary>
	private tk2dSprite[] m_Sprites = null;
	private tk2dGradientSprite[] m_GradientSprites = null;
	private tk2dMaskSprite[] m_MaskSprites = null;
	private tk2dButton[] m_Buttons = null;
	private tk2dTextMesh[] m_Texts = null;
	private CustomAnimation[] m_Animations = null;
	
	/// <summary>
	/// Only renderers are switched on here; buttons and animations keep their state, so input is
	/// turned on separately through Enable.
	/// </summary>
	public virtual void Appear()
	{
		foreach(tk2dSprite sprite in cachedSprites)
		{
			sprite.cachedRenderer.enabled = true;
		}
		
		foreach(tk2dGradientSprite sprite in cachedGradientSprites)
		{
			sprite.cachedRenderer.enabled = true;
		}
		
		foreach(tk2dMaskSprite sprite in cachedMaskSprites)
		{
			sprite.cachedRenderer.enabled = true;
		}
		
		foreach(tk2dTextMesh text in cachedTexts)
		{
			text.cachedRenderer.enabled = true;
		}
	}
	
	public virtual void Disappear()
	{
		foreach(tk2dSprite sprite in cachedSprites)
		{
			sprite.cachedRenderer.enabled = false;
		}
		
		foreach(tk2dGradientSprite sprite in cachedGradientSprites)
		{
			sprite.cachedRenderer.enabled = false;
		}
		
		foreach(tk2dMaskSprite sprite in cachedMaskSprites)
		{
			sprite.cachedRenderer.enabled = false;
		}
		
		foreach(tk2dTextMesh text in cachedTexts)
		{
			text.cachedRenderer.enabled = false;
		}
	}

	public virtual void Enable()
	{
		EnableButtons();
		EnableAnimations();
	}
	
	public virtual void Disable()
	{
		DisableButtons();
		DisableAnimations();
	}
	
	public virtual void EnableButtons()
	{
		foreach(tk2dButton button in cachedButtons)
		{
			button.enabled = true;
		}
	}
	
	public virtual void DisableButtons()
	{
		foreach(tk2dButton button in cachedButtons)
		{
			button.enabled = false;
		}
	}
	
	public virtual void EnableAnimations()
	{
		foreach(CustomAnimation anim in cachedAnimations)
		{
			anim.enabled = true;
		}
	}
	
	public virtual void DisableAnimations()
	{
		foreach(CustomAnimation anim in cachedAnimations)
		{
			anim.enabled = false;
		}
	}
	
	/// <summary>
	/// The default transition coroutines yield once and finish, so a caller waiting on them resumes
	/// after one frame.
	/// </summary>
	public virtual IEnumerator coAnimIn()
	{
		yield return 0;
	}
	
	public virtual IEnumerator coAnimOut()
	{
		yield return 0;
	}
	
	/// <summary>
	/// Dropping all six arrays makes the next access of each cached* property search the children
	/// again; the single-type variants below reset only sprites, buttons or animations.
	/// </summary>
	public virtual void ClearCache()
	{
		m_Sprites = null;
		m_GradientSprites = null;
		m_MaskSprites = null;
		m_Buttons = null;
		m_Texts = null;
		m_Animations = null;
	}
	
	public virtual void ClearCachedSprite()
	{
		m_Sprites = null;
	}
	
	public virtual void ClearCachedButtons()
	{
		m_Buttons = null;
	}
	
	public virtual void ClearCachedAnimations()
	{
		m_Animations = null;
	}
	
	/// <summary>
	/// Reports that no sprite collection is used, and ForceBuild below has nothing to rebuild.
	/// </summary>
	public override bool UsesSpriteCollection(tk2dSpriteCollectionData spriteCollection)
	{
		return false;
	}
	
	public override void ForceBuild()
	{
	}
	
	/// <summary>
	/// GetComponentsInChildren runs once, on first access, and includes this object; with Unity's
	/// default it skips inactive objects, so children inactive at that moment stay left out until
	/// the cache is cleared.
	/// </summary>
	public tk2dSprite[] cachedSprites
	{
		get
		{
			if(m_Sprites == null)
			{
				m_Sprites = GetComponentsInChildren<tk2dSprite>();
			}
			
			return m_Sprites;
		}
	}
	
	public tk2dGradientSprite[] cachedGradientSprites
	{
		get
		{
			if(m_GradientSprites == null)
			{
				m_GradientSprites = GetComponentsInChildren<tk2dGradientSprite>();
			}
			
			return m_GradientSprites;
		}
	}
	
	public tk2dMaskSprite[] cachedMaskSprites
	{
		get
		{
			if(m_MaskSprites == null)
			{
				m_MaskSprites = GetComponentsInChildren<tk2dMaskSprite>();
			}
			
			return m_MaskSprites;
		}
	}
	
	public tk2dButton[] cachedButtons
	{
		get
		{
			if(m_Buttons == null)
			{
				m_Buttons = GetComponentsInChildren<tk2dButton>();
			}
			
			return m_Buttons;
		}
	}

	public tk2dTextMesh[] cachedTexts
	{
		get
		{
			if(m_Texts == null)
			{
				m_Texts = GetComponentsInChildren<tk2dTextMesh>();
			}
			
			return m_Texts;
		}
	}
	
	public CustomAnimation[] cachedAnimations
	{
		get
		{
			if(m_Animations == null)
			{
				m_Animations = GetComponentsInChildren<CustomAnimation>();
			}
			
			return m_Animations;
		}
	}
}
