using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class TrailerTests
{
	// M10: the scene starts the trailer (Trailer.OnEnable) and it plays Page1…Page25 to the end of coPage23ToPage24ToPage25: about
	// 100 s of waits and tweens, some 6000 frames. A page counts as shown from the frame its first sprite is switched on.
	[Fact]
	public void TrailerPlaysItsPagesInOrderToTheEnd()
	{
		// as the player starts it ("--scene TrailerScene": the first scene of the build), its output kept
		SavedGameManager.Inst.ResetData();
		List<string> log = new List<string>();
		MenuTests.StartPlayer(log, "TrailerScene");
		Transform menus = GameObject.Find("Menus").transform;
		Renderer whiteFade = GameObject.Find("Menus/WhiteFade").renderer;
		// Sized 26 so pages 1 to 25 index directly; slot 0 is unused.
		Renderer[] firstSprites = new Renderer[26];
		int[] shownAt = new int[26];
		for (int page = 1; page <= 25; ++page)
		{
			firstSprites[page] = menus.FindChild("Page" + page).GetComponentInChildren<tk2dBaseSprite>().renderer;
			// -1 means not shown yet.
			shownAt[page] = -1;
		}
		Transform lastRichie = menus.FindChild("Page25/Richie");
		bool faded = false;
		Transform page11Orbs = menus.FindChild("Page11/UK/MainGUI/Score/InfoBack/InfoOrbs");
		Transform[] slots = null;
		int frame = 0;
		// The 6300-frame cap sits above the roughly 6000 frames expected. The loop stops when
		// Richie reaches x 1300.
		for (; frame < 6300 && lastRichie.localPosition.x < 1300f; ++frame)
		{
			EngineHost.Frame();
			// The slots exist only once the trailer builds them, so they are captured the first
			// time InfoOrb5 appears.
			if (slots == null && page11Orbs.FindChild("InfoOrb5") != null)
			{
				slots = Enumerable.Range(1, 5).Select(i => page11Orbs.FindChild("InfoOrb" + i)).ToArray();
			}
			for (int page = 1; page <= 25; ++page)
			{
				if (shownAt[page] < 0 && firstSprites[page].enabled)
				{
					shownAt[page] = frame;
				}
			}
			// This records whether the white fade was ever on; it must also be off at the end.
			faded |= whiteFade.enabled;
		}
		EngineHost.Frames(60);

		Assert.DoesNotContain(log, line => line.StartsWith("Exception:"));
		// Page3's main menu waits on screen behind the title from the start; every other page comes after the one before
		Assert.Equal(0, shownAt[3]);
		// Page3 is left out because it is shown from frame 0.
		List<int> order = Enumerable.Range(1, 25).Where(page => page != 3).ToList();
		Assert.All(order, page => Assert.True(shownAt[page] >= 0, "Page" + page + " never shown"));
		for (int i = 1; i < order.Count; ++i)
		{
			// Equal frames pass, so two pages may show in the same frame.
			Assert.True(shownAt[order[i]] >= shownAt[order[i - 1]], "Page" + order[i] + " shown before Page" + order[i - 1]);
		}
		// Its Play button stays in the trailer: no scene is loaded
		Assert.Equal(new string[] { "TrailerScene" }, EngineHost.loadedScenes);
		// The end: Richie ran across the last page as its backdrop faded in, the white fade gone; and he stays there
		Assert.True(frame > 5000 && frame < 6300, "ended at frame " + frame);
		Assert.True(faded);
		Assert.False(whiteFade.enabled);
		Assert.Equal(1300f, lastRichie.localPosition.x);
		Assert.Equal(1f, menus.FindChild("Page25/BG").GetComponent<tk2dSprite>().color.a);
		Assert.False(firstSprites[23].enabled);
		// Page11's HUD (Trailer.cs:787-788): its five info-orb slots, shrunk to fit the narrow backing, are centred on it
		Assert.InRange(slots[0].localScale.x, 0.1f, 0.9f);
		Assert.All(slots, slot => Assert.Equal(slots[0].localScale, slot.localScale));
		Assert.Equal(-slots[0].localPosition.x, slots[4].localPosition.x, 2);
	}
}
