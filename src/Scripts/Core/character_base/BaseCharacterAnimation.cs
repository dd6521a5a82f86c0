/*
 * Abstract animation that a concrete class fills with frame data. Every Setup overload feeds into
 * the six-argument one, which makes sure the character has a default frame and an animator before
 * playback starts.
 */
using UnityEngine;

public abstract class BaseCharacterAnimation
{
   public bool isCancelled;
   protected static bool[] m_AnimatesColour;
   protected static bool[] m_AnimatesRenderer;

   public virtual void Setup( BaseCharacter character, float startDelay, float interpolationTime, int numLoops )
   {
      Setup( character, null, startDelay, interpolationTime, numLoops, null );
   }

   public virtual void Setup( BaseCharacter character, float startDelay, float interpolationTime, int numLoops, BaseCharacterQueuedAnimation nextAnim )
   {
      Setup( character, null, startDelay, interpolationTime, numLoops, nextAnim );
   }

   public virtual void Setup( BaseCharacter character, BaseCharacterQueuedAnimation.BaseCharacterQueuedAnimationDelegate animDelegate, float startDelay, float interpolationTime, int numLoops )
   {
      Setup( character, animDelegate, startDelay, interpolationTime, numLoops, null );
   }

   public virtual void Setup( BaseCharacter character, BaseCharacterQueuedAnimation.BaseCharacterQueuedAnimationDelegate animDelegate, float startDelay, float interpolationTime, int numLoops, BaseCharacterQueuedAnimation nextAnim )
   {
      // The default frame is built only when it is missing. The animator is created once and then
      // reused by later animations on the same character.
      if( character.GetDefaultFrame() == null )
         character.SetupDefaultFrame();

      if( character.currentAnimator == null )
         character.currentAnimator = new BaseCharacterAnimator( character );
   }

   public abstract BaseFrameData[] GetFrameAtIndex( int index );

   /// <summary>
   /// Frames, animatesColour and animatesRenderer all return null here, so only subclasses that
   /// hold data give real values.
   /// </summary>
   public virtual BaseCharacterAnimationFrame[] frames
   {
      get
      {
         return null;
      }
   }

   public virtual bool[] animatesColour
   {
      get
      {
         return null;
      }
   }

   public virtual bool[] animatesRenderer
   {
      get
      {
         return null;
      }
   }
}
