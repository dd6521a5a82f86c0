/*
 * Gives a level part lazily cached access to its own Transform, Renderer and tk2d sprite
 * components, each fetched with GetComponent on first use and reused afterward.
 */
using UnityEngine;

public class BaseLevelPart : MonoBehaviour {

    Transform m_Transform;

    Renderer m_Renderer;

    tk2dSprite m_Sprite;

    tk2dSlicedSprite m_SlicedSprite;

    public Transform cachedTransform
    {
        get
        {
            // If the component is absent, GetComponent returns null, so the cache stays empty and
            // the lookup repeats on every access, as in the other three properties.
            if (m_Transform == null) m_Transform = GetComponent<Transform>();
            return m_Transform;
        }
    }

    public Renderer cachedRenderer
    {
        get
        {
            if (m_Renderer == null) m_Renderer = GetComponent<Renderer>();
            return m_Renderer;
        }
    }

    public tk2dSprite cachedSprite
    {
        get
        {
            if (m_Sprite == null) m_Sprite = GetComponent<tk2dSprite>();
            return m_Sprite;
        }
    }

    public tk2dSlicedSprite cachedSlicedSprite
    {
        get
        {
            if (m_SlicedSprite == null) m_SlicedSprite = GetComponent<tk2dSlicedSprite>();
            return m_SlicedSprite;
        }
    }
}
