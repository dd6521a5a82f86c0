/*
 * Runs the statue mini-game: the statue's pupils follow a character while orbs are spawned from
 * its mouth one at a time. Each orb opens the mouth, grows and rises, then drops to full size,
 * after which the pointer and a pigeon are aimed at it. Collecting or losing an orb schedules the
 * next one after a random delay, until five have been created, when the GUI shows the end screen.
 * The counts of created and collected orbs are shared by these handlers. The last orb created also
 * receives pause and resume from the GUI buttons.
 */
using UnityEngine;
using System.Collections;

public class StatueOfLiberty : MonoBehaviour
{
	#region Private Variables
	private Transform m_Transform = null;
	private tk2dSprite m_Flame = null;
	private Orb m_NewOrb = null;
	private bool m_ShouldWatchCharacter = true;
	private int m_OrbsCreated = 0;
	private int m_OrbsCollected = 0;
	private CustomGUI m_GUI = null;
	private Orb m_LastOrb = null;
	#endregion /* Private Variables */
	
	#region Public Variables
	public Orb s_OrbPrefab;
	public PigeonController pigeon;
	public BaseCharacter characterToWatch;
	public OrbPointer orbPointer;
	#endregion /* Public Variables */
	
	#region Unity Methods
	/// <summary>
	/// The eye-tracking and orb loops run side by side; the first orb comes after 3 seconds. The
	/// resume button is reached by a fixed child path under the GUI.
	/// </summary>
	private void Start()
	{
		StartCoroutine(coWatchCharacter());
		StartCoroutine(coCreateOrb(3));
		cachedGUI.cachedPauseButton.ButtonPressedEvent += GamePaused;
		cachedGUI.cachedTransform.FindChild("PauseMenus/Pause/PauseBox/ResumeButton").GetComponent<tk2dButton>().ButtonPressedEvent += GameResumed;
		pigeon.gui = cachedGUI;
	}
	
	private void OnDisable()
	{
		// Ends the eye-tracking loop at its next check.
		m_ShouldWatchCharacter = false;
	}
	
	private void GamePaused(tk2dButton sender)
	{
		if(m_LastOrb != null)
			m_LastOrb.Pause();
	}
	
	private void GameResumed(tk2dButton sender)
	{
		if(m_LastOrb != null)
			m_LastOrb.Resume();
	}
	#endregion /* Unity Methods */
	
	#region Custom Methods
	public IEnumerator coWatchCharacter()
	{
		tk2dSprite leftPupil = cachedTransform.FindChild("LeftEye/Pupil").GetComponent<tk2dSprite>();
		tk2dSprite rightPupil = cachedTransform.FindChild("RightEye/Pupil").GetComponent<tk2dSprite>();
		
		// Pupil x comes from the character's world position run through the eye parent's
		// TransformPoint, clamped to -75..60 on the left and -75..65 on the right and then
		// negated; e.g. 100 clamps to 60, giving a target of -60. Pupil y is the world-space
		// height difference clamped to -25..30.
		while(m_ShouldWatchCharacter)
		{
			Vector3 localLeft = leftPupil.cachedTransform.parent.TransformPoint(characterToWatch.cachedTransform.position);
			Vector3 localRight = rightPupil.cachedTransform.parent.TransformPoint(characterToWatch.cachedTransform.position);
			
			float leftX = localLeft.x < -75 ? -75 : (localLeft.x > 60 ? 60 : localLeft.x);
			float leftY = characterToWatch.cachedTransform.position.y - leftPupil.cachedTransform.parent.position.y < -25 ? -25 : (characterToWatch.cachedTransform.position.y - leftPupil.cachedTransform.parent.position.y > 30 ? 30 : characterToWatch.cachedTransform.position.y - leftPupil.cachedTransform.parent.position.y);
			float rightX = localRight.x < -75 ? -75 : (localRight.x > 65 ? 65 : localRight.x);
			float rightY = characterToWatch.cachedTransform.position.y - rightPupil.cachedTransform.parent.position.y < -25 ? -25 : (characterToWatch.cachedTransform.position.y - rightPupil.cachedTransform.parent.position.y > 30 ? 30 : characterToWatch.cachedTransform.position.y - rightPupil.cachedTransform.parent.position.y);
			
			// Easing with 0.5 every frame makes the pupils trail the character rather than jump to
			// it.
			leftPupil.cachedTransform.localPosition = new Vector3(tk2dEasing.Ease(leftPupil.cachedTransform.localPosition.x, -leftX, 0.5f),
																tk2dEasing.Ease(leftPupil.cachedTransform.localPosition.y, leftY, 0.5f),
																leftPupil.cachedTransform.localPosition.z);
			rightPupil.cachedTransform.localPosition = new Vector3(tk2dEasing.Ease(rightPupil.cachedTransform.localPosition.x, -rightX, 0.5f),
																tk2dEasing.Ease(rightPupil.cachedTransform.localPosition.y, rightY, 0.5f),
																rightPupil.cachedTransform.localPosition.z);
			yield return 0;
		}
	}
	
