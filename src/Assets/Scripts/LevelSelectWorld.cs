/*
 * Drives a world-map level select in which a magnifying glass is dragged or stepped between five
 * zones and the chosen zone's scene is opened. Start wires the buttons, links each zone to the
 * lens centre and reads the unlocked flags from the save. Update fades in an info box and the play
 * button by how close the lens is to the selected zone. Coroutines animate the glass toward a
 * zone, scroll the world near the screen edges, and run the scene transitions. Every child object
 * is found lazily by path through the cached properties at the end of the class.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// One component on the level select root; the scene transitions look the root up by the name
/// "LevelSelect" and destroy it when leaving.
/// </summary>
public class LevelSelectWorld : MonoBehaviour
{
	// Caching stuff
	private Transform m_Transform;
	private tk2dSprite m_MagnifyingGlass;
	private tk2dSprite m_MagFadeMid;
	FourVertexGradient[] m_MagFades;
	private Transform m_World;
	private tk2dSprite m_Title;
	private tk2dSprite m_BG;
	private tk2dButton m_MenuButton;
    private tk2dButton m_SoundButton;
	private tk2dButton m_LeftButton;
	private tk2dButton m_RightButton;
	private tk2dSprite[] m_Clouds;
	/// <summary>
	/// The zone the lens is nearest to or was last stepped to. Update dereferences it every frame,
	/// so it must be set before the first Update.
	/// </summary>
	private WorldZone m_SelectedWorldZone;
    private WorldLocation m_LastLocation;
	/// <summary>
	/// Set at the start of each zone move and reset in Update. Update only ever sets it to the
	/// selected zone or to null.
	/// </summary>
	private WorldZone m_TargetedWorldZone;
	/// <summary>
	/// Together with m_CancelMove, lets a new move interrupt a running coMoveToZone. The old
	/// coroutine sees m_CancelMove, breaks its loop, and clears the flag.
	/// </summary>
	private bool m_IsMovingToZone;
	private bool m_CancelMove;
	WorldZone[] m_Zones;
	private tk2dButton m_PlayButton;
	private tk2dSlicedSprite m_InfoBack;
	private tk2dTextMesh m_InfoTitle;
    private tk2dSprite m_InfoLock;

	/// <summary>
	/// World units per second that the map scrolls while the glass is held against a side border
	/// during a drag.
	/// </summary>
	private float m_WorldMoveSpeed = 1000.0f;

	/// <summary>
	/// Zone number of the selection. It is -1 until a zone is chosen; after that it stays in 1 to 5
	/// because the arrow buttons wrap within that range.
	/// </summary>
	private int m_SelectedWorld = -1;

	/// <summary>
	/// Limits on the magnifying glass position, used both when dragging and when picking a move
	/// target.
	/// </summary>
	private static int s_LeftBorder = -725;
	private static int s_RightBorder = 750;
	private static int s_TopBorder = 240;
	private static int s_BotBorder = -740;

	/// <summary>
	/// Limits on the world's x while it scrolls. Holding the glass on the left border moves the
	/// world right, up to 490. Holding it on the right border moves the world left, down to -490.
	/// </summary>
	private static int s_WorldLeftBorder = 490;
	private static int s_WorldRightBorder = -490;

    /// <summary>
    /// Sprite ids for the info box padlock. They are resolved by name in Start so that later frames
    /// only swap an integer.
    /// </summary>
    private int m_UnlockedPadlockSpriteId = -1;
    private int m_LockedPadlockSpriteId = -1;

    /// <summary>
    /// Indexed the same way as cachedZones: index 0 is Lock1 and index 4 is Lock5. Start replaces
    /// this array with the one held by the current save.
    /// </summary>
    public bool[] m_UnlockedZones = new bool[5];

    /// <summary>
    /// Set once any exit begins. Update then keeps the play button disabled and ignores new drags.
    /// </summary>
    public bool m_LeavingScene = false;

    public Camera sceneCamera;

    // Use this for initialization
    void Start()
    {
        // Set up the event delegate for the buttons
        cachedMenuButton.ButtonPressedEvent += MenuPressed;
        // Buttons call these handlers when pressed. The left and right handlers step between
        // zones, play opens the zone, and menu returns to the main menu.
        cachedPlayButton.ButtonPressedEvent += PlayPressed;
		cachedLeftButton.ButtonPressedEvent += LeftPressed;
		cachedRightButton.ButtonPressedEvent += RightPressed;

        // Set up the zones with the worldzone magGlass reference
        foreach (WorldZone zone in cachedZones)
        {
            // Distances and move targets are measured to the middle of the lens fade, not to the
            // glass's own origin. As a result the lens centre, and not the handle, ends up over a
            // zone.
            zone.magGlass = cachedMagFadeMid.cachedTransform;
            zone.zoneWorld = this;
        }
        // Looked up once here, and reused by coAnimIn and Update whenever the selection's lock
        // state changes.
        m_UnlockedPadlockSpriteId = cachedInfoLock.GetSpriteIdByName("Unlocked-padlock");
        m_LockedPadlockSpriteId = cachedInfoLock.GetSpriteIdByName("Locked-padlock");
		
		// Starts the selection at whichever zone the lens is nearest to where the scene placed it.
		m_SelectedWorldZone = FindClosestZone();
		m_SelectedWorld = (int)(m_SelectedWorldZone.location);

        // Needs at least five entries, because the loop below reads one flag per zone.
        m_UnlockedZones = SavedGameManager.Inst.currentSave.unlockedLocations;

        if (SoundManager.Current)
        {
            // The sound button toggles mute directly on the sound manager. Its toggled look shows
            // sound on, so it is the opposite of isMuted.
            cachedSoundButton.ButtonPressedEvent += SoundManager.Current.Mute;
            cachedSoundButton.SetToggled(!SoundManager.Current.isMuted);
        }

        // For example, a save whose flags read true, false, false, false, false unlocks only Lock1
        // and locks the other four zones.
        for(int i = 0; i < cachedZones.Length; ++i)
        {
            cachedZones[i].isLocked = !m_UnlockedZones[i];
        }
	}

    /// <summary>
    /// Shows every part of the level select at once, with no animation, and makes this scene's
    /// camera the active one. coReturnFromZone uses it after a zone scene has been hidden.
    /// </summary>
    public void AppearAndEnable()
    {
        cachedTitle.cachedRenderer.enabled = true;

        cachedBG.cachedRenderer.enabled = true;

        cachedMenuButton.cachedRenderer.enabled = true;
        cachedSoundButton.cachedRenderer.enabled = true;
        cachedLeftButton.cachedRenderer.enabled = true;
        cachedRightButton.cachedRenderer.enabled = true;

        // Includes inactive-state animations under the root, so that every decorative animation
        // resumes together with the renderers.
        CustomAnimation[] anims = GetComponentsInChildren<CustomAnimation>();

        foreach(CustomAnimation anim in anims)
        {
            anim.enabled = true;
        }

        cachedMenuButton.enabled = true;
        cachedSoundButton.enabled = true;
        cachedLeftButton.enabled = true;
        cachedRightButton.enabled = true;

        foreach (tk2dSprite cloud in cachedClouds)
        {
            cloud.cachedRenderer.enabled = true;
        }

        foreach (WorldZone wZone in cachedZones)
        {
            wZone.cachedSprite.cachedRenderer.enabled = true;

            // A zone can carry several Move components. Only those with animID 0 are left running;
            // the rest are switched off so they do not play on appear.
            Move[] moves = wZone.GetComponents<Move>();

            foreach(Move move in moves)
            {
                if(move.animID != 0)
                {
                    move.enabled = false;
                }
            }
        }

        // A duration of 0.001 snaps the glass onto the selected zone on the first stepped frame,
        // instead of gliding it there.
        StartCoroutine(coMoveToZone(m_SelectedWorldZone, 0.001f));

        cachedMagnifyingGlass.cachedRenderer.enabled = true;
        cachedMagFadeMid.cachedRenderer.enabled = true;
        foreach (FourVertexGradient mF in cachedMagFades)
        {
            mF.cachedRenderer.enabled = true;
        }

        cachedPlayButton.cachedRenderer.enabled = true;

        cachedInfoBack.cachedRenderer.enabled = true;
        cachedInfoLock.cachedRenderer.enabled = true;
        cachedInfoTitle.cachedRenderer.enabled = true;

        sceneCamera.enabled = true;

        // Removes the camera tagged as main, which may belong to the scene just left, so that
        // sceneCamera is the only one drawing.
        if (Camera.mainCamera) {
            Destroy(Camera.mainCamera.gameObject);
        }
    }

    /// <summary>
    /// Hides every visual and stops input and animations without destroying anything, so
    /// AppearAndEnable or coAnimIn can bring the same objects back.
    /// </summary>
    public void DisappearAndDisable()
    {
        cachedTitle.cachedRenderer.enabled = false;

        cachedBG.cachedRenderer.enabled = false;

        cachedMenuButton.cachedRenderer.enabled = false;
        cachedSoundButton.cachedRenderer.enabled = false;
        cachedLeftButton.cachedRenderer.enabled = false;
        cachedRightButton.cachedRenderer.enabled = false;

        CustomAnimation[] anims = GetComponentsInChildren<CustomAnimation>();

        foreach (CustomAnimation anim in anims)
        {
            anim.enabled = false;
        }

        cachedMenuButton.enabled = false;
        cachedSoundButton.enabled = false;
        cachedLeftButton.enabled = false;
        cachedRightButton.enabled = false;

        foreach (tk2dSprite cloud in cachedClouds)
        {
            cloud.cachedRenderer.enabled = false;
        }

        foreach (WorldZone wZone in cachedZones)
        {
            wZone.cachedSprite.cachedRenderer.enabled = false;
        }

        cachedMagnifyingGlass.cachedRenderer.enabled = false;
        cachedMagFadeMid.cachedRenderer.enabled = false;
        foreach (FourVertexGradient mF in cachedMagFades)
        {
            mF.cachedRenderer.enabled = false;
        }

        cachedPlayButton.cachedRenderer.enabled = false;
        // The play button is hidden and also has its button component disabled. Its Update-driven
        // state would otherwise still accept presses.
        cachedPlayButton.cachedButton.enabled = false;

        cachedInfoBack.cachedRenderer.enabled = false;
        cachedInfoLock.cachedRenderer.enabled = false;
        cachedInfoTitle.cachedRenderer.enabled = false;
    }

	/// <summary>
	/// Entrance animation. The whole map drops in from 1600 units above with a bounce over one
	/// second. Then the glass and the info box fade in over half a second, and finally the buttons
	/// accept input.
	/// </summary>
	public IEnumerator coAnimIn()
	{
        // Placed above the view before any renderer is turned on, so nothing appears at the
        // resting position first.
        cachedTransform.localPosition = new Vector3(0, 1600, cachedTransform.localPosition.z);

        m_SelectedWorldZone = FindClosestZone();
        m_SelectedWorld = (int)(m_SelectedWorldZone.location);

		cachedTitle.cachedRenderer.enabled = true;
		
		cachedBG.cachedRenderer.enabled = true;
		
		cachedMenuButton.cachedRenderer.enabled = true;
        cachedSoundButton.cachedRenderer.enabled = true;
		cachedLeftButton.cachedRenderer.enabled = true;
		cachedRightButton.cachedRenderer.enabled = true;
		
		CustomAnimation[] anims = GetComponentsInChildren<CustomAnimation>();
		
		foreach(CustomAnimation anim in anims)
		{
			anim.enabled = true;
		}
		
		foreach (tk2dSprite cloud in cachedClouds)
		{
			cloud.cachedRenderer.enabled = true;
		}

        foreach (WorldZone wZone in cachedZones)
        {
            wZone.cachedSprite.cachedRenderer.enabled = true;

            Move[] moves = wZone.GetComponents<Move>();

            foreach (Move move in moves)
            {
                if (move.animID != 0)
                {
                    move.enabled = false;
                }
            }
        }

        float t = 0.0f;
        float duration = 1.0f;

        while (t < duration)
        {
            t += Time.deltaTime;
            if (t > duration) t = duration;

            // The bounce ease runs y from 1600 to 0. Because t is clamped to the duration, the
            // last frame lands exactly on 0.
            cachedTransform.localPosition = new Vector3(cachedTransform.localPosition.x, tk2dEasing.Ease(EasingDirection.Out, EasingType.Bounce, 1600, 0, t / duration), cachedTransform.localPosition.z);

            yield return 0;
        }

        // Started only after the drop, so the move target is measured with the map at its resting
        // place.
        StartCoroutine(coMoveToZone(m_SelectedWorldZone, 0.001f));

        cachedMagnifyingGlass.enabled = true;
        // Alpha is zeroed before the renderer is enabled, so the glass never shows at full opacity
        // for a frame before its fade starts.
        cachedMagnifyingGlass.color = new Color(cachedMagnifyingGlass.color.r, cachedMagnifyingGlass.color.g, cachedMagnifyingGlass.color.b, 0.0f);
        cachedMagnifyingGlass.cachedRenderer.enabled = true;
        
        cachedMagFadeMid.enabled = true;
        cachedMagFadeMid.color = new Color(cachedMagFadeMid.color.r, cachedMagFadeMid.color.g, cachedMagFadeMid.color.b, 0.0f);
        cachedMagFadeMid.cachedRenderer.enabled = true;
        foreach (FourVertexGradient mF in cachedMagFades)
        {
            mF.color1 = new Color(mF.color1.r, mF.color1.g, mF.color1.b, 0.0f);
            mF.cachedRenderer.enabled = true;
        }

        // A locked zone never shows the play button during the entrance, and below it also never
        // gets the button enabled.
        if (!m_SelectedWorldZone.isLocked)
        {
            cachedPlayButton.cachedSprite.color = new Color(cachedPlayButton.cachedSprite.color.r, cachedPlayButton.cachedSprite.color.g, cachedPlayButton.cachedSprite.color.b, 0.0f);
            cachedPlayButton.cachedRenderer.enabled = true;
        }

        cachedInfoBack.color = new Color(cachedInfoBack.color.r, cachedInfoBack.color.g, cachedInfoBack.color.b, 0.0f);
        cachedInfoLock.color = new Color(cachedInfoLock.color.r, cachedInfoLock.color.g, cachedInfoLock.color.b, 0.0f);
        // The padlock shows the locked or unlocked sprite according to the selected zone. The id
        // values come from Start.
        cachedInfoLock.spriteId = ((m_SelectedWorldZone.isLocked) ? m_LockedPadlockSpriteId : m_UnlockedPadlockSpriteId);
        cachedInfoTitle.color = new Color(cachedInfoTitle.color.r, cachedInfoTitle.color.g, cachedInfoTitle.color.b, 0.0f);
        // The title reads as "Zone N: Name", where N is the location's integer value. For example,
        // a zone with value 2 yields "Zone 2: " followed by its name.
        switch (m_SelectedWorldZone.location)
        {
            case WorldLocation.Europe:
                cachedInfoTitle.text = "Zone " + (int)(m_SelectedWorldZone.location) + ": Europe";
                break;
            case WorldLocation.Asia:
                cachedInfoTitle.text = "Zone " + (int)(m_SelectedWorldZone.location) + ": Asia";
                break;
            case WorldLocation.Africa:
                cachedInfoTitle.text = "Zone " + (int)(m_SelectedWorldZone.location) + ": Africa";
                break;
            case WorldLocation.NorthAmerica:
                cachedInfoTitle.text = "Zone " + (int)(m_SelectedWorldZone.location) + ": North America";
                break;
            case WorldLocation.SouthAmerica:
                cachedInfoTitle.text = "Zone " + (int)(m_SelectedWorldZone.location) + ": South America";
                break;
        }
        // A text mesh change appears only after Commit rebuilds it. The same call follows every
        // later text or colour change.
        cachedInfoTitle.Commit();

        cachedInfoBack.cachedRenderer.enabled = true;
        cachedInfoLock.cachedRenderer.enabled = true;
        cachedInfoTitle.cachedRenderer.enabled = true;

        t = 0.0f;
        duration = 0.5f;

        while (t < duration)
        {
            t += Time.deltaTime;
            if (t > duration) t = duration;

            cachedMagnifyingGlass.color = new Color(cachedMagnifyingGlass.color.r, cachedMagnifyingGlass.color.g, cachedMagnifyingGlass.color.b, tk2dEasing.Ease(0, 1, t / duration));

            // The lens fade pieces stop at 0.375 alpha, so the map stays partly visible through
            // the lens rim.
            float alpha = tk2dEasing.Ease(0.0f, 0.375f, t / duration);

            cachedMagFadeMid.color = new Color(cachedMagFadeMid.color.r, cachedMagFadeMid.color.g, cachedMagFadeMid.color.b, alpha);
            foreach (FourVertexGradient mF in cachedMagFades)
            {
                mF.color1 = new Color(mF.color1.r, mF.color1.g, mF.color1.b, alpha);
            }

            if (!m_SelectedWorldZone.isLocked)
            {
                // The lerp argument is negative for the first half and clamps to 0, so the button
                // fades in only during the second half. For example, at t = 0.375 it is (0.375 -
                // 0.25) / 0.25 = 0.5 alpha.
                cachedPlayButton.cachedSprite.color = new Color(cachedPlayButton.cachedSprite.color.r, cachedPlayButton.cachedSprite.color.g, cachedPlayButton.cachedSprite.color.b, Mathf.Lerp(0.0f, 1.0f, (t - duration / 2.0f) / (duration / 2.0f)));
            }

            cachedInfoBack.color = new Color(cachedInfoBack.color.r, cachedInfoBack.color.g, cachedInfoBack.color.b, Mathf.Lerp(0.0f, 1.0f, (t - duration / 2.0f) / (duration / 2.0f)));
            cachedInfoLock.color = new Color(cachedInfoLock.color.r, cachedInfoLock.color.g, cachedInfoLock.color.b, Mathf.Lerp(0.0f, 1.0f, (t - duration / 2.0f) / (duration / 2.0f)));
            cachedInfoTitle.color = new Color(cachedInfoTitle.color.r, cachedInfoTitle.color.g, cachedInfoTitle.color.b, Mathf.Lerp(0.0f, 1.0f, (t - duration / 2.0f) / (duration / 2.0f)));
            cachedInfoTitle.Commit();

            yield return 0;
        }

        // Input is enabled only after both animations finish, so no press can start a move or exit
        // mid-entrance.
        cachedMenuButton.enabled = true;
        cachedSoundButton.enabled = true;
        cachedLeftButton.enabled = true;
        cachedRightButton.enabled = true;

        if (!m_SelectedWorldZone.isLocked)
        {
            cachedPlayButton.enabled = true;
        }
	}

    // Back to the main menu
    private void MenuPressed(tk2dButton sender)
    {
        StartCoroutine(coReturnToMainMenu());
    }

    /// <summary>
    /// Disables all buttons and covers the screen with the menu transition. It then loads the main
    /// menu additively, shows it, destroys this level select root, and uncovers the screen. The
    /// order matters: the new menu is visible before the cover lifts.
    /// </summary>
    IEnumerator coReturnToMainMenu()
    {
        m_LeavingScene = true;

        cachedPlayButton.enabled = false;
        cachedMenuButton.enabled = false;
        cachedSoundButton.enabled = false;
        cachedLeftButton.enabled = false;
        cachedRightButton.enabled = false;

        // Waits for the transition's cover-in animation to finish before any loading starts.
        yield return StartCoroutine(GameObject.Find("MenuTransition").GetComponent<MenuTransition>().coAnimIn(true));

        // The additive load keeps the transition object alive; yielding the async operation
        // resumes only after the scene is loaded.
        yield return Application.LoadLevelAdditiveAsync("MainMenuScene");

        GameObject.Find("MainMenuScene/MainMenu").GetComponent<MainMenu>().AppearAndEnable();

        Destroy(GameObject.Find("LevelSelect"));

        GameObject.Find("MenuTransition").GetComponent<MenuTransition>().AnimOut(true);
    }

    /// <summary>
    /// Leaves by fading the glass and info box, then dropping the map off screen with growing
    /// speed, then hiding everything and pushing the root back 50 units in z.
    /// </summary>
    IEnumerator coAnimToMenu()
    {
        m_LeavingScene = true;

        cachedMenuButton.enabled = false;
        cachedSoundButton.enabled = false;
        cachedLeftButton.enabled = false;
        cachedRightButton.enabled = false;
        cachedPlayButton.enabled = false;
        
        // The current alphas are captured because Update may have left the info box partly faded.
        // Fading from them avoids a jump to full opacity.
        float[] boxStartAlphas = {cachedPlayButton.cachedSprite.color.a, cachedInfoBack.color.a, cachedInfoLock.color.a, cachedInfoTitle.color.a};

        float t = 0.0f;
        float duration = 0.5f;

        while (t < duration)
        {
            t += Time.deltaTime;
            if (t > duration) t = duration;

            cachedMagnifyingGlass.color = new Color(cachedMagnifyingGlass.color.r, cachedMagnifyingGlass.color.g, cachedMagnifyingGlass.color.b, tk2dEasing.Ease(1, 0, t / duration));
            
            float alpha = tk2dEasing.Ease(0.375f, 0, t / duration);
            cachedMagFadeMid.color = new Color(cachedMagFadeMid.color.r, cachedMagFadeMid.color.g, cachedMagFadeMid.color.b, alpha);
            foreach (FourVertexGradient mF in cachedMagFades)
            {
                mF.color1 = new Color(mF.color1.r, mF.color1.g, mF.color1.b, alpha);
            }

            cachedPlayButton.cachedSprite.color = new Color(cachedPlayButton.cachedSprite.color.r, cachedPlayButton.cachedSprite.color.g, cachedPlayButton.cachedSprite.color.b, tk2dEasing.Ease(boxStartAlphas[0], 0.0f, t / duration));
            cachedInfoBack.color = new Color(cachedInfoBack.color.r, cachedInfoBack.color.g, cachedInfoBack.color.b, tk2dEasing.Ease(boxStartAlphas[1], 0.0f, t / duration));
            cachedInfoLock.color = new Color(cachedInfoLock.color.r, cachedInfoLock.color.g, cachedInfoLock.color.b, tk2dEasing.Ease(boxStartAlphas[2], 0.0f, t / duration));
            cachedInfoTitle.color = new Color(cachedInfoTitle.color.r, cachedInfoTitle.color.g, cachedInfoTitle.color.b, tk2dEasing.Ease(boxStartAlphas[3], 0.0f, t / duration));
            cachedInfoTitle.Commit();

            yield return 0;
        }
        
        cachedMagnifyingGlass.cachedRenderer.enabled = false;
        
        cachedMagFadeMid.cachedRenderer.enabled = false;
        foreach (FourVertexGradient mF in cachedMagFades)
        {
            mF.cachedRenderer.enabled = false;
        }

        cachedPlayButton.cachedRenderer.enabled = false;
        cachedInfoBack.cachedRenderer.enabled = false;
        cachedInfoLock.cachedRenderer.enabled = false;
        cachedInfoTitle.cachedRenderer.enabled = false;

        float fallSpeed = 50.0f;
        float fallVel = 100.0f;

        // Each frame the speed grows by 100 and the drop is speed times deltaTime. At 60 fps the
        // first frame falls 150 / 60 = 2.5 units, and the next falls 250 / 60, about 4.2.
        while (m_Transform.position.y > -1600)
        {
            fallSpeed += fallVel;

            cachedTransform.position -= new Vector3(0, fallSpeed / (1.0f / Time.deltaTime), 0);

            yield return 0;
        }

        cachedTitle.cachedRenderer.enabled = false;

        cachedBG.cachedRenderer.enabled = false;

        cachedMenuButton.cachedRenderer.enabled = false;
        cachedSoundButton.cachedRenderer.enabled = false;
        cachedLeftButton.cachedRenderer.enabled = false;
        cachedRightButton.cachedRenderer.enabled = false;

        CustomAnimation [] anims = GetComponentsInChildren<CustomAnimation>();

        foreach(CustomAnimation anim in anims)
        {
            anim.enabled = false;
        }

        foreach (tk2dSprite cloud in cachedClouds)
        {
            cloud.cachedRenderer.enabled = false;
        }

        foreach (WorldZone wZone in cachedZones)
        {
            wZone.cachedSprite.cachedRenderer.enabled = false;
        }

        // Moved back 50 units in z once hidden, so that it sits behind whatever is drawn next at
        // the same place.
        cachedTransform.localPosition = new Vector3(cachedTransform.localPosition.x, cachedTransform.localPosition.y, cachedTransform.localPosition.z + 50.0f);
    }

	/// <summary>
	/// Steps the selection one zone down, wrapping from 1 to 5, and glides the glass there over
	/// half a second. If nothing was selected yet, it selects the nearest zone instead of stepping.
	/// </summary>
	public void LeftPressed(tk2dButton sender)
	{
		if(m_SelectedWorld == -1)
		{
			m_SelectedWorldZone = FindClosestZone();
			m_SelectedWorld = (int)(m_SelectedWorldZone.location);
		}
		else
		{
			// The wrap works like this: 3 becomes 2, and 1 becomes 5 because 0 is not a valid
			// zone.
			m_SelectedWorld = ((m_SelectedWorld - 1) <= 0) ? 5 : (m_SelectedWorld - 1);
			m_SelectedWorldZone = ZoneWithLocation((WorldLocation)m_SelectedWorld);
		}
		
		// Flags any running move so that it stops at its next step and does not fight the new move
		// over the glass position.
		if(m_IsMovingToZone)
		{
			m_IsMovingToZone = false;
			m_CancelMove = true;
			StopCoroutine("coMoveToZone");
		}
		
		StartCoroutine(coMoveToZone(m_SelectedWorldZone, 0.5f));
	}

	/// <summary>
	/// Mirror of LeftPressed, stepping one zone up. Here 5 wraps to 1 and 2 becomes 3.
	/// </summary>
	public void RightPressed(tk2dButton sender)
	{
		if(m_SelectedWorld == -1)
		{	
			m_SelectedWorldZone = FindClosestZone();	
			m_SelectedWorld = (int)(m_SelectedWorldZone.location);
		}
		else
		{
			m_SelectedWorld = ((m_SelectedWorld + 1) >= 6) ? 1 : (m_SelectedWorld + 1);
			m_SelectedWorldZone = ZoneWithLocation((WorldLocation)m_SelectedWorld);
		}
		
		if(m_IsMovingToZone)
		{
			m_IsMovingToZone = false;
			m_CancelMove = true;
		}
		
		StartCoroutine(coMoveToZone(m_SelectedWorldZone, 0.5f));
	}

	private void PlayPressed(tk2dButton sender)
	{
		// Opens whichever zone number is selected at press time, not the zone under the glass.
		StartCoroutine(coSwapZone(true, (WorldLocation)m_SelectedWorld));
	}

    /// <summary>
    /// Covers the screen, additively loads the level select scene for the given location, and hands
    /// it the location through AppearAndEnable. It then destroys this level select root and
    /// uncovers the screen. The toZone argument is not read in this method.
    /// </summary>
    public IEnumerator coSwapZone(bool toZone, WorldLocation location)
    {
        m_LeavingScene = true;

        cachedPlayButton.enabled = false;
        cachedMenuButton.enabled = false;
        cachedSoundButton.enabled = false;
        cachedLeftButton.enabled = false;
        cachedRightButton.enabled = false;

        yield return StartCoroutine(GameObject.Find("MenuTransition").GetComponent<MenuTransition>().coAnimIn(false));

        GameObject levelSelectZone = null;
        // Europe, South America and Africa load the scene named LevelSelectZoneEurope. North
        // America loads LevelSelectZoneUSA, and Asia loads LevelSelectZoneChina. Any other value
        // loads nothing and leaves levelSelectZone null.
        switch(location)
        {
            case WorldLocation.Europe:
            case WorldLocation.SouthAmerica:
                yield return Application.LoadLevelAdditiveAsync("LevelSelectZoneEurope");
                levelSelectZone = GameObject.Find("LevelSelectZoneEurope");
                break;
            case WorldLocation.NorthAmerica:
                yield return Application.LoadLevelAdditiveAsync("LevelSelectZoneUSA");
                levelSelectZone = GameObject.Find("LevelSelectZoneUSA");
                break;
            case WorldLocation.Asia:
                yield return Application.LoadLevelAdditiveAsync("LevelSelectZoneChina");
                levelSelectZone = GameObject.Find("LevelSelectZoneChina");
                break;
            case WorldLocation.Africa:
                yield return Application.LoadLevelAdditiveAsync("LevelSelectZoneEurope");
                levelSelectZone = GameObject.Find("LevelSelectZoneEurope");
                Debug.Log("AFRICA");
                break;
        }

        // Skipped when the scene root was not found by name, so a missing root does not throw, and
        // the transition still completes.
        if(levelSelectZone != null)
        {
            levelSelectZone.GetComponent<LevelSelectZone>().AppearAndEnable(location);
        }

        Destroy(GameObject.Find("LevelSelect"));

        GameObject.Find("MenuTransition").GetComponent<MenuTransition>().AnimOut(false);
	}

	/// <summary>
	/// Plays a cloud sweep across the screen. The hidden midpoint hides the Europe zone scene and
	/// shows the world map with the glass snapped to the nearest zone, then the clouds continue off
	/// the other side.
	/// </summary>
	public IEnumerator coReturnFromZone()
	{
		Transform cloudsTrans = cachedTransform.FindChild("ZoneTransition");

		Renderer[] renderers = cloudsTrans.GetComponentsInChildren<Renderer>();
		// Starts two screen widths to the left (-4500) and 10 units in front, so the clouds cover
		// the view when they reach -1350.
		cloudsTrans.localPosition = new Vector3(-2250 * 2, 0, -10);
		
		foreach(Renderer renderer in renderers)
		{
			renderer.enabled = true;
        }

        float t = 0.0f;
        float duration = 0.515f;

		while(t < duration)
		{
			t += Time.deltaTime;
			if(t > duration) t = duration;
			
            // First leg runs from x = -4500 to -1350 over 0.515 s. The second leg, below, runs
            // from -1350 to 2000 over 0.485 s, so the whole sweep takes one second.
            cloudsTrans.localPosition = new Vector3(tk2dEasing.Ease(-2250 * 2, -1350, t / duration), cloudsTrans.localPosition.y, cloudsTrans.localPosition.z);
			
			yield return 0;
		}
		
		// Only the root named LevelSelectZoneEurope is looked up, and it is hidden as Europe.
		GameObject levelSelectZone = GameObject.Find("LevelSelectZoneEurope");
		if(levelSelectZone != null)
		{
			levelSelectZone.GetComponent<LevelSelectZone>().DisappearAndDisable(WorldLocation.Europe);
		}

		// Done while the clouds cover the view, so the swap of visible scenes cannot be seen.
		AppearAndEnable();

        m_SelectedWorldZone = FindClosestZone();
        m_SelectedWorld = (int)(m_SelectedWorldZone.location);
        // A duration of 0.01 snaps the glass onto the zone within a frame or two, before the
        // clouds clear.
        StartCoroutine(coMoveToZone(m_SelectedWorldZone, 0.01f));
		
        t = 0.0f;
        duration = 0.485f;
		while(t < duration)
		{
			t += Time.deltaTime;
			if(t > duration) t = duration;
			
            cloudsTrans.localPosition = new Vector3(tk2dEasing.Ease(-1350, 2000, t / duration), cloudsTrans.localPosition.y, cloudsTrans.localPosition.z);
            	
			yield return 0;
		}
	}

	/// <summary>
	/// Returns the zone whose position is nearest to its lens centre reference. Zones with location
	/// value 0 are never chosen, and the result is null when no other zone exists.
	/// </summary>
	private WorldZone FindClosestZone()
	{
		WorldZone closestZone = null;
		float closestDis = float.MaxValue;
		
		foreach(WorldZone zone in m_Zones)
		{
			// A vector dotted with itself gives its squared length. Comparing squared distances
			// picks the same nearest zone without a square root.
			Vector2 posAdjust = zone.cachedTransform.position - zone.magGlass.position;
			float dis = Mathf.Abs(Vector2.Dot(posAdjust, posAdjust));
			if((int)(zone.location) == 0)
			{
				continue;
			}
			else if(dis < closestDis)
			{
				closestDis = dis;
				closestZone = zone;
			}
		}
		
		return closestZone;
	}

	/// <summary>
	/// Linear search that returns the first zone whose location equals the argument, or null if
	/// none matches.
	/// </summary>
	private WorldZone ZoneWithLocation(WorldLocation location)
	{
		foreach(WorldZone zone in m_Zones)
		{
			if(zone.location.Equals(location)) return zone;
		}
		
		return null;
	}
	
	/**
	 *	Makes the magnifying glass go to the selected zone/level
	 */
	private IEnumerator coMoveToZone(WorldZone zone, float duration)
	{
		// A null zone makes the coroutine end at once without touching the glass or the move
		// flags.
		if(zone != null)
		{
			// Waits one frame first, giving a move cancelled in the same frame a chance to see
			// m_CancelMove and clear it before this move starts its steps.
			yield return 0;
			
			m_TargetedWorldZone = zone;
			// Enabled for unlocked zones, although Update sets this again every frame from the
			// selected zone.
			cachedPlayButton.enabled = !(zone.isLocked);
			
			m_IsMovingToZone = true;
			
			// For an orthographic camera, aspect times orthographicSize is half the visible width
			// in world units.
			float screenWidth = (sceneCamera.aspect * sceneCamera.orthographicSize);
			float worldStartX = cachedWorld.position.x;
			float worldEndX = worldStartX;
			
			Vector2 startPos = cachedMagnifyingGlass.cachedTransform.position;
			Vector2 endPos = Vector2.zero;
			
			bool endOffRight = false;
			bool endOffLeft = false;
			
			float endX = 0.0f;
			
			float startRot = cachedMagnifyingGlass.cachedTransform.localRotation.eulerAngles.z;
			float endRot = 0.0f;

			// If the zone sits within a third of the glass width of a side border, the glass stops
			// at that border and the world scrolls instead.
			if(zone.cachedTransform.position.x + (cachedMagnifyingGlass.size.x / 3.0f) > s_RightBorder)
			{
				endX = s_RightBorder;
				endOffRight = true;
			}
			else if(zone.cachedTransform.position.x - (cachedMagnifyingGlass.size.x / 3.0f) < s_LeftBorder)
			{
				endX = s_LeftBorder;
				endOffLeft = true;
			}
			else
			{
				// This places the glass so that the lens centre, and not the glass origin, lands
				// on the zone.
				endX = zone.cachedTransform.position.x - (zone.magGlass.position.x - cachedMagnifyingGlass.cachedTransform.position.x);
			}
			
			// The tilt runs from +45 degrees at the left edge to -45 at the right edge. At x = -w
			// it is 45, at 0 it is 0, and at +w it is -45.
			endRot = -45.0f + 90 * (1.0f - ((endX + screenWidth) / (screenWidth * 2)));
			// The glass is turned to its final tilt here because the lens centre's position
			// depends on the glass rotation. The end position below is then measured as it will be
			// at the end.
			cachedMagnifyingGlass.cachedTransform.localRotation = Quaternion.Euler(0, 0, endRot);
			
			endPos = new Vector2(zone.cachedTransform.position.x - (zone.magGlass.position.x - cachedMagnifyingGlass.cachedTransform.position.x), 
			                     zone.cachedTransform.position.y - (zone.magGlass.position.y - cachedMagnifyingGlass.cachedTransform.position.y));
			
			// The world moves by the x the glass cannot cover. For example, a wanted x of 900 with
			// endX 750 shifts the world 150 to the left, and the glass stops at 750.
			if(endOffLeft || endOffRight)
			{
				worldEndX = worldStartX - (endPos.x - endX);
				endPos = new Vector2(endX, endPos.y);
			}
			
			// The start tilt is restored, so the animation below turns the glass from where it
			// actually was.
			cachedMagnifyingGlass.cachedTransform.localRotation = Quaternion.Euler(0, 0, startRot);
			
			float t = 0.0f;
			while(t < (duration))
			{
				// Stops mid-way when a newer move has flagged this one. The glass and world are
				// left wherever they reached.
				if(m_CancelMove) break;
				t += Time.deltaTime;
				if(t > (duration)) t = (duration);
				
				if(endOffLeft || endOffRight)
				{
					cachedWorld.position = new Vector3(Mathf.Lerp(worldStartX, worldEndX, t / duration), cachedWorld.position.y, cachedWorld.position.z);
				}
				cachedMagnifyingGlass.cachedTransform.position = new Vector3(Mathf.Lerp(startPos.x, endPos.x, t / duration), Mathf.Lerp(startPos.y, endPos.y, t / duration), cachedMagnifyingGlass.cachedTransform.position.z);
				cachedMagnifyingGlass.cachedTransform.localRotation = Quaternion.Lerp(Quaternion.Euler(0, 0, startRot), Quaternion.Euler(0, 0, endRot), t / duration);
				
				yield return 0;
			}
			
			// A finished move clears the moving flag. A cancelled one only consumes the cancel
			// flag, leaving the moving flag to the newer move.
			if(!m_CancelMove)
			{
				m_IsMovingToZone = false;
			}
			else
			{
				m_CancelMove = false;
			}
		}
	}
	
	// Moves the magnifying glass based on mouse drag
	private IEnumerator coHandleDragMagGlass()
	{
		// Get the Screen Width so we can rotate the magnifying glass
		float screenWidth = sceneCamera.aspect * sceneCamera.orthographicSize;
		
		// While we're holding the mouse button, move the magnifying glass
		while(Input.GetMouseButton(0))
		{
			// Runs while the left mouse button is held, converting the pointer to world space each
			// frame.
			Vector2 currPos = sceneCamera.ScreenToWorldPoint(Input.mousePosition);
				
			// The glass closes half the gap to the pointer each frame, clamped to the side
			// borders. For example, from x 0 toward a pointer at 400, it moves to 200.
			float xPos = (Mathf.Lerp(cachedMagnifyingGlass.cachedTransform.localPosition.x, currPos.x, 0.5f) <= s_LeftBorder) ? s_LeftBorder : ((Mathf.Lerp(cachedMagnifyingGlass.cachedTransform.localPosition.x, currPos.x, 0.5f) >= s_RightBorder) ? s_RightBorder : Mathf.Lerp(cachedMagnifyingGlass.cachedTransform.localPosition.x, currPos.x, 0.5f));
			// Aims 250 units below the pointer, so the lens sits under the finger or cursor,
			// clamped between -740 and 240.
			float yPos = (Mathf.Lerp(cachedMagnifyingGlass.cachedTransform.localPosition.y, currPos.y - 250, 0.5f) <= s_BotBorder) ? s_BotBorder : ((Mathf.Lerp(cachedMagnifyingGlass.cachedTransform.localPosition.y, currPos.y - 250, 0.5f) >= s_TopBorder) ? s_TopBorder : Mathf.Lerp(cachedMagnifyingGlass.cachedTransform.localPosition.y, currPos.y - 250, 0.5f));
			cachedMagnifyingGlass.cachedTransform.localPosition = new Vector3(xPos, yPos, cachedMagnifyingGlass.cachedTransform.localPosition.z);
			
			// Same edge tilt mapping as coMoveToZone, but applied halfway each frame, so the tilt
			// eases toward the target.
			float rot = (-45.0f + 90 * (1.0f - ((cachedMagnifyingGlass.cachedTransform.localPosition.x + screenWidth) / (screenWidth * 2))));
			cachedMagnifyingGlass.cachedTransform.localRotation = Quaternion.Lerp(
				cachedMagnifyingGlass.cachedTransform.localRotation, 
				Quaternion.Euler(0, 0, rot), 
				0.5f);
			
			// Holding the glass on a border scrolls the world. At 60 fps the step is half of 1000
			// / 60, about 8.3 units per frame, capped at the world limits.
			if(xPos <= s_LeftBorder)
			{
				float worldX = Mathf.Lerp(cachedWorld.localPosition.x, cachedWorld.localPosition.x + m_WorldMoveSpeed / (1.0f / Time.deltaTime), 0.5f) >= s_WorldLeftBorder ? s_WorldLeftBorder : Mathf.Lerp(cachedWorld.localPosition.x, cachedWorld.localPosition.x + m_WorldMoveSpeed / (1.0f / Time.deltaTime), 0.5f);
				cachedWorld.localPosition = new Vector3(worldX, cachedWorld.localPosition.y, cachedWorld.localPosition.z);
			}
			else if(xPos >= s_RightBorder)
			{
				float worldX = Mathf.Lerp(cachedWorld.localPosition.x, cachedWorld.localPosition.x - m_WorldMoveSpeed / (1.0f / Time.deltaTime), 0.5f) <= s_WorldRightBorder ? s_WorldRightBorder : Mathf.Lerp(cachedWorld.localPosition.x, cachedWorld.localPosition.x - m_WorldMoveSpeed / (1.0f / Time.deltaTime), 0.5f);
				cachedWorld.localPosition = new Vector3(worldX, cachedWorld.localPosition.y, cachedWorld.localPosition.z);
			}
			
			// The nearest zone updates continuously while dragging, so the info box in Update
			// follows the lens during the drag.
			m_SelectedWorldZone = FindClosestZone();
			
			yield return 0;
		}
		
		// On release the selection becomes the last nearest zone, and the glass glides onto it
		// over half a second.
		m_SelectedWorld = (int)(m_SelectedWorldZone.location);
		StartCoroutine(coMoveToZone(m_SelectedWorldZone, 0.5f));
	}

	/// <summary>
	/// Each frame it keeps the play button's enabled state in line with the selection's lock state
	/// and starts a drag on a fresh click. It also fades the info box and play button by the lens's
	/// squared distance to the selected zone.
	/// </summary>
	void Update()
	{
		m_TargetedWorldZone = m_SelectedWorldZone;
		// Being in the middle of an exit always disables the play button, whatever the zone's lock
		// state.
		cachedPlayButton.enabled = !(m_SelectedWorldZone.isLocked) && !m_LeavingScene;
		
		// New drag movement system
		// Gets the world position of the mouse click
		// Checks to make sure the mouse doesn't click the buttons
		if(Input.GetMouseButtonDown(0) && !m_LeavingScene)
		{
			Vector3 mousePos = sceneCamera.ScreenToWorldPoint(Input.mousePosition);
			
			// Clicks that land on any of the four fixed buttons are left to those buttons and do
			// not start a drag.
			if(!cachedLeftButton.Contains(mousePos) && !cachedRightButton.Contains(mousePos) && !cachedMenuButton.Contains(mousePos) && !cachedSoundButton.Contains(mousePos))
			{
				// A click on an enabled play button is also left alone, while the same spot starts
				// a drag if the button is disabled.
				if(!cachedPlayButton.enabled || (cachedPlayButton.enabled && !cachedPlayButton.Contains(mousePos)))
				{
					StartCoroutine(coHandleDragMagGlass());
				}
				
			}
			
		}
		
		if(m_SelectedWorldZone == null) Debug.Log("NULL");
		
		if(m_SelectedWorldZone != null)
		{
			Vector2 posAdjust = m_SelectedWorldZone.cachedTransform.position - cachedMagFadeMid.cachedTransform.position;
			float dis = Mathf.Abs(Vector2.Dot(posAdjust, posAdjust));
			
			// Within a squared distance of 100000, about 316 units, the info box is shown.
			if(dis < 100000) // This number is the square distance from the selected world
			{	
				// The box is rebuilt only when the selected location changes. The zero enum value
				// is never selected, so the first selection always counts as a change.
				if(m_SelectedWorldZone.location != m_LastLocation)
				{
					m_LastLocation = m_SelectedWorldZone.location;
					m_TargetedWorldZone = null;

                    cachedInfoLock.spriteId = ((m_SelectedWorldZone.isLocked) ? m_LockedPadlockSpriteId : m_UnlockedPadlockSpriteId);
					
					cachedPlayButton.color = new Color(cachedPlayButton.color.r, cachedPlayButton.color.g, cachedPlayButton.color.b, 0.0f);
					
					switch(m_SelectedWorldZone.location)
					{
						case WorldLocation.Europe:
							cachedInfoTitle.text = "Zone " + (int)m_SelectedWorldZone.location + ": Europe";
							break;
						case WorldLocation.Asia:
							cachedInfoTitle.text = "Zone " + (int)m_SelectedWorldZone.location + ": Asia";
							break;
						case WorldLocation.Africa:
							cachedInfoTitle.text = "Zone " + (int)m_SelectedWorldZone.location + ": Africa";
							break;
						case WorldLocation.NorthAmerica:
							cachedInfoTitle.text = "Zone " + (int)m_SelectedWorldZone.location + ": North America";
							break;
						case WorldLocation.SouthAmerica:
							cachedInfoTitle.text = "Zone " + (int)m_SelectedWorldZone.location + ": South America";
							break;
					}
					cachedInfoTitle.Commit();
					
					// The backing is sized from the rebuilt title. A title 300 units wide gives a
					// backing of 250, placed at x = -250, with the padlock at 210.
					cachedInfoBack.dimensions = new Vector2(cachedInfoTitle.size.x / 2 + 100, cachedInfoBack.dimensions.y);
					
					cachedInfoBack.cachedTransform.localPosition = new Vector3(-cachedInfoBack.dimensions.x, cachedInfoBack.cachedTransform.localPosition.y, cachedInfoBack.cachedTransform.localPosition.z);
					
					cachedInfoLock.cachedTransform.localPosition = new Vector3(cachedInfoBack.dimensions.x - 40, cachedInfoLock.cachedTransform.localPosition.y, cachedInfoLock.cachedTransform.localPosition.z);
				}
				
				// Locked zones hide the play button entirely instead of fading it.
				cachedPlayButton.cachedRenderer.enabled = !(m_SelectedWorldZone.isLocked);
				
				// Alpha falls linearly with squared distance, so a distance of 25000 gives 0.75,
				// and the edge of the range gives 0.
				float alpha = (1.0f - dis / 100000.0f);

				if(cachedPlayButton.cachedRenderer.enabled == true)
				{
					cachedPlayButton.color = new Color(cachedPlayButton.color.r, cachedPlayButton.color.g, cachedPlayButton.color.b, alpha);
				}
			
				cachedInfoBack.color = new Color(cachedInfoBack.color.r, cachedInfoBack.color.g, cachedInfoBack.color.b, alpha);
				cachedInfoLock.color = new Color(cachedInfoLock.color.r, cachedInfoLock.color.g, cachedInfoLock.color.b, alpha);
				cachedInfoTitle.color = new Color(cachedInfoTitle.color.r, cachedInfoTitle.color.g, cachedInfoTitle.color.b, alpha);
				cachedInfoTitle.Commit();
			}
			else if(cachedInfoBack.color.a > 0)
			{
				// Once the lens leaves the range, the box and button are zeroed a single time;
				// later frames skip this because the backing alpha is already 0.
				cachedPlayButton.color = new Color(cachedPlayButton.color.r, cachedPlayButton.color.g, cachedPlayButton.color.b, 0.0f);
				
				cachedInfoBack.color = new Color(cachedInfoBack.color.r, cachedInfoBack.color.g, cachedInfoBack.color.b, 0.0f);
				cachedInfoLock.color = new Color(cachedInfoLock.color.r, cachedInfoLock.color.g, cachedInfoLock.color.b, 0.0f);
				cachedInfoTitle.color = new Color(cachedInfoTitle.color.r, cachedInfoTitle.color.g, cachedInfoTitle.color.b, 0.0f);
				cachedInfoTitle.Commit();
			}
			else if(m_TargetedWorldZone != null)
			{
				m_SelectedWorldZone = m_TargetedWorldZone;
			}
		}
	}

	/// <summary>
	/// Caches the component's transform on first read. Every child lookup below starts from it.
	/// </summary>
	public Transform cachedTransform
	{
		get
		{
			if(m_Transform == null)
			{
				m_Transform = transform;
			}
				
			return m_Transform;
		}
	}
	
	/// <summary>
	/// Exposes the selected zone number for reading and writing. Setting it does not move the glass
	/// or change m_SelectedWorldZone.
	/// </summary>
	public int selectedWorld
	{
		get {return m_SelectedWorld;}
		set {m_SelectedWorld = value;}
	}
	
	public tk2dSprite cachedMagnifyingGlass
	{
		get
		{
			if(m_MagnifyingGlass == null)
			{
				// The magnifying glass is a direct child named MagnifyingGlass, and the lens fade
				// pieces are found under it.
				m_MagnifyingGlass = cachedTransform.FindChild("MagnifyingGlass").GetComponent<tk2dSprite>();
			}
			
			return m_MagnifyingGlass;
		}
	}
	public tk2dSprite cachedMagFadeMid
	{
		get
		{
			if(m_MagFadeMid == null)
			{
				// The lens centre sprite lives under the glass, so it moves and rotates with it.
				// Zone distances are measured to this object.
				m_MagFadeMid = cachedMagnifyingGlass.cachedTransform.FindChild("MagFade/FadeMid").GetComponent<tk2dSprite>();
			}
			
			return m_MagFadeMid;
		}
	}
	public FourVertexGradient[] cachedMagFades
	{
		get
		{
			if(m_MagFades == null)
			{
				// Sixteen gradient pieces around the lens, all faded together, so array order does
				// not affect behaviour.
				m_MagFades = new FourVertexGradient[] {
					cachedMagnifyingGlass.cachedTransform.FindChild("MagFade/FadeBot").GetComponent<FourVertexGradient>(),
					cachedMagnifyingGlass.cachedTransform.FindChild("MagFade/FadeLeft").GetComponent<FourVertexGradient>(),
					cachedMagnifyingGlass.cachedTransform.FindChild("MagFade/FadeRight").GetComponent<FourVertexGradient>(),
					cachedMagnifyingGlass.cachedTransform.FindChild("MagFade/FadeTop").GetComponent<FourVertexGradient>(),
					
					cachedMagnifyingGlass.cachedTransform.FindChild("MagFade/FadeBotLeft1").GetComponent<FourVertexGradient>(),
					cachedMagnifyingGlass.cachedTransform.FindChild("MagFade/FadeBotLeft2").GetComponent<FourVertexGradient>(),
					cachedMagnifyingGlass.cachedTransform.FindChild("MagFade/FadeBotLeft3").GetComponent<FourVertexGradient>(),
					
					cachedMagnifyingGlass.cachedTransform.FindChild("MagFade/FadeBotRight1").GetComponent<FourVertexGradient>(),
					cachedMagnifyingGlass.cachedTransform.FindChild("MagFade/FadeBotRight2").GetComponent<FourVertexGradient>(),
					cachedMagnifyingGlass.cachedTransform.FindChild("MagFade/FadeBotRight3").GetComponent<FourVertexGradient>(),
					
					cachedMagnifyingGlass.cachedTransform.FindChild("MagFade/FadeTopLeft1").GetComponent<FourVertexGradient>(),
					cachedMagnifyingGlass.cachedTransform.FindChild("MagFade/FadeTopLeft2").GetComponent<FourVertexGradient>(),
					cachedMagnifyingGlass.cachedTransform.FindChild("MagFade/FadeTopLeft3").GetComponent<FourVertexGradient>(),
					
					cachedMagnifyingGlass.cachedTransform.FindChild("MagFade/FadeTopRight1").GetComponent<FourVertexGradient>(),
					cachedMagnifyingGlass.cachedTransform.FindChild("MagFade/FadeTopRight2").GetComponent<FourVertexGradient>(),
					cachedMagnifyingGlass.cachedTransform.FindChild("MagFade/FadeTopRight3").GetComponent<FourVertexGradient>()
				};
			}
			
			return m_MagFades;
		}
	}
	public Transform cachedWorld
	{
		get
		{
			if(m_World == null)
			{
				m_World = cachedTransform.FindChild("World");
			}
			
			return m_World;
		}
	}
	public tk2dSprite cachedTitle
	{
		get
		{
			if(m_Title == null)
			{
				m_Title = cachedTransform.FindChild("Title").GetComponent<tk2dSprite>();
			}
			
			return m_Title;
		}
	}
	public tk2dSprite cachedBG
	{
		get
		{
			if(m_BG == null)
			{
				m_BG = cachedWorld.FindChild("WorldBG").GetComponent<tk2dSprite>();
			}
			
			return m_BG;
		}
	}
	public tk2dButton cachedMenuButton
	{
		get
		{
			if(m_MenuButton == null)
			{
				m_MenuButton = cachedTransform.FindChild("MenuButtonTrans/MenuButton").GetComponent<tk2dButton>();
			}
			
			return m_MenuButton;
		}
	}
	public tk2dButton cachedPlayButton
	{
		get
		{
			if(m_PlayButton == null)
			{
				m_PlayButton = cachedTransform.FindChild("PlayButton").GetComponent<tk2dButton>();
			}
			
			return m_PlayButton;
		}
	}
    public tk2dButton cachedSoundButton {
        get {
            if (m_SoundButton == null) {
                m_SoundButton = cachedTransform.FindChild("SoundButtonTrans/SoundButton").GetComponent<tk2dButton>();
            }

            return m_SoundButton;
        }
    }
	public tk2dButton cachedLeftButton
	{
		get
		{
			if(m_LeftButton == null)
			{
				m_LeftButton = cachedTransform.FindChild("LeftButton").GetComponent<tk2dButton>();
			}
			
			return m_LeftButton;
		}
	}
	public tk2dButton cachedRightButton
	{
		get
		{
			if(m_RightButton == null)
			{
				m_RightButton = cachedTransform.FindChild("RightButton").GetComponent<tk2dButton>();
			}
			
			return m_RightButton;
		}
	}
	public tk2dSprite[] cachedClouds
	{
		get
		{
			if(m_Clouds == null)
			{
				// Exactly eight clouds are expected under the world. A missing name fails on
				// GetComponent the first time this is read.
				m_Clouds = new tk2dSprite[8] {
					cachedWorld.FindChild("Cloud1").GetComponent<tk2dSprite>(),
					cachedWorld.FindChild("Cloud2").GetComponent<tk2dSprite>(),
					cachedWorld.FindChild("Cloud3").GetComponent<tk2dSprite>(),
					cachedWorld.FindChild("Cloud4").GetComponent<tk2dSprite>(),
					cachedWorld.FindChild("Cloud5").GetComponent<tk2dSprite>(), 
					cachedWorld.FindChild("Cloud6").GetComponent<tk2dSprite>(),
					cachedWorld.FindChild("Cloud7").GetComponent<tk2dSprite>(), 
					cachedWorld.FindChild("Cloud8").GetComponent<tk2dSprite>()};
			}
			
			return m_Clouds;
		}
	}
	public WorldZone[] cachedZones
	{
		get
		{
			if(m_Zones == null)
			{
				// The order Lock1 to Lock5 is what the index i of m_UnlockedZones in Start refers
				// to.
				m_Zones = new WorldZone[5] {
					cachedWorld.FindChild("Lock1").GetComponent<WorldZone>(),
					cachedWorld.FindChild("Lock2").GetComponent<WorldZone>(),
					cachedWorld.FindChild("Lock3").GetComponent<WorldZone>(),
					cachedWorld.FindChild("Lock4").GetComponent<WorldZone>(),
					cachedWorld.FindChild("Lock5").GetComponent<WorldZone>()
				};
			}
			
			return m_Zones;
		}
	}
	public tk2dSlicedSprite cachedInfoBack
	{
		get
		{
			if(m_InfoBack == null)
			{
				// The backing, title and padlock all live under one Info child, and Update moves
				// them together.
				m_InfoBack = cachedTransform.FindChild("Info/InfoBacking").GetComponent<tk2dSlicedSprite>();
			}
			
			return m_InfoBack;
		}
	}
	public tk2dTextMesh cachedInfoTitle
	{
		get
		{
			if(m_InfoTitle == null)
			{
				m_InfoTitle = cachedTransform.FindChild("Info/InfoTitle").GetComponent<tk2dTextMesh>();
			}
			
			return m_InfoTitle;
		}
	}
	public tk2dSprite cachedInfoLock
	{
		get
		{
			if(m_InfoLock == null)
			{
				m_InfoLock = cachedTransform.FindChild("Info/InfoLock").GetComponent<tk2dSprite>();
			}
			
			return m_InfoLock;
		}
	}
}
