/*
 * Keeps a BoxCollider switched off during play while no camera sees its renderer, unless
 * alwaysEnabled is set. It also gives the box's edges as single x or y values. The edges without
 * "World" in their name add the parent's and own local positions to the collider centre and half
 * size, ignoring rotation and scale.
 */
using UnityEngine;

public class BoxCollidable : MonoBehaviour
{
	private Transform m_Transform;
	private BoxCollider m_Collider;

	public float friction;

	private bool m_AlwaysEnabled;
	
	// Use this for initialization
	void Awake ()
	{
		// In the editor the collider stays enabled. In play it starts off until the object becomes
		// visible.
		if(Application.isPlaying && !m_AlwaysEnabled)
		{
			cachedCollider.enabled = false;
		}
	}

	void OnBecameVisible()
	{
		if(!m_AlwaysEnabled)
		{
			cachedCollider.enabled = true;
		}
	}

	void OnBecameInvisible()
	{
		if(Application.isPlaying && !m_AlwaysEnabled)
		{
			cachedCollider.enabled = false;
		}
	}

	public Transform cachedTransform
	{
		get
		{
			if(!m_Transform)
			{
				m_Transform = GetComponent<Transform>();
			}
			return m_Transform;
		}
	}

	public BoxCollider cachedCollider
	{
		get
		{
			if(!m_Collider)
			{
				m_Collider = GetComponent<BoxCollider>();
			}
			return m_Collider;
		}
	}

	public bool alwaysEnabled
	{
		get
		{
			return m_AlwaysEnabled;
		}
		set
		{
			m_AlwaysEnabled = value;
			// Setting the flag false does not turn the collider off. It changes only at the next
			// visibility event.
			if(m_AlwaysEnabled)
			{
				cachedCollider.enabled = true;
			}
		}
	}

	public float cachedLeft
	{
		get
		{
			// Parent x 10, local x 2, centre 0.5 and size 3 give 12.5 - 1.5 = 11.
			return cachedTransform.parent.localPosition.x + cachedTransform.localPosition.x + cachedCollider.center.x - cachedCollider.size.x/2.0f;
		}
	}

	public float cachedWorldLeft
	{
		get
		{
			return cachedTransform.position.x;
		}
	}
	
	public float cachedRight
	{
		get
		{ 
			return cachedTransform.parent.localPosition.x + cachedTransform.localPosition.x + cachedCollider.center.x + cachedCollider.size.x/2.0f;
		}
	}

	public float cachedWorldRight
	{
		get
		{
			// The world left and right edges start at the transform position without the collider
			// centre. The world top and bottom edges include the centre.
			return cachedTransform.position.x + cachedCollider.size.x;
		}
	}
	
	public float cachedTop
	{
		get
		{ 
			return cachedTransform.parent.localPosition.y + cachedTransform.localPosition.y + cachedCollider.center.y + cachedCollider.size.y/2.0f;
		}
	}

	public float cachedWorldTop
	{
		get
		{
			return cachedTransform.position.y + cachedCollider.center.y + cachedCollider.size.y /2.0f;
		}
	}
	
	public float cachedBottom
	{
		get
		{
			return cachedTransform.parent.localPosition.y + cachedTransform.localPosition.y + cachedCollider.center.y - cachedCollider.size.y/2.0f;
		}
	}

	public float cachedWorldBottom
	{
		get
		{
			return cachedTransform.position.y + cachedCollider.center.y - cachedCollider.size.y /2.0f;
		}
	}
	
	
}
