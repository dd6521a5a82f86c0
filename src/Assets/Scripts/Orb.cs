/*
 * A collectible orb that pulses its sprite's scale and bobs it up and down in Update, and switches
 * its collider and particle emitters on or off through BecameVisible and BecameInvisible. When a
 * "Player"-tagged collider touches it, it passes itself to a shared CustomGUI coroutine chosen by
 * its colour and raises OrbCollectedEvent. Child sprites, emitters, the collider and the GUI are
 * found lazily by the cached properties and kept in fields; the GUI is held in a static field
 * shared by every orb. Reset restores the look, Disappear hides it at once, and
 * StartDisappearTimer fades it out, waiting while paused, before raising OrbDisappearedEvent.
 */
using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// With this attribute Start and Update also run in the editor, so the pulse and bob can play in
/// the scene view.
/// </summary>
[ExecuteInEditMode]
public class Orb : MonoBehaviour
{
	#region VARIABLES

	public delegate void OrbHandlerDelegate (Orb sender);
	
	public event OrbHandlerDelegate OrbCollectedEvent;
	public event OrbHandlerDelegate OrbDisappearedEvent;
	
	public int positionID = -1;
	public OrbColour orbColour;
	public string orbInfo = string.Empty;
	public bool collected = false;
	public bool isCollectable = true;
	public bool shouldAnimatePosition = true;
	
	private OrbColour _OrbColour;
	private bool _Collected;
	/// <summary>
	/// Set by BecameVisible and cleared by BecameInvisible; Reset restarts the main emitter and
	/// collider only while this is true.
	/// </summary>
	private bool isVisible = false;
	private bool stopAnim = false;
	/// <summary>
	/// Decides whether BecameVisible starts the main emitter; Reset and EnableParticles set it,
	/// DisableParticles clears it.
	/// </summary>
	private bool m_ShouldEmit = false;
	private GameObject m_GameObject;
	private tk2dSprite m_Sprite;
	private SphereCollider m_Collider;
	private ParticleSystem m_ParticleSystem;
	private ParticleSystemRenderer m_ParticleSystemRenderer;
	private ParticleSystem m_TrailParticleSystem;
	private Transform m_TrailParticleSystemTransform;
	private ParticleSystemRenderer m_TrailParticleSystemRenderer;
	private static CustomGUI s_GUI;
	/// <summary>
	/// -1 means not yet resolved; the cachedSprite getter stores the sprite's first id here, and
	/// cachedDefaultOrbID falls back to a lookup by colour name.
	/// </summary>
	private int m_DefaultOrbID = -1;
	private int m_OrbFlashID = -1;
	private tk2dSprite m_OrbFlash;

	/// <summary>
	/// m_StartY and m_EndY bound the bob, m_T1 drives the scale pulse and m_T2 the bob, each kept
	/// within 0 to m_Duration.
	/// </summary>
	private float m_StartY;
	private float m_EndY;
	private float m_T1;
	private float m_T2;
	private bool m_StopDisappearing;
	[HideInInspector]
	public tk2dSprite disappearExtra;
	private bool m_IsPaused = false;
	public bool isCheeseMaze = false;
	public bool isFinalOrb = false;
	private OrbMover m_OrbMover = null;
	
	/// <summary>
	/// These flags make each timer ping-pong, counting up to m_Duration and back down to 0.
	/// </summary>
	private bool m_MovingForward1 = true;
	private bool m_MovingForward2 = true;
	private float m_Duration = 2f;
	
	[HideInInspector]
	public bool animNotStarted = true;
	
	[HideInInspector]
	public bool shouldAnim = true;
	
	[HideInInspector]
	public int orbIndex = -1;

	[HideInInspector]
	public bool isUnderground = false;
	
	#endregion
	
	#region UNITY EVENTS

