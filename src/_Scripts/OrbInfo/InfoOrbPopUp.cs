/*
 * Shows an info popup as a child of a CustomGUI, made of a sliced background box, a gradient
 * overlay, a text mesh and a close button. Enabling the component fades these parts in and pauses
 * the GUI's info orbs. Disabling it fades them out, hides their renderers and resumes the orbs.
 * AddMessage sets the text and picks the box size and position from the message length. Pressing
 * the close button disables the component, which starts the fade-out. Each child is found by name
 * and cached on first use.
 */
using UnityEngine;
using System.Collections;

public class InfoOrbPopUp : MonoBehaviour {
	private Transform m_Transform;
	private CustomGUI m_GUI;
	private tk2dButton m_BoxCloseButton;
	private tk2dSlicedSprite m_BGBox;
	private FourVertexGradient m_BGBoxFade;
	private tk2dTextMesh m_BGBoxText;
	private tk2dSprite[] m_Sprites;
	private Transform[] m_Transforms;
	private float[] m_Alphas;
	
	public int padding;
	[HideInInspector]
	public GameObject closeButton;

	// Use this for initialization
	void Awake () {
		// Reading cachedGUI here looks up and caches the parent CustomGUI when the object wakes.
		// The orthographic half-width is worked out from its scene camera (orthographicSize times
		// aspect).
		float cameraMaxXOffset = cachedGUI.sceneCamera.orthographicSize * cachedGUI.sceneCamera.aspect;
	}

	void OnEnable () {
		if (Application.isPlaying && gameObject.active) {
			StartCoroutine(coAnimIn());
		}
	}
	void OnDisable () {
		if (Application.isPlaying && gameObject.active) {
			StartCoroutine (coHideOrbInfo ());
		}
	}
	public void AddMessage(string message){
		float orbPageScale = message.Length/24.5f;
		// resize BGBox and move text + close button
		if (message.Length <= 51) {
			cachedBGBox.cachedTransform.localScale = new Vector3( .75f, .3f, 1f );
			cachedBGBox.cachedTransform.localPosition = new Vector3( 0, 306, 3f);
			cachedBoxCloseButton.cachedTransform.localPosition = new Vector3( -574, 490, 3f);
		}
		if (message.Length > 51 && message.Length <= 105) {
			cachedBGBox.cachedTransform.localScale = new Vector3( 1, .5f, 1f );
			cachedBGBox.cachedTransform.localPosition = new Vector3( 0, 230, 3f);
			cachedBoxCloseButton.cachedTransform.localPosition = new Vector3( -725, 525, 3f);
		}
		if (message.Length > 105 && message.Length <= 124) {
			cachedBGBox.cachedTransform.localScale = new Vector3( 1, .6f, 1f );
			cachedBGBox.cachedTransform.localPosition = new Vector3( 0, 160, 3f);
			cachedBoxCloseButton.cachedTransform.localPosition = new Vector3( -725, 525, 3f);
		} else if(message.Length > 124 && message.Length <= 189) {
			cachedBGBox.cachedTransform.localScale = new Vector3( 1, .75f, 1f );
			cachedBGBox.cachedTransform.localPosition = new Vector3( 0, 70, 3f);
			cachedBoxCloseButton.cachedTransform.localPosition = new Vector3( -725, 525, 3f);
		} else if (message.Length > 189){
			cachedBGBox.cachedTransform.localScale = new Vector3( 1f, 1f, 1f );
			cachedBGBox.cachedTransform.localPosition = new Vector3( 0, -80, 3f);
			cachedBoxCloseButton.cachedTransform.localPosition = new Vector3( -725, 525, 3f);
		}
			
		// Commit pushes the new text to the mesh after it is assigned.
		cachedBGBoxText.text = message;
		cachedBGBoxText.Commit();
	}
	
	public void AddMessage(string message, int repeatCount) {
	}
	
	/// <summary>
	/// Turning the component off fires OnDisable, which runs the fade-out coroutine.
	/// </summary>
	public void CloseWasPressed(tk2dButton sender) {
		this.enabled = false;
	}
	
