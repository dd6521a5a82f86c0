using UnityEngine;
using System.Collections;

/* Handles all UI operations for Main Menu, including the button GUI,
 * earth movement, and sound elements.
 */
public class MainMenu : MonoBehaviour {
  // Cache component reference to transform
  private Transform m_Transform;
  public Transform cachedTransform {
    get {
      if (m_Transform == null) { m_Transform = transform; }
      return m_Transform;
    }
  }
  
  // Cache component reference to menu music audio
  private SoundBox m_SoundBox;
  public SoundBox cachedSoundBox {
    get {
      if (m_SoundBox == null) { m_SoundBox = GetComponent<SoundBox>(); }
      return m_SoundBox;
    }
  }
  
  // Cache component reference to Earth object
  private MainMenuEarth m_Earth;
  public MainMenuEarth cachedEarth {
    get {
      if (m_Earth == null) { m_Earth = cachedTransform.GetComponentInChildren<MainMenuEarth>(); }
      return m_Earth;
    }
  }
  
  // Cache component reference to the background
  private tk2dSprite m_BG;
  public tk2dSprite cachedBG {
    get {
      if (m_BG == null) { m_BG = cachedTransform.FindChild("BG").GetComponent<tk2dSprite>(); }
      return m_BG;
    }
  }
  
  // Cache component reference to the BodyParts movement animation
  private CustomAnimation m_BodyPartsAnim;
  public CustomAnimation cachedBodyPartsAnim {
    get {
      if (m_BodyPartsAnim == null) { m_BodyPartsAnim = cachedTransform.FindChild("BodyParts").GetComponent<CustomAnimation>(); }
      return m_BodyPartsAnim;
    }
  }

  // Cache component reference to the Robot head movement animation
  private CustomAnimation m_HeadAnim;
  public CustomAnimation cachedHeadAnim {
    get {
      if (m_HeadAnim == null) { m_HeadAnim = cachedTransform.FindChild("Head").GetComponent<CustomAnimation>(); }
      return m_HeadAnim;
    }
  }
  
  // Cache component reference to the logo movement animation
  private CustomAnimation m_LogoAnim;
  public CustomAnimation cachedLogoAnim {
    get {
      if (m_LogoAnim == null) { m_LogoAnim = cachedTransform.FindChild("Logo").GetComponent<CustomAnimation>(); }
      return m_LogoAnim;
    }
  }
  
  // Cache component reference to the green planet object
  private tk2dSprite m_GreenPlanet;
  public tk2dSprite cachedGreenPlanet {
    get {
      if (m_GreenPlanet == null) { m_GreenPlanet = cachedTransform.FindChild("GreenPlanet").GetComponent<tk2dSprite>(); }
      return m_GreenPlanet;
    }
  }

  // Cache component reference to the gren planet rotation animation
  private Rotate m_GreenPlanetRotate;
  public Rotate cachedGreenPlanetRotate {
    get {
      if (m_GreenPlanetRotate == null) { m_GreenPlanetRotate = cachedGreenPlanet.GetComponent<Rotate>(); }
      return m_GreenPlanetRotate;
    }
  }
  
  // Cache component reference to the Sun object
  private tk2dSprite m_Sun;
  public tk2dSprite cachedSun {
    get {
      if (m_Sun == null) { m_Sun = cachedTransform.FindChild("Sun").GetComponent<tk2dSprite>(); }
      return m_Sun;
    }
  }

  // Cache component reference to the Sun rotation animation
  private Rotate m_SunRotate;
  public Rotate cachedSunRotate {
    get {
      if (m_SunRotate == null) { m_SunRotate = cachedSun.GetComponent<Rotate>(); }
      return m_SunRotate;
    }
  }
  
  // Cache component reference to the Robot body related objects
  private tk2dSprite[] m_BodyParts;
  public tk2dSprite[] cachedBodyParts {
    get {
      if (m_BodyParts == null || (m_BodyParts != null && m_BodyParts.Length == 0)) {
        m_BodyParts = new tk2dSprite[] {
            cachedTransform.FindChild("BodyParts/LeftHand").GetComponent<tk2dSprite>(),
            cachedTransform.FindChild("BodyParts/RightHand").GetComponent<tk2dSprite>(),
            cachedTransform.FindChild("Head").GetComponent<tk2dSprite>(),
            cachedTransform.FindChild("Logo").GetComponent<tk2dSprite>(),
            cachedTransform.FindChild("Torso").GetComponent<tk2dSprite>()
          };
      }
      return m_BodyParts;
    }
  }
  
