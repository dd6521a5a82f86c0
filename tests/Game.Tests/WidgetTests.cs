using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class WidgetTests
{
	// Receives the message that a button sends to its target object.
	class Receiver : MonoBehaviour
	{
		public List<tk2dButton> pressed = new List<tk2dButton>();

		void OnPlay(tk2dButton sender)
		{
			pressed.Add(sender);
		}
	}

	static tk2dSpriteCollectionData s_Buttons;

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
		Assert.Empty(receiver.pressed);

		EngineHost.SetMouse(EngineHost.ScreenPointOf(button.gameObject), false);
		EngineHost.Frames(10);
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
		EngineHost.SetMouse(point + new Vector3(300f, 0f, 0f), true);
		EngineHost.Frames(10);
		EngineHost.SetMouse(point + new Vector3(300f, 0f, 0f), false);
		EngineHost.Frames(10);
		Assert.Empty(receiver.pressed);
	}

	[Fact]
	public void W9_EasingReachesItsEndsAndCurves()
	{
		Assert.Equal(10f, tk2dEasing.Ease(10f, 20f, 0f), 3);
		Assert.Equal(15f, tk2dEasing.Ease(10f, 20f, 0.5f), 3);
		Assert.Equal(12.5f, tk2dEasing.Ease(EasingDirection.In, EasingType.Quadratic, 10f, 20f, 0.5f), 3);
		Assert.Equal(17.5f, tk2dEasing.Ease(EasingDirection.Out, EasingType.Quadratic, 10f, 20f, 0.5f), 3);
		Assert.Equal(20f, tk2dEasing.Ease(EasingDirection.Out, EasingType.Cubic, 10f, 20f, 1f), 3);
	}
}
