/*
 * Drives a 2D platform character from on-screen left, right and jump buttons, moving an outer body
 * (transformToMove / rigidBodyToMove) sideways while jump, hurt and fall coroutines step a
 * hand-made vertical speed each frame. Platforms are picked up in OnTriggerStay, which records the
 * ground box and the height to land at. FixedUpdate runs a step counter that OnTriggerStay resets,
 * so a platform that stops reporting, or that the character has walked past, starts a fall.
 * Touching an enemy either stomps it and bounces, or knocks the character back with the buttons
 * disabled. Falling below every platform hands the motion to this object's own rigidbody and ends
 * the game past a fixed depth.
 */
using System;
using System.Collections;
using UnityEngine;

public class StatueOfLibertyController : BaseCharacterController
{
	private Transform m_Transform;

	private Camera m_Camera;

	private Rigidbody m_Rigidbody;

	private CapsuleCollider m_Collider;

	/// <summary>
	/// float.MaxValue marks the width as not yet computed; cachedScreenWidth replaces it on first
	/// read.
	/// </summary>
	private float m_ScreenWidth = float.MaxValue;

	private CustomGUI m_GUI;

	private FacialAnimations m_FacialAnimations;

	public float transformOffset;

	public bool invertX;

	public bool invertY;

	/// <summary>
	/// FixedUpdate returns early for this many calls before doing any fall or ground checks.
	/// </summary>
	private int m_FramesToSkipFalling = 2;

	/// <summary>
	/// The object actually moved: horizontal and vertical velocities and landing snaps go to
	/// transformToMove and rigidBodyToMove, except during a fall below every platform, which uses
	/// this object's own body.
	/// </summary>
	public Transform transformToMove;

	public Rigidbody rigidBodyToMove;

	/// <summary>
	/// Set when the moved body is the parent's rigidbody; this object's own body is then kept
	/// kinematic except while it falls below every platform.
	/// </summary>
	private bool m_ShouldBeKinematic;

	private bool m_IsJumping;

	private bool m_IsFalling;

	private bool m_IsHurt;

	/// <summary>
	/// Local y this transform is put back to when a fall below every platform ends in a landing.
	/// </summary>
	private float m_RichieStartY = -270f;

	private float m_JumpVelocity = 1600f;

	/// <summary>
	/// Used as the per-second decrease of m_CurrYVel, as the base of the fall speed cap (1.4 times
	/// this), and in FixedUpdate as a squared-distance threshold.
	/// </summary>
	private float m_FallVelocity = 2000f;

	/// <summary>
	/// Positive while rising. With invertY false it is applied as a negative velocity y, so a fall
	/// (negative m_CurrYVel) raises local y towards m_LandYPos.
	/// </summary>
	private float m_CurrYVel;

	private BoxCollider m_Ground;

	private tk2dSlicedSprite m_GroundSprite;

	private Transform m_GroundTrans;

	private int m_OtherCollidableLayerIndex = -1;

	private Vector2 m_GroundSize = Vector2.zero;

	private float m_AbsoluteGround;

	/// <summary>
	/// Local y of transformToMove at which a fall stops. It equals -m_AbsoluteGround when no
	/// platform is below; coPerformFall uses that equality to tell a fall to the lowest level from
	/// a landing on a platform.
	/// </summary>
	private float m_LandYPos;

	/// <summary>
	/// Distance from the position down to the feet; OnTriggerStay and EnemyCollision use 0.7 and
	/// 0.5 of it to decide what counts as below the character.
	/// </summary>
	private float m_CharDistanceToFeet = 120f;

	private float m_CharWidth = 150f;

	private float m_BounceDistX;

	/// <summary>
	/// Raised on every grounded FixedUpdate and reset to 0 by OnTriggerStay while the current
	/// ground still touches. At 2 the edge check runs; OnTriggerStay may set 3, which the next
	/// increment turns into 4 for the other branch.
	/// </summary>
	private int m_NeedsToCheckGround;

	private bool m_IsIdle;

	private bool m_IsRunning;

	private bool m_NextDirIsRight = true;

	private bool m_IdleOnLand;

	private int m_BounceCount;

	/// <summary>
	/// Size of the run speed; Run gives it the sign of the facing direction, and the velocity
	/// applied is its negation, flipped again by invertX.
	/// </summary>
	private float m_MoveSpeed = 800f;

	/// <summary>
	/// Keeps its zero initial value in this class, so OnCollisionEnter stops the moved body on
	/// every collision.
	/// </summary>
	private Vector3 m_StoredVelocity = Vector3.zero;

	/// <summary>
	/// Saved by Pause and restored by Resume; a button release while paused zeroes its x so Resume
	/// doesn't restart a run.
	/// </summary>
	private Vector3 m_OldToMoveVelocity;

	private bool m_ButtonJustPressed;

	private float m_TimeSinceLastPress;

	private float m_AutoRunTimeout = 0.5f;

	/// <summary>
	/// True while this object's own rigidbody carries the fall below every platform; FixedUpdate
	/// then measures movement from cachedRigidbody.
	/// </summary>
	private bool m_RichieFalling;

	private int m_LayerMask;

	/// <summary>
	/// Position from the previous FixedUpdate, used to measure how far the character moved in one
	/// step.
	/// </summary>
	private Vector3 m_PreviousPos;

