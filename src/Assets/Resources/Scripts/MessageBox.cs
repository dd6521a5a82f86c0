/*
 * Shows a full-width banner over its parent CustomGUI that scrolls queued MarqueeText messages and
 * fades and slides in and out. Enabling the component starts coAnimIn and creates a close button.
 * Disabling it, which happens when the marquee completes or the close button is pressed, starts
 * coAnimOut, which destroys that button. Both coroutines share m_IsAnimating so that each waits
 * for the other to end. m_Alphas keeps each part's authored alpha as the fade target. Child parts
 * are found by name under this transform and cached on first access.
 */
using UnityEngine;

public class MessageBox : MonoBehaviour {
	private Transform m_Transform;
	private CustomGUI m_GUI;
	private tk2dSprite m_BG;
	private tk2dSprite m_BotLine;
	private tk2dSprite m_TopLine;
	private tk2dSprite m_LeftLine;
	private tk2dSprite m_RightLine;
	private MarqueeText m_MarqueeText;
	private tk2dSprite[] m_Sprites;
	private Transform[] m_Transforms;
	/// <summary>
	/// True while coAnimIn or coAnimOut is running; the other coroutine waits on it before starting
	/// its own fade.
	/// </summary>
	private bool m_IsAnimating;
	/// <summary>
	/// Indices 0 to 4 follow the order of cachedSprites (BG, TopLine, BotLine, LeftLine,
	/// RightLine), and the last entry is the marquee text alpha.
	/// </summary>
	private float[] m_Alphas;
	public int padding;
	[HideInInspector]
	public GameObject closeButton;
	
	private void Awake(){
		// orthographicSize is half the view height, so multiplying by aspect gives half the
		// visible width. For example, a size of 384 at aspect 4/3 gives 512, and the side lines
		// below are placed at -512 and +512.
		float screenWidth = cachedGUI.sceneCamera.orthographicSize*cachedGUI.sceneCamera.aspect;
		cachedBG.scale = new Vector3(screenWidth/2,cachedBG.scale.y,cachedBG.scale.z);
		cachedTopLine.scale = new Vector3(screenWidth/2,cachedTopLine.scale.y,cachedTopLine.scale.z);
		cachedBotLine.scale = new Vector3(screenWidth/2,cachedBotLine.scale.y,cachedBotLine.scale.z);
		cachedLeftLine.cachedTransform.localPosition = new Vector3(-screenWidth,cachedLeftLine.cachedTransform.localPosition.y,cachedLeftLine.cachedTransform.localPosition.z);
		cachedRightLine.cachedTransform.localPosition = new Vector3(screenWidth,cachedRightLine.cachedTransform.localPosition.y,cachedRightLine.cachedTransform.localPosition.z);
		// Starts the marquee text padding units beyond the right edge, and xBounds uses the same
		// limit, so text enters from off-screen.
		cachedMarqueeText.cachedTransform.localPosition = new Vector3(screenWidth+padding,cachedMarqueeText.cachedTransform.localPosition.y,cachedMarqueeText.cachedTransform.localPosition.z);
		cachedMarqueeText.xBounds = Mathf.FloorToInt(screenWidth)+padding;
		// Read before the hidden case below zeroes the alphas, so the fade-in still has the
		// authored values to reach.
		m_Alphas = new float[]{cachedBG.color.a,cachedTopLine.color.a,cachedBotLine.color.a,cachedLeftLine.color.a,cachedRightLine.color.a,cachedMarqueeText.cachedText.color.a};
		cachedMarqueeText.sceneGUI = cachedGUI;
		cachedMarqueeText.DidComplete += MarqueeDidComplete;
		// A component that starts disabled gets no OnEnable, so its parts are made invisible here
		// until it is first enabled.
		if(!enabled){
			for(int i = 0;i < cachedSprites.Length;i++){
				cachedSprites[i].color = new Color(cachedSprites[i].color.r,cachedSprites[i].color.g,cachedSprites[i].color.b,0);
			}
			cachedMarqueeText.enabled = false;
			cachedMarqueeText.cachedText.color = new Color(cachedMarqueeText.cachedText.color.r,cachedMarqueeText.cachedText.color.g,cachedMarqueeText.cachedText.color.b,0);
			cachedMarqueeText.cachedText.Commit();
		}
	}
		
