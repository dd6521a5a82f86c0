/*
 * Drives one dragon sprite rig in one of two modes, chosen by isRichieDragon. The other dragons
 * run coAnimateDragon, a looping bob-and-swing walk that moves them along x at moveSpeed. They die
 * through coDragonDie when a collider tagged Player enters their trigger. The player's dragon runs
 * coRichieDragon, which turns taps on a screen-sized trigger into bursts of moveSpeed that decay
 * each frame, and turns the up and down button callbacks into clamped vertical velocity with a
 * matching pose. Both coroutines share the m_IsPaused flag set by Pause and Resume, and child
 * parts are found lazily through the cached properties.
 */
using UnityEngine;
using System.Collections;

public class DragonController : MonoBehaviour
{
	public delegate void DragonControllerDelegate(DragonController sender);
	public event DragonControllerDelegate ScreenTapped;
	/// <summary>
	/// Raised by every assignment to moveSpeed. coRichieDragon assigns it each frame, so handlers
	/// run every frame while that coroutine runs.
	/// </summary>
	public event DragonControllerDelegate SpeedChanged;

	private Transform m_Transform;
	private BoxCollider m_Collider;
	private CapsuleCollider m_CapsuleCollider;
	private tk2dSprite m_Body;
	private tk2dSprite m_Head;
	private tk2dSprite m_FrontRightLeg;
	private tk2dSprite m_FrontLeftLeg;
	private tk2dSprite m_BackRightLeg;
	private tk2dSprite m_BackLeftLeg;
	private Orb m_Orb;

	public Camera sceneCamera;
	public bool isRichieDragon;
	
	/// <summary>
	/// Backing field for moveSpeed, in units per second along x. Writing it directly, for example
	/// from the Inspector, does not raise SpeedChanged.
	/// </summary>
	public float moveSpeed_ = 400;
	/// <summary>
	/// In coRichieDragon each tap adds speedIncrease, capped at maxSpeed, and slowSpeed is
	/// subtracted per second.
	/// </summary>
	public float maxSpeed = 1000;
	public float slowSpeed = 50;
	public float speedIncrease = 20;
	private bool m_IsPaused;
	/// <summary>
	/// Set only by coDragonDie and never cleared. It ends both loops of coAnimateDragon.
	/// </summary>
	private bool m_IsDead;
	/// <summary>
	/// Direction of the most recently pressed button that is still held. The release handlers fall
	/// back to the other button if it is still down.
	/// </summary>
	private Direction moveDirection;
	/// <summary>
	/// Vertical acceleration per second and its cap, used only by coRichieDragon. At 75 per second
	/// it takes about 2.7 s of holding to go from rest to 200.
	/// </summary>
	private float m_YVelGain = 75;
	private float m_MaxYVel = 200;
	private float m_CurrYVel;
	private bool m_UpPressed;
	private bool m_DownPressed;

	private void Start()
	{
		// isRichieDragon is read here once to pick the coroutine. Each coroutine checks enabled
		// itself and leaves its loop once the component is disabled.
		if (!isRichieDragon)
		{
			StartCoroutine(coAnimateDragon());
		}
		else
		{
			StartCoroutine(coRichieDragon());
		}
	}
	
	public void Pause()
	{
		m_IsPaused = true;
	}
	
	public void Resume()
	{
		m_IsPaused = false;
	}
	
	private void OnTriggerEnter(Collider col)
	{
		// Only non-player dragons react. The colliding object's parent must carry a
		// DragonController, because its moveSpeed sets how fast this dragon is flung back.
		if (!isRichieDragon && col.tag.Equals("Player"))
		{
			// Moving the orb under this dragon's parent detaches it from the dragon, so the orb no
			// longer follows this transform during the fall.
			cachedOrb.cachedTransform.parent = cachedTransform.parent;
			cachedOrb.Collect(col);
			// Disabling this object's capsule collider keeps a second overlap from collecting the
			// orb again and starting another death.
			cachedCapsuleCollider.enabled = false;
			StartCoroutine(coDragonDie(col.transform.parent.GetComponent<DragonController>().moveSpeed));
		}
	}
	