	private float m_MaxFallSpeed;

	public bool isStatueOfLiberty;

	public Transform cachedTransform
	{
		get
		{
			if (m_Transform == null)
			{
				m_Transform = base.GetComponent<Transform>();
			}
			return m_Transform;
		}
	}

	public FacialAnimations cachedFacialAnimations
	{
		get
		{
			if (m_FacialAnimations == null)
			{
				m_FacialAnimations = cachedTransform.GetComponent<FacialAnimations>();
			}
			return m_FacialAnimations;
		}
	}

	/// <summary>
	/// Adds a new Rigidbody on first read rather than looking up an existing one, with gravity off
	/// and every axis frozen, so it only moves when coPerformFall loosens the constraints.
	/// </summary>
	public Rigidbody cachedRigidbody
	{
		get
		{
			if (m_Rigidbody == null)
			{
				m_Rigidbody = base.gameObject.AddComponent<Rigidbody>();
				m_Rigidbody.useGravity = false;
				m_Rigidbody.collisionDetectionMode = CollisionDetectionMode.ContinuousDynamic;
				m_Rigidbody.constraints = RigidbodyConstraints.FreezeAll;
			}
			return m_Rigidbody;
		}
	}

	/// <summary>
	/// Also adds a capsule on first read, in the same units as the other character measures: radius
	/// 105, height 450, centred 75 up.
	/// </summary>
	public CapsuleCollider cachedCollider
	{
		get
		{
			if (m_Collider == null)
			{
				m_Collider = base.gameObject.AddComponent<CapsuleCollider>();
				m_Collider.center = new Vector3(0f, 75f, 0f);
				m_Collider.radius = 105f;
				m_Collider.height = 450f;
			}
			return m_Collider;
		}
	}

	/// <summary>
	/// Walks up from this transform to the first ancestor with a Camera, falling back to the main
	/// camera when none has one.
	/// </summary>
	public Camera cachedCamera
	{
		get
		{
			if (m_Camera == null)
			{
				Transform parent = cachedTransform;
				while (parent && parent.camera == null)
				{
					parent = parent.parent;
				}
				if (parent && parent.camera != null)
				{
					m_Camera = parent.camera;
				}
				if (m_Camera == null)
				{
					m_Camera = Camera.mainCamera;
				}
			}
			return m_Camera;
		}
	}

	/// <summary>
	/// Computed once as orthographicSize times aspect, e.g. 384 × 1.5 = 576.
	/// </summary>
	public float cachedScreenWidth
	{
		get
		{
			if (m_ScreenWidth == float.MaxValue)
			{
				m_ScreenWidth = cachedCamera.orthographicSize * cachedCamera.aspect;
			}
			return m_ScreenWidth;
		}
	}

	/// <summary>
	/// Searches the children of each ancestor in turn, nearest first; if nothing is found it logs
	/// an error and leaves the field null, so the next read searches again.
	/// </summary>
	public CustomGUI cachedGUI
	{
		get
		{
			if (m_GUI == null)
			{
				CustomGUI customGUI = null;
				Transform parent = cachedTransform.parent;
				while (customGUI == null && parent != null)
				{
					customGUI = parent.GetComponentInChildren<CustomGUI>();
					if (customGUI == null)
					{
						parent = parent.parent;
					}
				}
				if (customGUI != null)
				{
					m_GUI = customGUI;
				}
				else
				{
					Debug.LogError("Error! Couldn't Find GUI in Scene");
				}
			}
			return m_GUI;
		}
		set
		{
			m_GUI = value;
		}
	}

	private void OnEnable()
	{
		// m_AbsoluteGround is 0 here, so the lowest-level landing height is also 0.
		m_LayerMask = LayerMask.NameToLayer("Collidable");
		m_OtherCollidableLayerIndex = LayerMask.NameToLayer("OtherCollidable");
		m_AbsoluteGround = 0f;
		m_LandYPos = 0f - m_AbsoluteGround;
		// Every later step reads cachedGUI, so a CustomGUI has to exist above this object for
		// enabling to succeed.
		cachedGUI.cachedJumpButton.ButtonDownEvent += JumpPressed;
		cachedGUI.cachedLeftButton.ButtonDownEvent += LeftDown;
		cachedGUI.cachedLeftButton.ButtonUpEvent += LeftUp;
		cachedGUI.cachedRightButton.ButtonDownEvent += RightDown;
		cachedGUI.cachedRightButton.ButtonUpEvent += RightUp;
		foreach (BaseCharacterPart baseCharacterPart in cachedCharacter.cachedParts)
		{
			baseCharacterPart.parentController = this;
		}
		if (cachedCollider == null)
		{
			Debug.LogError("Error! Couldn't Get Collider on Character Controller!");
		}
		if (cachedRigidbody == null)
		{
			Debug.LogError("Error! Couldn't Get Rigidbody on Character Controller!");
		}
		// When the moved body is the parent's rigidbody, this object's own body must not be
		// simulated alongside it.
		if (transformToMove == cachedTransform.parent && rigidBodyToMove == cachedTransform.parent.rigidbody)
		{
			m_ShouldBeKinematic = true;
			cachedRigidbody.isKinematic = m_ShouldBeKinematic;
		}
		// Replaces the layer index read above with its one-bit mask, the form Physics.Raycast
		// takes.
		m_LayerMask = 1 << LayerMask.NameToLayer("Collidable");
		m_PreviousPos = rigidBodyToMove.position;
		// Idle does nothing if a jump or fall flag is still set.
		Idle();
	}

