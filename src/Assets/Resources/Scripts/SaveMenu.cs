/*
 * Builds a horizontal ring of five save boxes cloned from a child template, fades them in and out,
 * and keeps the ring endless by recycling positions as the scroller pages. OnEnable calls
 * Populate, which instantiates the boxes under the scroller and caches seven GUI elements per box
 * in m_SaveBoxes. coAnimIn and coAnimOut walk that cache, and coAnimOut ends by destroying the
 * boxes. The lazily found scroller raises ScrolledPage, which moves the scroller back one page and
 * rotates the boxes' positions so scrolling never runs out of boxes.
 */
using UnityEngine;
using System.Collections;

public class SaveMenu : tk2dGuiElement {
	
	private GameObject m_SaveBox;
	private tk2dScrollView m_Scroller;
	
	/// <summary>
	/// One instantiated box per slot. Index order is the cyclic left-to-right order that
	/// ScrolledPage rotates.
	/// </summary>
	private Transform[] m_Saves;
	/// <summary>
	/// Seven elements per box in a fixed order: root, DeleteButton, its Text, LevelNameText,
	/// SaveGameName, its Text, ScoreText. Populate writes slot 3, and both animations wait on the
	/// last slot.
	/// </summary>
	private tk2dGuiElement[][] m_SaveBoxes;
	
	/// <summary>
	/// When true, Populate leaves renderers and buttons as the template has them, and OnDisable
	/// keeps the boxes.
	/// </summary>
	public bool isContinueView;
	
	void OnEnable(){
		// Populate reads cachedScroller first, so the scroll event is subscribed before the
		// scroller is switched on here.
		Populate();
		cachedScroller.enabled = true;
	}
	
	void OnDisable(){
		if(!isContinueView){
			DestroyMenu();
		}
		// The getter returns null when there is no SaveScroller child.
		if(cachedScroller != null){
			cachedScroller.enabled = false;
		}
	}
	
	public void Populate(){
		// Each call instantiates a new set of boxes and replaces both arrays, so any earlier boxes
		// are no longer referenced here.
		int numSaves = 5;
		m_Saves = new Transform[numSaves];
		m_SaveBoxes = new tk2dGuiElement[numSaves][];
		for(int i = 0;i < numSaves;i++){
			m_Saves[i] = ((GameObject)Instantiate(cachedSaveBox)).transform;
			m_Saves[i].parent = cachedScroller.cachedTransform;
			// Base layout steps 1400 units: box 0 at -550, box 1 at 850, box 2 at 2250.
			m_Saves[i].localPosition = new Vector3(i*1400-550,-700,0);
			// The last two boxes move left of box 0: box 3 to -3350 and box 4 to -1950. Left to
			// right the order is then 3, 4, 0, 1, 2, all 1400 apart. That is cyclic index order,
			// which the rotation in ScrolledPage relies on.
			if(i == numSaves-1){
				m_Saves[i].localPosition = new Vector3(-1950,-700,0);
			}else if(i == numSaves-2){
				m_Saves[i].localPosition = new Vector3(-3350,-700,0);
			}
			// The template must contain every named child, since a missing one leaves FindChild
			// null and GetComponent throws. Slot positions here fix the meaning of each index used
			// below.
			m_SaveBoxes[i] = new tk2dGuiElement[]{m_Saves[i].GetComponent<tk2dGuiElement>(), m_Saves[i].FindChild("DeleteButton").GetComponent<tk2dGuiElement>(),m_Saves[i].FindChild("DeleteButton/Text").GetComponent<tk2dGuiElement>(),m_Saves[i].FindChild("LevelNameText").GetComponent<tk2dGuiElement>(), m_Saves[i].FindChild("SaveGameName").GetComponent<tk2dGuiElement>(),m_Saves[i].FindChild("SaveGameName/Text").GetComponent<tk2dGuiElement>(),m_Saves[i].FindChild("ScoreText").GetComponent<tk2dGuiElement>()};
			if(!isContinueView){
				for(int q = 0;q < m_SaveBoxes[i].Length;q++){
					if(m_SaveBoxes[i][q].cachedSprite != null){
						m_SaveBoxes[i][q].cachedSprite.cachedRenderer.enabled = true;
					}
					if(m_SaveBoxes[i][q].cachedButton != null){
						m_SaveBoxes[i][q].cachedButton.enabled = true;
					}
					if(m_SaveBoxes[i][q].cachedText != null){
						m_SaveBoxes[i][q].cachedText.cachedRenderer.enabled = true;
					}
				}
			}
		}
		// Fixed strings go into each LevelNameText, with Commit called after every assignment so
		// the change is applied.
		m_SaveBoxes[0][3].cachedText.text = "RAWR1";
		m_SaveBoxes[0][3].cachedText.Commit();
		m_SaveBoxes[1][3].cachedText.text = "BLA";
		m_SaveBoxes[1][3].cachedText.Commit();
		m_SaveBoxes[2][3].cachedText.text = "POSAKDASD";
		m_SaveBoxes[2][3].cachedText.Commit();
		m_SaveBoxes[3][3].cachedText.text = "LFDSJF";
		m_SaveBoxes[3][3].cachedText.Commit();
		m_SaveBoxes[4][3].cachedText.text = "ASDLKAJSD";
		m_SaveBoxes[4][3].cachedText.Commit();
	}
	