	public IEnumerator coCreateOrb(float delay)
	{
		yield return new WaitForSeconds(delay);
		
		// A new orb waits until the pigeon is disabled and the game is unpaused.
		while(pigeon.enabled)
			yield return 0;
		
		while(cachedGUI.isPaused)
			yield return 0;
		
		Transform mouthTrans = cachedTransform.FindChild("Mouth");
		// Adding the statue's own local offset to the mouth's puts the point in the statue
		// parent's space, which is where the orb is parented.
		Vector2 mouthPos = new Vector2(mouthTrans.localPosition.x + mouthTrans.parent.localPosition.x, mouthTrans.localPosition.y + mouthTrans.parent.localPosition.y);
		
		m_NewOrb = Instantiate(s_OrbPrefab) as Orb;
		m_NewOrb.name = "Orb";
		m_NewOrb.cachedTransform.parent = cachedTransform.parent;
		
		// The orb starts 60 below the mouth at zero scale, with animation and particles off, until
		// its entrance ends.
		m_NewOrb.cachedTransform.localPosition = new Vector3(mouthPos.x, mouthPos.y-60, m_NewOrb.cachedSprite.cachedTransform.position.z);
		m_NewOrb.Reset();
		m_NewOrb.cachedTransform.localScale = Vector3.zero;
		m_NewOrb.animNotStarted = false;
		m_NewOrb.DisableParticles();
		m_NewOrb.StopAnim();
		m_NewOrb.shouldAnim = false;
		m_NewOrb.shouldAnimatePosition = false;
		m_LastOrb = m_NewOrb;
		// Counted at spawn, so the limit of five counts orbs spawned, not orbs resolved.
		m_OrbsCreated++;
		
		// The mouth fully opens before the orb moves.
		yield return StartCoroutine(coOpenMouth());
		
		float t = 0;
		float duration = 1;
		while(t < duration)
		{
			t += Time.deltaTime;
			// Clamping t lets the last frame land exactly on the end values.
			if(t > duration)
				t = duration;
			
			// Holds the tween in place while paused.
			while(cachedGUI.isPaused)
				yield return 0;
			
			// Over one second, scale goes 0 to 0.5 and y rises from mouth-60 to mouth+35.
			float val = tk2dEasing.Ease(0,0.5f,t/duration);
			m_NewOrb.cachedTransform.localScale = new Vector3(val,val,val);
			m_NewOrb.cachedTransform.localPosition = new Vector3(m_NewOrb.cachedTransform.localPosition.x,
				tk2dEasing.Ease(EasingDirection.Out, EasingType.Quadratic, mouthPos.y-60, mouthPos.y+35, t/duration),
				m_NewOrb.cachedTransform.localPosition.z);
			yield return 0;
		}
		
		// Resets the pointer sprite to full alpha.
		orbPointer.cachedSprite.color = new Color(orbPointer.cachedSprite.color.r,orbPointer.cachedSprite.color.g,orbPointer.cachedSprite.color.b,1);
		orbPointer.target = m_NewOrb.cachedTransform;
		m_NewOrb.disappearExtra = orbPointer.cachedSprite;
		SetupPigeon(m_NewOrb);
		
		m_NewOrb.cachedTransform.localPosition = new Vector3(m_NewOrb.cachedTransform.localPosition.x,m_NewOrb.cachedTransform.localPosition.y, -5);
		
		// Not awaited, so the mouth closes while the orb drops.
		StartCoroutine(coCloseMouth());
		
		t = 0;
		duration = 0.5f;
		while(t < duration)
		{
			t += Time.deltaTime;
			if(t > duration)
				t = duration;
			
			while(cachedGUI.isPaused)
				yield return 0;
			
			// Over half a second, scale goes 0.5 to 1 and y falls from mouth+35 to mouth-30.
			float val = tk2dEasing.Ease(0.5f,1,t/duration);
			m_NewOrb.cachedTransform.localScale = new Vector3(val,val,val);
			m_NewOrb.cachedTransform.localPosition = new Vector3(m_NewOrb.cachedTransform.localPosition.x,
				tk2dEasing.Ease(EasingDirection.In, EasingType.Quadratic, mouthPos.y+35, mouthPos.y-30, t/duration),
				m_NewOrb.cachedTransform.localPosition.z);
			yield return 0;
		}
		
		m_NewOrb.shouldAnim = true;
		m_NewOrb.SetAnimToStart();
		m_NewOrb.StartAnim();
		m_NewOrb.EnableParticles();
		// Subscribed only after the entrance, once the orb is animating.
		m_NewOrb.OrbCollectedEvent += OrbCollected;
		m_NewOrb.OrbDisappearedEvent += OrbDisappeared;
	}
	
