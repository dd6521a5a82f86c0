using UnityEngine;
using System.Collections;

#region Rotate
public class Rotate : CustomAnimation
{
    #region Setup
    protected override void Setup()
    {
        base.Setup(); // Set up the duration, easingType, easingDir, and triggerCheck in the CustomAnimation first

        Turn();
    }
    #endregion

    #region Core
    protected override IEnumerator coPlayAnimation()
    {
        while (enabled)
        {
            m_T += Time.deltaTime;
            if (m_T > duration)
            {
                m_T = 0f;
                OnComplete();
            }

            Turn();
            yield return 0;
        }
    }

    // Turn about z by the part of one whole turn that the time has reached
    protected void Turn()
    {
        float angle = tk2dEasing.Ease(easingType, easingDir, 0f, 360f, m_T / duration);
        if (!float.IsNaN(angle))
        {
            m_Transform.localRotation = Quaternion.Euler(0f, 0f, angle);
        }
    }
    #endregion

    public override void Reset()
    {
    }
}
#endregion