	public System.Collections.IEnumerator coAnimIn(){
		// Every box except the last starts its fade without waiting: alpha is zeroed first, then
		// animated to 1 with the same RGB and 0.4f.
		for(int i = 0;i < m_SaveBoxes.Length-1;i++){
			for(int q = 0;q < m_SaveBoxes[i].Length;q++){
				if(m_SaveBoxes[i][q].cachedSprite != null){
					m_SaveBoxes[i][q].cachedSprite.color = new Color(m_SaveBoxes[i][q].cachedSprite.color.r,m_SaveBoxes[i][q].cachedSprite.color.g,m_SaveBoxes[i][q].cachedSprite.color.b,0);
					m_SaveBoxes[i][q].cachedSprite.cachedRenderer.enabled = true;
					m_SaveBoxes[i][q].cachedSprite.PlayColourAnimation(m_SaveBoxes[i][q].cachedSprite.color.r,m_SaveBoxes[i][q].cachedSprite.color.g,m_SaveBoxes[i][q].cachedSprite.color.b,1,0.4f);
				}
				if(m_SaveBoxes[i][q].cachedText != null){
					m_SaveBoxes[i][q].cachedText.color = new Color(m_SaveBoxes[i][q].cachedText.color.r,m_SaveBoxes[i][q].cachedText.color.g,m_SaveBoxes[i][q].cachedText.color.b,0);
					m_SaveBoxes[i][q].cachedText.cachedRenderer.enabled = true;
					m_SaveBoxes[i][q].cachedText.PlayColourAnimation(m_SaveBoxes[i][q].cachedText.color.r,m_SaveBoxes[i][q].cachedText.color.g,m_SaveBoxes[i][q].cachedText.color.b,1,0.4f);
				}
			}
		}
		// The last box gets the same treatment except its final element, which is handled
		// separately so the coroutine can wait on it.
		for(int q = 0;q < m_SaveBoxes[m_SaveBoxes.Length-1].Length-1;q++){
			if(m_SaveBoxes[m_SaveBoxes.Length-1][q].cachedSprite != null){
				m_SaveBoxes[m_SaveBoxes.Length-1][q].cachedSprite.color = new Color(m_SaveBoxes[m_SaveBoxes.Length-1][q].cachedSprite.color.r,m_SaveBoxes[m_SaveBoxes.Length-1][q].cachedSprite.color.g,m_SaveBoxes[m_SaveBoxes.Length-1][q].cachedSprite.color.b,0);
				m_SaveBoxes[m_SaveBoxes.Length-1][q].cachedSprite.cachedRenderer.enabled = true;
				m_SaveBoxes[m_SaveBoxes.Length-1][q].cachedSprite.PlayColourAnimation(m_SaveBoxes[m_SaveBoxes.Length-1][q].cachedSprite.color.r,m_SaveBoxes[m_SaveBoxes.Length-1][q].cachedSprite.color.g,m_SaveBoxes[m_SaveBoxes.Length-1][q].cachedSprite.color.b,1,0.4f);
			}
			if(m_SaveBoxes[m_SaveBoxes.Length-1][q].cachedText != null){
				m_SaveBoxes[m_SaveBoxes.Length-1][q].cachedText.color = new Color(m_SaveBoxes[m_SaveBoxes.Length-1][q].cachedText.color.r,m_SaveBoxes[m_SaveBoxes.Length-1][q].cachedText.color.g,m_SaveBoxes[m_SaveBoxes.Length-1][q].cachedText.color.b,0);
				m_SaveBoxes[m_SaveBoxes.Length-1][q].cachedText.cachedRenderer.enabled = true;
				m_SaveBoxes[m_SaveBoxes.Length-1][q].cachedText.PlayColourAnimation(m_SaveBoxes[m_SaveBoxes.Length-1][q].cachedText.color.r,m_SaveBoxes[m_SaveBoxes.Length-1][q].cachedText.color.g,m_SaveBoxes[m_SaveBoxes.Length-1][q].cachedText.color.b,1,0.4f);
			}
		}
		// All fades start together with the same 0.4f, so waiting on this one element lets the
		// coroutine resume when the others should also be done. If the element has a sprite, its
		// text is not faded. If it has neither, there is no wait.
		if(m_SaveBoxes[m_SaveBoxes.Length-1][m_SaveBoxes[m_SaveBoxes.Length-1].Length-1].cachedSprite != null){
			m_SaveBoxes[m_SaveBoxes.Length-1][m_SaveBoxes[m_SaveBoxes.Length-1].Length-1].cachedSprite.color = new Color(m_SaveBoxes[m_SaveBoxes.Length-1][m_SaveBoxes[m_SaveBoxes.Length-1].Length-1].cachedSprite.color.r,m_SaveBoxes[m_SaveBoxes.Length-1][m_SaveBoxes[m_SaveBoxes.Length-1].Length-1].cachedSprite.color.g,m_SaveBoxes[m_SaveBoxes.Length-1][m_SaveBoxes[m_SaveBoxes.Length-1].Length-1].cachedSprite.color.b,0);
			m_SaveBoxes[m_SaveBoxes.Length-1][m_SaveBoxes[m_SaveBoxes.Length-1].Length-1].cachedSprite.cachedRenderer.enabled = true;
			yield return StartCoroutine(m_SaveBoxes[m_SaveBoxes.Length-1][m_SaveBoxes[m_SaveBoxes.Length-1].Length-1].cachedSprite.coColour(m_SaveBoxes[m_SaveBoxes.Length-1][m_SaveBoxes[m_SaveBoxes.Length-1].Length-1].cachedSprite.color.r,m_SaveBoxes[m_SaveBoxes.Length-1][m_SaveBoxes[m_SaveBoxes.Length-1].Length-1].cachedSprite.color.g,m_SaveBoxes[m_SaveBoxes.Length-1][m_SaveBoxes[m_SaveBoxes.Length-1].Length-1].cachedSprite.color.b,1,0.4f));
		}else if(m_SaveBoxes[m_SaveBoxes.Length-1][m_SaveBoxes[m_SaveBoxes.Length-1].Length-1].cachedText != null){
			m_SaveBoxes[m_SaveBoxes.Length-1][m_SaveBoxes[m_SaveBoxes.Length-1].Length-1].cachedText.color = new Color(m_SaveBoxes[m_SaveBoxes.Length-1][m_SaveBoxes[m_SaveBoxes.Length-1].Length-1].cachedText.color.r,m_SaveBoxes[m_SaveBoxes.Length-1][m_SaveBoxes[m_SaveBoxes.Length-1].Length-1].cachedText.color.g,m_SaveBoxes[m_SaveBoxes.Length-1][m_SaveBoxes[m_SaveBoxes.Length-1].Length-1].cachedText.color.b,0);
			m_SaveBoxes[m_SaveBoxes.Length-1][m_SaveBoxes[m_SaveBoxes.Length-1].Length-1].cachedText.cachedRenderer.enabled = true;
			yield return StartCoroutine(m_SaveBoxes[m_SaveBoxes.Length-1][m_SaveBoxes[m_SaveBoxes.Length-1].Length-1].cachedText.coColour(m_SaveBoxes[m_SaveBoxes.Length-1][m_SaveBoxes[m_SaveBoxes.Length-1].Length-1].cachedText.color.r,m_SaveBoxes[m_SaveBoxes.Length-1][m_SaveBoxes[m_SaveBoxes.Length-1].Length-1].cachedText.color.g,m_SaveBoxes[m_SaveBoxes.Length-1][m_SaveBoxes[m_SaveBoxes.Length-1].Length-1].cachedText.color.b,1,0.4f));
		}
		// Buttons are switched on only after the fade, so nothing can be clicked while the boxes
		// are still appearing.
		for(int i = 0;i < m_SaveBoxes.Length;i++){
			for(int q = 0;q < m_SaveBoxes[i].Length;q++){
				if(m_SaveBoxes[i][q].cachedButton != null){
					m_SaveBoxes[i][q].cachedButton.enabled = true;
				}
			}
		}
	}
	