	private void OnEnable(){
		if(Application.isPlaying){			
			if(gameObject.active){
				StartCoroutine(coAnimIn());
				
				// A new close button is created on each enable and parented to the banner.
				// coAnimOut destroys the one that was current when it started.
				closeButton = Instantiate(Resources.Load("Prefabs/CloseButton")) as GameObject;
				tk2dButton closeButtonBtn = closeButton.GetComponent<tk2dButton>();
				closeButton.transform.parent = cachedTransform;
				closeButton.transform.localPosition = new Vector3(-960,109,-11);
				closeButtonBtn.ButtonPressedEvent += ClosedButtonPressed;
			}
		}
	}
	
	private void OnDisable(){
		if(Application.isPlaying){
			if(gameObject.active){
			StartCoroutine(coAnimOut());
			}
		}
	}
	
	public void AddMessage(string message){
		cachedMarqueeText.AddText(message,0);
	}
	
	public void AddMessage(string message, int repeatCount){
		cachedMarqueeText.AddText(message,repeatCount);
	}
	
	#region event
	/// <summary>
	/// Setting enabled to false triggers OnDisable, which runs the fade-out.
	/// </summary>
	public void MarqueeDidComplete(MarqueeText sender){
		enabled = false;
	}
	#endregion	

	public System.Collections.IEnumerator coAnimIn(){
		// Paired with ResumePressedInfoOrbs at the end of coAnimOut.
		cachedGUI.PausePressedInfoOrbs();
		// Waits for any running fade-out, so the two fades never write alpha or position in the
		// same frame.
		while(m_IsAnimating){
			yield return 0;	
		}
		
		cachedMarqueeText.enabled = true;
		
		m_IsAnimating = true;
		float startY = cachedTransform.localPosition.y;
		for(int i = 0;i < cachedSprites.Length;i++){
			cachedSprites[i].color = new Color(cachedSprites[i].color.r,cachedSprites[i].color.g,cachedSprites[i].color.b,0);
		}
		cachedMarqueeText.cachedText.color = new Color(cachedMarqueeText.cachedText.color.r,cachedMarqueeText.cachedText.color.g,cachedMarqueeText.cachedText.color.b,0);
		cachedMarqueeText.cachedText.Commit();
		
		// The banner drops 100 units below its current height and eases back up to startY while
		// fading in.
		cachedTransform.localPosition = new Vector3(cachedTransform.localPosition.x,startY-100,cachedTransform.localPosition.z);
		float t = 0;
		float duration = 1;
		// t is clamped to duration so the last frame lands exactly on the target. For example,
		// 0.98 plus a frame of 0.05 gives 1.03, which is clamped to 1.
		while( t < duration) {
			t += Time.deltaTime;
			if( t > duration )
				t = duration;
			for(int i = 0;i < cachedSprites.Length;i++){
				cachedSprites[i].color = new Color(cachedSprites[i].color.r,cachedSprites[i].color.g,cachedSprites[i].color.b,tk2dEasing.Ease( EasingDirection.Out, EasingType.Quadratic, 0, m_Alphas[i], t/duration ));
			}
			cachedMarqueeText.cachedText.color = new Color(cachedMarqueeText.cachedText.color.r,cachedMarqueeText.cachedText.color.g,cachedMarqueeText.cachedText.color.b,tk2dEasing.Ease( EasingDirection.Out, EasingType.Quadratic, 0, m_Alphas[m_Alphas.Length-1], t/duration ));
			cachedMarqueeText.cachedText.Commit();
			cachedTransform.localPosition = new Vector3(cachedTransform.localPosition.x,tk2dEasing.Ease( EasingDirection.Out, EasingType.Quadratic, startY-100, startY, t/duration ),cachedTransform.localPosition.z);
			yield return 0;
		}		
		m_IsAnimating = false;
	}
	
