using System.Collections;
using UnityEngine;

public class MenuTransition : MonoBehaviour
{
    /// <summary>
    /// Filled on first read of cachedTransform and reused after that.
    /// </summary>
    private Transform m_Transform;
    /// <summary>
    /// Holds the renderers on this object and its children, collected once on first read of
    /// cachedRenderers, so children added later are not included.
    /// </summary>
    private Renderer[] m_Renderers;

    public void AnimIn(bool animToRight)
    {
        StartCoroutine(coAnimIn(animToRight));
    }

    public void AnimOut(bool animToRight)
    {
        StartCoroutine(coAnimOut(animToRight));
    }

    public IEnumerator coAnimIn(bool animToRight)
    {
        // Waits 0.1 seconds before moving the menu to its off-screen start.
        yield return new WaitForSeconds(0.1f);
        if (animToRight)
        {
            // Sliding right starts at x -4500 and eases to the resting x of -1350, after renderers
            // are switched on so the menu shows while moving.
            cachedTransform.localPosition = new Vector3(-4500, 0, -50);
            foreach (Renderer r in cachedRenderers)
                r.enabled = true;
            float t = 0f, duration = 0.5f;
            while (t < duration)
            {
                // The clamp makes the last frame use exactly t/duration = 1, so x ends at -1350.
                // At 0.02 seconds per frame that takes 25 frames.
                t += Time.deltaTime;
                if (t > duration)
                {
                    t = duration;
                }
                cachedTransform.localPosition = new Vector3(tk2dEasing.Ease(-4500, -1350, t / duration), cachedTransform.localPosition.y, cachedTransform.localPosition.z);
                yield return 0;
            }
        }
        else
        {
            // Sliding left starts at x 2000 and eases to the same resting x of -1350.
            cachedTransform.localPosition = new Vector3(2000, 0, -50);
            foreach (Renderer r in cachedRenderers)
                r.enabled = true;
            float t = 0f, duration = 0.5f;
            while (t < duration)
            {
                t += Time.deltaTime;
                if (t > duration)
                {
                    t = duration;
                }
                cachedTransform.localPosition = new Vector3(tk2dEasing.Ease(2000, -1350, t / duration), cachedTransform.localPosition.y, cachedTransform.localPosition.z);
                yield return 0;
            }
        }
    }

    public IEnumerator coAnimOut(bool animToRight)
    {
        // The slide starts only after Unity finishes unloading unused assets.
        yield return Resources.UnloadUnusedAssets();
        if (animToRight)
        {
            float t = 0f, duration = 0.5f;
            while (t < duration)
            {
                t += Time.deltaTime;
                if (t > duration)
                {
                    t = duration;
                }
                // Leaving to the right eases from -1350 to 2000, the start point AnimIn(false)
                // uses.
                cachedTransform.localPosition = new Vector3(tk2dEasing.Ease(-1350, 2000, t / duration), cachedTransform.localPosition.y, cachedTransform.localPosition.z);
                yield return 0;
            }
        }
        else
        {
            float t = 0f, duration = 0.5f;
            while (t < duration)
            {
                t += Time.deltaTime;
                if (t > duration)
                {
                    t = duration;
                }
                // Leaving to the left eases to -4500, the start point AnimIn(true) uses.
                cachedTransform.localPosition = new Vector3(tk2dEasing.Ease(-1350, -4500, t / duration), cachedTransform.localPosition.y, cachedTransform.localPosition.z);
                yield return 0;
            }
        }
        // The menu is hidden only after it has reached its off-screen end point.
        foreach (Renderer r in cachedRenderers)
            r.enabled = false;
    }

    public Transform cachedTransform
    {
        get
        {
            if (m_Transform == null)
            {
                m_Transform = GetComponent<Transform>();
            }
            return m_Transform;
        }
    }

    public Renderer[] cachedRenderers
    {
        get
        {
            if (m_Renderers == null)
            {
                m_Renderers = cachedTransform.GetComponentsInChildren<Renderer>();
            }
            return m_Renderers;
        }
    }
}
