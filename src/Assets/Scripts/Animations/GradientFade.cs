/*
 * Fades the alpha of both colours of a tk2dGradientSprite between m_FadeBounds.y at m_T = 0 and
 * m_FadeBounds.x at m_T = duration. Each time the component is enabled it first waits startDelay,
 * then steps m_T every frame. At either end it clamps m_T, writes the exact end alpha, reverses or
 * wraps, may pause, and calls OnComplete.
 */
using UnityEngine;
using System.Collections;

public class GradientFade : CustomAnimation
{
    public bool bounce;
    public float startDelay;
    public bool pauseAfterBounce;
    public float pauseDuration;
    public Vector2 m_FadeBounds = new Vector2(0f, 1f);

    private float m_Alpha;
    
    protected override void Setup()
    {
        base.Setup();
        m_Alpha = Mathf.Lerp(m_FadeBounds.y, m_FadeBounds.x, m_T / duration);
    }

    protected override IEnumerator coPlayAnimation()
    {
        // OnEnable restarts the coroutine, so this delay recurs on every re-enable.
        yield return new WaitForSeconds(startDelay);

        while (this.enabled)
        {
            m_T += (m_MovingForward ? Time.deltaTime : -Time.deltaTime);
            m_Alpha = Mathf.Lerp(m_FadeBounds.y, m_FadeBounds.x, m_T / duration);

            if (m_T > duration)
            {
                // Clamping makes a wrap land at exactly 0 instead of carrying over the frame's
                // overshoot.
                m_T = duration;
                m_Alpha = Mathf.Lerp(m_FadeBounds.y, m_FadeBounds.x, m_T / duration);

                if (bounce)
                {
                    m_MovingForward = !m_MovingForward;
                }
                else
                {
                    m_T -= duration;
                }

                // Written here so the end colour is visible during any pause that follows.
                m_GradientSprite.color1 = new Color(m_GradientSprite.color1.r, m_GradientSprite.color1.g, m_GradientSprite.color1.b, m_Alpha);
                m_GradientSprite.color2 = new Color(m_GradientSprite.color2.r, m_GradientSprite.color2.g, m_GradientSprite.color2.b, m_Alpha);

                if (!pauseAfterBounce)
                {
                    yield return new WaitForSeconds(pauseDuration);
                }

                OnComplete();
            }
            else if (m_T < 0f)
            {
                m_T = 0f;
                m_Alpha = Mathf.Lerp(m_FadeBounds.y, m_FadeBounds.x, m_T / duration);

                if (bounce)
                {
                    m_MovingForward = !m_MovingForward;
                }
                else
                {
                    m_T += duration;
                }

                m_GradientSprite.color1 = new Color(m_GradientSprite.color1.r, m_GradientSprite.color1.g, m_GradientSprite.color1.b, m_Alpha);
                m_GradientSprite.color2 = new Color(m_GradientSprite.color2.r, m_GradientSprite.color2.g, m_GradientSprite.color2.b, m_Alpha);

                // At the lower end the pause is taken every time.
                yield return new WaitForSeconds(pauseDuration);

                OnComplete();
            }

            // After a pause m_Alpha still holds the end value, so this write repeats it; the new
            // position in the cycle shows from the next frame.
            m_GradientSprite.color1 = new Color(m_GradientSprite.color1.r, m_GradientSprite.color1.g, m_GradientSprite.color1.b, m_Alpha);
            m_GradientSprite.color2 = new Color(m_GradientSprite.color2.r, m_GradientSprite.color2.g, m_GradientSprite.color2.b, m_Alpha);

            yield return 0;
        }
    }

    public override void Reset()
    {
    }
}