	private void OrbCollected(Orb sender)
	{
		m_OrbsCollected++;
		// Flame frames run one ahead of the count; the first collection shows "Torch-2".
		cachedFlame.spriteId = cachedFlame.GetSpriteIdByName("Torch-"+(m_OrbsCollected+1));
		// Clearing the target hides the pointer on its next Update.
		orbPointer.target = null;
		sender.StopDisappear(true);
		if(m_OrbsCreated >= 5)
		{
			if(m_OrbsCollected > 0)
			{
				cachedGUI.ShowWellDoneMiniGame();
			}
			else
			{
				cachedGUI.ShowGameOverMiniGame();
			}
		}
		else
		{
			StartCoroutine(coCreateOrb(Random.Range(0.5f,1.5f)));
		}
	}
	
	private void OrbDisappeared(Orb sender)
	{
		orbPointer.target = null;
		// A lost orb is destroyed here; a collected one is passed to StopDisappear instead.
		Destroy(sender.gameObject);
		if(m_OrbsCreated >= 5)
		{
			if(m_OrbsCollected > 0)
			{
				cachedGUI.ShowWellDoneMiniGame();
			}
			else
			{
				cachedGUI.ShowGameOverMiniGame();
			}
		}
		else
		{
			StartCoroutine(coCreateOrb(Random.Range(0.5f,1.5f)));
		}
	}
	
	public void SetupPigeon(Orb target)
	{
		pigeon.anyTarget = false;
		// The pigeon's starting side follows the statue parent's x: (-500, -250) puts it at the
		// right, (-1000, -750) at the left, and anything else picks a side at random.
		if(cachedTransform.parent.localPosition.x < -250 && cachedTransform.parent.localPosition.x > -500)
		{
			pigeon.cachedTransform.localPosition = new Vector3(1000, 750, pigeon.cachedTransform.localPosition.z);
			pigeon.anyTarget = cachedTransform.parent.localPosition.x > 0;
		}
		else if(cachedTransform.parent.localPosition.x < -750 && cachedTransform.parent.localPosition.x > -1000)
		{
			pigeon.cachedTransform.localPosition = new Vector3(-1000, 750, pigeon.cachedTransform.localPosition.z);
			pigeon.anyTarget = cachedTransform.parent.localPosition.x < -1000;
		}
		else
			pigeon.cachedTransform.localPosition = Random.Range(0,2) < 1 ? new Vector3(1000, 750, pigeon.cachedTransform.localPosition.z) : new Vector3(-1000, 750, pigeon.cachedTransform.localPosition.z);
		
		pigeon.Appear();
		pigeon.targetOrb = target;
		// Enabling the pigeon also holds back the next coCreateOrb until it is disabled again.
		pigeon.enabled = true;
	}
	
