using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// Timings in these tests take one frame as 1/60 s, so 15 frames are a quarter of a second and 60
/// frames are one second.
/// </summary>
public class WidgetTests
{
	// Receives the message that a button sends to its target object.
	class Receiver : MonoBehaviour
	{
		public List<tk2dButton> pressed = new List<tk2dButton>();

		/// <summary>
		/// The name must match the message string passed to Art.Button ("OnPlay"), or the button's
		/// message goes unanswered.
		/// </summary>
		void OnPlay(tk2dButton sender)
		{
			pressed.Add(sender);
		}
	}

	static tk2dSpriteCollectionData s_Buttons;

	/// <summary>
	/// Unlike Stage, this builds the objects straight away, so anything set after it is set after
	/// the components were added.
	/// </summary>
	static GameObject Scene()
	{
		EngineHost.Reset();
		s_Buttons = Art.Collection("Buttons", 100f, 50f, "button_up", "button_down");
		GameObject root = new GameObject("Menu");
		Art.Camera("Main Camera", root.transform, 320f);
		return root;
	}

	[Fact]
	public void W1_ButtonPressSendsItsMessageAndSwapsSprites()
	{
		GameObject root = Scene();
		Receiver receiver = root.AddComponent<Receiver>();
		tk2dButton button = Art.Button(Art.Node("Play", root.transform, 200f, -100f), s_Buttons, "button_up", "button_down", root, "OnPlay");
		EngineHost.Frame();

		EngineHost.SetMouse(EngineHost.ScreenPointOf(button.gameObject), true);
		EngineHost.Frames(10);
		Assert.True(button.buttonDown);
		Assert.Equal("button_down", s_Buttons.spriteDefinitions[button.cachedSprite.spriteId].name);
		// The message goes out on release, not on press, so nothing has arrived while the button
		// is held.
		Assert.Empty(receiver.pressed);

		EngineHost.SetMouse(EngineHost.ScreenPointOf(button.gameObject), false);
		EngineHost.Frames(10);
		// Exactly one message arrives, and the button itself is the sender.
		Assert.Equal(new[] { button }, receiver.pressed);
		Assert.Equal("button_up", s_Buttons.spriteDefinitions[button.cachedSprite.spriteId].name);
		Assert.False(button.buttonDown);
	}

	[Fact]
	public void W1_ReleaseOffTheButtonSendsNothing()
	{
		GameObject root = Scene();
		Receiver receiver = root.AddComponent<Receiver>();
		tk2dButton button = Art.Button(Art.Node("Play", root.transform, 200f, -100f), s_Buttons, "button_up", "button_down", root, "OnPlay");
		EngineHost.Frame();

		Vector3 point = EngineHost.ScreenPointOf(button.gameObject);
		EngineHost.SetMouse(point, true);
		EngineHost.Frames(10);
		// The button is 100 wide, so 300 units to the right is off it. The mouse stays held there
		// and is released off the button.
		EngineHost.SetMouse(point + new Vector3(300f, 0f, 0f), true);
		EngineHost.Frames(10);
		EngineHost.SetMouse(point + new Vector3(300f, 0f, 0f), false);
		EngineHost.Frames(10);
		Assert.Empty(receiver.pressed);
	}

	#region Helpers

	// Clears the engine (the last test's scene unloads first), then keeps the log: script exceptions reach it as "Exception: ...".
	static List<string> Capture()
	{
		EngineHost.Reset();
		List<string> log = new List<string>();
		// The delegate is replaced on every call, so this list holds only lines logged since this
		// test began.
		EngineHost.log = log.Add;
		return log;
	}

	static void NoExceptions(List<string> log)
	{
		Assert.DoesNotContain(log, line => line.StartsWith("Exception:"));
	}

	// Builds a scene as the player's builders do: the root "Menu" with its camera, then BUILD; inspector values set in BUILD
	// are in place before Awake and OnEnable run.
	static GameObject Stage(Action<GameObject> build)
	{
		EngineHost.Reset();
		GameObject root = null;
		// The builder runs inside LoadScene, so root stays null until LoadScene returns.
		EngineHost.RegisterScene("Widgets", () =>
		{
			s_Buttons = Art.Collection("Buttons", 100f, 50f, "button_up", "button_down");
			root = new GameObject("Menu");
			Art.Camera("Main Camera", root.transform, 320f);
			build(root);
		});
		EngineHost.LoadScene("Widgets");
		return root;
	}

