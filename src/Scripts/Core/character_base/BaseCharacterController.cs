/*
 * Optional companion component that passes animation requests to the BaseCharacter on the same
 * object. It keeps its own paused flag, which BaseCharacter.Pause and Resume set.
 */
using UnityEngine;

public abstract class BaseCharacterController : MonoBehaviour
{
   private BaseCharacter m_Character;
   protected bool m_IsPaused;

   public virtual void PlayAnimation( int animation, BaseCharacterQueuedAnimation.BaseCharacterQueuedAnimationDelegate animDelegate, float startDelay, float interpolationTime, int numLoops, BaseCharacterQueuedAnimation nextAnim )
   {
      // This resolves to the six-argument overload, which always cancels the animation already
      // playing.
      cachedCharacter.PlayAnimation( animation, animDelegate, startDelay, interpolationTime, numLoops, nextAnim );
   }

   public virtual void Pause()
   {
      m_IsPaused = true;
   }

   public virtual void Resume()
   {
      m_IsPaused = false;
   }

   public BaseCharacter cachedCharacter
   {
      get
      {
         if( m_Character == null )
         {
            m_Character = GetComponent<BaseCharacter>();
         }

         return m_Character;
      }
      set
      {
         m_Character = value;
      }
   }

   public int currentAnimation
   {
      get
      {
         // -1 means no animator exists yet, since one is only created in
         // BaseCharacterAnimation.Setup.
         if( cachedCharacter.currentAnimator == null )
         {
            return -1;
         }
         else
         {
            return cachedCharacter.currentAnimator.currentAnimation;
         }
      }
   }
}