	/// <summary>
	/// Stops the moved body but keeps its velocity for Resume; Run, Jump and the coroutines all
	/// wait on the inherited m_IsPaused.
	/// </summary>
	public override void Pause()
	{
		base.Pause();
		m_OldToMoveVelocity = rigidBodyToMove.velocity;
		rigidBodyToMove.velocity = Vector3.zero;
	}

	public override void Resume()
	{
		base.Resume();
		rigidBodyToMove.velocity = m_OldToMoveVelocity;
	}

	/// <summary>
	/// Any physical collision zeroes the moved body's velocity; only objects tagged Enemy go on to
	/// EnemyCollision, which returns if they carry no BaseAppliance.
	/// </summary>
	private void OnCollisionEnter(Collision col)
	{
		rigidBodyToMove.velocity = m_StoredVelocity;
		GameObject gameObject = col.gameObject;
		if (gameObject.tag.Equals("Enemy"))
		{
			EnemyCollision(gameObject.GetComponent<BaseAppliance>());
		}
	}

	/// <summary>
	/// Treats an overlapping collider as a possible platform, skipping it while rising, when
	/// disabled or on the OtherCollidable layer. A new one must be a BoxCollider (the cast throws
	/// otherwise) whose centre is more than 84 units (0.7 × 120) below the character. It is then
	/// recorded and, if airborne, the character lands on it, lands shifted by 30, or slides off its
	/// edge and falls. FixedUpdate's raycast also calls this directly.
	/// </summary>
	private void OnTriggerStay(Collider col)
	{
		if (!col.enabled || m_CurrYVel > 0f || col.gameObject.layer == m_OtherCollidableLayerIndex)
		{
			return;
		}
		if (m_Ground != null && col == m_Ground)
		{
			// Still on the same ground: resetting the counter keeps FixedUpdate's edge check from
			// firing.
			m_NeedsToCheckGround = 0;
			return;
		}
		BoxCollider boxCollider = (BoxCollider)col;
		if (!(boxCollider.transform.position.y < cachedCharacter.cachedTransform.position.y - m_CharDistanceToFeet * 0.7f))
		{
			return;
		}
		m_Ground = boxCollider;
		m_GroundSprite = boxCollider.GetComponent<tk2dSlicedSprite>();
		m_GroundTrans = boxCollider.transform;
		m_GroundSize = boxCollider.size;
		// Landing height is the box's local y negated, less half its height, plus transformOffset:
		// local y 300, height 40, offset 0 gives -320, and invertY flips it to 320.
		m_LandYPos = (0f - m_GroundTrans.localPosition.y - boxCollider.size.y / 2f + transformOffset) * ((!invertY) ? 1f : (-1f));
		// charEdge is the left edge, or the right edge with invertX; charLeft is always the left.
		// With x 500 and width 150 both are 425 unless invertX is set.
		float charEdge = cachedTransform.position.x - m_CharWidth / 2f * ((!invertX) ? 1f : (-1f));
		float charLeft = cachedTransform.position.x - m_CharWidth / 2f;
		float groundLeft = m_GroundTrans.position.x - m_GroundSize.x / 2f;
		float groundRight = m_GroundTrans.position.x + m_GroundSize.x / 2f;
		if (m_IsJumping || m_IsFalling)
		{
			bool runningRight = m_IsRunning && m_MoveSpeed > 0f;
			bool runningLeft = m_IsRunning && m_MoveSpeed < 0f;
			float leftMargin = m_CharWidth / 5f;
			float rightMargin = m_CharWidth / 5f;
			// Running towards a side where the platform's near edge is already past the character:
			// no landing; the ground is cleared and the character falls to the lowest level.
			if ((runningLeft && groundLeft > charEdge) || (runningRight && groundRight < charLeft))
			{
				transformToMove.localPosition = new Vector3(transformToMove.localPosition.x + ((!runningRight) ? charEdge : charLeft), transformToMove.localPosition.y, transformToMove.localPosition.z);
				m_LandYPos = 0f - m_AbsoluteGround;
				m_Ground = null;
				m_GroundTrans = null;
				m_GroundSize = Vector2.zero;
				cachedCharacter.PlayAnimation((int)RichieAnimation.Land, null, 0f, 0.1f, 0, new BaseCharacterQueuedAnimation((int)RichieAnimation.Fall, null, 0f, 0.1f, 0));
				StartCoroutine(coPerformFall());
				return;
			}
			// Edges are compared with the fixed 30-unit margins (150 / 5); as both margins are
			// equal, a match lands the character and moves local x back by 30.
			if (!m_IsRunning && (groundLeft > leftMargin || groundRight < rightMargin) || (runningRight && groundLeft > leftMargin) || (runningLeft && groundRight < rightMargin))
			{
				transformToMove.localPosition = new Vector3(transformToMove.localPosition.x - ((!runningRight) ? rightMargin : leftMargin), m_LandYPos, transformToMove.localPosition.z);
				m_CurrYVel = 0f;
				rigidBodyToMove.velocity = new Vector3(rigidBodyToMove.velocity.x, 0f, rigidBodyToMove.velocity.z);
				m_IsIdle = false;
				cachedCharacter.PlayAnimation((int)RichieAnimation.Land, AnimationComplete);
				m_IsJumping = false;
				m_IsFalling = false;
				return;
			}
			// Plain landing: stop vertical motion, snap to the platform height and let
			// AnimationComplete choose run or idle after the Land clip.
			m_CurrYVel = 0f;
			rigidBodyToMove.velocity = new Vector3(rigidBodyToMove.velocity.x, 0f, rigidBodyToMove.velocity.z);
			transformToMove.localPosition = new Vector3(transformToMove.localPosition.x, m_LandYPos, transformToMove.localPosition.z);
			m_IsIdle = false;
			cachedCharacter.PlayAnimation((int)RichieAnimation.Land, AnimationComplete);
			m_IsJumping = false;
			m_IsFalling = false;
		}
		else if (m_GroundSprite && !m_GroundSprite.cachedRenderer.enabled && (groundLeft > charEdge || groundRight < charLeft))
		{
			// Grounded beside a platform whose sprite is hidden and which doesn't span the
			// character: the next increment makes this 4, unless OnTriggerStay resets it first.
			m_NeedsToCheckGround = 3;
		}
	}

