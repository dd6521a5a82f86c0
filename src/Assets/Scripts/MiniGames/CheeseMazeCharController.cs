/*
 * Steers a tilt-controlled character through a maze. Each frame the accelerometer sets the
 * rigidbody's planar velocity and turns the sprite toward its heading. Each physics step moves the
 * parent container by whatever offset the body has drifted, keeping the character at the parent's
 * origin.
 */
using UnityEngine;

public class CheeseMazeCharController : MonoBehaviour {

	private Transform m_Transform;

	public Transform cachedTransform
	{
		get
		{
			if(m_Transform == null)
			{
				m_Transform = GetComponent<Transform>();
			}
			return m_Transform;
		}
	}

	/// <summary>
	/// Resolves to the same transform as cachedTransform, so the rigidbody is read from this
	/// object.
	/// </summary>
	private Transform m_CheeseTransform;

	public Transform cachedCheese
	{
		get
		{
			if(m_CheeseTransform == null)
			{
				m_CheeseTransform = cachedTransform;
			}
			return m_CheeseTransform;
		}
	}

	private Transform m_MovableObjects;

	public Transform cachedMovableObjects
	{
		get
		{
			if(m_MovableObjects == null)
			{
				// The parent is the container that FixedUpdate shifts in place of the character.
				m_MovableObjects = cachedTransform.parent;
			}
			return m_MovableObjects;
		}
	}

	private Rigidbody m_CheeseRigidbody;

	public Rigidbody cachedCheeseRigidbody
	{
		get
		{
			if(m_CheeseRigidbody == null)
			{
				m_CheeseRigidbody = cachedCheese.GetComponent<Rigidbody>();
			}
			return m_CheeseRigidbody;
		}
	}

	private float m_MoveSpeed = 800f;

	private void Run(Direction dir)
	{
		switch(dir)
		{
		case Direction.Up:
			cachedCheeseRigidbody.velocity = new Vector3(cachedCheeseRigidbody.velocity.x, m_MoveSpeed, cachedCheeseRigidbody.velocity.z);
			break;
		case Direction.Down:
			cachedCheeseRigidbody.velocity = new Vector3(cachedCheeseRigidbody.velocity.x, -m_MoveSpeed, cachedCheeseRigidbody.velocity.z);
			break;
		case Direction.Left:
			cachedCheeseRigidbody.velocity = new Vector3(-m_MoveSpeed, cachedCheeseRigidbody.velocity.y, cachedCheeseRigidbody.velocity.z);
			break;
		case Direction.Right:
			cachedCheeseRigidbody.velocity = new Vector3(m_MoveSpeed, cachedCheeseRigidbody.velocity.y, cachedCheeseRigidbody.velocity.z);
			break;
		}
	}

	void OnDisable()
	{
		cachedCheeseRigidbody.velocity = Vector3.zero;
	}

	void Update()
	{
		Vector3 tilt = Input.acceleration;
		// Swaps the x and y accelerometer axes, so horizontal motion follows device axis y.
		float temp = tilt.x;
		tilt.x = tilt.y;
		tilt.y = temp;
		// Vertical speed maps tilt.z from 0..-0.8 onto -1..1: z = 0 gives -800, z = -0.4 gives 0,
		// and z = -0.8 or lower gives +800; a positive z clamps to 0 and so also gives -800.
		cachedCheeseRigidbody.velocity = new Vector3(
			-(m_MoveSpeed * Mathf.Clamp(tilt.x, -1f, 1f)), 
			m_MoveSpeed * ((Mathf.Clamp(tilt.z, -0.8f, 0f) / -0.8f) * 2 - 1),
			cachedCheeseRigidbody.velocity.z);
		if(Mathf.Abs(cachedCheeseRigidbody.velocity.x) > 0.01f || Mathf.Abs(cachedCheeseRigidbody.velocity.y) > 0.01f)
		{
			// Subtracting Atan2(1, 0), a quarter turn, makes straight up 0 degrees; for example,
			// velocity (800, 0) gives -90. The rotation moves 20% of the way there each frame.
			float angle = (Mathf.Atan2(cachedCheeseRigidbody.velocity.y, cachedCheeseRigidbody.velocity.x) - Mathf.Atan2(1, 0)) * Mathf.Rad2Deg;
			cachedTransform.rotation = Quaternion.Lerp(cachedTransform.rotation, Quaternion.Euler(new Vector3(0f, 0f, angle)), 0.2f);
		}
		else
		{
			cachedCheeseRigidbody.velocity = Vector3.zero;
		}
	}

	void FixedUpdate()
	{
		cachedMovableObjects.localPosition += cachedTransform.localPosition;
		cachedTransform.localPosition = Vector3.zero;
	}
}
