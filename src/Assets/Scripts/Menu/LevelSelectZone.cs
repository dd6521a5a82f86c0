/*
 * Drives a regional level-select screen: it shows one region's map and zone markers, lets the
 * player scroll the map with arrow buttons, and opens a details popup when a zone is pressed.
 * AppearAndEnable picks the region root, resets its background and calls SetupLocation, which
 * fills each ZoneArea from the current save with its unlock state, star rating and orb flags.
 * ZonePressed builds the popup from that ZoneArea and records m_SelectedLevel and
 * m_LastZonePressed. The close, play and confirmation handlers either hide the popup again or lead
 * through a confirmation panel into coPlayLevelPressed, which hands m_SelectedLevel to the loading
 * screen. Child objects are found lazily by hierarchy path and cached, and the sprite IDs are
 * static, so they are shared by all instances.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LevelSelectZone : MonoBehaviour
{
    /// <summary>
    /// Total blue orbs per level, used as the divisor of the star rating in SetupLocation; several
    /// listed levels hold 0.
    /// </summary>
    static Dictionary<Level, int> s_NumBlueOrbsInLevels = new Dictionary<Level, int>(){
        { Level.Belgium, 0},
        { Level.Brazil, 0},
        { Level.China, 33},
        { Level.Czech, 0},
        { Level.Finland, 0},
        { Level.France, 35},
        { Level.Germany, 37},
        { Level.Japan, 0},
        { Level.Netherlands, 36},
        { Level.SouthAfrica, 0},
        { Level.SouthKorea, 0},
        { Level.Spain, 0},
        { Level.Sweden, 0},
        { Level.Switzerland, 0},
        { Level.Taiwan, 0},
        { Level.UK, 41},
        { Level.Ukraine, 0},
        { Level.USA, 39},
    };
    private Transform m_Transform;
    /// <summary>
    /// Set true by AppearAndEnable and false by DisappearAndDisable; hidden from the Inspector
    /// because it only tracks runtime state.
    /// </summary>
    [HideInInspector]
    public bool appeared = false;
    /// <summary>
    /// Assigned in the Inspector; cachedZoneAreas, ZonePressed and ClosePopupPressed all search
    /// beneath it for ZoneArea and tk2dButton components.
    /// </summary>
    public Transform zoneAreasParent;
    private tk2dButton m_BackButton;
    private tk2dButton m_SoundButton;
    private tk2dButton m_UpButton;
    private tk2dButton m_DownButton;
    private tk2dSprite[] m_Clouds;

    private ZoneArea[] m_Areas;
    private tk2dSlicedSprite m_PopupBG;
    private FourVertexGradient m_PopupBGFade;
    private tk2dButton m_PopupCloseButton;
    private tk2dSprite m_PopupFlag;
    private CustomAnimation m_PopupFlagAnim;
    private tk2dSprite m_PopupLock;
    private tk2dSprite[] m_PopupStars;
    /// <summary>
    /// Sprite names resolved to IDs in Start. The ID fields below start at -1 to mark them
    /// unresolved, and because they are static only the first instance to run Start looks them up.
    /// </summary>
    static string m_OrbLoSprite = "Orb-backing-lo";
    static string m_OrbHiSprite = "Green-orb-hi";
    static string m_StarLoSprite = "Lo-star";
    static string m_StarHiSprite = "Hi-star";
    static int m_OrbLoSpriteId = -1;
    static int m_OrbHiSpriteId = -1;
    static int m_StarLoSpriteId = -1;
    static int m_StarHiSpriteId = -1;
    private Transform m_PopupOrbParent;
    private tk2dButton m_PopupPlayButton;
    private tk2dTextMesh m_PopupZoneTitle;
    private tk2dSprite m_PopupZoneThumbnail;
    /// <summary>
    /// The zone button that last opened the popup, kept so PlayLevelNoPressed can rebuild the same
    /// popup.
    /// </summary>
    private tk2dButton m_LastZonePressed;
    /// <summary>
    /// Parts of the play confirmation panel, shown by PlayPopupPressed and hidden or disabled by
    /// the Yes and No handlers.
    /// </summary>
    private tk2dGuiElement[] m_PlayLevelPopup;

    void Start()
    {
        // The popup buttons are subscribed here even while hidden; later code switches them on and
        // off through their enabled flag.
        cachedBackButton.ButtonPressedEvent += BackPressed;
        cachedPopupCloseButton.ButtonPressedEvent += ClosePopupPressed;
        cachedPopupPlayButton.ButtonPressedEvent += PlayPopupPressed;

        // The arrow buttons exist only when an ArrowTrans child is present, and both must be found
        // before either handler is attached. Each auto-fire call of UpPressed or DownPressed moves
        // the map by one frame's step.
        if (cachedUpButton && cachedDownButton) {
            cachedUpButton.ButtonAutoFireEvent += UpPressed;
            cachedDownButton.ButtonAutoFireEvent += DownPressed;
        }

        // The toggled state means sound on, so it is set to the inverse of isMuted; a press goes
        // straight to SoundManager.Mute.
        if (SoundManager.Current) {
            cachedSoundButton.ButtonPressedEvent += SoundManager.Current.Mute;
            cachedSoundButton.SetToggled(!SoundManager.Current.isMuted);
        }

        // All four IDs are looked up through the first popup star sprite, so the orb sprites are
        // resolved by that sprite's GetSpriteIdByName as well.
        if (m_OrbLoSpriteId == -1) {
            m_OrbLoSpriteId = cachedPopupStars[0].GetSpriteIdByName(m_OrbLoSprite);
        }
        if (m_OrbHiSpriteId == -1) {
            m_OrbHiSpriteId = cachedPopupStars[0].GetSpriteIdByName(m_OrbHiSprite);
        }
        if (m_StarLoSpriteId == -1) {
            m_StarLoSpriteId = cachedPopupStars[0].GetSpriteIdByName(m_StarLoSprite);
        }
        if (m_StarHiSpriteId == -1) {
            m_StarHiSpriteId = cachedPopupStars[0].GetSpriteIdByName(m_StarHiSprite);
        }
    }

    /// <summary>
    /// Level to launch. ZonePressed overwrites it, so the China default only holds until a zone is
    /// pressed.
    /// </summary>
    private Level m_SelectedLevel = Level.China;

    void BackPressed(tk2dButton sender) {
        StartCoroutine(coBackPressed());
    }
    /// <summary>
    /// Each cached getter finds its child by hierarchy path on first access and keeps the result;
    /// if the path is missing, GetComponent is called on null and throws.
    /// </summary>
    public tk2dButton cachedBackButton {
        get {
            if (m_BackButton == null) {
                m_BackButton = cachedTransform.FindChild("BackButtonTrans/BackButton").GetComponent<tk2dButton>();
            }
            return m_BackButton;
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
    private Transform locationParent;
    /// <summary>
    /// Resolves the region root on first use by trying Europe, then USA, then Asia. Europe gets
    /// scroll bounds of -700 to 700; a fallback resets the bounds to zero, which the arrow handlers
    /// treat as no scrolling.
    /// </summary>
    public Transform cachedLocationParent {
        get {
            if (locationParent == null) {
                locationParent = cachedTransform.FindChild("Europe");
                m_YValMinMax = new Vector2(-700, 700);
                if (!locationParent) {
                    locationParent = cachedTransform.FindChild("USA");
                    m_YValMinMax = Vector2.zero;
                }
                if (!locationParent) {
                    locationParent = cachedTransform.FindChild("Asia");
                    m_YValMinMax = Vector2.zero;
                }                    
            }
            return locationParent;
        }
    }

    /// <summary>
    /// Scroll speed in units per second; the arrow handlers scale it by Time.deltaTime.
    /// </summary>
    private float m_MoveSpeed = 400.0f;
    /// <summary>
    /// x is the lowest and y the highest allowed y of the region root; Vector2.zero turns scrolling
    /// off.
    /// </summary>
    private Vector2 m_YValMinMax = Vector2.zero;

    /// <summary>
    /// Returns null when there is no ArrowTrans child, so every caller tests the result first.
    /// </summary>
    public tk2dButton cachedUpButton {
        get {
            if (m_UpButton == null) {
                Transform arrowTrans = cachedTransform.FindChild("ArrowTrans");
                if (arrowTrans != null) {
                    m_UpButton = arrowTrans.FindChild("UpButton").GetComponent<tk2dButton>();
                }
            }
            return m_UpButton;
        }
    }

    /// <summary>
    /// Same lookup as cachedUpButton, for DownButton.
    /// </summary>
    public tk2dButton cachedDownButton {
        get {
            if (m_DownButton == null) {
                Transform arrowTrans = cachedTransform.FindChild("ArrowTrans");
                if (arrowTrans != null) {
                    m_DownButton = arrowTrans.FindChild("DownButton").GetComponent<tk2dButton>();
                }
            }
            return m_DownButton;
        }
    }

    public tk2dButton cachedPopupCloseButton {
        get {
            if (m_PopupCloseButton == null) {
                m_PopupCloseButton = cachedTransform.FindChild("ZonePopup/CloseButton").GetComponent<tk2dButton>();
            }
            return m_PopupCloseButton;
        }
    }
    /// <summary>
    /// All sprites under Clouds, shown and hidden together with the rest of the screen.
    /// </summary>
    public tk2dSprite[] cachedClouds {
        get {
            if (m_Clouds == null) {
                m_Clouds = cachedTransform.FindChild("Clouds").GetComponentsInChildren<tk2dSprite>();
            }
            return m_Clouds;
        }
    }

    public tk2dSlicedSprite cachedPopupBG {
        get {
            if (m_PopupBG == null) {
                m_PopupBG = cachedTransform.FindChild("ZonePopup/BG").GetComponent<tk2dSlicedSprite>();
            }
            return m_PopupBG;
        }
    }

    public FourVertexGradient cachedPopupBGFade {
        get {
            if (m_PopupBGFade == null) {
                m_PopupBGFade = cachedTransform.FindChild("ZonePopup/BGFade").GetComponent<FourVertexGradient>();
            }
            return m_PopupBGFade;
        }
    }

    public tk2dSprite cachedPopupFlag {
        get {
            if (m_PopupFlag == null) {
                m_PopupFlag = cachedTransform.FindChild("ZonePopup/Flag").GetComponent<tk2dSprite>();
            }
            return m_PopupFlag;
        }
    }

    /// <summary>
    /// Animation on the flag sprite, enabled only while an unlocked zone's popup is open.
    /// </summary>
    public CustomAnimation cachedPopupFlagAnim {
        get {
            if (m_PopupFlagAnim == null) {
                m_PopupFlagAnim = cachedPopupFlag.GetComponent<CustomAnimation>();
            }
            return m_PopupFlagAnim;
        }
    }

    public tk2dSprite cachedPopupLock {
        get {
            if (m_PopupLock == null) {
                m_PopupLock = cachedTransform.FindChild("ZonePopup/Lock").GetComponent<tk2dSprite>();
            }
            return m_PopupLock;
        }
    }

    /// <summary>
    /// Holds the template orb named Orb plus the clones that ZonePressed adds.
    /// </summary>
    public Transform cachedPopupOrbParent {
        get {
            if (m_PopupOrbParent == null) {
                m_PopupOrbParent = cachedTransform.FindChild("ZonePopup/Orbs");
            }
            return m_PopupOrbParent;
        }
    }

    public tk2dButton cachedPopupPlayButton {
        get {
            if (m_PopupPlayButton == null) {
                m_PopupPlayButton = cachedTransform.FindChild("ZonePopup/PlayButton").GetComponent<tk2dButton>();
            }
            return m_PopupPlayButton;
        }
    }

    public tk2dTextMesh cachedPopupZoneTitle {
        get {
            if (m_PopupZoneTitle == null) {
                m_PopupZoneTitle = cachedTransform.FindChild("ZonePopup/ZoneTitle").GetComponent<tk2dTextMesh>();
            }
            return m_PopupZoneTitle;
        }
    }

    public tk2dSprite cachedThumbnail {
        get {
            if (m_PopupZoneThumbnail == null) {
                m_PopupZoneThumbnail = cachedTransform.FindChild("ZonePopup/Thumbnail").GetComponent<tk2dSprite>();
            }
            return m_PopupZoneThumbnail;
        }
    }

    /// <summary>
    /// Caches the component's own transform; every path lookup above starts from it.
    /// </summary>
    public Transform cachedTransform {
        get {
            if (m_Transform == null) {
                m_Transform = transform;
            }
            return m_Transform;
        }
    }

    /// <summary>
    /// ZoneArea components under zoneAreasParent. DestroyLocation nulls this cache, so the next
    /// access searches again.
    /// </summary>
    public ZoneArea[] cachedZoneAreas {
        get {
            if (m_Areas == null) {
                m_Areas = zoneAreasParent.GetComponentsInChildren<ZoneArea>();
            }
            return m_Areas;
        }
    }

    public tk2dSprite[] cachedPopupStars {
        get {
            if (m_PopupStars == null)
            {
                // Order matters: ZonePressed lights the stars whose index is below numStars, so
                // Star1 fills first.
                m_PopupStars = new tk2dSprite[]{
                    cachedTransform.FindChild("ZonePopup/Stars/Star1").GetComponent<tk2dSprite>(),
                    cachedTransform.FindChild("ZonePopup/Stars/Star2").GetComponent<tk2dSprite>(),
                    cachedTransform.FindChild("ZonePopup/Stars/Star3").GetComponent<tk2dSprite>(),
                    cachedTransform.FindChild("ZonePopup/Stars/Star4").GetComponent<tk2dSprite>(),
                    cachedTransform.FindChild("ZonePopup/Stars/Star5").GetComponent<tk2dSprite>(),
                };
            }
            return m_PopupStars;
        }
    }

    public tk2dGuiElement[] cachedPlayLevelPopup {
        get {
            if (m_PlayLevelPopup == null)
            {
                // Elements may lack a renderer or a button, so code using this array checks each
                // for null.
                m_PlayLevelPopup= new tk2dGuiElement[]{
                    cachedTransform.FindChild("PlayLevelPopup/BG").GetComponent<tk2dGuiElement>(),
                    cachedTransform.FindChild("PlayLevelPopup/BGFade").GetComponent<tk2dGuiElement>(),
                    cachedTransform.FindChild("PlayLevelPopup/Title").GetComponent<tk2dGuiElement>(),
                    cachedTransform.FindChild("PlayLevelPopup/Text").GetComponent<tk2dGuiElement>(),
                    cachedTransform.FindChild("PlayLevelPopup/NoButton").GetComponent<tk2dGuiElement>(),
                    cachedTransform.FindChild("PlayLevelPopup/NoButton/Text").GetComponent<tk2dGuiElement>(),
                    cachedTransform.FindChild("PlayLevelPopup/YesButton").GetComponent<tk2dGuiElement>(),
                    cachedTransform.FindChild("PlayLevelPopup/YesButton/Text").GetComponent<tk2dGuiElement>(),
                };
            }
            return m_PlayLevelPopup;
        }
    }

    /// <summary>
    /// Switched on as the last step of AppearAndEnable.
    /// </summary>
    public Camera sceneCamera;
    /// <summary>
    /// Shows the screen for one region. Europe and SouthAmerica use the Europe root and set bounds
    /// of ±700; Africa also uses Europe but leaves the bounds as they were, as do NorthAmerica and
    /// Asia. A value with no case keeps whichever root was set before.
    /// </summary>
    public void AppearAndEnable(WorldLocation location) {
        switch (location) {
            case WorldLocation.Europe:
            case WorldLocation.SouthAmerica:
            {
                locationParent = cachedTransform.FindChild("Europe");
                m_YValMinMax = new Vector2(-700, 700);
            }
            break;
            case WorldLocation.NorthAmerica:
            {
                locationParent = cachedTransform.FindChild("USA");
            }
            break;
            case WorldLocation.Asia:
            {
                locationParent = cachedTransform.FindChild("Asia");
            }
            break;
            case WorldLocation.Africa:
            {
                locationParent = cachedTransform.FindChild("Europe");
            }
            break;
        }

        cachedTransform.FindChild("Title").GetComponent<tk2dSprite>().cachedRenderer.enabled = true;

        // The region background is put back at local x=0, y=0 with its z kept.
        tk2dSprite scrollPic = locationParent.FindChild("BG").GetComponent<tk2dSprite>();
        scrollPic.cachedRenderer.enabled = true;
        scrollPic.cachedTransform.localPosition = new Vector3(0, 0, scrollPic.cachedTransform.localPosition.z);
        // SetupLocation works from cachedZoneAreas, not from the location argument.
        SetupLocation(location);

        // Enabling a button and enabling its renderer are separate steps: the first lets it take
        // input, the second draws it.
        cachedBackButton.enabled = true;
        cachedSoundButton.enabled = true;
        if (cachedUpButton) {
            cachedUpButton.enabled = true;
        }
        if (cachedDownButton) {
            cachedDownButton.enabled = true;
        }

        cachedBackButton.cachedRenderer.enabled = true;
        cachedSoundButton.cachedRenderer.enabled = true;
        if (cachedUpButton) {
            cachedUpButton.cachedRenderer.enabled = true;
        }
        if (cachedDownButton) {
            cachedDownButton.cachedRenderer.enabled = true;
        }

        foreach (tk2dSprite cloud in cachedClouds) {
            cloud.cachedRenderer.enabled = true;
        }

        appeared = true;

        sceneCamera.enabled = true;
    }

    /// <summary>
    /// Reverse of AppearAndEnable. Only Europe, NorthAmerica and Asia pick a root here; any other
    /// value hides whichever root was chosen before.
    /// </summary>
    public void DisappearAndDisable(WorldLocation location) {
        switch (location) {
            case WorldLocation.Europe:
            {
                locationParent = cachedTransform.FindChild("Europe");
            }
            break;
            case WorldLocation.NorthAmerica:
            {
                locationParent = cachedTransform.FindChild("USA");
            }
            break;
            case WorldLocation.Asia:
            {
                locationParent = cachedTransform.FindChild("Asia");
            }
            break;
        }


        cachedTransform.FindChild("Title").GetComponent<tk2dSprite>().cachedRenderer.enabled = false;

        tk2dSprite scrollPic = locationParent.FindChild("BG").GetComponent<tk2dSprite>();
        scrollPic.cachedRenderer.enabled = false;
        scrollPic.cachedTransform.localPosition = new Vector3(0, 0, scrollPic.cachedTransform.localPosition.z);
        // Destroys the zone area objects; a later AppearAndEnable finds new ones through
        // cachedZoneAreas.
        DestroyLocation();

        cachedBackButton.enabled = false;
        cachedSoundButton.enabled = false;
        if (cachedUpButton) {
            cachedUpButton.enabled = false;
        }
        if (cachedDownButton) {
            cachedDownButton.enabled = false;
        }

        cachedBackButton.cachedRenderer.enabled = false;
        cachedSoundButton.cachedRenderer.enabled = false;
        if (cachedUpButton) {
            cachedUpButton.cachedRenderer.enabled = false;
        }
        if (cachedDownButton) {
            cachedDownButton.cachedRenderer.enabled = false;
        }
        
        foreach (tk2dSprite cloud in cachedClouds) {
            cloud.cachedRenderer.enabled = false;
        }
        
        appeared = false;        
    }

    /// <summary>
    /// Copies save data into each ZoneArea. Star example: levelScore 24500 with 35 orbs gives
    /// 24500/1000 = 24 by integer division, then 24/35*5 = 3.43, floored to 3 stars; 35000 gives
    /// 35/35*5 = 5.
    /// </summary>
    void SetupLocation(WorldLocation location) {
        for (int i = 0; i < cachedZoneAreas.Length; ++i) {
            SaveLevelData data = SavedGameManager.Inst.currentSave.GetDataForLevel(cachedZoneAreas[i].level);
            int numBlueOrbs = 0;
            // A level missing from the table leaves numBlueOrbs at 0, because TryGetValue sets the
            // out value to its default on a miss.
            s_NumBlueOrbsInLevels.TryGetValue(data.level, out numBlueOrbs);

            // Back-reference to this screen, set on each zone before it is enabled.
            cachedZoneAreas[i].levelSelectZone = this;
            cachedZoneAreas[i].isUnlocked = data.levelUnlocked;
            cachedZoneAreas[i].numStars = Mathf.FloorToInt((float)(data.levelScore / 1000) / (float)numBlueOrbs * 5.0f);
            cachedZoneAreas[i].collectedOrbs = data.orbsCollected;
            cachedZoneAreas[i].enabled = true;
            // Unlocked zones are moved one unit lower in z, which changes their depth relative to
            // locked ones.
            if (cachedZoneAreas[i].isUnlocked) {
                cachedZoneAreas[i].cachedTransform.localPosition = new Vector3(cachedZoneAreas[i].cachedTransform.localPosition.x,
                                                                                cachedZoneAreas[i].cachedTransform.localPosition.y,
                                                                                cachedZoneAreas[i].cachedTransform.localPosition.z - 1.0f);
            }
        }
    }

    /// <summary>
    /// Returns at once if the zone areas were never fetched. Clearing m_Areas makes cachedZoneAreas
    /// search again; Destroy itself takes effect at the end of the frame.
    /// </summary>
    public void DestroyLocation() {
        if (m_Areas == null) {
            return;
        }
        for (int i = m_Areas.Length - 1; i >= 0; --i) {
            Destroy(m_Areas[i].gameObject);
        }
        m_Areas = null;
    }
    /// <summary>
    /// Returns to the world map. Input is blocked, the transition covers the screen, the
    /// LevelSelect scene loads additively and is shown, and only then is this object destroyed and
    /// the transition uncovered. Destroy is deferred to the end of the frame, so the AnimOut call
    /// after it still runs.
    /// </summary>
    IEnumerator coBackPressed() {
        cachedBackButton.enabled = false;
        cachedSoundButton.enabled = false;
        yield return StartCoroutine(GameObject.Find("MenuTransition").GetComponent<MenuTransition>().coAnimIn(true));
        yield return Application.LoadLevelAdditiveAsync("LevelSelect");
        GameObject.Find("LevelSelect").GetComponent<LevelSelectWorld>().AppearAndEnable();
        Destroy(gameObject);
        GameObject.Find("MenuTransition").GetComponent<MenuTransition>().AnimOut(true);
    }

    /// <summary>
    /// Hides every popup part and restores navigation. The clones made by ZonePressed are gathered
    /// first and then destroyed, while the template named Orb is kept so the next popup can clone
    /// it again.
    /// </summary>
    void ClosePopupPressed(tk2dButton sender) {
        cachedPopupBG.cachedRenderer.enabled = false;
        cachedPopupBGFade.cachedRenderer.enabled = false;
        cachedPopupCloseButton.cachedRenderer.enabled = false;
        cachedPopupCloseButton.enabled = false;
        cachedPopupLock.cachedRenderer.enabled = false;
        cachedPopupPlayButton.cachedRenderer.enabled = false;
        cachedPopupPlayButton.enabled = false;
        cachedPopupFlag.cachedRenderer.enabled = false;
        cachedPopupFlagAnim.enabled = false;
        cachedThumbnail.cachedRenderer.enabled = false;

        Transform orb = cachedPopupOrbParent.FindChild("Orb");
        List<Transform> ts = new List<Transform>();
        foreach (Transform t in cachedPopupOrbParent) {
            if (t != orb) {
                ts.Add(t);
            }
        }

        for (int i = ts.Count - 1; i >= 0; --i) {
            Destroy(ts[i].gameObject);
        }
        for (int i = 0; i < cachedPopupStars.Length; ++i) {
            cachedPopupStars[i].enabled = false;
            cachedPopupStars[i].cachedRenderer.enabled = false;
        }

        cachedPopupZoneTitle.cachedRenderer.enabled = false;

        cachedBackButton.enabled = true;
        if (cachedUpButton) {
            cachedUpButton.enabled = true;
        }
        if (cachedDownButton) {
            cachedDownButton.enabled = true;
        }

        // Only zone buttons whose renderer is showing are re-enabled, the same set that
        // ZonePressed disabled; hidden buttons stay off.
        tk2dButton[] zoneBtns = zoneAreasParent.GetComponentsInChildren<tk2dButton>();
        foreach (tk2dButton zoneBtn in zoneBtns) {
            if (zoneBtn.cachedRenderer.enabled) {
                zoneBtn.enabled = true;
            }
        }
    }    
    
    /// <summary>
    /// Tears the zone popup down the same way ClosePopupPressed does, but leaves navigation
    /// disabled and shows the confirmation panel instead.
    /// </summary>
    void PlayPopupPressed(tk2dButton sender) {
        cachedPopupBG.cachedRenderer.enabled = false;
        cachedPopupBGFade.cachedRenderer.enabled = false;
        cachedPopupCloseButton.cachedRenderer.enabled = false;
        cachedPopupCloseButton.enabled = false;
        cachedPopupLock.cachedRenderer.enabled = false;
        cachedPopupPlayButton.cachedRenderer.enabled = false;
        cachedPopupPlayButton.enabled = false;
        cachedPopupFlag.cachedRenderer.enabled = false;
        cachedPopupFlagAnim.enabled = false;
        cachedThumbnail.cachedRenderer.enabled = false;

        Transform orb = cachedPopupOrbParent.FindChild("Orb");
        List<Transform> ts = new List<Transform>();
        foreach (Transform t in cachedPopupOrbParent) {
            if (t != orb) {
                ts.Add(t);
            }
        }

        for (int i = ts.Count - 1; i >= 0; --i) {
            Destroy(ts[i].gameObject);
        }
        for (int i = 0; i < cachedPopupStars.Length; ++i) {
            cachedPopupStars[i].enabled = false;
            cachedPopupStars[i].cachedRenderer.enabled = false;
        }
        cachedPopupZoneTitle.cachedRenderer.enabled = false;

        // Elements without a renderer or without a button skip that step.
        foreach (tk2dGuiElement go in cachedPlayLevelPopup) {
            if (go.cachedRenderer != null) {
                go.cachedRenderer.enabled = true;
            }
            if (go.cachedButton != null) {
                go.cachedButton.enabled = true;
            }            
        }
    }    

    /// <summary>
    /// Confirmation accepted: the popup, panel and sound buttons are all disabled so nothing can be
    /// pressed during loading, then the level load starts.
    /// </summary>
    void PlayLevelYesPressed(tk2dButton sender) {
        cachedPopupPlayButton.enabled = false;        
        cachedPopupCloseButton.enabled = false;
        foreach (tk2dGuiElement go in cachedPlayLevelPopup) {
            if (go.cachedButton != null) {
                go.cachedButton.enabled = false;
            }            
        }
        cachedSoundButton.cachedRenderer.enabled = false;
        cachedSoundButton.cachedButton.enabled = false;
        StartCoroutine(coPlayLevelPressed());
    }

    /// <summary>
    /// Confirmation declined: the panel is hidden and the zone popup is rebuilt from the stored
    /// button, which runs the navigation-disabling part of ZonePressed again.
    /// </summary>
    void PlayLevelNoPressed(tk2dButton sender) {
        foreach (tk2dGuiElement go in cachedPlayLevelPopup) {
            if (go.cachedRenderer != null) {
                go.cachedRenderer.enabled = false;
            }
            if (go.cachedButton != null) {
                go.cachedButton.enabled = false;
            }            
        }
        ZonePressed(m_LastZonePressed);
    }

    /// <summary>
    /// Loads LoadingScene additively, waits for its cover animation and passes it the selected
    /// level, then removes this menu and the MenuTransition object before the loader animates out.
    /// </summary>
    IEnumerator coPlayLevelPressed()
    {
        yield return Application.LoadLevelAdditiveAsync("LoadingScene");
        LoadingScreen loader = GameObject.Find("LoadingScreen").GetComponent<LoadingScreen>();
        yield return StartCoroutine(loader.coAnimIn());
        loader.levelToLoad = m_SelectedLevel;
        Destroy(gameObject);
        Destroy(GameObject.Find("MenuTransition"));
        loader.AnimOut(false);
    }
    
    /// <summary>
    /// Opens the details popup for a zone button whose userInfo holds its ZoneArea. Navigation and
    /// the visible zone buttons are disabled first; ClosePopupPressed turns them back on.
    /// </summary>
    public void ZonePressed(tk2dButton sender) {
        cachedBackButton.enabled = false;
        if (cachedUpButton) {
            cachedUpButton.enabled = false;
        }
        if (cachedDownButton) {
            cachedDownButton.enabled = false;
        }

        tk2dButton[] zoneBtns = zoneAreasParent.GetComponentsInChildren<tk2dButton>();
        foreach (tk2dButton zoneBtn in zoneBtns) {
            if (zoneBtn.cachedRenderer.enabled) {
                zoneBtn.enabled = false;
            }
        }

        ZoneArea zone = (ZoneArea)sender.userInfo;
        cachedPopupFlag.enabled = true;
        m_SelectedLevel = zone.level;
        // Only six levels have title, flag and thumbnail entries; for any other level these keep
        // whatever the previous popup set. The thumbnail ID is looked up through the flag sprite.
        switch (zone.level) {
            case Level.UK:
            cachedPopupZoneTitle.text = "Level 1: UK";
            cachedPopupZoneTitle.Commit();
            cachedPopupFlag.spriteId = cachedPopupFlag.GetSpriteIdByName("British-flag");
            cachedThumbnail.spriteId = cachedPopupFlag.GetSpriteIdByName("England-level-thumbnail");
                break;
            case Level.China:
            cachedPopupZoneTitle.text = "Level 6: China";
            cachedPopupZoneTitle.Commit();
            cachedPopupFlag.spriteId = cachedPopupFlag.GetSpriteIdByName("China-flag");
            cachedThumbnail.spriteId = cachedPopupFlag.GetSpriteIdByName("China-level-thumbnail");
                break;
            case Level.Germany:
            cachedPopupZoneTitle.text = "Level 5: Germany";
            cachedPopupZoneTitle.Commit();
            cachedPopupFlag.spriteId = cachedPopupFlag.GetSpriteIdByName("German-flag");
            cachedThumbnail.spriteId = cachedPopupFlag.GetSpriteIdByName("Germany-level-thumbnail");
                break;
            case Level.Netherlands:
            cachedPopupZoneTitle.text = "Level 2: Netherlands";
            cachedPopupZoneTitle.Commit();
            cachedPopupFlag.spriteId = cachedPopupFlag.GetSpriteIdByName("Dutch-flag");
            cachedThumbnail.spriteId = cachedPopupFlag.GetSpriteIdByName("Netherlands-level-thumbnail");
                break;
            case Level.USA:
            cachedPopupZoneTitle.text = "Level 4: USA";
            cachedPopupZoneTitle.Commit();
            cachedPopupFlag.spriteId = cachedPopupFlag.GetSpriteIdByName("USA-flag");
            cachedThumbnail.spriteId = cachedPopupFlag.GetSpriteIdByName("USA-level-thumbnail");
                break;
            case Level.France:
            cachedPopupZoneTitle.text = "Level 3: France";
            cachedPopupZoneTitle.Commit();
            cachedPopupFlag.spriteId = cachedPopupFlag.GetSpriteIdByName("French-flag");
            cachedThumbnail.spriteId = cachedPopupFlag.GetSpriteIdByName("France-level-thumbnail");
                break;
        }

        // Width follows the title: a title 400 wide gives a background width of 400/2 + 100 = 300,
        // which places the background at x=-300, the close button at -275 and the flag at 200.
        cachedPopupBG.dimensions = new Vector2(cachedPopupZoneTitle.size.x / 2.0f + 100.0f, cachedPopupBG.dimensions.y);
        cachedPopupBG.cachedTransform.localPosition = new Vector3(-cachedPopupBG.dimensions.x, cachedPopupBG.cachedTransform.localPosition.y, cachedPopupBG.cachedTransform.localPosition.z);
        cachedPopupCloseButton.cachedTransform.localPosition = new Vector3(-cachedPopupBG.dimensions.x + 25, cachedPopupCloseButton.cachedTransform.localPosition.y, cachedPopupCloseButton.cachedTransform.localPosition.z);
        cachedPopupFlag.cachedTransform.localPosition = new Vector3(cachedPopupBG.dimensions.x - 100, cachedPopupFlag.cachedTransform.localPosition.y, cachedPopupFlag.cachedTransform.localPosition.z);

        cachedPopupBG.cachedRenderer.enabled = true;
        cachedPopupBGFade.cachedRenderer.enabled = true;
        cachedPopupCloseButton.cachedRenderer.enabled = true;
        cachedPopupCloseButton.enabled = true;
        // A locked zone shows only the lock with the background and title; the play button, flag,
        // thumbnail, orbs and stars appear only for unlocked zones.
        if (!zone.isUnlocked) {
            cachedPopupLock.cachedRenderer.enabled = true;
        } else {
            cachedPopupPlayButton.cachedRenderer.enabled = true;
            cachedPopupPlayButton.enabled = true;
            cachedPopupFlag.cachedRenderer.enabled = true;
            cachedPopupFlagAnim.enabled = true;
            cachedThumbnail.cachedRenderer.enabled = true;

            GameObject orbToClone = cachedPopupOrbParent.FindChild("Orb").gameObject;
            Transform originalOrbTrans = orbToClone.transform;

            // Orbs are laid out 130 apart around x=0. With 5 flags, num=2 and max=3, so i runs
            // -2..2, giving x=-260..260, names Orb1..Orb5 and flag indexes 0..4. With 4 flags, i
            // runs -2..1 and x ends at 130.
            int num = Mathf.FloorToInt((zone.collectedOrbs.Length/ 2.0f));
            int max = Mathf.CeilToInt((zone.collectedOrbs.Length / 2.0f));

            for (int i = -num; i < max; ++i)
            {
                Transform newOrb = ((GameObject)Object.Instantiate(orbToClone)).transform;
                newOrb.name = "Orb" + (i + num + 1);
                // m_PopupOrbParent is already filled by the cachedPopupOrbParent call above;
                // parenting here lets the close and play handlers find these clones and destroy
                // them.
                newOrb.parent = m_PopupOrbParent;
                newOrb.localPosition = new Vector3(i * 130.0f, originalOrbTrans.localPosition.y, originalOrbTrans.localPosition.z);
                tk2dSprite sprite = newOrb.GetComponent<tk2dSprite>();
                sprite.spriteId = zone.collectedOrbs[(i + num)] ? m_OrbHiSpriteId : m_OrbLoSpriteId;
                // The component is switched on, its renderer shown, then the component switched
                // off again, leaving the sprite drawn with its component disabled; the stars below
                // use the same order.
                sprite.enabled = true;
                sprite.cachedRenderer.enabled = true;
                sprite.enabled = false;
            }
            for (int i = 0; i < cachedPopupStars.Length; ++i) {
                // numStars from SetupLocation sets how many of the five stars use the lit sprite;
                // a value of 3 lights Star1 to Star3.
                cachedPopupStars[i].spriteId = (i < zone.numStars) ? m_StarHiSpriteId : m_StarLoSpriteId;
                cachedPopupStars[i].enabled  = true;
                cachedPopupStars[i].cachedRenderer.enabled = true;
                cachedPopupStars[i].enabled  = false;
            }
        }
        cachedPopupZoneTitle.cachedRenderer.enabled = true;

        // Stored last so PlayLevelNoPressed can call ZonePressed again with the same button.
        m_LastZonePressed = sender;
    }

    /// <summary>
    /// Moves the region root up by m_MoveSpeed * deltaTime, written as speed divided by frame rate;
    /// at 400 and 0.02 s that is 8 units per call. A step that would pass the upper bound snaps to
    /// it instead. Returns at once when there is no root or the bounds are zero.
    /// </summary>
    public void DownPressed(tk2dButton sender) {
        if (cachedLocationParent == null || m_YValMinMax == Vector2.zero) {
            return;
        }
        if (cachedLocationParent.position.y + m_MoveSpeed / (1.0f / Time.deltaTime) > m_YValMinMax.y) {
            cachedLocationParent.position = new Vector3(cachedLocationParent.position.x,
                                                        m_YValMinMax.y,
                                                        cachedLocationParent.position.z);
            return;
        }
        cachedLocationParent.position += new Vector3(0, m_MoveSpeed / (1.0f / Time.deltaTime), 0);
    }
    /// <summary>
    /// Mirror of DownPressed, moving the root down toward the lower bound. For example, at y=-695 a
    /// step of 8 would reach -703, so y is set to -700.
    /// </summary>
    public void UpPressed(tk2dButton sender) {
        if (cachedLocationParent == null || m_YValMinMax == Vector2.zero) {
            return;
        }
        if (cachedLocationParent.position.y - m_MoveSpeed / (1.0f / Time.deltaTime) < m_YValMinMax.x) {
            cachedLocationParent.position = new Vector3(cachedLocationParent.position.x,
                                                        m_YValMinMax.x,
                                                        cachedLocationParent.position.z);
            return;
        }
        cachedLocationParent.position -= new Vector3(0, m_MoveSpeed / (1.0f / Time.deltaTime), 0);
    }
}