	/// <summary>
	/// It is a stomp when the position less 60 (0.5 × 120) is above the enemy's charTopY: the
	/// character bounces and the enemy is set to Die. Otherwise the character is knocked back, the
	/// enemy's x scale becomes +1 or -1 by the same side test, its time is reset and pauseTime set
	/// to 0.75.
	/// </summary>
	public void EnemyCollision(BaseAppliance enemy)
	{
		if (enemy == null)
		{
			return;
		}
		if (cachedTransform.position.y - m_CharDistanceToFeet * 0.5f > enemy.charTopY)
		{
			if (m_IsRunning)
			{
				// Integer Random.Range excludes the upper bound, so 8 and 9 give a 2-in-10 chance
				// of the flip clip.
				if (UnityEngine.Random.Range(0, 10) >= 8)
				{
					m_IsIdle = false;
					cachedCharacter.PlayAnimation((int)RichieAnimation.JumpFlip, null, 0f, 0.1f, 0, null);
				}
				else
				{
					m_IsIdle = false;
					cachedCharacter.PlayAnimation((int)RichieAnimation.Jump, null, 0f, 0.1f, 0, null);
				}
			}
			else
			{
				m_IsIdle = false;
				cachedCharacter.PlayAnimation((int)RichieAnimation.Jump, null, 0f, 0.1f, 0, null);
			}
			StartCoroutine(coJump(true));
			enemy.SetState(ApplianceState.Die);
			return;
		}
		// direction is 1 when the character is at or right of the enemy, else -1.
		StartCoroutine(coGetHurt((!(cachedTransform.position.x < enemy.cachedTransform.position.x)) ? 1 : (-1)));
		enemy.cachedTransform.localScale = new Vector3((!(cachedTransform.position.x < enemy.cachedTransform.position.x)) ? 1 : (-1), enemy.cachedTransform.localScale.y, enemy.cachedTransform.localScale.z);
		enemy.time = 0f;
		enemy.pauseTime = 0.75f;
		if (UnityEngine.Random.Range(0, 10) >= 8)
		{
			if (SoundManager.Current)
			{
				SoundManager.Current.PlaySound(cachedGUI.cachedSoundBox.GetSoundForKey("RichieInjured1"));
			}
		}
		else if (SoundManager.Current)
		{
			SoundManager.Current.PlaySound(cachedGUI.cachedSoundBox.GetSoundForKey("RichieInjured2"));
		}
	}

	/// <summary>
	/// Knockback: a rise starting at half the jump speed (800) that loses 2000 per second, with x
	/// velocity -400 × direction, then a full coPerformFall, with all three buttons disabled
	/// throughout. At 60 frames per second each frame removes about 33, so the rise lasts about 24
	/// frames.
	/// </summary>
	private IEnumerator coGetHurt(float direction)
	{
		m_CurrYVel = m_JumpVelocity / 2f;
		cachedGUI.cachedLeftButton.enabled = false;
		cachedGUI.cachedRightButton.enabled = false;
		cachedGUI.cachedJumpButton.enabled = false;
		m_IsFalling = true;
		m_IsHurt = true;
		cachedFacialAnimations.SetToHurt();
		m_IsIdle = false;
		cachedCharacter.PlayAnimation((int)RichieAnimation.GetHurt, null, 0f, 0.1f, 0, null);
		while (m_CurrYVel > 0f)
		{
			while (m_IsPaused)
			{
				yield return 0;
			}
			// m_FallVelocity / (1 / deltaTime) equals m_FallVelocity × deltaTime, so the speed
			// changes by a fixed amount per second at any frame rate; the clamp stops it at 0.
			if (m_CurrYVel - m_FallVelocity / (1f / Time.deltaTime) < 0f)
			{
				m_CurrYVel = 0f;
			}
			else
			{
				m_CurrYVel -= m_FallVelocity / (1f / Time.deltaTime);
			}
			float knockbackSpeed = Mathf.Abs(m_MoveSpeed) * direction / 2f;
			rigidBodyToMove.velocity = new Vector3(0f - knockbackSpeed, 0f - m_CurrYVel, rigidBodyToMove.velocity.z);
			yield return 0;
		}
		// Clears the ground so the fall aims for the lowest level; OnTriggerStay can still catch a
		// platform on the way down.
		m_LandYPos = 0f - m_AbsoluteGround;
		m_Ground = null;
		m_GroundTrans = null;
		m_GroundSize = Vector2.zero;
		yield return StartCoroutine(coPerformFall());
		// The buttons return only if the game didn't end, since coPerformFall disables this
		// component on game over.
		if (base.enabled)
		{
			rigidBodyToMove.velocity = new Vector3((!m_IsRunning) ? 0f : (0f - m_MoveSpeed), 0f, rigidBodyToMove.velocity.z);
			cachedFacialAnimations.SetToDefault();
			cachedGUI.cachedLeftButton.enabled = true;
			cachedGUI.cachedRightButton.enabled = true;
			cachedGUI.cachedJumpButton.enabled = true;
			m_IsHurt = false;
		}
	}