	public void CloseMouth(Pigeon sender)
	{
		StartCoroutine(coCloseMouth());
	}
	
	/// <summary>
	/// Over one second the upper lip rises from 50 to 75 and the lower lip drops from -15 to -75,
	/// in local y.
	/// </summary>
	public IEnumerator coOpenMouth()
	{
		tk2dSprite topLip = cachedTransform.FindChild("Mouth/UpperLip").GetComponent<tk2dSprite>();
		tk2dSprite botLip = cachedTransform.FindChild("Mouth/LowerLip").GetComponent<tk2dSprite>();
		
		float t = 0;
		float duration = 1;
		while(t < duration)
		{
			t += Time.deltaTime;
			if(t > duration)
				t = duration;
			
			while(cachedGUI.isPaused)
				yield return 0;
			
			topLip.cachedTransform.localPosition = new Vector3(topLip.cachedTransform.localPosition.x, tk2dEasing.Ease(EasingDirection.Out, EasingType.Quadratic, 50, 75, t/duration),topLip.cachedTransform.localPosition.z);
			botLip.cachedTransform.localPosition = new Vector3(botLip.cachedTransform.localPosition.x, tk2dEasing.Ease(EasingDirection.Out, EasingType.Quadratic, -15,-75,t/duration),botLip.cachedTransform.localPosition.z);
			yield return 0;
		}
	}
	
	/// <summary>
	/// Waits 0.2 seconds, then moves both lips back from the open values to 75 to 50 and -75 to
	/// -15.
	/// </summary>
	public IEnumerator coCloseMouth()
	{
		yield return new WaitForSeconds(0.2f);
		
		tk2dSprite topLip = cachedTransform.FindChild("Mouth/UpperLip").GetComponent<tk2dSprite>();
		tk2dSprite botLip = cachedTransform.FindChild("Mouth/LowerLip").GetComponent<tk2dSprite>();
		
		float t = 0;
		float duration = 1;
		while(t < duration)
		{
			t += Time.deltaTime;
			if(t > duration)
				t = duration;
			
			while(cachedGUI.isPaused)
				yield return 0;
			
			topLip.cachedTransform.localPosition = new Vector3(topLip.cachedTransform.localPosition.x, tk2dEasing.Ease(EasingDirection.Out, EasingType.Quadratic, 75, 50, t/duration),topLip.cachedTransform.localPosition.z);
			botLip.cachedTransform.localPosition = new Vector3(botLip.cachedTransform.localPosition.x, tk2dEasing.Ease(EasingDirection.In, EasingType.Quadratic, -75,-15,t/duration),botLip.cachedTransform.localPosition.z);
			yield return 0;
		}
	}
	#endregion /* Custom Methods */
	#region Public Properties
	public Transform cachedTransform
	{
		get
		{
			if(m_Transform == null)
			{	m_Transform = GetComponent<Transform>();	}
			return m_Transform;
		}
	}
	
	public tk2dSprite cachedFlame
	{
		get
		{
			if(m_Flame == null)
			{	m_Flame = cachedTransform.FindChild("Flame").GetComponent<tk2dSprite>();	}
			return m_Flame;
		}
	}
	
	public CustomGUI cachedGUI
	{
		get
		{
			if(m_GUI == null)
			{
				CustomGUI gui = null;
				Transform tmp = cachedTransform.parent;
				
				// Walks up the ancestors and searches each one's children, so a CustomGUI anywhere
				// under any ancestor is found. If none is found it logs an error and returns null,
				// and it searches again on the next access.
				while(gui == null && tmp != null)
				{
					gui = tmp.GetComponentInChildren<CustomGUI>();
					if(gui == null)
					{	tmp = tmp.parent;	}
				}
				
				if(gui != null)
				{	m_GUI = gui;	}
				else
				{	Debug.LogError("Error! Couldn't Find GUI in Scene");	}
			}
			return m_GUI;
		}
		set
		{
			m_GUI = value;
		}
	}
	#endregion /* Public Properties */
}
