/*
 * Shows a fill level by scaling the Mid gradient sprite vertically and shifting it down to match.
 * Mid's height is read once, on first use, and serves as the full-fill reference for every later
 * call.
 */
using UnityEngine;

public class Battery : MonoBehaviour {

    private Transform m_Transform;
    private tk2dSprite m_Back;
    private tk2dGradientSprite m_Mid;
    private tk2dSprite m_Front;

    /// <summary>
    /// -1 marks that the full height has not been read yet.
    /// </summary>
    private float m_StartPowerHeight = -1;

    #region Optimalization

    public Transform cachedTransform
    {
        get
        {
            if (m_Transform == null) {
                m_Transform = this.GetComponent<Transform>();
            }
            return m_Transform;
        }
    }

    public tk2dGradientSprite cachedMid
    {
        get
        {
            if (m_Mid == null) {
                m_Mid = this.cachedTransform.FindChild("Mid").GetComponent<tk2dGradientSprite>();
            }
            return m_Mid;
        }
    }

    public float cachedStartPowerHeight
    {
        get
        {
            if (m_StartPowerHeight == -1) {
                m_StartPowerHeight = cachedMid.size.y; 
            }
            return m_StartPowerHeight;
        }
    }

    #endregion

    public void SetHealthToPercentage(float percentage) {
        float startPowerHeight = cachedStartPowerHeight;

        // percentage is used directly as the y scale, so it is a fraction: 0.5 gives half height
        // and 1 gives full height.
        cachedMid.cachedTransform.localScale = new Vector3(cachedMid.cachedTransform.localScale.x, percentage, cachedMid.cachedTransform.localScale.z);
        // For example, a start height of 100 and a current size.y of 60 gives a distance of 40, so
        // Mid sits at local y -40.
        float distance = startPowerHeight - cachedMid.size.y;
        cachedMid.cachedTransform.localPosition = new Vector3(cachedMid.cachedTransform.localPosition.x, -distance, cachedMid.cachedTransform.localPosition.z);
    }
}
