using UnityEngine;

// One entry of the info orbs menu's list of facts: a button on a sliced sprite, with its "Text" and a "Lock" shown while locked.
public class InfoOrbButton : MonoBehaviour
{
	public bool isLocked;
	
	// Cached components
	Transform m_Transform;
	Renderer m_Renderer;
	tk2dButton m_Button;
	tk2dSprite m_LockSprite;
	tk2dSlicedSprite m_SlicedSprite;
	
	public Transform cachedTransform {
		get {
			if (m_Transform == null) {
				m_Transform = GetComponent<Transform>();
			}
			return m_Transform;
		}
	}
	
	public Renderer cachedRenderer {
		get {
			if (m_Renderer == null) {
				m_Renderer = GetComponent<Renderer>();
			}
			return m_Renderer;
		}
	}
	
	public tk2dButton cachedButton {
		get {
			if (m_Button == null) {
				m_Button = GetComponent<tk2dButton>();
			}
			return m_Button;
		}
	}
	
	public tk2dSprite cachedLockSprite {
		get {
			if (m_LockSprite == null) {
				m_LockSprite = cachedTransform.FindChild("Lock").GetComponent<tk2dSprite>();
			}
			return m_LockSprite;
		}
	}
	
	public tk2dSlicedSprite cachedSlicedSprite {
		get {
			if (m_SlicedSprite == null) {
				m_SlicedSprite = GetComponent<tk2dSlicedSprite>();
			}
			return m_SlicedSprite;
		}
	}
}
