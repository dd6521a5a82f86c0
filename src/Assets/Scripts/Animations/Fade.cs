/*
 * Fades a tk2dSprite's alpha each frame between m_FadeBounds.y at m_T = 0 and m_FadeBounds.x at
 * m_T = duration. At either end of the cycle it either reverses direction (bounce) or wraps m_T
 * around, can redraw the duration, and then calls OnComplete.
 */
using UnityEngine;
using System.Collections;

public class Fade : CustomAnimation
{
	/// <summary>
	/// Draws a new duration at each cycle end, but only when randomDuration is also set.
	/// </summary>
	public bool reRandomizeDuration;
    public bool bounce;
    public Vector2 m_FadeBounds = new Vector2(0f, 1f);

    private float m_Alpha;

    protected override void Setup()
    {
        base.Setup();
        // Mathf.Lerp clamps its fraction to [0, 1]. With bounds (0, 1) and m_T at 0.5 of a 2 s
        // duration, the alpha starts at 0.75.
        m_Alpha = Mathf.Lerp(m_FadeBounds.y, m_FadeBounds.x, m_T / duration);
    }

    protected override IEnumerator coPlayAnimation()
    {
        while (this.enabled)
        {
            m_T += (m_MovingForward ? Time.deltaTime : -Time.deltaTime);
            m_Alpha = Mathf.Lerp(m_FadeBounds.y, m_FadeBounds.x, m_T / duration);

            // With bounce, m_T is left just past duration and turns back on the next frame, while
            // Lerp's clamping holds the end alpha. Without bounce it wraps: 2.03 with a duration
            // of 2 becomes 0.03, jumping back to the start alpha.
            if (m_T > duration)
            {
                if (bounce)
                {
                    m_MovingForward = !m_MovingForward;
                }
                else
                {
                    m_T -= duration;
                }

                m_Alpha = Mathf.Lerp(m_FadeBounds.y, m_FadeBounds.x, m_T / duration);
                
				if(randomDuration && reRandomizeDuration)
				{
					duration = Random.Range(durationMinMax.x, durationMinMax.y);
					
					if(bounce)
					{
						// A bouncing animation now runs backward, so it restarts from the far end
						// of the new duration.
						m_T = duration;
					}
				}

                OnComplete();
            }
            else if (m_T < 0f)
            {
                if (bounce)
                {
                    m_MovingForward = !m_MovingForward;
                }
                else
                {
                    m_T += duration;
                }

                m_Alpha = Mathf.Lerp(m_FadeBounds.y, m_FadeBounds.x, m_T / duration);
                
				if(randomDuration && reRandomizeDuration)
				{
					duration = Random.Range(durationMinMax.x, durationMinMax.y);
					
					if(!bounce)
					{
						// A non-bouncing backward animation restarts from the top of the new
						// duration.
						m_T = duration;
					}
				}

                OnComplete();
            }

            // Needs a tk2dSprite on this object; only the alpha channel of its colour is replaced.
            m_Sprite.color = new Color(m_Sprite.color.r, m_Sprite.color.g, m_Sprite.color.b, m_Alpha);

            yield return 0;
        }
    }

    public override void Reset()
    {
    }
}