  // Cache component reference to all buttons on the main menu
  private tk2dButton[] m_Buttons;
  public tk2dButton[] cachedButtons {
    get {
      if (m_Buttons == null || (m_Buttons != null && m_Buttons.Length == 0)) {
        m_Buttons = new tk2dButton[] {
            cachedTransform.FindChild("BotLeftButtonTrans/FacebookButton").GetComponent<tk2dButton>(),
            cachedTransform.FindChild("ContinueButton").GetComponent<tk2dButton>(),
            cachedTransform.FindChild("InfoOrbsButton").GetComponent<tk2dButton>(),
            cachedTransform.FindChild("PlayButton").GetComponent<tk2dButton>(),
            cachedTransform.FindChild("ScoreButton").GetComponent<tk2dButton>(),
            cachedTransform.FindChild("SettingsButton").GetComponent<tk2dButton>(),
            cachedTransform.FindChild("BotLeftButtonTrans/TwitterButton").GetComponent<tk2dButton>(),
            cachedTransform.FindChild("NorranorButtonTrans/NorranorButton").GetComponent<tk2dButton>()
          };
      }
      return m_Buttons;
    }
  }
  
  // Cache component reference to the sound button
  private tk2dButton m_SoundButton;
  public tk2dButton cachedSoundButton {
    get {
      if (m_SoundButton == null) { m_SoundButton = cachedTransform.FindChild("SoundButtonTrans/SoundButton").GetComponent<tk2dButton>(); }
      return m_SoundButton;
    }
  }
  
  // Cache component reference to the Orb objects
  private Orb[] m_Orbs;
  public Orb[] cachedOrbs {
    get {
      if (m_Orbs == null || (m_Orbs != null && m_Orbs.Length == 0)) {
        m_Orbs = GetComponentsInChildren<Orb>(); }
      return m_Orbs;
    }
  }

  public Camera sceneCamera;
  
  private Vector3[] m_MenuPartStarts;
  private Vector3[] m_OrbStarts;

#region Public methods

  // You can find all of the comments in one of the methods -- because they flow
  // one into the next, I did not put comments in each of the following that would
  // be called by the previous one
  public void AppearAndEnable() {
    // Begin the Earth rolling animation
    cachedEarth.Show();
  
    // Show all the non-button objects
    cachedBG.cachedRenderer.enabled = true;
    cachedBodyPartsAnim.enabled = true; // BodyParts animation
    cachedGreenPlanetRotate.enabled = true; // GreenPlanet animated rotation
    cachedGreenPlanet.cachedRenderer.enabled = true;
    cachedSunRotate.enabled = true; // Sun animated rotation
    cachedSun.cachedRenderer.enabled = true;
    cachedHeadAnim.enabled = true; // Head movement animation
    foreach (tk2dSprite part in cachedBodyParts) { // Robot
      part.cachedRenderer.enabled = true;
    }
    
    // Show all the buttons
    foreach (tk2dButton button in cachedButtons) { // Buttons
      button.color = new Color(button.color.r, button.color.g, button.color.b, 1.0f);
      button.enabled = true;
      button.Show();
    }
    ParticleEmitter[] emitters = cachedTransform.FindChild("Asteroids").GetComponentsInChildren<ParticleEmitter>();
    foreach (ParticleEmitter pe in emitters) { pe.enabled = true; }
    ParticleRenderer[] particles = cachedTransform.FindChild("Asteroids").GetComponentsInChildren<ParticleRenderer>();
    foreach (ParticleRenderer pp in particles) { pp.enabled = true; }
    cachedSoundButton.ButtonPressedEvent += SoundManager.Current.Mute;
    cachedSoundButton.SetToggled(!SoundManager.Current.isMuted);
    cachedSoundButton.enabled = true;
    cachedSoundButton.cachedRenderer.enabled = true;
    sceneCamera.enabled = true;
    
    // Get rid of any default Mainmenu Camera stuff
    if (Camera.mainCamera) {
      Destroy(Camera.mainCamera.gameObject);
    }
    
    // Make Orbs have not been interacted with since we just returned to the Main Menu
    foreach (Orb orb in cachedOrbs) {
      orb.Reset();
    }
  }
  