	public System.Collections.IEnumerator coAnimOut(){
		// Captured before waiting, because an enable during the wait can replace closeButton with
		// a new button. That new button must stay.
		GameObject shownCloseButton = closeButton;
		while(m_IsAnimating){
			yield return 0;	
		}
		
		
		
		m_IsAnimating = true;
		float startY = cachedTransform.localPosition.y;
		
		float t = 0;
		float duration = 1;
		while( t < duration) {
			t += Time.deltaTime;
			if( t > duration )
				t = duration;
			for(int i = 0;i < cachedSprites.Length;i++){
				cachedSprites[i].color = new Color(cachedSprites[i].color.r,cachedSprites[i].color.g,cachedSprites[i].color.b,tk2dEasing.Ease( EasingDirection.Out, EasingType.Quadratic, m_Alphas[i], 0, t/duration ));
			}
			cachedMarqueeText.cachedText.color = new Color(cachedMarqueeText.cachedText.color.r,cachedMarqueeText.cachedText.color.g,cachedMarqueeText.cachedText.color.b,tk2dEasing.Ease( EasingDirection.Out, EasingType.Quadratic, m_Alphas[m_Alphas.Length-1], 0, t/duration ));
			cachedMarqueeText.cachedText.Commit();
			// Eases down from startY to 100 units below it while the alphas fall to zero.
			cachedTransform.localPosition = new Vector3(cachedTransform.localPosition.x,tk2dEasing.Ease( EasingDirection.Out, EasingType.Quadratic, startY, startY-100, t/duration ),cachedTransform.localPosition.z);
			yield return 0;
		}	
		// Puts the height back to startY, so the next coAnimIn measures its 100-unit drop from the
		// same baseline.
		cachedTransform.localPosition = new Vector3(cachedTransform.localPosition.x,startY,cachedTransform.localPosition.z);
		m_IsAnimating = false;
		
		Destroy(shownCloseButton);
		cachedGUI.ResumePressedInfoOrbs();
		
	}
	
	#region events
	/// <summary>
	/// The close button takes the same path as a finished marquee, which disables the banner.
	/// </summary>
	private void ClosedButtonPressed(tk2dButton sender){
		MarqueeDidComplete(cachedMarqueeText);
	}
	
	#endregion
	
	#region accessibles
	public Transform cachedTransform{get{
		if(m_Transform == null){m_Transform = transform;}return m_Transform;
	}}
	
	public CustomGUI cachedGUI{get{
		// Requires the direct parent to carry a CustomGUI. Awake reads its sceneCamera.
		if(m_GUI == null){m_GUI = cachedTransform.parent.GetComponent<CustomGUI>();}return m_GUI;
	}}
	
	public tk2dSprite cachedBG{get{
		if(m_BG == null){m_BG = cachedTransform.FindChild("BG").GetComponent<tk2dSprite>();}return m_BG;
	}}
	
	public tk2dSprite cachedBotLine{get{
		if(m_BotLine == null){m_BotLine = cachedTransform.FindChild("BotLine").GetComponent<tk2dSprite>();}return m_BotLine;
	}}
	
	public tk2dSprite cachedTopLine{get{
		if(m_TopLine == null){m_TopLine = cachedTransform.FindChild("TopLine").GetComponent<tk2dSprite>();}return m_TopLine;
	}}
	
	public tk2dSprite cachedLeftLine{get{
		if(m_LeftLine == null){m_LeftLine = cachedTransform.FindChild("LeftLine").GetComponent<tk2dSprite>();}return m_LeftLine;
	}}
	
	public tk2dSprite cachedRightLine{get{
		if(m_RightLine == null){m_RightLine = cachedTransform.FindChild("RightLine").GetComponent<tk2dSprite>();}return m_RightLine;
	}}
	
	public MarqueeText cachedMarqueeText{get{
		if(m_MarqueeText == null){m_MarqueeText = cachedTransform.FindChild("MarqueeText").GetComponent<MarqueeText>();}return m_MarqueeText;
	}}
	
	/// <summary>
	/// This order must match the first five entries of m_Alphas, which are indexed in parallel
	/// during the fades.
	/// </summary>
	public tk2dSprite[] cachedSprites{get{
		if(m_Sprites == null){m_Sprites = new tk2dSprite[]{cachedBG, cachedTopLine, cachedBotLine, cachedLeftLine, cachedRightLine};}return m_Sprites;
	}}
	
	public Transform[] cachedTransforms{get{
		if(m_Transforms == null){m_Transforms = new Transform[]{cachedBG.cachedTransform, cachedTopLine.cachedTransform, cachedBotLine.cachedTransform, cachedLeftLine.cachedTransform, cachedRightLine.cachedTransform, cachedMarqueeText.cachedTransform};}return m_Transforms;
	}}
	#endregion
}
