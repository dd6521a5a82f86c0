/*
 * Describes one requested animation with its delay, interpolation, loop count and an optional
 * follow-up request. It raises AnimationComplete to its listeners when OnComplete is called.
 */
using UnityEngine;

public class BaseCharacterQueuedAnimation
{
   public int animation = -1;
   public float startDelay;
   public float interpolationTime;
   public int numLoops = -1;
   /// <summary>
   /// Links requests into a chain that a player can start after this one.
   /// </summary>
   public BaseCharacterQueuedAnimation nextAnim;
   public bool isCancelled;

   public delegate void BaseCharacterQueuedAnimationDelegate( BaseCharacterQueuedAnimation sender );
   public event BaseCharacterQueuedAnimationDelegate AnimationComplete;

   public BaseCharacterQueuedAnimation( int animation, BaseCharacterQueuedAnimationDelegate animDelegate, float startDelay, float interpolationTime, int numLoops, BaseCharacterQueuedAnimation nextAnim = null )
   {
      this.animation = animation;
      this.startDelay = startDelay;
      this.interpolationTime = interpolationTime;
      this.numLoops = numLoops;
      this.nextAnim = nextAnim;
      if( animDelegate != null )
         AnimationComplete += animDelegate;
   }

   public void OnComplete()
   {
      // With no subscribers the event is null, so completion passes without a call.
      if( AnimationComplete != null)
         AnimationComplete( this );
   }
}