	void Start ()
	{
		// The bob runs from the sprite's starting local y down by 30 units.
		m_StartY = cachedSprite.cachedTransform.localPosition.y;
		m_EndY = cachedSprite.cachedTransform.localPosition.y - 30f;
		// A random phase keeps orbs from pulsing in step; m_T2 sits half a cycle ahead and wraps,
		// so with a duration of 2 and m_T1 = 1.5, 1.5 + 1 = 2.5 exceeds 2 and m_T2 becomes 0.5.
		m_T1 = UnityEngine.Random.Range(0f, m_Duration);
		m_T2 = m_T1+(m_Duration/2f) > m_Duration ? (m_T1+(m_Duration/2f))-m_Duration : m_T1+(m_Duration/2f);
		if (isCheeseMaze)
		{
			// Cheese-maze orbs get a smaller trigger radius of 45 and all particles off.
			cachedCollider.radius = 45;
			cachedParticleSystem.enableEmission = false;
			cachedParticleSystemRenderer.enabled = false;
			cachedTrailParticleSystem.enableEmission = false;
			cachedTrailParticleSystemRenderer.enabled = false;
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

	/// <summary>
	/// Restores the uncollected look: default sprite id, unit scale, flash hidden and both emitters
	/// stopped. Only a visible orb gets its main emitter back, plus its collider if collectable;
	/// the trail emitter stays off.
	/// </summary>
	public void Reset()
	{
		stopAnim = false;
		m_ShouldEmit = true;
		cachedCollider.enabled = false;
		cachedSprite.cachedRenderer.enabled = true;
		cachedSprite.cachedTransform.localScale = Vector3.one;
		if (cachedFlashSprite)
		{
			cachedFlashSprite.cachedRenderer.enabled = false;
		}
		cachedParticleSystem.Stop();
		cachedParticleSystem.enableEmission = false;
		cachedParticleSystemRenderer.enabled = false;
		cachedTrailParticleSystem.Stop();
		cachedTrailParticleSystem.enableEmission = false;
		cachedTrailParticleSystemRenderer.enabled = false;
		cachedSprite.spriteId = cachedDefaultOrbID;
		
		if (isVisible)
		{
			cachedParticleSystem.Play();
			cachedParticleSystem.enableEmission = true;
			cachedParticleSystemRenderer.enabled = true;
			
			if (isCollectable)
			{
				cachedCollider.enabled = true;
			}
		}
	}

	/// <summary>
	/// Runs the same teardown as Reset but hides the sprite and stops animation, then raises
	/// OrbDisappearedEvent right away, with no fade.
	/// </summary>
	public void Disappear()
	{
		stopAnim = true;
		cachedCollider.enabled = false;
		cachedSprite.cachedRenderer.enabled = false;
		cachedSprite.cachedTransform.localScale = Vector3.one;
		if (cachedFlashSprite)
		{
			cachedFlashSprite.cachedRenderer.enabled = false;
		}
		cachedParticleSystem.Stop();
		cachedParticleSystem.enableEmission = false;
		cachedParticleSystemRenderer.enabled = false;
		cachedTrailParticleSystem.Stop();
		cachedTrailParticleSystem.enableEmission = false;
		cachedTrailParticleSystemRenderer.enabled = false;
		cachedSprite.spriteId = cachedDefaultOrbID;
		
		if (OrbDisappearedEvent != null)
		{
			OrbDisappearedEvent(this);
		}
	}

	public void StopAnim()
	{
		stopAnim = true;
	}
	
	public void StartAnim()
	{
		stopAnim = false;
	}
	
	/// <summary>
	/// Restarts the scale pulse from its start, growing; the bob timer m_T2 is left where it is.
	/// </summary>
	public void SetAnimToStart()
	{		
		m_T1 = 0f;
		m_MovingForward1 = true;
	}
	
	public void DisableParticles()
	{
		m_ShouldEmit = false;
		cachedParticleSystem.Stop();
		cachedParticleSystem.enableEmission = false;
		cachedParticleSystemRenderer.enabled = false;
	}
	
	/// <summary>
	/// Unlike BecameVisible, this turns emission back on without calling Play.
	/// </summary>
	public void EnableParticles()
	{
		m_ShouldEmit = true;
		cachedParticleSystem.enableEmission = true;
		cachedParticleSystemRenderer.enabled = true;
	}

	/// <summary>
	/// When shouldAnim is true, both branches clear stopAnim, so the animation resumes. The
	/// collider comes back only if isCollectable is still true, so a collected orb cannot fire
	/// again.
	/// </summary>
	public void BecameVisible()
	{
		isVisible = true;

		if (shouldAnim)
		{
			if (stopAnim)
			{
				animNotStarted = false;
				stopAnim = false;
			}
			else if (animNotStarted)
			{
				animNotStarted = false;
				stopAnim = false;
			}

		}
		
		if (m_ShouldEmit)
		{
			cachedParticleSystem.Play();
			cachedParticleSystem.enableEmission = true;
			cachedParticleSystemRenderer.enabled = true;
		}
		
		if (isCollectable)
		{
			cachedCollider.enabled = true;
		}
	}

	/// <summary>
	/// Stopping animation, both emitters and the collider keeps an off-screen orb inert until
	/// BecameVisible runs.
	/// </summary>
	public void BecameInvisible()
	{
		isVisible = false;
		stopAnim = true;
		cachedParticleSystem.Stop();
		cachedParticleSystem.enableEmission = false;
		cachedParticleSystemRenderer.enabled = false;
		
		cachedTrailParticleSystem.Stop();
		cachedTrailParticleSystem.enableEmission = false;
		cachedTrailParticleSystemRenderer.enabled = false;
		cachedCollider.enabled = false;
	}
	
	/// <summary>
	/// Forcing isCollectable lets the trigger path run even after an earlier collection; the
	/// collider passed must still be tagged "Player".
	/// </summary>
	public void Collect(Collider col)
	{
		isCollectable = true;
		OnTriggerEnter(col);
	}

	/// <summary>
	/// isCollectable is cleared before the coroutine starts, so a second contact is ignored. For
	/// any colour other than Blue or Green, only the animation and collider are stopped, and no
	/// coroutine or event follows.
	/// </summary>
	void OnTriggerEnter (Collider other)
	{
		if (other.tag.Equals ("Player") && isCollectable)
		{
			stopAnim = true;
			cachedCollider.enabled = false;
			isCollectable = false;
			switch (orbColour)
			{
			case OrbColour.Blue:
				StartCoroutine(cachedGUI.coCollectedBlueOrb(this));
				if (OrbCollectedEvent != null) { OrbCollectedEvent(this); }
				break;
			case OrbColour.Green:
				StartCoroutine(cachedGUI.coCollectedGreenOrb(this));
				if (OrbCollectedEvent != null) { OrbCollectedEvent(this); }
				break;
			}
		}
	}
	
	public void StartDisappearTimer(float seconds)
	{
		m_StopDisappearing = false;
		StartCoroutine(coDisappearAfter(seconds));
	}
	
	/// <summary>
	/// The running fade sees the flag on its next step and exits without raising
	/// OrbDisappearedEvent; resetAlpha restores only the sprite's alpha, not the particle start
	/// colour or disappearExtra.
	/// </summary>
	public void StopDisappear(bool resetAlpha)
	{
		if (resetAlpha)
		{
			cachedSprite.color = new Color(cachedSprite.color.r, cachedSprite.color.g, cachedSprite.color.b, 1f);
		}
		m_StopDisappearing = true;
	}
	
	/// <summary>
	/// Alpha is 1 - t/seconds for the sprite, the particle start colour and disappearExtra, so with
	/// seconds = 2 and t = 0.5 it is 0.75. Clamping t makes the last alpha exactly 0, and a
	/// non-positive duration skips the loop and raises the event at once.
	/// </summary>
	IEnumerator coDisappearAfter(float seconds)
	{
		float t = 0f;
		while (t < seconds)
		{
			t += Time.deltaTime;
			if (t > seconds)
			{
				t = seconds;
			}
			// The fade holds while paused, so pausing stretches the total time.
			while (m_IsPaused)
			{
				yield return 0;
			}
			if (m_StopDisappearing)
			{
				break;
			}
			cachedSprite.color = new Color(cachedSprite.color.r, cachedSprite.color.g, cachedSprite.color.b, 1f-(t/seconds));
			cachedParticleSystem.startColor = new Color(cachedParticleSystem.startColor.r, cachedParticleSystem.startColor.g,
			                                            cachedParticleSystem.startColor.b, 1f-(t/seconds));
			if (disappearExtra != null)
			{
				disappearExtra.color = new Color(disappearExtra.color.r, disappearExtra.color.g, disappearExtra.color.b,
				                                 1f-(t/seconds));
			}
			yield return 0;
		}
		if (m_StopDisappearing == false)
		{
			if (OrbDisappearedEvent != null)
			{
				OrbDisappearedEvent(this);
			}
		}
	}
	
	/// <summary>
	/// Scale eases quadratically in and out between 1 and 0.7 over m_T1/m_Duration, so m_T1 = 1
	/// with a duration of 2 gives 0.85. The y position eases between m_StartY and m_EndY over m_T2
	/// in the same way.
	/// </summary>
	void Update()
	{
		if (!stopAnim)
		{
			m_T1 += m_MovingForward1 ? Time.deltaTime : -Time.deltaTime;
			if (m_T1 > m_Duration)
			{
				m_T1 = m_Duration;
				m_MovingForward1 = false;
			}
			else if (m_T1 < 0f)
			{
				m_T1 = 0f;
				m_MovingForward1 = true;
			}
			
			float newValue = tk2dEasing.Ease(EasingDirection.InOut, EasingType.Quadratic, 1f, 0.7f, m_T1/m_Duration);
			cachedSprite.cachedTransform.localScale = new Vector3(newValue, newValue, newValue);
			
			if (shouldAnimatePosition)
			{
				m_T2 += m_MovingForward2 ? Time.deltaTime : -Time.deltaTime;
				if (m_T2 > m_Duration)
				{
					m_T2 = m_Duration;
					m_MovingForward2 = false;
				}
				else if (m_T2 < 0f)
				{
					m_T2 = 0f;
					m_MovingForward2 = true;
				}
				
				cachedSprite.cachedTransform.localPosition = new Vector3(cachedSprite.cachedTransform.localPosition.x,
				                                                         tk2dEasing.Ease(EasingDirection.InOut, EasingType.Quadratic, m_StartY, m_EndY, m_T2/m_Duration),
				                                                         cachedSprite.cachedTransform.localPosition.z);
			}
		}
	}
	#endregion
	
	#region PROPERTIES
	public GameObject cachedGameObject
	{ get { if (m_GameObject == null) { m_GameObject = gameObject; } return m_GameObject; } }
	
	/// <summary>
	/// Unlike the other getters, this one is not cached and calls GetComponent on every access.
	/// </summary>
	public Transform cachedTransform
	{ get { return GetComponent<Transform>(); } }
	
	/// <summary>
	/// Expects a child named "OrbSprite" and records its current sprite id as the default on the
	/// first access.
	/// </summary>
	public tk2dSprite cachedSprite
	{ get { if (m_Sprite == null) { m_Sprite = cachedTransform.FindChild("OrbSprite").GetComponent<tk2dSprite>(); m_DefaultOrbID = m_Sprite.spriteId; } return m_Sprite; } }
	
	/// <summary>
	/// If the object has no SphereCollider, one is added with a radius of 90 and a small negative z
	/// offset.
	/// </summary>
	public SphereCollider cachedCollider
	{ get { if (m_Collider == null) { m_Collider = GetComponent<SphereCollider>(); if (m_Collider == null) { m_Collider = gameObject.AddComponent<SphereCollider>(); m_Collider.center = new Vector3(0f, 0f, -0.0005f); m_Collider.radius = 90f; }} return m_Collider; } }
	
	/// <summary>
	/// If the "OrbEmitter" child is missing, the field stays null and the search repeats on the
	/// next access.
	/// </summary>
	public ParticleSystem cachedParticleSystem
	{ get { if (m_ParticleSystem == null) { Transform particleTransform = cachedSprite.cachedTransform.FindChild("OrbEmitter"); if (particleTransform != null) { m_ParticleSystem = particleTransform.GetComponent<ParticleSystem>(); }} return m_ParticleSystem; } }
	
	public ParticleSystemRenderer cachedParticleSystemRenderer
	{ get { if (m_ParticleSystemRenderer == null) { m_ParticleSystemRenderer = cachedParticleSystem.GetComponent<ParticleSystemRenderer>(); }  return m_ParticleSystemRenderer; } }

	public ParticleSystem cachedTrailParticleSystem
	{ get { if (m_TrailParticleSystem == null) { Transform particleTransform = cachedSprite.cachedTransform.FindChild("OrbTrailEmitter"); if (particleTransform != null) { m_TrailParticleSystem = particleTransform.GetComponent<ParticleSystem>(); }} return m_TrailParticleSystem; } }
	
	public Transform cachedTrailParticleSystemTransform
	{ get { if (m_TrailParticleSystemTransform == null) { m_TrailParticleSystemTransform = cachedSprite.cachedTransform.FindChild("OrbTrailEmitter"); } return m_TrailParticleSystemTransform; } }
	
	public ParticleSystemRenderer cachedTrailParticleSystemRenderer
	{ get { if (m_TrailParticleSystemRenderer == null) { m_TrailParticleSystemRenderer = cachedTrailParticleSystem.GetComponent<ParticleSystemRenderer>(); }  return m_TrailParticleSystemRenderer; } }

	/// <summary>
	/// Walks up from the orb's parent to the root and looks for a "GUI" child, falling back to a
	/// scene-wide GameObject.Find; this expects the orb to have a parent. The result is static, so
	/// the first orb to resolve it serves all orbs, and the setter can replace it.
	/// </summary>
	public CustomGUI cachedGUI 
	{ get { 
			if (s_GUI == null) 
			{
				CustomGUI foundGUI = null; 
				Transform tempTransform = cachedTransform.parent; 
				while(tempTransform.parent != null) 
				{ 
					tempTransform = tempTransform.parent; 
				}
				Transform guiTransform = tempTransform.FindChild("GUI");
				if (!guiTransform)
				{
					foundGUI = GameObject.Find("GUI").GetComponent<CustomGUI>();
				} else {
					foundGUI = guiTransform.GetComponent<CustomGUI>();
				}
				if (foundGUI != null) { s_GUI = foundGUI; }
				else { Debug.LogError("Error! Couldn't Find GUI in Scene"); }
			} 		
			return s_GUI; 
		} 
		set { s_GUI = value; } 
	}
	
	/// <summary>
	/// Only Blue and Green are looked up by name; for other colours the value stays whatever
	/// cachedSprite recorded, or -1.
	/// </summary>
	public int cachedDefaultOrbID
	{ get { 
			if (m_DefaultOrbID == -1) {
				switch (orbColour)
				{
				case OrbColour.Blue:
					m_DefaultOrbID = cachedSprite.GetSpriteIdByName("Blue-orb");
					break;
				case OrbColour.Green:
					m_DefaultOrbID = cachedSprite.GetSpriteIdByName("Green-orb");
					break;
				}
			} 
			return m_DefaultOrbID;
		} 
	}
	
	public int cachedOrbFlashID
	{ get { if (m_OrbFlashID == -1) { m_OrbFlashID = cachedSprite.GetSpriteIdByName("Orb-flash"); } return m_OrbFlashID; } }
	
	public tk2dSprite cachedFlashSprite
	{ get { if (m_OrbFlash == null) { m_OrbFlash = cachedSprite.cachedTransform.FindChild("OrbFlash").GetComponent<tk2dSprite>(); } return m_OrbFlash; } }
	
	/// <summary>
	/// The OrbMover is taken from the orb's parent transform.
	/// </summary>
	public OrbMover cachedOrbMover
	{ get { 
			if (m_OrbMover == null)
			{
				m_OrbMover = cachedTransform.parent.GetComponent<OrbMover>();
			}
			return m_OrbMover;
		}
	}
	#endregion
}