  public IEnumerator coPlayPressed() {
    // Disable all buttons
    foreach (tk2dButton button in cachedButtons) {
      button.enabled = false;
    }
    cachedSoundButton.enabled = false;
    
    // Check if instance of SavedGameManager exists
    if (SavedGameManager.Inst == null) {
      Debug.LogError("Error! Could not create Instance of SavedGameManager!");
    }
    
    // Normal Play button pressed, so transition to the Level Select area
    if (Application.loadedLevelName.Equals("TrailerScene") == false) {
      // Begin selecting level area
      yield return StartCoroutine(GameObject.Find("MenuTransition").GetComponent<MenuTransition>().coAnimIn(false));
      yield return Application.LoadLevelAdditiveAsync("LevelSelect");
      GameObject.Find("LevelSelect").GetComponent<LevelSelectWorld>().AppearAndEnable();
    }
    
    if (Application.loadedLevelName.Equals("TrailerScene") == false) {
      // Remove the mats and textures from the scene to save on memory
      Object[] mats = FindSceneObjectsOfType(typeof(Material));
      for (int i = mats.Length - 1; i >= 0; i--) {
        if (mats[i].name.Equals("MainMenu_atlas0_material") || mats[i].name.Equals("MostMenus_atlas0_material")) {
          DestroyImmediate(mats[i]);
        }
      }
      Object[] textures = FindSceneObjectsOfType(typeof(Texture));
      for (int i = textures.Length - 1; i >= 0; i--) {
        if (textures[i].name.Equals("MainMenu_atlas0") || textures[i].name.Equals("MostMenus_atlas0")) {
          DestroyImmediate(textures[i]);
        }
      }

      Destroy(GameObject.Find("MainMenuScene"));
      GameObject.Find("MenuTransition").GetComponent<MenuTransition>().AnimOut(false);
    } else {
      cachedTransform.localPosition = new Vector3(cachedTransform.localPosition.x,
                                                  cachedTransform.localPosition.y,
                                                  cachedTransform.localPosition.z + 50);
      yield return StartCoroutine(GameObject.Find("Menus/Page5/LevelSelectWorld").GetComponent<LevelSelectWorld>().coAnimIn());
      
      // Start hiding objects since we'll need to to for a game scene
      foreach (tk2dButton button in cachedButtons) {
        button.Hide();
      }
      cachedSoundButton.Hide();
      foreach (tk2dSprite sprite in cachedBodyParts) {
        sprite.cachedRenderer.enabled = false;
      }
      cachedBodyPartsAnim.enabled = false;
      cachedHeadAnim.enabled = false;
      foreach (Orb orb in cachedOrbs) {
        orb.Disappear();
      }
      
      cachedBG.cachedRenderer.enabled = false;
      cachedGreenPlanet.cachedRenderer.enabled = false;
      cachedGreenPlanetRotate.enabled = false; // GreenPlanet animated rotation
      cachedSun.cachedRenderer.enabled = false;
      cachedSunRotate.enabled = false; // Sun animated rotation
      cachedEarth.Hide();
      
      cachedTransform.localPosition = new Vector3(cachedTransform.localPosition.x,
                                                  cachedTransform.localPosition.y,
                                                  cachedTransform.localPosition.z - 50);
    }
  }
  
#endregion
  
#region Private
  // Continue button was pressed
  private IEnumerator ContinuePressed() {
    yield return StartCoroutine(coMoveScreen(true)); // Move to center, and yield on completion
    
    StartCoroutine(GameObject.Find("MainMenuScene/ContinueGame").GetComponent<ContinueGameMenu>().coAnimIn()); // aniamate in the Continue Game screen
  }
  
  // Info Orbs was pressed
  private IEnumerator InfoOrbsPressed() {
    yield return StartCoroutine(coMoveScreen(true)); // Move to center, and yield on completion
    
    StartCoroutine(GameObject.Find("MainMenuScene/InfoOrbs").GetComponent<InfoOrbsMenu>().coAnimIn()); // animate in the InfoOrbs screen
  }
  
  // Score button was pressed
  private IEnumerator ScorePressed() {
    yield return StartCoroutine(coMoveScreen(true)); // Move to center, and yield on completion
    
    StartCoroutine(GameObject.Find("MainMenuScene/Scores").GetComponent<ScoresMenu>().coAnimIn()); // animate in the Scores screen
  }
  
  // Settings was pressed
  private IEnumerator SettingsPressed() {
    yield return StartCoroutine(coMoveScreen(true)); // Move to center, and yield on completion
    
    StartCoroutine(GameObject.Find("MainMenuScene/Settings").GetComponent<SettingsMenu>().coAnimIn()); // animate in the Settings screen
  }
  