	public System.Collections.IEnumerator coAnimOut(){
		// Buttons go off before fading, so no clicks land while the menu disappears.
		for(int i = 0;i < m_SaveBoxes.Length;i++){
			for(int q = 0;q < m_SaveBoxes[i].Length;q++){
				if(m_SaveBoxes[i][q].cachedButton != null){
					m_SaveBoxes[i][q].cachedButton.enabled = false;
				}
			}
		}
		for(int i = 0;i < m_SaveBoxes.Length-1;i++){
			for(int q = 0;q < m_SaveBoxes[i].Length;q++){
				// Alpha is not reset here; each element fades from its current colour to alpha 0.
				if(m_SaveBoxes[i][q].cachedSprite != null){
					m_SaveBoxes[i][q].cachedSprite.cachedRenderer.enabled = true;
					m_SaveBoxes[i][q].cachedSprite.PlayColourAnimation(m_SaveBoxes[i][q].cachedSprite.color.r,m_SaveBoxes[i][q].cachedSprite.color.g,m_SaveBoxes[i][q].cachedSprite.color.b,0,0.4f);
				}
				if(m_SaveBoxes[i][q].cachedText != null){
					m_SaveBoxes[i][q].cachedText.cachedRenderer.enabled = true;
					m_SaveBoxes[i][q].cachedText.PlayColourAnimation(m_SaveBoxes[i][q].cachedText.color.r,m_SaveBoxes[i][q].cachedText.color.g,m_SaveBoxes[i][q].cachedText.color.b,0,0.4f);
				}
			}
		}
		for(int q = 0;q < m_SaveBoxes[m_SaveBoxes.Length-1].Length-1;q++){
			if(m_SaveBoxes[m_SaveBoxes.Length-1][q].cachedSprite != null){
				m_SaveBoxes[m_SaveBoxes.Length-1][q].cachedSprite.cachedRenderer.enabled = true;
				m_SaveBoxes[m_SaveBoxes.Length-1][q].cachedSprite.PlayColourAnimation(m_SaveBoxes[m_SaveBoxes.Length-1][q].cachedSprite.color.r,m_SaveBoxes[m_SaveBoxes.Length-1][q].cachedSprite.color.g,m_SaveBoxes[m_SaveBoxes.Length-1][q].cachedSprite.color.b,0,0.4f);
			}
			if(m_SaveBoxes[m_SaveBoxes.Length-1][q].cachedText != null){
				m_SaveBoxes[m_SaveBoxes.Length-1][q].cachedText.cachedRenderer.enabled = true;
				m_SaveBoxes[m_SaveBoxes.Length-1][q].cachedText.PlayColourAnimation(m_SaveBoxes[m_SaveBoxes.Length-1][q].cachedText.color.r,m_SaveBoxes[m_SaveBoxes.Length-1][q].cachedText.color.g,m_SaveBoxes[m_SaveBoxes.Length-1][q].cachedText.color.b,0,0.4f);
			}
		}
		// The coroutine waits on the last element's fade, as in coAnimIn, before destroying
		// anything.
		if(m_SaveBoxes[m_SaveBoxes.Length-1][m_SaveBoxes[m_SaveBoxes.Length-1].Length-1].cachedSprite != null){
			m_SaveBoxes[m_SaveBoxes.Length-1][m_SaveBoxes[m_SaveBoxes.Length-1].Length-1].cachedSprite.cachedRenderer.enabled = true;
			yield return StartCoroutine(m_SaveBoxes[m_SaveBoxes.Length-1][m_SaveBoxes[m_SaveBoxes.Length-1].Length-1].cachedSprite.coColour(m_SaveBoxes[m_SaveBoxes.Length-1][m_SaveBoxes[m_SaveBoxes.Length-1].Length-1].cachedSprite.color.r,m_SaveBoxes[m_SaveBoxes.Length-1][m_SaveBoxes[m_SaveBoxes.Length-1].Length-1].cachedSprite.color.g,m_SaveBoxes[m_SaveBoxes.Length-1][m_SaveBoxes[m_SaveBoxes.Length-1].Length-1].cachedSprite.color.b,0,0.4f));
		}else if(m_SaveBoxes[m_SaveBoxes.Length-1][m_SaveBoxes[m_SaveBoxes.Length-1].Length-1].cachedText != null){
			m_SaveBoxes[m_SaveBoxes.Length-1][m_SaveBoxes[m_SaveBoxes.Length-1].Length-1].cachedText.cachedRenderer.enabled = true;
			yield return StartCoroutine(m_SaveBoxes[m_SaveBoxes.Length-1][m_SaveBoxes[m_SaveBoxes.Length-1].Length-1].cachedText.coColour(m_SaveBoxes[m_SaveBoxes.Length-1][m_SaveBoxes[m_SaveBoxes.Length-1].Length-1].cachedText.color.r,m_SaveBoxes[m_SaveBoxes.Length-1][m_SaveBoxes[m_SaveBoxes.Length-1].Length-1].cachedText.color.g,m_SaveBoxes[m_SaveBoxes.Length-1][m_SaveBoxes[m_SaveBoxes.Length-1].Length-1].cachedText.color.b,0,0.4f));
		}
		// The boxes are destroyed once the fade ends, so a later coAnimIn needs a fresh Populate.
		DestroyMenu();
	}
	