	private IEnumerator coAnimateDragon()
	{
		// The random delay staggers the dragons so they do not bob in unison.
		yield return new WaitForSeconds(Random.Range(0.25f, 1.75f));
		
		// The bob is measured from the height at the end of the delay. Each cycle goes 150 units
		// down and back up.
		float startY = cachedTransform.localPosition.y;
		
		// Each outer pass is one 4 s cycle made of two 2 s halves, first down, then up.
		while (enabled && !m_IsDead)
		{
			while (m_IsPaused) yield return 0;

			float t = 0;
			float duration = 2;
			
			while (t < duration && !m_IsDead)
			{
				// t is clamped to duration so the last frame lands exactly on the end pose.
				t += Time.deltaTime;
				if (t > duration) t = duration;
				
				while (m_IsPaused) yield return 0;

				// moveSpeed / (1 / deltaTime) equals moveSpeed * deltaTime, so at 400 and 60 fps
				// the dragon moves about 6.7 units this frame. moveSpeed is read every frame, so
				// changes made by MovementManager apply at once.
				cachedTransform.localPosition += new Vector3(moveSpeed / (1 / Time.deltaTime), 0, 0);
				cachedTransform.localPosition = new Vector3(cachedTransform.localPosition.x,
				                                       tk2dEasing.Ease(EasingDirection.InOut, EasingType.Quadratic, startY, startY - 150, t / duration),
				                                       cachedTransform.localPosition.z);
				
				// The body tilt eases from 5 to -15 degrees over this half.
				float val = tk2dEasing.Ease(EasingDirection.Out, EasingType.Quadratic, 0, 1, t / duration);
				
				cachedTransform.localRotation = Quaternion.Lerp(Quaternion.Euler(0, 0, 5), Quaternion.Euler(0, 0, -15), val);
				
				// The limbs swing out during the first 30% of the half and back during the last
				// 30%, and hold their angle in between. With duration 2 these windows are t below
				// 0.6 s and t above 1.4 s.
				if (t / duration < 0.3f)
				{
					float val2 = tk2dEasing.Ease(EasingDirection.Out, EasingType.Quadratic, 0, 1, t / (duration * 0.3f));
					cachedHead.cachedTransform.localRotation = Quaternion.Lerp(Quaternion.Euler(0, 0, 0), Quaternion.Euler(0, 0, -15), val2);
					cachedFrontLeftLeg.cachedTransform.localRotation = Quaternion.Lerp(Quaternion.Euler(0, 0, 0), Quaternion.Euler(0, 0, -10), val2);
					cachedFrontRightLeg.cachedTransform.localRotation = Quaternion.Lerp(Quaternion.Euler(0, 0, 0), Quaternion.Euler(0, 0, -10), val2);
					cachedBackLeftLeg.cachedTransform.localRotation = Quaternion.Lerp(Quaternion.Euler(0, 0, 0), Quaternion.Euler(0, 0, 10), val2);
					cachedBackRightLeg.cachedTransform.localRotation = Quaternion.Lerp(Quaternion.Euler(0, 0, 0), Quaternion.Euler(0, 0, 10), val2);
				}
				else if (t / duration > 0.7f)
				{
					// (t - 1.4) / 0.6 maps the last 30% of the half onto 0..1 for the return
					// swing.
					float val2 = tk2dEasing.Ease(EasingDirection.In, EasingType.Quadratic, 0, 1, (t - (duration * 0.7f)) / (duration * 0.3f));
					cachedHead.cachedTransform.localRotation = Quaternion.Lerp(Quaternion.Euler(0, 0, -15), Quaternion.Euler(0, 0, 0), val2);
					cachedFrontLeftLeg.cachedTransform.localRotation = Quaternion.Lerp(Quaternion.Euler(0, 0, -10), Quaternion.Euler(0, 0, 0), val2);
					cachedFrontRightLeg.cachedTransform.localRotation = Quaternion.Lerp(Quaternion.Euler(0, 0, -10), Quaternion.Euler(0, 0, 0), val2);
					cachedBackLeftLeg.cachedTransform.localRotation = Quaternion.Lerp(Quaternion.Euler(0, 0, 10), Quaternion.Euler(0, 0, 0), val2);
					cachedBackRightLeg.cachedTransform.localRotation = Quaternion.Lerp(Quaternion.Euler(0, 0, 10), Quaternion.Euler(0, 0, 0), val2);
				}
				
				yield return 0;
			}
			
			// The second half mirrors the first. The dragon rises back to startY, tilts from -15
			// to 5 degrees and swings its limbs the opposite way.
			t = 0;
			duration = 2;
			
			while (t < duration && !m_IsDead)
			{
				t += Time.deltaTime;
				if (t > duration) t = duration;
				
				while (m_IsPaused) yield return 0;

				cachedTransform.localPosition += new Vector3(moveSpeed / (1 / Time.deltaTime), 0, 0);
				cachedTransform.localPosition = new Vector3(cachedTransform.localPosition.x,
				                                       tk2dEasing.Ease(EasingDirection.InOut, EasingType.Quadratic, startY - 150, startY, t / duration),
				                                       cachedTransform.localPosition.z);
				
				float val = tk2dEasing.Ease(EasingDirection.Out, EasingType.Quadratic, 0, 1, t / duration);
				
				cachedTransform.localRotation = Quaternion.Lerp(Quaternion.Euler(0, 0, -15), Quaternion.Euler(0, 0, 5), val);
				
				if (t / duration < 0.3f)
				{
					float val2 = tk2dEasing.Ease(EasingDirection.Out, EasingType.Quadratic, 0, 1, t / (duration * 0.3f));
					cachedHead.cachedTransform.localRotation = Quaternion.Lerp(Quaternion.Euler(0, 0, 0), Quaternion.Euler(0, 0, 15), val2);
					cachedFrontLeftLeg.cachedTransform.localRotation = Quaternion.Lerp(Quaternion.Euler(0, 0, 0), Quaternion.Euler(0, 0, 10), val2);
					cachedFrontRightLeg.cachedTransform.localRotation = Quaternion.Lerp(Quaternion.Euler(0, 0, 0), Quaternion.Euler(0, 0, 10), val2);
					cachedBackLeftLeg.cachedTransform.localRotation = Quaternion.Lerp(Quaternion.Euler(0, 0, 0), Quaternion.Euler(0, 0, -10), val2);
					cachedBackRightLeg.cachedTransform.localRotation = Quaternion.Lerp(Quaternion.Euler(0, 0, 0), Quaternion.Euler(0, 0, -10), val2);
				}
				else if (t / duration > 0.7f)
				{
					float val2 = tk2dEasing.Ease(EasingDirection.In, EasingType.Quadratic, 0, 1, (t - (duration * 0.7f)) / (duration * 0.3f));
					cachedHead.cachedTransform.localRotation = Quaternion.Lerp(Quaternion.Euler(0, 0, 15), Quaternion.Euler(0, 0, 0), val2);
					cachedFrontLeftLeg.cachedTransform.localRotation = Quaternion.Lerp(Quaternion.Euler(0, 0, 10), Quaternion.Euler(0, 0, 0), val2);
					cachedFrontRightLeg.cachedTransform.localRotation = Quaternion.Lerp(Quaternion.Euler(0, 0, 10), Quaternion.Euler(0, 0, 0), val2);
					cachedBackLeftLeg.cachedTransform.localRotation = Quaternion.Lerp(Quaternion.Euler(0, 0, -10), Quaternion.Euler(0, 0, 0), val2);
					cachedBackRightLeg.cachedTransform.localRotation = Quaternion.Lerp(Quaternion.Euler(0, 0, -10), Quaternion.Euler(0, 0, 0), val2);
				}
				
				yield return 0;
			}
			
			yield return 0;
		}
	}
	
