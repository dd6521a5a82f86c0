/*
 * Fades a tk2d sprite in at its Awake-time scale, then after one second fades it out while growing
 * it to 1.5 times, hides its renderer and restores the scale; both public coroutines drive the
 * shared coAnimate tween.
 */
using UnityEngine;
using System.Collections;

// The trailer's title splash (Page2): it fades in over the first page, then zooms away to show what lies behind.
public class GameSplash : MonoBehaviour
{
    private Transform m_Transform;
    private tk2dSprite m_Sprite;
    /// <summary>
    /// Captured once in Awake, and every tween frame scales x and y from it, so repeated runs never
    /// compound.
    /// </summary>
    private Vector3 m_StartScale;

    public Transform cachedTransform
    {
        get
        {
            if (m_Transform == null)
            {
                m_Transform = transform;
            }
            return m_Transform;
        }
    }
    public tk2dSprite cachedSprite
    {
        get
        {
            if (m_Sprite == null)
            {
                m_Sprite = GetComponent<tk2dSprite>();
            }
            return m_Sprite;
        }
    }

    void Awake()
    {
        m_StartScale = cachedTransform.localScale;
    }

    public IEnumerator coAnimStart()
    {
        cachedSprite.cachedRenderer.enabled = true;
        yield return StartCoroutine(coAnimate(0f, 1f, 1f, 1f, 0.5f));
    }

    public IEnumerator coPerformAnim()
    {
        yield return new WaitForSeconds(1f);
        yield return StartCoroutine(coAnimate(1f, 0f, 1f, 1.5f, 0.5f));
        cachedSprite.cachedRenderer.enabled = false;
        cachedTransform.localScale = m_StartScale;
    }

    private IEnumerator coAnimate(float fromAlpha, float toAlpha, float fromScale, float toScale, float duration)
    {
        float t = 0f;
        while (t < duration)
        {
            t += Time.deltaTime;
            if (t > duration)
            {
                // Clamping makes the last frame land exactly on the target, e.g. 0.5 s with 0.3 s
                // frames gives t = 0.3, then 0.5 instead of 0.6.
                t = duration;
            }

            float scale = tk2dEasing.Ease(fromScale, toScale, t / duration);
            cachedSprite.color = new Color(cachedSprite.color.r, cachedSprite.color.g, cachedSprite.color.b, tk2dEasing.Ease(fromAlpha, toAlpha, t / duration));
            // Only x and y follow the eased scale; z keeps its start value.
            cachedTransform.localScale = new Vector3(m_StartScale.x * scale, m_StartScale.y * scale, m_StartScale.z);
            yield return null;
        }
    }
}
