/*
 * Relays Unity's visibility callbacks for this object's renderer to the Orb on its parent, caching
 * the transform and Orb on first use.
 */
using UnityEngine;

public class OrbVisibilityChecker : MonoBehaviour
{
	private Transform m_Transform;
	private Orb m_Orb;

	void OnBecameVisible()
	{
		if (cachedOrb != null) { cachedOrb.BecameVisible(); }
	}

	void OnBecameInvisible()
	{
		if (cachedOrb != null) { cachedOrb.BecameInvisible(); }
	}

	public Transform cachedTransform
	{ get { if (m_Transform == null) { m_Transform = GetComponent<Transform>(); } return m_Transform; } }

	/// <summary>
	/// Needs a parent transform; while no Orb is found, the lookup repeats on every access.
	/// </summary>
	public Orb cachedOrb
	{ get { if (m_Orb == null) { m_Orb = cachedTransform.parent.GetComponent<Orb>(); } return m_Orb; } }
}
