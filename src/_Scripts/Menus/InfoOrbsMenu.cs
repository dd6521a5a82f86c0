/*
 * Drives a scrolling menu of fact buttons, one per string in cachedNuclearFacts, each locked or
 * unlocked according to the current save. cachedInfoOrbButtons builds the whole list on first read
 * by cloning one scene button, and UpdateInfoButtons then unlocks the buttons whose orb has been
 * collected. The coroutines fade elements by setting alpha to 0, enabling renderers and animating
 * alpha up, and they fade back down before disabling renderers. While the popup box is shown, the
 * orb buttons, the menu button and the scroll view are disabled, and closing the box re-enables
 * them. The scene children are looked up by path and cached lazily by the properties.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The Unity component that owns the menu; all child lookups are relative to its own transform.
/// </summary>
public class InfoOrbsMenu : MonoBehaviour
{
	/// <summary>
	/// When something sets this to true, the next read of cachedInfoOrbButtons reapplies the save
	/// data, but only once the list has been built.
	/// </summary>
	public static bool s_NeedsUpdate = false;
	
	// Cached components
	Transform m_Transform;
	/// <summary>
	/// Each of these stays null until its property is first read; the getter then finds the child
	/// by path and stores it.
	/// </summary>
	tk2dButton m_MenuButton;
	tk2dSprite m_Title;
	tk2dScrollView m_ScrollView;
	tk2dButton m_BoxCloseButton;
	tk2dSlicedSprite m_BGBox;
	FourVertexGradient m_BGBoxFade;
	tk2dTextMesh m_BGBoxText;
	
	/// <summary>
	/// Holds the fact strings; its length sets how many buttons are made, and each index pairs one
	/// fact with one button.
	/// </summary>
	string[] m_NuclearFacts;
	/// <summary>
	/// Button i shows fact i; button 0 is the button placed in the scene, and the rest are clones
	/// of it.
	/// </summary>
	List<InfoOrbButton> m_OrbInfoButtons;
	
	// Public animate in;
	public IEnumerator coAnimIn()
	{
		// Make it invisible first;
		cachedTitle.color = new Color(cachedTitle.color.r,cachedTitle.color.g,cachedTitle.color.b,0);
		// The renderer is enabled only after alpha is zeroed, so the title never flashes at full
		// opacity before the fade starts.
		cachedTitle.cachedRenderer.enabled = true;
		
		cachedMenuButton.color = new Color(cachedMenuButton.color.r,cachedMenuButton.color.g,cachedMenuButton.color.b,0);
		// The menu button starts transparent and fades in from the coColour call further down.
		cachedMenuButton.Show();
		
		// Reading cachedInfoOrbButtons here may build the list or refresh it from the save first.
		foreach (InfoOrbButton orbButton in cachedInfoOrbButtons)
		{
			// Make it invisible first;
			orbButton.cachedButton.cachedSprite.color = new Color(orbButton.cachedButton.cachedSprite.color.r,orbButton.cachedButton.cachedSprite.color.g,orbButton.cachedButton.cachedSprite.color.b,0);
			// Every button becomes visible, locked or not; only the lock sprite and the press
			// handler depend on isLocked.
			orbButton.cachedRenderer.enabled = true;
			
			// Same for the text;
			orbButton.cachedButton.cachedText.color = new Color(orbButton.cachedButton.cachedText.color.r,orbButton.cachedButton.cachedText.color.g,orbButton.cachedButton.cachedText.color.b,0);
			orbButton.cachedButton.cachedText.enabled = true;
			orbButton.cachedButton.cachedText.cachedRenderer.enabled = true;
			
			// Play the flare up animations;
			orbButton.cachedButton.cachedSprite.PlayColourAnimation(orbButton.cachedButton.cachedSprite.color.r,orbButton.cachedButton.cachedSprite.color.g,orbButton.cachedButton.cachedSprite.color.b,1,0.4f);
			// These fades start without waiting, so all buttons fade in alongside the title over
			// the same 0.4 seconds.
			orbButton.cachedButton.cachedText.PlayColourAnimation(orbButton.cachedButton.cachedText.color.r,orbButton.cachedButton.cachedText.color.g,orbButton.cachedButton.cachedText.color.b,1,0.4f);
			
			// Show the lock if it is locked;
			if (orbButton.isLocked)
			{
				// Make it invisible first;
				orbButton.cachedLockSprite.color = new Color(orbButton.cachedLockSprite.color.r,orbButton.cachedLockSprite.color.g,orbButton.cachedLockSprite.color.b,0);
				orbButton.cachedLockSprite.cachedRenderer.enabled = true;
				
				orbButton.cachedLockSprite.PlayColourAnimation(orbButton.cachedLockSprite.color.r,orbButton.cachedLockSprite.color.g,orbButton.cachedLockSprite.color.b,1,0.4f);
			}
			else
			{
				// Enable the box button;
				orbButton.cachedButton.ButtonPressedEvent -= OrbInfoPressed;
				// Removing the handler before adding it keeps repeated calls to coAnimIn from
				// subscribing OrbInfoPressed more than once.
				orbButton.cachedButton.ButtonPressedEvent += OrbInfoPressed;
				orbButton.cachedButton.enabled = true;
			}
		}
		
		
		// The title fade is not awaited; the yield on the menu button's fade, which has the same
		// 0.4 second length, stands in for all of them.
		cachedTitle.PlayColourAnimation(cachedTitle.color.r,cachedTitle.color.g,cachedTitle.color.b,1,0.4f);
		yield return StartCoroutine(cachedMenuButton.coColour(cachedMenuButton.color.r,cachedMenuButton.color.g,cachedMenuButton.color.b,1,0.4f));
		// Input is turned on only after the fade-in finishes, so no button can be pressed while it
		// is still invisible.
		cachedMenuButton.enabled = true;
		
		// Enable the button;
		foreach (InfoOrbButton orbButton in cachedInfoOrbButtons)
		{
			// Enable the box button;
			if (!orbButton.isLocked)
			{
				// Locked buttons stay disabled, so only collected facts can open the popup.
				orbButton.cachedButton.enabled = true;
			}
		}
		
		// Enable the scroll buttons;
		cachedScrollView.cachedCollider.enabled = true;
		// The scroll view's collider and the component are both enabled, because coMainMenuPressed
		// disables both.
		cachedScrollView.enabled = true;
	}
	
	/// <summary>
	/// Handler for every unlocked orb button; the sender is passed on so the popup can show that
	/// button's text.
	/// </summary>
	void OrbInfoPressed(tk2dButton sender)
	{
		StartCoroutine(coShowOrbInfo(sender));
	}
	
	/// <summary>
	/// Opens the popup for one button: it blocks other input, copies the text, fades in, and only
	/// then enables the close button.
	/// </summary>
	IEnumerator coShowOrbInfo(tk2dButton sender)
	{
		// Disable button so we can't click another box;
		foreach (InfoOrbButton orbButton in cachedInfoOrbButtons)
		{
			// Disable the box button;
			orbButton.cachedButton.enabled = false;
		}
		// Only the scroll component is disabled here, not its collider, and coHideOrbInfo
		// re-enables the same pair.
		cachedMenuButton.enabled = false;
		cachedScrollView.enabled = false;
		
		// Set box up;
		
		// Setup invisible first;
		
		cachedBoxCloseButton.cachedSprite.color = new Color(cachedBoxCloseButton.cachedSprite.color.r,cachedBoxCloseButton.cachedSprite.color.g,cachedBoxCloseButton.cachedSprite.color.b,0);
		
		// All popup parts start at alpha zero, before their renderers are enabled.
		cachedBGBox.color = new Color(cachedBGBox.color.r,cachedBGBox.color.g,cachedBGBox.color.b,0);
		
		cachedBGBoxFade.color = new Color(cachedBGBoxFade.color.r,cachedBGBoxFade.color.g,cachedBGBoxFade.color.b,0);
		
		cachedBGBoxText.color = new Color(cachedBGBoxText.color.r,cachedBGBoxText.color.g,cachedBGBoxText.color.b,0);
		// The popup shows the same fact string that the pressed button carries.
		cachedBGBoxText.text = sender.cachedText.text;
		// Commit is needed after changing the text so the text mesh rebuilds with the new string.
		cachedBGBoxText.Commit();
		
		// Enable renderers;
		cachedBoxCloseButton.cachedRenderer.enabled = true;
		cachedBGBox.cachedRenderer.enabled = true;
		cachedBGBoxFade.cachedRenderer.enabled = true;
		cachedBGBoxText.cachedRenderer.enabled = true;
		
		// Play colour fades;
		cachedBoxCloseButton.cachedSprite.PlayColourAnimation(cachedBoxCloseButton.cachedSprite.color.r,cachedBoxCloseButton.cachedSprite.color.g,cachedBoxCloseButton.cachedSprite.color.b,1,0.2f);
		
		cachedBGBox.PlayColourAnimation(cachedBGBox.color.r,cachedBGBox.color.g,cachedBGBox.color.b,1,0.2f);
		
		cachedBGBoxText.PlayColourAnimation(cachedBGBoxText.color.r,cachedBGBoxText.color.g,cachedBGBoxText.color.b,1,0.2f);
		// The fade layer only goes to 0.25 alpha, a partial dim, while the other parts reach 1;
		// the coroutine waits on this 0.2 second fade.
		yield return StartCoroutine(cachedBGBoxFade.coColour(cachedBGBoxFade.color.r,cachedBGBoxFade.color.g,cachedBGBoxFade.color.b,0.25f,0.2f));
		
		// Enable the box button;
		cachedBoxCloseButton.enabled = true;
	}
	
	/// <summary>
	/// Subscribed once, in the cachedBoxCloseButton getter, when the close button is first fetched.
	/// </summary>
	void OrbInfoClosePressed(tk2dButton sender)
	{
		StartCoroutine(coHideOrbInfo());
	}
	
	/// <summary>
	/// Reverses coShowOrbInfo: it fades the popup out, hides its renderers, and re-enables the menu
	/// input.
	/// </summary>
	IEnumerator coHideOrbInfo()
	{
		// Make sure fancy button doesn't trigger again;
		cachedBoxCloseButton.enabled = false;
		
		// Play colour fades;
		cachedBoxCloseButton.cachedSprite.PlayColourAnimation(cachedBoxCloseButton.cachedSprite.color.r,cachedBoxCloseButton.cachedSprite.color.g,cachedBoxCloseButton.cachedSprite.color.b,0,0.2f);
		
		cachedBGBox.PlayColourAnimation(cachedBGBox.color.r,cachedBGBox.color.g,cachedBGBox.color.b,0,0.2f);
		
		cachedBGBoxText.PlayColourAnimation(cachedBGBoxText.color.r,cachedBGBoxText.color.g,cachedBGBoxText.color.b,0,0.2f);
		// The wait is on the fade layer, so the renderers are switched off only after it reaches
		// zero alpha.
		yield return StartCoroutine(cachedBGBoxFade.coColour(cachedBGBoxFade.color.r,cachedBGBoxFade.color.g,cachedBGBoxFade.color.b,0,0.2f));
		
		// Disable renderers;
		cachedBoxCloseButton.cachedRenderer.enabled = false;
		cachedBGBox.cachedRenderer.enabled = false;
		cachedBGBoxFade.cachedRenderer.enabled = false;
		cachedBGBoxText.cachedRenderer.enabled = false;
		
		// Enable the button;
		foreach (InfoOrbButton orbButton in cachedInfoOrbButtons)
		{
			// Enable the box button;
			if (!orbButton.isLocked)
			{
				// As in coAnimIn, only unlocked buttons get input back.
				orbButton.cachedButton.enabled = true;
			}
		}
		cachedMenuButton.enabled = true;
		cachedScrollView.enabled = true;
	}
	
	/// <summary>
	/// Subscribed once, in the cachedMenuButton getter.
	/// </summary>
	void MainMenuPressed(tk2dButton sender)
	{
		StartCoroutine(coMainMenuPressed());
	}
	
	/// <summary>
	/// Disables all input, fades every element out over 0.4 seconds, hides the renderers, and then
	/// starts the MainMenu coMoveScreen(false) coroutine found at the scene path
	/// MainMenuScene/MainMenu.
	/// </summary>
	IEnumerator coMainMenuPressed()
	{
		// Disable the buttons;
		cachedMenuButton.enabled = false;
		// The collider is disabled as well here, unlike in coShowOrbInfo, and coAnimIn turns it
		// back on.
		cachedScrollView.cachedCollider.enabled = false;
		cachedScrollView.enabled = false;
		foreach (InfoOrbButton orbButton in cachedInfoOrbButtons)
		{
			orbButton.cachedButton.enabled = false;
		}
		
		// Play the fade animations;
		foreach (InfoOrbButton orbButton in cachedInfoOrbButtons)
		{
			// Play the fade out animations;
			orbButton.cachedButton.cachedSprite.PlayColourAnimation(orbButton.cachedButton.cachedSprite.color.r,orbButton.cachedButton.cachedSprite.color.g,orbButton.cachedButton.cachedSprite.color.b,0,0.4f);
			orbButton.cachedButton.cachedText.PlayColourAnimation(orbButton.cachedButton.cachedText.color.r,orbButton.cachedButton.cachedText.color.g,orbButton.cachedButton.cachedText.color.b,0,0.4f);
			
			// Fade the lock if it is shown;
			if (orbButton.cachedLockSprite.cachedRenderer.enabled)
			{
				// The lock sprite's renderer is enabled only for locked buttons in coAnimIn, so
				// that flag marks which buttons have a visible lock.
				orbButton.cachedLockSprite.PlayColourAnimation(orbButton.cachedLockSprite.color.r,orbButton.cachedLockSprite.color.g,orbButton.cachedLockSprite.color.b,0,0.4f);
			}
		}
		cachedTitle.PlayColourAnimation(cachedTitle.color.r,cachedTitle.color.g,cachedTitle.color.b,0,0.4f);
		// Waiting on the menu button's 0.4 second fade covers the parallel fades started above,
		// which have the same length.
		yield return StartCoroutine(cachedMenuButton.coColour(cachedMenuButton.color.r,cachedMenuButton.color.g,cachedMenuButton.color.b,0,0.4f));
		
		// Hide;
		cachedTitle.cachedRenderer.enabled = false;
		
		// The title is hidden by its renderer and the menu button by Hide, which mirrors the Show
		// call in coAnimIn.
		cachedMenuButton.Hide();
		
		foreach (InfoOrbButton orbButton in cachedInfoOrbButtons)
		{
			orbButton.cachedRenderer.enabled = false;
			
			// Same for the text;
			orbButton.cachedButton.cachedText.cachedRenderer.enabled = false;
			
			if (orbButton.cachedLockSprite.cachedRenderer.enabled)
			{
				orbButton.cachedLockSprite.cachedRenderer.enabled = false;
			}
		}
		
		// Move the screen over;
		StartCoroutine(GameObject.Find("MainMenuScene/MainMenu").GetComponent<MainMenu>().coMoveScreen(false));
	}
	
	/// <summary>
	/// Only unlocks buttons: button i maps to level floor(i/5) in SaveGame.s_LevelOrder and to orb
	/// slot i mod 5, so i = 13 reads level entry 2, orb 3; buttons not collected are left as they
	/// are.
	/// </summary>
	void UpdateInfoButtons()
	{
		// Cleared first because the loop reads cachedInfoOrbButtons, and a flag still set there
		// would make that getter call this method again.
		s_NeedsUpdate = false;
		
		// Personalise this super list of cool facts;
		for (int i = 0; i < cachedNuclearFacts.Length; i++)
		{
			// Grab the level of orb that we're looking at;
			int currLevel = Mathf.FloorToInt(i/5.0f);
			
			// Grab the save data of the level;
			SaveLevelData slData = SavedGameManager.Inst.currentSave.GetDataForLevel(SaveGame.s_LevelOrder[currLevel]);
				
			// Check if the level is unlocked and the orb has been collected;
			if (slData.levelUnlocked && slData.orbsCollected[i-currLevel*5])
			{
				// The "???" placeholder from the default button is replaced by the real fact.
				cachedInfoOrbButtons[i].cachedButton.cachedText.text = cachedNuclearFacts[i];
				cachedInfoOrbButtons[i].cachedButton.cachedText.Commit();
				// The isLocked flag is what the coroutines check to decide whether to enable the
				// button and show its lock.
				cachedInfoOrbButtons[i].isLocked = false;
				
				// Move it;
				cachedInfoOrbButtons[i].cachedButton.cachedText.cachedTransform.localPosition = new Vector3(600,80,cachedInfoOrbButtons[i].cachedButton.cachedText.cachedTransform.localPosition.z);
				// White text, keeping the current alpha so a fade in progress is not disturbed;
				// the locked style uses black.
				cachedInfoOrbButtons[i].cachedButton.cachedText.color = new Color(1,1,1,cachedInfoOrbButtons[i].cachedButton.cachedText.color.a);
				
				// Resize Sprite;
				cachedInfoOrbButtons[i].cachedSlicedSprite.dimensions = new Vector2(600,93);
				// Unlocked buttons use 600x93 and these borders, against 580x71 for the locked
				// style set on the default button.
				cachedInfoOrbButtons[i].cachedSlicedSprite.borderLeft = cachedInfoOrbButtons[i].cachedSlicedSprite.borderRight = 0.44f;
				cachedInfoOrbButtons[i].cachedSlicedSprite.borderTop = cachedInfoOrbButtons[i].cachedSlicedSprite.borderBottom = 0.46f;
					
				// Move into position;
				cachedInfoOrbButtons[i].cachedTransform.localPosition = new Vector3(-600,cachedInfoOrbButtons[i].cachedTransform.localPosition.y,cachedInfoOrbButtons[i].cachedTransform.localPosition.z);
			}
		}
	}
	
	/// <summary>
	/// Cached lookup of this object's own transform, which every other child lookup starts from.
	/// </summary>
	public Transform cachedTransform {
		get {
			if (m_Transform == null) {
				m_Transform = GetComponent<Transform>();	
			}
			return m_Transform;
		}
	}
	
	public tk2dSprite cachedTitle {
		get {
			if (m_Title == null) {
				// FindChild is relative to this object, so the children must keep these names and
				// paths.
				m_Title = cachedTransform.FindChild("Title").GetComponent<tk2dSprite>();	
			}
			return m_Title;
		}
	}
	
	public tk2dScrollView cachedScrollView {
		get {
			if (m_ScrollView == null) {
				m_ScrollView = cachedTransform.FindChild("ScrollView").GetComponent<tk2dScrollView>();	
			}
			return m_ScrollView;
		}
	}
	
	public tk2dButton cachedMenuButton {
		get {
			if (m_MenuButton == null)
			{
				m_MenuButton = cachedTransform.FindChild("MenuButtonTrans/MenuButton").GetComponent<tk2dButton>();
				// The handler is attached when the button is first fetched, which ties
				// MainMenuPressed to that first access.
				m_MenuButton.ButtonPressedEvent += MainMenuPressed;
			}
			return m_MenuButton;
		}
	}
	
	public tk2dButton cachedBoxCloseButton {
		get {
			if (m_BoxCloseButton == null)
			{
				m_BoxCloseButton = cachedTransform.FindChild("OrbPopup/CloseButton").GetComponent<tk2dButton>();
				// Same pattern: the close handler is attached once, on first fetch.
				m_BoxCloseButton.ButtonPressedEvent += OrbInfoClosePressed;
			}
			return m_BoxCloseButton;
		}
	}
	
	public tk2dSlicedSprite cachedBGBox {
		get {
			if (m_BGBox == null) {
				m_BGBox = cachedTransform.FindChild("OrbPopup/BGBox").GetComponent<tk2dSlicedSprite>();
			}
			return m_BGBox;
		}
	}
	
	public FourVertexGradient cachedBGBoxFade {
		get {
			if (m_BGBoxFade == null) {
				m_BGBoxFade = cachedTransform.FindChild("OrbPopup/BGBoxFade").GetComponent<FourVertexGradient>();
			}
			return m_BGBoxFade;
		}
	}
	
	public tk2dTextMesh cachedBGBoxText {
		get {
			if (m_BGBoxText == null) {
				m_BGBoxText = cachedTransform.FindChild("OrbPopup/Text").GetComponent<tk2dTextMesh>();
			}
			return m_BGBoxText;
		}
	}
	
	/// <summary>
	/// Builds the list when it is null or empty, and refreshes it from the save when s_NeedsUpdate
	/// is set on a list that is already built.
	/// </summary>
	public List<InfoOrbButton> cachedInfoOrbButtons
	{
		get
		{
			// Update if required;
			if (s_NeedsUpdate && m_OrbInfoButtons != null && m_OrbInfoButtons.Count > 0)
			{
				// Skipped on the first build, since the list is still null here; the build below
				// calls UpdateInfoButtons itself.
				UpdateInfoButtons();
			}
			
			// Build list of info orb buttons;
			if (m_OrbInfoButtons == null || (m_OrbInfoButtons != null && m_OrbInfoButtons.Count == 0))
			{
				// Every button is set up from the default button's locked style, and only the
				// saved progress unlocks some of them.
				m_OrbInfoButtons = new List<InfoOrbButton>();
				
				// Grab default;
				InfoOrbButton defaultButton = cachedTransform.FindChild("ScrollView/InfoOrbButton1").GetComponent<InfoOrbButton>();
				m_OrbInfoButtons.Add(defaultButton);
			
				// Grab the locked sprite id;
				int lockedID = -1;
				// Looks up the sprite id for the locked look, which SetIDs applies to the default
				// button.
				defaultButton.cachedButton.cachedSprite.TryGetSpriteIdByName("Info-button-locked",out lockedID);
				
				SaveLevelData slData = SavedGameManager.Inst.currentSave.GetDataForLevel(SaveGame.s_LevelOrder[0]);
					
				// Setup the location to the left;
				defaultButton.cachedButton.cachedText.text = "???";
				defaultButton.cachedButton.cachedText.Commit();
				defaultButton.cachedButton.cachedText.cachedTransform.localPosition = new Vector3(580,60,defaultButton.cachedButton.cachedText.cachedTransform.localPosition.z);
				defaultButton.cachedButton.cachedText.color = new Color(0,0,0,defaultButton.cachedButton.cachedText.color.a);
				
				// This is set before the clones are made, so every clone starts with the locked
				// sprite and the "???" text.
				defaultButton.cachedButton.SetIDs(lockedID);
				
				// Resize Sprite;
				defaultButton.cachedSlicedSprite.dimensions = new Vector2(580,71);
				defaultButton.cachedSlicedSprite.borderLeft = defaultButton.cachedSlicedSprite.borderRight = 0.43f;
				defaultButton.cachedSlicedSprite.borderTop = defaultButton.cachedSlicedSprite.borderBottom = 0.45f;
				
				// Move into position;
				defaultButton.cachedTransform.localPosition = new Vector3(-580,defaultButton.cachedTransform.localPosition.y,defaultButton.cachedTransform.localPosition.z);
				// Setting the lock here means each clone also starts locked.
				defaultButton.isLocked = true;

				
				// Building default list;
				// Spawn buttons after this above info;
				// Create the rest of them;
				for (int i = 1; i < cachedNuclearFacts.Length; i++)
				{
					// The clone copies the default's local x of -580 along with the rest of its
					// state.
					InfoOrbButton infoOrbButton = Instantiate(defaultButton) as InfoOrbButton;
					infoOrbButton.name = "InfoOrbButton"+(i+1);
					infoOrbButton.cachedTransform.parent = defaultButton.cachedTransform.parent;
					// Rows are 200 units apart starting from y 250: i = 1 sits at 50, and i = 29
					// at -5550.
					infoOrbButton.cachedTransform.localPosition = new Vector3(infoOrbButton.cachedTransform.localPosition.x,250-(i*200),infoOrbButton.cachedTransform.localPosition.z);
					m_OrbInfoButtons.Add(infoOrbButton);
				}
				
				// During this call the getter sees a non-empty list with the flag cleared, so it
				// returns the list without rebuilding it.
				UpdateInfoButtons();
				
				// Update the max scroll value;
				cachedScrollView.maxScrollVals = new Vector2(0,-m_OrbInfoButtons[m_OrbInfoButtons.Count-1].cachedTransform.localPosition.y-(1024-256)+200);
			}
			return m_OrbInfoButtons;
		}
	}
	
	/// <summary>
	/// Built on first read; the entry count sets the number of buttons, and each group of five
	/// entries maps to one level.
	/// </summary>
	public string[] cachedNuclearFacts {
		get {
			if (m_NuclearFacts == null)
			{
				m_NuclearFacts = new string[]{"In Europe, 35% of all electricity is produced by nuclear power plants.",
											 "There are nearly 440 nuclear power stations in 31 countries all over the world.",
											 "In the UK, about 20% of electricity is made by nuclear power.",
											 "You probably use nuclear generated electricity every day. You cannot distinguish this nuclear energy from the energy generated by other sources such as coal and gas.",
											 "Nuclear power (in common with renewable energy, such as wind and solar) does not generate any carbon emissions that affect our environment.",
											 "In the Netherlands, about 4% of all electricity is made by nuclear power.",
											 "Nuclear power is the only energy source which takes full responsibility for any waste it produces.",
											 "Nuclear power ensures that its waste is considered when calculating its overall cost. The energy coming from the sun is produced by a nuclear reaction",
											 "Nuclear power is a very reliable, long-term source of energy.",
											 "Strict regulations control how nuclear waste material is treated and safely stored.",
											 "Nuclear power generation began more than 50 years ago.",
											 "Nuclear power is the primary source of energy all over France.",
											 "About 80% of electricity in France is generated by nuclear power.",
											 "Splitting atoms is called fission and creates energy. To generate nuclear power, we need to split the atom to release energy.",
											 "We can also get energy from atoms if we join them together - this is called fusion.",
											 "Joining atoms together in fusion is even harder than splitting them, and it involves temperatures and pressures the same as those inside the Sun!",
											 "More than 15 countries rely upon nuclear power for 25% or more of their electricity.",
											 "In the USA, nuclear energy is the second largest source of electric power, providing around 20%.",
											 "Nuclear power produces the least CO2 of all non-renewable electricity sources.",
											 "The electricity produced by 100 nuclear power plants could supply about 70 million U.S. citizens or twice as many Europeans.",
											 "1 kilo of uranium contains as much energy as 300,000 kilos of coal.",
											 "Uranium was named after the planet Uranus.",
											 "Uranium is one of the atomic elements and can be found everywhere - in the earth and even in seawater.",
											 "Uranium is the heaviest of all naturally occurring elements.",
											 "In its purest form, uranium looks like a dull, soft metal.",
											 "A typical coal fired power station needs 3 million tonnes of coal each year whilst a similar sized nuclear power station needs just 25 tonnes of uranium fuel!",
											 "1 nuclear fuel pellet about the size of the end of your little finger will generate the same amount of electricity as approximately 1 tonne of coal.",
											 "Nuclear energy has the lowest CO2 output compared to hydro, wind and solar energy. At NORRANOR, we use a machine called a centrifuge to enrich uranium.",
											 "If you used only nuclear fuelled electricity throughout your life, the high level nuclear waste produced would be about the size of a tennis ball.",
											 "At NORRANOR, we supply enriched uranium for nuclear power generation using our world leading centrifuge technology."};
			}
			// Returns the same array instance on every read.
			return m_NuclearFacts;
		}
	}
}