	/// <summary>
	/// A press sets the direction at once, and the flag records that the button is held, for use by
	/// the release handlers.
	/// </summary>
	public void UpIsDown(tk2dButton sender)
	{
		moveDirection = Direction.Up;
		m_UpPressed = true;
	}
	
	public void UpReleased(tk2dButton sender)
	{
		// Releasing Up while Down is still held hands control to Down instead of stopping.
		m_UpPressed = false;
		if (m_DownPressed)
		{
			moveDirection = Direction.Down;	
		}
		else
		{
			moveDirection = Direction.None;	
		}
	}
	
	public void DownIsDown(tk2dButton sender)
	{
		moveDirection = Direction.Down;
		m_DownPressed = true;
	}
	
	public void DownReleased(tk2dButton sender)
	{
		m_DownPressed = false;
		if (m_UpPressed)
		{
			moveDirection = Direction.Up;	
		}
		else
		{
			moveDirection = Direction.None;	
		}
	}
	
	private IEnumerator coRichieDragon()
	{
		// Reading cachedCollider here creates the screen-sized tap trigger, so sceneCamera must be
		// assigned before Start.
		cachedCollider.enabled = true;
		cachedCapsuleCollider.enabled = true;
		
		bool buttonDown = false;
		
		while (enabled)
		{
			while (m_IsPaused) yield return 0;

			// A tap counts only when the ray from the camera through the pointer hits the tap
			// trigger.
			if (!buttonDown && Input.GetMouseButtonDown(0))
			{
				Ray ray = sceneCamera.ScreenPointToRay(Input.mousePosition);
				RaycastHit hitInfo = new RaycastHit();

				if (cachedCollider.Raycast(ray, out hitInfo, 100000000f))
				{
					// Each tap adds speedIncrease, capped at maxSpeed. From 990 with the defaults
					// the speed stops at 1000, not 1010.
					moveSpeed = moveSpeed + speedIncrease > maxSpeed ? maxSpeed : moveSpeed + speedIncrease;
					if (ScreenTapped != null) ScreenTapped(this);
				}
			}
			
			// Speed decays by slowSpeed per second and floors at 0. With the defaults, 1000 drains
			// to 0 in 20 s without taps.
			moveSpeed -= slowSpeed / (1 / Time.deltaTime);
			if (moveSpeed < 0) moveSpeed = 0;
			
			// deceleration is only tested for being non-zero, which means the dragon has some
			// vertical velocity.
			float deceleration = Mathf.Abs(m_CurrYVel) * 0.025f;
			
			// Whether or not the dragon is moving, pushing further past the lower bound of -518 or
			// the upper bound of 118 clears the direction. The None branch below then eases the
			// velocity to zero.
			if (deceleration > 0)
			{
				if ((moveDirection == Direction.Down && cachedTransform.localPosition.y < -518) || (moveDirection == Direction.Up && cachedTransform.localPosition.y > 118))
				{
					moveDirection = Direction.None;
				}
				else if ((moveDirection == Direction.Up && (cachedTransform.localPosition.y < -518 && m_CurrYVel < 0)) || (moveDirection == Direction.Down && (cachedTransform.localPosition.y > 118 && m_CurrYVel > 0)))
				{
					// Here the dragon is heading back inward while still moving outward past a
					// bound. The velocity is eased toward 0, and the Up or Down gain below is then
					// also applied this frame.
					m_CurrYVel = tk2dEasing.Ease(m_CurrYVel, 0, 0.025f);
				}
			}
			else if ((moveDirection == Direction.Down && cachedTransform.localPosition.y < -518) || (moveDirection == Direction.Up && cachedTransform.localPosition.y > 118))
			{
				moveDirection = Direction.None;
			}
			
			if (moveDirection == Direction.Up)
			{
				// Velocity gains m_YVelGain per second, capped at ±m_MaxYVel. At 60 fps that is
				// 1.25 per frame.
				m_CurrYVel = m_CurrYVel + m_YVelGain / (1 / Time.deltaTime) > m_MaxYVel ? m_MaxYVel : m_CurrYVel + m_YVelGain / (1 / Time.deltaTime);
			}
			else if (moveDirection == Direction.Down)
			{
				m_CurrYVel = m_CurrYVel - m_YVelGain / (1 / Time.deltaTime) < -m_MaxYVel ? -m_MaxYVel : m_CurrYVel - m_YVelGain / (1 / Time.deltaTime);
			}
			else
			{
				// With no button held, the velocity eases toward 0 by the 0.025 factor each frame,
				// so the glide depends on the frame rate.
				m_CurrYVel = tk2dEasing.Ease(m_CurrYVel, 0, 0.025f);
			}
			
			// The easing input maps velocity -200..200 onto 0..1, with rest at 0.5. val drives
			// both the body tilt and the limb pose.
			float val = tk2dEasing.Ease(0, 1, ((m_CurrYVel + m_MaxYVel) / (m_MaxYVel * 2)));
			
			// The limb pose changes only while val lies in 0.35..0.5 or 0.5..0.65. Outside these
			// bands, and exactly at their ends, the limbs keep their last rotation.
			if (val > 0.35f && val < 0.5f)
			{
				// val2 is 1 at 0.35 and 0 at 0.5. For example, val 0.425 gives val2 0.5 and a head
				// angle of -11.25 degrees.
				float val2 = 1 - ((val - 0.35f) / 0.15f);
				// Lerp(a, b, 1 - x) equals Lerp(b, a, x), so both branches produce the same pose.
				if (moveDirection == Direction.Down)
				{
					cachedHead.cachedTransform.localRotation = Quaternion.Lerp(Quaternion.Euler(0, 0, 0), Quaternion.Euler(0, 0, -22.5f), val2);
					Quaternion quat1 = Quaternion.Lerp(Quaternion.Euler(0, 0, 0), Quaternion.Euler(0, 0, -15), val2);
					Quaternion quat2 = Quaternion.Lerp(Quaternion.Euler(0, 0, 0), Quaternion.Euler(0, 0, 15), val2);
					cachedFrontLeftLeg.cachedTransform.localRotation = quat1;
					cachedFrontRightLeg.cachedTransform.localRotation = quat1;
					cachedBackLeftLeg.cachedTransform.localRotation = quat2;
					cachedBackRightLeg.cachedTransform.localRotation = quat2;
				}
				else
				{
					cachedHead.cachedTransform.localRotation = Quaternion.Lerp(Quaternion.Euler(0, 0, -22.5f), Quaternion.Euler(0, 0, 0), 1 - val2);
					Quaternion quat1 = Quaternion.Lerp(Quaternion.Euler(0, 0, -15), Quaternion.Euler(0, 0, 0), 1 - val2);
					Quaternion quat2 = Quaternion.Lerp(Quaternion.Euler(0, 0, 15), Quaternion.Euler(0, 0, 0), 1 - val2);
					cachedFrontLeftLeg.cachedTransform.localRotation = quat1;
					cachedFrontRightLeg.cachedTransform.localRotation = quat1;
					cachedBackLeftLeg.cachedTransform.localRotation = quat2;
					cachedBackRightLeg.cachedTransform.localRotation = quat2;
				}
			}
			else if (val > 0.5f && val < 0.65f)
			{
				// val2 rises from 0 at 0.5 to 1 at 0.65, tilting the head up to 22.5 degrees.
				float val2 = ((val - 0.5f) / 0.15f);
				if (moveDirection == Direction.Up)
				{
					cachedHead.cachedTransform.localRotation = Quaternion.Lerp(Quaternion.Euler(0, 0, 0), Quaternion.Euler(0, 0, 22.5f), val2);
					Quaternion quat1 = Quaternion.Lerp(Quaternion.Euler(0, 0, 0), Quaternion.Euler(0, 0, 15), val2);
					Quaternion quat2 = Quaternion.Lerp(Quaternion.Euler(0, 0, 0), Quaternion.Euler(0, 0, -15), val2);
					cachedFrontLeftLeg.cachedTransform.localRotation = quat1;
					cachedFrontRightLeg.cachedTransform.localRotation = quat1;
					cachedBackLeftLeg.cachedTransform.localRotation = quat2;
					cachedBackRightLeg.cachedTransform.localRotation = quat2;
				}
				else
				{
					cachedHead.cachedTransform.localRotation = Quaternion.Lerp(Quaternion.Euler(0, 0, 22.5f), Quaternion.Euler(0, 0, 0), 1 - val2);
					Quaternion quat1 = Quaternion.Lerp(Quaternion.Euler(0, 0, 15), Quaternion.Euler(0, 0, 0), 1 - val2);
					Quaternion quat2 = Quaternion.Lerp(Quaternion.Euler(0, 0, -15), Quaternion.Euler(0, 0, 0), 1 - val2);
					cachedFrontLeftLeg.cachedTransform.localRotation = quat1;
					cachedFrontRightLeg.cachedTransform.localRotation = quat1;
					cachedBackLeftLeg.cachedTransform.localRotation = quat2;
					cachedBackRightLeg.cachedTransform.localRotation = quat2;
				}
			}
			
			// The body tilt spans -22.5 degrees at full downward speed to 22.5 degrees at full
			// upward speed.
			cachedTransform.localRotation = Quaternion.Lerp(Quaternion.Euler(0, 0, -22.5f), Quaternion.Euler(0, 0, 22.5f), val);
			
			// Only y is moved here. moveSpeed does not move this dragon along x; MovementManager
			// reads it to scale the other dragons and the background.
			cachedTransform.localPosition += new Vector3(0, m_CurrYVel / (1 / Time.deltaTime), 0);
			
			yield return 0;
		}
	}
	
