/*
 * Drives a side-scrolling runner character by splitting horizontal motion between two bodies.
 * While the character heads right or stands at x 0, the body in rigidBodyToMove slides the
 * opposite way so the scene scrolls. While it heads left, the character's own rigidbody moves and
 * the scene body is frozen, and Update hands motion back and forth at x 0. GUI button events call
 * Run, Jump and the release handlers, which set the shared running, jumping, falling and idle
 * flags and the velocities. Vertical motion uses no physics gravity: coJump and coPerformFall step
 * the Y velocity by hand each frame until the character lands at m_LandYPos. Box colliders met
 * through OnTriggerStay, or found by the leftward raycast in FixedUpdate, cause a bounce, cut a
 * jump short or block the character, and a blocking box stays in m_Ground until FixedUpdate's
 * counter releases it.
 */
using LitJson;
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class UndergroundController : BaseCharacterController
{
	private Transform m_Transform;
	private Transform m_enemy;
	private Camera m_Camera;
	private Rigidbody m_Rigidbody;
	private CapsuleCollider m_Collider;
	private CustomGUI m_GUI;
	private FacialAnimations m_FacialAnimations;
	
	public float transformOffset = 0f;
	
	// If this character moves in the opposite direction
	public bool invertX = false;
	public bool invertY = false;
	public Transform transformToMove = null;
	public Rigidbody rigidBodyToMove = null;
	
	/// <summary>
	/// float.MaxValue marks the width as not yet read; cachedScreenWidth replaces it on first use.
	/// </summary>
	private float m_ScreenWidth = float.MaxValue;
	private bool m_ShouldBeKinematic = false;
	
	/// <summary>
	/// Index of the OtherCollidable layer, set in OnEnable; OnTriggerStay ignores colliders on it.
	/// </summary>
	private int m_OtherCollidableLayerIndex = -1;
	
	private bool m_IsJumping = false;
	private bool m_IsFalling = false;
	private bool m_IsHurt = false;
	
	/// <summary>
	/// Launch speed of a normal jump in units per second; a bounce starts at a fraction of it.
	/// </summary>
	private float m_JumpVelocity = 1600f;
	/// <summary>
	/// Vertical deceleration per second used by both jump coroutines, and the base of the 1.4x cap
	/// on fall speed.
	/// </summary>
	private float m_FallVelocity = 2000f;
	/// <summary>
	/// Current vertical speed, positive while rising; the body's Y velocity is set to its negation,
	/// flipped again when invertY is set.
	/// </summary>
	private float m_CurrYVel = 0f;
	
	private int m_FramesToSkipFalling = 2;
	
	/// <summary>
	/// Box blocking the character on its right side; while set, Update pins the character beside it
	/// and Run refuses to move right.
	/// </summary>
	private BoxCollider m_Ground = null;
	private Vector2 m_GroundSize = Vector2.zero;
	private Vector3 m_GroundCenter = Vector3.zero;
	private Transform m_GroundTrans = null;
	/// <summary>
	/// Used by OnTriggerStay's 0.7 and 0.3 thresholds, which come to 84 and 36 units.
	/// </summary>
	private float m_CharDistanceToFeet = 120f;
	/// <summary>
	/// Used for the left-edge stop in Update and, divided by 1.5, as the 100-unit gap kept from a
	/// blocking box.
	/// </summary>
	private float m_CharWidth = 150f;
	
	public float m_RichieStartY = -270f;
	private float m_AbsoluteGround = 0f;
	/// <summary>
	/// Local Y where a fall stops; every jump resets it to -m_AbsoluteGround, which is -105.
	/// </summary>
	private float m_LandYPos = 0f;
	/// <summary>
	/// Counts FixedUpdate steps since the last OnTriggerStay with the same m_Ground; when it
	/// reaches 2, the ground is released.
	/// </summary>
	private int m_NeedsToCheckGround = 0;
	
	/// <summary>
	/// Set once the idle animation has started, so Idle does not restart it; cleared whenever
	/// another animation plays.
	/// </summary>
	private bool m_IsIdle = false;
	private bool m_IsRunning = false;
	/// <summary>
	/// True when the character's own body carries horizontal motion; false when the scene body
	/// moves instead.
	/// </summary>
	private bool m_MovingRichie = false;
	/// <summary>
	/// Set when the character reaches the left screen limit in the air, so landing queues idle
	/// instead of letting AnimationComplete choose.
	/// </summary>
	private bool m_IdleOnLand = false;
	
	private int m_BounceCount = 0;
	
	private bool m_NextDirIsRight = true;
	/// <summary>
	/// The magnitude is the run speed and the sign is the direction, negative for left; Run and
	/// FixedUpdate rewrite only the sign.
	/// </summary>
	private float m_MoveSpeed = 800f;
	
	/// <summary>
	/// Saved by Pause and restored by Resume; the release handlers zero their X if a button comes
	/// up while paused.
	/// </summary>
	private Vector3 m_OldToMoveVelocity = Vector3.zero;
	private Vector3 m_OldCachedBodyVelocity = Vector3.zero;
	
	public bool richieJump = false;
	
	public ObjectRepeator[] allRepeators;
	
	/// <summary>
	/// Character body position at the last FixedUpdate, used to size the leftward raycast.
	/// </summary>
	private Vector3 m_PreviousPos;
	private float m_MaxFallSpeed;
	
	/// <summary>
	/// Sets the ground height, subscribes the movement handlers to the GUI buttons, points each
	/// character part back to this controller and starts idle. Reading cachedCollider and
	/// cachedRigidbody here adds those components if they are not yet cached.
	/// </summary>
	private void OnEnable()
	{
		m_OtherCollidableLayerIndex = LayerMask.NameToLayer("OtherCollidable");
		
		m_AbsoluteGround = 105f;
		// The landing height is the negated ground because jumps move toward negative Y in this
		// space.
		m_LandYPos = -m_AbsoluteGround;
		
		cachedGUI.cachedJumpButton.ButtonDownEvent += JumpPressed;
		cachedGUI.cachedLeftButton.ButtonDownEvent += LeftDown;
		cachedGUI.cachedLeftButton.ButtonUpEvent += LeftUp;
		cachedGUI.cachedRightButton.ButtonDownEvent += RightDown;
		cachedGUI.cachedRightButton.ButtonUpEvent += RightUp;
		
		foreach(BaseCharacterPart tempPart in cachedCharacter.cachedParts)
		{
			tempPart.parentController = this;
		}
		
		if(cachedCollider == null)
		{
			Debug.LogError("Error! Couldn't Get Collider on Character Controller!");
		}
		
		if(cachedRigidbody == null)
		{
			Debug.LogError("Error! Couldn't Get Rigidbody on Character Controller!");
		}
		
		// When the moved transform and body are this object's parent and its rigidbody, the
		// character body becomes kinematic.
		if(transformToMove == cachedTransform.parent && rigidBodyToMove == cachedTransform.parent.rigidbody)
		{
			m_ShouldBeKinematic = true;
			cachedRigidbody.isKinematic = m_ShouldBeKinematic;
		}
		
		// Seeds the previous position so the first FixedUpdate measures a translation from here.
		m_PreviousPos = rigidBodyToMove.position;
		Idle();
	}
	
	/// <summary>
	/// Saves both bodies' velocities and stops them; Resume restores exactly these values.
	/// </summary>
	public override void Pause()
	{
		base.Pause();
		
		m_OldToMoveVelocity = rigidBodyToMove.velocity;
		m_OldCachedBodyVelocity = cachedRigidbody.velocity;
		
		cachedRigidbody.velocity = Vector3.zero;
		rigidBodyToMove.velocity = Vector3.zero;
	}
	
	public override void Resume()
	{
		base.Resume();
		
		rigidBodyToMove.velocity = m_OldToMoveVelocity;
		cachedRigidbody.velocity = m_OldCachedBodyVelocity;
	}
	
	/// <summary>
	/// Disabling the component stops Update and FixedUpdate, and both bodies are halted.
	/// </summary>
	public void OrbGone(Orb sender)
	{
		enabled = false;
		cachedRigidbody.velocity = Vector3.zero;
		rigidBodyToMove.velocity = Vector3.zero;
	}
	
	public Transform cachedTransform {
		get
		{
			if (m_Transform == null)
			{
				m_Transform = GetComponent<Transform>();
			}
			return m_Transform;
		}
	}
	
	public FacialAnimations cachedFacialAnimations
	{
		get
		{
			if(m_FacialAnimations == null)
			{
				m_FacialAnimations = cachedTransform.GetComponent<FacialAnimations>();
			}
			
			return m_FacialAnimations;
		}
	}
	
	/// <summary>
	/// Classifies a touched box against the character, in this order. A top below the feet
	/// threshold means a bounce. A centre beyond the 36-unit threshold means a hit during the rise.
	/// A character left of the box's left edge means blocked, and one right of its right edge means
	/// passed. FixedUpdate also calls this with raycast hits.
	/// </summary>
	void OnTriggerStay(Collider col)
	{
		if(!col.enabled || col.gameObject.layer == m_OtherCollidableLayerIndex) return;
		
		// Still touching the known blocker: resetting the counter keeps FixedUpdate from releasing
		// it.
		if (m_Ground != null && col == m_Ground)
		{
			m_NeedsToCheckGround = 0;
			return;
		}
		
		// The explicit cast requires a BoxCollider; any other collider type throws
		// InvalidCastException here.
		BoxCollider tempBoxCollider = (BoxCollider)col.collider;
		m_Ground = tempBoxCollider;
		
		m_GroundSize = tempBoxCollider.size;
		m_GroundCenter = tempBoxCollider.center;
		m_GroundTrans = tempBoxCollider.transform;

		// World X of the box's left and right edges; for example, a box at x 500 with centre 0 and
		// width 200 gives 400 and 600.
		float leftGround = m_GroundTrans.position.x + m_GroundCenter.x - m_GroundSize.x / 2;
		float rightGround = m_GroundTrans.position.x + m_GroundCenter.x + m_GroundSize.x / 2;
		
		bool needsToStop = false;
		
		// A box top lower than the character's y minus 84 (0.7 x 120) means the character came
		// down on it, so it bounces off with a reduced jump.
		if(m_GroundTrans.transform.position.y + m_GroundCenter.y + m_GroundSize.y / 2 < cachedTransform.position.y - m_CharDistanceToFeet * 0.7f)
		{
			if(m_IsRunning)
			{
				// Range(0, 10) with ints yields 0 to 9, so ANIM_JUMP plays for 2 results in 10
				// while running.
				if(UnityEngine.Random.Range (0, 10) >= 8)
				{
					m_IsIdle = false;
					cachedCharacter.PlayAnimation((int)RICHIEANIMS.ANIM_JUMP, null, 0f, 0.1f, 0);
				}
				else
				{
					m_IsIdle = false;
					cachedCharacter.PlayAnimation((int)RICHIEANIMS.ANIM_JUMP2, null, 0f, 0.1f, 0);
				}
			}
			else
			{
				m_IsIdle = false;
				cachedCharacter.PlayAnimation((int)RICHIEANIMS.ANIM_JUMP2, null, 0f, 0.1f, 0);
			}
			StartCoroutine(coJump(true));
		}
		else if(m_GroundTrans.position.y + m_GroundCenter.y > cachedCharacter.cachedTransform.position.y + m_CharDistanceToFeet * 0.3f)
		{
			// A box centre more than 36 units (0.3 x 120) past the character's y means it was
			// struck during the rise; zeroing the speed ends coJump's loop and starts the fall.
			if(m_IsJumping)
			{
				m_CurrYVel = 0f;
			}
		}
		else if(cachedTransform.position.x < leftGround)
		{
			// Character left of the box: stop both bodies horizontally, freeze the scene body
			// fully and let the character body move in X and Y.
			m_MovingRichie = true;
			cachedRigidbody.velocity = new Vector3(0f, cachedRigidbody.velocity.y, cachedRigidbody.velocity.z);
			rigidBodyToMove.velocity = new Vector3(0f, rigidBodyToMove.velocity.y, rigidBodyToMove.velocity.z);
			rigidBodyToMove.constraints = RigidbodyConstraints.FreezePosition | RigidbodyConstraints.FreezeRotation;
			cachedRigidbody.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotation;
			// Keep the box as a blocker unless the character is running left, away from it.
			if(!m_IsRunning || (m_IsRunning && m_NextDirIsRight))
			{
				needsToStop = true;
			}
		}
		else if(cachedTransform.position.x > rightGround)
		{
			// The character has passed the box: stop horizontal motion and go idle unless it is
			// still running right.
			cachedRigidbody.velocity = new Vector3(0f, cachedRigidbody.velocity.y, cachedRigidbody.velocity.z);
			rigidBodyToMove.velocity = new Vector3(0f, rigidBodyToMove.velocity.y, rigidBodyToMove.velocity.z);
			if(!m_IsRunning || (m_IsRunning && m_NextDirIsRight == false))
			{
				m_IsRunning = false;
				Idle();
			}
		}
		
		// In every case but a block, the box is forgotten at once and running motion is restored.
		if(needsToStop == false)
		{
			m_Ground = null;
			m_GroundSize = Vector2.zero;
			m_GroundCenter = Vector3.zero;
			m_GroundTrans = null;
			if(m_IsRunning)
			{
				// Left of x 0, the character body keeps carrying the run; otherwise the character
				// snaps to x 0 and the scene body moves the opposite way.
				if(m_MovingRichie && cachedTransform.localPosition.x < 0)
				{
					cachedRigidbody.velocity = new Vector3(m_IsRunning ? m_MoveSpeed * (invertX ? -1 : 1) : 0f, cachedRigidbody.velocity.y, cachedRigidbody.velocity.z);
					rigidBodyToMove.constraints = RigidbodyConstraints.FreezePosition | RigidbodyConstraints.FreezeRotation;
					cachedRigidbody.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotation;
				}
				else
				{
					m_MovingRichie = false;
					cachedTransform.localPosition = new Vector3(0f, cachedTransform.localPosition.y, cachedTransform.localPosition.z);
					rigidBodyToMove.velocity = new Vector3(m_IsRunning ? -m_MoveSpeed * (invertX ? -1 : 1) : 0f, rigidBodyToMove.velocity.y, rigidBodyToMove.velocity.z);
					rigidBodyToMove.constraints = RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotation;
					cachedRigidbody.constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotation;
				}
			}
		}
	}
	
	/// <summary>
	/// Callback for the landing animation started in coPerformFall; once grounded, it continues
	/// into run or idle depending on whether running is still held.
	/// </summary>
	public void AnimationComplete(BaseCharacterQueuedAnimation animation)
	{
		if(animation.animation == (int)RICHIEANIMS.ANIM_LAND)
		{
			if(!m_IsJumping && !m_IsFalling)
			{
				if(m_IsRunning)
				{
					m_IsIdle = false;
					cachedCharacter.PlayAnimation((int)RICHIEANIMS.ANIM_RUN, null, 0f, 0.1f, -1);
				}
				else
				{
					Idle();
				}
			}
		}
	}
	
	/// <summary>
	/// Starts the looping idle animation only when grounded and not already idle.
	/// </summary>
	private void Idle() 
	{
		if (!m_IsJumping && !m_IsFalling && !m_IsIdle) 
		{
			m_IsIdle = true;
			cachedCharacter.PlayAnimation((int)RICHIEANIMS.ANIM_IDLE, null, 0f, 0.1f, -1);
		}
	}
	
	/// <summary>
	/// Handles a direction press: faces the sprite, sets the sign of m_MoveSpeed and gives the
	/// speed to whichever body carries motion. Moving right is refused while m_Ground holds a
	/// blocker, and moving left clears the blocker so Update stops pinning.
	/// </summary>
	private void Run(bool runningRight)
	{
		if(m_IsPaused)
		{
			return;
		}
		
		m_NextDirIsRight = runningRight;
		
		// The sign of m_MoveSpeed still holds the old direction, so the scale flips only on a real
		// turn.
		if(runningRight && m_MoveSpeed < 0)
		{
			cachedTransform.localScale = new Vector3(Mathf.Abs(cachedTransform.localScale.x), cachedTransform.localScale.y, cachedTransform.localScale.z);
		}
		else if(!runningRight && m_MoveSpeed > 0)
		{
			cachedTransform.localScale = new Vector3(-Mathf.Abs(cachedTransform.localScale.x), cachedTransform.localScale.y, cachedTransform.localScale.z);
		}
		
		if(m_IsRunning)
		{
			if(m_Ground == null || m_NextDirIsRight == false)
			{
				m_MoveSpeed = runningRight ? Mathf.Abs(m_MoveSpeed) : -Mathf.Abs(m_MoveSpeed);
				
				if(m_MovingRichie)
				{
					cachedRigidbody.velocity = new Vector3(m_MoveSpeed * (invertX ? -1 : 1), cachedRigidbody.velocity.y, cachedRigidbody.velocity.z);
				}
				else
				{
					// The scene body moves opposite to the run; for example, running right at 800
					// gives it X velocity -800, or 800 with invertX.
					rigidBodyToMove.velocity = new Vector3(-m_MoveSpeed * (invertX ? -1 : 1), rigidBodyToMove.velocity.y, rigidBodyToMove.velocity.z);
				}
				
				if(m_Ground != null && m_NextDirIsRight == false)
				{
					m_Ground = null;
				}
			}
		}
		else
		{
			if(!m_IsJumping && !m_IsFalling)
			{
				// Avoids restarting the run loop if a RichieRunAnimation is already playing.
				if(cachedCharacter.currentAnimation == null || (cachedCharacter.currentAnimation != null && cachedCharacter.currentAnimation.GetType() != typeof(RichieRunAnimation)))
				{
					m_IsIdle = false;
					cachedCharacter.PlayAnimation((int)RICHIEANIMS.ANIM_RUN, null, 0f, 0.1f, -1);
				}
			}
			
			// Pressing right against a blocker still plays the run animation but leaves
			// m_IsRunning false.
			if(m_Ground == null || m_NextDirIsRight == false)
			{
				m_IsRunning = true;
				m_MoveSpeed = runningRight ? Mathf.Abs(m_MoveSpeed) : -Mathf.Abs(m_MoveSpeed);
				if(m_MovingRichie)
				{
					cachedRigidbody.velocity = new Vector3(m_MoveSpeed * (invertX ? -1 : 1), cachedRigidbody.velocity.y, cachedRigidbody.velocity.z);
				}
				else
				{
					rigidBodyToMove.velocity = new Vector3(-m_MoveSpeed * (invertX ? -1 : 1), rigidBodyToMove.velocity.y, rigidBodyToMove.velocity.z);
				}
			}
			
			if(m_Ground != null && m_NextDirIsRight == false)
			{
				m_Ground = null;
			}
		}
	}
	
	/// <summary>
	/// Ignored while paused or airborne; uses the same 2-in-10 animation split as a bounce and
	/// plays a sound only if a SoundManager exists.
	/// </summary>
	private void Jump()
	{
		if(m_IsPaused)
		{
			return;
		}
		
		if(!m_IsJumping && !m_IsFalling)
		{
			if(m_IsRunning)
			{
				if(UnityEngine.Random.Range (0, 10) >= 8)
				{
					m_IsIdle = false;
					cachedCharacter.PlayAnimation((int)RICHIEANIMS.ANIM_JUMP, null, 0f, 0.1f, 0);
					if(SoundManager.Current)
					{
					SoundManager.Current.PlaySound(cachedGUI.cachedSoundBox.GetSoundForKey("RichieJump2"));
					}
				}
				else
				{
					m_IsIdle = false;
					cachedCharacter.PlayAnimation((int)RICHIEANIMS.ANIM_JUMP2, null, 0f, 0.1f, 0);
					if(SoundManager.Current)
					{
					SoundManager.Current.PlaySound(cachedGUI.cachedSoundBox.GetSoundForKey("RichieJump1"));
					}
				}
			}
			else
			{
				m_IsIdle = false;
				cachedCharacter.PlayAnimation((int)RICHIEANIMS.ANIM_JUMP2, null, 0f, 0.1f, 0);
				if(SoundManager.Current)
				{
				SoundManager.Current.PlaySound(cachedGUI.cachedSoundBox.GetSoundForKey("RichieJump1"));
				}
			}
			StartCoroutine(coJump(false));
		}
	}
	
	/// <summary>
	/// Rising phase: sets the launch speed, then each frame lowers it by m_FallVelocity x deltaTime
	/// and writes it to the body until it reaches 0, then hands over to coPerformFall.
	/// </summary>
	private IEnumerator coJump(bool isBounce)
	{
		// A bounce during a jump: clearing the flag makes the running coJump break out, and the
		// two frame waits give it time to do so before this one takes over.
		if (m_IsJumping) 
		{
			m_IsJumping = false;
			yield return new WaitForEndOfFrame();
			yield return new WaitForEndOfFrame();
			m_IsFalling = false;
		}

		if(isBounce && SoundManager.Current)
		{
			SoundManager.Current.PlaySound(cachedGUI.cachedSoundBox.GetSoundForKey("RichieJump2"));
		}
		
		m_IsJumping = true;
		m_Ground = null;
		m_GroundTrans = null;
		m_GroundSize = Vector2.zero;
		m_LandYPos = -m_AbsoluteGround;
		// A bounce starts at the jump speed times 0.75 minus a tenth per bounce count: count 0
		// gives 1200 and count 2 gives 880. From count 8 the result is negative and clamped to 0,
		// so the rise is skipped.
		m_CurrYVel = isBounce ? m_JumpVelocity * (0.75f - (m_BounceCount / 10f)) : m_JumpVelocity;
		m_CurrYVel = m_CurrYVel < 0 ? 0f : m_CurrYVel;
		// Negated because rising moves toward negative Y here; invertY flips that.
		cachedRigidbody.velocity = new Vector3(cachedRigidbody.velocity.x, -m_CurrYVel * (invertY ? -1 : 1), cachedRigidbody.velocity.z);
		
		while(m_CurrYVel > 0)
		{
			while(m_IsPaused)
			{
				yield return 0;
			}
			
			// m_FallVelocity / (1 / deltaTime) equals 2000 x deltaTime; at 60 frames per second
			// that is about 33 per frame, so a 1600 jump rises for about 48 frames.
			if(m_CurrYVel - (m_FallVelocity / (1f / Time.deltaTime)) < 0)
			{
				m_CurrYVel = 0;
			}
			else
			{
				m_CurrYVel = m_CurrYVel - (m_FallVelocity / (1f / Time.deltaTime));
			}
			cachedRigidbody.velocity = new Vector3(cachedRigidbody.velocity.x, -m_CurrYVel * (invertY ? -1 : 1), cachedRigidbody.velocity.z);
			// A newer jump cleared the flag, so this coroutine ends without starting a fall.
			if(!m_IsJumping)
			{
				break;
			}
			yield return 0;
		}
		if(m_IsJumping)
		{
			m_IsIdle = false;
			cachedCharacter.PlayAnimation((int)RICHIEANIMS.ANIM_FALL, null, 0f, 0.1f, 0);
			StartCoroutine(coPerformFall());
		}
	}
	
	/// <summary>
	/// Falling phase: each frame the descent speeds up by 2000 per second, capped at 2800 (1.4 x
	/// 2000), until the character reaches m_LandYPos. It then snaps to that height, stops vertical
	/// motion and plays the landing animation. A new jump during the fall sets m_IsJumping and ends
	/// the loop.
	/// </summary>
	private IEnumerator coPerformFall()
	{
		// Only a fall that starts without a preceding jump begins at full speed; coming from
		// coJump, it starts at 0.
		if(!m_IsJumping && !m_IsFalling)
		{
			m_CurrYVel = -m_FallVelocity;
		}
		
		m_IsJumping = false;
		m_IsFalling = true;
		// && binds tighter than ||, so this reads as: not inverted and below the landing height,
		// or inverted and above it.
		while(!invertY && (cachedTransform.localPosition.y < m_LandYPos) || (invertY && (cachedTransform.localPosition.y > m_LandYPos)))
		{ 
			while(m_IsPaused)
			{
				yield return 0;
			}
			
			if(m_CurrYVel - (m_FallVelocity / (1f / Time.deltaTime)) < -(m_FallVelocity * 1.4f))
			{
				m_CurrYVel = -(m_FallVelocity * 1.4f);
			}
			else
			{
				m_CurrYVel = m_CurrYVel - (m_FallVelocity / (1f / Time.deltaTime));
			}
			
			cachedRigidbody.velocity = new Vector3(cachedRigidbody.velocity.x, -m_CurrYVel * (invertY ? -1 : 1), cachedRigidbody.velocity.z);
			if(m_IsJumping)
			{
				break;
			}
			yield return 0;
		}
		
		// Snaps exactly to the ground height to remove the last frame's overshoot.
		if(!m_IsJumping && m_LandYPos == -m_AbsoluteGround)
		{
			cachedTransform.localPosition = new Vector3(cachedTransform.localPosition.x, m_LandYPos, cachedTransform.localPosition.z);
			cachedRigidbody.velocity = new Vector3(cachedRigidbody.velocity.x, 0f, cachedRigidbody.velocity.z);
		}
		
		if(!m_IsJumping && m_IsFalling)
		{
			cachedTransform.localPosition = new Vector3(cachedTransform.localPosition.x, m_LandYPos, cachedTransform.localPosition.z);
			m_CurrYVel = 0;
			cachedRigidbody.velocity = new Vector3(cachedRigidbody.velocity.x, 0f, cachedRigidbody.velocity.z);
			if(m_LandYPos == -m_AbsoluteGround)
			{
				// m_IdleOnLand, set by Update at the left screen limit, queues idle straight after
				// landing; otherwise AnimationComplete chooses between run and idle.
				if(m_IdleOnLand)
				{
					m_IdleOnLand = false;
					m_IsIdle = false;
					cachedCharacter.PlayAnimation((int)RICHIEANIMS.ANIM_LAND, null, 0f, 0.1f, 0, new BaseCharacterQueuedAnimation((int)RICHIEANIMS.ANIM_IDLE, null, 0f, 0.1f, -1, null));
				}
				else
				{
					m_IsIdle = false;
					cachedCharacter.PlayAnimation((int)RICHIEANIMS.ANIM_LAND, AnimationComplete, 0f, 0.1f, 0);
				}
				m_IsJumping = false;
				m_IsFalling = false;
				m_Ground = null;
				m_GroundTrans = null;
				m_GroundSize = Vector2.zero;
			}
		}
	}
	
	void JumpPressed(tk2dButton sender)
	{
		Jump();
	}
	
	void LeftDown(tk2dButton sender)
	{
		Run(false);
	}
	
	/// <summary>
	/// On release, switches to running right if that button is still held; otherwise it stops
	/// horizontal motion on the active body and idles. While paused, the saved velocities also get
	/// zero X, so Resume does not restart the run.
	/// </summary>
	void LeftUp(tk2dButton sender)
	{
		if(cachedGUI.cachedRightButton.buttonDown)
		{
			Run(true);
		}
		else
		{
			m_IsRunning = false;
			if(m_MovingRichie)
			{
				cachedRigidbody.velocity = new Vector3(0f, cachedRigidbody.velocity.y, cachedRigidbody.velocity.z);
			}
			else
			{
				rigidBodyToMove.velocity = new Vector3(0f, rigidBodyToMove.velocity.y, rigidBodyToMove.velocity.z);
			}
			
			if(m_IsPaused)
			{
				m_OldToMoveVelocity = new Vector3(0f, rigidBodyToMove.velocity.y, rigidBodyToMove.velocity.z);
				m_OldCachedBodyVelocity = new Vector3(0f, cachedRigidbody.velocity.y, cachedRigidbody.velocity.z);
			}
			
			Idle();
		}
	}
	
	void RightDown(tk2dButton sender)
	{
		Run(true);
	}
	
	/// <summary>
	/// Mirrors LeftUp with the directions swapped.
	/// </summary>
	void RightUp(tk2dButton sender)
	{
		if(cachedGUI.cachedLeftButton.buttonDown)
		{
			Run(false);
		}
		else
		{
			m_IsRunning = false;
			if(m_MovingRichie)
			{
				cachedRigidbody.velocity = new Vector3(0f, cachedRigidbody.velocity.y, cachedRigidbody.velocity.z);
			}
			else
			{
				rigidBodyToMove.velocity = new Vector3(0f, rigidBodyToMove.velocity.y, rigidBodyToMove.velocity.z);
			}
			
			if(m_IsPaused)
			{
				m_OldToMoveVelocity = new Vector3(0f, rigidBodyToMove.velocity.y, rigidBodyToMove.velocity.z);
				m_OldCachedBodyVelocity = new Vector3(0f, cachedRigidbody.velocity.y, cachedRigidbody.velocity.z);
			}
			
			Idle();
		}
	}
	
	/// <summary>
	/// Runs each frame. It moves horizontal motion to the character when running left and stops it
	/// at the left screen limit. It hands motion back to the scene at x 0 and keeps x at or below
	/// 0. It also ends the game past the screen edge and pins the character beside a blocker.
	/// </summary>
	void Update() 
	{		
		if(m_IsRunning && !m_MovingRichie)
		{
			// Starting to run left: the character body takes the scene body's X velocity negated,
			// which keeps the screen speed, and the scene body is frozen.
			if(m_MoveSpeed < 0)
			{
				m_MovingRichie = true;
				cachedRigidbody.velocity = new Vector3(-rigidBodyToMove.velocity.x, cachedRigidbody.velocity.y, cachedRigidbody.velocity.z);
				rigidBodyToMove.velocity = new Vector3(0f, rigidBodyToMove.velocity.y, rigidBodyToMove.velocity.z);
				rigidBodyToMove.constraints = RigidbodyConstraints.FreezePosition | RigidbodyConstraints.FreezeRotation;
				cachedRigidbody.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotation;
			}
		}
		else if(m_IsRunning)
		{
			if(m_MoveSpeed < 0)
			{
				// m_MoveSpeed / (1 / deltaTime) is this frame's step; for example, with -800 at 60
				// frames per second the test is x + 13.3 - 150 <= -cachedScreenWidth.
				if(cachedTransform.position.x - m_MoveSpeed / (1f / Time.deltaTime) - m_CharWidth <= -cachedScreenWidth)
				{
					cachedRigidbody.velocity = new Vector3(0f, cachedRigidbody.velocity.y, cachedRigidbody.velocity.z);
					// In the air, the idle waits for landing through m_IdleOnLand.
					if(m_IsJumping | m_IsFalling)
					{
						m_IdleOnLand = true;
					}
					else
					{
						Idle();
					}
				}
			}
			else
			{
				// Running right and about to reach x 0: snap to 0, return motion to the scene body
				// and freeze the character's X.
				if(cachedTransform.position.x + m_MoveSpeed / (1f / Time.deltaTime) >= 0)
				{
					cachedTransform.position = new Vector3(0f, cachedTransform.position.y, cachedTransform.position.z);
					m_MovingRichie = false;
					if(m_Ground == null)
					{
						rigidBodyToMove.velocity = new Vector3(m_IsRunning ? -m_MoveSpeed * (invertX ? -1 : 1) : 0f, rigidBodyToMove.velocity.y, rigidBodyToMove.velocity.z);
						cachedRigidbody.velocity = new Vector3(0f, cachedRigidbody.velocity.y, cachedRigidbody.velocity.z);
					}
					rigidBodyToMove.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotation;
					cachedRigidbody.constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotation;
				}
			}
		}
		
		// The character never stays right of x 0.
		if(cachedTransform.position.x > 0)
		{
			m_MovingRichie = false;
			cachedTransform.position = new Vector3(0f, cachedTransform.position.y, cachedTransform.position.z);
			rigidBodyToMove.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotation;
			cachedRigidbody.constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotation;
		}
		
		// Past the left screen edge, the controller disables itself, shows the game-over screen
		// unless OrbMover.welldone is set, and plays the death sound.
		if(cachedTransform.localPosition.x < -cachedScreenWidth)
		{
			enabled = false;
			cachedRigidbody.constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotation;
			if(!OrbMover.welldone)
			{
				cachedGUI.ShowGameOverMiniGame();
			}
			
			if(SoundManager.Current)
			{
				SoundManager.Current.PlaySound(cachedGUI.cachedSoundBox.GetSoundForKey("RichieDead"));
			}
		}
		
		// While blocked, holds the character 100 units (150 / 1.5) left of the box's left edge.
		if(m_Ground != null)
		{
			float leftGround = m_GroundTrans.position.x + m_GroundCenter.x - m_GroundSize.x / 2;
			cachedTransform.position = new Vector3(leftGround - m_CharWidth / 1.5f, cachedTransform.position.y, cachedTransform.position.z);
		}
	}
	
	/// <summary>
	/// Casts a ray leftward from the character, twice as long as its X movement this physics step,
	/// and passes any hit to OnTriggerStay; then advances the ground release counter.
	/// </summary>
	void FixedUpdate()
	{
		var translation = cachedRigidbody.position.x - m_PreviousPos.x;
		
		if(translation != 0)
		{
			var distance = Mathf.Abs(translation);
			RaycastHit hit;
			if(Physics.Raycast(new Vector3(cachedTransform.position.x, cachedTransform.position.y, 0), new Vector3(-1, 0, 0), out hit, distance * 2f))
			{
				OnTriggerStay(hit.collider);
			}
		}
		
		m_PreviousPos = cachedRigidbody.position;
		
		// Third step without contact from the same blocker: release it and reapply the run
		// velocity in the current direction. With no blocker the counter still cycles, so the run
		// velocity is also reapplied every third step.
		if(m_NeedsToCheckGround == 2)
		{
			m_Ground = null;
			m_GroundTrans = null;
			m_GroundSize = Vector2.zero;
			m_NeedsToCheckGround = 0;
			
			if(m_IsRunning)
			{
				m_MoveSpeed = m_NextDirIsRight ? Mathf.Abs(m_MoveSpeed) : -Mathf.Abs(m_MoveSpeed);
				
				if(m_MovingRichie)
				{
					cachedRigidbody.velocity = new Vector3(m_MoveSpeed * (invertX ? -1 : 1), cachedRigidbody.velocity.y, cachedRigidbody.velocity.z);
				}
				else
				{
					rigidBodyToMove.velocity = new Vector3(-m_MoveSpeed * (invertX ? -1 : 1), rigidBodyToMove.velocity.y, rigidBodyToMove.velocity.z);
				}
			}
			
		}
		else
		{
			m_NeedsToCheckGround += 1;
		}
		
		if(m_FramesToSkipFalling > 0)
		{
			m_FramesToSkipFalling = m_FramesToSkipFalling - 1;
			return;
		}
	}
	
	/// <summary>
	/// Walks up from this transform to the first ancestor with a Camera, falling back to
	/// Camera.mainCamera; the result is cached once found.
	/// </summary>
	public Camera cachedCamera
	{
		get
		{
			if(m_Camera == null)
			{
				Transform currTransform = cachedTransform;
				while(currTransform && currTransform.camera == null)
				{
					currTransform = currTransform.parent;
				}
				
				if(currTransform && currTransform.camera != null)
				{
					m_Camera = currTransform.camera;
				}

				if(m_Camera == null)
				{
					m_Camera = Camera.mainCamera;
				}
			}
			return m_Camera;
		}
	}
		
	/// <summary>
	/// The first access adds a Rigidbody to this object with gravity off, continuous dynamic
	/// collision detection, and X, Z and rotation frozen, so only Y moves until other code changes
	/// the constraints.
	/// </summary>
	public Rigidbody cachedRigidbody {
		get
		{
			if (m_Rigidbody == null)
			{
				m_Rigidbody = gameObject.AddComponent<Rigidbody>();
				m_Rigidbody.useGravity = false;
				m_Rigidbody.collisionDetectionMode = CollisionDetectionMode.ContinuousDynamic;
				m_Rigidbody.constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotation;
			}
			return m_Rigidbody;
		}
	}
	
	/// <summary>
	/// The first access adds a CapsuleCollider 450 tall with radius 105, centred 75 above the
	/// origin.
	/// </summary>
	public CapsuleCollider cachedCollider
	{
		get
		{
			if(m_Collider == null)
			{
				m_Collider = gameObject.AddComponent<CapsuleCollider>();
				m_Collider.center = new Vector3(0f, 75f, 0f);
				m_Collider.radius = 105f;
				m_Collider.height = 450f;
			}
			return m_Collider;
		}
	}
	
	/// <summary>
	/// Read once from the ScreenBorders component on the GUI camera's child named Borders.
	/// </summary>
	public float cachedScreenWidth
	{
		get
		{
			if(m_ScreenWidth == float.MaxValue)
			{
				m_ScreenWidth = cachedGUI.sceneCamera.transform.FindChild("Borders").GetComponent<ScreenBorders>().maxScreenWidth;
			}
			return m_ScreenWidth;
		}
	}
	
	/// <summary>
	/// Searches upward from the parent, checking the whole subtree at each level with
	/// GetComponentInChildren, so a sibling branch can supply the GUI. If none is found it logs an
	/// error, returns null and searches again on the next read.
	/// </summary>
	public CustomGUI cachedGUI
	{
		get
		{
			if(m_GUI == null)
			{
				CustomGUI GUI = null;
				Transform trans = cachedTransform.parent;
				while(GUI == null && trans != null)
				{
					GUI = trans.GetComponentInChildren<CustomGUI>();
					if(GUI == null)
					{
						trans = trans.parent;
					}
				}
				if(GUI != null)
				{
					m_GUI = GUI;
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
	
}
