/*
 * Moves this object's local position back and forth between minPos and maxPos, driven by a time
 * value m_T that the coroutine steps up to duration and back down to zero. Setup places the object
 * at the point matching the current m_T. coPlayAnimation then interpolates x and y separately each
 * frame, leaving an axis untouched when its min and max are equal and never changing z. Each
 * turnaround flips direction, decrements m_OscilationCount and calls OnComplete. The pause
 * settings decide whether to wait at every turn or only after a counted number of turns.
 */
using UnityEngine;
using System.Collections;

#region Oscilate
public class Oscilate : CustomAnimation
{
    #region Variables
    public bool continuous = true;          // Make the animation to be continuous

    public Vector2 minPos;                  // Set min value of the moving position

    public Vector2 maxPos;                  // Set max value of the moving position


    public bool randomPause;
    public bool havePause;
    public Vector2 pauseMinMax = Vector2.zero;
    public bool randomOscilationCount;
    public Vector2 oscilationCountMinMax = Vector2.zero;
    /// <summary>
    /// Turns left before the next pause; it drops at each end and is refilled from
    /// oscilationCountMinMax once it reaches zero or below.
    /// </summary>
    protected int m_OscilationCount;
    #endregion

    #region Setup
    protected override void Setup()
    {
        base.Setup(); // Set up the duration, easingType, easingDir, and triggerCheck in the CustomAnimation first

        // Example: minPos.x 0, maxPos.x 4, duration 2 and m_T 0.5 give t 0.25, so x becomes 1.
        cachedTransform.localPosition = new Vector3(
                    (minPos.x == maxPos.x) ? cachedTransform.localPosition.x : Mathf.Lerp(minPos.x, maxPos.x, m_T / duration),
                    (minPos.y == maxPos.y) ? cachedTransform.localPosition.y : Mathf.Lerp(minPos.y, maxPos.y, m_T / duration),
                    cachedTransform.localPosition.z
                                         );
    }
    #endregion

    #region Core
    protected override IEnumerator coPlayAnimation()
    {
        while (enabled)
        {
            // When m_MovingForward is true, m_T falls toward zero; when it is false, m_T rises
            // toward duration.
            m_T += (m_MovingForward) ? -Time.deltaTime : Time.deltaTime;

            // An overshoot is clamped back, so duration 1 and m_T 1.03 becomes 1 before the
            // direction flips.
            if (!m_MovingForward && m_T > duration)
            {
                m_T = duration;
                m_MovingForward = !m_MovingForward;
                m_OscilationCount--;
                // A count range of exactly (0, 0) means pause at every turnaround; equal
                // pauseMinMax values give that exact wait, otherwise the wait is random.
                if (havePause && oscilationCountMinMax.x == 0f && oscilationCountMinMax.x == oscilationCountMinMax.y)
                {
                    yield return new WaitForSeconds((pauseMinMax.x == pauseMinMax.y) ? pauseMinMax.x : Random.Range(pauseMinMax.x, pauseMinMax.y));
                }
                OnComplete();
            }
            else if (m_MovingForward && m_T < 0)
            {
                m_T = 0f;
                m_MovingForward = !m_MovingForward;
                m_OscilationCount--;
                if (havePause && oscilationCountMinMax.x == 0f && oscilationCountMinMax.x == oscilationCountMinMax.y)
                {
                    yield return new WaitForSeconds((pauseMinMax.x == pauseMinMax.y) ? pauseMinMax.x : Random.Range(pauseMinMax.x, pauseMinMax.y));
                }
                OnComplete();
            }

            // With a zero duration, 0 / 0 yields NaN here, and the check below then keeps the
            // current coordinate.
            float nextX = (minPos.x == maxPos.x) ? cachedTransform.localPosition.x : Mathf.Lerp(minPos.x, maxPos.x, m_T / duration);
            float nextY = (minPos.y == maxPos.y) ? cachedTransform.localPosition.y : Mathf.Lerp(minPos.y, maxPos.y, m_T / duration);

            cachedTransform.localPosition = new Vector3(
                (float.IsNaN(nextX)) ? cachedTransform.localPosition.x : nextX, 
                (float.IsNaN(nextY)) ? cachedTransform.localPosition.y : nextY, 
                cachedTransform.localPosition.z
            );

            if (havePause)
            {
				// Otherwise it pauses only after the counted turns run out; a range of (2, 5)
				// draws a float and rounds it, so 3.6 gives 4 turns.
				if (oscilationCountMinMax.x != 0f || oscilationCountMinMax.x != oscilationCountMinMax.y)
				{
                    if (m_OscilationCount <= 0)
                    {
                        m_OscilationCount = (oscilationCountMinMax.x == oscilationCountMinMax.y) ? Mathf.RoundToInt(oscilationCountMinMax.x) : Mathf.RoundToInt(Random.Range(oscilationCountMinMax.x, oscilationCountMinMax.y));
                        yield return new WaitForSeconds((pauseMinMax.x == pauseMinMax.y) ? pauseMinMax.x : Random.Range(pauseMinMax.x, pauseMinMax.y));
                        // The WaitForSeconds above already yields, so skipping the per-frame yield
                        // avoids an extra frame.
                        continue;
                    }

				}
            }
            yield return 0;
        }
    }
    #endregion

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
        Oscilate oBase = (Oscilate)other;

        continuous = oBase.continuous;
        minPos = oBase.minPos;
        maxPos = oBase.maxPos;
        randomPause = oBase.randomPause;
        havePause = oBase.havePause;
        pauseMinMax = oBase.pauseMinMax;
        randomOscilationCount = oBase.randomOscilationCount;
        oscilationCountMinMax = oBase.oscilationCountMinMax;
        m_OscilationCount = oBase.m_OscilationCount;
        // Takes the other animation's x and y but keeps this object's own z.
        cachedTransform.localPosition = new Vector3(oBase.cachedTransform.localPosition.x, oBase.cachedTransform.localPosition.y, cachedTransform.localPosition.z);
    }
    #endregion
}
#endregion