	public void DestroyMenu(){
		// Needs Populate to have run, since m_Saves is otherwise null. Destroyed transforms
		// compare equal to null in Unity, so boxes already gone are skipped.
		foreach(Transform save in m_Saves){
			if(save != null){
				Destroy(save.gameObject);
			}
		}
	}
	
	/// <summary>
	/// Called through ScrollViewAutoFireEvent, which cachedScroller subscribes.
	/// </summary>
	public void ScrolledPage(tk2dScrollView sender){
		if(!sender.enabled){
			return;
		}
		// Paging right past pagingVals.x moves the scroller back one page and moves every box one
		// slot right, with the rightmost wrapping to the far left. From the Populate layout, box 2
		// goes from 2250 to -3350, box 3 to -1950, box 4 to -550, box 0 to 850 and box 1 to 2250.
		// When pagingVals.x equals the 1400 spacing, the two shifts cancel on screen.
		if(sender.lastDirection == Direction.Right){
			if(sender.cachedTransform.localPosition.x >= sender.pagingVals.x){
				sender.cachedTransform.localPosition -= new Vector3(sender.pagingVals.x,0,0);
				Vector3 savedFirstVal = m_Saves[0].localPosition;
				for(int i = 1;i < m_Saves.Length;i++){
					m_Saves[i-1].localPosition = m_Saves[i].localPosition;
				}
				m_Saves[m_Saves.Length-1].localPosition = savedFirstVal;
			}
		}else if(sender.lastDirection == Direction.Left){
			// Mirror of the right case: the scroller moves forward one page and each box takes the
			// previous box's position. Box 0 takes the last box's position, so the leftmost box
			// wraps to the far right. For example, box 3 goes from -3350 to 2250.
			if(sender.cachedTransform.localPosition.x <= -sender.pagingVals.x){
				sender.cachedTransform.localPosition += new Vector3(sender.pagingVals.x,0,0);
				Vector3 savedLastVal = m_Saves[m_Saves.Length-1].localPosition;
				for(int i = m_Saves.Length-2;i >= 0;i--){
					m_Saves[i+1].localPosition = m_Saves[i].localPosition;
				}
				m_Saves[0].localPosition = savedLastVal;
			}
		}
	}
	
	#region accessibles
	
	public GameObject cachedSaveBox{get{
		// Lazily caches the SaveBox child used as the clone template. A missing child throws.
		if(m_SaveBox == null){m_SaveBox = cachedTransform.FindChild("SaveBox").gameObject;}return m_SaveBox;
	}}
	
	public tk2dScrollView cachedScroller{get{
		// Lookup is retried on each access until SaveScroller is found. After that, the cached
		// value stops further lookups, so ScrolledPage is subscribed only once per found scroller.
		if(m_Scroller == null){
			Transform child = cachedTransform.FindChild("SaveScroller");
			if(child){
				m_Scroller = child.GetComponent<tk2dScrollView>();
				m_Scroller.ScrollViewAutoFireEvent += ScrolledPage;
			}
		}return m_Scroller;
	}}
	
	#endregion
	
	#region overrides
	/// <summary>
	/// Reports no use of any sprite collection, whatever is passed in.
	/// </summary>
	public override bool UsesSpriteCollection (tk2dSpriteCollectionData spriteCollection){
		return false;
	}
	
	/// <summary>
	/// Nothing is built at this level.
	/// </summary>
	public override void ForceBuild(){}
	#endregion
}