	private IEnumerator coDragonDie(float otherSpeed)
	{
		// Setting m_IsDead ends the loops of coAnimateDragon on their next check, so from then on
		// only this coroutine moves the dragon.
		m_IsDead = true;
		
		// The dragon is flung backwards at twice the colliding dragon's speed, so 500 gives -1000
		// units per second along x.
		moveSpeed = -otherSpeed * 2;
		float startY = cachedTransform.localPosition.y;
		
		float t = 0;
		float duration = 2;
		
		while (t < duration)
		{
			t += Time.deltaTime;
			if (t > duration) t = duration;
			
			while (m_IsPaused) yield return 0;

			cachedTransform.localPosition += new Vector3(moveSpeed / (1 / Time.deltaTime), 0, 0);
			// The fall eases y from the current height to -1500 over 2 s. The coroutine then ends
			// and leaves the dragon wherever it stopped.
			cachedTransform.localPosition = new Vector3(cachedTransform.localPosition.x,
			                                       tk2dEasing.Ease(startY, -1500, t / duration),
			                                       cachedTransform.localPosition.z);
			
			yield return 0;
		}
	}
	
	/// <summary>
	/// This property and the ones below are lazy accessors that look up their part on first read
	/// and cache it.
	/// </summary>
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
	
	public tk2dSprite cachedBody
	{
		get
		{
			if (m_Body == null)
			{
				// The parts are found as children by exact name. FindChild returns null for a
				// missing child, so the GetComponent call after it would throw.
				m_Body = cachedTransform.FindChild("Body").GetComponent<tk2dSprite>();
			}
			return m_Body;
		}
	}
	
