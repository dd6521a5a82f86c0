/*
 * Plays a scripted sequence of scene "pages" as chained coroutines, moving sprites, menu screens,
 * characters and one shared white overlay that covers most cuts between pages. OnEnable starts a
 * master coroutine, and it waits for each page transition to finish before starting the next. A
 * transition usually brings up the incoming page, tears down the outgoing one, and then animates
 * through per-frame eased loops that clamp elapsed time to the tween length. Most cuts work as a
 * handoff through coFadeWhiteScreen: one transition ends by fading the overlay to opaque, and the
 * next swaps pages under it and fades it back. Every transition takes a standAlone flag. When it
 * is false the body runs once; when it is true the body repeats with a one-second pause for as
 * long as the component stays enabled. Scene objects are found by child path below this transform,
 * so a renamed or moved child makes FindChild return null and the following GetComponent throw.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Unity keeps running a MonoBehaviour's coroutines after the component is disabled and stops them
/// only when the GameObject is deactivated or destroyed, or when they are stopped explicitly. For
/// this reason every loop here tests enabled itself, so disabling the component lets the running
/// sequence wind down at its next check.
/// </summary>
public class Trailer : MonoBehaviour
{
    /// <summary>
    /// Backing field for cachedTransform, filled on first read and null until then.
    /// </summary>
    private Transform m_Transform;
    /// <summary>
    /// Stop flag shared by all coApplianceJump coroutines. coPage20ToPage21 clears it before
    /// starting them and sets it after four seconds. Each hop loop checks it every frame and quits
    /// mid-hop, so the appliances freeze wherever that frame left them.
    /// </summary>
    private bool m_StopAppliances;
    /// <summary>
    /// Backing field for cachedGlobalWhiteScreen. The overlay is found by a scene path outside this
    /// transform's hierarchy, and every coFadeWhiteScreen call uses it.
    /// </summary>
    private tk2dGradientSprite m_GlobalWhiteScreen;
    public Transform cachedTransform
    {
        get
        {
            // Unity overloads == for objects, so a destroyed Transform also compares equal to null
            // here and gets fetched again instead of being returned stale.
            if (m_Transform == null)
            {
                m_Transform = transform;
            }
            return m_Transform;
        }
    }
    public tk2dGradientSprite cachedGlobalWhiteScreen
    {
        get
        {
            if (m_GlobalWhiteScreen == null)
            {
                // GameObject.Find takes a path from the scene root and skips inactive objects, so
                // Menus/WhiteFade must exist and be active on first use. Otherwise Find returns
                // null and GetComponent throws. Once found, the reference is kept and no further
                // search happens.
                m_GlobalWhiteScreen = GameObject.Find("Menus/WhiteFade").GetComponent<tk2dGradientSprite>();
            }
            return m_GlobalWhiteScreen;
        }
    }

    /// <summary>
    /// Runs each time the component becomes enabled, including the first time. Turning the
    /// component off and on again therefore starts a second full run; the earlier run is not
    /// stopped.
    /// </summary>
    void OnEnable()
    {
        StartCoroutine(coPlayRestOfTrailer());
    }

    // Capture screenshots for a GIF!
    IEnumerator coCaptureScreen()
    {
        // Used only to build file names, so frames are written as Trailer0.png, Trailer1.png and
        // so on, one per rendered frame, numbered without gaps.
        int frameNum = 0;

        while (enabled)
        {
            // WaitForEndOfFrame resumes after the frame has been rendered, so each capture shows
            // that frame's finished image. The loop ends once the component is disabled.
            yield return new WaitForEndOfFrame();

            Application.CaptureScreenshot("Trailer" + frameNum + ".png");
            frameNum++;
        }
    }

    /// <summary>
    /// Calls the transitions in a fixed order, each with standAlone false so each body runs once.
    /// Because each StartCoroutine is yielded, a transition starts only after the previous one has
    /// finished. The order matters: later transitions tear down objects set up by earlier ones (for
    /// example coPage11ToPage12 disables what coPage10ToPage11 enabled), and a transition that
    /// begins by fading from white expects the previous one to have ended on white.
    /// </summary>
    public IEnumerator coPlayRestOfTrailer()
    {
        yield return StartCoroutine(coPage1ToPage2(false));
        yield return StartCoroutine(coPage3ToPage4(false));
        yield return StartCoroutine(coPage4ToPage5(false));
        yield return StartCoroutine(coPage5ToPage6(false));
        yield return StartCoroutine(coPage6ToPage7(false));
        yield return StartCoroutine(coPage7ToPage8(false));
        yield return StartCoroutine(coPage8ToPage9(false));
        yield return StartCoroutine(coPage9ToPage10(false));
        yield return StartCoroutine(coPage10ToPage11(false));
        yield return StartCoroutine(coPage11ToPage12(false));
        yield return StartCoroutine(coPage12ToPage13(false));
        yield return StartCoroutine(coPage13ToPage14(false));
        yield return StartCoroutine(coPage14ToPage15(false));
        yield return StartCoroutine(coPage15ToPage16(false));
        yield return StartCoroutine(coPage16ToPage17(false));
        yield return StartCoroutine(coPage17ToPage18(false));
        yield return StartCoroutine(coPage18ToPage19(false));
        yield return StartCoroutine(coPage19ToPage20(false));
        yield return StartCoroutine(coPage20ToPage21(false));
        yield return StartCoroutine(coPage21ToPage22(false));
        yield return StartCoroutine(coPage22ToPage23(false));
        yield return StartCoroutine(coPage23ToPage24ToPage25(false));
    }

    /// <summary>
    /// Shows Page1's background, then plays the Page2 splash intro over it, removes Page1, and
    /// finishes the splash.
    /// </summary>
    private IEnumerator coPage1ToPage2(bool standAlone)
    {
        Transform page1 = cachedTransform.FindChild("Page1");
        tk2dSprite BG = page1.FindChild("BG").GetComponent<tk2dSprite>();
        // Loop shape shared by every transition. While the component is enabled the body runs;
        // standAlone false breaks after one pass, and standAlone true waits and repeats so a
        // section can be replayed on its own. If the component is already disabled on arrival, the
        // body is skipped entirely.
        while (enabled)
        {
            // Re-shown at the top of each pass, so a standalone repeat starts from the background
            // even though Page1 was made to disappear further down.
            BG.cachedRenderer.enabled = true;
            yield return new WaitForSeconds(3.2f);

            // GameSplash's start routine is waited on, so Page1 is disabled and hidden only after
            // coAnimStart completes, and coPerformAnim starts once Page1 is gone.
            yield return StartCoroutine(cachedTransform.FindChild("Page2/GameSplash").GetComponent<GameSplash>().coAnimStart());

            // Disable then Disappear is the order used wherever this class tears a menu screen
            // down, and Appear then Enable wherever it brings one up.
            cachedTransform.FindChild("Page1").GetComponent<tk2dMenuScreen>().Disable();
            cachedTransform.FindChild("Page1").GetComponent<tk2dMenuScreen>().Disappear();
            yield return StartCoroutine(cachedTransform.FindChild("Page2/GameSplash").GetComponent<GameSplash>().coPerformAnim());

            yield return new WaitForSeconds(2f);

            // A standalone pass hides Page2 after one more second so the next pass starts clean.
            // In the full sequence Page2 is left up, and the method exits with it still shown.
            if (standAlone)
            {
                yield return new WaitForSeconds(1f);
                cachedTransform.FindChild("Page2").GetComponent<tk2dMenuScreen>().Disable();
                cachedTransform.FindChild("Page2").GetComponent<tk2dMenuScreen>().Disappear();
            }
            else
            {
                break;
            }
        }
    }

    private IEnumerator coPage3ToPage4(bool standAlone)
    {
        Transform page4 = cachedTransform.FindChild("Page4");
        MainMenu mainMenu = cachedTransform.FindChild("Page3/MainMenu").GetComponent<MainMenu>();
        tk2dSprite earthFade = page4.FindChild("EarthFade").GetComponent<tk2dSprite>();
        tk2dSprite text = page4.FindChild("Text").GetComponent<tk2dSprite>();
        // GetComponentsInChildren skips inactive objects, so only the orbs active under Page4 at
        // this moment are collected. The same array is reset on every pass.
        Orb[] orbs = page4.GetComponentsInChildren<Orb>();
        Transform topLeft = page4.FindChild("Orbs/TopLeft");
        Transform topRight = page4.FindChild("Orbs/TopRight");
        Transform botLeft = page4.FindChild("Orbs/BotLeft");
        Transform botRight = page4.FindChild("Orbs/BotRight");

        // Only a standalone run brings the main menu up here. In the full sequence this method
        // relies on the menu state left by the scene at that point.
        if (standAlone)
        {
            mainMenu.AppearAndEnable();
        }

        while (enabled)
        {
            // Start values for each pass: the earth fade and text are set fully transparent, and
            // the four orb groups are pushed out to the corners at ±600 on x and y, keeping their
            // z. The eased loop below brings the groups in from exactly these values, so both sets
            // of numbers must stay in step.
            earthFade.color = new Color(earthFade.color.r, earthFade.color.g, earthFade.color.b, 0f);
            text.color = new Color(text.color.r, text.color.g, text.color.b, 0f);
            topLeft.localPosition = new Vector3(-600f, 600f, topLeft.localPosition.z);
            topRight.localPosition = new Vector3(600f, 600f, topRight.localPosition.z);
            botLeft.localPosition = new Vector3(-600f, -600f, botLeft.localPosition.z);
            botRight.localPosition = new Vector3(600f, -600f, botRight.localPosition.z);
            foreach (Orb orb in orbs)
            {
                orb.Reset();
            }

            // Toggle, a 0.3 s wait and a second Toggle show the play button pressed and then
            // released before the menu moves away.
            mainMenu.cachedTransform.FindChild("PlayButton").GetComponent<tk2dButton>().Toggle();

            yield return new WaitForSeconds(0.3f);
            mainMenu.cachedTransform.FindChild("PlayButton").GetComponent<tk2dButton>().Toggle();

            yield return new WaitForSeconds(0.1f);
            // The main menu's screen move is waited on before any Page4 art becomes visible.
            yield return StartCoroutine(mainMenu.coMoveScreen(true));

            earthFade.cachedRenderer.enabled = true;
            text.cachedRenderer.enabled = true;

            // Eased tween of 0.5 s. t grows by the frame time and is clamped to duration, so the
            // last frame uses a ratio of exactly 1 and lands on the target values. With 0.2 s
            // frames, t runs 0.2, 0.4, then 0.6 clamped to 0.5: three frames with ratios 0.4, 0.8
            // and 1. The same clamped pattern drives every tween loop in this class.
            float t = 0f;
            float duration = 0.5f;
            while (t < duration)
            {
                t += Time.deltaTime;
                if (t > duration)
                {
                    t = duration;
                }

                float val = tk2dEasing.Ease(0f, 1f, t / duration);
                earthFade.color = new Color(earthFade.color.r, earthFade.color.g, earthFade.color.b, val);
                text.color = new Color(text.color.r, text.color.g, text.color.b, val);

                // The orb groups slide from the corners to the local origin with quadratic
                // ease-out: posSix goes from 600 to 0 and negSix from -600 to 0. Each group takes
                // its corner's sign pair, so TopLeft uses (negSix, posSix) and BotRight uses
                // (posSix, negSix).
                float posSix = tk2dEasing.Ease(EasingDirection.Out, EasingType.Quadratic, 600f, 0f, t / duration);
                float negSix = tk2dEasing.Ease(EasingDirection.Out, EasingType.Quadratic, -600f, 0f, t / duration);

                topLeft.localPosition = new Vector3(negSix, posSix, topLeft.localPosition.z);
                topRight.localPosition = new Vector3(posSix, posSix, topRight.localPosition.z);
                botLeft.localPosition = new Vector3(negSix, negSix, botLeft.localPosition.z);
                botRight.localPosition = new Vector3(posSix, negSix, botRight.localPosition.z);

                yield return null;
            }

            // The finished Page4 is held for 4 s before the method exits or a standalone pass
            // repeats.
            yield return new WaitForSeconds(4f);

            if (standAlone)
            {
                yield return new WaitForSeconds(1f);
            }
            else
            {
                break;
            }
        }
    }

    private IEnumerator coPage4ToPage5(bool standAlone)
    {
        Transform page4 = cachedTransform.FindChild("Page4");
        LevelSelectWorld levelWorld = cachedTransform.FindChild("Page5/LevelSelectWorld").GetComponent<LevelSelectWorld>();
        tk2dSprite magGlass = levelWorld.cachedTransform.FindChild("MagnifyingGlass").GetComponent<tk2dSprite>();

        // Set once before the branch and again at the top of each pass, so both paths start with
        // the low magnifying-glass sprite and world 1 selected.
        magGlass.spriteId = magGlass.GetSpriteIdByName("Magnifying-glass-lo");

        levelWorld.selectedWorld = 1;

        if (!standAlone)
        {
            // Move it forward
            levelWorld.cachedTransform.localPosition = new Vector3(levelWorld.cachedTransform.localPosition.x, levelWorld.cachedTransform.localPosition.y, levelWorld.cachedTransform.localPosition.z - 50f);
            MainMenu mainMenu = cachedTransform.FindChild("Page3/MainMenu").GetComponent<MainMenu>();

            // The z offsets come in balanced pairs. The level world was moved 50 toward negative z
            // just above. Page4 goes 50 the other way while coPlayPressed runs and comes back by
            // the same amount. The level world gets its 50 back once Page4's art is hidden.
            // Changing one offset without its partner leaves an object shifted in depth for the
            // rest of the run.
            page4.localPosition = new Vector3(page4.localPosition.x, page4.localPosition.y, page4.localPosition.z + 50f);
            // Page4 stays shifted until the main menu's play-pressed routine has finished.
            yield return StartCoroutine(mainMenu.coPlayPressed());
            page4.localPosition = new Vector3(page4.localPosition.x, page4.localPosition.y, page4.localPosition.z - 50f);

            tk2dSprite earthFade = cachedTransform.FindChild("Page4/EarthFade").GetComponent<tk2dSprite>();
            tk2dSprite text = cachedTransform.FindChild("Page4/Text").GetComponent<tk2dSprite>();
            Orb[] orbs = cachedTransform.FindChild("Page4").GetComponentsInChildren<Orb>();

            // Page4's earth fade, text and orbs are hidden only after the play-pressed routine,
            // just before the level world returns to its depth.
            earthFade.cachedRenderer.enabled = false;
            text.cachedRenderer.enabled = false;
            earthFade.cachedRenderer.enabled = false;
            text.cachedRenderer.enabled = false;
            foreach (Orb orb in orbs)
            {
                orb.Disappear();
            }

            levelWorld.cachedTransform.localPosition = new Vector3(levelWorld.cachedTransform.localPosition.x, levelWorld.cachedTransform.localPosition.y, levelWorld.cachedTransform.localPosition.z + 50f);
        }
        else
        {
            // A standalone run shows the level world directly, without the main-menu handoff.
            levelWorld.AppearAndEnable();
        }

        while (enabled)
        {
            magGlass.spriteId = magGlass.GetSpriteIdByName("Magnifying-glass-lo");
            levelWorld.selectedWorld = 1;

            // Each pass starts from world 1, calls LeftPressed twice 0.9 s apart, then forces
            // selectedWorld to 2 and presses once more, and finally switches the glass to its high
            // sprite. Setting selectedWorld just before the third press fixes the state that press
            // starts from, whatever the earlier presses changed. null is passed as the argument
            // every time.
            levelWorld.LeftPressed(null);
            yield return new WaitForSeconds(0.9f);
            levelWorld.LeftPressed(null);
            yield return new WaitForSeconds(0.9f);
            levelWorld.selectedWorld = 2;
            levelWorld.LeftPressed(null);
            yield return new WaitForSeconds(0.9f);

            magGlass.spriteId = magGlass.GetSpriteIdByName("Magnifying-glass-hi");

            yield return new WaitForSeconds(0.3f);

            if (standAlone)
            {
                yield return new WaitForSeconds(1f);
            }
            else
            {
                break;
            }
        }

        // Ends on a 0.25 s fade to opaque white. coPage5ToPage6 swaps pages under it and fades
        // back.
        yield return StartCoroutine(coFadeWhiteScreen(0f, 1f, 0.25f));
    }

    private IEnumerator coPage5ToPage6(bool standAlone)
    {
        Transform page6 = cachedTransform.FindChild("Page6");
        tk2dSprite bg = page6.FindChild("BG").GetComponent<tk2dSprite>();
        tk2dSprite bushes = page6.FindChild("Bushes").GetComponent<tk2dSprite>();
        tk2dSprite postcards = page6.FindChild("Postcards").GetComponent<tk2dSprite>();
        CustomAnimation postcardAnim = postcards.GetComponent<CustomAnimation>();
        tk2dSprite text = page6.FindChild("Text").GetComponent<tk2dSprite>();
        CustomAnimation textAnim = text.GetComponent<CustomAnimation>();
        Orb[] orbs = page6.GetComponentsInChildren<Orb>();

        // Page6's sprites and CustomAnimation components are switched on directly here, rather
        // than through Appear on Page6's menu screen.
        bg.cachedRenderer.enabled = true;
        bushes.cachedRenderer.enabled = true;
        postcards.cachedRenderer.enabled = true;
        text.cachedRenderer.enabled = true;
        postcardAnim.enabled = true;
        textAnim.enabled = true;
        foreach (Orb orb in orbs)
        {
            orb.Reset();
        }

        // The level select is hidden while the screen is still white from the previous fade. The
        // overlay then clears over 0.25 s and is waited on before the hold starts.
        LevelSelectWorld levelSelect = cachedTransform.FindChild("Page5/LevelSelectWorld").GetComponent<LevelSelectWorld>();
        levelSelect.DisappearAndDisable();

        yield return StartCoroutine(coFadeWhiteScreen(1f, 0f, 0.25f));

        while (enabled)
        {
            // Page6 is held for 2 s. A standalone pass adds 1 s and holds again, and the overlay
            // stays clear between passes.
            yield return new WaitForSeconds(2f);
            if (standAlone)
            {
                yield return new WaitForSeconds(1f);
            }
            else
            {
                break;
            }
        }

        yield return StartCoroutine(coFadeWhiteScreen(0f, 1f, 0.25f));
    }

    private IEnumerator coPage6ToPage7(bool standAlone)
    {
        LevelSelectZone zone = cachedTransform.FindChild("Page7/LevelSelectZone").GetComponent<LevelSelectZone>();
        // The zone view comes up on Europe before Page6 is removed, while the overlay is still
        // opaque.
        zone.AppearAndEnable(WorldLocation.Europe);

        Transform page6 = cachedTransform.FindChild("Page6");
        page6.GetComponent<tk2dMenuScreen>().Disable();
        page6.GetComponent<tk2dMenuScreen>().Disappear();

        // Page6's orbs are hidden one by one as well as through the page's Disappear call.
        Orb[] orbs = page6.GetComponentsInChildren<Orb>();
        foreach (Orb orb in orbs)
        {
            orb.Disappear();
        }

        // This transition does not end with a fade to white, because coPage7ToPage8 continues on
        // the same zone view without a cut.
        yield return StartCoroutine(coFadeWhiteScreen(1f, 0f, 0.25f));

        while (enabled)
        {
            // Only 0.6 s is spent on the zone view before the next transition takes over.
            yield return new WaitForSeconds(0.6f);
            if (standAlone)
            {
                yield return new WaitForSeconds(1f);
            }
            else
            {
                break;
            }
        }
    }

    private IEnumerator coPage7ToPage8(bool standAlone)
    {
        // Every sprite used below comes from a fixed path under the zone object and is looked up
        // once, before the loop.
        LevelSelectZone zone = cachedTransform.FindChild("Page7/LevelSelectZone").GetComponent<LevelSelectZone>();
        tk2dSprite china = zone.cachedTransform.FindChild("China/BG").GetComponent<tk2dSprite>();
        tk2dSprite chinaTitle = zone.cachedTransform.FindChild("China/Title").GetComponent<tk2dSprite>();
        tk2dSprite usa = zone.cachedTransform.FindChild("USA/BG").GetComponent<tk2dSprite>();
        tk2dSprite usaTitle = zone.cachedTransform.FindChild("USA/Title").GetComponent<tk2dSprite>();
        FourVertexGradient fade = zone.cachedTransform.FindChild("ZonePopup/BGFade").GetComponent<FourVertexGradient>();
        tk2dSprite europe = zone.cachedTransform.FindChild("Europe/BG").GetComponent<tk2dSprite>();
        tk2dSprite europeTitle = zone.cachedTransform.FindChild("Europe/Title").GetComponent<tk2dSprite>();
        tk2dSprite[] clouds = zone.cachedTransform.FindChild("Clouds").GetComponentsInChildren<tk2dSprite>();
        Transform zoneAreas = zone.cachedTransform.FindChild("ZoneAreas");

        while (enabled)
        {
            // Brings the zone back up when its appeared flag is off, for example when this method
            // is run on its own. When it follows coPage6ToPage7 the zone is already up.
            if (!zone.appeared)
            {
                zone.AppearAndEnable(WorldLocation.Europe);
            }

            // The popup background fade is placed at z -1 and set to alpha 0. coColour is then
            // waited on while it rises to alpha 0.5 over 0.3 s, keeping its rgb.
            fade.cachedTransform.localPosition = new Vector3(fade.cachedTransform.localPosition.x, fade.cachedTransform.localPosition.y, -1f);
            fade.color = new Color(fade.color.r, fade.color.g, fade.color.b, 0f);
            fade.cachedRenderer.enabled = true;
            yield return StartCoroutine(fade.coColour(fade.color.r, fade.color.g, fade.color.b, 0.5f, 0.3f));

            // Page8's flags are found inside the loop, and their sprites and animations are
            // switched on. coPage8ToPage9 later scrolls them down and hides them.
            Transform flagsTop = cachedTransform.FindChild("Page8/FlagsTop");
            Transform flagsBot = cachedTransform.FindChild("Page8/FlagsBot");
            CustomAnimation flagsTopAnim = flagsTop.GetComponent<CustomAnimation>();
            CustomAnimation flagsBotAnim = flagsBot.GetComponent<CustomAnimation>();
            tk2dSprite[] sprites = flagsTop.GetComponentsInChildren<tk2dSprite>();
            foreach (tk2dSprite sprite in sprites)
            {
                sprite.cachedRenderer.enabled = true;
            }
            sprites = flagsBot.GetComponentsInChildren<tk2dSprite>();
            foreach (tk2dSprite sprite in sprites)
            {
                sprite.cachedRenderer.enabled = true;
            }
            flagsTopAnim.enabled = true;
            flagsBotAnim.enabled = true;

            yield return new WaitForSeconds(1.4f);

            // Cross-fade to USA. Its background and title start at alpha 0. The background fades
            // to 1 over 0.3 s, the Europe title fades out over 0.15 s, and the USA title fades in
            // for 0.15 s after a 0.15 s delay, so the two titles hand over in turn. These
            // animations are not waited on; the 1.4 s wait below covers them.
            usa.color = new Color(usa.color.r, usa.color.g, usa.color.b, 0f);
            usaTitle.color = new Color(usaTitle.color.r, usaTitle.color.g, usaTitle.color.b, 0f);
            usa.cachedRenderer.enabled = true;
            usaTitle.cachedRenderer.enabled = true;
            usa.PlayColourAnimation(usa.color.r, usa.color.g, usa.color.b, 1f, 0.3f);
            europeTitle.PlayColourAnimation(usa.color.r, usa.color.g, usa.color.b, 0f, 0.15f);
            usaTitle.PlayColourAnimationAfter(usa.color.r, usa.color.g, usa.color.b, 1f, 0.15f, 0.15f);
            zoneAreas.localPosition = new Vector3(zoneAreas.localPosition.x, zoneAreas.localPosition.y, 1f);

            yield return new WaitForSeconds(1.4f);

            // After 1.4 s the Europe layer is cleared: the clouds are hidden, DestroyLocation is
            // called on the zone, and the Europe background and title are hidden. USA is then
            // moved to z 10 before China fades in with the same 0.3 s and 0.15 s pattern.
            foreach (tk2dSprite cloud in clouds)
            {
                cloud.cachedRenderer.enabled = false;
            }
            zone.DestroyLocation();
            europeTitle.cachedRenderer.enabled = false;
            europe.cachedRenderer.enabled = false;
            usa.cachedTransform.localPosition = new Vector3(usa.cachedTransform.localPosition.x, usa.cachedTransform.localPosition.y, 10f);

            china.color = new Color(china.color.r, china.color.g, china.color.b, 0f);
            chinaTitle.color = new Color(chinaTitle.color.r, chinaTitle.color.g, chinaTitle.color.b, 0f);
            china.cachedRenderer.enabled = true;
            chinaTitle.cachedRenderer.enabled = true;
            china.PlayColourAnimation(china.color.r, china.color.g, china.color.b, 1f, 0.3f);
            usaTitle.PlayColourAnimation(china.color.r, china.color.g, china.color.b, 0f, 0.15f);
            chinaTitle.PlayColourAnimationAfter(china.color.r, china.color.g, china.color.b, 1f, 0.15f, 0.15f);

            // China is held for 1.5 s. coPage8ToPage9 follows without a fade.
            yield return new WaitForSeconds(1.5f);

            if (standAlone)
            {
                yield return new WaitForSeconds(1f);
            }
            else
            {
                break;
            }
        }
    }

    private IEnumerator coPage8ToPage9(bool standAlone)
    {
        Transform page9 = cachedTransform.FindChild("Page9");
        tk2dSprite bg = page9.FindChild("BG").GetComponent<tk2dSprite>();
        tk2dSprite earth = page9.FindChild("Earth").GetComponent<tk2dSprite>();
        tk2dSprite sun = page9.FindChild("Sun").GetComponent<tk2dSprite>();
        CustomAnimation sunAnim = sun.GetComponent<CustomAnimation>();
        tk2dSprite greenPlanet = page9.FindChild("GreenPlanet").GetComponent<tk2dSprite>();
        CustomAnimation greenPlanetAnim = greenPlanet.GetComponent<CustomAnimation>();
        tk2dSprite burst = page9.FindChild("Burst").GetComponent<tk2dSprite>();
        CustomAnimation burstAnim = burst.GetComponent<CustomAnimation>();
        tk2dSprite speedLines = page9.FindChild("SpeedLines/SpeedLines").GetComponent<tk2dSprite>();
        CustomAnimation speedLinesAnim = speedLines.GetComponent<CustomAnimation>();
        tk2dMaskSprite speedLinesMask = page9.FindChild("SpeedLinesMask").GetComponent<tk2dMaskSprite>();
        tk2dGradientSprite whiteScreen = page9.FindChild("WhiteScreen").GetComponent<tk2dGradientSprite>();
        tk2dSprite[] asteroids = page9.FindChild("Asteroids").GetComponentsInChildren<tk2dSprite>();
        Transform richie = page9.FindChild("Richie");
        tk2dSprite richieBurst = richie.FindChild("RichieBurst").GetComponent<tk2dSprite>();
        CustomAnimation richieBurstAnim = richieBurst.GetComponent<CustomAnimation>();
        tk2dSprite richieOrb = richie.FindChild("RichieOrb").GetComponent<tk2dSprite>();

        // The zone and Page8 both move 50 toward negative z for the fall. Page8 gets its 50 back
        // after the fall, and the zone gets it back when it is restored to its start x and y, so
        // the depth shifts cancel out.
        LevelSelectZone zone = cachedTransform.FindChild("Page7/LevelSelectZone").GetComponent<LevelSelectZone>();
        zone.cachedTransform.localPosition = new Vector3(zone.cachedTransform.localPosition.x, zone.cachedTransform.localPosition.y, zone.cachedTransform.localPosition.z - 50f);
        Transform page8 = cachedTransform.FindChild("Page8");
        page8.localPosition = new Vector3(page8.localPosition.x, page8.localPosition.y, page8.localPosition.z - 50f);

        // Each asteroid sprite and every CustomAnimation on it are switched on once, outside the
        // loop, and stay running through any standalone repeats.
        foreach (tk2dSprite asteroid in asteroids)
        {
            asteroid.cachedRenderer.enabled = true;
            CustomAnimation[] anims = asteroid.GetComponents<CustomAnimation>();
            foreach (CustomAnimation anim in anims)
            {
                anim.enabled = true;
            }
        }

        while (enabled)
        {
            // Reset
            richie.localScale = Vector3.zero;
			// Start values for the Richie intro. richiePos is read from this position further down
			// before anything moves it, so changing -130 and 45 here moves the start of the whole
			// first arc.
			richie.localPosition = new Vector3(-130f, 45f, richie.localPosition.z);
            // Start point for the speed-line mask. Its three stages below move relative to
            // wherever this leaves it.
            speedLinesMask.cachedTransform.localPosition = new Vector3(425f, -320f, richie.localPosition.z);

            bg.cachedRenderer.enabled = true;
            earth.cachedRenderer.enabled = true;
            sun.cachedRenderer.enabled = true;
            sunAnim.enabled = true;
            greenPlanet.cachedRenderer.enabled = true;
            greenPlanetAnim.enabled = true;

            Transform flagsTop = cachedTransform.FindChild("Page8/FlagsTop");
            Transform flagsBot = cachedTransform.FindChild("Page8/FlagsBot");

            // The zone and Page8's flags fall together. fallSpeed grows by 100 every frame rather
            // than every second, and each frame moves everything down by fallSpeed / (1 /
            // deltaTime), which is fallSpeed × deltaTime. At a steady 60 fps the first frame moves
            // 150 / 60 = 2.5 units and the second 250 / 60 ≈ 4.2 units. The loop ends once the
            // zone's local y is below -2300.
            Vector3 startZonePos = zone.cachedTransform.localPosition;
            float fallSpeed = 50f;
            float fallVel = 100f;
            while (zone.cachedTransform.localPosition.y > -2300f)
            {
                fallSpeed += fallVel;
                zone.cachedTransform.localPosition -= new Vector3(0f, fallSpeed / (1f / Time.deltaTime), 0f);
                flagsTop.localPosition -= new Vector3(0f, fallSpeed / (1f / Time.deltaTime), 0f);
                flagsBot.localPosition -= new Vector3(0f, fallSpeed / (1f / Time.deltaTime), 0f);
                yield return null;
            }

            // Cleanup after the fall: the flags are hidden, Page8's depth is restored, the Europe
            // zone is disabled, and the popup fade and the China and USA layers from
            // coPage7ToPage8 are hidden. The zone then goes back to its saved x and y.
            tk2dSprite[] sprites = flagsTop.GetComponentsInChildren<tk2dSprite>();
            foreach (tk2dSprite sprite in sprites)
            {
                sprite.cachedRenderer.enabled = false;
            }
            sprites = flagsBot.GetComponentsInChildren<tk2dSprite>();
            foreach (tk2dSprite sprite in sprites)
            {
                sprite.cachedRenderer.enabled = false;
            }

            page8.localPosition = new Vector3(page8.localPosition.x, page8.localPosition.y, page8.localPosition.z + 50f);
            zone.DisappearAndDisable(WorldLocation.Europe);
            zone.cachedTransform.FindChild("ZonePopup/BGFade").GetComponent<FourVertexGradient>().cachedRenderer.enabled = false;
            zone.cachedTransform.FindChild("China/BG").GetComponent<tk2dSprite>().cachedRenderer.enabled = false;
            zone.cachedTransform.FindChild("China/Title").GetComponent<tk2dSprite>().cachedRenderer.enabled = false;
            zone.cachedTransform.FindChild("USA/BG").GetComponent<tk2dSprite>().cachedRenderer.enabled = false;
            zone.cachedTransform.FindChild("USA/Title").GetComponent<tk2dSprite>().cachedRenderer.enabled = false;
            zone.cachedTransform.localPosition = new Vector3(startZonePos.x, startZonePos.y, zone.cachedTransform.localPosition.z + 50f);

            // Burst sequence. The grow tween is split across two loops on one ratio scale. The
            // first uses t / 0.2 and stops at 0.15 / 0.2 = 0.75. The second uses (t + 0.15) / 0.2,
            // which starts at 0.75 and ends at 1, so the burst keeps growing while Page9's white
            // flash comes in.
            yield return new WaitForSeconds(0.3f);

            burst.cachedTransform.localScale = Vector3.zero;
            burst.cachedRenderer.enabled = true;
            burstAnim.enabled = true;
            float t = 0f;
            float duration = 0.15f;
            while (t < duration)
            {
                t += Time.deltaTime;
                if (t > duration)
                {
                    t = duration;
                }

                float val = tk2dEasing.Ease(0f, 1f, t / (duration + 0.05f));
                burst.cachedTransform.localScale = new Vector3(val, val, val);

                yield return null;
            }
            // Page9's own white screen, separate from the global overlay, starts at alpha 0 on
            // both gradient colours before its renderer is turned on.
            whiteScreen.color1 = new Color(whiteScreen.color1.r, whiteScreen.color1.g, whiteScreen.color1.b, 0f);
            whiteScreen.color2 = new Color(whiteScreen.color2.r, whiteScreen.color2.g, whiteScreen.color2.b, 0f);
            whiteScreen.cachedRenderer.enabled = true;

            t = 0f;
            duration = 0.05f;
            while (t < duration)
            {
                t += Time.deltaTime;
                if (t > duration)
                {
                    t = duration;
                }

                float val = tk2dEasing.Ease(0f, 1f, (t + 0.15f) / (duration + 0.15f));
                burst.cachedTransform.localScale = new Vector3(val, val, val);

                // The flash rises to full over 0.05 s with quadratic ease-out. The next loop drops
                // it to 0 over 0.05 s with quadratic ease-in and then hides it.
                val = tk2dEasing.Ease(EasingDirection.Out, EasingType.Quadratic, 0f, 1f, t / duration);
                whiteScreen.color1 = new Color(whiteScreen.color1.r, whiteScreen.color1.g, whiteScreen.color1.b, val);
                whiteScreen.color2 = new Color(whiteScreen.color2.r, whiteScreen.color2.g, whiteScreen.color2.b, val);

                yield return null;
            }

            t = 0f;
            duration = 0.05f;
            while (t < duration)
            {
                t += Time.deltaTime;
                if (t > duration)
                {
                    t = duration;
                }

                float val = tk2dEasing.Ease(1f, 0f, t / (duration + 0.15f));
                burst.cachedTransform.localScale = new Vector3(val, val, val);

                val = tk2dEasing.Ease(EasingDirection.In, EasingType.Quadratic, 1f, 0f, t / duration);
                whiteScreen.color1 = new Color(whiteScreen.color1.r, whiteScreen.color1.g, whiteScreen.color1.b, val);
                whiteScreen.color2 = new Color(whiteScreen.color2.r, whiteScreen.color2.g, whiteScreen.color2.b, val);

                yield return null;
            }
            whiteScreen.cachedRenderer.enabled = false;

            // The burst then eases from 1 down to 0 over 0.2 s, after which its renderer and
            // animation are switched off.
            t = 0f;
            duration = 0.2f;
            while (t < duration)
            {
                t += Time.deltaTime;
                if (t > duration)
                {
                    t = duration;
                }

                float val = tk2dEasing.Ease(1f, 0f, t / duration);
                burst.cachedTransform.localScale = new Vector3(val, val, val);
                yield return null;
            }
            burst.cachedRenderer.enabled = false;
            burstAnim.enabled = false;

            // Richie's flight runs as three back-to-back tweens. Stage one (0.3 s) eases the
            // position out to (-290, 165) while the scale ratio t / 0.6 reaches 0.5. Stage two
            // (0.2 s) dives with ease-in to (50, -135) while the scale finishes its climb to 0.8
            // using (t + 0.3) / 0.5. Stage three (0.17 s) flies to (1550, -800) while shrinking
            // from 0.8 to 0.2.
            richie.localScale = Vector3.zero;
            richieBurstAnim.enabled = true;
            richieBurst.cachedRenderer.enabled = true;
            richieOrb.cachedRenderer.enabled = true;

            Vector3 richiePos = richie.localPosition;

            speedLinesMask.cachedRenderer.enabled = true;
            speedLines.cachedRenderer.enabled = true;
            // maskDir is the mask's right direction, read once. Each stage pushes the mask along
            // it from where the previous stage left it, because maskPos is re-read between stages,
            // by 20, then 200, then 1750 units.
            Vector3 maskPos = speedLinesMask.cachedTransform.localPosition;
            Vector3 maskDir = speedLinesMask.cachedTransform.right;
            speedLinesAnim.enabled = true;

            t = 0f;
            duration = 0.3f;
            while (t < duration)
            {
                t += Time.deltaTime;
				if (t > duration) 
				{
					t = duration;
				}

                float val = tk2dEasing.Ease(EasingDirection.Out, EasingType.Quadratic, 0f, 0.8f, t / (duration + 0.3f));
                richie.localScale = new Vector3(val, val, val);

				richie.localPosition = new Vector3(
					tk2dEasing.Ease(EasingDirection.Out, EasingType.Quadratic, richiePos.x, -290f, t / duration),
					tk2dEasing.Ease(EasingDirection.Out, EasingType.Quadratic, richiePos.y, 165f, t / duration),
					richie.localPosition.z);

                speedLinesMask.cachedTransform.localPosition = new Vector3(tk2dEasing.Ease(maskPos.x, maskPos.x + maskDir.x * 20f, t / duration), tk2dEasing.Ease(maskPos.y, maskPos.y + maskDir.y * 20f, t / duration), speedLinesMask.cachedTransform.localPosition.z);
                yield return null;
            }
            maskPos = speedLinesMask.cachedTransform.localPosition;

            t = 0f;
            duration = 0.2f;
            while (t < duration)
            {
                t += Time.deltaTime;
                if (t > duration)
                {
                    t = duration;
                }

                float val = tk2dEasing.Ease(EasingDirection.Out, EasingType.Quadratic, 0f, 0.8f, (t + 0.3f) / (duration + 0.3f));
                richie.localScale = new Vector3(val, val, val);

				richie.localPosition = new Vector3(
					tk2dEasing.Ease(EasingDirection.In, EasingType.Quadratic, -290f, 50f, t / duration),
					tk2dEasing.Ease(EasingDirection.In, EasingType.Quadratic, 165f, -135f, t / duration),
					richie.localPosition.z);

                speedLinesMask.cachedTransform.localPosition = new Vector3(tk2dEasing.Ease(maskPos.x, maskPos.x + maskDir.x * 200f, t / duration), tk2dEasing.Ease(maskPos.y, maskPos.y + maskDir.y * 200f, t / duration), speedLinesMask.cachedTransform.localPosition.z);
                yield return null;
            }
            maskPos = speedLinesMask.cachedTransform.localPosition;

            t = 0f;
            duration = 0.17f;
            while (t < duration)
            {
                t += Time.deltaTime;
                if (t > duration)
                {
                    t = duration;
                }

                float val = tk2dEasing.Ease(0.8f, 0.2f, t / duration);
                richie.localScale = new Vector3(val, val, val);

				richie.localPosition = new Vector3(
					tk2dEasing.Ease(50f, 1550f, t / duration),
					tk2dEasing.Ease(-135f, -800f, t / duration),
					richie.localPosition.z);

                speedLinesMask.cachedTransform.localPosition = new Vector3(tk2dEasing.Ease(maskPos.x, maskPos.x + maskDir.x * 1750f, t / duration), tk2dEasing.Ease(maskPos.y, maskPos.y + maskDir.y * 1750f, t / duration), speedLinesMask.cachedTransform.localPosition.z);
                yield return null;
            }

            if (standAlone)
            {
                yield return new WaitForSeconds(1f);
            }
            else
            {
                break;
            }
        }

        // Ends on white for coPage9ToPage10.
        yield return StartCoroutine(coFadeWhiteScreen(0f, 1f, 0.25f));
    }

    private IEnumerator coPage9ToPage10(bool standAlone)
    {
        Transform page10 = cachedTransform.FindChild("Page10");
        tk2dSprite bg = page10.FindChild("BG").GetComponent<tk2dSprite>();
        tk2dSprite backClouds = page10.FindChild("BackClouds").GetComponent<tk2dSprite>();
        CustomAnimation backCloudsAnim = backClouds.GetComponent<CustomAnimation>();
        tk2dSprite frontClouds = page10.FindChild("FrontClouds").GetComponent<tk2dSprite>();
        CustomAnimation frontCloudsAnim = frontClouds.GetComponent<CustomAnimation>();
        tk2dSprite mountains = page10.FindChild("Mountains").GetComponent<tk2dSprite>();
        CustomAnimation mountainsAnim = mountains.GetComponent<CustomAnimation>();
        tk2dSprite sun = page10.FindChild("Sun").GetComponent<tk2dSprite>();
        tk2dSprite veryBackClouds = page10.FindChild("VeryBackClouds").GetComponent<tk2dSprite>();
        CustomAnimation veryBackCloudsAnim = veryBackClouds.GetComponent<CustomAnimation>();
        tk2dSprite speedLines = page10.FindChild("SpeedLines").GetComponent<tk2dSprite>();
        CustomAnimation speedLinesAnim = speedLines.GetComponent<CustomAnimation>();
        tk2dSprite leftHand = page10.FindChild("LeftHand").GetComponent<tk2dSprite>();
        CustomAnimation leftHandAnim = leftHand.GetComponent<CustomAnimation>();
        tk2dSprite rightHand = page10.FindChild("RightHand").GetComponent<tk2dSprite>();
        CustomAnimation rightHandAnim = rightHand.GetComponent<CustomAnimation>();
        tk2dSprite text = page10.FindChild("Text").GetComponent<tk2dSprite>();
        CustomAnimation textAnim = text.GetComponent<CustomAnimation>();
        Transform movingClouds = page10.FindChild("MovingClouds");
        tk2dSprite[] clouds = movingClouds.GetComponentsInChildren<tk2dSprite>();

        // Page9 is torn down while the screen is still white.
        Transform page9 = cachedTransform.FindChild("Page9");
        page9.GetComponent<tk2dMenuScreen>().Disable();
        page9.GetComponent<tk2dMenuScreen>().Disappear();

        bg.cachedRenderer.enabled = true;
        backClouds.cachedRenderer.enabled = true;
        frontClouds.cachedRenderer.enabled = true;
        mountains.cachedRenderer.enabled = true;
        sun.cachedRenderer.enabled = true;
        veryBackClouds.cachedRenderer.enabled = true;
        backCloudsAnim.enabled = true;
        frontCloudsAnim.enabled = true;
        mountainsAnim.enabled = true;
        veryBackCloudsAnim.enabled = true;
        speedLines.cachedRenderer.enabled = true;
        speedLinesAnim.enabled = true;
        leftHand.cachedRenderer.enabled = true;
        rightHand.cachedRenderer.enabled = true;
        text.cachedRenderer.enabled = true;
        leftHandAnim.enabled = true;
        rightHandAnim.enabled = true;
        textAnim.enabled = true;
        foreach (tk2dSprite sprite in clouds)
        {
            sprite.cachedRenderer.enabled = true;
        }

        while (enabled)
        {
            // Each pass puts every MovingClouds sprite back at its parent's origin at scale 0,
            // except the one named Burst, which gets 0.15, and re-enables its CustomAnimations.
            // The type test compares exact runtime types, so only components whose class is
            // exactly FlickerOther are skipped; a subclass of FlickerOther would still be switched
            // on.
            foreach (tk2dSprite sprite in clouds)
            {
                sprite.cachedTransform.localPosition = new Vector3(0f, 0f, sprite.cachedTransform.localPosition.z);
                if (sprite.name.Equals("Burst"))
                {
                    sprite.cachedTransform.localScale = new Vector3(0.15f, 0.15f, 0.15f);
                }
                else
                {
                    sprite.cachedTransform.localScale = Vector3.zero;
                }
                CustomAnimation[] anims = sprite.GetComponents<CustomAnimation>();
                foreach (CustomAnimation anim in anims)
                {
                    if (anim.GetType() != typeof(FlickerOther))
                    {
                        anim.enabled = true;
                    }
                }
            }

            // Not yielded, so the fade from white runs during the hold below, and the 3.2 s
            // includes the 0.25 s fade.
            StartCoroutine(coFadeWhiteScreen(1f, 0f, 0.25f));

            Transform page11 = cachedTransform.FindChild("Page11");
            // Page11's smoke emitter starts emitting here, one page early. Its renderer is turned
            // on only in coPage10ToPage11, and both are turned off in coPage11ToPage12.
            ParticleEmitter smokeEmitter = page11.FindChild("UK/SmokeEmitter").GetComponent<ParticleEmitter>();
            smokeEmitter.enabled = true;

            yield return new WaitForSeconds(3.2f);

            if (standAlone)
            {
                yield return new WaitForSeconds(1f);
            }
            else
            {
                break;
            }
        }

        yield return StartCoroutine(coFadeWhiteScreen(0f, 1f, 0.25f));
    }

    private IEnumerator coPage10ToPage11(bool standAlone)
    {
        Transform page11 = cachedTransform.FindChild("Page11");
        page11.GetComponent<tk2dMenuScreen>().Appear();
        page11.GetComponent<tk2dMenuScreen>().Enable();

        Transform page10 = cachedTransform.FindChild("Page10");
        page10.GetComponent<tk2dMenuScreen>().Disable();
        page10.GetComponent<tk2dMenuScreen>().Disappear();

        // The Page11 character is brought up: controller and facial animations on, costume set
        // through the RichieController cast, and the character's collider enabled. The cast throws
        // InvalidCastException if the controller is some other subclass.
        BaseCharacterController characterController = page11.FindChild("UK/Richie").GetComponent<BaseCharacterController>();
        characterController.enabled = true;
        characterController.GetComponent<FacialAnimations>().enabled = true;
        ((RichieController)characterController).SetCostume(Costume.UK);
        characterController.cachedCharacter.cachedCollider.enabled = true;

        InfoOrbManager orbManager = page11.FindChild("UK/MainGUI/Score/InfoBack").GetComponent<InfoOrbManager>();
        // The orb display is set to 5; coPage11ToPage12 sets it back to 0.
        orbManager.SetNumOrbs(5);

        ParticleEmitter smokeEmitter = page11.FindChild("UK/SmokeEmitter").GetComponent<ParticleEmitter>();
        smokeEmitter.renderer.enabled = true;

        Transform world = page11.FindChild("UK/World");
        MoveAndTile moveAndTileBG = world.FindChild("BGs").GetComponent<MoveAndTile>();
        MoveAndTile moveAndTileTrams = world.FindChild("Trams").GetComponent<MoveAndTile>();
        world.FindChild("Trams").GetComponent<TrainBounce>().enabled = true;
        // The character is assigned to the first MovablePlatform under Trams. Later the assignment
        // is cleared for the jump and platform index 1 receives it after the landing. These
        // indices follow GetComponentsInChildren order, which is the depth-first hierarchy order
        // of the tram children.
        world.FindChild("Trams").GetComponentsInChildren<MovablePlatform>()[0].cachedCharacter = characterController.cachedCharacter;

        Orb orb = world.FindChild("Orb").GetComponent<Orb>();
        orb.enabled = true;
        orb.Reset();

        SparkScript[] sparks = world.GetComponentsInChildren<SparkScript>();
        // Spark sprites are hidden while their emitters, emitter renderers and scripts are
        // switched on.
        foreach (SparkScript spark in sparks)
        {
            spark.cachedSprite.cachedRenderer.enabled = false;
            spark.cachedSparkEmitter.enabled = true;
            spark.cachedSparkEmitterRenderer.enabled = true;
            spark.enabled = true;
        }

        while (enabled)
        {
            // Reset
            characterController.cachedCharacter.cachedTransform.localPosition = new Vector3(0f, -75f, characterController.cachedCharacter.cachedTransform.localPosition.z);
            characterController.cachedCharacter.PlayAnimation((int)RichieAnimation.Run);
            // The world and both MoveAndTile layers return to the local origin each pass, so a
            // standalone repeat follows the same path. The world x values below assume this start:
            // 0 to -1200, then the free scroll, then 600 more, then -2550 to -2700.
            world.localPosition = Vector3.zero;
            moveAndTileBG.cachedTransform.localPosition = Vector3.zero;
            moveAndTileBG.enabled = true;
            moveAndTileTrams.cachedTransform.localPosition = Vector3.zero;
            moveAndTileTrams.enabled = true;

            // Not yielded, so the overlay clears during the first 0.25 s of the 2 s run.
            StartCoroutine(coFadeWhiteScreen(1f, 0f, 0.25f));

            float t = 0f;
            float duration = 2f;
            while (t < duration)
            {
                t += Time.deltaTime;
                if (t > duration)
                {
                    t = duration;
                }

                world.localPosition = new Vector3(tk2dEasing.Ease(0f, -1200f, t / duration), world.localPosition.y, world.localPosition.z);
                yield return null;
            }

            characterController.cachedCharacter.PlayAnimation((int)RichieAnimation.JumpFlip, null, 0f, 0.1f, 0, new BaseCharacterQueuedAnimation((int)RichieAnimation.Fall, null, 0f, 0.1f, -1));

            // Let go of the train
            world.FindChild("Trams").GetComponentsInChildren<MovablePlatform>()[0].cachedCharacter = null;
            // A hand-built jump. The character's rigidbody gets an upward velocity of 1000 that
            // drops each frame by fallVel × deltaTime × 3, which is 1500 per second. It reaches
            // zero after about 0.67 s and then points down, while the world keeps scrolling. Only
            // platform 2 reporting a caught character ends this loop; its top collider is on just
            // for this wait. Disabling the component does not end the loop.
            float fallVel = 500f;
            float currYVel = 1000f;
            MovablePlatform plat = world.FindChild("Trams").GetComponentsInChildren<MovablePlatform>()[2];
            plat.cachedTransform.FindChild("TramColliderTop").collider.enabled = true;
            while (plat.cachedCharacter == null)
            {
                currYVel -= fallVel / (1f / Time.deltaTime) * 3f;
                characterController.cachedCharacter.cachedRigidBody.velocity = new Vector3(0f, currYVel, 0f);
                // Each frame, world x takes the eased value at ratio 0.75 between the current x
                // and x − 575 × deltaTime. The jumps in the later pages reuse this same step.
                world.localPosition = new Vector3(tk2dEasing.Ease(world.localPosition.x, world.localPosition.x - 575f / (1f / Time.deltaTime), 0.75f), world.localPosition.y, world.localPosition.z);
                yield return null;
            }
            plat.cachedTransform.FindChild("TramColliderTop").collider.enabled = false;
            characterController.cachedCharacter.cachedRigidBody.velocity = Vector3.zero;

            // After the catch, the character is handed to platform index 1 and Land plays with Run
            // queued. The world then scrolls 600 further over 1 s from wherever the jump left it.
            world.FindChild("Trams").GetComponentsInChildren<MovablePlatform>()[1].cachedCharacter = characterController.cachedCharacter;
            characterController.cachedCharacter.PlayAnimation((int)RichieAnimation.Land, null, 0f, 0.1f, 0, new BaseCharacterQueuedAnimation((int)RichieAnimation.Run, null, 0f, 0.1f, -1));
            float startX = world.localPosition.x;
            t = 0f;
            duration = 1f;
            while (t < duration)
            {
                t += Time.deltaTime;
                if (t > duration)
                {
                    t = duration;
                }
                world.localPosition = new Vector3(tk2dEasing.Ease(startX, startX - 600f, t / duration), world.localPosition.y, world.localPosition.z);
                yield return null;
            }

            // The fade to white runs beside the last 0.25 s scroll, so the page ends covered. That
            // scroll uses the fixed values -2550 to -2700 rather than the current x.
            StartCoroutine(coFadeWhiteScreen(0f, 1f, 0.25f));

            t = 0f;
            duration = 0.25f;
            while (t < duration)
            {
                t += Time.deltaTime;
                if (t > duration)
                {
                    t = duration;
                }
                world.localPosition = new Vector3(tk2dEasing.Ease(-2550f, -2700f, t / duration), world.localPosition.y, world.localPosition.z);
                yield return null;
            }

            if (standAlone)
            {
                yield return new WaitForSeconds(1f);
            }
            else
            {
                break;
            }
        }
    }

    private IEnumerator coPage11ToPage12(bool standAlone)
    {
        Transform page12 = cachedTransform.FindChild("Page12");
        Transform page11 = cachedTransform.FindChild("Page11");
        page12.GetComponent<tk2dMenuScreen>().Appear();
        page12.GetComponent<tk2dMenuScreen>().Enable();

        tk2dSprite richie = page12.FindChild("Richie").GetComponent<tk2dSprite>();
        Transform bull = page12.FindChild("Bull").GetComponent<Transform>();
        tk2dSprite bullHead = bull.FindChild("Head").GetComponent<tk2dSprite>();
        tk2dSprite bullArm = bull.FindChild("Arm").GetComponent<tk2dSprite>();
        tk2dSprite frontConfetti = page12.FindChild("FrontConfetti").GetComponent<tk2dSprite>();
        tk2dSprite backConfetti = page12.FindChild("BackConfetti").GetComponent<tk2dSprite>();

        // Everything coPage10ToPage11 switched on is switched off here: orb display set to 0,
        // controller, facial animations and character disabled and hidden, both MoveAndTile layers
        // and TrainBounce off, the smoke emitter and its renderer off, and the spark emitters off.
        // Anything newly enabled on Page11 needs a matching line here.
        page11.GetComponent<tk2dMenuScreen>().Disable();
        page11.GetComponent<tk2dMenuScreen>().Disappear();
        InfoOrbManager orbManager = page11.FindChild("UK/MainGUI/Score/InfoBack").GetComponent<InfoOrbManager>();
        orbManager.SetNumOrbs(0, true);
        BaseCharacterController characterController = page11.FindChild("UK/Richie").GetComponent<BaseCharacterController>();
        characterController.enabled = false;
        characterController.GetComponent<FacialAnimations>().enabled = false;
        characterController.cachedCharacter.enabled = false;
        characterController.cachedCharacter.Disappear();
        Transform world = page11.FindChild("UK/World");
        world.FindChild("BGs").GetComponent<MoveAndTile>().enabled = false;
        world.FindChild("Trams").GetComponent<MoveAndTile>().enabled = false;
        world.FindChild("Trams").GetComponent<TrainBounce>().enabled = false;
        ParticleEmitter smokeEmitter = page11.FindChild("UK/SmokeEmitter").GetComponent<ParticleEmitter>();
        smokeEmitter.enabled = false;
        smokeEmitter.renderer.enabled = false;

        SparkScript[] sparks = world.GetComponentsInChildren<SparkScript>();
        foreach (SparkScript spark in sparks)
        {
            spark.cachedSparkEmitter.enabled = false;
            spark.cachedSparkEmitterRenderer.enabled = false;
            spark.enabled = false;
        }

        // The fade from white runs beside the first pass's 3 s tween.
        StartCoroutine(coFadeWhiteScreen(1f, 0f, 0.25f));

        while (enabled)
        {
            // Reset
            richie.cachedTransform.localPosition = new Vector3(-575f, -220f, richie.cachedTransform.localPosition.z);
            bull.localPosition = new Vector3(650f, -220f, bull.localPosition.z);
            bullHead.cachedTransform.localRotation = Quaternion.Euler(Vector3.zero);
            bullArm.cachedTransform.localRotation = Quaternion.Euler(Vector3.zero);
            frontConfetti.cachedTransform.localPosition = new Vector3(630f, -400f, frontConfetti.cachedTransform.localPosition.z);
            backConfetti.cachedTransform.localPosition = new Vector3(-250f, 250f, backConfetti.cachedTransform.localPosition.z);

            float t = 0f;
            float duration = 3f;

            while (t < duration)
            {
                t += Time.deltaTime;
                if (t > duration)
                {
                    t = duration;
                }

                // One 3 s tween moves every piece together. Richie goes from (-575, -220) to
                // (-235, 275) and the bull from (650, -220) to (465, -165). The bull's head turns
                // to -20° and its arm to -15° about z. The back confetti moves from (-250, 250) to
                // (-150, 150), and the front confetti from (630, -400) to (730, -500). These start
                // values must match the reset block above.
                richie.cachedTransform.localPosition = new Vector3(tk2dEasing.Ease(-575f, -235f, t / duration), tk2dEasing.Ease(-220f, 275f, t / duration), richie.cachedTransform.localPosition.z);
                bull.localPosition = new Vector3(tk2dEasing.Ease(650f, 465f, t / duration), tk2dEasing.Ease(-220f, -165f, t / duration), bull.localPosition.z);
                bullHead.cachedTransform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, tk2dEasing.Ease(0f, -20f, t / duration)));
                bullArm.cachedTransform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, tk2dEasing.Ease(0f, -15f, t / duration)));
                backConfetti.cachedTransform.localPosition = new Vector3(tk2dEasing.Ease(-250f, -150f, t / duration), tk2dEasing.Ease(250f, 150f, t / duration), backConfetti.cachedTransform.localPosition.z);
                frontConfetti.cachedTransform.localPosition = new Vector3(tk2dEasing.Ease(630f, 730f, t / duration), tk2dEasing.Ease(-400f, -500f, t / duration), frontConfetti.cachedTransform.localPosition.z);

                yield return null;
            }

            if (standAlone)
            {
                yield return new WaitForSeconds(1f);
            }
            else
            {
                break;
            }
        }

        yield return StartCoroutine(coFadeWhiteScreen(0f, 1f, 0.25f));
    }

    private IEnumerator coPage12ToPage13(bool standAlone)
    {
        Transform page13 = cachedTransform.FindChild("Page13");
        tk2dSprite BG1 = page13.FindChild("BGs/BG1").GetComponent<tk2dSprite>();
        tk2dSprite BG2 = page13.FindChild("BGs/BG2").GetComponent<tk2dSprite>();
        CustomAnimation bgAnim = BG1.cachedTransform.parent.GetComponent<CustomAnimation>();
        BaseCharacterController characterController = page13.FindChild("Richie").GetComponent<BaseCharacterController>();
        tk2dSprite shine = page13.FindChild("Shine").GetComponent<tk2dSprite>();
        tk2dSprite title = page13.FindChild("Title").GetComponent<tk2dSprite>();
        tk2dSprite flagRight = page13.FindChild("Flags/FlagRight").GetComponent<tk2dSprite>();
        tk2dSprite flagLeft = page13.FindChild("Flags/FlagLeft").GetComponent<tk2dSprite>();
        // The shirt and hat are found by path under the character's body. They fade with the title
        // and flags, so each costume change happens while they are transparent.
        tk2dSprite charShirt = characterController.cachedCharacter.cachedTransform.FindChild("Body/Shirt").GetComponent<tk2dSprite>();
        tk2dSprite charHat = characterController.cachedCharacter.cachedTransform.FindChild("Body/Head/Hat").GetComponent<tk2dSprite>();

        page13.GetComponent<tk2dMenuScreen>().Appear();
        page13.GetComponent<tk2dMenuScreen>().Enable();
        bgAnim.enabled = false;
        BG2.cachedRenderer.enabled = false;
        shine.cachedRenderer.enabled = false;
        title.cachedRenderer.enabled = false;
        flagRight.cachedRenderer.enabled = false;
        flagLeft.cachedRenderer.enabled = false;
        characterController.enabled = true;
        characterController.GetComponent<FacialAnimations>().enabled = true;
        ((RichieController)characterController).SetCostume(Costume.None);

        cachedTransform.FindChild("Page12").GetComponent<tk2dMenuScreen>().Disable();
        cachedTransform.FindChild("Page12").GetComponent<tk2dMenuScreen>().Disappear();

        // costumes, flagIDs and titleIDs are parallel arrays indexed by i in the loop below, so an
        // entry added to one must go in at the same index in the others. The flag ids are looked
        // up in flagRight's sprite collection and also applied to flagLeft, so both flag sprites
        // need the same collection for the ids to match.
        Costume[] costumes = new Costume[] { Costume.China, Costume.France, Costume.Germany, Costume.Holland, Costume.UK, Costume.USA };
        int[] flagIDs = new int[] { flagRight.GetSpriteIdByName("China-flag-large"), flagRight.GetSpriteIdByName("French-flag-large"),
		flagRight.GetSpriteIdByName("German-flag-large"), flagRight.GetSpriteIdByName("Dutch-flag-large"), flagRight.GetSpriteIdByName("British-flag-large"), flagRight.GetSpriteIdByName("USA-flag-large") };
        int[] titleIDs = new int[] { title.GetSpriteIdByName("China"), title.GetSpriteIdByName("France"), title.GetSpriteIdByName("Germany"), title.GetSpriteIdByName("Netherlands"), title.GetSpriteIdByName("Britain"), title.GetSpriteIdByName("United-States-of-America") };

        // The shirt and hat start invisible; the first fade-in of the loop brings them up together
        // with the first costume.
        characterController.cachedCharacter.Appear();
        charShirt.color = new Color(charShirt.color.r, charShirt.color.g, charShirt.color.b, 0f);
        charHat.color = new Color(charHat.color.r, charHat.color.g, charHat.color.b, 0f);

        while (enabled)
        {
            // At the start of each pass the background animation is reset and restarted, and the
            // shine, title and both flags are shown at alpha 0 so they appear only through the
            // fades below.
            characterController.cachedCharacter.PlayAnimation((int)RichieAnimation.Run);
            bgAnim.Reset();
            bgAnim.enabled = true;
            shine.color = new Color(shine.color.r, shine.color.g, shine.color.b, 0f);
            title.color = new Color(title.color.r, title.color.g, title.color.b, 0f);
            flagRight.color = new Color(flagRight.color.r, flagRight.color.g, flagRight.color.b, 0f);
            flagLeft.color = new Color(flagLeft.color.r, flagLeft.color.g, flagLeft.color.b, 0f);
            shine.cachedRenderer.enabled = true;
            title.cachedRenderer.enabled = true;
            flagRight.cachedRenderer.enabled = true;
            flagLeft.cachedRenderer.enabled = true;

            StartCoroutine(coFadeWhiteScreen(1f, 0f, 0.25f));

            // For each costume, the costume, title sprite and flag sprites are set while
            // everything is transparent. They then fade in over 0.3 s, hold for 0.8 s, fade out
            // over 0.3 s and pause for 0.25 s. The last costume breaks out before its fade-out, so
            // USA's title and flags stay visible into the wait that follows.
            for (int i = 0; i < costumes.Length; i++)
            {
                ((RichieController)characterController).SetCostume(costumes[i]);

                title.spriteId = titleIDs[i];
                flagRight.spriteId = flagIDs[i];
                flagLeft.spriteId = flagIDs[i];

                float t = 0f;
                float duration = 0.3f;
                while (t < duration)
                {
                    t += Time.deltaTime;
                    if (t > duration)
                    {
                        t = duration;
                    }
                    float val = tk2dEasing.Ease(0f, 1f, t / duration);
                    shine.color = new Color(shine.color.r, shine.color.g, shine.color.b, val);
                    title.color = new Color(title.color.r, title.color.g, title.color.b, val);
                    flagRight.color = new Color(flagRight.color.r, flagRight.color.g, flagRight.color.b, val);
                    flagLeft.color = new Color(flagLeft.color.r, flagLeft.color.g, flagLeft.color.b, val);
                    charShirt.color = new Color(charShirt.color.r, charShirt.color.g, charShirt.color.b, val);
                    charHat.color = new Color(charHat.color.r, charHat.color.g, charHat.color.b, val);
                    yield return null;
                }

                // On costumes 1, 3 and 5 the background alternates between BG1 and BG2. The
                // incoming sprite is placed at the outgoing one's x and y, 1 unit lower in z, and
                // faded in over 0.5 s; the outgoing one is hidden after the 0.8 s hold. At i = 3
                // BG1 switches to Background-3, and at i = 5 BG2 switches to Background-4; at i =
                // 1 BG2 keeps its current sprite.
                if (i == 1)
                {
                    BG2.color = new Color(BG2.color.r, BG2.color.g, BG2.color.b, 0f);
                    BG2.cachedTransform.localPosition = new Vector3(BG1.cachedTransform.localPosition.x, BG1.cachedTransform.localPosition.y, BG1.cachedTransform.localPosition.z - 1f);
                    BG2.cachedRenderer.enabled = true;
                    BG2.PlayColourAnimation(BG2.color.r, BG2.color.g, BG2.color.b, 1f, 0.5f);
                }
                else if (i == 3)
                {
                    BG2.cachedTransform.localPosition = new Vector3(BG1.cachedTransform.localPosition.x, BG1.cachedTransform.localPosition.y, BG1.cachedTransform.localPosition.z);

                    BG1.spriteId = BG1.GetSpriteIdByName("Background-3");
                    BG1.color = new Color(BG1.color.r, BG1.color.g, BG1.color.b, 0f);
                    BG1.cachedTransform.localPosition = new Vector3(BG2.cachedTransform.localPosition.x, BG2.cachedTransform.localPosition.y, BG2.cachedTransform.localPosition.z - 1f);
                    BG1.cachedRenderer.enabled = true;
                    BG1.PlayColourAnimation(BG1.color.r, BG1.color.g, BG1.color.b, 1f, 0.5f);
                }
                else if (i == 5)
                {
                    BG1.cachedTransform.localPosition = new Vector3(BG2.cachedTransform.localPosition.x, BG2.cachedTransform.localPosition.y, BG2.cachedTransform.localPosition.z);

                    BG2.spriteId = BG2.GetSpriteIdByName("Background-4");
                    BG2.color = new Color(BG2.color.r, BG2.color.g, BG2.color.b, 0f);
                    BG2.cachedTransform.localPosition = new Vector3(BG1.cachedTransform.localPosition.x, BG1.cachedTransform.localPosition.y, BG1.cachedTransform.localPosition.z - 1f);
                    BG2.cachedRenderer.enabled = true;
                    BG2.PlayColourAnimation(BG2.color.r, BG2.color.g, BG2.color.b, 1f, 0.5f);
                }

                // The 0.8 s hold also gives the incoming background's 0.5 s fade time to finish
                // before the sprite behind it is hidden.
                yield return new WaitForSeconds(0.8f);

                if (i == 1)
                {
                    BG1.cachedRenderer.enabled = false;
                }
                else if (i == 3)
                {
                    BG2.cachedRenderer.enabled = false;
                }
                else if (i == 5)
                {
                    BG1.cachedRenderer.enabled = false;
                }

                if (i == costumes.Length - 1)
                {
                    break;
                }

                t = 0f;
                duration = 0.3f;
                while (t < duration)
                {
                    t += Time.deltaTime;
                    if (t > duration)
                    {
                        t = duration;
                    }
                    float val = tk2dEasing.Ease(1f, 0f, t / duration);
                    shine.color = new Color(shine.color.r, shine.color.g, shine.color.b, val);
                    title.color = new Color(title.color.r, title.color.g, title.color.b, val);
                    flagRight.color = new Color(flagRight.color.r, flagRight.color.g, flagRight.color.b, val);
                    flagLeft.color = new Color(flagLeft.color.r, flagLeft.color.g, flagLeft.color.b, val);
                    charShirt.color = new Color(charShirt.color.r, charShirt.color.g, charShirt.color.b, val);
                    charHat.color = new Color(charHat.color.r, charHat.color.g, charHat.color.b, val);
                    yield return null;
                }

                yield return new WaitForSeconds(0.25f);
            }

            // Page14's speed-line emitter is switched on from here, reached through Page13's
            // parent. coPage13ToPage14 then turns on its renderer.
            ParticleEmitter emitter = page13.parent.FindChild("Page14/China/SpeedLines").GetComponent<ParticleEmitter>();
            emitter.enabled = true;

            // The last costume stays on screen for 0.55 s more before the fade to white.
            yield return new WaitForSeconds(0.55f);

            if (standAlone)
            {
                yield return new WaitForSeconds(1f);
            }
            else
            {
                break;
            }
        }

        yield return StartCoroutine(coFadeWhiteScreen(0f, 1f, 0.25f));
    }

    private IEnumerator coPage13ToPage14(bool standAlone)
    {
        Transform page14 = cachedTransform.FindChild("Page14");
        Transform page13 = cachedTransform.FindChild("Page13");
        page14.GetComponent<tk2dMenuScreen>().Appear();
        page14.GetComponent<tk2dMenuScreen>().Enable();
        BaseCharacter dragon = page14.FindChild("China/GreenDragon/DragonRichieRiding").GetComponent<BaseCharacter>();
        // The green dragon's collider and rider are brought up, and the Page14 GUI's orb display
        // is set to 5. coPage14ToPage15 reverses all three.
        page14.FindChild("China/GreenDragon").GetComponent<Collider>().enabled = true;
        dragon.Appear();
        page14.GetComponentInChildren<CustomGUI>().cachedInfoOrbManager.SetNumOrbs(5);
        tk2dSprite yellowDragon = page14.FindChild("China/YellowDragon").GetComponent<tk2dSprite>();
        tk2dSprite whiteDragon = page14.FindChild("China/WhiteDragon").GetComponent<tk2dSprite>();
        tk2dSprite redDragon = page14.FindChild("China/RedDragon").GetComponent<tk2dSprite>();
        ParticleEmitter emitter = page14.FindChild("China/SpeedLines").GetComponent<ParticleEmitter>();
        emitter.renderer.enabled = true;

        // Every orb under Page14 is enabled and reset first. The three dragon orbs, which are
        // among them, are then stopped and set to half scale, so these settings apply after the
        // reset.
        Orb[] orbs = page14.GetComponentsInChildren<Orb>();
        foreach (Orb orb in orbs)
        {
            orb.enabled = true;
            orb.Reset();
        }
        yellowDragon.GetComponentInChildren<Orb>().StopAnim();
        yellowDragon.GetComponentInChildren<Orb>().cachedTransform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
        whiteDragon.GetComponentInChildren<Orb>().StopAnim();
        whiteDragon.GetComponentInChildren<Orb>().cachedTransform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
        redDragon.GetComponentInChildren<Orb>().StopAnim();
        redDragon.GetComponentInChildren<Orb>().cachedTransform.localScale = new Vector3(0.5f, 0.5f, 0.5f);

        // Page13's character is disabled and hidden once the Page14 setup is done, while the
        // screen is still white.
        page13.GetComponent<tk2dMenuScreen>().Disable();
        page13.GetComponent<tk2dMenuScreen>().Disappear();
        BaseCharacterController characterController = page13.FindChild("Richie").GetComponent<BaseCharacterController>();
        characterController.enabled = false;
        characterController.GetComponent<FacialAnimations>().enabled = false;
        characterController.cachedCharacter.enabled = false;
        characterController.cachedCharacter.Disappear();

        yield return StartCoroutine(coFadeWhiteScreen(1f, 0f, 0.25f));

        while (enabled)
        {
            // Start heights are read again at the top of each pass.
            float yellowStartY = yellowDragon.cachedTransform.localPosition.y;
            float whiteStartY = whiteDragon.cachedTransform.localPosition.y;

            float minX = 1000f;
            float maxX = 1400f;

            // Five one-second swings, with direction set by animUp. On an up swing, yellow's speed
            // eases from 1000 to 1400 while white's eases from 1400 to 1000, and yPos goes from 0
            // to -250 with in-out quadratic easing; the next swing reverses all three. Yellow adds
            // yPos to its start y and white subtracts it, so they move in opposite directions.
            // Swings 1, 3 and 5 are up swings, so after the fifth, yellow sits 250 below its start
            // and white 250 above.
            bool animUp = true;
            float yellowSpeed = 1000f;
            float whiteSpeed = 1400f;
            for (int i = 0; i < 5; i++)
            {
                float t = 0f;
                float duration = 1f;
                while (t < duration)
                {
                    t += Time.deltaTime;
                    if (t > duration)
                    {
                        t = duration;
                    }

                    yellowSpeed = tk2dEasing.Ease(EasingDirection.InOut, EasingType.Quadratic, animUp ? minX : maxX, animUp ? maxX : minX, t / duration);
                    whiteSpeed = tk2dEasing.Ease(EasingDirection.InOut, EasingType.Quadratic, animUp ? maxX : minX, animUp ? minX : maxX, t / duration);
                    float yPos = animUp ? tk2dEasing.Ease(EasingDirection.InOut, EasingType.Quadratic, 0f, -250f, t / duration) : tk2dEasing.Ease(EasingDirection.InOut, EasingType.Quadratic, -250f, 0f, t / duration);

                    // Each frame, x takes the eased value at ratio 0.75 between x and x + speed ×
                    // deltaTime. Whichever dragon has the higher speed gains ground, and the lead
                    // changes as the speeds swap.
                    yellowDragon.cachedTransform.localPosition = new Vector3(tk2dEasing.Ease(yellowDragon.cachedTransform.localPosition.x, yellowDragon.cachedTransform.localPosition.x + yellowSpeed / (1f / Time.deltaTime), 0.75f), yellowStartY + yPos, yellowDragon.cachedTransform.localPosition.z);
                    whiteDragon.cachedTransform.localPosition = new Vector3(tk2dEasing.Ease(whiteDragon.cachedTransform.localPosition.x, whiteDragon.cachedTransform.localPosition.x + whiteSpeed / (1f / Time.deltaTime), 0.75f), whiteStartY - yPos, whiteDragon.cachedTransform.localPosition.z);
                    yield return null;
                }

                animUp = !animUp;
                // The two dragons' z values are swapped after every swing, which changes their
                // depth order for the next one.
                float otherZ = yellowDragon.cachedTransform.localPosition.z;
                yellowDragon.cachedTransform.localPosition = new Vector3(yellowDragon.cachedTransform.localPosition.x, yellowDragon.cachedTransform.localPosition.y, whiteDragon.cachedTransform.localPosition.z);
                whiteDragon.cachedTransform.localPosition = new Vector3(whiteDragon.cachedTransform.localPosition.x, whiteDragon.cachedTransform.localPosition.y, otherZ);
            }

            if (standAlone)
            {
                yield return new WaitForSeconds(1f);
            }
            else
            {
                break;
            }
        }

        yield return StartCoroutine(coFadeWhiteScreen(0f, 1f, 0.25f));
    }

    private IEnumerator coPage14ToPage15(bool standAlone)
    {
        Transform page15 = cachedTransform.FindChild("Page15");
        Transform page14 = cachedTransform.FindChild("Page14");
        page15.GetComponent<tk2dMenuScreen>().Appear();
        page15.GetComponent<tk2dMenuScreen>().Enable();
        Orb[] orbs = page15.GetComponentsInChildren<Orb>();
        foreach (Orb orb in orbs)
        {
            orb.Reset();
        }

        // Page14's teardown mirrors coPage13ToPage14's setup. The speed-line emitter is left
        // enabled with its renderer turned off.
        page14.GetComponent<tk2dMenuScreen>().Disable();
        page14.GetComponent<tk2dMenuScreen>().Disappear();
        BaseCharacter dragon = page14.FindChild("China/GreenDragon/DragonRichieRiding").GetComponent<BaseCharacter>();
        page14.FindChild("China/GreenDragon").GetComponent<Collider>().enabled = false;
        dragon.enabled = false;
        dragon.Disappear();
        ParticleEmitter emitter = page14.FindChild("China/SpeedLines").GetComponent<ParticleEmitter>();
        emitter.enabled = true;
        emitter.renderer.enabled = false;

        page14.GetComponentInChildren<CustomGUI>().cachedInfoOrbManager.SetNumOrbs(0);
        Orb[] p14Orbs = page14.GetComponentsInChildren<Orb>();
        foreach (Orb orb in p14Orbs)
        {
            orb.enabled = false;
            orb.Disappear();
        }

        yield return StartCoroutine(coFadeWhiteScreen(1f, 0f, 0.25f));

        while (enabled)
        {
            // Page15 is held for 3 s between the fades.
            yield return new WaitForSeconds(3f);
            if (standAlone)
            {
                yield return new WaitForSeconds(1f);
            }
            else
            {
                break;
            }
        }

        yield return StartCoroutine(coFadeWhiteScreen(0f, 1f, 0.25f));
    }

    private IEnumerator coPage15ToPage16(bool standAlone)
    {
        Transform page16 = cachedTransform.FindChild("Page16");
        Transform page15 = cachedTransform.FindChild("Page15");
        page16.GetComponent<tk2dMenuScreen>().Appear();
        page16.GetComponent<tk2dMenuScreen>().Enable();
        InfoOrbManager orbManager = page16.FindChild("NY/MainGUI/Score/InfoBack").GetComponent<InfoOrbManager>();
        // Page16's orb display is set to 5 and its character brought up in the USA costume.
        // coPage16ToPage17 reverses this.
        orbManager.SetNumOrbs(5, true);
        BaseCharacterController characterController = page16.FindChild("NY/Richie").GetComponent<BaseCharacterController>();
        characterController.enabled = true;
        characterController.GetComponent<FacialAnimations>().enabled = true;
        ((RichieController)characterController).SetCostume(Costume.USA);
        characterController.cachedCharacter.cachedCollider.enabled = true;
        Transform world = page16.FindChild("NY/World");

        page15.GetComponent<tk2dMenuScreen>().Disable();
        page15.GetComponent<tk2dMenuScreen>().Disappear();
        Orb[] orbs = page15.GetComponentsInChildren<Orb>();
        foreach (Orb orb in orbs)
        {
            orb.Disappear();
        }

        StartCoroutine(coFadeWhiteScreen(1f, 0f, 0.25f));

        // On this page the jumps move the world, not the character. The world's rigidbody velocity
        // is set to −currYVel, so the level moves down while currYVel is positive and up once it
        // turns negative.
        while (enabled)
        {
            characterController.cachedCharacter.PlayAnimation((int)RichieAnimation.Run, null, 0f, 0.1f);

            float t = 0f;
            float duration = 0.4f;
            while (t < duration)
            {
                t += Time.deltaTime;
                if (t > duration)
                {
                    t = duration;
                }
                // Before the first jump, the world slides from 1500 to 1270 over 0.4 s.
                world.localPosition = new Vector3(tk2dEasing.Ease(1500f, 1270f, t / duration), world.localPosition.y, world.localPosition.z);
                yield return null;
            }
            characterController.cachedCharacter.PlayAnimation((int)RichieAnimation.Jump, null, 0f, 0.2f, 0, new BaseCharacterQueuedAnimation((int)RichieAnimation.Fall, null, 0f, 0.4f, -1));

            // currYVel starts at 1100 and drops by 1500 per second. Only Platform3 reporting a
            // caught character ends this loop, and its collider is on just for that wait.
            float fallVel = 500f;
            float currYVel = 1100f;
            MovablePlatform plat = world.FindChild("Platforms/Platform3").GetComponent<MovablePlatform>();
            plat.cachedTransform.FindChild("PlatformCollider").collider.enabled = true;
            while (plat.cachedCharacter == null)
            {
                currYVel -= fallVel / (1f / Time.deltaTime) * 3f;
                world.rigidbody.velocity = new Vector3(0f, -currYVel, 0f);
                world.localPosition = new Vector3(tk2dEasing.Ease(world.localPosition.x, world.localPosition.x - 575f / (1f / Time.deltaTime), 0.75f), world.localPosition.y, world.localPosition.z);
                yield return null;
            }
            // Once the catch is seen, the world's velocity is cleared and Platform3's collider is
            // turned off again.
            world.rigidbody.velocity = new Vector3(0f, 0f, 0f);
            plat.cachedTransform.FindChild("PlatformCollider").collider.enabled = false;
            characterController.cachedCharacter.PlayAnimation((int)RichieAnimation.Land, null, 0f, 0.1f, 0, new BaseCharacterQueuedAnimation((int)RichieAnimation.Run, null, 0f, 0.1f, -1));

            t = 0f;
            duration = 0.5f;
            while (t < duration)
            {
                t += Time.deltaTime;
                if (t > duration)
                {
                    t = duration;
                }
                // Fixed values again: the run between jumps is 680 to 390 over 0.5 s, regardless
                // of where the first jump ended.
                world.localPosition = new Vector3(tk2dEasing.Ease(680f, 390f, t / duration), world.localPosition.y, world.localPosition.z);
                yield return null;
            }
            characterController.cachedCharacter.PlayAnimation((int)RichieAnimation.Jump, null, 0f, 0.2f, 0, new BaseCharacterQueuedAnimation((int)RichieAnimation.Fall, null, 0f, 0.2f, -1));

            fallVel = 500f;
            currYVel = 1100f;
            // The second jump lands on Platform5 with the same velocity numbers. The queued Fall
            // blends over 0.2 s instead of 0.4 s.
            plat = world.FindChild("Platforms/Platform5").GetComponent<MovablePlatform>();
            plat.cachedTransform.FindChild("PlatformCollider").collider.enabled = true;
            while (plat.cachedCharacter == null)
            {
                currYVel -= fallVel / (1f / Time.deltaTime) * 3f;
                world.rigidbody.velocity = new Vector3(0f, -currYVel, 0f);
                world.localPosition = new Vector3(tk2dEasing.Ease(world.localPosition.x, world.localPosition.x - 575f / (1f / Time.deltaTime), 0.75f), world.localPosition.y, world.localPosition.z);
                yield return null;
            }
            world.rigidbody.velocity = new Vector3(0f, 0f, 0f);
            plat.cachedTransform.FindChild("PlatformCollider").collider.enabled = false;

            // The fade to white runs beside the landing and the final 150-unit scroll.
            StartCoroutine(coFadeWhiteScreen(0f, 1f, 0.25f));
            characterController.cachedCharacter.PlayAnimation((int)RichieAnimation.Land, null, 0f, 0.1f, 0, new BaseCharacterQueuedAnimation((int)RichieAnimation.Run, null, 0f, 0.1f, -1));

            float lastX = world.localPosition.x;
            t = 0f;
            duration = 0.25f;
            while (t < duration)
            {
                t += Time.deltaTime;
                if (t > duration)
                {
                    t = duration;
                }
                world.localPosition = new Vector3(tk2dEasing.Ease(lastX, lastX - 150f, t / duration), world.localPosition.y, world.localPosition.z);
                yield return null;
            }

            if (standAlone)
            {
                yield return new WaitForSeconds(1f);
            }
            else
            {
                break;
            }
        }
    }

    private IEnumerator coPage16ToPage17(bool standAlone)
    {
        Transform page17 = cachedTransform.FindChild("Page17");
        Transform page16 = cachedTransform.FindChild("Page16");
        page17.GetComponent<tk2dMenuScreen>().Appear();
        page17.GetComponent<tk2dMenuScreen>().Enable();
        // Page17's orbs are reset here, and coPage17ToPage18 hides them.
        Orb[] orbs = page17.GetComponentsInChildren<Orb>();
        foreach (Orb orb in orbs)
        {
            orb.Reset();
        }
        InfoOrbManager orbManager = cachedTransform.FindChild("Page16/NY/MainGUI/Score/InfoBack").GetComponent<InfoOrbManager>();
        orbManager.SetNumOrbs(0, true);

        // Page16's page, character, controller and facial animations are torn down; its orb
        // display was cleared just above.
        page16.GetComponent<tk2dMenuScreen>().Disable();
        page16.GetComponent<tk2dMenuScreen>().Disappear();
        BaseCharacterController characterController = page16.FindChild("NY/Richie").GetComponent<BaseCharacterController>();
        characterController.enabled = false;
        characterController.GetComponent<FacialAnimations>().enabled = false;
        characterController.cachedCharacter.enabled = false;
        characterController.cachedCharacter.Disappear();

        yield return StartCoroutine(coFadeWhiteScreen(1f, 0f, 0.25f));

        while (enabled)
        {
            // Page17 is held for 5 s.
            yield return new WaitForSeconds(5f);
            if (standAlone)
            {
                yield return new WaitForSeconds(1f);
            }
            else
            {
                break;
            }
        }

        yield return StartCoroutine(coFadeWhiteScreen(0f, 1f, 0.25f));
    }

    private IEnumerator coPage17ToPage18(bool standAlone)
    {
        Transform page18 = cachedTransform.FindChild("Page18");
        Transform page17 = cachedTransform.FindChild("Page17");
        page18.GetComponent<tk2dMenuScreen>().Appear();
        page18.GetComponent<tk2dMenuScreen>().Enable();
        // Only the first MoveAndTile found under Page18 is enabled, and coPage18ToPage19 disables
        // that same one.
        page18.GetComponentInChildren<MoveAndTile>().enabled = true;
        InfoOrbManager orbManager = page18.FindChild("Spain/MainGUI/Score/InfoBack").GetComponent<InfoOrbManager>();
        orbManager.SetNumOrbs(5, true);
        BaseCharacterController characterController = page18.FindChild("Spain/Richie").GetComponent<BaseCharacterController>();
        characterController.enabled = true;
        characterController.GetComponent<FacialAnimations>().enabled = true;
        ((RichieController)characterController).SetCostume(Costume.Spain);

        page17.GetComponent<tk2dMenuScreen>().Disable();
        page17.GetComponent<tk2dMenuScreen>().Disappear();
        Orb[] orbs = page17.GetComponentsInChildren<Orb>();
        foreach (Orb orb in orbs)
        {
            orb.Disappear();
        }

        StartCoroutine(coFadeWhiteScreen(1f, 0f, 0.25f));

        while (enabled)
        {
            // Here the character itself runs across: x is eased from -500 to 1200 over 2 s,
            // followed by 3 s more on the page.
            characterController.cachedCharacter.PlayAnimation((int)RichieAnimation.Run, null, 0f, 0.1f);
            float t = 0f;
            float duration = 2f;
            while (t < duration)
            {
                t += Time.deltaTime;
                if (t > duration)
                {
                    t = duration;
                }
                characterController.cachedCharacter.cachedTransform.localPosition = new Vector3(tk2dEasing.Ease(-500f, 1200f, t / duration), characterController.cachedCharacter.cachedTransform.localPosition.y, characterController.cachedCharacter.cachedTransform.localPosition.z);
                yield return null;
            }

            yield return new WaitForSeconds(3f);

            if (standAlone)
            {
                yield return new WaitForSeconds(1f);
            }
            else
            {
                break;
            }
        }

        yield return StartCoroutine(coFadeWhiteScreen(0f, 1f, 0.25f));
    }

    /// <summary>
    /// Yields a single 0, which Unity treats like null, so a caller that starts it resumes after
    /// one frame. The argument is not read.
    /// </summary>
    private IEnumerator coMoveAcrossScreen(Object bull)
    {
        yield return 0;
    }


    private IEnumerator coPage18ToPage19(bool standAlone)
    {
        Transform page19 = cachedTransform.FindChild("Page19");
        Transform page18 = cachedTransform.FindChild("Page18");
        InfoOrbManager orbManager = page19.FindChild("InfoBack").GetComponent<InfoOrbManager>();
        page19.GetComponent<tk2dMenuScreen>().Appear();
        page19.GetComponent<tk2dMenuScreen>().Enable();
        BaseCharacterController characterController = page19.FindChild("Richie").GetComponent<BaseCharacterController>();
        characterController.enabled = true;
        characterController.GetComponent<FacialAnimations>().enabled = true;
        characterController.cachedCharacter.Appear();
        ((RichieController)characterController).SetCostume(Costume.USA);
        orbManager.enabled = true;
        orbManager.SetNumOrbs(5, true);
        // Five orbs are shown, and EnableOrbs is then given the indices 1, 2 and 3.
        orbManager.EnableOrbs(new int[] { 1, 2, 3 });

        // Page18 is torn down: page, orb display, MoveAndTile, controller, facial animations and
        // character.
        page18.GetComponent<tk2dMenuScreen>().Disable();
        page18.GetComponent<tk2dMenuScreen>().Disappear();
        InfoOrbManager p18OrbManager = page18.FindChild("Spain/MainGUI/Score/InfoBack").GetComponent<InfoOrbManager>();
        p18OrbManager.SetNumOrbs(0, true);
        page18.GetComponentInChildren<MoveAndTile>().enabled = false;
        BaseCharacterController p18CharacterController = page18.FindChild("Spain/Richie").GetComponent<BaseCharacterController>();
        p18CharacterController.enabled = false;
        p18CharacterController.GetComponent<FacialAnimations>().enabled = false;
        p18CharacterController.cachedCharacter.enabled = false;
        p18CharacterController.cachedCharacter.Disappear();

        yield return StartCoroutine(coFadeWhiteScreen(1f, 0f, 0.25f));

        while (enabled)
        {
            // One second in, TipHat plays with Idle queued after it, followed by a 3 s hold.
            yield return new WaitForSeconds(1f);
            characterController.cachedCharacter.PlayAnimation((int)RichieAnimation.TipHat, null, 0f, 0.1f, 0, new BaseCharacterQueuedAnimation((int)RichieAnimation.Idle, null, 0f, 0.4f, -1));

            yield return new WaitForSeconds(3f);

            if (standAlone)
            {
                yield return new WaitForSeconds(1f);
            }
            else
            {
                break;
            }
        }

        yield return StartCoroutine(coFadeWhiteScreen(0f, 1f, 0.25f));
    }

    private IEnumerator coPage19ToPage20(bool standAlone)
    {
        Transform page20 = cachedTransform.FindChild("Page20");
        Transform page19 = cachedTransform.FindChild("Page19");
        page20.GetComponent<tk2dMenuScreen>().Appear();
        page20.GetComponent<tk2dMenuScreen>().Enable();
        BaseCharacterController characterController = page20.FindChild("Richie").GetComponent<BaseCharacterController>();
        characterController.enabled = true;
        characterController.GetComponent<FacialAnimations>().enabled = true;
        tk2dSprite world = page20.FindChild("BG").GetComponent<tk2dSprite>();
        Orb orb1 = world.cachedTransform.FindChild("Orbs/Orb1").GetComponent<Orb>();
        Orb orb2 = world.cachedTransform.FindChild("Orbs/Orb2").GetComponent<Orb>();
        Orb orb3 = world.cachedTransform.FindChild("Orbs/Orb3").GetComponent<Orb>();
        Collider grass = world.cachedTransform.FindChild("GrassBottom").collider;
        Collider dirt = world.cachedTransform.FindChild("DirtBottom").collider;
        tk2dButton rightButton = page20.FindChild("GUI/RightLeftTrans/RightButton").GetComponent<tk2dButton>();
        tk2dButton jumpButton = page20.FindChild("GUI/JumpButton").GetComponent<tk2dButton>();
        CustomGUI gui = page20.FindChild("GUI").GetComponent<CustomGUI>();
        InfoOrbManager orbManager = gui.cachedTransform.FindChild("Score/InfoBack").GetComponent<InfoOrbManager>();
        Battery battery = gui.cachedTransform.FindChild("Battery").GetComponent<Battery>();
        // The battery is set full, and each of the three orbs is given the Page20 GUI and enabled
        // before the loop places them. The grass and dirt colliders and the character's collider
        // are switched on.
        battery.SetHealthToPercentage(1f);
        orb1.cachedGUI = gui;
        orb2.cachedGUI = gui;
        orb3.cachedGUI = gui;
        orb1.enabled = true;
        orb2.enabled = true;
        orb3.enabled = true;
        grass.enabled = true;
        dirt.enabled = true;
        characterController.cachedCharacter.cachedCollider.enabled = true;
        characterController.cachedCharacter.Appear();
        ((RichieController)characterController).SetCostume(Costume.France);

        page19.GetComponent<tk2dMenuScreen>().Disable();
        page19.GetComponent<tk2dMenuScreen>().Disappear();
        // Page19's orb display is cleared and its character disabled and hidden.
        InfoOrbManager p19OrbManager = page19.FindChild("InfoBack").GetComponent<InfoOrbManager>();
        p19OrbManager.SetNumOrbs(0, true);
        BaseCharacterController p19CharacterController = page19.FindChild("Richie").GetComponent<BaseCharacterController>();
        p19CharacterController.enabled = false;
        p19CharacterController.GetComponent<FacialAnimations>().enabled = false;
        p19CharacterController.cachedCharacter.enabled = false;
        p19CharacterController.cachedCharacter.Disappear();

        StartCoroutine(coFadeWhiteScreen(1f, 0f, 0.25f));

        while (enabled)
        {
            // Each pass resets the GUI to 5 orbs and a score of 0, with Commit called so the text
            // mesh rebuilds. It also places the world at (920, 875) and the character at (0,
            // -565), then resets the orbs and lays them out at x 250, 1580 and 1880.
            orbManager.SetNumOrbs(5, true);
            gui.cachedScoreNum.text = "" + 0;
            gui.cachedScoreNum.Commit();
            world.cachedTransform.localPosition = new Vector3(920f, 875f, world.cachedTransform.localPosition.z);
            characterController.cachedCharacter.cachedTransform.localPosition = new Vector3(0f, -565f, characterController.cachedCharacter.cachedTransform.localPosition.z);
            orb1.Reset();
            orb2.Reset();
            orb3.Reset();
            orb1.cachedSprite.cachedTransform.localPosition = new Vector3(250f, -190f, orb1.cachedSprite.cachedTransform.localPosition.z);
            orb2.cachedSprite.cachedTransform.localPosition = new Vector3(1580f, -150f, orb1.cachedSprite.cachedTransform.localPosition.z);
            orb3.cachedSprite.cachedTransform.localPosition = new Vector3(1880f, 30f, orb1.cachedSprite.cachedTransform.localPosition.z);
            // rightButton stays toggled for the whole run and is untoggled at the second landing;
            // the jump button gets a fake press at each jump.
            rightButton.Toggle();
            characterController.cachedCharacter.PlayAnimation((int)RichieAnimation.Run, null, 0f, 0.1f);

            float t = 0f;
            float duration = 0.1f;
            while (t < duration)
            {
                t += Time.deltaTime;
                if (t > duration)
                {
                    t = duration;
                }
                // The world runs from 920 to 860 in 0.1 s before the first jump.
                world.cachedTransform.localPosition = new Vector3(tk2dEasing.Ease(920f, 860f, t / duration), world.cachedTransform.localPosition.y, world.cachedTransform.localPosition.z);
                yield return null;
            }

            float fallVel = 500f;
            float currYVel = 1300f;
            StartCoroutine(jumpButton.coFakePress());
            characterController.cachedCharacter.PlayAnimation((int)RichieAnimation.Jump, null, 0f, 0.2f, 0, new BaseCharacterQueuedAnimation((int)RichieAnimation.Fall, null, 0f, 0.4f, -1));
            // Setting y to 874, one below the 875 ground level, makes the loop condition true on
            // entry. The loop then runs until the world's y is back at 875 or above, and y is
            // snapped to exactly 875. With currYVel starting at 1300 and dropping by 1500 per
            // second, the world moves down first and turns back up after about 0.87 s.
            world.cachedTransform.localPosition = new Vector3(world.cachedTransform.localPosition.x, 874f, world.cachedTransform.localPosition.z);

            while (world.cachedTransform.localPosition.y < 875f)
            {
                currYVel -= fallVel / (1f / Time.deltaTime) * 3f;
                world.rigidbody.velocity = new Vector3(0f, -currYVel, 0f);
                world.cachedTransform.localPosition = new Vector3(tk2dEasing.Ease(world.cachedTransform.localPosition.x, world.cachedTransform.localPosition.x - 575f / (1f / Time.deltaTime), 0.75f), world.cachedTransform.localPosition.y, world.cachedTransform.localPosition.z);
                yield return null;
            }

            world.rigidbody.velocity = new Vector3(0f, 0f, 0f);
            world.cachedTransform.localPosition = new Vector3(world.cachedTransform.localPosition.x, 875f, world.cachedTransform.localPosition.z);
            characterController.cachedCharacter.PlayAnimation((int)RichieAnimation.Land, null, 0f, 0.1f, 0, new BaseCharacterQueuedAnimation((int)RichieAnimation.Run, null, 0f, 0.1f, -1));

            // 0.9 s of free scroll between the jumps, using the same 575-per-second step eased at
            // 0.75.
            t = 0f;
            duration = 0.9f;
            while (t < duration)
            {
                t += Time.deltaTime;
                if (t > duration)
                {
                    t = duration;
                }
                world.cachedTransform.localPosition = new Vector3(tk2dEasing.Ease(world.cachedTransform.localPosition.x, world.cachedTransform.localPosition.x - 575f / (1f / Time.deltaTime), 0.75f), world.cachedTransform.localPosition.y, world.cachedTransform.localPosition.z);
                yield return null;
            }

            // The second jump repeats the first; fallVel keeps its value of 500 from above.
            currYVel = 1300f;
            StartCoroutine(jumpButton.coFakePress());
            characterController.cachedCharacter.PlayAnimation((int)RichieAnimation.Jump, null, 0f, 0.2f, 0, new BaseCharacterQueuedAnimation((int)RichieAnimation.Fall, null, 0f, 0.4f, -1));
            world.cachedTransform.localPosition = new Vector3(world.cachedTransform.localPosition.x, 874f, world.cachedTransform.localPosition.z);

            while (world.cachedTransform.localPosition.y < 875f)
            {
                currYVel -= fallVel / (1f / Time.deltaTime) * 3f;
                world.rigidbody.velocity = new Vector3(0f, -currYVel, 0f);
                world.cachedTransform.localPosition = new Vector3(tk2dEasing.Ease(world.cachedTransform.localPosition.x, world.cachedTransform.localPosition.x - 575f / (1f / Time.deltaTime), 0.75f), world.cachedTransform.localPosition.y, world.cachedTransform.localPosition.z);
                yield return null;
            }

            world.rigidbody.velocity = new Vector3(0f, 0f, 0f);
            world.cachedTransform.localPosition = new Vector3(world.cachedTransform.localPosition.x, 875f, world.cachedTransform.localPosition.z);
            rightButton.UnToggle();
            characterController.cachedCharacter.PlayAnimation((int)RichieAnimation.Land, null, 0f, 0.1f, 0, new BaseCharacterQueuedAnimation((int)RichieAnimation.Run, null, 0f, 0.1f, -1));

            // The fade to white runs beside the final 0.25 s scroll.
            StartCoroutine(coFadeWhiteScreen(0f, 1f, 0.25f));

            t = 0f;
            duration = 0.25f;
            while (t < duration)
            {
                t += Time.deltaTime;
                if (t > duration)
                {
                    t = duration;
                }
                world.cachedTransform.localPosition = new Vector3(tk2dEasing.Ease(world.cachedTransform.localPosition.x, world.cachedTransform.localPosition.x - 575f / (1f / Time.deltaTime), 0.75f), world.cachedTransform.localPosition.y, world.cachedTransform.localPosition.z);
                yield return null;
            }

            if (standAlone)
            {
                yield return new WaitForSeconds(1f);
            }
            else
            {
                break;
            }
        }
    }

    private IEnumerator coPage20ToPage21(bool standAlone)
    {
        Transform page21 = cachedTransform.FindChild("Page21");
        Transform page20 = cachedTransform.FindChild("Page20");
        tk2dSprite bg = page21.FindChild("BG").GetComponent<tk2dSprite>();
        tk2dSprite bushes = page21.FindChild("Bushes").GetComponent<tk2dSprite>();
        tk2dSprite text = page21.FindChild("Text").GetComponent<tk2dSprite>();
        CustomAnimation textAnim = text.GetComponent<CustomAnimation>();
        tk2dSprite appliance1 = page21.FindChild("Appliance1").GetComponent<tk2dSprite>();
        tk2dSprite appliance2 = page21.FindChild("Appliance2").GetComponent<tk2dSprite>();
        tk2dSprite appliance3 = page21.FindChild("Appliance3").GetComponent<tk2dSprite>();
        tk2dSprite appliance4 = page21.FindChild("Appliance4").GetComponent<tk2dSprite>();
        tk2dSprite appliance5 = page21.FindChild("Appliance5").GetComponent<tk2dSprite>();
        tk2dSprite appliance6 = page21.FindChild("Appliance6").GetComponent<tk2dSprite>();
        bg.cachedRenderer.enabled = true;
        bushes.cachedRenderer.enabled = true;
        text.cachedRenderer.enabled = true;
        textAnim.enabled = true;
        // Six appliances, each driven by its own coApplianceJump coroutine. moveRight is flipped
        // before each start, so the first gets true, the second false, and so on. m_StopAppliances
        // is cleared beforehand so the new coroutines don't exit at once.
        tk2dSprite[] sprites = new tk2dSprite[] { appliance1, appliance2, appliance3, appliance4, appliance5, appliance6 };
        m_StopAppliances = false;
        bool moveRight = false;
        foreach (tk2dSprite sprite in sprites)
        {
            moveRight = !moveRight;
            sprite.cachedRenderer.enabled = true;
            StartCoroutine(coApplianceJump(sprite, moveRight));
        }

        // Page20 is torn down while the screen is still white: page, orb display, character and
        // orbs.
        page20.GetComponent<tk2dMenuScreen>().Disable();
        page20.GetComponent<tk2dMenuScreen>().Disappear();
        InfoOrbManager orbManager = page20.FindChild("GUI/Score/InfoBack").GetComponent<InfoOrbManager>();
        orbManager.SetNumOrbs(0, true);
        BaseCharacterController characterController = page20.FindChild("Richie").GetComponent<BaseCharacterController>();
        characterController.enabled = false;
        characterController.GetComponent<FacialAnimations>().enabled = false;
        characterController.cachedCharacter.enabled = false;
        characterController.cachedCharacter.Disappear();
        Orb[] orbs = page20.GetComponentsInChildren<Orb>();
        foreach (Orb orb in orbs)
        {
            orb.Disappear();
        }

        yield return StartCoroutine(coFadeWhiteScreen(1f, 0f, 0.25f));

        while (enabled)
        {
            // After 4 s the shared flag stops every appliance coroutine mid-hop. Those coroutines
            // are started only once, before this loop, so standalone passes after the first leave
            // the appliances where they stopped.
            yield return new WaitForSeconds(4f);
            m_StopAppliances = true;
            if (standAlone)
            {
                yield return new WaitForSeconds(1f);
            }
            else
            {
                break;
            }
        }

        yield return StartCoroutine(coFadeWhiteScreen(0f, 1f, 0.25f));
    }

    private IEnumerator coApplianceJump(tk2dSprite appliance, bool moveRight)
    {
        // A random start delay of 0 to 0.6 s staggers the six appliances.
        yield return new WaitForSeconds(Random.Range(0.0f, 0.6f));
        // startX stays fixed for the coroutine's lifetime and every hop is laid out around it, so
        // the appliance swings back and forth about its starting x.
        float startX = appliance.cachedTransform.localPosition.x;
        while (enabled && !m_StopAppliances)
        {
            // Worked hop with moveRight true and startX 100: startPos.x is 75. The rise takes x
            // from 75 to 100 with quadratic ease-in and lifts y by 75 with quadratic ease-out. The
            // fall takes x from 100 to 125 with ease-out and brings y back down with a bounce
            // ease-out. moveRight then flips and the next hop runs from 125 to 75. startPos.y is
            // the current y, so each hop lands at the height it began.
            Vector3 startPos = new Vector3(startX + (moveRight ? -25f : 25f), appliance.cachedTransform.localPosition.y, appliance.cachedTransform.localPosition.z);
            float t = 0f;
            float duration = 0.3f;
            while (t < duration)
            {
                t += Time.deltaTime;
                if (t > duration)
                {
                    t = duration;
                }
                appliance.cachedTransform.localPosition = new Vector3(
                    tk2dEasing.Ease(EasingType.Quadratic, EasingDirection.In, startPos.x, startPos.x + (moveRight ? 25f : -25f), t / duration),
                    tk2dEasing.Ease(EasingType.Quadratic, EasingDirection.Out, startPos.y, startPos.y + 75f, t / duration), appliance.cachedTransform.localPosition.z);

                // The flag is checked after each frame's move, so a stop leaves the appliance
                // where that frame put it. The fall loop below still runs one frame, moves once
                // more and then breaks.
                if (m_StopAppliances)
                {
                    break;
                }
                yield return null;
            }

            t = 0f;
            duration = 0.3f;
            while (t < duration)
            {
                t += Time.deltaTime;
                if (t > duration)
                {
                    t = duration;
                }
                appliance.cachedTransform.localPosition = new Vector3(
                    tk2dEasing.Ease(EasingType.Quadratic, EasingDirection.Out, startPos.x + (moveRight ? 25f : -25f), startPos.x + (moveRight ? 50f : -50f), t / duration),
                    tk2dEasing.Ease(EasingType.Bounce, EasingDirection.Out, startPos.y + 75f, startPos.y, t / duration),
                appliance.cachedTransform.localPosition.z);

                if (m_StopAppliances)
                {
                    break;
                }
                yield return null;
            }
            // Rests for 0.1 to 0.9 s, then the direction flips for the next hop.
            yield return new WaitForSeconds(Random.Range(0.1f, 0.9f));
            moveRight = !moveRight;
        }
    }

    private IEnumerator coPage21ToPage22(bool standAlone)
    {
        Transform page22 = cachedTransform.FindChild("Page22");
        tk2dSprite bg = page22.FindChild("BG").GetComponent<tk2dSprite>();
        tk2dSprite star = page22.FindChild("Star").GetComponent<tk2dSprite>();
        CustomAnimation starAnim = star.GetComponent<CustomAnimation>();
        tk2dSprite iron = page22.FindChild("Iron").GetComponent<tk2dSprite>();
        tk2dSprite kettle = page22.FindChild("Kettle").GetComponent<tk2dSprite>();
        tk2dSprite phone = page22.FindChild("Phone").GetComponent<tk2dSprite>();
        tk2dSprite toaster = page22.FindChild("Toaster").GetComponent<tk2dSprite>();
        tk2dSprite television = page22.FindChild("Television").GetComponent<tk2dSprite>();
        tk2dSprite laptop = page22.FindChild("Laptop").GetComponent<tk2dSprite>();

        bg.cachedRenderer.enabled = true;
        star.cachedRenderer.enabled = true;
        starAnim.enabled = true;
        tk2dSprite[] sprites = new tk2dSprite[] { iron, kettle, phone, toaster, television, laptop };

        cachedTransform.FindChild("Page21").GetComponent<tk2dMenuScreen>().Disable();
        cachedTransform.FindChild("Page21").GetComponent<tk2dMenuScreen>().Disappear();

        yield return StartCoroutine(coFadeWhiteScreen(1f, 0f, 0.25f));

        while (enabled)
        {
            // At the start of each pass, each of the six items is hidden, shrunk to 0 and put back
            // at its parent's x and y origin.
            foreach (tk2dSprite sprite in sprites)
            {
                sprite.cachedRenderer.enabled = false;
                sprite.cachedTransform.localScale = Vector3.zero;
                sprite.cachedTransform.localPosition = new Vector3(0f, 0f, sprite.cachedTransform.localPosition.z);
            }
            bool moveRight = true;

            // Items launch 0.7 s apart, alternating right and left and starting with right. No
            // launch is waited on, and each takes 0.75 + 0.4 + 0.3 = 1.45 s, so up to three run at
            // once: items 0, 1 and 2 overlap between 1.4 s and 1.45 s.
            for (int i = 0; i < sprites.Length; i++)
            {
                StartCoroutine(coP22MoveSprite(sprites[i], moveRight, i));
                yield return new WaitForSeconds(0.7f);
                moveRight = !moveRight;
            }

            // After the sixth launch the pass waits 0.7 + 0.4 = 1.1 s, less than the 1.45 s an
            // item takes, so the last item is still sliding when the fade to white begins.
            yield return new WaitForSeconds(0.4f);

            if (standAlone)
            {
                yield return new WaitForSeconds(1f);
            }
            else
            {
                break;
            }
        }

        yield return StartCoroutine(coFadeWhiteScreen(0f, 1f, 0.25f));
    }

    private IEnumerator coP22MoveSprite(tk2dSprite sprite, bool moveRight, int zPos)
    {
        // zPos, the item's index, becomes its z, giving each item a distinct depth from 0 to 5.
        sprite.cachedTransform.localPosition = new Vector3(sprite.cachedTransform.localPosition.x, sprite.cachedTransform.localPosition.y, zPos);
        sprite.cachedRenderer.enabled = true;

        float t = 0f;
        float duration = 0.75f;
        while (t < duration)
        {
            t += Time.deltaTime;
            if (t > duration)
            {
                t = duration;
            }
            // Over 0.75 s the item grows from 0 to 1 while spinning from 0 to 1800° about z, which
            // is five full turns. A 0.4 s hold and a 0.3 s slide from x 0 to ±1600 follow, after
            // which the sprite is hidden.
            float val = tk2dEasing.Ease(0f, 1f, t / duration);
            sprite.cachedTransform.localScale = new Vector3(val, val, val);
            sprite.cachedTransform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, tk2dEasing.Ease(0f, 1800f, t / duration)));

            yield return null;
        }

        yield return new WaitForSeconds(0.4f);

        t = 0f;
        duration = 0.3f;
        while (t < duration)
        {
            t += Time.deltaTime;
            if (t > duration)
            {
                t = duration;
            }
            sprite.cachedTransform.localPosition = new Vector3(tk2dEasing.Ease(0f, moveRight ? 1600f : -1600f, t / duration), sprite.cachedTransform.localPosition.y, sprite.cachedTransform.localPosition.z);
            yield return null;
        }

        sprite.cachedRenderer.enabled = false;
    }

    private IEnumerator coPage22ToPage23(bool standAlone)
    {
        // Swaps Page22 for Page23 under the white overlay, fades in, holds for 3 s and fades back
        // to white.
        cachedTransform.FindChild("Page23").GetComponent<tk2dMenuScreen>().Appear();
        cachedTransform.FindChild("Page23").GetComponent<tk2dMenuScreen>().Enable();

        cachedTransform.FindChild("Page22").GetComponent<tk2dMenuScreen>().Disable();
        cachedTransform.FindChild("Page22").GetComponent<tk2dMenuScreen>().Disappear();

        yield return StartCoroutine(coFadeWhiteScreen(1f, 0f, 0.25f));

        while (enabled)
        {
            yield return new WaitForSeconds(3f);
            if (standAlone)
            {
                yield return new WaitForSeconds(1f);
            }
            else
            {
                break;
            }
        }

        yield return StartCoroutine(coFadeWhiteScreen(0f, 1f, 0.25f));
    }

    private IEnumerator coPage23ToPage24ToPage25(bool standAlone)
    {
		Transform page25 = cachedTransform.FindChild("Page25");
        cachedTransform.FindChild("Page24").GetComponent<tk2dMenuScreen>().Appear();
        cachedTransform.FindChild("Page24").GetComponent<tk2dMenuScreen>().Enable();
        // Page24 is brought up and the Page25 character's controller and facial animations are
        // enabled before Page23 goes.
        BaseCharacterController characterController = page25.FindChild("Richie").GetComponent<BaseCharacterController>();
        characterController.enabled = true;
        characterController.GetComponent<FacialAnimations>().enabled = true;

        cachedTransform.FindChild("Page23").GetComponent<tk2dMenuScreen>().Disable();
        cachedTransform.FindChild("Page23").GetComponent<tk2dMenuScreen>().Disappear();

        // Page25's background is shown at alpha 0 while the screen is white; the run below fades
        // it in.
        tk2dSprite p25BG = cachedTransform.FindChild("Page25/BG").GetComponent<tk2dSprite>();
        p25BG.color = new Color(p25BG.color.r, p25BG.color.g, p25BG.color.b, 0f);
        p25BG.cachedRenderer.enabled = true;

        yield return StartCoroutine(coFadeWhiteScreen(1f, 0f, 0.25f));

        while (enabled)
        {
            // Each pass starts the character at x -1300 and carries it to 1300 over 5 s, making it
            // appear and run.
            characterController.cachedCharacter.cachedTransform.localPosition = new Vector3(-1300f, characterController.cachedCharacter.cachedTransform.localPosition.y, characterController.cachedCharacter.cachedTransform.localPosition.z);
            characterController.cachedCharacter.Appear();
            characterController.cachedCharacter.PlayAnimation((int)RichieAnimation.Run);

            float t = 0f;
            float duration = 5f;
            float lastT = 0f;
            Costume costume = Costume.None;
            while (t < duration)
            {
                t += Time.deltaTime;
                if (t > duration)
                {
                    t = duration;
                }

                // The costume advances whenever more than 5 / 18 ≈ 0.28 s has passed since the
                // last change. The enum's underlying value goes up by one each time, starting one
                // step after Costume.None, so the order follows Costume's numeric values.
                if (t - lastT > duration / 18f)
                {
                    lastT = t;
                    costume = costume + 1;
                    ((RichieController)characterController).SetCostume(costume);
                }

                characterController.cachedCharacter.cachedTransform.localPosition = new Vector3(tk2dEasing.Ease(-1300f, 1300f, t / duration), characterController.cachedCharacter.cachedTransform.localPosition.y, characterController.cachedCharacter.cachedTransform.localPosition.z);

                // The background's alpha starts changing at t = 5 / 3 ≈ 1.67 s. The ratio (t −
                // 1.67) / (2.5 − 1.67) reaches 1 at t = 2.5 s, halfway through the run; before
                // 1.67 s the alpha stays at the 0 set above.
                if (t >= duration / 3f)
                {
                    float val = tk2dEasing.Ease(0f, 1f, (t - duration / 3f) / ((duration / 2f) - (duration / 3f)));
                    p25BG.color = new Color(p25BG.color.r, p25BG.color.g, p25BG.color.b, val);
                }
                yield return null;
            }

            // No fade to white follows this last page, so when the sequence ends its final frame
            // stays on screen.
            if (standAlone)
            {
                yield return new WaitForSeconds(1f);
            }
            else
            {
                break;
            }
        }
    }

    private IEnumerator coFadeWhiteScreen(float fromAlpha, float toAlpha, float duration)
    {
        // Both gradient colours are set to fromAlpha before the renderer is enabled, so the first
        // frame drawn already has the start alpha. The rgb values are kept throughout.
        cachedGlobalWhiteScreen.color1 = new Color(cachedGlobalWhiteScreen.color1.r, cachedGlobalWhiteScreen.color1.g, cachedGlobalWhiteScreen.color1.b, fromAlpha);
        cachedGlobalWhiteScreen.color2 = new Color(cachedGlobalWhiteScreen.color2.r, cachedGlobalWhiteScreen.color2.g, cachedGlobalWhiteScreen.color2.b, fromAlpha);
        cachedGlobalWhiteScreen.cachedRenderer.enabled = true;
        // coColour is waited on, so a caller that yields on this coroutine resumes only when the
        // fade is done. A caller that starts it without yielding lets it run beside its own
        // animation. Two fades started close together both write to the same overlay.
        yield return StartCoroutine(cachedGlobalWhiteScreen.coColour(cachedGlobalWhiteScreen.color1.r, cachedGlobalWhiteScreen.color1.g, cachedGlobalWhiteScreen.color1.b, toAlpha, cachedGlobalWhiteScreen.color2.r, cachedGlobalWhiteScreen.color2.g, cachedGlobalWhiteScreen.color2.b, toAlpha, duration));
        // Exact comparison. Every caller here fading out passes the literal 0f, so after a fade to
        // clear the renderer is switched off. A fade to opaque leaves it on, covering the screen
        // until the next fade from 1.
        if (toAlpha == 0f)
        {
            cachedGlobalWhiteScreen.cachedRenderer.enabled = false;
        }
    }
}