	/// <summary>
	/// Passed as the callback of Land clips; once a landing finishes on the ground it resumes the
	/// run clip or goes idle.
	/// </summary>
	public void AnimationComplete(BaseCharacterQueuedAnimation animation)
	{
		if (animation.animation == (int)RichieAnimation.Land && !m_IsJumping && !m_IsFalling)
		{
			if (m_IsRunning)
			{
				m_IsIdle = false;
				cachedCharacter.PlayAnimation((int)RichieAnimation.Run, null, 0f, 0.1f, -1, null);
			}
			else
			{
				Idle();
			}
		}
	}

	/// <summary>
	/// m_IsIdle stops the idle clip from being restarted on every call.
	/// </summary>
	private void Idle()
	{
		if (!m_IsJumping && !m_IsFalling && !m_IsIdle)
		{
			m_IsIdle = true;
			cachedCharacter.PlayAnimation((int)RichieAnimation.Idle, null, 0f, 0.1f, -1, null);
		}
	}

	/// <summary>
	/// Facing flips through the sign of localScale x only when the requested direction disagrees
	/// with m_MoveSpeed's sign, and m_NextDirIsRight follows it. A run in progress just re-signs
	/// the speed; a new run also starts the run clip when grounded and not already running it.
	/// Right pressed with invertX false gives m_MoveSpeed +800 and velocity x -800.
	/// </summary>
	private void Run(bool runningRight)
	{
		if (m_IsPaused)
		{
			return;
		}
		if (runningRight && m_MoveSpeed < 0f)
		{
			cachedTransform.localScale = new Vector3(Mathf.Abs(cachedTransform.localScale.x), cachedTransform.localScale.y, cachedTransform.localScale.z);
			m_NextDirIsRight = runningRight;
		}
		else if (!runningRight && m_MoveSpeed > 0f)
		{
			cachedTransform.localScale = new Vector3(0f - Mathf.Abs(cachedTransform.localScale.x), cachedTransform.localScale.y, cachedTransform.localScale.z);
			m_NextDirIsRight = runningRight;
		}
		if (m_IsRunning)
		{
			m_MoveSpeed = ((!m_NextDirIsRight) ? (0f - Mathf.Abs(m_MoveSpeed)) : Mathf.Abs(m_MoveSpeed));
			rigidBodyToMove.velocity = new Vector3((0f - m_MoveSpeed) * ((!invertX) ? 1f : (-1f)), rigidBodyToMove.velocity.y, rigidBodyToMove.velocity.z);
			return;
		}
		if (!m_IsJumping && !m_IsFalling && (cachedCharacter.currentAnimation == null || (cachedCharacter.currentAnimation != null && cachedCharacter.currentAnimation.GetType() != typeof(RichieRunAnimation))))
		{
			m_IsIdle = false;
			cachedCharacter.PlayAnimation((int)RichieAnimation.Run, null, 0f, 0.1f, -1, null);
		}
		m_IsRunning = true;
		m_MoveSpeed = ((!m_NextDirIsRight) ? (0f - Mathf.Abs(m_MoveSpeed)) : Mathf.Abs(m_MoveSpeed));
		rigidBodyToMove.velocity = new Vector3((0f - m_MoveSpeed) * ((!invertX) ? 1f : (-1f)), rigidBodyToMove.velocity.y, rigidBodyToMove.velocity.z);
	}

	/// <summary>
	/// Jumps only from the ground and when not paused; a running jump has the same 2-in-10 chance
	/// of the flip clip, with its own sound.
	/// </summary>
	private void Jump()
	{
		if (m_IsPaused)
		{
			return;
		}
		if (!m_IsJumping && !m_IsFalling)
		{
			if (m_IsRunning)
			{
				if (UnityEngine.Random.Range(0, 10) >= 8)
				{
					m_IsIdle = false;
					cachedCharacter.PlayAnimation((int)RichieAnimation.JumpFlip, null, 0f, 0.1f, 0, null);
					if (SoundManager.Current)
					{
						SoundManager.Current.PlaySound(cachedGUI.cachedSoundBox.GetSoundForKey("RichieJump2"));
					}
				}
				else
				{
					m_IsIdle = false;
					cachedCharacter.PlayAnimation((int)RichieAnimation.Jump, null, 0f, 0.1f, 0, null);
					if (SoundManager.Current)
					{
						SoundManager.Current.PlaySound(cachedGUI.cachedSoundBox.GetSoundForKey("RichieJump1"));
					}
				}
			}
			else
			{
				m_IsIdle = false;
				cachedCharacter.PlayAnimation((int)RichieAnimation.Jump, null, 0f, 0.1f, 0, null);
				if (SoundManager.Current)
				{
					SoundManager.Current.PlaySound(cachedGUI.cachedSoundBox.GetSoundForKey("RichieJump1"));
				}
			}
			StartCoroutine(coJump(false));
		}
	}

