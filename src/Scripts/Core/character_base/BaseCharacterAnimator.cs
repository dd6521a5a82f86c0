/*
 * Plays queued keyframe animations on a BaseCharacter's parts, each step running as a coroutine
 * hosted by the character. QueueAnimation feeds coQueueAnimation, which appends an animation and
 * its nextAnim chain to a shared queue and starts coPlayCharacterAnimation when m_IsAnimating
 * shows no player is running. The player takes each animation in turn and blends the parts from
 * their current pose into its first frame through coInterpolateToAnimation. It then steps through
 * the frames, lerping between neighbours, until the loop count is reached, the animation is
 * cancelled or the character is disabled. Cancelling clears the queue and flags m_CurrentAnimation
 * so the running loops break and move on.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BaseCharacterAnimator
{
   private BaseCharacter m_Character;
   /// <summary>
   /// Non-generic queue of BaseCharacterQueuedAnimation entries, cast back on each Dequeue; both
   /// the queueing and the playing coroutines use it.
   /// </summary>
   private Queue animationQueue = new Queue();
   private BaseCharacterQueuedAnimation m_CurrentAnimation;
   private bool m_IsAnimating;
   /// <summary>
   /// Counts completed passes through the current animation's frames, reset to zero when a new
   /// animation starts.
   /// </summary>
   private int m_CurrLoopNum;

   public BaseCharacterAnimator( BaseCharacter character )
   {
      m_Character = character;
   }

   /// <summary>
   /// Queues with no delay; the coroutine is started on the character because this class is not a
   /// MonoBehaviour and cannot start one itself.
   /// </summary>
   public void QueueAnimation( BaseCharacterQueuedAnimation animation, bool cancelCurrent )
   {
      m_Character.StartCoroutine( coQueueAnimation( animation, cancelCurrent, 0 ) );
   }

   public IEnumerator coQueueAnimation( BaseCharacterQueuedAnimation animation, bool cancelCurrent, float secondsDelay )
   {
      // Clearing before the enqueue leaves the new animation and its chain as the only pending
      // entries.
      if( cancelCurrent )
      {
         animationQueue.Clear();
      }

      animationQueue.Enqueue( animation );
      BaseCharacterQueuedAnimation nextAnim = animation.nextAnim;
      if( nextAnim != null )
      {
         // Started before any yield, the nested coroutine runs up to its own yield at once, so the
         // chain is enqueued right after this animation in order (A, A.nextAnim,
         // A.nextAnim.nextAnim); startDelay postpones only that entry's cancel and start step, not
         // its place in the queue.
         m_Character.StartCoroutine( coQueueAnimation( nextAnim, false, nextAnim.startDelay ) );
      }

      if( secondsDelay > 0 )
      {
         yield return new WaitForSeconds( secondsDelay );
      }

      // The running animation is only flagged, not stopped; the player loops check isCancelled
      // each frame and then go on to the next queued entry.
      if( cancelCurrent && m_CurrentAnimation != null )
      {
         m_CurrentAnimation.isCancelled = true;
      }

      // If a player is already running it reaches the new entry itself once the current animation
      // ends.
      if( !m_IsAnimating )
      {
         m_Character.StartCoroutine( coPlayCharacterAnimation() );
      }
   }

   public IEnumerator coPlayCharacterAnimation()
   {
      m_IsAnimating = true;
      while( m_Character.enabled && animationQueue.Count > 0 )
      {
         m_CurrentAnimation = (BaseCharacterQueuedAnimation)animationQueue.Dequeue();
         // Skips entries flagged as cancelled; if every remaining one is cancelled, the current
         // animation becomes null and the player stops.
         while( m_CurrentAnimation.isCancelled )
         {
            if( animationQueue.Count == 0 )
            {
               m_CurrentAnimation = null;
               break;
            }
            else
            {
               m_CurrentAnimation = (BaseCharacterQueuedAnimation)animationQueue.Dequeue();
            }
         }

         if( m_CurrentAnimation == null )
         {
            break;
         }

         // Waits for the blend into frame 0 to finish before the keyframes play.
         yield return m_Character.StartCoroutine( coInterpolateToAnimation( m_CurrentAnimation ) );
         BaseCharacterAnimationFrame[] frames = m_Character.GetFrameDataForAnimation( m_CurrentAnimation.animation );
         m_CurrLoopNum = 0;
         while( m_Character.enabled )
         {
            for( int frameNum = 0; frameNum < frames.Length; frameNum++ )
            {
               float t = 0;
               float duration = frames[frameNum].duration;
               // A zero-duration frame snaps every part straight to its pose and holds it for one
               // rendered frame.
               if( duration == 0 )
               {
                  for( int i = 0; i < frames[frameNum].data.Length; i++ )
                  {
                     BaseFrameData newData = frames[frameNum].data[i];
                     // Frame data is indexed in step with cachedParts, so each frame must hold no
                     // more entries than the character has cached parts.
                     BaseCharacterPart part = m_Character.cachedParts[i];

                     if( part.cachedTransform.localPosition != newData.position )
                     {
                        part.cachedTransform.localPosition = newData.position;
                     }

                     if( part.cachedTransform.localRotation != newData.qRotation )
                     {
                        part.cachedTransform.localRotation = newData.qRotation;
                     }

                     if( part.cachedRenderer.enabled != newData.rendererEnabled )
                     {
                        part.cachedRenderer.enabled = newData.rendererEnabled;
                     }

                     if( part.cachedSprite != null )
                     {
                        part.cachedSprite.SetVertsToCurrent();
                     }
                  }

                  yield return 0;
               }
               else
               {
                  while( t < duration )
                  {
                     t += Time.deltaTime;
                     // Clamping makes the last step land exactly on the keyframe: with duration
                     // 0.2, t at 0.19 and a 0.03 delta, t becomes 0.2 and the lerp factor is 1.
                     if( t > duration )
                     {
                        t = duration;
                     }

                     for( int i = 0; i < frames[frameNum].data.Length; i++ )
                     {
                        // Frame 0 blends from the last frame, so a looping animation wraps
                        // smoothly; with three frames, frame 0 lerps from frame 2.
                        BaseFrameData oldData = frames[( frameNum == 0 ? frames.Length - 1 : frameNum - 1 )].data[i];
                        BaseFrameData newData = frames[frameNum].data[i];
                        BaseCharacterPart part = m_Character.cachedParts[i];

                        if( part.cachedTransform.localPosition != newData.position )
                        {
                           // Axes that already match between the two keyframes are set straight to
                           // the target instead of lerped.
                           part.cachedTransform.localPosition = new Vector3( ( oldData.position.x != newData.position.x ? Mathf.Lerp( oldData.position.x, newData.position.x, t / duration ) : newData.position.x ),
                              ( oldData.position.y != newData.position.y ? Mathf.Lerp( oldData.position.y, newData.position.y, t / duration ) : newData.position.y ),
                              ( oldData.position.z != newData.position.z ? Mathf.Lerp( oldData.position.z, newData.position.z, t / duration ) : newData.position.z ) );
                        }

                        if( part.cachedTransform.localRotation != newData.qRotation )
                        {
                           part.cachedTransform.localRotation = Quaternion.Lerp( oldData.qRotation, newData.qRotation, t / duration );
                        }

                        // Visibility switches only once the blend reaches the end of the frame.
                        if( t == duration && part.cachedRenderer.enabled != newData.rendererEnabled )
                        {
                           part.cachedRenderer.enabled = newData.rendererEnabled;
                        }

                        if( part.cachedSprite != null )
                        {
                           part.cachedSprite.SetVertsToCurrent();
                        }

                        if( m_CurrentAnimation.isCancelled || !m_Character.enabled )
                        {
                           // This break leaves only the part loop; the checks below leave the
                           // frame timer.
                           break;
                        }
                     }

                     // While paused, t does not advance, so the frame resumes where it stopped.
                     while( m_Character.isPaused )
                     {
                        yield return 0;
                     }

                     if( m_CurrentAnimation.isCancelled || !m_Character.enabled )
                     {
                        break;
                     }

                     yield return 0;
                  }
               }

               if( m_CurrentAnimation.isCancelled || !m_Character.enabled )
               {
                  break;
               }
            }

            // numLoops -1 repeats until cancelled or disabled; otherwise the count rises after
            // each pass and OnComplete fires once it exceeds numLoops, so numLoops 0 plays once
            // and 2 plays three times.
            if( m_CurrentAnimation.numLoops != -1 )
            {
               m_CurrLoopNum++;
               if( m_CurrLoopNum > m_CurrentAnimation.numLoops && !m_CurrentAnimation.isCancelled )
               {
                  m_CurrentAnimation.OnComplete();
                  break;
               }
            }

            if( m_CurrentAnimation.isCancelled || !m_Character.enabled )
            {
               break;
            }
         }
      }

      // Cleared so the next coQueueAnimation call starts a new player.
      m_IsAnimating = false;
   }

   /// <summary>
   /// Blends every part from its present pose into the first frame of nextAnim over
   /// interpolationTime, or snaps to it when that time is zero; the animation must have at least
   /// one frame.
   /// </summary>
   public IEnumerator coInterpolateToAnimation( BaseCharacterQueuedAnimation nextAnim )
   {
      BaseCharacterAnimationFrame[] frames = m_Character.GetFrameDataForAnimation( nextAnim.animation );
      int frameNum = 0;

      // Visibility is set to frame 0 up front, so parts appear or hide at the start of the blend
      // rather than at its end.
      for( int i = 0; i < frames[frameNum].data.Length; i++ )
      {
         if( m_Character.cachedParts[i].cachedRenderer.enabled != frames[frameNum].data[i].rendererEnabled )
         {
            m_Character.cachedParts[i].cachedRenderer.enabled = frames[frameNum].data[i].rendererEnabled;
         }
      }

      if( nextAnim.interpolationTime == 0 )
      {
         for( int i = 0; i < frames[frameNum].data.Length; i++ )
         {
            BaseFrameData newData = frames[frameNum].data[i];
            BaseCharacterPart part = m_Character.cachedParts[i];

            if( part.cachedTransform.localPosition != newData.position )
            {
               part.cachedTransform.localPosition = newData.position;
            }

            if( part.cachedTransform.localRotation != newData.qRotation )
            {
               part.cachedTransform.localRotation = newData.qRotation;
            }

            if( part.cachedRenderer.enabled != newData.rendererEnabled )
            {
               part.cachedRenderer.enabled = newData.rendererEnabled;
            }

            if( part.cachedSprite != null )
            {
               part.cachedSprite.SetVertsToCurrent();
            }
         }
      }
      else
      {
         BaseFrameData[] oldData = new BaseFrameData[frames[frameNum].data.Length];
         for( int i = 0; i < frames[frameNum].data.Length; i++ )
         {
            // Only the current position, the z Euler angle and visibility are passed to the
            // snapshot the blend starts from.
            oldData[i] = new BaseFrameData( m_Character.cachedParts[i].cachedTransform.localPosition, m_Character.cachedParts[i].cachedTransform.localRotation.eulerAngles.z, m_Character.cachedParts[i].cachedRenderer.enabled );
         }

         float t = 0;
         while( t < nextAnim.interpolationTime )
         {
            t += Time.deltaTime;
            if( t > nextAnim.interpolationTime )
            {
               t = nextAnim.interpolationTime;
            }

            for( int i = 0; i < frames[frameNum].data.Length; i++ )
            {
               BaseFrameData newData = frames[frameNum].data[i];
               BaseCharacterPart part = m_Character.cachedParts[i];

               if( part.cachedTransform.localPosition != newData.position )
               {
                  part.cachedTransform.localPosition = new Vector3( ( oldData[i].position.x != newData.position.x ? Mathf.Lerp( oldData[i].position.x, newData.position.x, t / nextAnim.interpolationTime ) : newData.position.x ),
                     ( oldData[i].position.y != newData.position.y ? Mathf.Lerp( oldData[i].position.y, newData.position.y, t / nextAnim.interpolationTime ) : newData.position.y ),
                     ( oldData[i].position.z != newData.position.z ? Mathf.Lerp( oldData[i].position.z, newData.position.z, t / nextAnim.interpolationTime ) : newData.position.z ) );
               }

               if( part.cachedTransform.localRotation != newData.qRotation )
               {
                  part.cachedTransform.localRotation = Quaternion.Lerp( oldData[i].qRotation, newData.qRotation, t / nextAnim.interpolationTime );
               }

               if( part.cachedSprite != null )
               {
                  part.cachedSprite.SetVertsToCurrent();
               }
            }

            // Stops early if the character is disabled or nextAnim is cancelled, leaving the parts
            // part-way through the blend.
            if( !m_Character.enabled || nextAnim.isCancelled )
            {
               break;
            }

            yield return 0;
         }
      }
   }

   /// <summary>
   /// Returns the id of the animation being played, or -1 when nothing is current.
   /// </summary>
   public int currentAnimation
   {
      get
      {
         if( m_CurrentAnimation == null )
         {
            return -1;
         }
         else
         {
            return m_CurrentAnimation.animation;
         }
      }
   }
}
