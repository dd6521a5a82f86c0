/*
 * Keeps a tile's anchor settings and lazily fetches and caches its Transform, tk2dSprite and
 * tk2dSlicedSprite components, so each is looked up only once while it is present.
 */
using UnityEngine;

public class BaseTileMapTile : MonoBehaviour
{
    private Transform m_Transform;
    private tk2dSprite m_Sprite;
    private tk2dSlicedSprite m_SlicedSprite;
    public TileAnchor cellAnchor = TileAnchor.MiddleCenter;
    public TileAnchor spriteAnchor = TileAnchor.MiddleCenter;



    //Properties----------------------------
    public Transform cachedTransform
    {
        get
        {
            // Unity's overloaded null check also matches a destroyed component, so the lookup runs
            // again.
            if (m_Transform == null)
            {
                m_Transform = GetComponent<Transform>();
            }
            return m_Transform;
        }
    }

    public tk2dSprite cachedSprite
    {
        get
        {
            if (m_Sprite == null)
            {
                m_Sprite = GetComponent<tk2dSprite>();
            }
            return m_Sprite;
        }
    }

    public tk2dSlicedSprite cachedSlicedSprite
    {
        get
        {
            // A GameObject without this component yields null here, and GetComponent runs again on
            // every read.
            if (m_SlicedSprite == null)
            {
                m_SlicedSprite = GetComponent<tk2dSlicedSprite>();
            }
            return m_SlicedSprite;
        }
    }
}