	public tk2dSprite cachedHead
	{
		get
		{
			if (m_Head == null)
			{
				m_Head = cachedTransform.FindChild("Head").GetComponent<tk2dSprite>();
			}
			return m_Head;
		}
	}
	
	public tk2dSprite cachedFrontRightLeg
	{
		get
		{
			if (m_FrontRightLeg == null)
			{
				m_FrontRightLeg = cachedTransform.FindChild("FrontRightLeg").GetComponent<tk2dSprite>();
			}
			return m_FrontRightLeg;
		}
	}
	
	public tk2dSprite cachedFrontLeftLeg
	{
		get
		{
			if (m_FrontLeftLeg == null)
			{
				m_FrontLeftLeg = cachedTransform.FindChild("FrontLeftLeg").GetComponent<tk2dSprite>();
			}
			return m_FrontLeftLeg;
		}
	}
	
	public tk2dSprite cachedBackRightLeg
	{
		get
		{
			if (m_BackRightLeg == null)
			{
				m_BackRightLeg = cachedTransform.FindChild("BackRightLeg").GetComponent<tk2dSprite>();
			}
			return m_BackRightLeg;
		}
	}
	
	public tk2dSprite cachedBackLeftLeg
	{
		get
		{
			if (m_BackLeftLeg == null)
			{
				m_BackLeftLeg = cachedTransform.FindChild("BackLeftLeg").GetComponent<tk2dSprite>();
			}
			return m_BackLeftLeg;
		}
	}
	