	/// <summary>
	/// Every part is first set to alpha 0 and then shown, so nothing appears at full opacity before
	/// the fade. The box, text and button are animated toward 1 over 0.2, while the gradient goes
	/// to 0.25. Only the gradient's coroutine is awaited. The close button's component is enabled
	/// after that wait.
	/// </summary>
	public IEnumerator coAnimIn() {
		cachedGUI.PausePressedInfoOrbs();
		// fade everything in
		cachedBoxCloseButton.cachedSprite.color = new Color (cachedBoxCloseButton.cachedSprite.color.r,
		                                                     cachedBoxCloseButton.cachedSprite.color.g,
		                                                     cachedBoxCloseButton.cachedSprite.color.b, 0); 
		cachedBGBox.color = new Color (cachedBGBox.color.r, cachedBGBox.color.g, cachedBGBox.color.b, 0);
		cachedBGBoxFade.color = new Color (cachedBGBoxFade.color.r, cachedBGBoxFade.color.g, cachedBGBoxFade.color.b, 0);
		cachedBGBoxText.color = new Color (cachedBGBoxText.color.r, cachedBGBoxText.color.g,
		                                   cachedBGBoxText.color.b, 0);

		cachedBoxCloseButton.cachedRenderer.enabled = true;
		cachedBGBox.cachedRenderer.enabled = true;
		cachedBGBoxFade.cachedRenderer.enabled = true;
		cachedBGBoxText.cachedRenderer.enabled = true;
		cachedBoxCloseButton.cachedSprite.PlayColourAnimation(cachedBoxCloseButton.cachedSprite.color.r,
		                                                      cachedBoxCloseButton.cachedSprite.color.g,
		                                                      cachedBoxCloseButton.cachedSprite.color.b, 1, 0.2f);
		cachedBGBox.PlayColourAnimation(cachedBGBox.color.r, cachedBGBox.color.g, cachedBGBox.color.b, 1, 0.2f);
		cachedBGBoxText.PlayColourAnimation(cachedBGBoxText.color.r, cachedBGBoxText.color.g,
		                                    cachedBGBoxText.color.b, 1, 0.2f);
		yield return StartCoroutine(
			cachedBGBoxFade.coColour(cachedBGBoxFade.color.r, cachedBGBoxFade.color.g,
		                         cachedBGBoxFade.color.b, 0.25f, 0.2f));
		cachedBoxCloseButton.enabled = true;
	}
	
	void OrbInfoClosePressed(tk2dButton sender) {
		CloseWasPressed(sender);
	}
	
	IEnumerator coHideOrbInfo() {
		// The button is switched off before fading so it cannot fire again while the popup closes.
		cachedBoxCloseButton.enabled = false;
		cachedBoxCloseButton.cachedSprite.PlayColourAnimation(cachedBoxCloseButton.cachedSprite.color.r,
		                                                      cachedBoxCloseButton.cachedSprite.color.g,
		                                                      cachedBoxCloseButton.cachedSprite.color.b, 0, 0.2f); 
		cachedBGBox.PlayColourAnimation(cachedBGBox.color.r, cachedBGBox.color.g, cachedBGBox.color.b, 0, 0.2f);
		cachedBGBoxText.PlayColourAnimation(cachedBGBoxText.color.r, cachedBGBoxText.color.g,
		                         cachedBGBoxText.color.b, 0, 0.2f);
		yield return StartCoroutine(
			cachedBGBoxFade.coColour(cachedBGBoxFade.color.r, cachedBGBoxFade.color.g,
		                         cachedBGBoxFade.color.b, 0, 0.2f));
		// Renderers are hidden only after the gradient's fade ends, and the orbs paused in
		// coAnimIn are then resumed.
		cachedBoxCloseButton.cachedRenderer.enabled = false;
		cachedBGBox.cachedRenderer.enabled = false;
		cachedBGBoxFade.cachedRenderer.enabled = false;
		cachedBGBoxText.cachedRenderer.enabled = false;
		cachedGUI.ResumePressedInfoOrbs();
	}

	/// <summary>
	/// Each cached accessor fills its field on first read and returns the stored reference after
	/// that.
	/// </summary>
	public Transform cachedTransform {
		get {
			if (this.m_Transform == null) {
				this.m_Transform = this.transform;
			}
			return this.m_Transform;
		}
	}
	public CustomGUI cachedGUI {
		get {
			if (this.m_GUI == null) {
				// This requires the popup's direct parent to carry a CustomGUI component.
				this.m_GUI = cachedTransform.parent.GetComponent<CustomGUI>();
			}
			return this.m_GUI;
		}
	}
	public tk2dSlicedSprite cachedBGBox {
		get {
			if (this.m_BGBox == null) {
				// The child lookups depend on the exact names "BGBox", "BGBoxFade", "CloseButton"
				// and "Text". Renaming one of these children breaks its lookup.
				this.m_BGBox = cachedTransform.FindChild("BGBox").GetComponent<tk2dSlicedSprite>();
			}
			return this.m_BGBox;
		}
	}
	public FourVertexGradient cachedBGBoxFade {
		get {
			if (this.m_BGBoxFade == null) {
				this.m_BGBoxFade = cachedTransform.FindChild("BGBoxFade").GetComponent<FourVertexGradient>();
			}
			return this.m_BGBoxFade;
		}
	}
	public tk2dButton cachedBoxCloseButton {
		get {
			if (this.m_BoxCloseButton == null) {
				this.m_BoxCloseButton = cachedTransform.FindChild("CloseButton").GetComponent<tk2dButton>();
				// The press handler is subscribed only when the field is filled, so it is added
				// once for each cached button.
				this.m_BoxCloseButton.ButtonPressedEvent += OrbInfoClosePressed;
			}
			return this.m_BoxCloseButton;
		}
	}
	public tk2dTextMesh cachedBGBoxText {
		get {
			if (this.m_BGBoxText == null) {
				this.m_BGBoxText = cachedTransform.FindChild("Text").GetComponent<tk2dTextMesh>();
			}
			return this.m_BGBoxText;
		}
	}
}
