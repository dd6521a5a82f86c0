/*
 * Abstract base for a sprite character built from child parts. It lazily caches its own components
 * and its BaseCharacterPart children, and shows or hides the character by toggling each part's
 * renderer and sprite. Subclasses supply building, default-frame data and the logic behind the
 * abstract PlayAnimation, and both public overloads route into it with cancelCurrent set to true.
 * Pause and Resume keep a local flag and pass on to a BaseCharacterController on the same object,
 * if one exists. Setup runs lazily from Appear, and Start builds only when no parts exist yet.
 */
using UnityEngine;

[ExecuteInEditMode]
public abstract class BaseCharacter : MonoBehaviour
{
   private GameObject m_GameObject;
   private Transform m_Transform;
   private Collider m_Collider;
   private Rigidbody m_RigidBody;

   private BaseCharacterPart[] m_Parts;
   private BaseCharacterController m_Controller;
   private bool m_CheckedForController;

   protected bool m_IsSetup;

   public BaseCharacterAnimation currentAnimation;
   [HideInInspector]
   public BaseCharacterAnimator currentAnimator;

   protected bool m_IsPaused;

   public virtual void Start()
   {
      // Reading cachedParts fills the cache on first use, so this really checks whether part
      // children already exist in the hierarchy, and an already built character is not rebuilt.
      if( cachedParts.Length == 0 ) //Only build if it hasn't been built already
      {
         Build();
      }
   }

   public abstract void Build();
   public abstract void SetupDefaultFrame();
   protected virtual void Setup()
   {
      m_IsSetup = true;

      // The character is marked as set up even when no parts exist, and the log is the only sign
      // of it.
      if( cachedParts == null || cachedParts.Length == 0 )
      {
         Debug.Log( "Error! No Cached Parts!" );
      }
   }

   public void Appear()
   {
      if( !m_IsSetup )
      {
         Setup();
      }

      foreach( BaseCharacterPart child in cachedParts )
      {
         child.cachedRenderer.enabled = true;
         child.cachedSprite.enabled = true;
      }
   }

   public void Disappear()
   {
      // The check only logs, and with an empty array the loop below simply does nothing.
      if( cachedParts == null || cachedParts.Length == 0 )
      {
         Debug.Log( "Error! No Cached Parts!" );
      }

      foreach( BaseCharacterPart child in cachedParts )
      {
         child.cachedRenderer.enabled = false;
         child.cachedSprite.enabled = false;
      }
   }

   public virtual void Pause()
   {
      m_IsPaused = true;
      if( cachedController != null )
      {
         cachedController.Pause();
      }
   }

   public virtual void Resume()
   {
      m_IsPaused = false;
      if( cachedController != null )
      {
         cachedController.Resume();
      }
   }

   public abstract void PlayAnimation( int animation, BaseCharacterQueuedAnimation.BaseCharacterQueuedAnimationDelegate animDelegate, float startDelay, float interpolationTime, int numLoops, BaseCharacterQueuedAnimation nextAnim, bool cancelCurrent );
   /// <summary>
   /// Defaults are no delay, 0.1 interpolation, numLoops -1 and no follow-up, and the current
   /// animation is always cancelled.
   /// </summary>
   public void PlayAnimation( int animation, BaseCharacterQueuedAnimation.BaseCharacterQueuedAnimationDelegate animDelegate = null, float startDelay = 0f, float interpolationTime = 0.1f, int numLoops = -1, BaseCharacterQueuedAnimation nextAnim = null )
   {
      PlayAnimation( animation, animDelegate, startDelay, interpolationTime, numLoops, nextAnim, true );
   }
   /// <summary>
   /// C# prefers the overload that needs no default values, so a call with just an id and a
   /// callback lands here with numLoops 0 instead of the defaulted overload's -1.
   /// </summary>
   public void PlayAnimation( int animation, BaseCharacterQueuedAnimation.BaseCharacterQueuedAnimationDelegate animDelegate ) //Plays once, so a given delegate is told when it completes
   {
      PlayAnimation( animation, animDelegate, 0f, 0.1f, 0, null, true );
   }

   public abstract void AnimationComplete( BaseCharacterQueuedAnimation animation );
   public abstract BaseFrameData[] GetDefaultFrame();

   public virtual BaseCharacterAnimationFrame[] GetFrameDataForAnimation( int animation )
   {
      return null;
   }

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

   public Collider cachedCollider
   {
      get
      {
         if( m_Collider == null )
         {
            m_Collider = GetComponent<Collider>();
         }

         return m_Collider;
      }
   }

   public Rigidbody cachedRigidBody
   {
      get
      {
         if( m_RigidBody == null )
         {
            m_RigidBody = GetComponent<Rigidbody>();
         }

         return m_RigidBody;
      }
   }

   public BaseCharacterPart[] cachedParts
   {
      get
      {
         if( m_Parts == null )
         {
            m_Parts = GetComponentsInChildren<BaseCharacterPart>();
         }

         return m_Parts;
      }

      // The assigned value is ignored: any assignment, even null, clears the cache so the next
      // read scans the children again.
      set
      {
         m_Parts = null;
      }
   }

   public bool isPaused
   {
      get
      {
         return m_IsPaused;
      }
   }

   public BaseCharacterController cachedController
   {
      get
      {
         // The flag makes a missing controller a one-time lookup: after one failed GetComponent,
         // null is returned without searching again, so a controller added later is not picked up.
         if( !m_CheckedForController && m_Controller == null )
         {
            m_CheckedForController = true;
            m_Controller = GetComponent<BaseCharacterController>();
         }
         return m_Controller;
      }
   }
}