	public Orb cachedOrb
	{
		get
		{
			if (m_Orb == null)
			{
				m_Orb = cachedTransform.FindChild("Orb").GetComponent<Orb>();	
			}
			return m_Orb;
		}
	}
	
	public BoxCollider cachedCollider
	{
		get
		{
			if (m_Collider == null)
			{
				// The first read adds a trigger BoxCollider sized to the full screen width
				// (orthographicSize * aspect * 2) by twice the screen height, so taps anywhere
				// across the view hit it. sceneCamera must be set first.
				m_Collider = gameObject.AddComponent<BoxCollider>();
				m_Collider.size = new Vector3(sceneCamera.orthographicSize * sceneCamera.aspect * 2, sceneCamera.orthographicSize * 4, 1);
				m_Collider.isTrigger = true;
			}
			return m_Collider;
		}
	}
	
	public CapsuleCollider cachedCapsuleCollider
	{
		get
		{
			if (m_CapsuleCollider == null)
			{
				// The player's capsule sits on its Body child; the other dragons' capsule sits on
				// their own object. The cast throws if the collider found is not a capsule.
				if (isRichieDragon)
				{
					m_CapsuleCollider = (CapsuleCollider)cachedTransform.FindChild("Body").collider;
				}
				else
				{
					m_CapsuleCollider = (CapsuleCollider)collider;
				}
			}
			return m_CapsuleCollider;
		}
	}
	
	public float moveSpeed
	{
		get
		{
			return moveSpeed_;
		}
		set
		{
			// Every set raises SpeedChanged, even when the value does not change.
			moveSpeed_ = value;
			if (SpeedChanged != null) SpeedChanged(this);
		}
	}
}
