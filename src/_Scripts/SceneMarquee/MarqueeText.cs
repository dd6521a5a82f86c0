/*
 * Scrolls a line of text along one axis, feeding in one character per frame and trimming
 * characters that scroll past the far bound. Queued messages from AddText play in order, each
 * repeated its given number of times. Once the queue is empty the displayed text drains away. The
 * component then disables itself and raises DidComplete. Scrolling stops while the scene's
 * CustomGUI is paused.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(tk2dTextMesh))]
public class MarqueeText : MonoBehaviour {
	
	private Transform m_Transform;
	private tk2dTextMesh m_Text;
	
	public delegate void MarqueeTextHandlerDelegate (MarqueeText sender);
	public event MarqueeTextHandlerDelegate DidComplete;
	
	public CustomGUI sceneGUI = null;
	/// <summary>
	/// Units per second; negative values scroll left, and characters are trimmed only when
	/// scrolling left.
	/// </summary>
	public float moveSpeed = -400f;
	public string text = string.Empty;
	
	// variables for multiple messages
	private List<string> m_TextList = new List<string>();
	/// <summary>
	/// -1 repeats the current text without end, so the marquee never drains or completes.
	/// </summary>
	public int numRepeats = 0;
	public int xBounds = 0;
	private List<int> m_NumRepeatsList = new List<int>();
	private string m_ActualText = string.Empty;
	private int m_NextCharIndex = 0;
	/// <summary>
	/// -1 means not yet draining; once the queue runs out it holds how many displayed characters
	/// are left to scroll off.
	/// </summary>
	private int m_RemainingChars = -1;
	private float m_StartX = 0;
	private int m_RepeatCount = 0;
	/// <summary>
	/// Keeps a pass from being counted twice while a repeat's first character waits for room.
	/// </summary>
	private bool m_RepeatReady = true;
	
	// Use this for initialization
	void OnEnable () {
		// OnDisable moves the text back to this recorded x.
		m_StartX = cachedTransform.localPosition.x;
		cachedText.text = "Lorem ipsum cant remember the rest, blarg this is random test dsad ads aksdasldka lsdkalskd laskdl asd kalsdk.";
		cachedText.Commit();
		if (text.Length == 0) {
			numRepeats = 0;
			m_ActualText = string.Empty;
		}
	}
	
	void OnDisable () {
		cachedTransform.localPosition = new Vector3(m_StartX, cachedTransform.localPosition.y, cachedTransform.localPosition.z);
	}
	
	public void AddText( string newText, int repeatCount ) {
		m_TextList.Add(newText);
		m_NumRepeatsList.Add(repeatCount);
	}
	
	// Update is called once per frame
	void Update () {
		// Stops for good once draining has reached zero characters with nothing queued.
		if (cachedGUI.isPaused || (m_TextList.Count == 0 && text.Length == 0 && m_RemainingChars == 0)) {
			return;
		}
		
		string newText = string.Empty;
		int charIndex = m_NextCharIndex;
		if ( charIndex >= text.Length ) {
			// m_RepeatCount counts passes of the current text; with numRepeats 2 it replays twice
			// before the next queued message is taken.
			if (numRepeats == -1 || m_RepeatCount < numRepeats) {
				// repeat this text
				charIndex = m_NextCharIndex = 0;
				newText = m_ActualText + text[charIndex];
				charIndex++;
				if (m_RepeatReady) {
					m_RepeatReady = false;
					m_RepeatCount++;
				}
			}else if (m_TextList.Count > 0) {
				// we have another message
				text = m_TextList[0];
				m_TextList.RemoveAt(0);
				numRepeats = m_NumRepeatsList[0];
				m_NumRepeatsList.RemoveAt(0);
				
				m_RepeatCount = 0;
				m_RemainingChars = -1;
				charIndex = m_NextCharIndex = 0;
				newText = m_ActualText + text[charIndex];
				charIndex++;
			}else {
				// remove text from marquee until its gone
				// make sure no more text is being added
				if (m_RemainingChars == -1) {
					// The drain length is the displayed text's length, and the marquee keeps
					// appending spaces while it empties.
					m_RemainingChars = m_ActualText.Length;
					text = string.Empty;
				}
				
				newText = m_ActualText + " ";
			}
		}else {
			newText = m_ActualText + text[charIndex];
			charIndex++;
			m_RepeatReady = true;
		}
		
		
		
		// if newText doesn't go out of bounds, add it and update textmesh
		Vector2 textDimensions = cachedText.GetMeshDimensionsForString(newText);
		// A character is kept only if the text still ends inside |xBounds|; otherwise
		// m_NextCharIndex stays put and the same character is tried again next frame.
		if ( cachedTransform.localPosition.x + textDimensions.x < Mathf.Abs(xBounds)  ) {
			m_ActualText = newText;
			cachedText.text = m_ActualText;
			cachedText.Commit();
			m_NextCharIndex = charIndex;
		}
		
		// move the text
		cachedTransform.localPosition += new Vector3( moveSpeed /(1f/Time.deltaTime ), 0, 0 );
		
		// remove characters if behind the bounds
		if (cachedText.text.Length > 0 && moveSpeed < 0) {
			if (cachedTransform.localPosition.x < -Mathf.Abs(xBounds)) {
				// Shifting right by the removed character's advance keeps the remaining characters
				// where they were on screen; at most one character is dropped per frame.
				float xAdvance = (cachedText.GetCharDataForCharAtIndex(0).advance + cachedText.spacing) * cachedText.scale.x;
				cachedTransform.localPosition += new Vector3(xAdvance, 0 , 0);
				if (m_ActualText.Length > 0) {
					m_ActualText = m_ActualText.Substring(1);
				}else {
					m_ActualText = string.Empty;
				}
				
				if (m_RemainingChars > 0) { m_RemainingChars -= 1; }
				
				cachedText.text = m_ActualText;
				cachedText.Commit();
				
				
				// Completion needs the drain to reach zero and the repeat count to equal
				// numRepeats.
				if (m_RemainingChars == 0 && m_RepeatCount == numRepeats ) {
					this.enabled = false;
					if (DidComplete != null) {
						DidComplete(this);
					}
				}
			}
		}
	}
	
	public Transform cachedTransform {
		get {
			if (this.m_Transform == null) {
				this.m_Transform = this.transform;
			}
			return this.m_Transform;
		}
	}
	
	public tk2dTextMesh cachedText {
		get {
			if (this.m_Text == null) {
				this.m_Text = GetComponent<tk2dTextMesh>();
			}
			return this.m_Text;
		}
	}
	
	public CustomGUI cachedGUI{
		set {
			sceneGUI = value;
		}
		get {
			// The lookup tries a child named "GUI" under the hierarchy root, then any scene object
			// of that name, and caches the CustomGUI it finds.
			if( sceneGUI == null) {
				CustomGUI obj = null;
				Transform root = cachedTransform;
				while (root.parent != null) {
					root = root.parent;
				}
				Transform guiChild = root.FindChild("GUI");
				if (!guiChild) {
					GameObject guiObject = GameObject.Find("GUI");
					obj = guiObject != null ? guiObject.GetComponent<CustomGUI>() : null;
				}else {
					obj = guiChild.GetComponent<CustomGUI>();
				}
				if (obj != null) {
					sceneGUI = obj;
				}else{
					Debug.LogError("Error! Couldn't Find GUI in Scene");
				}
			}
			
			return sceneGUI;
		}
	}
}
