/*
 * Moves one shared highlight sprite onto whichever listed button fires an event and shows it, then
 * hides it on the matching release event. Start picks a single trigger mode and subscribes every
 * button in the array to it, so all of them drive the same highlight.
 */
using UnityEngine;

public class tk2dButtonHighlight : tk2dGuiElement 
{
	public tk2dButton[] buttons;
	public bool onToggle = false;
	public bool onHover = false;
	public bool onButtonDown = false;
	
	public bool inheritZ = false;
	
	public Vector2 highlightOffset = Vector2.zero;
	
	void Start()
	{		
		// The flags are checked in order, so only the first true one among toggle, hover and
		// button-down is wired up; with none set, nothing subscribes.
		if (onToggle)
		{
			foreach(tk2dButton button in buttons)
			{
				button.ButtonToggleEvent += ToggleHighlight;		
			}
		}
		else if (onHover)
		{
			foreach(tk2dButton button in buttons)
			{
				button.ButtonHoverEnteredEvent += ButtonHighlight;
				button.ButtonHoverExitedEvent += ButtonRemoveHighlight;
			}
		}
		else if (onButtonDown)
		{
			foreach(tk2dButton button in buttons)
			{
				button.ButtonDownEvent += ButtonHighlight;
				button.ButtonUpEvent += ButtonRemoveHighlight;
			}
		}
	}
	
	void ToggleHighlight(tk2dButton sender)
	{
		if (sender.isToggled)
		{
			ButtonHighlight(sender);
		}
		else
		{
			ButtonRemoveHighlight(sender);
		}
	}
	
	void ButtonHighlight(tk2dButton sender)
	{
		// With inheritZ the highlight sits one unit behind the button, for example at z 6 for a
		// button at z 5; otherwise it keeps its own depth.
		cachedTransform.position = new Vector3(
			sender.cachedTransform.position.x + highlightOffset.x,
			sender.cachedTransform.position.y + highlightOffset.y,
			inheritZ == true ? sender.cachedTransform.position.z + 1 : cachedTransform.position.z);
		
		cachedRenderer.enabled = true;
	}
	
	void ButtonRemoveHighlight(tk2dButton sender)
	{
		cachedRenderer.enabled = false;
	}
	
	public override bool UsesSpriteCollection(tk2dSpriteCollectionData spriteCollection)
	{
		return false;
	}
	
	public override void ForceBuild()
	{
		// Do nothing
	}
}
