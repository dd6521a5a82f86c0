/*
 * Runs the settings screen: two stepped sliders that read and write the music and sound-effect
 * volumes on SoundManager.Current, a reset-progress confirmation popup, and a button that fades
 * the screen out and hands control back to the main menu. Each scene element is looked up by child
 * path on first use and cached by a lazy property, so the rest of the class reads only those
 * properties. Start wires the sliders; coAnimIn fades the screen in; coShowReset and coHideReset
 * fade the popup over it; coMainMenuPressed fades everything out. Each transition disables input
 * first, starts parallel fades with one shared duration, and waits only on one element's coColour.
 * It re-enables input after that fade completes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// This class is to handle the Settings Menu. 
/// </summary>
public class SettingsMenu : MonoBehaviour
{
    /// <summary>
    /// Backing fields for the lazy properties below. Each stays null until its property is first
    /// read, and the property then fills it from the child hierarchy.
    /// </summary>
    private Transform m_Transform;

    private tk2dButton m_MenuButton;
    private tk2dSprite m_Title;
    private tk2dSlicedSprite m_BGBox;

    private tk2dTextMesh m_MusicVolTitle;
    private tk2dTextMesh m_EffectsVolTitle;
    private tk2dTextMesh m_ResetBtnTitle;

    private tk2dSlider m_MusicVolSlider;
    private tk2dSlider m_EffectsVolSlider;

    private tk2dButton m_ResetButton;

    private tk2dButton m_BoxYesButton;
    private tk2dButton m_BoxNoButton;
    private tk2dTextMesh m_PopupTitle;
    private tk2dTextMesh m_PopupText;
    private tk2dSlicedSprite m_PopupBGBox;
    private FourVertexGradient m_BGBoxFade;

    // Cached Variables-----------------------------------------------------------------
    public Transform cachedTransform
    {
        // A Unity object that has been destroyed also compares equal to null here, so the
        // component would be fetched again in that case.
        get
        {
            if (m_Transform == null)
                m_Transform = GetComponent<Transform>();

            return m_Transform;
        }
    }
    public tk2dSprite cachedTitle
    {
        get
        {
            if (m_Title == null)
                m_Title = cachedTransform.FindChild("Title").GetComponent<tk2dSprite>();

            return m_Title;
        }
    }
    public tk2dButton cachedMenuButton
    {
        get
        {
            // The press handler is subscribed only when the button is first looked up. Reading the
            // property once therefore wires MainMenuPressed exactly once per cached instance, not
            // once per read.
            if (m_MenuButton == null)
            {
                m_MenuButton = cachedTransform.FindChild("MenuButtonTrans/MenuButton").GetComponent<tk2dButton>();
                m_MenuButton.ButtonPressedEvent += MainMenuPressed;
            }

            return m_MenuButton;
        }
    }
    public tk2dSlicedSprite cachedBGBox
    {
        get
        {
            if (m_BGBox == null)
                m_BGBox = cachedTransform.FindChild("BGBox").GetComponent<tk2dSlicedSprite>();

            return m_BGBox;
        }
    }
    public tk2dTextMesh cachedMusicVolTitle
    {
        get
        {
            if (m_MusicVolTitle == null)
                m_MusicVolTitle = cachedTransform.FindChild("MusicVolText").GetComponent<tk2dTextMesh>();

            return m_MusicVolTitle;
        }
    }
    public tk2dTextMesh cachedEffectsVolTitle
    {
        get
        {
            if (m_EffectsVolTitle == null)
                m_EffectsVolTitle = cachedTransform.FindChild("EffectsVolText").GetComponent<tk2dTextMesh>();

            return m_EffectsVolTitle;
        }
    }
    public tk2dTextMesh cachedResetBtnTitle
    {
        get
        {
            if (m_ResetBtnTitle == null)
                m_ResetBtnTitle = cachedTransform.FindChild("ResetGameText").GetComponent<tk2dTextMesh>();

            return m_ResetBtnTitle;
        }
    }
    public tk2dSlider cachedMusicVolSlider
    {
        get
        {
            if (m_MusicVolSlider == null)
            {
                // The slider is searched for first as a direct child, then under SettingsBox, so
                // either layout of the prefab works. If neither path exists, aTrans is null and
                // GetComponent throws.
                Transform aTrans = cachedTransform.FindChild("MusicVolSlider");

                if (aTrans == null)
                    aTrans = cachedTransform.FindChild("SettingsBox/MusicVolSlider");

                m_MusicVolSlider = aTrans.GetComponent<tk2dSlider>();
            }

            return m_MusicVolSlider;
        }
    }
    public tk2dSlider cachedEffectsVolSlider
    {
        get
        {
            if (m_EffectsVolSlider == null)
            {
                Transform aTrans = cachedTransform.FindChild("EffectsVolSlider");

                if (aTrans == null)
                    aTrans = cachedTransform.FindChild("SettingsBox/EffectsVolSlider");

                m_EffectsVolSlider = aTrans.GetComponent<tk2dSlider>();
            }

            return m_EffectsVolSlider;
        }
    }
    public tk2dButton cachedResetButton
    {
        get
        {
            if (m_ResetButton == null)
                m_ResetButton = cachedTransform.FindChild("ResetButton").GetComponent<tk2dButton>();

            return m_ResetButton;
        }
    }
    public tk2dTextMesh cachedPopupTitle
    {
        get
        {
            if (m_PopupTitle == null)
                m_PopupTitle = cachedTransform.FindChild("ResetPopup/ResetGameTitleText").GetComponent<tk2dTextMesh>();

            return m_PopupTitle;
        }
    }
    public tk2dTextMesh cachedPopupText
    {
        get
        {
            if (m_PopupText == null)
                m_PopupText = cachedTransform.FindChild("ResetPopup/ResetGameText").GetComponent<tk2dTextMesh>();

            return m_PopupText;
        }
    }
    public tk2dButton cachedBoxYesButton
    {
        get
        {
            // Unlike the menu button, the popup buttons get no handler subscribed here. NoPressed
            // and YesPressed only run if something else attaches them.
            if (m_BoxYesButton == null)
            {
                m_BoxYesButton = cachedTransform.FindChild("ResetPopup/YesButton").GetComponent<tk2dButton>();
            }

            return m_BoxYesButton;
        }
    }
    public tk2dButton cachedBoxNoButton
    {
        get
        {
            if (m_BoxNoButton == null)
            {
                m_BoxNoButton = cachedTransform.FindChild("ResetPopup/NoButton").GetComponent<tk2dButton>();
            }

            return m_BoxNoButton;
        }
    }
    public tk2dSlicedSprite cachedPopupBGBox
    {
        get
        {
            if (m_PopupBGBox == null)
                m_PopupBGBox = cachedTransform.FindChild("ResetPopup/BGBox").GetComponent<tk2dSlicedSprite>();

            return m_PopupBGBox;
        }
    }
    public FourVertexGradient cachedBGBoxFade
    {
        get
        {
            // This gradient lives under ResetPopup next to the popup's own BGBox. It is kept
            // separate from it because it fades to a different alpha.
            if (m_BGBoxFade == null)
                m_BGBoxFade = cachedTransform.FindChild("ResetPopup/BGBoxFade").GetComponent<FourVertexGradient>();

            return m_BGBoxFade;
        }
    }
    //------------------------------------------------------------------------------------

    // Start is called just before any of the Update methods is called the first time.
    void Start()
    {
        // Without a SoundManager the sliders get neither handlers nor a starting position. The
        // volume handlers below read SoundManager.Current directly, so they must not be attached
        // when it is absent.
        if (SoundManager.Current)
        {
            cachedMusicVolSlider.SliderChangedEvent += MusicVolChanged;
            // Converts the stored 0–1 volume to a zero-based marker index. With 10 markers and a
            // volume of 0.5, RoundToInt(5) - 1 gives index 4. A volume of 0 gives -1, and
            // SetSelectedNum decides what that means.
            cachedMusicVolSlider.SetSelectedNum(Mathf.RoundToInt(cachedMusicVolSlider.numberOfMarkers * SoundManager.Current.musicVolume) - 1);

            cachedEffectsVolSlider.SliderChangedEvent += SoundEffectVolChanged;
            cachedEffectsVolSlider.SetSelectedNum(Mathf.RoundToInt(cachedEffectsVolSlider.numberOfMarkers * SoundManager.Current.soundEffectVolume) - 1);
        }
    }

    public IEnumerator coAnimIn()
    {
        // Alpha is set to 0 before the renderer is switched on, so the element never draws for a
        // frame at its old opacity before the fade starts.
        cachedTitle.color = new Color(cachedTitle.color.r, cachedTitle.color.g, cachedTitle.color.b, 0f);
        cachedTitle.cachedRenderer.enabled = true;

        cachedMenuButton.color = new Color(cachedMenuButton.color.r, cachedMenuButton.color.g, cachedMenuButton.color.b, 0f);
        cachedMenuButton.Show();

        cachedBGBox.color = new Color(cachedBGBox.color.r, cachedBGBox.color.g, cachedBGBox.color.b, 0f);
        cachedBGBox.cachedRenderer.enabled = true;

        cachedResetButton.color = new Color(cachedResetButton.color.r, cachedResetButton.color.g, cachedResetButton.color.b, 0f);
        cachedResetButton.Show();
        // The reset button is enabled here at the start of the fade and again after it completes.
        // The menu button, in contrast, stays disabled until its fade has finished.
        cachedResetButton.enabled = true;
        // Every element is faded toward alpha 1 with the same 0.4 argument. That matches the menu
        // button's coColour awaited below, so all the fades finish together.
        cachedResetButton.PlayColourAnimation(cachedResetButton.color.r, cachedResetButton.color.g, cachedResetButton.color.b, 1f, 0.4f);

        cachedTitle.PlayColourAnimation(cachedTitle.color.r, cachedTitle.color.g, cachedTitle.color.b, 1f, 0.4f);
        cachedBGBox.PlayColourAnimation(cachedBGBox.color.r, cachedBGBox.color.g, cachedBGBox.color.b, 1f, 0.4f);

        cachedMusicVolSlider.color = new Color(cachedMusicVolSlider.color.r, cachedMusicVolSlider.color.g, cachedMusicVolSlider.color.b, 0f);
        cachedEffectsVolSlider.color = new Color(cachedEffectsVolSlider.color.r, cachedEffectsVolSlider.color.g, cachedEffectsVolSlider.color.b, 0f);
        cachedMusicVolSlider.enabled = true;
        cachedEffectsVolSlider.enabled = true;
        cachedMusicVolSlider.acceptInput = true;
        cachedEffectsVolSlider.acceptInput = true;

        cachedMusicVolTitle.color = new Color(cachedMusicVolTitle.color.r, cachedMusicVolTitle.color.g, cachedMusicVolTitle.color.b, 0f);
        cachedEffectsVolTitle.color = new Color(cachedEffectsVolTitle.color.r, cachedEffectsVolTitle.color.g, cachedEffectsVolTitle.color.b, 0f);
        cachedResetBtnTitle.color = new Color(cachedResetBtnTitle.color.r, cachedResetBtnTitle.color.g, cachedResetBtnTitle.color.b, 0f);
        // tk2d text meshes rebuild their geometry only on Commit, so the new zero alpha would not
        // show without these calls.
        cachedMusicVolTitle.Commit();
        cachedEffectsVolTitle.Commit();
        cachedResetBtnTitle.Commit();

        cachedMusicVolTitle.cachedRenderer.enabled = true;
        cachedEffectsVolTitle.cachedRenderer.enabled = true;
        cachedResetBtnTitle.cachedRenderer.enabled = true;

        cachedMusicVolTitle.PlayColourAnimation(cachedMusicVolTitle.color.r, cachedMusicVolTitle.color.g, cachedMusicVolTitle.color.b, 1f, 0.4f);
        cachedEffectsVolTitle.PlayColourAnimation(cachedEffectsVolTitle.color.r, cachedEffectsVolTitle.color.g, cachedEffectsVolTitle.color.b, 1f, 0.4f);
        cachedResetBtnTitle.PlayColourAnimation(cachedResetBtnTitle.color.r, cachedResetBtnTitle.color.g, cachedResetBtnTitle.color.b, 1f, 0.4f);
        cachedMusicVolSlider.PlayColourAnimation(cachedMusicVolSlider.color.r, cachedMusicVolSlider.color.g, cachedMusicVolSlider.color.b, 1f, 0.4f);
        cachedEffectsVolSlider.PlayColourAnimation(cachedEffectsVolSlider.color.r, cachedEffectsVolSlider.color.g, cachedEffectsVolSlider.color.b, 1f, 0.4f);

        // Only the menu button's fade is awaited. The other animations were started with the same
        // duration and are assumed to be done when it returns.
        yield return StartCoroutine(cachedMenuButton.coColour(cachedMenuButton.color.r, cachedMenuButton.color.g, cachedMenuButton.color.b, 1f, 0.4f));

        // Enabling the menu button only after the fade means presses made while the screen is
        // still appearing are ignored.
        cachedMenuButton.enabled = true;
        cachedResetButton.enabled = true;
    }

    void MusicVolChanged(tk2dSlider sender)
    {
        // Inverse of the mapping in Start: index 4 of 10 markers gives (4 + 1) / 10 = 0.5. The
        // lowest marker therefore gives 1 / numberOfMarkers, never 0, and the highest gives 1.
        // This handler reads SoundManager.Current without a null check; Start attaches it only
        // when a manager exists.
        SoundManager.Current.musicVolume = (float)(sender.selectedNum + 1) / (float)sender.numberOfMarkers;
    }
    void SoundEffectVolChanged(tk2dSlider sender)
    {
        // Same index-to-volume mapping as MusicVolChanged, written to the sound-effect volume
        // instead.
        SoundManager.Current.soundEffectVolume = (float)(sender.selectedNum + 1) / (float)sender.numberOfMarkers;
    }

    void ResetPressed(tk2dButton sender)
    {
        // Runs the popup fade as a coroutine so the press handler returns immediately.
        StartCoroutine(coShowReset());
    }
    IEnumerator coShowReset()
    {
        // Slider input, the reset button and the menu button are all turned off while the popup is
        // open. Until coHideReset restores them, only the Yes and No buttons respond.
        cachedMusicVolSlider.acceptInput = false;
        cachedEffectsVolSlider.acceptInput = false;

        cachedResetButton.enabled = false;
        cachedMenuButton.enabled = false;

        cachedPopupTitle.color = new Color(cachedPopupTitle.color.r, cachedPopupTitle.color.g, cachedPopupTitle.color.b, 0f);
        cachedPopupText.color = new Color(cachedPopupText.color.r, cachedPopupText.color.g, cachedPopupText.color.b, 0f);
        // The popup texts follow the same order as coAnimIn: alpha 0 first, then renderer on, then
        // Commit so the text mesh picks up the colour.
        cachedPopupTitle.cachedRenderer.enabled = true;
        cachedPopupText.cachedRenderer.enabled = true;
        cachedPopupTitle.Commit();
        cachedPopupText.Commit();

        cachedBoxYesButton.color = new Color(cachedBoxYesButton.color.r, cachedBoxYesButton.color.g, cachedBoxYesButton.color.b, 0f);
        cachedBoxNoButton.color = new Color(cachedBoxNoButton.color.r, cachedBoxNoButton.color.g, cachedBoxNoButton.color.b, 0f);
        cachedBGBoxFade.color = new Color(cachedBGBoxFade.color.r, cachedBGBoxFade.color.g, cachedBGBoxFade.color.b, 0f);
        cachedPopupBGBox.color = new Color(cachedPopupBGBox.color.r, cachedPopupBGBox.color.g, cachedPopupBGBox.color.b, 0f);
        cachedBoxYesButton.Show();
        cachedBoxNoButton.Show();
        cachedBGBoxFade.cachedRenderer.enabled = true;
        cachedPopupBGBox.cachedRenderer.enabled = true;

        cachedPopupTitle.PlayColourAnimation(cachedPopupTitle.color.r, cachedPopupTitle.color.g, cachedPopupTitle.color.b, 1f, 0.2f);
        cachedPopupText.PlayColourAnimation(cachedPopupText.color.r, cachedPopupText.color.g, cachedPopupText.color.b, 1f, 0.2f);
        cachedBoxYesButton.PlayColourAnimation(cachedBoxYesButton.color.r, cachedBoxYesButton.color.g, cachedBoxYesButton.color.b, 1f, 0.2f);
        cachedBoxNoButton.PlayColourAnimation(cachedBoxNoButton.color.r, cachedBoxNoButton.color.g, cachedBoxNoButton.color.b, 1f, 0.2f);
        // The full-screen fade stops at alpha 0.25 while every other popup element goes to 1, so
        // it only partly covers what lies behind.
        cachedBGBoxFade.PlayColourAnimation(cachedBGBoxFade.color.r, cachedBGBoxFade.color.g, cachedBGBoxFade.color.b, 0.25f, 0.2f);

        // The popup background's fade is the one awaited. The Yes and No buttons are enabled only
        // after it ends, so neither can be pressed mid-fade.
        yield return StartCoroutine(cachedPopupBGBox.coColour(cachedPopupBGBox.color.r, cachedPopupBGBox.color.g, cachedPopupBGBox.color.b, 1f, 0.2f));

        cachedBoxYesButton.enabled = true;
        cachedBoxNoButton.enabled = true;
    }

    void NoPressed(tk2dButton sender)
    {
        StartCoroutine(coHideReset());
    }
    void YesPressed(tk2dButton sender)
    {
        // The saved data is reset before the popup starts to close; the hide animation then runs
        // the same way as for No.
        SavedGameManager.Inst.ResetData();
        StartCoroutine(coHideReset());
    }
    IEnumerator coHideReset()
    {
        // The popup buttons are disabled first, so a second Yes or No press during the fade-out
        // cannot start another reset or another hide coroutine.
        cachedBoxYesButton.enabled = false;
        cachedBoxNoButton.enabled = false;

        cachedPopupTitle.PlayColourAnimation(cachedPopupTitle.color.r, cachedPopupTitle.color.g, cachedPopupTitle.color.b, 0f, 0.2f);
        cachedPopupText.PlayColourAnimation(cachedPopupText.color.r, cachedPopupText.color.g, cachedPopupText.color.b, 0f, 0.2f);
        cachedBoxYesButton.PlayColourAnimation(cachedBoxYesButton.color.r, cachedBoxYesButton.color.g, cachedBoxYesButton.color.b, 0f, 0.2f);
        cachedBoxNoButton.PlayColourAnimation(cachedBoxNoButton.color.r, cachedBoxNoButton.color.g, cachedBoxNoButton.color.b, 0f, 0.2f);
        cachedBGBoxFade.PlayColourAnimation(cachedBGBoxFade.color.r, cachedBGBoxFade.color.g, cachedBGBoxFade.color.b, 0f, 0.2f);

        // Renderers and buttons are hidden only after the awaited fade reaches alpha 0. Doing it
        // earlier would cut the fade short.
        yield return StartCoroutine(cachedPopupBGBox.coColour(cachedPopupBGBox.color.r, cachedPopupBGBox.color.g, cachedPopupBGBox.color.b, 0f, 0.2f));
        cachedBoxYesButton.Hide();
        cachedBoxNoButton.Hide();
        cachedBGBoxFade.cachedRenderer.enabled = false;
        cachedPopupBGBox.cachedRenderer.enabled = false;
        cachedPopupTitle.cachedRenderer.enabled = false;
        cachedPopupText.cachedRenderer.enabled = false;

        // Restores exactly the inputs that coShowReset turned off, returning the settings screen
        // to its interactive state.
        cachedMusicVolSlider.acceptInput = true;
        cachedEffectsVolSlider.acceptInput = true;
        cachedResetButton.enabled = true;
        cachedMenuButton.enabled = true;
    }

    void MainMenuPressed(tk2dButton sender)
    {
        // Each press starts a new coroutine; the first thing that coroutine does is disable the
        // menu button, so further presses have no effect.
        StartCoroutine(coMainMenuPressed());
    }
    IEnumerator coMainMenuPressed()
    {
        // Everything is disabled before the fade-out so no volume or reset change can happen while
        // the screen is leaving.
        cachedMusicVolSlider.acceptInput = false;
        cachedEffectsVolSlider.acceptInput = false;

        cachedMenuButton.enabled = false;
        cachedResetButton.enabled = false;

        cachedMusicVolTitle.PlayColourAnimation(cachedMusicVolTitle.color.r, cachedMusicVolTitle.color.g, cachedMusicVolTitle.color.b, 0f, 0.4f);
        cachedEffectsVolTitle.PlayColourAnimation(cachedEffectsVolTitle.color.r, cachedEffectsVolTitle.color.g, cachedEffectsVolTitle.color.b, 0f, 0.4f);
        cachedResetBtnTitle.PlayColourAnimation(cachedResetBtnTitle.color.r, cachedResetBtnTitle.color.g, cachedResetBtnTitle.color.b, 0f, 0.4f);

        cachedTitle.PlayColourAnimation(cachedTitle.color.r, cachedTitle.color.g, cachedTitle.color.b, 0f, 0.4f);
        cachedBGBox.PlayColourAnimation(cachedBGBox.color.r, cachedBGBox.color.g, cachedBGBox.color.b, 0f, 0.4f);
        cachedResetButton.PlayColourAnimation(cachedResetButton.color.r, cachedResetButton.color.g, cachedResetButton.color.b, 0f, 0.4f);

        cachedMusicVolSlider.PlayColourAnimation(cachedMusicVolSlider.color.r, cachedMusicVolSlider.color.g, cachedMusicVolSlider.color.b, 0f, 0.4f);
        cachedEffectsVolSlider.PlayColourAnimation(cachedEffectsVolSlider.color.r, cachedEffectsVolSlider.color.g, cachedEffectsVolSlider.color.b, 0f, 0.4f);

        // As in coAnimIn, only the menu button's fade is awaited. All the other fades share the
        // 0.4 duration.
        yield return StartCoroutine(cachedMenuButton.coColour(cachedMenuButton.color.r, cachedMenuButton.color.g, cachedMenuButton.color.b, 0f, 0.4f));
        cachedTitle.cachedRenderer.enabled = false;
        cachedBGBox.cachedRenderer.enabled = false;
        cachedResetButton.Hide();
        cachedMenuButton.Hide();

        cachedMusicVolTitle.cachedRenderer.enabled = false;
        cachedEffectsVolTitle.cachedRenderer.enabled = false;
        cachedResetBtnTitle.cachedRenderer.enabled = false;

        // acceptInput is set back to true but the sliders themselves are disabled. The next
        // coAnimIn then only has to enable them, which it does along with setting acceptInput.
        cachedMusicVolSlider.acceptInput = true;
        cachedEffectsVolSlider.acceptInput = true;
        cachedMusicVolSlider.enabled = false;
        cachedEffectsVolSlider.enabled = false;

        // The main menu is found by scene path and its coMoveScreen is started on this component.
        // That coroutine therefore stops if this settings object is deactivated or destroyed. If
        // the path or the MainMenu component is missing, this line throws.
        StartCoroutine(GameObject.Find("MainMenuScene/MainMenu").GetComponent<MainMenu>().coMoveScreen(false));
    }
}
