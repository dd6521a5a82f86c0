/*
 * Drives a three-sprite pigeon through coroutines that carry an orb to a platform and then
 * off-screen. Enabling it with targetOrb set glides above the orb, parents the orb to the pigeon,
 * flies to a chosen platform, releases the orb, flies away and finally disables itself; enabling
 * without an orb only starts flapping. Height comes solely from coFlap, while coFlyToPoint moves
 * only x and sets shouldFlap, so the two must run together. Every loop waits while gui.isPaused,
 * so gui must be assigned before enabling. Disabling hides the sprites, and Appear shows them
 * again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PigeonController : MonoBehaviour
{
	/// <summary>
	/// Filled lazily by the wrappers below; if a child is missing the field stays null, so the
	/// lookup is retried on each access.
	/// </summary>
	private Transform m_Transform = null;
	private tk2dSprite m_Body = null;
	private tk2dSprite m_FrontWing = null;
	private tk2dSprite m_BackWing = null;
	private Transform m_OrbCarrier = null;
	private tk2dSprite m_Statue = null;

	// Target Orb
	public Orb targetOrb = null;
	/// <summary>
	/// Drop-off spots for a carried orb; needs at least one entry, because coCollectOrb picks one
	/// by index.
	/// </summary>
	public Transform[] platforms;
	[HideInInspector]
	public bool anyTarget;
	[HideInInspector]
	public CustomGUI gui;
	/// <summary>
	/// Each flap cycle rises m_FlapGainY in its first third and sinks m_FlapLoseY in the rest, so
	/// one full flap nets 200 - 60 = 140 units up every 0.3 s.
	/// </summary>
	private float m_FlapDuration = 0.3f;
	private float m_MoveSpeed = 650;
	private float m_FlapGainY = 200;
	private float m_FlapLoseY = 60;
	/// <summary>
	/// isFlying keeps the coFlap loop alive; shouldFlap chooses whether the next cycle rises or
	/// only sinks.
	/// </summary>
	private bool isFlying;
	private bool shouldFlap;

	// Component Access Wrappers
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

	public tk2dSprite cachedBody
	{
		get
		{
			if (m_Body == null)
			{
				Transform body = cachedTransform.FindChild("Body");
				if (body)
				{
					m_Body = body.GetComponent<tk2dSprite>();
				}
			}
			return m_Body;
		}
	}

	public tk2dSprite cachedFrontWing
	{
		get
		{
			if (m_FrontWing == null)
			{
				Transform _frontWing = cachedTransform.FindChild("WingFront");
				if (_frontWing)
				{
					m_FrontWing = _frontWing.GetComponent<tk2dSprite>();
				}
			}
			return m_FrontWing;
		}
	}

	public tk2dSprite cachedBackWing
	{
		get
		{
			if (m_BackWing == null)
			{
				Transform _backWing = cachedTransform.FindChild("WingBack");
				if (_backWing)
				{
					m_BackWing = _backWing.GetComponent<tk2dSprite>();
				}
			}
			return m_BackWing;
		}
	}

	public Transform cachedOrbCarrier
	{
		get
		{
			if (m_OrbCarrier == null)
			{
				m_OrbCarrier = cachedTransform.FindChild("Body/OrbCarrier");
			}
			return m_OrbCarrier;
		}
	}

	/// <summary>
	/// With no orb, shouldFlap stays true, so the pigeon climbs 140 units per cycle in place until
	/// disabled.
	/// </summary>
	void OnEnable()
	{
		if (targetOrb)
		{
			StartCoroutine(coCollectOrb(targetOrb));
		}
		else
		{
			isFlying = true;
			shouldFlap = true;
			StartCoroutine(coFlap());
		}
	}

	void OnDisable()
	{
		if (cachedBody)
		{
			cachedBody.cachedRenderer.enabled = false;
		}
		if (cachedBackWing)
		{
			cachedBackWing.cachedRenderer.enabled = false;
		}
		if (cachedFrontWing)
		{
			cachedFrontWing.cachedRenderer.enabled = false;
		}
	}

	/// <summary>
	/// Unlike OnDisable, this expects all three child sprites to exist.
	/// </summary>
	public void Appear()
	{
		cachedBody.cachedRenderer.enabled = true;
		cachedBackWing.cachedRenderer.enabled = true;
		cachedFrontWing.cachedRenderer.enabled = true;
	}

	//---------------------------------------------------------------------------------
	//------------------------------------------------------------------- Orb Collection
	//---------------------------------------------------------------------------------
	public IEnumerator coCollectRandomOrbs()
    {
        // Because coCollectOrb ends by setting enabled to false, this loop stops once that orb has
        // been delivered.
        while (enabled)
        {
            while (gui.isPaused)
            {
                yield return 0;
            }
            // The integer overload excludes the upper bound, giving 1 to 6.
            int randNum = Random.Range(1, 7);
			targetOrb = GameObject.Find("Page??/World/Orbs/Orb"+randNum).GetComponent<Orb>();
            yield return StartCoroutine(coCollectOrb(targetOrb));
        }
    }

	/// <summary>
	/// Repeats rise-then-sink cycles on the pigeon's y while isFlying; breaking out mid-cycle
	/// leaves the wings wherever they were in that cycle.
	/// </summary>
	public IEnumerator coFlap()
	{
		while (enabled && isFlying)
		{
			bool isFlapping = false;
			float startY = 0;
			float t = 0;
			float duration = 0;
			
			while (gui.isPaused)
			{
				yield return 0;
			}
			
			// Rising phase lasts 0.1 s: wings squash from 1 to 0.5 in y and tilt 20 degrees while
			// y eases up by m_FlapGainY.
			if (shouldFlap) // The pidgeon wants to go up
			{
				isFlapping = true;
				startY = cachedTransform.localPosition.y;
				t = 0;
				duration = m_FlapDuration * 1.0f/3.0f;
				while (t < duration)
				{
					t += Time.deltaTime;
					if (t > duration) { t = duration; }
					
					float yScale = tk2dEasing.Ease(EasingDirection.In, EasingType.Quadratic, 1f, 0.5f, t / duration);
					float rot1 = tk2dEasing.Ease(EasingDirection.In, EasingType.Quadratic, 360, 340, t / duration);
					float rot2 = tk2dEasing.Ease(EasingDirection.In, EasingType.Quadratic, 365, 345, t/ duration);
					cachedFrontWing.cachedTransform.localScale = new Vector3(cachedFrontWing.cachedTransform.localScale.x, yScale, cachedFrontWing.cachedTransform.localScale.z);
					// Lerp with a factor of 1 returns the target, so this just sets the rotation.
					cachedFrontWing.cachedTransform.localRotation = Quaternion.Lerp(cachedFrontWing.cachedTransform.localRotation, Quaternion.Euler(0, 0, rot1), 1);
					cachedBackWing.cachedTransform.localScale = new Vector3(cachedBackWing.cachedTransform.localScale.x, yScale, cachedBackWing.cachedTransform.localScale.z);
					cachedBackWing.cachedTransform.localRotation = Quaternion.Lerp(cachedBackWing.cachedTransform.localRotation, Quaternion.Euler(0, 0, rot2), 1);

					cachedTransform.localPosition = new Vector3(cachedTransform.localPosition.x, tk2dEasing.Ease(EasingDirection.In, EasingType.Quadratic, startY, startY + m_FlapGainY, t/duration), cachedTransform.localPosition.z);

					// Unwound early
					if (!isFlying) { break; }

					yield return 0;
				}
			}
			
			// Unwound early
			if (!isFlying) { break; }		
			// Finish all the flapping
			startY = cachedTransform.localPosition.y;
			t = 0;
			duration = m_FlapDuration * 2.0f/3.0f;
			while (t < duration)
			{
				t += Time.deltaTime;
				if (t > duration) { t = duration; }
				
				if (isFlapping)
				{
					float yScale = tk2dEasing.Ease(EasingDirection.Out, EasingType.Quadratic, 0.5f, 1f, t/duration);
					float rot1 = tk2dEasing.Ease(EasingDirection.Out, EasingType.Quadratic, 340, 360, t / duration);
					float rot2 = tk2dEasing.Ease(EasingDirection.Out, EasingType.Quadratic, 345, 365, t/ duration);
					cachedFrontWing.cachedTransform.localScale = new Vector3(cachedFrontWing.cachedTransform.localScale.x, yScale, cachedFrontWing.cachedTransform.localScale.z);
					cachedFrontWing.cachedTransform.localRotation = Quaternion.Lerp(cachedFrontWing.cachedTransform.localRotation, Quaternion.Euler(0, 0, rot1), 1);
					cachedBackWing.cachedTransform.localScale = new Vector3(cachedBackWing.cachedTransform.localScale.x, yScale, cachedBackWing.cachedTransform.localScale.z);
					cachedBackWing.cachedTransform.localRotation = Quaternion.Lerp(cachedBackWing.cachedTransform.localRotation, Quaternion.Euler(0, 0, rot2), 1);
				}
				cachedTransform.localPosition = new Vector3(cachedTransform.localPosition.x, tk2dEasing.Ease(startY, startY - m_FlapLoseY, t/duration), cachedTransform.localPosition.z);

				// Unwound early
				if (!isFlying) { break; }				
				
				yield return 0;
			}			
			
			yield return 0;
		}
	}
	
	public IEnumerator coCollectOrb(Orb orb)
	{
		yield return StartCoroutine(coCollectOrb(orb, false, Vector3.zero));
	}

	public IEnumerator coCollectOrb(Orb orb, bool takeToPoint, Vector3 takeOrbToPoint)
	{
		// Hover point 100 units above the orb; coSoarToPoint reaches it without flapping.
		Vector3 point = new Vector3(orb.cachedTransform.localPosition.x, orb.cachedTransform.localPosition.y + 100, 0);
		yield return StartCoroutine(coSoarToPoint(point));
		
		// Flapping starts here, because coFlyToPoint gains height only through coFlap.
		if (!isFlying)
		{
			isFlying = true;
			StartCoroutine(coFlap());
		}
		
		Transform oldParent = orb.cachedTransform.parent;
		// Parenting carries the orb along with every move of the pigeon.
		orb.cachedTransform.parent = cachedTransform;

		List<Transform> candidatePlatforms = new List<Transform>();
		for (int i = 0; i < platforms.Length; i++)
		{
			if (anyTarget)
			{
				candidatePlatforms.Add(platforms[i]);
			}
			else
			{
				// A positive x scale means facing left, since the fly coroutines set it negative
				// when heading right.
				if (cachedTransform.localScale.x > 0 && platforms[i].localPosition.x < cachedTransform.position.x)
				{
					candidatePlatforms.Add(platforms[i]);
				}
				else if (cachedTransform.localScale.x < 0 && platforms[i].localPosition.x > cachedTransform.position.x)
				{
					candidatePlatforms.Add(platforms[i]);
				}
			}
		}
		if (candidatePlatforms.Count == 0) { candidatePlatforms.AddRange(platforms); } // none ahead: any platform will do
		Transform targetPlat = candidatePlatforms[Random.Range(0, candidatePlatforms.Count)]; // Choose a random Platform ahead of the pigeon
		// Aim 200 units above the chosen platform.
		Vector3 pointToCarryTo = new Vector3(targetPlat.localPosition.x , targetPlat.localPosition.y + 200, cachedTransform.localPosition.z);										
		yield return StartCoroutine(coFlyToPoint(pointToCarryTo));

		orb.cachedTransform.parent = oldParent;
		orb.isCollectable = true;
		orb.Reset();
		orb.StartDisappearTimer(10f);

		// Add a vector on just to push him slightly off-screen
		Vector3 endPoint = pointToCarryTo.normalized;
		bool xLarger = (4000f/Mathf.Abs(endPoint.y)) < (4000f/Mathf.Abs(endPoint.x));

		float val = xLarger ? (4000f/Mathf.Abs(endPoint.y)) : (4000f/Mathf.Abs(endPoint.x)) ;
		
		Vector3 pos = new Vector3((endPoint.x) * val, (endPoint.y) * val, cachedTransform.localPosition.z);
		yield return StartCoroutine(coFlyToPoint(pos));
		// Ends flapping and disables the component, which also hides the sprites through
		// OnDisable.
		isFlying = false;
		enabled = false;
	}
	
	/// <summary>
	/// Glides without flapping over a duration of the average axis distance divided by m_MoveSpeed;
	/// from (0, 0) to (650, 650) that is (650 + 650) / 2 / 650 = 1 s.
	/// </summary>
	public IEnumerator coSoarToPoint(Vector3 point)
	{
		// Look Towards Point if necessary
		if (cachedTransform.localPosition.x < point.x)
		{
			cachedTransform.localScale = new Vector3(-Mathf.Abs(cachedTransform.localScale.x), cachedTransform.localScale.y, cachedTransform.localScale.z);
		}
		else
		{
			cachedTransform.localScale = new Vector3(Mathf.Abs(cachedTransform.localScale.x), cachedTransform.localScale.y, cachedTransform.localScale.z);
		}
		
		// Fly To Point
		Vector3 startPos = cachedTransform.localPosition;
		float xDist = Mathf.Max(cachedTransform.localPosition.x, point.x) - Mathf.Min(cachedTransform.localPosition.x, point.x);
		float yDist = Mathf.Max(cachedTransform.localPosition.y, point.y) - Mathf.Min(cachedTransform.localPosition.y, point.y);
		float t = 0;
		float duration = Mathf.Abs((xDist + yDist) / 2 / m_MoveSpeed);
		
		while (t < duration)
		{
			t += Time.deltaTime;
			if (t > duration) { t = duration; }
			
			while (gui.isPaused)
			{
				yield return 0;
			}

			cachedTransform.localPosition = new Vector3(tk2dEasing.Ease(startPos.x, point.x, t / duration), tk2dEasing.Ease(startPos.y, point.y, t / duration), cachedTransform.localPosition.z);
			yield return 0;
		}
	}// end of coSoarToPoint();
	
	/// <summary>
	/// Moves only x; y must come from a running coFlap. Duration is the longer of the horizontal
	/// time and the flap time; for xDist 1300 and yDist 280, flaps = ceil(280 / 140) + 1 = 3,
	/// giving 0.9 s, while 1300 / 650 gives 2 s, so 2 s is used.
	/// </summary>
	public IEnumerator coFlyToPoint(Vector3 point)
	{
		// Look Towards Point if necessary
		if (cachedTransform.localPosition.x < point.x)
		{
			cachedTransform.localScale = new Vector3(-Mathf.Abs(cachedTransform.localScale.x), cachedTransform.localScale.y, cachedTransform.localScale.z);
		}
		else
		{
			cachedTransform.localScale = new Vector3(Mathf.Abs(cachedTransform.localScale.x), cachedTransform.localScale.y, cachedTransform.localScale.z);
		}
		
		// Fly To Point
		Vector3 startPos = cachedTransform.localPosition;
		float xDist = Mathf.Max(cachedTransform.localPosition.x, point.x) - Mathf.Min(cachedTransform.localPosition.x, point.x);
		float yDist = Mathf.Max(cachedTransform.localPosition.y, point.y) - Mathf.Min(cachedTransform.localPosition.y, point.y);
		int flapsTaken = Mathf.CeilToInt(yDist / (m_FlapGainY - m_FlapLoseY)) + 1;
		float yDuration = flapsTaken * m_FlapDuration;
		float t = 0;
		float duration = Mathf.Abs(xDist / m_MoveSpeed);
		if (yDuration > duration)
		{
			duration = yDuration;
		}
		
		// After duration, x holds at the target while the loop keeps waiting for coFlap to lift
		// the pigeon to the target y.
		while (t < duration || cachedTransform.localPosition.y < point.y) 
		{
			t += Time.deltaTime;
			if (t > duration) { t = duration; }
			
			while (gui.isPaused)
			{
				yield return 0;
			}
			
			// Just to ensure a few more flaps after his x is over the target
			shouldFlap = cachedTransform.localPosition.y < point.y + 100;
			if (!shouldFlap)
			{
				t += Time.deltaTime * 0.3f;
				if (t > duration) { t = duration; }
			}

			cachedTransform.localPosition = new Vector3(tk2dEasing.Ease(startPos.x, point.x, t / duration), cachedTransform.localPosition.y, cachedTransform.localPosition.z);
			yield return 0;
		}
	}// end of coFlyToPoint();
}
