using UnityEngine;
using System.Collections;

#region Scale
/// <summary>
/// Eases localScale between minScale and maxScale over duration, either ping-ponging or wrapping,
/// and optionally calls OnComplete at a set fraction of the cycle.
/// </summary>
public class Scale : CustomAnimation
{
    #region Variables
    public bool continuous = true;          // Make animation to be continuous
    public bool startDelay;                 // Check whether the animation have initial delay
    public Vector2 startDelayMinMax = Vector2.zero;                 // Set min / max random initial delay for the animation to be triggered
    public bool loop;
    public Vector3 minScale;                // Minimum scale
    public Vector3 maxScale;                // Maximum scale
    public bool randomPause;                // Check whether the animation will pause with random duration
    public bool havePause;                  // Check whether the animation have pause

    // Condition to go into stopped mode, the object will pause on the current position/frame
    // unless its triggered to start the current animation again. The object will only pause once.
    public Vector2 pauseMinMax = Vector2.zero;                      // Vector2 object that set the min and max random duration of the animation pause
    public bool pauseAtEnd;                                         // Check whether an animation will pause at the end
    #endregion

    #region Setup
    protected override void Setup()
    {
        base.Setup(); // Set up the duration, easingType, easingDir, and triggerCheck in the CustomAnimation first

        // An axis whose min and max are equal keeps its current scale, so other components can
        // drive it.
        m_Transform.localScale = new Vector3(
            (minScale.x == maxScale.x) ? m_Transform.localScale.x : tk2dEasing.Ease(easingType, easingDir, minScale.x, maxScale.x, m_T / duration),
            (minScale.y == maxScale.y) ? m_Transform.localScale.y : tk2dEasing.Ease(easingType, easingDir, minScale.y, maxScale.y, m_T / duration),
            (minScale.z == maxScale.z) ? m_Transform.localScale.z : tk2dEasing.Ease(easingType, easingDir, minScale.z, maxScale.z, m_T / duration)
        );
    }
    #endregion

    #region Core
    protected override IEnumerator coPlayAnimation()
    {
        // Local, so havePause is taken once per coroutine start, not once per cycle.
        bool paused = false;    // The pause is taken once each time the animation is started
        // Delay Trigger
        yield return new WaitForSeconds(!startDelay ? 0f : (startDelayMinMax.x == startDelayMinMax.y) ? startDelayMinMax.x : Random.Range(startDelayMinMax.x, startDelayMinMax.y));
        // With continuous false the loop never runs, and only the scale applied in Setup is seen.
        while (enabled && continuous)
        {
            m_T += (m_MovingForward) ? Time.deltaTime : -Time.deltaTime;
            if (m_MovingForward && m_T > duration)
            {
                // loop true means ping-pong: clamp at the end and reverse. false means wrap back
                // to 0 and keep going forward.
                if (loop)
                {
                    m_T = duration;
                    m_MovingForward = !m_MovingForward;
                }
                else
                {
                    m_T = 0f;
                }

                if (pauseAtEnd)
                {
                    yield return new WaitForSeconds((pauseMinMax.x == pauseMinMax.y) ? pauseMinMax.x : Random.Range(pauseMinMax.x, pauseMinMax.y));
                }

                OnComplete();
                // Cleared so the percentage trigger can fire again in the next cycle.
                percentageTriggered = false;
            }
            else if (!m_MovingForward && m_T < 0)
            {
                if (loop)
                {
                    m_T = 0f;
                    m_MovingForward = !m_MovingForward;
                }
                else
                {
                    m_T = duration;
                }

                if (pauseAtEnd)
                {
                    yield return new WaitForSeconds((pauseMinMax.x == pauseMinMax.y) ? pauseMinMax.x : Random.Range(pauseMinMax.x, pauseMinMax.y));
                }

                OnComplete();
                percentageTriggered = false;
            }

            float nextX = (minScale.x == maxScale.x) ? m_Transform.localScale.x : tk2dEasing.Ease(easingType, easingDir, minScale.x, maxScale.x, m_T / duration);
            float nextY = (minScale.y == maxScale.y) ? m_Transform.localScale.y : tk2dEasing.Ease(easingType, easingDir, minScale.y, maxScale.y, m_T / duration);
            float nextZ = (minScale.z == maxScale.z) ? m_Transform.localScale.z : tk2dEasing.Ease(easingType, easingDir, minScale.z, maxScale.z, m_T / duration);

            // The NaN guard keeps the previous scale, for example when duration is 0 and m_T is 0,
            // giving 0/0.
            m_Transform.localScale = new Vector3(
                (float.IsNaN(nextX)) ? m_Transform.localScale.x : nextX, 
                (float.IsNaN(nextY)) ? m_Transform.localScale.y : nextY, 
                (float.IsNaN(nextZ)) ? m_Transform.localScale.z : nextZ
            );

            // Trigger other animation on a certain percentage
            if (m_T / duration >= atPercentageTriggerAnim && !percentageTriggered
             && atPercentageTriggerAnim >= 0 && atPercentageTriggerAnim <= 1)
            {
                // OnComplete also fires here, so a cycle can call it twice. An
                // atPercentageTriggerAnim outside 0–1 disables this call.
                percentageTriggered = true;
                OnComplete();
            }

            // The single pause comes after the first animated frame following the start delay.
            if (havePause && !paused)
            {
                paused = true;
                yield return new WaitForSeconds((pauseMinMax.x == pauseMinMax.y) ? pauseMinMax.x : Random.Range(pauseMinMax.x, pauseMinMax.y));
            }
            else
            {
                yield return 0;
            }
        }
    }
    #endregion

    /// <summary>
    /// Leaves m_T, direction and scale unchanged.
    /// </summary>
    public override void Reset()
    {
    }

    #region Utility Method
    /// <summary>
    /// Copy the values from an animation to another animation
    /// </summary>
    /// <param name="other">Animation with necessary values to be used in redifining the current animation.</param>
    public override void CopyState(CustomAnimation other)
    {
        // Do not accept different animation
        if (other.GetType() != GetType())
        {
            return;
        }

        // Call the base copy state method
        base.CopyState(other);
        
        // Set up necessary values
        Scale sBase = (Scale)other;

        continuous = sBase.continuous;
        startDelay = sBase.startDelay;
        startDelayMinMax = sBase.startDelayMinMax;
        loop = sBase.loop;
        pauseAtEnd = sBase.pauseAtEnd;
        minScale = sBase.minScale;
        maxScale = sBase.maxScale;
        randomPause = sBase.randomPause;
        havePause = sBase.havePause;
        pauseMinMax = sBase.pauseMinMax;
        // All three local scale axes come from the source. Move, by contrast, copies only world x
        // and y.
        m_Transform.localScale = new Vector3(sBase.m_Transform.localScale.x, sBase.m_Transform.localScale.y, sBase.m_Transform.localScale.z);
    }
    #endregion
}
#endregion
