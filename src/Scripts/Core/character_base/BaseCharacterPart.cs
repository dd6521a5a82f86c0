/*
 * Marks a child object as a character part and lazily caches its GameObject, Transform, Renderer
 * and tk2dSprite, so BaseCharacter can toggle visibility without repeated GetComponent calls.
 */
using UnityEngine;

public class BaseCharacterPart : MonoBehaviour
{
   private GameObject m_GameObject;
   private Transform m_Transform;
   private Renderer m_Renderer;
   private tk2dSprite m_Sprite;
   /// <summary>
   /// This class never sets it, and it is hidden in the Inspector, so it stays null until other
   /// code assigns it.
   /// </summary>
   [HideInInspector]
   public BaseCharacterController parentController;

   public GameObject cachedGameObject
   {
      get
      {
         if( m_GameObject == null )
         {
            m_GameObject = gameObject;
         }

         return m_GameObject;
      }
   }

   public Transform cachedTransform
   {
      get
      {
         if( m_Transform == null )
         {
            m_Transform = GetComponent<Transform>();
         }

         return m_Transform;
      }
   }

   public Renderer cachedRenderer
   {
      get
      {
         // A null result is not cached, so while the component is absent the lookup repeats on
         // every read.
         if( m_Renderer == null )
         {
            m_Renderer = GetComponent<Renderer>();
         }

         return m_Renderer;
      }
   }

   public tk2dSprite cachedSprite
   {
      get
      {
         if( m_Sprite == null )
         {
            m_Sprite = GetComponent<tk2dSprite>();
         }

         return m_Sprite;
      }
   }

}