	/// <summary>
	/// Rises with m_CurrYVel falling by 2000 per second until 0, then plays Fall and hands over to
	/// coPerformFall; a full jump of 1600 rises for 0.8 s. The ground is cleared first, so the
	/// landing height stays at the lowest level until OnTriggerStay finds a platform.
	/// </summary>
	private IEnumerator coJump(bool isBounce)
	{
		// A bounce during a jump clears m_IsJumping so the older coJump breaks out without
		// starting a fall, and waits two frames for it to see the flag.
		if (m_IsJumping)
		{
			m_IsJumping = false;
			yield return new WaitForEndOfFrame();
			yield return new WaitForEndOfFrame();
			m_IsFalling = false;
		}
		if (isBounce)
		{
			m_BounceCount++;
			if (SoundManager.Current)
			{
				SoundManager.Current.PlaySound(cachedGUI.cachedSoundBox.GetSoundForKey("RichieJump1"));
			}
		}
		m_IsJumping = true;
		m_Ground = null;
		m_GroundTrans = null;
		m_GroundSize = Vector2.zero;
		m_LandYPos = 0f - m_AbsoluteGround;
		// Each bounce is weaker: count 1 gives 1600 × 0.65 = 1040 and count 7 gives 80; from count
		// 8 the product is negative, the next line makes it 0 and no rise happens.
		m_CurrYVel = ((!isBounce) ? m_JumpVelocity : (m_JumpVelocity * (0.75f - m_BounceCount / 10f)));
		m_CurrYVel = ((!(m_CurrYVel < 0f)) ? m_CurrYVel : 0f);
		rigidBodyToMove.velocity = new Vector3(rigidBodyToMove.velocity.x, (0f - m_CurrYVel) * ((!invertY) ? 1f : (-1f)), rigidBodyToMove.velocity.z);
		while (m_CurrYVel > 0f)
		{
			while (m_IsPaused)
			{
				yield return 0;
			}
			if (m_CurrYVel - m_FallVelocity / (1f / Time.deltaTime) < 0f)
			{
				m_CurrYVel = 0f;
			}
			else
			{
				m_CurrYVel -= m_FallVelocity / (1f / Time.deltaTime);
			}
			rigidBodyToMove.velocity = new Vector3(rigidBodyToMove.velocity.x, (0f - m_CurrYVel) * ((!invertY) ? 1f : (-1f)), rigidBodyToMove.velocity.z);
			// A newer coJump cleared the flag; stopping leaves only one coroutine setting the
			// velocity.
			if (!m_IsJumping)
			{
				break;
			}
			yield return 0;
		}
		if (m_IsJumping)
		{
			m_IsIdle = false;
			cachedCharacter.PlayAnimation((int)RichieAnimation.Fall, null, 0f, 0.1f, 0, null);
			StartCoroutine(coPerformFall());
		}
	}