	// An inspector value that the script keeps in a protected serialized field.
	static void Serialized(object component, string field, object value)
	{
		// DeclaredOnly makes GetField search only type t, so the loop climbs the base types to
		// reach a field declared in a base class.
		for (Type t = component.GetType(); t != null; t = t.BaseType)
		{
			FieldInfo f = t.GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly);
			if (f != null)
			{
				f.SetValue(component, value);
				return;
			}
		}
		// No type in the chain declares the field, so the exception names it.
		throw new ArgumentException(field);
	}

	// The screen point of a world point for the 320-high camera at the origin on the 960x640 screen.
	static Vector3 ScreenOf(Vector3 world)
	{
		// For example, world (-100, 0) maps to screen (380, 320).
		return new Vector3(world.x + 480f, world.y + 320f, 0f);
	}

	static void Near(Vector3 expected, Vector3 actual)
	{
		Vector3 d = expected - actual;
		// Each axis may differ by less than 0.01 to absorb float error.
		Assert.True(Mathf.Abs(d.x) < 0.01f && Mathf.Abs(d.y) < 0.01f && Mathf.Abs(d.z) < 0.01f, "expected " + expected + " but was " + actual);
	}

	static string SpriteName(tk2dBaseSprite sprite)
	{
		return sprite.collection.spriteDefinitions[sprite.spriteId].name;
	}

	static void Tap(GameObject go)
	{
		Vector3 point = EngineHost.ScreenPointOf(go);
		EngineHost.SetMouse(point, true);
		// The press is held 3 frames and released for 10, so the release has settled (sprite,
		// message, scale pop) before any assert.
		EngineHost.Frames(3);
		EngineHost.SetMouse(point, false);
		EngineHost.Frames(10);
	}

	// A toggle button; its buttonsToUntoggle is left as the scene leaves an unset list.
	static tk2dButton ToggleButton(GameObject root, string name, float x)
	{
		// With a null target and an empty message, this button sends nothing to a receiver.
		tk2dButton button = Art.Button(Art.Node(name, root.transform, x, 0f), s_Buttons, "button_up", "button_down", null, "");
		button.isToggleButton = true;
		return button;
	}

	// A 5-marker slider of 40x40 parts spaced by a quarter of their width, its first part at (X, Y).
	static tk2dSlider Slider(GameObject parent, string name, float x, float y)
	{
		// Parts step by 40 + 0.25 * 40 = 50, so with x = -100 they sit at -100, -50, 0, 50 and
		// 100.
		tk2dSlider slider = Art.Node(name, parent.transform, x, y).AddComponent<tk2dSlider>();
		slider.spriteCollectionData = Art.Collection("Slider", 40f, 40f, "up_image", "down_image");
		slider.numberOfMarkers = 5;
		slider.spacingPercentOfWidth = 0.25f;
		return slider;
	}

	static string[] PartSprites(tk2dSlider slider)
	{
		return Array.ConvertAll(slider.cachedParts, part => SpriteName(part));
	}

	#endregion

	#region W1 Button

	[Fact]
	public void W1_ToggleButtonsFollowTheirRules()
	{
		List<string> log = Capture();
		GameObject root = Scene();
		tk2dButton a = ToggleButton(root, "A", -200f);
		tk2dButton b = ToggleButton(root, "B", 200f);
		a.buttonsToUntoggle = new[] { b };
		int toggleEvents = 0;
		a.ButtonToggleEvent += sender => toggleEvents++;
		EngineHost.Frame();

		// The sound buttons get SetToggled(!muted) each time their menu appears: a second call keeps the toggled look.
		b.SetToggled(true);
		b.SetToggled(true);
		Assert.True(b.isToggled);
		Assert.Equal("button_down", SpriteName(b.cachedSprite));

		// A press toggles A, pops its scale and untoggles the buttons it lists.
		Tap(a.gameObject);
		Assert.True(a.isToggled);
		Assert.Equal("button_down", SpriteName(a.cachedSprite));
		Assert.Equal(1.1f, a.transform.localScale.x, 3);
		Assert.Equal(1, toggleEvents);
		// A lists B in buttonsToUntoggle, so pressing A untoggles B.
		Assert.False(b.isToggled);
		Assert.Equal("button_up", SpriteName(b.cachedSprite));

		// B lists no buttons to untoggle: it toggles all the same.
		Tap(b.gameObject);
		Assert.True(b.isToggled);

		// cannotUntoggle: a toggled button ignores presses; SetToggled(false) shows it up again.
		b.cannotUntoggle = true;
		Tap(b.gameObject);
		Assert.True(b.isToggled);
		b.SetToggled(false);
		Assert.False(b.isToggled);
		Assert.Equal("button_up", SpriteName(b.cachedSprite));
		NoExceptions(log);
	}

	[Fact]
	public void W1_AButtonWithoutADownSpriteShowsAgainAndOneThatClosesItselfFreesTheOthers()
	{
		List<string> log = Capture();
		Receiver receiver = null;
		tk2dButton close = null, blockable = null;
		Stage(root =>
		{
			receiver = root.AddComponent<Receiver>();
			// The empty down-sprite name is what makes this button hide while pressed.
			close = Art.Button(Art.Node("Close", root.transform, -200f, -100f), s_Buttons, "button_up", "", root, "OnPlay");
			blockable = Art.Button(Art.Node("Blockable", root.transform, -200f, 100f), s_Buttons, "button_up", "button_down", root, "OnPlay");
			blockable.isBlockable = true;
		});
		EngineHost.Frame();

		// Without a down sprite it hides while pressed and shows again once released.
		Tap(close.gameObject);
		Assert.True(close.renderer.enabled);

		// A press that closes (deactivates) the button's own object mid-press leaves the blockable buttons free.
		close.ButtonPressedEvent += sender => sender.gameObject.active = false;
		Tap(close.gameObject);
		Assert.False(close.gameObject.active);
		Tap(blockable.gameObject);
		// The press that deactivates the button still sends its message, so close appears twice.
		Assert.Equal(new[] { close, close, blockable }, receiver.pressed);
		// Shown again, it answers a press.
		close.gameObject.active = true;
		Tap(close.gameObject);
		Assert.Equal(new[] { close, close, blockable, close }, receiver.pressed);
		NoExceptions(log);
	}

	#endregion

	#region W2 Button highlight

	[Fact]
	public void W2_HighlightMovesOntoTheToggledButton()
	{
		List<string> log = Capture();
		GameObject root = Scene();
		tk2dButton a = ToggleButton(root, "A", -200f);
		tk2dButton b = ToggleButton(root, "B", 200f);
		a.buttonsToUntoggle = new[] { b };
		b.buttonsToUntoggle = new[] { a };
		GameObject marker = Art.Node("Highlight", root.transform, 0f, 0f, 5f);
		Art.Sprite<tk2dSprite>(marker, s_Buttons, "button_down");
		tk2dButtonHighlight highlight = marker.AddComponent<tk2dButtonHighlight>();
		highlight.buttons = new[] { a, b };
		highlight.onToggle = true;
		highlight.highlightOffset = new Vector2(0f, -30f);
		EngineHost.Frame();

		Tap(a.gameObject);
		// Button A is at x -200. The offset adds -30 on y, and z 5 is the marker's own.
		Near(new Vector3(-200f, -30f, 5f), marker.transform.position);
		Assert.True(marker.renderer.enabled);
		Tap(b.gameObject);
		Near(new Vector3(200f, -30f, 5f), marker.transform.position);
		Assert.True(marker.renderer.enabled);

		// Untoggled: the marker hides.
		b.SetToggled(false);
		Assert.False(marker.renderer.enabled);
		NoExceptions(log);
	}

	#endregion

	#region W3 Menu page

	[Fact]
	public void W3_MenuPageSwitchesItsParts()
	{
		List<string> log = Capture();
		tk2dMenuScreen page = null;
		tk2dSprite background = null;
		tk2dButton play = null;
		tk2dTextMesh title = null;
		tk2dGradientSprite fade = null;
		Scale pulse = null;
		Stage(root =>
		{
			GameObject node = Art.Node("Page", root.transform);
			page = node.AddComponent<tk2dMenuScreen>();
			background = Art.Sprite<tk2dSprite>(Art.Node("BG", node.transform), s_Buttons, "button_up");
			play = Art.Button(Art.Node("Play", node.transform, 0f, -100f), s_Buttons, "button_up", "button_down", null, "");
			title = Art.Text(Art.Node("Title", node.transform, 0f, 200f), "Richie");
			fade = Art.Node("Fade", node.transform).AddComponent<tk2dGradientSprite>();
			pulse = Art.Node("Pulse", node.transform).AddComponent<Scale>();
			pulse.durationMinMax = new Vector2(1f, 1f);
			pulse.minScale = Vector3.one;
			pulse.maxScale = new Vector3(2f, 2f, 1f);
		});
		EngineHost.Frame();

		page.Disappear();
		page.Disable();
		// The scale is read after Disable, so the ten frames that follow must leave it unchanged.
		float held = pulse.transform.localScale.x;
		EngineHost.Frames(10);
		Assert.False(background.renderer.enabled);
		Assert.False(play.renderer.enabled);
		Assert.False(title.renderer.enabled);
		Assert.False(fade.renderer.enabled);
		Assert.False(play.enabled);
		Assert.False(pulse.enabled);
		Assert.Equal(held, pulse.transform.localScale.x);

		page.Appear();
		page.Enable();
		EngineHost.Frames(30);
		Assert.True(background.renderer.enabled);
		Assert.True(play.renderer.enabled);
		Assert.True(title.renderer.enabled);
		Assert.True(fade.renderer.enabled);
		Assert.True(play.enabled);
		// 30 frames is half a second, so the 1 → 2 pulse over one second is near 1.5.
		Assert.InRange(pulse.transform.localScale.x, 1.4f, 1.6f);
		NoExceptions(log);
	}

	#endregion

	#region W4 Slider

	[Fact]
	public void W4_SliderFollowsPressAndDrag()
	{
		List<string> log = Capture();
		// This field is static and outlives the previous test, which may have left a slider marked
		// as in use.
		tk2dSlider.globalIsSliderInUse = false;
		tk2dSlider slider = null;
		Stage(root => slider = Slider(root, "MusicVolSlider", -100f, 0f));
		EngineHost.Frame();
		int changed = 0, released = 0;
		slider.SliderChangedEvent += sender => changed++;
		slider.SliderReleasedEvent += sender => released++;

		EngineHost.SetMouse(ScreenOf(slider.cachedParts[3].transform.position), true);
		EngineHost.Frames(3);
		// selectedNum 3 shows parts 0 through 3 down and part 4 up.
		Assert.Equal(3, slider.selectedNum);
		Assert.Equal(new[] { "down_image", "down_image", "down_image", "down_image", "up_image" }, PartSprites(slider));

		// Dragged onto the left half of part 1, released there.
		Vector3 point = ScreenOf(slider.cachedParts[1].transform.position - new Vector3(15f, 0f, 0f));
		EngineHost.SetMouse(point, true);
		EngineHost.Frames(3);
		EngineHost.SetMouse(point, false);
		EngineHost.Frames(3);
		Assert.Equal(1, slider.selectedNum);
		Assert.Equal(new[] { "down_image", "down_image", "up_image", "up_image", "up_image" }, PartSprites(slider));
		// At least one change comes per held frame: 3 + 3.
		Assert.True(changed >= 6);
		Assert.Equal(1, released);

		// Deactivated mid-drag (its menu closed), it leaves sliders free: shown again, it follows a press.
		EngineHost.SetMouse(ScreenOf(slider.cachedParts[3].transform.position), true);
		EngineHost.Frames(3);
		// The slider is deactivated while the mouse is still down on it.
		slider.gameObject.active = false;
		EngineHost.SetMouse(ScreenOf(slider.cachedParts[3].transform.position), false);
		EngineHost.Frames(2);
		slider.gameObject.active = true;
		EngineHost.SetMouse(ScreenOf(slider.cachedParts[0].transform.position), true);
		EngineHost.Frames(3);
		EngineHost.SetMouse(ScreenOf(slider.cachedParts[0].transform.position), false);
		EngineHost.Frames(3);
		Assert.Equal(0, slider.selectedNum);
		NoExceptions(log);
	}

	[Fact]
	public void W4_SliderLaysOutItsPartsAndKeepsItsRules()
	{
		List<string> log = Capture();
		tk2dSlider.globalIsSliderInUse = false;
		tk2dSlider slider = null;
		Stage(root => slider = Slider(root, "MusicVolSlider", -100f, 0f));
		EngineHost.Frame();

		// Parts side by side: each 40 wide, a quarter of that apart; the press area reaches the last part's right half.
		float[] xs = Array.ConvertAll(slider.cachedParts, part => part.transform.position.x);
		Assert.Equal(new[] { -100f, -50f, 0f, 50f, 100f }, xs);
		// The last part spans 80 to 120, so 115 lies in its right half.
		Vector3 lastRight = ScreenOf(new Vector3(115f, 0f, 0f));
		EngineHost.SetMouse(lastRight, true);
		EngineHost.Frames(2);
		EngineHost.SetMouse(lastRight, false);
		EngineHost.Frames(2);
		Assert.Equal(4, slider.selectedNum);

		// More than numberOfMarkers is ignored; with acceptInput off, presses are ignored.
		slider.SetSelectedNum(9);
		Assert.Equal(4, slider.selectedNum);
		slider.acceptInput = false;
		Vector3 first = ScreenOf(slider.cachedParts[0].transform.position);
		EngineHost.SetMouse(first, true);
		EngineHost.Frames(2);
		EngineHost.SetMouse(first, false);
		EngineHost.Frames(2);
		Assert.Equal(4, slider.selectedNum);

		// A colour animation asked for while one runs takes over: the last asked colour stays.
		slider.PlayColourAnimation(1f, 0f, 0f, 1f, 0.5f);
		EngineHost.Frames(3);
		slider.PlayColourAnimation(0f, 0f, 1f, 1f, 0.1f);
		EngineHost.Frames(40);
		Assert.Equal(new Color(0f, 0f, 1f, 1f), slider.color);
		Assert.False(slider.isAnimatingColour);

		// A fade that hides the slider afterwards fades and hides its parts.
		slider.PlayColourAnimation(1f, 1f, 1f, 0f, 0.1f, true);
		EngineHost.Frames(10);
		Assert.All(slider.cachedParts, part => Assert.Equal(0f, part.color.a));
		Assert.All(slider.cachedParts, part => Assert.False(part.renderer.enabled));
		NoExceptions(log);
	}

	#endregion

	#region W5 Scroll view

	// The pause menu's save carousel: a SaveBox template and the SaveScroller it fills with five boxes, a page 1400 apart.
	static SaveMenu SaveMenuScene(GameObject root)
	{
		tk2dSpriteCollectionData boxes = Art.Collection("SaveBoxes", 1000f, 400f, "box", "button_up", "button_down");
		GameObject save = Art.Node("Save", root.transform);
		GameObject box = Art.Node("SaveBox", save.transform, 0f, 2000f);
		Art.Sprite<tk2dSprite>(box, boxes, "box");
		GameObject delete = Art.Node("DeleteButton", box.transform);
		Art.Button(delete, boxes, "button_up", "button_down", null, "");
		Art.Text(Art.Node("Text", delete.transform), "Delete");
		Art.Text(Art.Node("LevelNameText", box.transform), "");
		GameObject name = Art.Node("SaveGameName", box.transform);
		Art.Sprite<tk2dSprite>(name, boxes, "box");
		Art.Text(Art.Node("Text", name.transform), "");
		Art.Text(Art.Node("ScoreText", box.transform), "");
		GameObject scroller = Art.Node("SaveScroller", save.transform);
		// A 960x640 box covers the whole screen, so a press anywhere on it starts a drag.
		Art.Box(scroller, 960f, 640f, true).center = new Vector3(0f, 0f, -100f);
		tk2dScrollView view = scroller.AddComponent<tk2dScrollView>();
		view.horizontalScroll = true;
		view.ignoreScrollBounds = true;
		// One page is 1400 across, and dragging that far triggers a scroll.
		view.pagingVals = new Vector2(1400f, 0f);
		view.triggerScrollDistance = new Vector2(1400f, 0f);
		return save.AddComponent<SaveMenu>();
	}

	[Fact]
	public void W5_ScrollViewFollowsTheDragAndTurnsTheSaveCarousel()
	{
		List<string> log = Capture();
		SaveMenu menu = null;
		Stage(root => menu = SaveMenuScene(root));
		EngineHost.Frame();
		tk2dScrollView view = menu.cachedScroller;
		Transform firstSave = null;
		foreach (Transform child in view.transform)
			firstSave = firstSave ?? child;
		Assert.Equal(-550f, firstSave.localPosition.x);
		List<string> events = new List<string>();
		view.ScrollViewTouchedEvent += sender => events.Add("touched");
		view.ScrollViewReleasedEvent += sender => events.Add("released");
		view.ScrollViewScrollingCompleteEvent += sender => events.Add("complete");

		Vector3 point = new Vector3(480f, 320f, 0f);
		EngineHost.SetMouse(point, true);
		EngineHost.Frame();
		// Ten steps of 40 move the view to 400.
		for (int i = 1; i <= 10; i++)
		{
			EngineHost.SetMouse(point + new Vector3(40f * i, 0f, 0f), true);
			EngineHost.Frame();
		}
		Assert.Equal(400f, view.transform.localPosition.x, 2);

		// The fling pages on to 1400; there the carousel turns: the view steps back a page and the boxes move on one.
		EngineHost.SetMouse(point + new Vector3(400f, 0f, 0f), false);
		EngineHost.Frames(90);
		Assert.Equal(Direction.Right, view.lastDirection);
		Assert.Equal(0f, view.transform.localPosition.x, 2);
		// -550 + 1400 = 850: the boxes moved on one page while the view went back to 0.
		Assert.Equal(850f, firstSave.localPosition.x);
		Assert.False(view.isScrolling);
		// Each event fires exactly once, in this order.
		Assert.Equal(new[] { "touched", "released", "complete" }, events);
		NoExceptions(log);
	}

	[Fact]
	public void W5_ScrollViewKeepsItsLimitsAndTriggerDistance()
	{
		List<string> log = Capture();
		tk2dScrollView view = null;
		Stage(root =>
		{
			GameObject scroller = Art.Node("Scroller", root.transform, -50f, 30f);
			// With the scroller at (-50, 30), the box spans world x -300 to 300 and y -170 to 230.
			// That is screen x 180 to 780 and y 150 to 550.
			Art.Box(scroller, 600f, 400f, true).center = new Vector3(50f, 0f, -100f);
			view = scroller.AddComponent<tk2dScrollView>();
			view.horizontalScroll = true;
			view.minScrollVals = new Vector2(-500f, 0f);
			view.maxScrollVals = new Vector2(500f, 0f);
			view.triggerScrollDistance = new Vector2(100f, 100f);
		});
		EngineHost.Frame();
		List<Direction> fired = new List<Direction>();
		view.ScrollViewAutoFireEvent += sender => fired.Add(sender.lastDirection);
		Vector3 point = new Vector3(480f, 320f, 0f);

		// A press outside the scroll area scrolls nothing.
		EngineHost.SetMouse(new Vector3(900f, 600f, 0f), true);
		EngineHost.Frames(5);
		EngineHost.SetMouse(new Vector3(950f, 600f, 0f), false);
		EngineHost.Frames(5);
		Assert.Equal(-50f, view.transform.localPosition.x);

		// 100 to the right from -50 crosses zero: the trigger distance is reached and the direction is Right.
		EngineHost.SetMouse(point, true);
		EngineHost.Frame();
		for (int i = 1; i <= 10; i++)
		{
			EngineHost.SetMouse(point + new Vector3(10f * i, 0f, 0f), true);
			EngineHost.Frame();
		}
		// -50 + 100 = 50.
		Assert.Equal(50f, view.transform.localPosition.x, 2);
		Assert.Equal(new[] { Direction.Right }, fired);
		EngineHost.SetMouse(point + new Vector3(100f, 0f, 0f), false);
		EngineHost.Frames(30);

		// Dragged far to the left: held at the minimum, and it stays there.
		EngineHost.SetMouse(point, true);
		EngineHost.Frame();
		for (int i = 1; i <= 10; i++)
		{
			// 800 to the left from -50 would reach -850, so the view is clamped at
			// minScrollVals.x, -500.
			EngineHost.SetMouse(point - new Vector3(80f * i, 0f, 0f), true);
			EngineHost.Frame();
		}
		Assert.Equal(-500f, view.transform.localPosition.x, 2);
		EngineHost.SetMouse(point - new Vector3(800f, 0f, 0f), false);
		EngineHost.Frames(60);
		Assert.Equal(-500f, view.transform.localPosition.x, 2);
		Assert.Equal(Direction.Left, view.lastDirection);
		// It scrolls across only: its height is kept through the drags and flings.
		Assert.Equal(30f, view.transform.localPosition.y);

		// A trigger distance across only: a shorter drag fires nothing.
		view.triggerScrollDistance = new Vector2(100f, 0f);
		fired.Clear();
		EngineHost.SetMouse(point, true);
		EngineHost.Frame();
		// Five steps of 10 make 50, half the 100 needed.
		for (int i = 1; i <= 5; i++)
		{
			EngineHost.SetMouse(point + new Vector3(10f * i, 0f, 0f), true);
			EngineHost.Frame();
		}
		Assert.Empty(fired);
		NoExceptions(log);
	}

	#endregion

	#region W6 Screen anchoring

	// The anchors cache the screen size in statics for the run, and ScreenBorders may have set a maximum width: start clean.
	static void ForgetScreenSize()
	{
		ScreenBorders.s_MaxScreenWidth = 0;
		// A throwaway object reaches the cached size. Zeroing it makes the anchors measure the
		// screen again.
		tk2dPositionOnScreen cache = new GameObject("cache").AddComponent<tk2dPositionOnScreen>();
		cache.cachedScreenWidth = 0f;
		cache.cachedScreenHeight = 0f;
	}

	static tk2dPositionOnScreen Anchored(GameObject root, string name, tk2dPositionOnScreen.ScreenAnchor anchor)
	{
		// Every anchored node starts at (37, 12), so an axis its anchor does not set keeps 37 or
		// 12.
		GameObject node = Art.Node(name, root.transform, 37f, 12f);
		Art.Sprite<tk2dSprite>(node, s_Buttons, "button_up");
		tk2dPositionOnScreen position = node.AddComponent<tk2dPositionOnScreen>();
		position.screenAnchor = anchor;
		position.spritesAnchor = anchor;
		return position;
	}

	[Fact]
	public void W6_AnchorsPutSpritesOnTheScreenEdges()
	{
		List<string> log = Capture();
		ForgetScreenSize();
		tk2dPositionOnScreen pause = null;
		tk2dRelativePos smoke = null;
		Stage(root =>
		{
			pause = Anchored(root, "PauseButton", tk2dPositionOnScreen.ScreenAnchor.UpperLeft);
			GameObject node = Art.Node("Smoke", root.transform, 0f, -100f);
			Art.Sprite<tk2dSprite>(node, s_Buttons, "button_up");
			smoke = node.AddComponent<tk2dRelativePos>();
			// The field is protected, so it is set by reflection.
			Serialized(smoke, "m_RelativePosition", new Vector2(0.25f, 0f));
			smoke.m_ShouldScaleUp = true;
		});

		// Awake: the 100x50 sprite's upper left corner on the screen's (the screen is 480 x 320 world units each way).
		Near(new Vector3(-430f, 295f, 0f), pause.transform.position);

		// One frame after Start: a quarter across the screen, y kept; 3:2 is wider than the 4:3 it was laid out for: scaled up.
		EngineHost.Frames(2);
		Near(new Vector3(240.1f, -99.9f, 0f), smoke.transform.position);
		// The screen is 960 / 640 = 1.5 against 4 / 3. 1.5 / 1.333 = 1.125.
		Assert.Equal(1.125f, smoke.cachedSprite.scale.x, 3);
		// Set in play, the height is a fraction of the camera's too: three quarters up is half way to the top.
		smoke.RelativePosition = new Vector2(0.25f, 0.75f);
		Near(new Vector3(240.1f, 160.1f, 0f), smoke.transform.position);
		NoExceptions(log);
	}

	[Fact]
	public void W6_EveryAnchorMeasuresTheSpritesFromTheirBounds()
	{
		List<string> log = Capture();
		ForgetScreenSize();
		tk2dPositionOnScreen lowerRight = null, middle = null, right = null, upper = null, custom = null, group = null, empty = null, locked = null;
		tk2dRelativePos lost = null;
		Stage(root =>
		{
			lowerRight = Anchored(root, "LowerRight", tk2dPositionOnScreen.ScreenAnchor.LowerRight);
			middle = Anchored(root, "Middle", tk2dPositionOnScreen.ScreenAnchor.MiddleCenter);
			right = Anchored(root, "Right", tk2dPositionOnScreen.ScreenAnchor.Right);
			upper = Anchored(root, "Upper", tk2dPositionOnScreen.ScreenAnchor.Upper);
			custom = Anchored(root, "Custom", tk2dPositionOnScreen.ScreenAnchor.Custom);
			custom.customScreenAnchorPercent = new Vector2(0.75f, 0.25f);
			custom.customSpritesAnchorPercent = new Vector2(0f, 1f);

			// A group without a sprite of its own: its children's joint bounds are anchored.
			GameObject node = Art.Node("Group", root.transform, 10f, 10f);
			Art.Sprite<tk2dSprite>(Art.Node("L", node.transform, -100f, 0f), s_Buttons, "button_up");
			Art.Sprite<tk2dSprite>(Art.Node("R", node.transform, 100f, 0f), s_Buttons, "button_up");
			group = node.AddComponent<tk2dPositionOnScreen>();
			group.screenAnchor = tk2dPositionOnScreen.ScreenAnchor.UpperRight;
			group.spritesAnchor = tk2dPositionOnScreen.ScreenAnchor.UpperRight;

			// No sprites at all, or lockTransformOnly: the object's own origin goes to the anchor.
			empty = Art.Node("Empty", root.transform, 5f, 5f).AddComponent<tk2dPositionOnScreen>();
			empty.screenAnchor = tk2dPositionOnScreen.ScreenAnchor.LowerLeft;
			locked = Anchored(root, "Locked", tk2dPositionOnScreen.ScreenAnchor.LowerLeft);
			locked.lockTransformOnly = true;
		});
		// The 100x50 sprite's corner sits on the screen's: (480 - 50, -320 + 25).
		Near(new Vector3(430f, -295f, 0f), lowerRight.transform.position);
		Near(new Vector3(0f, 0f, 0f), middle.transform.position);
		// Right sets x only: 430, and y keeps 12.
		Near(new Vector3(430f, 12f, 0f), right.transform.position);
		Near(new Vector3(37f, 295f, 0f), upper.transform.position);
		// 0.75 across is -480 + 0.75 * 960 = 240. The sprite's left edge goes there, which puts
		// its centre at 290.
		Near(new Vector3(290f, -135f, 0f), custom.transform.position);
		// The children span -150 to 150 around the group, so 480 - 150 = 330 and 320 - 25 = 295.
		Near(new Vector3(330f, 295f, 0f), group.transform.position);
		// The origin goes to the lower-left corner whatever the node's starting (5, 5) or (37,
		// 12).
		Near(new Vector3(-480f, -320f, 0f), empty.transform.position);
		Near(new Vector3(-480f, -320f, 0f), locked.transform.position);

		// tk2dRelativePos without a camera turns itself off.
		EngineHost.Reset();
		lost = new GameObject("Lost").AddComponent<tk2dRelativePos>();
		EngineHost.Frames(2);
		Assert.False(lost.enabled);
		NoExceptions(log);
	}

	#endregion

	#region W7 Gradient quad

	[Fact]
	public void W7_GradientQuadColoursItsCornersAndTweens()
	{
		List<string> log = Capture();
		GameObject root = Scene();
		tk2dGradientSprite gradient = Art.Node("Sky", root.transform).AddComponent<tk2dGradientSprite>();
		// The quad's corners lie at ±scale.x and ±scale.y.
		gradient.scale = new Vector3(480f, 320f, 1f);
		gradient.color1 = new Color(1f, 0f, 0f, 1f);
		gradient.color2 = new Color(0f, 0f, 1f, 1f);
		Mesh mesh = gradient.GetComponent<MeshFilter>().sharedMesh;

		Assert.Equal(new[] { new Vector3(480f, -320f, 0f), new Vector3(-480f, -320f, 0f), new Vector3(480f, 320f, 0f), new Vector3(-480f, 320f, 0f) }, mesh.vertices);
		// The bottom corners take color2 and the top corners take color1.
		Assert.Equal(new[] { gradient.color2, gradient.color2, gradient.color1, gradient.color1 }, mesh.colors);
		Assert.Equal(new Vector2(480f, 320f), gradient.size);
		Assert.All(mesh.vertices, v => Assert.True(mesh.bounds.Contains(v)));

		// A colour tween asked for while one runs takes over: the last asked colours stay.
		gradient.PlayColourAnimation(1f, 1f, 0f, 1f, 0.5f);
		EngineHost.Frames(3);
		// This overload takes both colours, then the duration.
		gradient.PlayColourAnimation(1f, 0f, 0f, 1f, 0f, 0f, 1f, 1f, 0.1f);
		EngineHost.Frames(40);
		Assert.Equal(new Color(1f, 0f, 0f, 1f), gradient.color1);
		Assert.Equal(new Color(0f, 0f, 1f, 1f), gradient.color2);

		// The last argument hides the quad when the tween ends. Fifteen frames (0.25 s) outlast
		// the 0.2 s tween.
		gradient.PlayColourAnimation(0f, 1f, 0f, 1f, 1f, 1f, 1f, 0.5f, 0.2f, true);
		EngineHost.Frames(15);
		Assert.Equal(new Color(0f, 1f, 0f, 1f), gradient.color1);
		Assert.Equal(new Color(1f, 1f, 1f, 0.5f), gradient.color2);
		Assert.Equal(gradient.color2, mesh.colors[0]);
		Assert.False(gradient.isAnimatingColour);
		Assert.False(gradient.renderer.enabled);
		NoExceptions(log);
	}

	[Fact]
	public void W7_OneColourFadesTheWholeQuad()
	{
		List<string> log = Capture();
		GameObject root = Scene();
		FourVertexGradient fade = Art.Node("BGBoxFade", root.transform).AddComponent<FourVertexGradient>();
		Mesh mesh = fade.GetComponent<MeshFilter>().sharedMesh;

		// As the popups fade their dimmer in and out frame by frame through color.
		fade.color = new Color(0f, 0f, 0f, 0f);
		Assert.All(mesh.colors, c => Assert.Equal(0f, c.a));
		for (int i = 1; i <= 12; i++)
		{
			// At i = 12, t is 1, so the alpha ends at exactly 0.5.
			fade.color = new Color(0f, 0f, 0f, tk2dEasing.Ease(0f, 0.5f, i / 12f));
			EngineHost.Frame();
		}
		Assert.All(mesh.colors, c => Assert.Equal(new Color(0f, 0f, 0f, 0.5f), c));

		// A one-colour tween reaches both colours; on a hidden quad it does not start.
		fade.PlayColourAnimation(0f, 0f, 0f, 0f, 0.2f);
		EngineHost.Frames(15);
		Assert.All(mesh.colors, c => Assert.Equal(0f, c.a));
		fade.renderer.enabled = false;
		fade.PlayColourAnimation(1f, 1f, 1f, 1f, 0.2f);
		EngineHost.Frames(15);
		Assert.Equal(0f, fade.color.a);

		// Without the gradient all four corners take color1.
		fade.useGradient = false;
		fade.color1 = new Color(0f, 1f, 0f, 1f);
		Assert.All(mesh.colors, c => Assert.Equal(new Color(0f, 1f, 0f, 1f), c));
		NoExceptions(log);
	}

	#endregion

	#region W8 Curved scrolling background

	static tk2dSpriteBiCurve Hills(GameObject root, int curveWidth, float moveSpeed)
	{
		// The node sits at the screen's lower-left corner, (-480, -320).
		tk2dSpriteBiCurve hills = Art.Node("Hills", root.transform, -480f, -320f).AddComponent<tk2dSpriteBiCurve>();
		Serialized(hills, "_curveWidth", curveWidth);
		Serialized(hills, "_curveHeight", 200);
		Serialized(hills, "_numBands", 2);
		Serialized(hills, "_xIncrement", 64);
		Serialized(hills, "_moveSpeed", moveSpeed);
		return hills;
	}

	static List<Transform> Bars(tk2dSpriteBiCurve hills)
	{
		List<Transform> bars = new List<Transform>();
		foreach (Transform bar in hills.transform)
			bars.Add(bar);
		return bars;
	}

	// Asserts that the COUNT bars lie side by side with no gap or overlap; answers where the first one starts.
	static float Joined(tk2dSpriteBiCurve hills, int count)
	{
		List<Vector2> spans = new List<Vector2>();
		foreach (Transform bar in Bars(hills))
		{
			Vector2 span = new Vector2(float.MaxValue, float.MinValue);
			foreach (Vector3 v in bar.GetComponent<MeshFilter>().sharedMesh.vertices)
				span = new Vector2(Mathf.Min(span.x, bar.TransformPoint(v).x), Mathf.Max(span.y, bar.TransformPoint(v).x));
			spans.Add(span);
		}
		spans.Sort((a, b) => a.x.CompareTo(b.x));
		Assert.Equal(count, spans.Count);
		for (int i = 1; i < spans.Count; i++)
			Assert.Equal(spans[i - 1].y, spans[i].x, 2);
		return spans[0].x;
	}

	[Fact]
	public void W8_CurvedBackgroundBuildsMovesAndRecyclesBars()
	{
		List<string> log = Capture();
		tk2dSpriteBiCurve hills = null;
		Stage(root =>
		{
			hills = Hills(root, 1000, -120f);
			Serialized(hills, "_color2", new Color(0f, 0f, 0f, 1f));
		});

		// 1000 wide in steps of 64: 16 bars, reaching past the curve's right end.
		List<Transform> bars = Bars(hills);
		// 1000 / 64 = 15.6, rounded up to 16 bars, and 16 * 64 = 1024 reaches past 1000.
		Assert.Equal(16, bars.Count);
		float right = float.MinValue;
		foreach (Transform bar in bars)
			foreach (Vector3 v in bar.GetComponent<MeshFilter>().sharedMesh.vertices)
				right = Mathf.Max(right, bar.TransformPoint(v).x);
		Assert.True(right >= -480f + 1000f, "the bars end at " + right);
		// The colours run from color1 at the curve's start towards color2 at its end.
		Assert.Equal(Color.white, bars[0].GetComponent<MeshFilter>().sharedMesh.colors[0]);
		Assert.InRange(bars[15].GetComponent<MeshFilter>().sharedMesh.colors[1].r, 0f, 0.1f);

		// 120 units a second to the left for 40 frames: all bars moved 80, the first one gone, a new one at the end.
		Vector3 start = bars[1].localPosition;
		// Forty frames at 120 a second is 80, more than one 64 step, so the first bar leaves.
		EngineHost.Frames(40);
		List<Transform> moved = Bars(hills);
		Assert.Equal(16, moved.Count);
		Assert.Equal(new[] { "Bar1", "Bar2" }, new[] { moved[0].name, moved[1].name });
		// bars[1] is the same Transform before and after, so it shows the move.
		Assert.Equal(start.x - 80f, bars[1].localPosition.x, 2);
		Assert.Equal("Bar18", moved[moved.Count - 1].name);

		// A new band count rebuilds the bars while they move: built anew, they keep the screen's left edge covered until
		// they have moved a whole step. Turned to the right, the bar that leaves the right end comes back before the first
		// one; turned back, after the last one.
		hills.numBands = 3;
		EngineHost.Frames(26);
		Assert.True(Joined(hills, 16) <= -480f);
		hills.moveSpeed = 120f;
		EngineHost.Frames(60);
		Joined(hills, 16);
		hills.moveSpeed = -120f;
		EngineHost.Frames(80);
		Joined(hills, 16);
		NoExceptions(log);
	}

	[Fact]
	public void W8_CurveWithoutASizeBuildsNothing()
	{
		List<string> log = Capture();
		tk2dSpriteBiCurve hills = null;
		Stage(root => hills = Hills(root, 0, -120f));
		EngineHost.Frames(10);
		Assert.Empty(Bars(hills));
		NoExceptions(log);
	}

	#endregion

	#region W9 Easing and helpers

	[Fact]
	public void W9_EveryCurveStartsAndEndsOnItsValues()
	{
		foreach (EasingType type in Enum.GetValues(typeof(EasingType)))
		{
			foreach (EasingDirection direction in Enum.GetValues(typeof(EasingDirection)))
			{
				string curve = type + " " + direction;
				Assert.True(Math.Abs(tk2dEasing.Ease(direction, type, 10f, 20f, 0f) - 10f) < 0.01f, curve);
				Assert.True(Math.Abs(tk2dEasing.Ease(direction, type, 10f, 20f, 1f) - 20f) < 0.01f, curve);
				float last = 10f;
				for (int i = 1; i < 20; i++)
				{
					float value = tk2dEasing.Ease(direction, type, 10f, 20f, i / 20f);
					// Elastic overshoots its ends. Bounce stays in range but falls back, so
					// neither is checked for rising.
					if (type == EasingType.Elastic)
					{
						Assert.InRange(value, 0f, 30f);
					}
					else
					{
						Assert.InRange(value, 10f, 20f);
						if (type != EasingType.Bounce)
						{
							Assert.True(value >= last - 0.001f, curve);
						}
					}
					last = value;
				}
			}
			// The InOut halves meet halfway.
			Assert.Equal(15f, tk2dEasing.Ease(EasingDirection.InOut, type, 10f, 20f, 0.5f), 3);
		}
		// 0.5² = 0.25, so 10 + 10 * 0.25 = 12.5.
		Assert.Equal(12.5f, tk2dEasing.Ease(EasingDirection.In, EasingType.Quadratic, 10f, 20f, 0.5f), 3);
		// In the second half of InOut, 1 - (2 * (1 - 0.75))³ / 2 = 0.9375, which gives 19.375.
		Assert.Equal(19.375f, tk2dEasing.Ease(EasingDirection.InOut, EasingType.Cubic, 10f, 20f, 0.75f), 3);
		Assert.Equal(12.344f, tk2dEasing.Ease(EasingDirection.In, EasingType.Bounce, 10f, 20f, 0.5f), 3);
		Assert.Equal(11.172f, tk2dEasing.Ease(EasingDirection.InOut, EasingType.Bounce, 10f, 20f, 0.25f), 3);
		Assert.Equal(19.88f, tk2dEasing.Ease(EasingDirection.InOut, EasingType.Elastic, 10f, 20f, 0.75f), 2);
		// The other overloads: EasingType first, a plain lerp by type alone, and by the ends alone.
		Assert.Equal(17.5f, tk2dEasing.Ease(EasingType.Quadratic, EasingDirection.Out, 10f, 20f, 0.5f), 3);
		Assert.Equal(15f, tk2dEasing.Ease(EasingType.Lerp, 10f, 20f, 0.5f), 3);
		Assert.Equal(15f, tk2dEasing.Ease(10f, 20f, 0.5f), 3);
	}

	[Fact]
	public void W9_UtilsAnswerRectAndColourQuestions()
	{
		Assert.True(tk2dUtils.RectIntersectsRect(new Rect(0f, 0f, 10f, 10f), new Rect(5f, 5f, 10f, 10f)));
		Assert.True(tk2dUtils.RectIntersectsRect(new Rect(2f, 2f, 2f, 2f), new Rect(0f, 0f, 10f, 10f)));
		Assert.False(tk2dUtils.RectIntersectsRect(new Rect(0f, 0f, 10f, 10f), new Rect(20f, 20f, 10f, 10f)));
		// A rect given with negative width and height is taken by its corners.
		Assert.True(tk2dUtils.RectIntersectsRect(new Rect(0f, 0f, 10f, 10f), new Rect(15f, 15f, -10f, -10f)));
		// Crossed like a plus sign, or one over the other, they intersect.
		Assert.True(tk2dUtils.RectIntersectsRect(new Rect(4f, 0f, 2f, 10f), new Rect(0f, 4f, 10f, 2f)));
		Assert.True(tk2dUtils.RectIntersectsRect(new Rect(0f, 0f, 10f, 10f), new Rect(0f, 0f, 10f, 10f)));

		float h, s, l;
		tk2dUtils.RGB2HSL(new Color(0.2f, 0.6f, 0.4f), out h, out s, out l);
		// Max 0.6 and min 0.2 give l = 0.4 and s = 0.4 / 0.8 = 0.5. Green is the max, so h = (2 +
		// (0.4 - 0.2) / 0.4) / 6 = 5/12.
		Assert.Equal(5f / 12f, h, 3);
		Assert.Equal(0.5f, s, 3);
		Assert.Equal(0.4f, l, 3);
		Color back = tk2dUtils.HSL2RGB(h, s, l);
		Assert.Equal(0.2f, back.r, 3);
		Assert.Equal(0.6f, back.g, 3);
		Assert.Equal(0.4f, back.b, 3);
		// Pure red has the hue 1, which comes back red.
		tk2dUtils.RGB2HSL(new Color(1f, 0f, 0f), out h, out s, out l);
		Assert.Equal(new Color(1f, 0f, 0f, 1f), tk2dUtils.HSL2RGB(h, s, l));
		// Black has no hue or saturation; grey comes back grey.
		tk2dUtils.RGB2HSL(new Color(0f, 0f, 0f), out h, out s, out l);
		Assert.Equal(0f, l);
		Assert.Equal(new Color(0.5f, 0.5f, 0.5f, 1f), tk2dUtils.HSL2RGB(0f, 0f, 0.5f));
		// The result is approximate, so it is checked only to 2 decimals.
		Assert.Equal(0.5f, tk2dUtils.fastInverseSqrRoot(4f), 2);
	}

	#endregion

	#region W10 Inspector tweens

	[Fact]
	public void W10_InspectorTweensAnimateTheirObjects()
	{
		List<string> log = Capture();
		tk2dSpriteCollectionData frames = null;
		Move move = null;
		Scale scale = null;
		Rotate spin = null;
		Fade fade = null;
		FlashImages flash = null;
		AnimImages anim = null;
		Stage(root =>
		{
			frames = Art.Collection("Frames", 100f, 50f, "on_image", "off_image", "f1", "f2", "f3");
			GameObject node = Art.Node("Move", root.transform);
			move = node.AddComponent<Move>();
			move.durationMinMax = new Vector2(1f, 1f);
			// The move goes from the origin to (100, 50) over one second, so 15 frames in it is at
			// (25, 12.5).
			move.maxPos = new Vector2(100f, 50f);
			// Scale pulses 1 -> 2 -> 1; at half way it starts its child's Rotate.
			node = Art.Node("Scale", root.transform);
			scale = node.AddComponent<Scale>();
			scale.durationMinMax = new Vector2(1f, 1f);
			scale.minScale = Vector3.one;
			scale.maxScale = new Vector3(2f, 2f, 1f);
			scale.loop = true;
			scale.atPercentageTriggerAnim = 0.5f;
			scale.animTypeToTrigger = CustomAnimType.Rotate;
			spin = Art.Node("Spin", node.transform).AddComponent<Rotate>();
			spin.durationMinMax = new Vector2(2f, 2f);
			spin.enabled = false;
			node = Art.Node("Fade", root.transform);
			Art.Sprite<tk2dSprite>(node, frames, "on_image");
			fade = node.AddComponent<Fade>();
			fade.durationMinMax = new Vector2(1f, 1f);
			fade.bounce = true;
			node = Art.Node("Flash", root.transform);
			Art.Sprite<tk2dSprite>(node, frames, "on_image");
			flash = node.AddComponent<FlashImages>();
			flash.durationMinMax = new Vector2(1f, 1f);
			flash.onDurationMinMax = new Vector2(0.2f, 0.2f);
			flash.offDurationMinMax = new Vector2(0.3f, 0.3f);
			node = Art.Node("Frames", root.transform);
			Art.Sprite<tk2dSprite>(node, frames, "f1");
			anim = node.AddComponent<AnimImages>();
			anim.images = new[] { "f1", "f2", "f3" };
			anim.durationMinMax = new Vector2(0.6f, 0.6f);
		});

		EngineHost.Frames(15);
		Near(new Vector3(25f, 12.5f, 0f), move.transform.localPosition);
		Assert.Equal(1.25f, scale.transform.localScale.x, 2);
		Assert.False(spin.enabled);
		// The bounce fade runs 1 → 0 over one second, so a quarter in it is near 0.75.
		Assert.InRange(fade.cachedSprite.color.a, 0.72f, 0.76f);
		// With 0.2 s on and 0.3 s off, the sprite is off at 0.25 s.
		Assert.Equal("off_image", SpriteName(flash.cachedSprite));
		// Three images in 0.6 s is 0.2 s each, so 0.25 s shows the second.
		Assert.Equal("f2", SpriteName(anim.cachedSprite));

		// 33 frames is 0.55 s. That is past Scale's half way, so spin is on, and past 0.5 s, so
		// the flash is on again.
		EngineHost.Frames(18);
		Assert.True(spin.enabled);
		Assert.Equal("on_image", SpriteName(flash.cachedSprite));

		EngineHost.Frames(27);
		Near(new Vector3(100f, 50f, 0f), move.transform.localPosition);
		Assert.Equal(2f, scale.transform.localScale.x, 2);
		Assert.InRange(spin.transform.localRotation.eulerAngles.z, 80f, 100f);
		Assert.InRange(fade.cachedSprite.color.a, 0f, 0.02f);
		// AnimImages holds its last image past 0.6 s.
		Assert.Equal("f3", SpriteName(anim.cachedSprite));

		// Past the end: Move starts over, Scale and Fade come back.
		EngineHost.Frames(15);
		// 75 frames is 1.25 s. Move is 0.25 s into a new pass, near x 25. Scale and Fade are a
		// quarter of the way back, near 1.75 and 0.25.
		Assert.InRange(move.transform.localPosition.x, 20f, 30f);
		Assert.InRange(scale.transform.localScale.x, 1.7f, 1.8f);
		Assert.InRange(fade.cachedSprite.color.a, 0.2f, 0.3f);
		Assert.Equal("f3", SpriteName(anim.cachedSprite));
		NoExceptions(log);
	}

	[Fact]
	public void W10_MoreTweensAndTheirGuards()
	{
		List<string> log = Capture();
		Oscilate swing = null;
		GradientFade glow = null;
		Flicker flicker = null;
		FlickerOther flash = null;
		tk2dGradientSprite target = null;
		Rotate stuck = null;
		Move drift = null;
		Scale beat = null;
		Stage(root =>
		{
			// Drift runs right at 60 a second and starts over after 40; Beat pauses half a second once, then scales on.
			drift = Art.Node("Drift", root.transform).AddComponent<Move>();
			drift.useDirection = true;
			drift.direction = new Vector3(1f, 0f, 0f);
			drift.initialMoveSpeed = 60f;
			drift.distance = 40f;
			beat = Art.Node("Beat", root.transform).AddComponent<Scale>();
			beat.durationMinMax = new Vector2(1f, 1f);
			beat.minScale = Vector3.one;
			beat.maxScale = new Vector3(2f, 2f, 1f);
			beat.havePause = true;
			beat.pauseMinMax = new Vector2(0.5f, 0.5f);
			swing = Art.Node("Swing", root.transform).AddComponent<Oscilate>();
			swing.durationMinMax = new Vector2(1f, 1f);
			swing.minPos = new Vector2(-10f, 0f);
			swing.maxPos = new Vector2(10f, 0f);
			GameObject node = Art.Node("Glow", root.transform);
			node.AddComponent<tk2dGradientSprite>();
			glow = node.AddComponent<GradientFade>();
			glow.durationMinMax = new Vector2(0.5f, 0.5f);
			glow.bounce = true;
			glow.pauseDuration = 0.25f;
			node = Art.Node("Bulb", root.transform);
			Art.Sprite<tk2dSprite>(node, s_Buttons, "button_up");
			flicker = node.AddComponent<Flicker>();
			flicker.durationMinMax = new Vector2(0.5f, 0.5f);
			flicker.flickerMinMax = new Vector2(2f, 2f);
			flicker.onDurationMinMax = new Vector2(0.1f, 0.1f);
			flicker.offDurationMinMax = new Vector2(0.1f, 0.1f);
			flicker.finalOnDuration = 0.2f;
			target = Art.Node("Lightning", root.transform).AddComponent<tk2dGradientSprite>();
			flash = Art.Node("Storm", root.transform).AddComponent<FlickerOther>();
			flash.target = target;
			flash.onDuration = 0.5f;
			flash.toAlpha = 1f;
			// No duration set: Rotate leaves the rotation alone instead of writing NaN.
			stuck = Art.Node("Stuck", root.transform).AddComponent<Rotate>();
		});
		tk2dGradientSprite glowSprite = glow.GetComponent<tk2dGradientSprite>();

		EngineHost.Frames(15);
		// A quarter second at 60 a second is 15.
		Assert.InRange(drift.transform.localPosition.x, 14f, 16f);
		Assert.InRange(swing.transform.localPosition.x, -5.5f, -4.5f);
		// The glow bounces over 0.5 s, so a quarter second is half way. Both colours share the
		// alpha.
		Assert.InRange(glowSprite.color1.a, 0.45f, 0.55f);
		Assert.Equal(glowSprite.color1.a, glowSprite.color2.a);
		Assert.True(target.renderer.enabled);
		Assert.InRange(target.color1.a, 0.9f, 1f);

		EngineHost.Frames(15);
		Assert.Equal(0f, glowSprite.color1.a, 3);
		// After onDuration (0.5 s), the target is hidden and the flicker disables itself.
		Assert.False(target.renderer.enabled);
		Assert.False(flash.enabled);

		EngineHost.Frames(30);
		// One second at 60 a second is 60. Starting over after 40 leaves about 20.
		Assert.InRange(drift.transform.localPosition.x, 18f, 22f);
		// A 0.5 s pause, then half of one second, gives 1.5.
		Assert.InRange(beat.transform.localScale.x, 1.45f, 1.55f);
		Assert.InRange(swing.transform.localPosition.x, 9.5f, 10f);
		Assert.True(flicker.renderer.enabled);
		EngineHost.Frames(15);
		Assert.False(flicker.renderer.enabled);

		Assert.Equal(0f, stuck.transform.localRotation.eulerAngles.z);
		NoExceptions(log);
	}

	#endregion

	#region W11 Code tweens

	// A caller's tween as the library expects it: a subclass that sets the protected fields.
	class Turn : tk2dAnimRotate
	{
		public Turn(float duration, LoopType loop, int loops, bool fixedStep, tk2dAnimationCallback[] callbacks, params tk2dPause[] pauses)
		{
			m_Duration = duration;
			// The turn goes from 0 to 90 degrees, eased quadratic out.
			m_AngleMinMax = new Vector2(0f, 90f);
			m_EasingType = EasingType.Quadratic;
			m_EasingDirection = EasingDirection.Out;
			m_LoopType = loop;
			m_LoopCount = loops;
			m_FixedAnimate = fixedStep;
			// Pauses are kept only when callbacks are given. With null callbacks, the pauses are
			// dropped.
			if (callbacks != null)
			{
				m_Callbacks = callbacks;
				m_Pauses = pauses;
			}
		}
	}

	class Grow : tk2dAnimScale
	{
		public Grow()
		{
			m_Duration = 0.5f;
			m_FromScale = Vector3.one;
			m_ToScale = new Vector3(2f, 3f, 1f);
			m_EasingType = EasingType.Lerp;
		}
	}

	class Listener : MonoBehaviour
	{
		public int done;
		public int looped;

		/// <summary>
		/// These names must match the strings in Callbacks.
		/// </summary>
		void Done()
		{
			done++;
		}

		void Looped()
		{
			looped++;
		}
	}

	static tk2dAnimationCallback[] Callbacks()
	{
		// OnComplete calls Done, and OnLoop calls Looped.
		return new[] { new tk2dAnimationCallback(TriggerEvent.OnComplete, "Done"), new tk2dAnimationCallback(TriggerEvent.OnLoop, "Looped") };
	}

	static Listener Animate(params tk2dAnimation[] animations)
	{
		// Each call resets the engine, so a new gear replaces the last one.
		EngineHost.Reset();
		GameObject gear = new GameObject("Gear");
		Listener listener = gear.AddComponent<Listener>();
		gear.AddComponent<tk2dAnimationHandler>().animations = animations;
		return listener;
	}

	static float Angle(Listener listener)
	{
		return listener.transform.rotation.eulerAngles.z;
	}

	[Fact]
	public void W11_CodeTweenEasesRotationAfterItsPauseAndCallsBack()
	{
		List<string> log = Capture();
		Listener gear = Animate(new Turn(0.5f, LoopType.Once, -1, false, Callbacks(), new tk2dPause(TriggerEvent.Start, 0.25f)));

		EngineHost.Frames(15);
		// The 0.25 s start pause still holds the angle at 0.
		Assert.Equal(0f, Angle(gear), 3);
		EngineHost.Frames(6);
		// 21 frames is 0.35 s, so the turn is 0.1 s into its 0.5 s: t 0.2. Quadratic out gives 1 -
		// 0.8² = 0.36, about 32 degrees.
		Assert.InRange(Angle(gear), 20f, 35f);
		EngineHost.Frames(30);
		Assert.Equal(90f, Angle(gear), 3);
		Assert.Equal(1, gear.done);
		// Once complete, the tween is disabled.
		Assert.False(gear.GetComponent<tk2dAnimationHandler>().animations[0].enabled);
		NoExceptions(log);
	}

	[Fact]
	public void W11_CodeTweensKeepTheirLoopPauseAndTypeRules()
	{
		List<string> log = Capture();

		// A tween that sets no callbacks or pauses runs.
		Listener gear = Animate(new Turn(0.5f, LoopType.Once, -1, false, null));
		EngineHost.Frames(31);
		Assert.Equal(90f, Angle(gear), 3);

		// One loop more than the first pass, bouncing: out, back, done at the start.
		gear = Animate(new Turn(0.25f, LoopType.Bounce, 1, false, Callbacks()));
		// Two passes of 0.25 s fit within the one second of 60 frames.
		EngineHost.Frames(60);
		Assert.Equal(2, gear.looped);
		Assert.Equal(1, gear.done);
		Assert.Equal(0f, Angle(gear), 3);

		// Restarting from the start each loop: also done after the second pass.
		gear = Animate(new Turn(0.25f, LoopType.Reset, 1, false, Callbacks()));
		EngineHost.Frames(60);
		Assert.Equal(2, gear.looped);
		Assert.Equal(1, gear.done);

		// A FixedUpdate pause holds a fixed-step tween after each step and leaves an Update tween alone.
		gear = Animate(new Turn(0.5f, LoopType.Once, -1, false, Callbacks(), new tk2dPause(TriggerEvent.FixedUpdate, 0.1f)));
		EngineHost.Frames(31);
		// An Update tween ignores the FixedUpdate pause, so it finishes within 31 frames.
		Assert.Equal(1, gear.done);
		gear = Animate(new Turn(0.5f, LoopType.Once, -1, true, Callbacks(), new tk2dPause(TriggerEvent.FixedUpdate, 0.1f)));
		EngineHost.Frames(31);
		Assert.Equal(0, gear.done);
		// The fixed-step tween is held after each step, so it is not done and has reached only 15
		// to 30 degrees.
		Assert.InRange(Angle(gear), 15f, 30f);

		// Scale: eased to its end; copying the state of another kind of tween is ignored.
		Grow grow = new Grow();
		gear = Animate(grow);
		EngineHost.Frames(31);
		Near(new Vector3(2f, 3f, 1f), gear.transform.localScale);
		Turn other = new Turn(0.5f, LoopType.Once, -1, false, null);
		// grow is a tk2dAnimScale and other is a tk2dAnimRotate, so neither the scale nor the
		// angle changes.
		other.CopyState(gear.gameObject, grow);
		Near(new Vector3(2f, 3f, 1f), gear.transform.localScale);
		Assert.Equal(0f, Angle(gear), 3);
		NoExceptions(log);
	}

	#endregion

	#region W12 Sound

	static AudioClip s_Click;

	// The menu sounds: SoundManager (music source, effect channels) and the SoundBox tagged MenuSounds that buttons ask.
	static SoundManager Sounds(GameObject root)
	{
		GameObject sounds = Art.Node("Sounds", root.transform);
		// Buttons find the SoundBox by this tag.
		sounds.tag = "MenuSounds";
		sounds.AddComponent<AudioSource>();
		SoundManager manager = sounds.AddComponent<SoundManager>();
		SoundBox box = sounds.AddComponent<SoundBox>();
		s_Click = new AudioClip();
		box.soundEffectKeys.Add("ButtonPressed");
		box.soundEffectVals.Add(s_Click);
		return manager;
	}

	static AudioSource Channel(SoundManager manager, int number)
	{
		// The manager's effect channels are children named Channel1, Channel2 and so on.
		return manager.transform.FindChild("Channel" + number).GetComponent<AudioSource>();
	}

	[Fact]
	public void W12_SoundsPlayOnFreeChannelsAndSettingsAreKept()
	{
		List<string> log = Capture();
		tk2dSlider.globalIsSliderInUse = false;
		SettingsMenu settings = null;
		SoundManager manager = null;
		tk2dButton play = null;
		tk2dButton sound = null;
		Stage(root =>
		{
			// This is set in the builder, so it is stored before the Start methods read it.
			PlayerPrefs.SetFloat("sound_effect_volume", 0.6f);
			// The settings page comes before the sounds in the scene: its Start runs first.
			GameObject page = Art.Node("SettingsMenu", root.transform);
			Slider(page, "MusicVolSlider", -100f, 100f);
			Slider(page, "EffectsVolSlider", -100f, -100f);
			settings = page.AddComponent<SettingsMenu>();
			play = Art.Button(Art.Node("Play", root.transform, 300f, 200f), s_Buttons, "button_up", "button_down", null, "");
			sound = ToggleButton(root, "SoundButton", 300f);
			manager = Sounds(root);
		});
		// As MainMenu.AppearAndEnable wires its sound button, right after the scene is loaded.
		sound.ButtonPressedEvent += SoundManager.Current.Mute;
		sound.SetToggled(!SoundManager.Current.isMuted);
		EngineHost.Frame();
		Assert.Same(manager, SoundManager.Current);

		// A press plays ButtonPressed on the first free channel at the effects volume; the next press finds channel 2.
		Tap(play.gameObject);
		Assert.Same(s_Click, Channel(manager, 1).clip);
		Assert.True(Channel(manager, 1).isPlaying);
		// The effects volume comes from the 0.6 stored in PlayerPrefs.
		Assert.Equal(0.6f, Channel(manager, 1).volume, 3);
		Tap(play.gameObject);
		Assert.Same(s_Click, Channel(manager, 2).clip);

		// The music slider shows 0.75 as 3 of 5; dragged to part 1 it sets 2/5, kept in PlayerPrefs.
		Assert.Equal(3, settings.cachedMusicVolSlider.selectedNum);
		Vector3 point = ScreenOf(settings.cachedMusicVolSlider.cachedParts[1].transform.position);
		EngineHost.SetMouse(point, true);
		EngineHost.Frames(3);
		EngineHost.SetMouse(point, false);
		EngineHost.Frames(3);
		// Part 1 selected gives (1 + 1) / 5 = 0.4.
		Assert.Equal(0.4f, manager.musicVolume, 3);
		Assert.Equal(0.4f, manager.cachedAudioSource.volume, 3);
		Assert.Equal(0.4f, PlayerPrefs.GetFloat("music_volume", 0f), 3);

		// The sound button mutes music and channels, kept in PlayerPrefs.
		Tap(sound.gameObject);
		Assert.True(manager.isMuted);
		Assert.True(manager.cachedAudioSource.mute);
		// Mute reaches every channel, the last one included.
		Assert.True(Channel(manager, 4).mute);
		Assert.Equal(1, PlayerPrefs.GetInt("sound_muted", 0));
		NoExceptions(log);
	}

	[Fact]
	public void W12_SoundBoxAndManagerRules()
	{
		List<string> log = Capture();
		SoundManager manager = null;
		SoundBox box = null;
		AudioClip music = new AudioClip();
		Stage(root =>
		{
			manager = Sounds(root);
			box = manager.GetComponent<SoundBox>();
			box.musicKeys.Add("BackgroundMusic");
			box.musicVals.Add(music);
			// A value without a key: reported, the keys still work.
			box.soundEffectVals.Add(new AudioClip());
		});

		// Looked up as soon as the scene is loaded, as LoadingScreen does after its load.
		Assert.Same(s_Click, box.GetSoundForKey("ButtonPressed"));
		Assert.Null(box.GetSoundForKey("Nothing"));
		AudioClip found;
		Assert.True(box.TryGetMusicForKey("BackgroundMusic", out found));
		Assert.Same(music, found);
		Assert.Contains(log, line => line.Contains("don't have the same length"));

		// All four channels busy: a fifth sound plays nowhere.
		for (int i = 0; i < 5; i++)
			manager.PlaySound(i < 4 ? s_Click : music);
		for (int i = 1; i <= 4; i++)
			Assert.Same(s_Click, Channel(manager, i).clip);

		// Music cross-fades over a second: silent half way, back to its volume at the end; StopMusic(0) clears it.
		manager.PlayMusic(music, 1f);
		EngineHost.Frames(30);
		// 30 frames is 0.5 s, the middle of the one-second cross-fade.
		Assert.InRange(manager.cachedAudioSource.volume, 0f, 0.05f);
		EngineHost.Frames(32);
		Assert.Same(music, manager.cachedAudioSource.clip);
		// The volume is back at the music volume, 0.75 here.
		Assert.Equal(0.75f, manager.cachedAudioSource.volume, 3);
		// Faded out, then played again without a cross-fade: heard at its volume.
		manager.StopMusic(1f);
		// 62 frames is a little past the one-second fade.
		EngineHost.Frames(62);
		manager.PlayMusic(music, 0f);
		Assert.Equal(0.75f, manager.cachedAudioSource.volume, 3);
		manager.StopMusic(0f);
		Assert.Null(manager.cachedAudioSource.clip);
		Assert.DoesNotContain(log, line => line.StartsWith("Exception:"));
	}

	#endregion
}
