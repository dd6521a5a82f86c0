/*
 * Waits a random interval with the renderer in its rest state, then flashes the renderer on and
 * off a counted number of times. It then holds the renderer on for finalOnDuration and hides it.
 * While flickering it can disable the other CustomAnimation components on the same object, and it
 * re-enables them afterwards. OnComplete is called twice per cycle, once when flickering starts
 * and once when it ends, after which the flash count and the waiting interval are redrawn.
 */
using UnityEngine;
using System.Collections;

public class Flicker : CustomAnimation
{
    public bool randomOffDuration;
    public bool randomOnDuration;

    public Vector2 offDurationMinMax = Vector2.zero;
    public Vector2 onDurationMinMax = Vector2.zero;
    /// <summary>
    /// How long the renderer stays on after the last flash before it is hidden.
    /// </summary>
    public float finalOnDuration;

    /// <summary>
    /// When set, the renderer rests hidden before the first flicker; otherwise it rests visible.
    /// </summary>
    public bool flickerOn;
    public Vector2 flickerMinMax;

    public bool disableOtherCustomAnimations;

    private bool m_InitialRenderState;
    private bool m_Flickering;
    private int m_FlickerCount;

    private CustomAnimation[] m_Animations;

    protected override void Setup()
    {
        duration = Random.Range(durationMinMax.x, durationMinMax.y);

        base.Setup();
        // Saved so that OnDisable can return the renderer to its rest state.
        m_InitialRenderState = !flickerOn;
        m_Renderer.enabled = !flickerOn;
        // Equal bounds skip the random draw. With (2, 5) a draw of 3.4 rounds to 3 flashes.
        m_FlickerCount = (flickerMinMax.x == flickerMinMax.y) ? Mathf.RoundToInt(flickerMinMax.x) : Mathf.RoundToInt(Random.Range(flickerMinMax.x, flickerMinMax.y));
        // The result includes this component, hence the Length > 1 checks before others are
        // disabled.
        m_Animations = GetComponents<CustomAnimation>();
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        m_Renderer.enabled = !flickerOn;
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        m_Renderer.enabled = m_InitialRenderState;
    }

    protected override IEnumerator coPlayAnimation()
    {
        while (this.enabled)
        {
            // m_T only counts up here; the base class's direction flag is not read.
            m_T += Time.deltaTime;

            if (!m_Flickering)
            {
                // The flicker sequence itself starts on the next frame, after the yield at the end
                // of the loop.
                if (m_T > duration)
                {
                    m_T = 0;
                    m_Flickering = true;

                    if (disableOtherCustomAnimations && m_Animations.Length > 1)
                    {
                        foreach (CustomAnimation anim in m_Animations)
                        {
                            if (anim != this)
                            {
                                anim.enabled = false;
                            }
                        }
                    }

                    OnComplete();
                }
            }
            else
            {
                // If the component is disabled mid-sequence, m_Flickering stays set, and
                // re-enabling resumes here with the remaining count.
                while (m_FlickerCount > 0)
                {
                    m_Renderer.enabled = true;
                    yield return new WaitForSeconds(randomOnDuration ? Random.Range(onDurationMinMax.x, onDurationMinMax.y) : onDurationMinMax.x);
                    m_Renderer.enabled = false;
                    yield return new WaitForSeconds(randomOffDuration ? Random.Range(offDurationMinMax.x, offDurationMinMax.y) : offDurationMinMax.x);
                    m_FlickerCount -= 1;
                }

                m_Renderer.enabled = true;
                yield return new WaitForSeconds(finalOnDuration);
                // The sequence always ends hidden, whatever rest state flickerOn chose.
                m_Renderer.enabled = false;
                m_FlickerCount = (flickerMinMax.x == flickerMinMax.y) ? Mathf.RoundToInt(flickerMinMax.x) : Mathf.RoundToInt(Random.Range(flickerMinMax.x, flickerMinMax.y));

                // Enables every other CustomAnimation on the object, including any that were
                // already disabled before flickering began.
                if (disableOtherCustomAnimations && m_Animations.Length > 1)
                {
                    foreach (CustomAnimation anim in m_Animations)
                    {
                        if (anim != this)
                        {
                            anim.enabled = true;
                        }
                    }
                }

                duration = Random.Range(durationMinMax.x, durationMinMax.y);
                m_T = 0;
                m_Flickering = false;

                OnComplete();
            }

            yield return 0;
        }
    }

    public override void Reset()
    {
    }
}