	/// <summary>
	/// Falls with speed growing downward until local y reaches m_LandYPos, stopping early if a jump
	/// starts. If the target is the lowest level, this object's own body keeps falling until
	/// OnTriggerStay lands it or it passes -1100, which ends the game. Otherwise, if still falling,
	/// it snaps to m_LandYPos.
	/// </summary>
	private IEnumerator coPerformFall()
	{
		// Walking off an edge from rest starts at the full fall speed (-2000) rather than 0.
		if (!m_IsJumping && !m_IsFalling)
		{
			m_CurrYVel = 0f - m_FallVelocity;
		}
		m_IsJumping = false;
		m_IsFalling = true;
		while ((!invertY && transformToMove.localPosition.y < m_LandYPos) || (invertY && transformToMove.localPosition.y > m_LandYPos))
		{
			while (m_IsPaused)
			{
				yield return 0;
			}
			// Speed grows downward by 2000 per second, capped at -2800 (1.4 × 2000).
			if (m_CurrYVel - m_FallVelocity / (1f / Time.deltaTime) < 0f - m_FallVelocity * 1.4f)
			{
				m_CurrYVel = 0f - m_FallVelocity * 1.4f;
			}
			else
			{
				m_CurrYVel -= m_FallVelocity / (1f / Time.deltaTime);
			}
			rigidBodyToMove.velocity = new Vector3(rigidBodyToMove.velocity.x, (0f - m_CurrYVel) * ((!invertY) ? 1f : (-1f)), rigidBodyToMove.velocity.z);
			if (m_IsJumping)
			{
				break;
			}
			yield return 0;
		}
		// Reached the lowest level without any platform having been found.
		if (!m_IsJumping && m_LandYPos == 0f - m_AbsoluteGround)
		{
			transformToMove.localPosition = new Vector3(transformToMove.localPosition.x, m_LandYPos, transformToMove.localPosition.z);
			rigidBodyToMove.velocity = new Vector3(rigidBodyToMove.velocity.x, 0f, rigidBodyToMove.velocity.z);
			if (m_ShouldBeKinematic)
			{
				cachedRigidbody.isKinematic = false;
			}
			// Freeing Y lets this object's own body move on its own with y velocity m_CurrYVel;
			// its gravity is off.
			cachedRigidbody.constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotation;
			cachedRigidbody.velocity = new Vector3(cachedRigidbody.velocity.x, m_CurrYVel, cachedRigidbody.velocity.z);
			m_RichieFalling = true;
			m_PreviousPos = cachedRigidbody.position;
			while (base.enabled)
			{
				// OnTriggerStay landed the character: lock the body again and put its local y back
				// to m_RichieStartY.
				if (!m_IsFalling)
				{
					cachedRigidbody.constraints = RigidbodyConstraints.FreezeAll;
					m_RichieFalling = false;
					m_PreviousPos = rigidBodyToMove.position;
					cachedRigidbody.velocity = new Vector3(cachedRigidbody.velocity.x, 0f, cachedRigidbody.velocity.z);
					cachedTransform.localPosition = new Vector3(cachedTransform.localPosition.x, m_RichieStartY, cachedTransform.localPosition.z);
					cachedRigidbody.isKinematic = m_ShouldBeKinematic;
					break;
				}
				// Fell past the end: stop, end the game through the Eiffel Tower orb creator or,
				// for the statue, the GUI and an orb pause, disable this component so the loop
				// ends, and play the death sound.
				if (cachedTransform.localPosition.y < -1100f)
				{
					cachedRigidbody.constraints = RigidbodyConstraints.FreezeAll;
					cachedRigidbody.velocity = Vector3.zero;
					if (!isStatueOfLiberty)
					{
						EiffelTowerOrbCreator eiffelTowerOrbCreator = GameObject.Find("Platforms").GetComponent<EiffelTowerOrbCreator>();
						eiffelTowerOrbCreator.GameEnd();
					}
					else
					{
						cachedGUI.ShowGameOverMiniGame();
						GameObject orbObject = GameObject.Find("Orb");
						Orb orb = orbObject ? orbObject.GetComponent<Orb>() : null;
						if (orb) orb.Pause();
					}
					cachedGUI.ShowGameOverMiniGame();
					base.enabled = false;
					if (SoundManager.Current)
					{
						SoundManager.Current.PlaySound(cachedGUI.cachedSoundBox.GetSoundForKey("RichieDead"));
					}
				}
				yield return 0;
			}
		}
		// Still falling when the loop ended: snap to the landing height; only a lowest-level
		// landing plays Land and clears the flags and the ground here.
		if (!m_IsJumping && m_IsFalling)
		{
			transformToMove.localPosition = new Vector3(transformToMove.localPosition.x, m_LandYPos, transformToMove.localPosition.z);
			m_CurrYVel = 0f;
			rigidBodyToMove.velocity = new Vector3(rigidBodyToMove.velocity.x, 0f, rigidBodyToMove.velocity.z);
			if (m_LandYPos == 0f - m_AbsoluteGround)
			{
				if (m_IdleOnLand)
				{
					m_IdleOnLand = false;
					m_IsIdle = false;
					cachedCharacter.PlayAnimation((int)RichieAnimation.Land, null, 0f, 0.1f, 0, new BaseCharacterQueuedAnimation((int)RichieAnimation.Idle, null, 0f, 0.1f, -1));
				}
				else
				{
					m_IsIdle = false;
					cachedCharacter.PlayAnimation((int)RichieAnimation.Land, AnimationComplete);
				}
				m_IsJumping = false;
				m_IsFalling = false;
				m_Ground = null;
				m_GroundTrans = null;
				m_GroundSize = Vector2.zero;
			}
		}
	}

	private void JumpPressed(tk2dButton sender)
	{
		Jump();
	}

	private void LeftDown(tk2dButton sender)
	{
		Run(false);
	}

	/// <summary>
	/// Releasing one direction while the other is held switches to it; otherwise sideways motion
	/// stops, in the paused snapshot too, so Resume keeps it stopped.
	/// </summary>
	private void LeftUp(tk2dButton sender)
	{
		if (cachedGUI.cachedRightButton.buttonDown)
		{
			Run(true);
			return;
		}
		m_IsRunning = false;
		rigidBodyToMove.velocity = new Vector3(0f, rigidBodyToMove.velocity.y, rigidBodyToMove.velocity.z);
		if (m_IsPaused)
		{
			m_OldToMoveVelocity = new Vector3(0f, rigidBodyToMove.velocity.y, rigidBodyToMove.velocity.z);
		}
		Idle();
	}

	private void RightDown(tk2dButton sender)
	{
		Run(true);
	}

	private void RightUp(tk2dButton sender)
	{
		// Mirror of LeftUp for the right button.
		if (cachedGUI.cachedLeftButton.buttonDown)
		{
			Run(false);
			return;
		}
		m_IsRunning = false;
		rigidBodyToMove.velocity = new Vector3(0f, rigidBodyToMove.velocity.y, rigidBodyToMove.velocity.z);
		if (m_IsPaused)
		{
			m_OldToMoveVelocity = new Vector3(0f, rigidBodyToMove.velocity.y, rigidBodyToMove.velocity.z);
		}
		Idle();
	}

