/*
 * A sprite-based button component that turns mouse and touch input into press, release, toggle and
 * hover events, while swapping sprites, playing sounds and scaling its transform. Update starts
 * coHandleButtonPress when a press hits the collider. That coroutine then follows the same finger
 * or the mouse each frame until release, and fires the down, up, auto-fire and pressed events.
 * Scale animations all go through one queue (coPerformScale running coScale), so that only one
 * changes the transform at a time. Toggle, SetToggled and UnToggle keep isToggled and the shown
 * sprite in step, and can untoggle a group of other buttons. Sprite ids are looked up from their
 * names lazily, and -1 means no sprite for that state, which hides the renderer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// Attribute to automatically add required components
[RequireComponent(typeof(tk2dBaseSprite))]
[AddComponentMenu("2D Toolkit/GUI/tk2dButton")]
public class tk2dButton : tk2dGuiElement
{
	/// <summary>
	/// When false, Update returns at once, so no press or hover is detected; a press already being
	/// tracked keeps running.
	/// </summary>
	[HideInInspector]
    public bool isClickable = true;
	/// <summary>
	/// Static, so it is shared by every button: any press sets it and clearing it ends that press,
	/// and buttons with isBlockable set refuse new presses while it is true.
	/// </summary>
	[HideInInspector]
	static public bool globalIsButtonDown = false;
	
    public delegate void ButtonHandlerDelegate(tk2dButton sender);
	
    public event ButtonHandlerDelegate ButtonPressedEvent;
    /// <summary>
    /// Raised once per frame for as long as the tracked pointer is held over the button.
    /// </summary>
    public event ButtonHandlerDelegate ButtonAutoFireEvent;
    public event ButtonHandlerDelegate ButtonDownEvent;
	public event ButtonHandlerDelegate ButtonUpEvent;
    public event ButtonHandlerDelegate ButtonToggleEvent;
    public event ButtonHandlerDelegate ButtonHoverEnteredEvent;
    /// <summary>
    /// Raised on the frame the hover starts and on every later frame the mouse, or any touch, stays
    /// within the sprite.
    /// </summary>
    public event ButtonHandlerDelegate ButtonHoverContinuousEvent;
    public event ButtonHandlerDelegate ButtonHoverExitedEvent;
	
    BoxCollider m_Collider = null;
    bool m_HasRunStart = false;
	
    /// <summary>
    /// Before Start it only fetches an existing BoxCollider and returns null when there is none.
    /// After Start, a missing collider is added, with the sprite enabled for the moment it is
    /// created and then put back to its earlier enabled state. The added collider's z extent is set
    /// to 0.2, giving it a depth of 0.4.
    /// </summary>
    new public BoxCollider cachedCollider
	{
        get
		{
			if (!m_HasRunStart) // start may not have been called yet, and this might want to be accessed by a inspector/ tool
			{
	            if ((m_Collider = GetComponent<BoxCollider>()) == null)
				{
					return null;
				}
			}
			
			if (m_Collider == null)
			{
			    bool originalSpriteActiveState = false;
                if (cachedSprite)
                {
                    originalSpriteActiveState = cachedSprite.enabled;
                    if (!cachedSprite.enabled)
                        cachedSprite.enabled = true;
                }
                m_Collider = gameObject.AddComponent<BoxCollider>();
				Vector3 ext = m_Collider.extents;
				ext.z = 0.2f;
				m_Collider.extents = ext;
                if (cachedSprite)
                    cachedSprite.enabled = originalSpriteActiveState;
			}
			return m_Collider;
		}
	} 
	
	public override tk2dTextMesh cachedText
	{
	    get {
			// m_CheckedText makes the child search run at most once, so a button with no child
			// named "Text" returns null without searching again.
			if (m_Text == null && !m_CheckedText)
			{
				m_CheckedText = true;
				Transform textTransform = cachedTransform.FindChild("Text");
				if (textTransform != null)
				{
					m_Text = textTransform.GetComponent<tk2dTextMesh>();
				}
			}
			return m_Text;
		}
	}
	
	public Vector3 cachedDefaultScale
	{
	    get
		{
			// All three components at float.MaxValue is the "not yet captured" sentinel set in the
			// field initializer. The first read stores the localScale at that moment, and every
			// later scale animation multiplies this stored value.
			if (m_DefaultScale.x == float.MaxValue && m_DefaultScale.y == float.MaxValue && m_DefaultScale.z == float.MaxValue)
			{
				m_DefaultScale = cachedTransform.localScale;
			}
    	    return m_DefaultScale;	
		}
	}
	
	private SoundBox m_SoundBox = null;
	public SoundBox cachedSoundBox
	{
	    get
		{
			// Looks up the object tagged "MenuSounds" on first use; if no such object exists,
			// GetComponent is called on null.
			if (m_SoundBox == null)
				m_SoundBox = GameObject.FindGameObjectWithTag("MenuSounds").GetComponent<SoundBox>();
    	    return m_SoundBox;	
		}
	}
public string buttonDownSprite = "button_down";
public string buttonUpSprite = "button_up";

public string buttonPressedSprite = "button_up";
	
public AudioClip buttonDownSound = null;
public AudioClip buttonUpSound = null;
public AudioClip buttonPressedSound = null;
	
/// <summary>
/// Sprite ids use -1 for "not looked up or not found". Start, OnEnable, Toggle and the setters fill
/// them in, and the sprite-choosing code hides the renderer for a state whose id is -1.
/// </summary>
int buttonDownSpriteId = -1;
int buttonUpSpriteId = -1;
int buttonPressedSpriteId = -1;
	
	public string messageName = string.Empty;
	/// <summary>
	/// fingerId of the touch being tracked by coHandleButtonPress; it stays -1 for mouse presses
	/// and is reset to -1 when a press ends.
	/// </summary>
	int m_TouchID = -1;
		
	[HideInInspector]
	public UnityEngine.Object userInfo;

	// for buttons that's also a toggle
	public bool isToggleButton = false;
	public bool isToggled;	
	public bool cannotUntoggle = false;
	/// <summary>
	/// Buttons that have UnToggle called on them when this one becomes toggled, which makes a
	/// radio-style group.
	/// </summary>
	public tk2dButton[] buttonsToUntoggle = new tk2dButton[0];
	
	bool m_IsHovered = false;
	
	//This is used to determine if the object should even exist.
	[HideInInspector]
	public bool visibleButton = true;

	/// <summary>
	/// Sentinel value that makes cachedDefaultScale capture the real localScale on first access.
	/// </summary>
	Vector3 m_DefaultScale = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
	public GameObject targetObject;
	[HideInInspector]
	public bool buttonDown = false;
	[HideInInspector]
	public bool buttonPressed = false;
	/// <summary>
	/// Scale factor for the pressed or toggled state; with exactly 1.0 every scale animation is
	/// skipped.
	/// </summary>
	public float targetScale = 1.1f;
	/// <summary>
	/// Seconds a non-toggle button keeps its down sprite after a completed press before it goes
	/// back to the up sprite.
	/// </summary>
	public float pressedWaitTime = 0f;

    public float scaleTime = 0.05f;
    public bool isBlockable = false;
	
    bool m_IsScaling = false;
	bool m_InterruptScaling = false;
	/// <summary>
	/// Pending coScale enumerators, drained in order by the one running coPerformScale.
	/// </summary>
	Queue m_ScaleQueue = new Queue();
	private bool m_QueueRunning = false;

	bool m_CheckedText = false;
		
	// Use this for initialization
	void Awake()
    {
        // Marks the button as not visible when the sprite name for its current state is empty. An
        // untoggled button with an empty buttonUpSprite gives false, and so does a toggled toggle
        // button with an empty buttonDownSprite.
        if (buttonUpSprite.Length == 0 && (!isToggleButton || !isToggled) || (buttonDownSprite.Length == 0 && isToggleButton && isToggled)) { visibleButton = false; }
    }
	
	void Start () 
	{		
		if (cachedSprite)
        {
	        // Ids already set by SetIDs or the other setters are not -1, so they are kept instead
	        // of being looked up by name.
	        if (buttonDownSpriteId == -1 && buttonDownSprite.Length > 0)
  				buttonDownSpriteId = cachedSprite.GetSpriteIdByName(buttonDownSprite);
  			if (buttonUpSpriteId == -1 && buttonUpSprite.Length > 0)
  				buttonUpSpriteId = cachedSprite.GetSpriteIdByName(buttonUpSprite); 
  			if (buttonPressedSpriteId == -1 && buttonPressedSprite.Length > 0)
  				buttonPressedSpriteId = cachedSprite.GetSpriteIdByName(buttonPressedSprite); 			
        
			
			// Toggled shows the down sprite and otherwise the up sprite. When the chosen id is -1
			// the renderer is hidden. When the other state has no sprite, the renderer is switched
			// back on, since it may have been hidden for that state.
			if (isToggled)
			{
				if (buttonDownSpriteId == -1)
        	    {
					cachedRenderer.enabled = false;
				}
				else
				{
	    	        cachedSprite.spriteId = buttonDownSpriteId;
					if (buttonUpSpriteId == -1)
					{
						cachedRenderer.enabled = true;
					}
				}
			}
			else 
			{
				if (buttonUpSpriteId == -1)
        	    {
					cachedRenderer.enabled = false;
				}
				else
				{
    	            cachedSprite.spriteId = buttonUpSpriteId;
					if (buttonDownSpriteId == -1)
					{
						cachedRenderer.enabled = true;
					}
				}
			}
        }
		// From here on, cachedCollider may add a BoxCollider when none exists.
		m_HasRunStart = true;
	}
	
	public void SetIDs(int spriteIDs)
	{
		// Uses one sprite for every state and shows it at once; cachedSprite must be present.
		buttonDownSpriteId = buttonUpSpriteId = buttonPressedSpriteId = spriteIDs;
		
		cachedSprite.spriteId = spriteIDs;
	}
	
	public void SetUpID(int newSpriteID)
	{
		buttonUpSpriteId = newSpriteID;
	}
	
	public void SetDownID(int newSpriteID)
	{
		buttonDownSpriteId = newSpriteID;
	}
	
	public void SetPressedID(int newSpriteID)
	{
		buttonPressedSpriteId = newSpriteID;
	}
	
	public bool Contains(Vector2 point)
    {
		// Builds a rect centred on the sprite's position with half-extents equal to size. For
		// example, position (5,3) and size (1,2) give x from 4 to 6 and y from 1 to 5.
		float x = cachedSprite.transform.position.x - cachedSprite.size.x;
		float y = cachedSprite.transform.position.y - cachedSprite.size.y;
        return new Rect(x, y, cachedSprite.size.x * 2, cachedSprite.size.y * 2).Contains(point);
    }
	
	void PlaySound(AudioClip source)
	{
		if (audio && source)
			audio.PlayOneShot(source);
	}
	
	IEnumerator coScale(Vector3 defaultScale, float startScale, float endScale, bool isShrinking)
	{
		// Lerps the scale factor over scaleTime seconds. With scaleTime 0.05, start 1 and end 1.1,
		// at s = 0.025 t is 0.5 and the factor is 1.05. When m_InterruptScaling is set the loop
		// stops early, and a scaleTime of 0 skips the loop.
		m_IsScaling = true;
		Vector3 scale = defaultScale;
        float s = 0; // backwards lerp var
		while (s < scaleTime && m_InterruptScaling == false)
        {
			float t = Mathf.Clamp01(s / scaleTime);
			float scl = Mathf.Lerp(startScale, endScale, t);
			scale = defaultScale * scl;
			cachedTransform.localScale = scale;
			s += Time.deltaTime;
            yield return 0;
        }
		// Snaps to the end scale even when interrupted, so every queued step finishes at its exact
		// target.
		cachedTransform.localScale = defaultScale * endScale;	
		m_IsScaling = false;
		m_InterruptScaling = false;
		// Gives the queue a chance to run entries added while this step ran; if a drain is already
		// running, this call only returns.
		StartCoroutine(coPerformScale(null));
	}
	
	/*! @brief	Queues a coScale type IEnumerator to be performed sequentially to any others.
	*/
	IEnumerator coPerformScale(IEnumerator scaleEnumerator)
	{
		// A null argument only tries to drain the queue without adding anything.
		if (scaleEnumerator != null)
		{
			m_ScaleQueue.Enqueue(scaleEnumerator);
		}
		// Only one instance drains the queue at a time. Later calls just enqueue and end at once,
		// so a caller that yields on them resumes without waiting for its scale.
		if (!m_QueueRunning)
		{
			m_QueueRunning = true;
			while (m_ScaleQueue.Count > 0)
			{
				// StartCoroutine runs a coScale up to its first yield, which sets m_IsScaling.
				// When more entries wait, the running step is told to stop after one frame, so the
				// newest queued scale is the one that plays out in full.
				if (m_IsScaling)
				{
					// Tell scale coroutine to finish ASAP
					m_InterruptScaling = true;
				}
				while (m_IsScaling)
				{
					yield return 0;
				}
				// We should now be able to perform the scaling coroutine
				StartCoroutine((IEnumerator)m_ScaleQueue.Dequeue());
			}
			m_QueueRunning = false;
		}
	}
	
    IEnumerator coHandleButtonPress()
    {
		// buttonDown blocks new presses of this button in Update, buttonPressed tracks whether the
		// pointer is over the button right now, and the static flag blocks isBlockable buttons.
		buttonDown = true;
		globalIsButtonDown = true;
		buttonPressed = true;
		
		// Wait for any scaling IEnumerators to finish
		while (m_IsScaling)
		{
			yield return 0;
		}

		
		// Scale
		if (targetScale != 1.0f)
		{
			// Resumes once coPerformScale has started the scale, not when the scale is done.
			yield return StartCoroutine(coPerformScale(coScale(cachedDefaultScale, 1.0f, targetScale, false)));
		}
		// Sound
		PlaySound(buttonDownSound);
 
		// The shared "ButtonPressed" sound is played for every button except those named
		// "LeftButton" or "RightButton".
		if (SoundManager.Current != null && this.name.Equals("LeftButton") == false && this.name.Equals("RightButton") == false)
		{
			SoundManager.Current.PlaySound(cachedSoundBox.GetSoundForKey("ButtonPressed"));
		}
		
		// Button down sprite
		if (cachedSprite)
		{
			if (isToggleButton == false)
			{
				if (buttonDownSpriteId == -1)
				{
					cachedRenderer.enabled = false;
				}
				else
				{
	    	        cachedSprite.spriteId = buttonDownSpriteId;
					if (buttonUpSpriteId == -1)
					{
						cachedRenderer.enabled = true;
					}
				}
			}
			else
			{
				// On a toggle button the down state shows the sprite of the state the press would
				// switch to: the up sprite while toggled and the down sprite while untoggled.
				if ((isToggled && buttonUpSpriteId == -1) || (!isToggled && buttonDownSpriteId == -1))
				{
					cachedRenderer.enabled = false;
				}
				else
				{
					cachedSprite.spriteId = isToggled ? buttonUpSpriteId : buttonDownSpriteId;
					if ((isToggled && buttonDownSpriteId == -1) || (!isToggled && buttonUpSpriteId == -1))
					{
						cachedRenderer.enabled = true;
					}
				}
			}
		}
        
		if (ButtonDownEvent != null)
			ButtonDownEvent(this);
			
		Ray ray = new Ray(Vector3.zero, Vector3.zero);
		// The tracking loop runs while any touch exists or mouse button 0 is held; when it ends,
		// the release handling below runs.
		while (Input.touchCount > 0 || Input.GetMouseButton(0))
		{
			bool found = false;
			if (Input.touchCount > 0)
			{
				for (int i = 0; i < Input.touchCount; ++i)
				{				
					// Only the finger that started the press is followed, so other touches neither
					// move nor end it.
					if (Input.touches[i].fingerId == m_TouchID)
					{
						ray = cachedCamera.ScreenPointToRay(Input.touches[i].position);
						found = true;
						break;
					}
				}
				if (!found)
				{
					// The tracked finger is gone and so we've left the buttonDown state
					break;
				}
			}
			else
			{
				ray = cachedCamera.ScreenPointToRay(Input.mousePosition);
			}
			RaycastHit hitInfo;
			// Tests the ray against this button's collider alone, with a very large distance, so
			// other colliders in front do not block it.
			bool colliderHit = (cachedCollider.Raycast(ray, out hitInfo, 100000000.0f));

			// The pointer left the button while held, so the up visuals and ButtonUpEvent are
			// restored; moving back over it later re-enters the pressed state below.
			if (buttonPressed && !colliderHit)
			{
				// We are not hit but we're in the pressed state so revert
				
				// Scale
				if (targetScale != 1.0f)
				{
					yield return StartCoroutine(coPerformScale(coScale(cachedDefaultScale, targetScale, 1.0f, true)));
				}
				// Sound
				PlaySound(buttonUpSound);
				
				// Button up sprite
				if (cachedSprite)
				{
					if (isToggleButton == false)
					{
						if (buttonUpSpriteId == -1)
						{
							cachedRenderer.enabled = false;
						}
						else
						{
			                cachedSprite.spriteId = buttonUpSpriteId;
							if (buttonDownSpriteId == -1)
							{
								cachedRenderer.enabled = true;
							}
						}
					}
					else
					{
						if ((isToggled && buttonDownSpriteId == -1) || (!isToggled && buttonUpSpriteId == -1))
						{
							cachedRenderer.enabled = false;
						}
						else
						{
							// Sprite choice for a toggle button's up state: toggled shows the down
							// sprite and untoggled shows the up sprite, the reverse of the pressed
							// preview.
							cachedSprite.spriteId = isToggled ? buttonDownSpriteId : buttonUpSpriteId;
							if ((isToggled && buttonUpSpriteId == -1) || (!isToggled && buttonDownSpriteId == -1))
							{
								cachedRenderer.enabled = true;
							}
						}
					}
				}
		
				if (ButtonUpEvent != null)
					ButtonUpEvent(this);
				
				buttonPressed = false;
	
			}
			else if (!buttonPressed && colliderHit)
			{
				// We are hit but we're not in the pressed state so do a hit
				
				// Scale
				if (targetScale != 1.0f)
				{
					yield return StartCoroutine(coPerformScale(coScale(cachedDefaultScale, 1.0f, targetScale, false)));
				}
				// Sound
				PlaySound(buttonDownSound);
				
				// Button down sprite
				if (cachedSprite)
				{
					if (isToggleButton == false)
					{
						if (buttonDownSpriteId == -1)
						{
							cachedRenderer.enabled = false;
						}
						else
						{
	    	    	        cachedSprite.spriteId = buttonDownSpriteId;
							if (buttonUpSpriteId == -1)
							{
								cachedRenderer.enabled = true;
							}
						}
					}
					else
					{
						if ((isToggled && buttonUpSpriteId == -1) || (!isToggled && buttonDownSpriteId == -1))
						{
							cachedRenderer.enabled = false;
						}
						else
						{
							cachedSprite.spriteId = isToggled ? buttonUpSpriteId : buttonDownSpriteId;
							if ((isToggled && buttonDownSpriteId == -1) || (!isToggled && buttonUpSpriteId == -1))
							{
								cachedRenderer.enabled = true;
							}
						}
					}
				}

				if (ButtonDownEvent != null)
					ButtonDownEvent(this);
				
				buttonPressed = true;
			}
			
			
			if (buttonPressed)
			{
				if (ButtonAutoFireEvent != null)
				{
					ButtonAutoFireEvent(this);
				}
			}
			
			yield return 0;
		}
		// Button released
		if (buttonPressed)
		{
			// Scale
			if (targetScale != 1.0f)
			{
				buttonDown = false;
				yield return StartCoroutine(coPerformScale(coScale(cachedDefaultScale, targetScale, 1.0f, true)));
			}
			// Sound
			PlaySound(buttonPressedSound);

			// Calls the method named messageName on targetObject, passing this button as its
			// argument.
			if (targetObject)
				targetObject.SendMessage(messageName, this);

			// Order of events on a completed press: ButtonUpEvent first, then ButtonPressedEvent.
			if (ButtonUpEvent != null)
				ButtonUpEvent(this);
			
			if (ButtonPressedEvent != null)
				ButtonPressedEvent(this);
				
			if (isToggleButton == false)
			{
				yield return new WaitForSeconds(pressedWaitTime);
				
				// Button sprite
				if (cachedSprite)
				{
					if (buttonUpSpriteId == -1)
					{
						cachedRenderer.enabled = false;
					}
					else
					{
		                cachedSprite.spriteId = buttonUpSpriteId;
						if (buttonDownSpriteId == -1)
						{
							cachedRenderer.enabled = true;
						}
					}
				}
			}
			else
			{
				// Toggle buttons change state here instead of waiting pressedWaitTime; Toggle also
				// picks the sprite and the scale.
				Toggle();
			}
		}
		// These resets run whether or not the press completed.
		buttonPressed = false;
		buttonDown = false;
		globalIsButtonDown = false;
		m_TouchID = -1;
	}
	
	/// <summary>
	/// Plays only the scale up and back down with a 0.2 second pause between them; no sprite, sound
	/// or event is involved.
	/// </summary>
	public IEnumerator coFakePress()
	{
		// Scale
		if (targetScale != 1.0f)
		{
			yield return StartCoroutine(coPerformScale(coScale(cachedDefaultScale, 1.0f, targetScale, false)));
		}
		
		yield return new WaitForSeconds(0.2f);
		
		// Scale
		if (targetScale != 1.0f)
		{
			yield return StartCoroutine(coPerformScale(coScale(cachedDefaultScale, targetScale, 1.0f, true)));
		}
	}

	/*! @brief	Triggers the toggle state change of the current tk2dButton
		Will also untoggle all the buttons in the buttonsToUntoggle array.
	*/
	public void Toggle()
	{
		// look up the sprite ids if they aren't defined yet, in case we're using one definition for a group
		// of toggle buttons
		
		if (buttonDownSpriteId == -1 && !buttonDownSprite.Equals(string.Empty))
			buttonDownSpriteId = cachedSprite.GetSpriteIdByName(buttonDownSprite);
		// Same lazy lookup as the down id above; a name that is not found leaves the id at -1.
		if (buttonUpSpriteId == -1 && !buttonUpSprite.Equals(string.Empty))
			buttonUpSpriteId = cachedSprite.GetSpriteIdByName(buttonUpSprite);

		// Flips the state and shows the sprite for the new state, hiding the renderer when that
		// state has no sprite.
		isToggled = !isToggled;
		if ((isToggled && buttonDownSpriteId == -1) || (!isToggled && buttonUpSpriteId == -1))
		{
			cachedRenderer.enabled = false;
		}
		else
		{
			cachedSprite.spriteId = isToggled ? buttonDownSpriteId : buttonUpSpriteId;
			if ((isToggled && buttonUpSpriteId == -1) || (!isToggled && buttonDownSpriteId == -1))
			{
				cachedRenderer.enabled = true;
			}
		}
		if (isToggled)
		{
			// Each listed button is untoggled (sprite, scale and its own toggle event); they do
			// not untoggle anything further.
			for (int i = 0; i < buttonsToUntoggle.Length; ++i)
			{
				buttonsToUntoggle[i].UnToggle();
			}
			if (targetScale != 1.0f)
			{
				StartCoroutine(coPerformScale(coScale(cachedDefaultScale, 1.0f, targetScale, false)));
			}
		}
		else
		{
			if (targetScale != 1.0f)
			{
				StartCoroutine(coPerformScale(coScale(cachedDefaultScale, targetScale, 1.0f, true)));
			}
		}
		if (ButtonToggleEvent != null)
			ButtonToggleEvent(this);
	 }
	
	/// <summary>
	/// Sets the state directly instead of flipping it. The scale animation and ButtonToggleEvent
	/// run even when the button is already in the requested state.
	/// </summary>
	public void SetToggled(bool toggled)
	{
		if (toggled)
		{
			if (buttonDownSpriteId == -1 && !buttonDownSprite.Equals(string.Empty))
				buttonDownSpriteId = cachedSprite.GetSpriteIdByName(buttonDownSprite);
			if (buttonUpSpriteId == -1 && !buttonUpSprite.Equals(string.Empty))
				buttonUpSpriteId = cachedSprite.GetSpriteIdByName(buttonUpSprite);

			isToggled = true;
			if ((isToggled && buttonDownSpriteId == -1) || (!isToggled && buttonUpSpriteId == -1))
			{
				cachedRenderer.enabled = false;
			}
			else
			{
				cachedSprite.spriteId = isToggled ? buttonDownSpriteId : buttonUpSpriteId;
				if ((isToggled && buttonUpSpriteId == -1) || (!isToggled && buttonDownSpriteId == -1))
				{
					cachedRenderer.enabled = true;
				}
			}
		}
		else
		{
			if (buttonUpSpriteId == -1 && !buttonUpSprite.Equals(string.Empty))
				buttonUpSpriteId = cachedSprite.GetSpriteIdByName(buttonUpSprite);
			if (buttonUpSpriteId == -1)
			{
				cachedRenderer.enabled = false;
			}
			else
			{
                cachedSprite.spriteId = buttonUpSpriteId;
				if (buttonDownSpriteId == -1)
				{
					cachedRenderer.enabled = true;
				}	
			}
		}

		// Whichever branch ran above, the final state is the requested value.
		isToggled = toggled;
		if (targetScale != 1.0f)
		{
			// true scales from 1 up to targetScale, and false scales from targetScale back down to
			// 1.
			StartCoroutine(coPerformScale(coScale(cachedDefaultScale, toggled ? 1.0f : targetScale, toggled ? targetScale : 1.0f, !toggled)));
		}
		if (ButtonToggleEvent != null)
			ButtonToggleEvent(this);
	}
	
	/// <summary>
	/// Shows the up sprite, clears isToggled, scales back to 1 and fires ButtonToggleEvent, even
	/// when the button was not toggled before.
	/// </summary>
	public void UnToggle()
	{
		if (buttonUpSpriteId == -1 && !buttonUpSprite.Equals(string.Empty))
			buttonUpSpriteId = cachedSprite.GetSpriteIdByName(buttonUpSprite);
		if (buttonUpSpriteId == -1)
		{
			cachedRenderer.enabled = false;
		}
		else
		{
            cachedSprite.spriteId = buttonUpSpriteId;
			if (buttonDownSpriteId == -1)
			{
				cachedRenderer.enabled = true;
			}	
		}
		
		isToggled = false;
		if (targetScale != 1.0f)
		{
			StartCoroutine(coPerformScale(coScale(cachedDefaultScale, targetScale, 1.0f, true)));
		}
		if (ButtonToggleEvent != null)
			ButtonToggleEvent(this);
	}
	
	void OnDisable()
	{
		if (enabled)
		{
			// deactivated or destroyed, not just disabled: the press and scale coroutines stop here, so release the flags they hold
			if (buttonDown || buttonPressed)
				globalIsButtonDown = false;
			m_IsScaling = false;
		}
		// Checking m_Collider first keeps the cachedCollider getter from adding a new collider
		// just so it can be disabled.
		if (m_Collider != null && cachedCollider != null && cachedCollider.enabled)
			cachedCollider.enabled = false;

		// Non-toggle buttons go back to their up sprite when disabled, while toggle buttons keep
		// their current sprite.
		if (buttonUpSpriteId == -1 && buttonUpSprite.Length > 0)
			buttonUpSpriteId = cachedSprite.GetSpriteIdByName(buttonUpSprite);
			
		if (buttonUpSpriteId == -1)
		{
			cachedRenderer.enabled = false;
		}
		else if (!isToggleButton)
		{
			cachedSprite.spriteId = buttonUpSpriteId;
		}
	}
	
	void OnEnable()
	{		
		// Clears a press that a disable cut short, so Update can accept new presses again.
		buttonDown = false;
	
		// On the first enable Start has not yet run, so the getter only finds an existing collider
		// and adds none.
		if (cachedCollider != null && cachedCollider.enabled == false)
			cachedCollider.enabled = true;
			
		
		if (cachedSprite)
		{
			if (buttonDownSpriteId == -1 && buttonDownSprite.Length > 0)
				buttonDownSpriteId = cachedSprite.GetSpriteIdByName(buttonDownSprite);
		
			if (buttonUpSpriteId == -1 && buttonUpSprite.Length > 0)
				buttonUpSpriteId = cachedSprite.GetSpriteIdByName(buttonUpSprite);
			
			if ((isToggled && buttonDownSpriteId == -1) || (!isToggled && buttonUpSpriteId == -1))
			{
				cachedRenderer.enabled = false;
			}
			else
			{
				// Toggle buttons keep whatever sprite they show; only the renderer's visibility is
				// brought in line with the state.
				if (!isToggleButton)
				{
					cachedSprite.spriteId = isToggled ? buttonDownSpriteId : buttonUpSpriteId;
				}
				if ((isToggled && buttonUpSpriteId == -1) || (!isToggled && buttonDownSpriteId == -1))
				{
					cachedRenderer.enabled = true;
				}
			}
		}
	}
	
	public void Hide()
	{
		if (cachedText != null)
		{
			cachedText.cachedRenderer.enabled = false;
		}
		// Changes renderers only; the collider stays enabled, so a hidden button can still be
		// pressed.
		cachedRenderer.enabled = false;
	}
	
	public void Show()
	{
		if (cachedText != null)
		{
			cachedText.cachedRenderer.enabled = true;
		}
		cachedRenderer.enabled = true;
	}
	
	void Update()
	{		
		if (!isClickable)
			return;
		
		if (!buttonDown)
		{
		    if (Input.touchCount > 0 || Input.GetMouseButtonDown(0))
		    {            
		        // A press is ignored while the sprite is running a colour animation.
		        if (!cachedSprite || (cachedSprite && !cachedSprite.isAnimatingColour)) // Check whether we're running an update to the button colouring
		        {					
					// Check whether we are allowed to press this button and if it's blocked we don't do any toggling
					if (!cannotUntoggle || (cannotUntoggle && !isToggled))
					{
						if (!isBlockable || (isBlockable && !globalIsButtonDown))
						{
							if (Input.touchCount > 0)
							{
								// The first touch whose ray hits the collider starts the press,
								// and its fingerId is the one tracked.
								for (int i = 0; i < Input.touchCount; ++i)
								{
      			 					Ray ray = cachedCamera.ScreenPointToRay(Input.touches[i].position);
                                        RaycastHit hitInfo;
                                        if (cachedCollider.Raycast(ray, out hitInfo, 100000000.0f))
									{
										m_TouchID = Input.touches[i].fingerId;
										StartCoroutine(coHandleButtonPress());
										break;
									}
								}
							}
							else if (cachedCamera)
							{
                                Ray ray =cachedCamera.ScreenPointToRay(Input.mousePosition); 
                                RaycastHit hitInfo;
                                if (cachedCollider.Raycast(ray, out hitInfo, 100000000.0f))
								{                        
									StartCoroutine(coHandleButtonPress());
                                }
                            }
                        }
                    }
                }
            }
        }
		// Hover is tested only while a hover event has a subscriber, with the mouse first and then
		// each touch. Entering fires Entered and then Continuous in the same frame.
		if (!m_IsHovered)
        {
			if (ButtonHoverEnteredEvent != null || ButtonHoverContinuousEvent != null)
			{
				if (cachedSprite.Contains(cachedCamera.ScreenToWorldPoint(Input.mousePosition)))
				{
					m_IsHovered = true;
					if (ButtonHoverEnteredEvent != null)
					{
						ButtonHoverEnteredEvent(this);
					}
					if (ButtonHoverContinuousEvent != null)
					{
						ButtonHoverContinuousEvent(this);
					}
				}
				else if (Input.touchCount > 0)
		    	{            
					for (int i = 0; i < Input.touchCount; ++i)
					{
						if (cachedSprite.Contains(cachedCamera.ScreenToWorldPoint(Input.touches[i].position)))
						{
							m_IsHovered = true;
							if (ButtonHoverEnteredEvent != null)
							{
								ButtonHoverEnteredEvent(this);
							}
							if (ButtonHoverContinuousEvent != null)
							{
								ButtonHoverContinuousEvent(this);
							}
							break;
						}
					}
				}
			}
		}
		else
		{
			if (cachedSprite.Contains(cachedCamera.ScreenToWorldPoint(Input.mousePosition)))
			{
				if (ButtonHoverContinuousEvent != null)
				{
					ButtonHoverContinuousEvent(this);
				}
			}
			else
			{
				// The mouse left, so hover is cleared and checked again against touches; Exited
				// fires only when no touch keeps the button hovered.
				m_IsHovered = false;
				if (Input.touchCount > 0)
		    	{            
					for (int i = 0; i < Input.touchCount; ++i)
					{
						if (cachedSprite.Contains(cachedCamera.ScreenToWorldPoint(Input.touches[i].position)))
						{
							m_IsHovered = true;
							if (ButtonHoverContinuousEvent != null)
							{
								ButtonHoverContinuousEvent(this);
							}
							break;
						}
					}
				}
				if (!m_IsHovered && ButtonHoverExitedEvent != null)
				{
					ButtonHoverExitedEvent(this);
				}
			}
		}
    }
	
	public override bool UsesSpriteCollection(tk2dSpriteCollectionData spriteCollection)
	{
		// Always false, whatever collection is passed.
		return false;
	}
	
	public override void ForceBuild()
	{
		// Do nothing
	}
	
	#region Color
	public Color color 
	{
	 get { return cachedSprite.color; }
	 // The colour is copied to the child text as well, and Commit applies it to the text.
	 set {
	   cachedSprite.color = value;
	   if (cachedText != null)
	   {
	     cachedText.color = value;
	     cachedText.Commit();
	   }
	 }
	}
	
	public void PlayColourAnimation(float r, float g, float b, float a, float duration)
	{
		if (cachedText != null)
		{
			// Text and sprite start their colour animations together with the same arguments.
			cachedText.PlayColourAnimation(r, g, b, a, duration);
		}
		cachedSprite.PlayColourAnimation(r, g, b, a, duration);
	}
	
	public void PlayColourAnimationAfter(float r, float g, float b, float a, float duration, float delay)
	{
		if (cachedText != null)
		{
			cachedText.PlayColourAnimationAfter(r, g, b, a, duration, delay);
		}
		cachedSprite.PlayColourAnimationAfter(r, g, b, a, duration, delay);
	}
	
	public IEnumerator coColourAnimDelayed(float r, float g, float b, float a, float duration, float delay)
	{
		if (cachedText != null)
		{
			// The text animation runs on its own, while the caller yields only until the sprite's
			// animation ends.
			StartCoroutine(cachedText.coColourAnimDelayed(r, g, b, a, duration, delay));
		}
		yield return StartCoroutine(cachedSprite.coColourAnimDelayed(r, g, b, a, duration, delay));
	}
	
	public IEnumerator coColour(float r, float g, float b, float a, float duration)
	{		
		if (cachedText != null)
		{
			// Same split as coColourAnimDelayed: the text runs alongside, and only the sprite
			// coroutine is awaited.
			StartCoroutine(cachedText.coColour(r, g, b, a, duration));
		}
		yield return StartCoroutine(cachedSprite.coColour(r, g, b, a, duration));
	}
	#endregion
}