  // This is a helper function used by all the other buttons besides Play to control the position
  // and animations of each of the secondary screens
  public IEnumerator coMoveScreen(bool toCenter) {
    // Fade out the buttons
    if (toCenter) {
      foreach (tk2dButton button in cachedButtons) {
        if (button == cachedButtons[cachedButtons.Length - 1]) {
          yield return StartCoroutine(button.coColour(button.color.r, button.color.g, button.color.b, 0, 0.4f));
        }
        else {
          button.PlayColourAnimation(button.color.r, button.color.g, button.color.b, 0, 0.4f);
        }
      }
      foreach (tk2dButton button in cachedButtons) {
        button.Hide();
        button.enabled = false;
      }

      // Disable the parallax animation from happening
      // Get each of the objects' positions, since the animation will stop them
      // where they were when they were stopped, so we need them each time
      m_MenuPartStarts = new Vector3[cachedBodyParts.Length];
      for (int i = 0; i < cachedBodyParts.Length; i++) {
        m_MenuPartStarts[i] = cachedBodyParts[i].cachedTransform.localPosition;
      }
      cachedBodyPartsAnim.enabled = false;
      cachedHeadAnim.enabled = false;
      cachedLogoAnim.enabled = false;
      
      // Disable the Orb sinking effect, and get the Orbs' positions
      m_OrbStarts = new Vector3[cachedOrbs.Length];
      for (int i = 0; i < cachedOrbs.Length; i++) {
        cachedOrbs[i].shouldAnimatePosition = false;
        m_OrbStarts[i] = cachedOrbs[i].cachedTransform.localPosition;
      }
    }

    // Animate the Earth rolling back to center/left
    cachedEarth.Roll(toCenter);

    // Animate in/out the robot and logo parallax movement
    float t = 0.0f;
    float duration = 1.0f;
    while (t < duration) {
      t += Time.deltaTime;
      if (t > duration) { t = duration; }

      for (int i = 0; i < cachedBodyParts.Length; i++) {
        cachedBodyParts[i].cachedTransform.localPosition =
          new Vector3(tk2dEasing.Ease(toCenter ? m_MenuPartStarts[i].x : m_MenuPartStarts[i].x - 3105.0f,
                                      toCenter ? m_MenuPartStarts[i].x - 3105.0f : m_MenuPartStarts[i].x,
                                      t/duration),
                      tk2dEasing.Ease(toCenter ? m_MenuPartStarts[i].y : m_MenuPartStarts[i].y + 1200.0f,
                                      toCenter ? m_MenuPartStarts[i].y + 1200.0f : m_MenuPartStarts[i].y,
                                      t/duration),
                      m_MenuPartStarts[i].z);
      }

      // Animate in/out the Orbs sinking from scene
      for (int i = 0; i < cachedOrbs.Length; i++) {
        cachedOrbs[i].cachedTransform.localPosition = 
          new Vector3(tk2dEasing.Ease(toCenter ? m_OrbStarts[i].x : m_OrbStarts[i].x - 3105.0f,
                                      toCenter ? m_OrbStarts[i].x - 3105.0f : m_OrbStarts[i].x,
                                      t/duration),
                      tk2dEasing.Ease(toCenter ? m_OrbStarts[i].y : m_OrbStarts[i].y + 1200.0f,
                                      toCenter ? m_OrbStarts[i].y + 1200.0f : m_OrbStarts[i].y,
                                      t/duration),
                      m_OrbStarts[i].z);
      }
                                                                                                   
      cachedGreenPlanet.cachedTransform.localPosition =
        new Vector3(tk2dEasing.Ease(toCenter ? -1140 : -1500, toCenter ? -1500 : -1140, t/duration),
                    tk2dEasing.Ease(toCenter ? 775 : 915, toCenter ? 915 : 775, t/duration),
                    cachedGreenPlanet.cachedTransform.localPosition.z);
      cachedSun.cachedTransform.localPosition =
        new Vector3(tk2dEasing.Ease(toCenter ? -750 : -800, toCenter ? -800 : -750, t/duration),
                    tk2dEasing.Ease(toCenter ? -325: -305, toCenter ? -305: -325, t/duration),
                    cachedSun.cachedTransform.localPosition.z);
      yield return 0;
    }

    if (!toCenter) {
      // Re-enable the parallax effect
      cachedBodyPartsAnim.enabled = true;
      cachedHeadAnim.enabled = true;
      cachedLogoAnim.enabled = true;
      foreach (Orb orb in cachedOrbs) { orb.shouldAnimatePosition = true; } // The Orbs bob again
      
      // Show the buttons
      foreach (tk2dButton button in cachedButtons) {
        button.Show();
        if (button == cachedButtons[cachedButtons.Length - 1]) {
          yield return StartCoroutine(button.coColour(button.color.r, button.color.g, button.color.b, 1, 0.4f));
        }
        else {
          button.PlayColourAnimation(button.color.r, button.color.g, button.color.b, 1, 0.4f);
        }
      }
      foreach (tk2dButton button in cachedButtons) {
        button.enabled = true;
      }
    }
    
    // Done
  }
#endregion

#region Tooltip callbacks
  // Facebook URL
  public void FacebookButtonPressed(tk2dButton sender) {
    Application.OpenURL("http://en-gb.facebook.com/example.game");
  }
  
  // Twitter URL
  public void TwitterButtonPressed(tk2dButton sender) {
    Application.OpenURL("https://twitter.com/#!/examplegroup");
  }
  
  // Norranor URL
  public void NorranorButtonPressed(tk2dButton sender) {
    Application.OpenURL("http://www.sponsor.example/game/");
  }
#endregion
}