	/// <summary>
	/// While m_ButtonJustPressed is set, counts time up to m_AutoRunTimeout (0.5 s), then clamps it
	/// and clears the flag.
	/// </summary>
	private void Update()
	{
		if (m_ButtonJustPressed)
		{
			m_TimeSinceLastPress += Time.deltaTime;
			if (m_TimeSinceLastPress > m_AutoRunTimeout)
			{
				m_TimeSinceLastPress = m_AutoRunTimeout;
				m_ButtonJustPressed = false;
			}
		}
	}

	/// <summary>
	/// Per physics step: first a raycast that catches platforms a fast fall would skip, then, only
	/// on the ground, the counter checks that detect walking off a platform.
	/// </summary>
	private void FixedUpdate()
	{
		if (m_FramesToSkipFalling > 0)
		{
			m_FramesToSkipFalling--;
			return;
		}
		if (m_Ground == null && m_IsFalling)
		{
			Vector3 moved = ((!m_RichieFalling) ? rigidBodyToMove.position : cachedRigidbody.position) - m_PreviousPos;
			float sqrDistance = moved.sqrMagnitude;
			// Moved at least √2000 ≈ 44.7 units in one step: cast down twice that distance on the
			// Collidable layer and treat a hit as an overlap. At 2800 per second and a 0.02 s step
			// it moves 56 units, 3136 squared, so the ray is 112 long.
			if (sqrDistance >= m_FallVelocity)
			{
				float distance = Mathf.Sqrt(sqrDistance);
				RaycastHit hitInfo;
				if (Physics.Raycast(new Vector3(cachedTransform.position.x, cachedTransform.position.y, 0f), new Vector3(0f, -1f, 0f), out hitInfo, distance * 2f, m_LayerMask))
				{
					OnTriggerStay(hitInfo.collider);
				}
			}
		}
		// Updated every step so the next check measures one step's movement.
		m_PreviousPos = ((!m_RichieFalling) ? rigidBodyToMove.position : cachedRigidbody.position);
		if (m_IsJumping || m_IsFalling)
		{
			return;
		}
		// Two grounded steps passed without OnTriggerStay reporting the current ground.
		if (m_NeedsToCheckGround == 2)
		{
			if (m_Ground == null)
			{
				m_Ground = null;
				m_GroundSprite = null;
				m_GroundTrans = null;
				m_GroundSize = Vector2.zero;
				m_LandYPos = 0f - m_AbsoluteGround;
				m_IsIdle = false;
				cachedCharacter.PlayAnimation((int)RichieAnimation.Fall, null, 0f, 0.1f, 0, null);
				StartCoroutine(coPerformFall());
			}
			else
			{
				float groundLeft = m_GroundTrans.position.x - m_GroundSize.x / 2f;
				float groundRight = m_GroundTrans.position.x + m_GroundSize.x / 2f;
				float charRight = cachedTransform.position.x + m_CharWidth / 2f;
				float charLeft = cachedTransform.position.x - m_CharWidth / 2f;
				// The character lies wholly beyond the ground's edge in the direction it faces.
				if ((groundLeft > charRight && !m_NextDirIsRight) || (groundRight < charLeft && m_NextDirIsRight))
				{
					// A hidden platform is dropped without starting a fall.
					bool groundIsVisible = m_GroundSprite == null || m_GroundSprite.cachedRenderer.enabled;
					m_Ground = null;
					m_GroundSprite = null;
					m_GroundTrans = null;
					m_GroundSize = Vector2.zero;
					m_LandYPos = 0f - m_AbsoluteGround;
					if (groundIsVisible)
					{
						m_IsIdle = false;
						cachedCharacter.PlayAnimation((int)RichieAnimation.Fall, null, 0f, 0.1f, 0, null);
						StartCoroutine(coPerformFall());
					}
				}
			}
			m_NeedsToCheckGround = 0;
		}
		else if (m_NeedsToCheckGround == 4)
		{
			// Moves local x by an amount built from the ground's world x and width and the
			// half-width 75, then falls to the lowest level.
			if (m_Ground == null && m_GroundTrans != null)
			{
				m_BounceDistX = ((!(m_GroundTrans.position.x > cachedTransform.position.x + m_CharWidth / 5f)) ? (m_GroundTrans.position.x + m_GroundSize.x + m_CharWidth / 2f) : (m_GroundTrans.position.x - m_CharWidth / 2f));
				transformToMove.localPosition = new Vector3(transformToMove.localPosition.x + m_BounceDistX, transformToMove.localPosition.y, transformToMove.localPosition.z);
				m_LandYPos = 0f - m_AbsoluteGround;
				m_Ground = null;
				m_GroundTrans = null;
				m_GroundSize = Vector2.zero;
				m_IsIdle = false;
				cachedCharacter.PlayAnimation((int)RichieAnimation.Fall, null, 0f, 0.1f, 0, null);
				StartCoroutine(coPerformFall());
			}
			m_NeedsToCheckGround = 0;
		}
		// Every grounded step counts up; OnTriggerStay resetting it to 0 keeps it below 2 while
		// standing on the ground.
		m_NeedsToCheckGround++;
	}
}
