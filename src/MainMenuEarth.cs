/*
 * Spins three child sprites about the Z axis, each at its own period from durations. It can also
 * move and scale the whole group between local position (1035, -400) at scale 1 and the origin at
 * scale 1.2. Roll starts a one-second move, switches every layer to an 8-second period and a new
 * direction, and rebuilds each layer's elapsed time from its stored fraction. Update advances that
 * move and calls EndRoll when it reaches one second; EndRoll restores the saved periods and
 * direction. The time, fraction and saved-period arrays are created lazily at the length of
 * durations, so durations must be filled before the first Update or Roll.
 */
using UnityEngine;

public class MainMenuEarth : MonoBehaviour
{
    private Transform m_Transform;
    private tk2dSprite[] m_EarthSprites;
    /// <summary>
    /// Spin period in seconds for each layer, matched by index to cachedEarthSprites; it may have
    /// at most three entries, because Update indexes the sprites with it.
    /// </summary>
    public float[] durations;
    private float[] m_Time;
    /// <summary>
    /// Fraction of its period each layer has completed; Update refreshes it every frame, and Roll
    /// and EndRoll read it to carry the phase across a period change.
    /// </summary>
    private float[] m_Percentages;
    private bool m_Clockwise = true;
    /// <summary>
    /// Direction before the current roll, put back by EndRoll.
    /// </summary>
    private bool m_OldClockwise = true;
    private bool m_ShouldRoll;
    private bool m_RollToCenter;
    private float m_RollTime;
    /// <summary>
    /// Periods saved by Roll while a roll forces them to 8 seconds.
    /// </summary>
    private float[] m_OldDurations;
    
    public void Show()
    {
        enabled = true;
        foreach (tk2dSprite s in cachedEarthSprites)
            s.cachedRenderer.enabled = true;
    }

    public void Hide()
    {
        enabled = false;
        foreach (tk2dSprite s in cachedEarthSprites)
            s.cachedRenderer.enabled = false;
    }

    public void Roll(bool toCenter)
    {
        // Finishing an active roll first puts the original periods back, so the save below never
        // captures the forced 8-second values.
        if (m_ShouldRoll)
            EndRoll();
        m_RollToCenter = toCenter;
        m_ShouldRoll = true;
        m_OldClockwise = m_Clockwise;
        // Rolling to center spins counter-clockwise, rolling away spins clockwise.
        m_Clockwise = !m_RollToCenter;
        for (int i = 0; i < durations.Length; i++)
        {
            cachedOldDurations[i] = durations[i];
            durations[i] = 8f;
            // Rebuilds elapsed time from the stored fraction, mirrored when rolling to center:
            // fraction 0.25 of 8 s gives 6 s to center and 2 s otherwise.
            cachedTime[i] = (m_RollToCenter) ? durations[i] * (1 - cachedPercentages[i]) : durations[i] * cachedPercentages[i];
        }
        m_RollTime = 0f;
    }

    public void EndRoll()
    {
        m_Clockwise = m_OldClockwise;
        for (int i = 0; i < durations.Length; i++)
        {
            durations[i] = cachedOldDurations[i];
            // Same rebuild with the restored period, e.g. fraction 0.5 with period 20 gives 10 s.
            cachedTime[i] = (m_RollToCenter) ? durations[i] * (1 - cachedPercentages[i]) : durations[i] * cachedPercentages[i];
        }
        m_ShouldRoll = false;
    }

    public void Update()
    {
        if (m_ShouldRoll)
        {
            m_RollTime += Time.deltaTime;
            // Clamping lets the exact comparison with 1 below succeed on the frame the move
            // completes, so EndRoll runs once.
            if (m_RollTime > 1f)
            {
                m_RollTime = 1f;
            }
            float time = m_RollTime / 1f;
            // To center, x goes from 1035 to 0 and y from -400 to 0; rolling away reverses both; z
            // is kept.
            cachedTransform.localPosition = new Vector3(tk2dEasing.Ease((m_RollToCenter) ? 1035f : 0f, (m_RollToCenter) ? 0f : 1035f, time), tk2dEasing.Ease((m_RollToCenter) ? -400f : 0f, (m_RollToCenter) ? 0f : -400f, time), cachedTransform.localPosition.z);
            float scale = tk2dEasing.Ease((m_RollToCenter) ? 1f : 1.2f, (m_RollToCenter) ? 1.2f : 1f, time);
            cachedTransform.localScale = new Vector3(scale, scale, scale);
            if (m_RollTime == 1f)
            {
                EndRoll();
            }
        }
        for (int i = 0; i < cachedTime.Length; i++)
        {
            cachedTime[i] += Time.deltaTime;
            if (cachedTime[i] > durations[i])
            {
                // Wraps after a full period, e.g. 8.05 s with period 8 becomes 0.05 s.
                cachedTime[i] -= durations[i];
            }
            // Clockwise drives the angle from 360 down to 0 over one period, otherwise from 0 up
            // to 360.
            float zRotation = tk2dEasing.Ease((m_Clockwise) ? 360f : 0f, (m_Clockwise) ? 0f : 360f, cachedTime[i] / durations[i]);
            // A blend factor of 1 yields the target rotation outright.
            cachedEarthSprites[i].cachedTransform.rotation = Quaternion.Lerp(cachedEarthSprites[i].cachedTransform.rotation, Quaternion.Euler(0f, 0f, zRotation), 1f);
            cachedPercentages[i] = cachedTime[i] / durations[i];
        }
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

    public tk2dSprite[] cachedEarthSprites
    {
        get
        {
            // Rebuilt when null or empty; a missing child makes GetComponent run on null and
            // throw.
            if (m_EarthSprites == null || (m_EarthSprites != null && m_EarthSprites.Length == 0))
            {
                m_EarthSprites = new tk2dSprite[]{
                    cachedTransform.FindChild("CloudFront").GetComponent<tk2dSprite>(),
                    cachedTransform.FindChild("Earth").GetComponent<tk2dSprite>(),
                    cachedTransform.FindChild("CloudBack").GetComponent<tk2dSprite>(),
                };
            }
            return m_EarthSprites;
        }
    }

    public float[] cachedTime
    {
        get
        {
            if (m_Time == null || (m_Time != null && m_Time.Length == 0))
            {
                // Sized from durations, so durations must be set before first access.
                m_Time = new float[durations.Length];
            }
            return m_Time;
        }
    }

    public float[] cachedPercentages
    {
        get
        {
            if (m_Percentages == null || (m_Percentages != null && m_Percentages.Length == 0))
            {
                m_Percentages = new float[durations.Length];
            }
            return m_Percentages;
        }
    }

    public float[] cachedOldDurations
    {
        get
        {
            if (m_OldDurations == null || (m_OldDurations != null && m_OldDurations.Length == 0))
            {
                m_OldDurations = new float[durations.Length];
            }
            return m_OldDurations;
        }
    }
}
