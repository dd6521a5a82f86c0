/*
 * Drives the heads-up display and its overlay menus, in both the main level scene and minigame
 * scenes. Orb and damage events arrive as coroutines that animate floating score labels, fly orb
 * sprites into the HUD and grow or shrink the battery bar. These coroutines share
 * scoreForCurrentScene, the displayed counter text and m_BatteryPercentage. Menu methods show and
 * hide groups of tk2dGuiElement objects; each group is fetched once by child path, cached in an
 * array, and addressed by fixed indices. Opening a menu disables the move, jump and pause buttons
 * and pauses the character, and closing it reverses both. Continue, play again, quit and reset
 * find the scene's root object by name and hand control to a loading scene loaded additively.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Expects the HUD and menu objects as children at the paths the cached properties use, and the
/// player character as a sibling under the same parent.
/// </summary>
public class CustomGUI : MonoBehaviour
{

	/// <summary>
	/// The private fields up to m_EnterNameMenu are filled on demand by the matching cached
	/// properties below and stay null until first accessed.
	/// </summary>
	private Transform m_Transform;
	private tk2dTextMesh m_ScoreNum;
	private InfoOrbManager m_InfoOrbManager;
	private tk2dButton m_PauseButton;
	private tk2dButton m_SoundButton;
	private tk2dButton m_LeftButton;
	private tk2dButton m_RightButton;
	private tk2dButton m_JumpButton;
	private BaseCharacter m_Richie;
	private tk2dSprite m_BatteryGradient;
	private tk2dSprite m_BatteryGlow;
	private MessageBox m_MessageBox;
	private InfoOrbPopUp m_InfoOrbPopUp;
	private SoundBox m_SoundBox;
	private tk2dGuiElement[] m_PauseMenu;
	private SaveMenu m_SaveMenu;
	private tk2dGuiElement[] m_SaveMenuOther;
	private tk2dGuiElement[] m_SettingsMenu;
	private tk2dGuiElement[] m_SettingsResetMenu;

	private tk2dGuiElement[] m_PortalMenu;
	/// <summary>
	/// Portal whose prompt is open. PlayPortal sets it, and either answer clears it, so a repeated
	/// Yes press does nothing.
	/// </summary>
	private Portal m_PortalHit;

	private tk2dGuiElement[] m_WellDoneMenu;
	private tk2dGuiElement[] m_GameOverMenu;
	private tk2dGuiElement[] m_FinalLevelInfo;
	private tk2dGuiElement[] m_QuitMenu;
	private tk2dGuiElement[] m_EnterNameMenu;
	
	/// <summary>
	/// Points earned in this scene only, floored at zero on losses and shown on the end-of-level
	/// menus. The on-screen counter is kept separately by parsing and rewriting its own text, so it
	/// can also hold carried-over points.
	/// </summary>
	[HideInInspector]
	public int scoreForCurrentScene;
	/// <summary>
	/// Score carried into a minigame. The minigame menus show it alone on failure, and added to
	/// scoreForCurrentScene on success.
	/// </summary>
	[HideInInspector]
	public int preSceneScore;
	
	/// <summary>
	/// Added to scoreForCurrentScene as soon as a blue orb is taken. It reaches the on-screen
	/// counter only when the orb's fly-in finishes.
	/// </summary>
	public static int s_ScoreForBlueOrb = 1000;
	public static int s_ScoreForDisablingApp = 500;
	
	/// <summary>
	/// Y scale of the battery bar when full. The bar's scale is always the percentage times this
	/// value, so 0.5 gives 45.
	/// </summary>
	private static float s_MaxBatteryGradientYScale = 90f;
	/// <summary>
	/// Points that make up a full battery. A blue orb adds 1000/14000 ≈ 0.071, and a loss of 500
	/// removes 500/14000 ≈ 0.036.
	/// </summary>
	private static float s_MaxBatteryGradientOrbScore = 14000f;
	/// <summary>
	/// Name of this object's root transform. The scene-changing methods look it up once and use it
	/// to tell the main level scene from a minigame scene.
	/// </summary>
	private string m_SceneName = string.Empty;
	
	[HideInInspector]
	public Level level = Level.China;
	/// <summary>
	/// Chosen in ShowWellDone and loaded by ContinuePressed.
	/// </summary>
	private Level m_NextLevel = Level.China;
	
	/// <summary>
	/// Battery fill in the range 0 to 1; it starts half full.
	/// </summary>
	private float m_BatteryPercentage = 0.5f;
	
	public Camera sceneCamera;
	
	/// <summary>
	/// Set true by the pause and minigame result menus and set false only by ResumePressed.
	/// </summary>
	public bool isPaused;
	
	private bool m_ShowedPowerForPersonMessage;

	private tk2dTextMesh m_ResumeTimeText;
	
	private tk2dGuiElement[] m_ResumeMinigame;
	private tk2dGuiElement[] m_MiniGameWellDoneMenu;
	private tk2dGuiElement[] m_MiniGameGameOverMenu;
	private tk2dGuiElement[] m_SocialMediaDialog;
	/// <summary>
	/// Set only after a leaderboard post succeeds, after which SubmitPressed does nothing. An error
	/// leaves it false so the player can retry.
	/// </summary>
	private bool m_AlreadySubmittedScore;

	private Orb m_Orb;

	/// <summary>
	/// Wires the sound toggle only when a SoundManager exists, and makes the toggle show the
	/// unmuted state. Its renderer and button start disabled because the button is element 1 of
	/// cachedPauseMenu and appears together with that menu.
	/// </summary>
	private void OnEnable()
	{
		if(SoundManager.Current)
		{
			cachedSoundButton.ButtonPressedEvent += SoundManager.Current.Mute;
			cachedSoundButton.SetToggled(!SoundManager.Current.isMuted);
			cachedSoundButton.cachedRenderer.enabled = false;
			cachedSoundButton.cachedButton.enabled = false;
		}
	}
	
	/// <summary>
	/// Runs for one second. A green "+amount" label rises 200 units while fading from alpha 0.75 to
	/// 0, the battery glow flashes on and off, and the bar eases to the current
	/// m_BatteryPercentage, which this method never changes. The score and counter update at once,
	/// not when the animation ends.
	/// </summary>
	public IEnumerator coAddScore(int amountToAdd)
	{
		// The label is a clone of the score text, so it shares its font and parent. It is
		// destroyed when the animation finishes.
		tk2dTextMesh duplicateMesh = Instantiate(cachedScoreNum) as tk2dTextMesh;
		duplicateMesh.cachedTransform.parent = cachedScoreNum.cachedTransform.parent;
		duplicateMesh.cachedTransform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
		duplicateMesh.color = new Color(0,1,0,0.75f);
		duplicateMesh.text = "+" + amountToAdd;
		duplicateMesh.Commit();
		
		if(SoundManager.Current)
		{
			SoundManager.Current.PlaySound(cachedSoundBox.GetSoundForKey("PointsIncreased"));
		}
		
		// Placed at the counter's right edge, half the counter's height lower, and one unit nearer
		// in z so it draws in front.
		duplicateMesh.cachedTransform.localPosition = new Vector3(cachedScoreNum.cachedTransform.localPosition.x + cachedScoreNum.size.x, cachedScoreNum.cachedTransform.localPosition.y - cachedScoreNum.size.y/2 , cachedScoreNum.cachedTransform.localPosition.z - 1);
		
		// Floored at zero, so a negative amount cannot take the score below 0; for example 300 +
		// (-500) gives 0.
		scoreForCurrentScene = Mathf.Max(scoreForCurrentScene + amountToAdd,0);
		
		int currScore = 0;
		// The counter is updated from its own text, because it may include points from earlier
		// scenes. If that text is not a number, the counter is left as it is.
		if(int.TryParse(cachedScoreNum.text,out currScore))
		{
			cachedScoreNum.text = "" + Mathf.Max(currScore + amountToAdd,0);
			cachedScoreNum.Commit();
		}
		
		float oldYScale = cachedBatteryGradient.cachedTransform.localScale.y;
		float newYScale = m_BatteryPercentage * s_MaxBatteryGradientYScale;
		float startY = duplicateMesh.cachedTransform.localPosition.y;
		float t = 0;
		float duration = 1.0f;
		// t is capped at duration so the last frame lands exactly on the end values even when
		// deltaTime overshoots.
		while( t < duration)
		{
			t += Time.deltaTime;
			if(t > duration)
			{
				t = duration;
			}
			
			duplicateMesh.color = new Color(0,1,0,tk2dEasing.Ease(EasingType.Quadratic, EasingDirection.Out, 0.75f,0, t/duration));
			duplicateMesh.cachedTransform.localPosition = new Vector3(
				duplicateMesh.cachedTransform.localPosition.x,
				tk2dEasing.Ease(EasingType.Quadratic, EasingDirection.Out, startY,startY+200,t/duration), 
				duplicateMesh.cachedTransform.localPosition.z);
			
			duplicateMesh.Commit();
			
			// The glow's alpha rises from 0 to 1 over the first half second and falls back to 0
			// over the second half.
			if(t < duration/2)
			{
				cachedBatteryGlow.color = new Color(cachedBatteryGlow.color.r, cachedBatteryGlow.color.g, cachedBatteryGlow.color.b, tk2dEasing.Ease(0,1,t/(duration/2)));
			}
			else
			{
				cachedBatteryGlow.color = new Color(cachedBatteryGlow.color.r, cachedBatteryGlow.color.g, cachedBatteryGlow.color.b, tk2dEasing.Ease(1,0,(t - duration/2)/(duration/2)));
			}
			
			cachedBatteryGradient.cachedTransform.localScale = new Vector3(cachedBatteryGradient.cachedTransform.localScale.x, tk2dEasing.Ease(oldYScale, newYScale, t/duration),cachedBatteryGradient.cachedTransform.localScale.z);
			yield return 0;
		}
		
		Destroy(duplicateMesh.gameObject);
	}
	
	/// <summary>
	/// Mirrors coAddScore in red: the "-amount" label starts half a height above the counter and
	/// sinks 200 units. Unlike coAddScore, this also drains m_BatteryPercentage by the same points
	/// and ends the run when the battery is empty.
	/// </summary>
	public IEnumerator coLoseScore(int amountToLose)
	{
		tk2dTextMesh duplicateMesh = Instantiate(cachedScoreNum) as tk2dTextMesh;
		duplicateMesh.cachedTransform.parent = cachedScoreNum.cachedTransform.parent;
		duplicateMesh.cachedTransform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
		duplicateMesh.color = new Color(1, 0, 0, 0.75f);
		duplicateMesh.text = "-" + amountToLose;
		duplicateMesh.Commit();
		
		if(SoundManager.Current)
		{
			SoundManager.Current.PlaySound(cachedSoundBox.GetSoundForKey("PointsDecreased"));
		}
		
		duplicateMesh.cachedTransform.localPosition = new Vector3(cachedScoreNum.cachedTransform.localPosition.x + cachedScoreNum.size.x, cachedScoreNum.cachedTransform.localPosition.y+cachedScoreNum.size.y/2 , cachedScoreNum.cachedTransform.localPosition.z - 1);
		
		scoreForCurrentScene = Mathf.Max(scoreForCurrentScene - amountToLose, 0);
		
		int currScore = 0;
		if(int.TryParse(cachedScoreNum.text,out currScore))
		{
			cachedScoreNum.text = "" + Mathf.Max(currScore - amountToLose, 0);	
			cachedScoreNum.Commit();
		}
		
		// Tints the bar red and swaps in the red glow sprite for the duration of the animation.
		// Both are restored to white and hidden at the end.
		cachedBatteryGradient.color = new Color(1,0,0,cachedBatteryGradient.color.a);
		cachedBatteryGlow.spriteId = cachedBatteryGlow.GetSpriteIdByName("Battery-Red-Glow");
		cachedBatteryGlow.color = new Color(cachedBatteryGlow.color.r, cachedBatteryGlow.color.g, cachedBatteryGlow.color.b, 0);
		cachedBatteryGlow.cachedRenderer.enabled = true;
		
		// Points are converted through the full-battery score. At 0.5, losing 500 gives (7000 -
		// 500) / 14000 ≈ 0.464, which is a bar scale of about 41.8. The result never goes below 0.
		m_BatteryPercentage = Mathf.Max(((m_BatteryPercentage*s_MaxBatteryGradientOrbScore) - amountToLose)/s_MaxBatteryGradientOrbScore, 0);
		// The game-over menu appears and the character is disabled at once. The drain animation
		// below still plays down to an empty bar behind the menu.
		if(m_BatteryPercentage <= 0)
		{
			ShowGameOver();
			cachedRichie.enabled = false;
			if(SoundManager.Current)
			{
				SoundManager.Current.PlaySound(cachedSoundBox.GetSoundForKey("RichieDead"));
			}
		}
		
		float oldYScale = cachedBatteryGradient.cachedTransform.localScale.y;
		float newYScale = m_BatteryPercentage * s_MaxBatteryGradientYScale;
		float startY = duplicateMesh.cachedTransform.localPosition.y;
		float t = 0;
		float duration = 1.0f;
		while( t < duration)
		{
			t += Time.deltaTime;
			if(t > duration)
			{
				t = duration;
			}
			duplicateMesh.color = new Color(1, 0, 0, tk2dEasing.Ease(EasingType.Quadratic, EasingDirection.Out, 0.75f,0, t/duration));
			duplicateMesh.cachedTransform.localPosition = new Vector3(
				duplicateMesh.cachedTransform.localPosition.x,
				tk2dEasing.Ease(EasingType.Quadratic, EasingDirection.Out, startY,startY-200,t/duration), 
				duplicateMesh.cachedTransform.localPosition.z);
			
			duplicateMesh.Commit();
			
			if(t < duration/2)
			{
				cachedBatteryGlow.color = new Color(cachedBatteryGlow.color.r, cachedBatteryGlow.color.g, cachedBatteryGlow.color.b, tk2dEasing.Ease(0,1,t/(duration/2)));
			}
			else
			{
				cachedBatteryGlow.color = new Color(cachedBatteryGlow.color.r, cachedBatteryGlow.color.g, cachedBatteryGlow.color.b, tk2dEasing.Ease(1,0,(t - duration/2)/(duration/2)));
			}
			
			cachedBatteryGradient.cachedTransform.localScale = new Vector3(cachedBatteryGradient.cachedTransform.localScale.x, tk2dEasing.Ease(oldYScale, newYScale, t/duration),cachedBatteryGradient.cachedTransform.localScale.z);
			yield return 0;
		}

		// Puts the bar back to white and hides the glow, undoing the tint set before the
		// animation.
		cachedBatteryGradient.color = new Color(1,1,1,cachedBatteryGradient.color.a);

		cachedBatteryGlow.color = new Color(cachedBatteryGlow.color.r, cachedBatteryGlow.color.g, cachedBatteryGlow.color.b, 0);
		cachedBatteryGlow.cachedRenderer.enabled = false;

		Destroy(duplicateMesh.gameObject);
	}
	
	/// <summary>
	/// Adds the points to scoreForCurrentScene immediately, then plays a 0.6 s flash on the orb.
	/// Normally the orb then flies into the HUD counter, and only then are the counter, the battery
	/// and the 14000-point message updated. A cheese-maze orb skips the flight and bumps the
	/// counter straight after the flash. Either way, the orb's GameObject is destroyed at the end.
	/// </summary>
	public IEnumerator coCollectedBlueOrb(Orb blueOrb)
	{
		if(SoundManager.Current)
		{
			SoundManager.Current.PlaySound(cachedSoundBox.GetSoundForKey("BlueOrbCollected"));
		}
		scoreForCurrentScene += s_ScoreForBlueOrb;
		
		tk2dSprite flash = blueOrb.cachedFlashSprite;
		flash.cachedTransform.localScale = Vector3.zero;
		flash.cachedRenderer.enabled = true;
		
		// Reads the orb's particles once into this buffer. The shrink phase below scales the
		// buffer in place and writes it back each frame.
		int particleCount = blueOrb.cachedParticleSystem.particleCount * 2;
		ParticleSystem.Particle[] particles = new ParticleSystem.Particle[particleCount];
		blueOrb.cachedParticleSystem.GetParticles(particles);

		float blueOrbStartY = blueOrb.cachedSprite.cachedTransform.localPosition.y;
		float t = 0;
		float duration = 0.6f;
		while(t < duration)
		{
			t += Time.deltaTime;
			if(t > duration)
			{
				t = duration;
			}
			
			// Flash timeline over 0.6 s: it grows from 0 to 1 until 0.2 s and holds until 0.4 s.
			// It then shrinks to 0 by 0.6 s, together with the orb, its sprite's height and its
			// particles.
			if(t < 0.2f)
			{
				float val = tk2dEasing.Ease(EasingType.Quadratic, EasingDirection.Out, 0, 1, t/0.2f);
				flash.cachedTransform.localScale = new Vector3(val, val, val);
			}
			else if(t > 0.4f)
			{
				float val = tk2dEasing.Ease(EasingType.Quadratic, EasingDirection.In, 1, 0, (t-0.4f)/0.2f);
				flash.cachedTransform.localScale = new Vector3(val, val, val);
				blueOrb.cachedTransform.localScale = new Vector3(val, val, val);

				blueOrb.cachedSprite.cachedTransform.localPosition = new Vector3(blueOrb.cachedSprite.cachedTransform.localPosition.x, 
					tk2dEasing.Ease(EasingType.Quadratic, EasingDirection.In, blueOrbStartY, 0, (t-0.4f)/0.2f), blueOrb.cachedSprite.cachedTransform.localPosition.z);

				for(int i = 0; i < particles.Length; i++)
				{
					// Scaling x and y pulls each particle toward the particle system's origin
					// while shrinking its size.
					particles[i].position = new Vector3(particles[i].position.x * (val), particles[i].position.y * (val), particles[i].position.z);
					particles[i].size = particles[i].size * (val);
				}
				
				blueOrb.cachedParticleSystem.SetParticles(particles, particleCount);
			}
			
			// A weight of 1 makes Lerp return the target rotation, so the flash turns one full
			// circle over the 0.6 s.
			float rot = tk2dEasing.Ease(0, 360, t/duration);
			flash.cachedTransform.rotation = Quaternion.Lerp(Quaternion.Euler(Vector3.zero), Quaternion.Euler(new Vector3(0,0,rot)), 1);
			yield return 0;
		}
		
		// Swaps the sprite and clears the orb's particles, so only the sprite remains for the
		// fly-in.
		blueOrb.cachedSprite.spriteId = blueOrb.cachedOrbFlashID;
		blueOrb.cachedParticleSystem.Stop();
		blueOrb.cachedParticleSystem.enableEmission = false;
		blueOrb.cachedParticleSystemRenderer.enabled = false;
		blueOrb.cachedParticleSystem.Clear();
		
		if(!blueOrb.isCheeseMaze)
		{
			// Regrows the orb from zero to full scale over 0.2 s.
			t = 0;
			duration = 0.2f;
			while(t < duration)
			{
				t += Time.deltaTime;
				if(t > duration)
				{
					t = duration;
				}
				
				float val = tk2dEasing.Ease(EasingType.Quadratic, EasingDirection.Out, 0, 1, t/duration);
				blueOrb.cachedTransform.localScale = new Vector3(val, val, val);
				yield return 0;
			}
			
			// Moves the orb onto the HUD's layer and parents it under this transform at z -1. It
			// then renders with the HUD and in front of it, and the positions below are in this
			// transform's local space.
			blueOrb.gameObject.layer = gameObject.layer;
			blueOrb.cachedTransform.parent = cachedTransform;
			blueOrb.cachedTransform.localPosition = new Vector3(blueOrb.cachedTransform.localPosition.x, blueOrb.cachedTransform.localPosition.y, -1);
			
			Vector2 startPoint = new Vector2(blueOrb.cachedTransform.localPosition.x, blueOrb.cachedTransform.localPosition.y);
			
			Vector3 transformedPoint = cachedTransform.InverseTransformPoint(cachedScoreNum.cachedTransform.position);
			
			// The path overshoots the counter first. endPoint1 is 500 units right of the counter's
			// origin and endPoint2 is the counter's right edge, both at half the counter's height.
			Vector2 endPoint1 = new Vector2(transformedPoint.x+500, transformedPoint.y + cachedScoreNum.size.y/2);
			Vector2 endPoint2 = new Vector2(transformedPoint.x + cachedScoreNum.size.x , transformedPoint.y + cachedScoreNum.size.y/2);
			
			blueOrb.cachedTrailParticleSystem.Play();
			blueOrb.cachedTrailParticleSystem.enableEmission = true;
			blueOrb.cachedTrailParticleSystemRenderer.enabled = true;
			
			t = 0;
			duration = 0.35f;
			while( t < duration)
			{
				t += Time.deltaTime;
				if(t > duration)
				{
					t = duration;
				}
				
				// x reaches endPoint1 within this 0.35 s phase. y and the 1440-degree spin are
				// spread over 0.6 s, which covers both phases. At the end of this phase they are
				// 0.35/0.6 ≈ 58% done, and the next phase resumes from that fraction.
				float rot = tk2dEasing.Ease(EasingType.Quadratic, EasingDirection.Out, 0,1440,t/(duration+0.25f));
				blueOrb.cachedTransform.localPosition = new Vector3(tk2dEasing.Ease(EasingType.Quadratic, EasingDirection.Out, startPoint.x, endPoint1.x,t/duration), 
					tk2dEasing.Ease(EasingType.Quadratic, EasingDirection.Out, startPoint.y, endPoint2.y,t/(duration+0.25f)), blueOrb.cachedTransform.localPosition.z);
				blueOrb.cachedTransform.rotation = Quaternion.Lerp(Quaternion.Euler(Vector3.zero), Quaternion.Euler(new Vector3(0,0,rot)), 1);
				yield return 0;
			}
			
			t = 0;
			duration = 0.25f;
			while( t < duration)
			{
				t += Time.deltaTime;
				if(t > duration)
				{
					t = duration;
				}
				
				float val = tk2dEasing.Ease(EasingType.Quadratic, EasingDirection.In, 1,0,t/duration);
				// (t + 0.35) / 0.6 continues y and the spin from where the first phase stopped and
				// reaches 1 at t = 0.25. Meanwhile x eases back left to the counter's edge and the
				// orb shrinks to nothing.
				float rot = tk2dEasing.Ease(EasingType.Quadratic, EasingDirection.Out, 0,1440,(t+0.35f)/(duration+0.35f));
				blueOrb.cachedTransform.localScale = new Vector3(val,val,val);
				blueOrb.cachedTransform.localPosition = new Vector3(tk2dEasing.Ease(EasingType.Quadratic, EasingDirection.In, endPoint1.x, endPoint2.x,t/duration), 
					tk2dEasing.Ease(EasingType.Quadratic, EasingDirection.Out, startPoint.y, endPoint2.y,(t+0.35f)/(duration+0.35f)), blueOrb.cachedTransform.localPosition.z);
				
				blueOrb.cachedTransform.rotation = Quaternion.Lerp(Quaternion.Euler(Vector3.zero), Quaternion.Euler(new Vector3(0,0,rot)), 1);
				yield return 0;
			}
			
			blueOrb.cachedSprite.cachedRenderer.enabled = false;
			blueOrb.cachedTrailParticleSystem.enableEmission = false;
			blueOrb.cachedTrailParticleSystem.Stop();
			
			// The counter changes only now, when the orb arrives, so the number jumps in step with
			// the visuals.
			int currScore = 0;
			if(int.TryParse(cachedScoreNum.text,out currScore))
			{
				cachedScoreNum.text = "" + (currScore + s_ScoreForBlueOrb);				
				cachedScoreNum.Commit();
				if(SoundManager.Current)
				{
					SoundManager.Current.PlaySound(cachedSoundBox.GetSoundForKey("PointsIncreased"));
				}
			}
			
			// Shown once per run of the program, guarded by a static flag, when the displayed
			// total reaches 14000. If the counter text did not parse, currScore is 0 and only 1000
			// is compared.
			if(!ShownMessage.s_ShownMessageForPerson && currScore + s_ScoreForBlueOrb >= 14000 )
			{
				ShownMessage.s_ShownMessageForPerson = true;
				cachedInfoOrbPopUp.AddMessage("Well done for reaching 14,000 kWh - in a nuclear power plant, this can provide electricity for a person for a whole year! ");
				cachedInfoOrbPopUp.enabled = true;
			}
			
			// The battery gains 1000/14000 ≈ 0.071 per orb, capped at 1; for example 0.95 becomes
			// 1.0 rather than about 1.021.
			if(m_BatteryPercentage < 1.0f)
			{
				m_BatteryPercentage = Mathf.Min(m_BatteryPercentage + s_ScoreForBlueOrb/s_MaxBatteryGradientOrbScore, 1.0f);
			}
			
			// Started separately, so the bar animation runs alongside the counter pulse that
			// follows.
			StartCoroutine(coSetHealthTo(m_BatteryPercentage));
			
			t = 0;
			duration = 0.3f;
			// The counter grows to 1.1 times its size and shrinks back, 0.3 s each way.
			while(t < duration)
			{
				t += Time.deltaTime;
				if(t > duration)
				{
					t = duration;
				}
				
				float val = tk2dEasing.Ease(EasingType.Quadratic, EasingDirection.Out, 1, 1.1f, t/duration);
				cachedScoreNum.cachedTransform.localScale = new Vector3(val, val, val);
				yield return 0;
			}
			
			t = 0;
			duration = 0.3f;
			while(t < duration)
			{
				t += Time.deltaTime;
				if(t > duration)
				{
					t = duration;
				}
				
				float val = tk2dEasing.Ease(EasingType.Quadratic, EasingDirection.In, 1.1f, 1, t/duration);
				cachedScoreNum.cachedTransform.localScale = new Vector3(val, val, val);
				yield return 0;
			}
		}
		else
		{
			// Cheese-maze orbs skip the fly-in, the battery refill and the 14000-point message.
			// Only the counter and the sound change.
			int currScore = 0;
			if(int.TryParse(cachedScoreNum.text,out currScore))
			{
				cachedScoreNum.text = "" + (currScore + s_ScoreForBlueOrb);				
				cachedScoreNum.Commit();
				if(SoundManager.Current)
				{
					SoundManager.Current.PlaySound(cachedSoundBox.GetSoundForKey("PointsIncreased"));
				}
			}
		}
		
		
		Destroy(blueOrb.cachedGameObject);
	}
	
	/// <summary>
	/// Eases the battery bar to newPercentage over 0.25 s with a green glow flash. Values above 1
	/// are clamped to 1, and lower values are used as given. It never writes m_BatteryPercentage,
	/// so callers set that first.
	/// </summary>
	public IEnumerator coSetHealthTo(float newPercentage)
	{
		if(newPercentage > 1)
		{
			newPercentage = 1;
		}

		cachedBatteryGlow.spriteId = cachedBatteryGlow.GetSpriteIdByName("Battery-Green-Glow");
		cachedBatteryGlow.color = new Color(cachedBatteryGlow.color.r, cachedBatteryGlow.color.g, cachedBatteryGlow.color.b, 0);
		cachedBatteryGlow.cachedRenderer.enabled = true;
		
		float oldYScale = cachedBatteryGradient.cachedTransform.localScale.y;
		float newYScale = newPercentage * s_MaxBatteryGradientYScale;
		float t = 0;
		float duration = 0.25f;
		while(t < duration)
		{
			t += Time.deltaTime;
			if(t > duration)
			{
				t = duration;
			}
			
			cachedBatteryGradient.cachedTransform.localScale = new Vector3(cachedBatteryGradient.cachedTransform.localScale.x, tk2dEasing.Ease(oldYScale, newYScale, t/duration),cachedBatteryGradient.cachedTransform.localScale.z);
			if(t < duration/2)
			{
				cachedBatteryGlow.color = new Color(cachedBatteryGlow.color.r, cachedBatteryGlow.color.g, cachedBatteryGlow.color.b, tk2dEasing.Ease(0,1,t/(duration/2)));
			}
			else
			{
				cachedBatteryGlow.color = new Color(cachedBatteryGlow.color.r, cachedBatteryGlow.color.g, cachedBatteryGlow.color.b, tk2dEasing.Ease(1,0,(t - duration/2)/(duration/2)));
			}
			
			yield return 0;
		}

		cachedBatteryGlow.color = new Color(cachedBatteryGlow.color.r, cachedBatteryGlow.color.g, cachedBatteryGlow.color.b, 0);
		cachedBatteryGlow.cachedRenderer.enabled = false;
	}
	
	/// <summary>
	/// Marks the orb's slot as collected. The orb's sprite then flies in world space onto its HUD
	/// slot over 0.45 s while it and its particles shrink. Finally a 0.8 s reveal plays on the
	/// slot, and the orb's info text appears if there is any.
	/// </summary>
	public IEnumerator coCollectedGreenOrb(Orb greenOrb)
	{
		if(SoundManager.Current)
		{
			SoundManager.Current.PlaySound(cachedSoundBox.GetSoundForKey("GreenOrbCollected"));
		}
		
		greenOrb.gameObject.layer = gameObject.layer;
		
		// Pulls the sprite to just in front of the HUD's z for the flight; it is restored to oldZ
		// once hidden.
		float oldZ = greenOrb.cachedSprite.cachedTransform.position.z;
		greenOrb.cachedSprite.cachedTransform.position = new Vector3(greenOrb.cachedSprite.cachedTransform.position.x, greenOrb.cachedSprite.cachedTransform.position.y, cachedTransform.position.z-1);
		Vector2 startPoint = new Vector2(greenOrb.cachedSprite.cachedTransform.position.x, greenOrb.cachedSprite.cachedTransform.position.y);
		
		// positionID is 1-based: the collected flags are indexed from 0, while OrbForIndex takes
		// the 1-based id. guiOrb[0] is the flight target, [1] spins and flashes, and [2] bounces
		// in and stays.
		cachedInfoOrbManager.orbCollected[greenOrb.positionID-1] = true;
		tk2dSprite[] guiOrb = cachedInfoOrbManager.OrbForIndex(greenOrb.positionID);
		
		Vector2 endPoint = new Vector2(guiOrb[0].cachedTransform.position.x, guiOrb[0].cachedTransform.position.y);
		
		int particleCount = greenOrb.cachedParticleSystem.particleCount * 2;
		ParticleSystem.Particle[] particles = new ParticleSystem.Particle[particleCount];
		greenOrb.cachedParticleSystem.GetParticles(particles);
		
		float t = 0;
		float duration = 0.45f;
		while( t < duration)
		{
			t += Time.deltaTime;
			if(t > duration)
			{
				t = duration;
			}

			float val = tk2dEasing.Ease(EasingType.Quadratic, EasingDirection.Out, 1, 0, t/duration);
			
			greenOrb.cachedSprite.cachedTransform.position = new Vector3(tk2dEasing.Ease(EasingType.Quadratic, EasingDirection.Out, startPoint.x, endPoint.x,t/duration), 
				tk2dEasing.Ease(EasingType.Quadratic, EasingDirection.Out, startPoint.y, endPoint.y,t/duration), greenOrb.cachedSprite.cachedTransform.position.z);
			
			greenOrb.cachedSprite.cachedTransform.localScale = new Vector3(val,val,val);
			
			for(int i = 0; i < particles.Length; i++)
			{
				particles[i].position = new Vector3(particles[i].position.x * (val), particles[i].position.y * (val), particles[i].position.z);
				particles[i].size = particles[i].size * (val);
			}
			
			greenOrb.cachedParticleSystem.SetParticles(particles, particleCount);
			yield return 0;
		}

		greenOrb.cachedSprite.cachedRenderer.enabled = false;
		greenOrb.cachedParticleSystem.enableEmission = false;
		greenOrb.cachedParticleSystemRenderer.enabled = false;

		greenOrb.cachedSprite.cachedTransform.position = new Vector3(greenOrb.cachedSprite.cachedTransform.position.x, greenOrb.cachedSprite.cachedTransform.position.y, oldZ);

		guiOrb[1].cachedTransform.localScale = Vector3.zero;
		guiOrb[2].cachedTransform.localScale = Vector3.zero;
		guiOrb[1].cachedRenderer.enabled = true;
		guiOrb[2].cachedRenderer.enabled = true;
		
		if(SoundManager.Current)
		{
			SoundManager.Current.PlaySound(cachedSoundBox.GetSoundForKey("GreenOrbTopSpin"));
		}
		
		// An empty info string means no popup.
		if(greenOrb.orbInfo.Length > 0)
		{
			cachedInfoOrbPopUp.AddMessage(greenOrb.orbInfo);
			cachedInfoOrbPopUp.enabled = true;
		}
		
		t = 0;
		duration = 0.8f;
		while(t < duration)
		{
			t += Time.deltaTime;
			if(t > duration)
			{
				t = duration;
			}
			
			// Branch order matters. After 0.6 s the flash is forced to zero first, and between 0.2
			// and 0.4 s no branch runs, so the flash holds at full size.
			if(t > 0.6f)
			{
				guiOrb[1].cachedTransform.localScale = Vector3.zero;
			}
			else if(t < 0.2f)
			{
				float val = tk2dEasing.Ease(EasingType.Quadratic, EasingDirection.Out, 0, 1, t/0.2f);
				guiOrb[1].cachedTransform.localScale = new Vector3(val, val, val);
			}
			else if(t > 0.4f)
			{
				float val = tk2dEasing.Ease(EasingType.Quadratic, EasingDirection.In, 1, 0, (t-0.4f)/0.2f);
				guiOrb[1].cachedTransform.localScale = new Vector3(val, val, val);
			}
			
			float rot = tk2dEasing.Ease(0, 360, t/duration);
			guiOrb[1].cachedTransform.rotation = Quaternion.Lerp(Quaternion.Euler(Vector3.zero), Quaternion.Euler(new Vector3(0,0,rot)), 1);
			// The slot's sprite grows from 0 to 1 with a bounce over the full 0.8 s.
			float endVal = tk2dEasing.Ease(EasingType.Bounce, EasingDirection.Out, 0,1,t/duration);
			guiOrb[2].cachedTransform.localScale = new Vector3(endVal,endVal,endVal);
			yield return 0;
		}
		
		guiOrb[1].cachedRenderer.enabled = false;

		Destroy(greenOrb.cachedGameObject);
	}
	
	/// <summary>
	/// Freezes play and shows a yes/no prompt naming the minigame. The portal is remembered for
	/// PortalYesPressed or PortalNoPressed.
	/// </summary>
	public void PlayPortal(string portalName, Portal portal)
	{
		m_PortalHit = portal;
		cachedRichie.Pause();
		cachedJumpButton.enabled = false;
		cachedLeftButton.enabled = false;
		cachedRightButton.enabled = false;
		cachedPauseButton.enabled = false;

		cachedPortalMenu[4].cachedText.text = "Would you like to play the\n'" + portalName + "' minigame?";
		cachedPortalMenu[4].cachedText.Commit();

		tk2dSlicedSprite bgBox = (tk2dSlicedSprite)cachedPortalMenu[0].cachedSprite;
		// The box width follows the text: half the text width plus 100. For example, text 600 wide
		// gives a box 400 wide placed at x = -400.
		bgBox.dimensions = new Vector2(cachedPortalMenu[4].cachedText.size.x/2 + 100, bgBox.dimensions.y);
		bgBox.cachedTransform.localPosition = new Vector3(-bgBox.dimensions.x, bgBox.cachedTransform.localPosition.y, bgBox.cachedTransform.localPosition.z);

		foreach(tk2dGuiElement guiE in cachedPortalMenu)
		{
			if(guiE.cachedRenderer != null)
			{
				guiE.cachedRenderer.enabled = true;
			}
			if(guiE.cachedButton != null)
			{
				guiE.cachedButton.enabled = true;
			}
		}
	}
	
	/// <summary>
	/// Reverses PlayPortal: it restores control, hides the prompt and resets the portal remembered
	/// in m_PortalHit, which must still be set.
	/// </summary>
	public void PortalNoPressed()
	{
		cachedRichie.Resume();
		cachedJumpButton.enabled = true;
		cachedLeftButton.enabled = true;
		cachedRightButton.enabled = true;
		cachedPauseButton.enabled = true;
		
		foreach(tk2dGuiElement guiE in cachedPortalMenu)
		{
			if(guiE.cachedRenderer != null)
			{
				guiE.cachedRenderer.enabled = false;
			}
			if(guiE.cachedButton != null)
			{
				guiE.cachedButton.enabled = false;
			}
		}
		
		m_PortalHit.ResetPortal();
		m_PortalHit = null;
	}
	
	/// <summary>
	/// Only the prompt's buttons are disabled; the prompt stays visible while the portal's own
	/// coroutine loads the minigame. Clearing m_PortalHit makes further presses do nothing.
	/// </summary>
	public void PortalYesPressed()
	{
		if(m_PortalHit)
		{
			foreach(tk2dGuiElement guiE in cachedPortalMenu)
			{
				if(guiE.cachedButton != null)
				{
					guiE.cachedButton.enabled = false;
				}
			}
			m_PortalHit.StartCoroutine(m_PortalHit.coLoadMiniGame());
			m_PortalHit = null;
		}
	}
	
	/// <summary>
	/// Ends a main level. It stops play, saves the better of the displayed and stored scores with
	/// the merged orb flags, then picks and unlocks the next level or marks the final one complete.
	/// Last, it shows the menu with this scene's score and a row of orb icons.
	/// </summary>
	public void ShowWellDone()
	{
		cachedRichie.Pause();
		cachedJumpButton.enabled = false;
		cachedLeftButton.enabled = false;
		cachedRightButton.enabled = false;
		cachedPauseButton.enabled = false;
		
		int currScore = 0;
		// The value saved is the on-screen total, which is 0 if the text does not parse. The menu
		// itself shows scoreForCurrentScene.
		int.TryParse(cachedScoreNum.text,out currScore);
		
		int highScore = 0;
		SaveLevelData saveLevelData = SavedGameManager.Inst.currentSave.GetDataForLevel(level);
		if(saveLevelData != null)
		{
			highScore = saveLevelData.levelScore;
		}
		
		bool[] orbsFound = (bool[])cachedInfoOrbManager.orbCollected.Clone();
		for(int i = 0; saveLevelData != null && i < orbsFound.Length && i < saveLevelData.orbsCollected.Length; i++) { orbsFound[i] |= saveLevelData.orbsCollected[i]; }	// orbs found in an earlier play stay found
		SavedGameManager.Inst.currentSave.SetDataForLevel(level, Mathf.Max(currScore, highScore), orbsFound, true);	// a lower score keeps the best

		// GetNextLevelAndUnlock is called only for levels other than the final one. The final
		// level gets FinalLevelComplete instead, which greys out Continue below.
		if(level != SaveGame.s_FinalLevel)
		{
			m_NextLevel = SavedGameManager.Inst.currentSave.GetNextLevelAndUnlock(level);
		}
		else
		{
			m_NextLevel = Level.FinalLevelComplete;
		}
		
		// Index 14 of cachedWellDoneMenu is the score number text.
		cachedWellDoneMenu[14].cachedText.text = "" + scoreForCurrentScene;
		cachedWellDoneMenu[14].cachedText.Commit();
		
		foreach(tk2dGuiElement guiE in cachedWellDoneMenu)
		{
			if(guiE.cachedRenderer != null)
			{
				guiE.cachedRenderer.enabled = true;
			}
			if(guiE.cachedButton != null)
			{
				guiE.cachedButton.enabled = true;
			}
		}

		// On the final level, Continue (element 3, with its text at 4) is greyed and every menu
		// button is blocked. The overlay's own button then starts coShowFinalLevelInfo through
		// RemoveFinalLevelInfo.
		if(m_NextLevel == Level.FinalLevelComplete)
		{
			cachedWellDoneMenu[3].cachedButton.enabled = false;
			cachedWellDoneMenu[3].cachedSprite.color = new Color(0.5f,0.5f,0.5f,0.75f);
			cachedWellDoneMenu[4].cachedText.color = new Color(0.5f,0.5f,0.5f,0.75f);
			cachedWellDoneMenu[4].cachedText.Commit();

			foreach(tk2dGuiElement guiE in cachedWellDoneMenu)
			{
				if(guiE.cachedButton != null)
				{
					guiE.cachedButton.enabled = false;
				}
			}

			foreach(tk2dGuiElement guiE in cachedFinalLevelInfo)
			{
				if(guiE.cachedRenderer != null)
				{
					guiE.cachedRenderer.enabled = true;
				}
				if(guiE.cachedButton != null)
				{
					guiE.cachedButton.enabled = true;
					guiE.cachedButton.ButtonPressedEvent += RemoveFinalLevelInfo;
				}
			}
		}
		
		// Element Length-3 is the HighScore badge. It is hidden only when the stored best is
		// greater than this run's total, so an equal score still shows it.
		if(highScore > currScore)
		{
			cachedWellDoneMenu[cachedWellDoneMenu.Length-3].cachedRenderer.enabled = false;
		}
		
		// The last element is a template orb icon. It stays hidden, and one clone is made per HUD
		// orb slot, copying that slot's local position and scale under the template's parent.
		GameObject orbPrefab = cachedWellDoneMenu[cachedWellDoneMenu.Length-1].gameObject;
		tk2dGuiElement orbPrefabGui = orbPrefab.GetComponent<tk2dGuiElement>();
		orbPrefabGui.cachedRenderer.enabled = false;
		
		for(int i = 0; i < cachedInfoOrbManager.orbCollected.Length; i++)
		{
			GameObject newOrb = Instantiate(orbPrefab) as GameObject;
			tk2dGuiElement newOrbGui = newOrb.GetComponent<tk2dGuiElement>();

			tk2dSprite cachedOrbSprite = cachedInfoOrbManager.OrbForIndex(i+1)[0];

			newOrb.name = cachedOrbSprite.name;
			
			newOrbGui.cachedTransform.parent = orbPrefabGui.cachedTransform.parent;
			
			newOrbGui.cachedTransform.localPosition = cachedOrbSprite.cachedTransform.localPosition;
			newOrbGui.cachedTransform.localScale = cachedOrbSprite.cachedTransform.localScale;

			newOrbGui.cachedRenderer.enabled = true;
			
			// Only this run's flags decide the collected marker, not the merged flags that were
			// saved.
			if(cachedInfoOrbManager.orbCollected[i])
			{
				newOrbGui.cachedTransform.FindChild("OrbCollected").renderer.enabled = true;
			}
		}
	}
	
	/// <summary>
	/// Button handler for the final-level overlay. The overlay is removed later by the coroutine,
	/// not here.
	/// </summary>
	private void RemoveFinalLevelInfo(tk2dButton sender)
	{
		StartCoroutine(coShowFinalLevelInfo());
	}
	
	/// <summary>
	/// Waits 5 s, hides the overlay and re-enables the menu's buttons. It then turns Continue
	/// (element 3) back off, since there is no next level.
	/// </summary>
	private IEnumerator coShowFinalLevelInfo()
	{
		yield return new WaitForSeconds(5);
		foreach(tk2dGuiElement guiE in cachedFinalLevelInfo)
		{
			if(guiE.cachedRenderer != null)
			{
				guiE.cachedRenderer.enabled = false;
			}
			if(guiE.cachedButton != null)
			{
				guiE.cachedButton.enabled = false;
			}
		}

		foreach(tk2dGuiElement guiE in cachedWellDoneMenu)
		{
			if(guiE.cachedButton != null)
			{
				guiE.cachedButton.enabled = true;
			}
		}
		
		cachedWellDoneMenu[3].cachedButton.enabled = false;
	}
	
	/// <summary>
	/// Same display steps as ShowWellDone but with no saving. Element 8 is the score number, and
	/// the last element is the orb icon template cloned per slot.
	/// </summary>
	public void ShowGameOver()
	{
		cachedRichie.Pause();
		cachedJumpButton.enabled = false;
		cachedLeftButton.enabled = false;
		cachedRightButton.enabled = false;
		cachedPauseButton.enabled = false;
		
		cachedGameOverMenu[8].cachedText.text = "" + scoreForCurrentScene;
		cachedGameOverMenu[8].cachedText.Commit();
		
		foreach(tk2dGuiElement guiE in cachedGameOverMenu)
		{
			if(guiE.cachedRenderer != null)
			{
				guiE.cachedRenderer.enabled = true;
			}
			if(guiE.cachedButton != null)
			{
				guiE.cachedButton.enabled = true;
			}
		}
		
		
		
		GameObject orbPrefab = cachedGameOverMenu[cachedGameOverMenu.Length-1].gameObject;
		tk2dGuiElement orbPrefabGui = orbPrefab.GetComponent<tk2dGuiElement>();
		orbPrefabGui.cachedRenderer.enabled = false;
		
		for(int i = 0; i < cachedInfoOrbManager.orbCollected.Length; i++)
		{
			GameObject newOrb = Instantiate(orbPrefab) as GameObject;
			tk2dGuiElement newOrbGui = newOrb.GetComponent<tk2dGuiElement>();

			tk2dSprite cachedOrbSprite = cachedInfoOrbManager.OrbForIndex(i+1)[0];

			newOrb.name = cachedOrbSprite.name;
			
			newOrbGui.cachedTransform.parent = orbPrefabGui.cachedTransform.parent;
			
			newOrbGui.cachedTransform.localPosition = cachedOrbSprite.cachedTransform.localPosition;
			newOrbGui.cachedTransform.localScale = cachedOrbSprite.cachedTransform.localScale;
			
			newOrbGui.cachedRenderer.enabled = true;
			
			if(cachedInfoOrbManager.orbCollected[i])
			{
				newOrbGui.cachedTransform.FindChild("OrbCollected").renderer.enabled = true;
			}
		}
	}

	/// <summary>
	/// The null checks matter because the cached button properties return null when their object is
	/// missing from this HUD. Only renderers are turned on, since the resume overlay's elements are
	/// toggled here without their buttons.
	/// </summary>
	public void ShowResume()
	{
		if(cachedJumpButton)
		{
			cachedJumpButton.enabled = false;
		}
		if(cachedLeftButton)
		{
			cachedLeftButton.enabled = false;
		}
		if(cachedRightButton)
		{
			cachedRightButton.enabled = false;
		}
		if(cachedPauseButton)
		{
			cachedPauseButton.enabled = false;
		}

		foreach(tk2dGuiElement guiE in cachedResumeMinigame)
		{
			if(guiE.cachedRenderer != null)
			{
				guiE.cachedRenderer.enabled = true;
			}
		}
	}

	/// <summary>
	/// Undoes ShowResume: hides the overlay and gives back the move, jump and pause buttons.
	/// </summary>
	public void HideResume()
	{
		foreach(tk2dGuiElement guiE in cachedResumeMinigame)
		{
			if(guiE.cachedRenderer != null)
			{
				guiE.cachedRenderer.enabled = false;
			}
		}
		
		if(cachedJumpButton)
		{
			cachedJumpButton.enabled = true;
		}
		if(cachedLeftButton)
		{
			cachedLeftButton.enabled = true;
		}
		if(cachedRightButton)
		{
			cachedRightButton.enabled = true;
		}
		if(cachedPauseButton)
		{
			cachedPauseButton.enabled = true;
		}
	}

	public void ShowWellDoneMiniGame()
	{
		StartCoroutine(coShowWellDoneMiniGame());
	}
	
	/// <summary>
	/// Waits two frames before freezing play and showing the minigame result. The score shown at
	/// element 8 is the carried-in score plus this minigame's points.
	/// </summary>
	private IEnumerator coShowWellDoneMiniGame()
	{
		yield return 0;
		yield return 0;
		
		isPaused = true;
		if(cachedRichie)
		{
			cachedRichie.Pause();
		}
		if(cachedJumpButton)
		{
			cachedJumpButton.enabled = false;
		}
		if(cachedLeftButton)
		{
			cachedLeftButton.enabled = false;
		}
		if(cachedRightButton)
		{
			cachedRightButton.enabled = false;
		}
		if(cachedPauseButton)
		{
			cachedPauseButton.enabled = false;
		}
		
		cachedMinigameWellDoneMenu[8].cachedText.text = "" + (preSceneScore + scoreForCurrentScene);
		cachedMinigameWellDoneMenu[8].cachedText.Commit();
		
		foreach(tk2dGuiElement guiE in cachedMinigameWellDoneMenu)
		{
			if(guiE.cachedRenderer != null)
			{
				guiE.cachedRenderer.enabled = true;
			}
			if(guiE.cachedButton != null)
			{
				guiE.cachedButton.enabled = true;
			}
		}
	}
	
	/// <summary>
	/// Drops the minigame's points from view: both the counter and the menu show only
	/// preSceneScore.
	/// </summary>
	public void ShowGameOverMiniGame()
	{
		isPaused = true;
		if(cachedRichie)
		{
			cachedRichie.Pause();
		}
		if(cachedJumpButton)
		{
			cachedJumpButton.enabled = false;
		}
		if(cachedLeftButton)
		{
			cachedLeftButton.enabled = false;
		}
		if(cachedRightButton)
		{
			cachedRightButton.enabled = false;
		}
		if(cachedPauseButton)
		{
			cachedPauseButton.enabled = false;
		}
		
		cachedScoreNum.text = "" + preSceneScore;				
		cachedScoreNum.Commit();

		cachedMinigameGameOverMenu[8].cachedText.text = "" + preSceneScore;
		cachedMinigameGameOverMenu[8].cachedText.Commit();
		
		foreach(tk2dGuiElement guiE in cachedMinigameGameOverMenu)
		{
			if(guiE.cachedRenderer != null)
			{
				guiE.cachedRenderer.enabled = true;
			}
			if(guiE.cachedButton != null)
			{
				guiE.cachedButton.enabled = true;
			}
		}
	}
	
	/// <summary>
	/// Sets isPaused and stops the smoke emitter in underground levels. It then freezes play and
	/// shows every pause-menu element, including the fade backdrop (0) and the sound toggle (1).
	/// </summary>
	public void PausePressed()
	{
		isPaused = true;
		if(isUnderground)
		{
			smokeParticleEmitter.enabled = false;
		}
		if(cachedRichie)
		{
			cachedRichie.Pause();
		}
		if(cachedJumpButton)
		{
			cachedJumpButton.enabled = false;
		}
		if(cachedLeftButton)
		{
			cachedLeftButton.enabled = false;
		}
		if(cachedRightButton)
		{
			cachedRightButton.enabled = false;
		}
		if(cachedPauseButton)
		{
			cachedPauseButton.enabled = false;
		}
		
		foreach(tk2dGuiElement guiE in cachedPauseMenu)
		{
			if(guiE.cachedRenderer != null)
			{
				guiE.cachedRenderer.enabled = true;
			}
			if(guiE.cachedButton != null)
			{
				guiE.cachedButton.enabled = true;
			}
		}
	}

	/// <summary>
	/// A lighter pause that leaves isPaused untouched and shows only the fade backdrop (element 0).
	/// It goes through the component's renderer rather than cachedRenderer.
	/// </summary>
	public void PausePressedInfoOrbs()
	{
		if(cachedRichie)
		{
			cachedRichie.Pause();
		}
		if(cachedJumpButton)
		{
			cachedJumpButton.enabled = false;
		}
		if(cachedLeftButton)
		{
			cachedLeftButton.enabled = false;
		}
		if(cachedRightButton)
		{
			cachedRightButton.enabled = false;
		}
		if(cachedPauseButton)
		{
			cachedPauseButton.enabled = false;
		}
		cachedPauseMenu[0].renderer.enabled = true;
	}

	/// <summary>
	/// Undoes PausePressedInfoOrbs: hides the backdrop and restores control. isPaused and the smoke
	/// emitter are left as they are.
	/// </summary>
	public void ResumePressedInfoOrbs()
	{
		cachedPauseMenu[0].renderer.enabled = false;
		if(cachedRichie)
		{
			cachedRichie.Resume();
		}
		if(cachedJumpButton)
		{
			cachedJumpButton.enabled = true;
		}
		if(cachedLeftButton)
		{
			cachedLeftButton.enabled = true;
		}
		if(cachedRightButton)
		{
			cachedRightButton.enabled = true;
		}
		if(cachedPauseButton)
		{
			cachedPauseButton.enabled = true;
		}
	}
	
	/// <summary>
	/// The full reverse of PausePressed, including restarting the smoke emitter underground and
	/// hiding every pause-menu element.
	/// </summary>
	public void ResumePressed()
	{
		isPaused = false;
		if(isUnderground)
		{
			smokeParticleEmitter.enabled = true;
		}
		if(cachedRichie)
		{
			cachedRichie.Resume();
		}
		if(cachedJumpButton)
		{
			cachedJumpButton.enabled = true;
		}
		if(cachedLeftButton)
		{
			cachedLeftButton.enabled = true;
		}
		if(cachedRightButton)
		{
			cachedRightButton.enabled = true;
		}
		if(cachedPauseButton)
		{
			cachedPauseButton.enabled = true;
		}
		
		foreach(tk2dGuiElement guiE in cachedPauseMenu)
		{
			if(guiE.cachedRenderer != null)
			{
				guiE.cachedRenderer.enabled = false;
			}
			if(guiE.cachedButton != null)
			{
				guiE.cachedButton.enabled = false;
			}
		}
	}

	/// <summary>
	/// Opens the name entry over the well-done menu and blocks that menu's buttons. The prompt
	/// text, its y of 320 and the Cancel button's x of 0 are reset here because Success and Error
	/// move and relabel them.
	/// </summary>
	private void SubmitPressed(tk2dButton sender)
	{
		if(m_AlreadySubmittedScore)
		{
			return;
		}
		cachedEnterNameMenu[1].cachedText.text = "Enter your name (Max 4 characters)";
		cachedEnterNameMenu[1].cachedText.Commit();
		cachedEnterNameMenu[1].cachedTransform.localPosition = new Vector3(cachedEnterNameMenu[1].cachedTransform.localPosition.x, 320, cachedEnterNameMenu[1].cachedTransform.localPosition.z);
		cachedEnterNameMenu[6].cachedTransform.localPosition = new Vector3(0, cachedEnterNameMenu[6].cachedTransform.localPosition.y, cachedEnterNameMenu[6].cachedTransform.localPosition.z);
		cachedEnterNameMenu[7].cachedText.text = "Cancel";
		cachedEnterNameMenu[7].cachedText.Commit();
		
		foreach(tk2dGuiElement guiE in cachedWellDoneMenu)
		{
			if(guiE.cachedButton != null)
			{
				guiE.cachedButton.enabled = false;
			}
		}
		
		foreach(tk2dGuiElement guiE in cachedEnterNameMenu)
		{
			if(guiE.cachedRenderer != null)
			{
				guiE.cachedRenderer.enabled = true;
			}
			if(guiE.cachedButton != null)
			{
				guiE.cachedButton.enabled = true;
			}
		}
	}
	
	/// <summary>
	/// Ignores an empty name. Otherwise it hides the form but keeps the backdrop, message and box
	/// up with a waiting message. Leaderboard.PostScore reports back through Success or Error. The
	/// well-done buttons stay blocked until EnterNameCancelPressed runs.
	/// </summary>
	private void EnterNameAcceptPressed(tk2dButton sender)
	{
		if(cachedEnterNameMenu[3].cachedText.text.Length == 0)
		{
			return;
		}
		
		foreach(tk2dGuiElement guiE in cachedEnterNameMenu)
		{
			if(guiE.cachedRenderer != null)
			{
				guiE.cachedRenderer.enabled = false;
			}
			if(guiE.cachedButton != null)
			{
				guiE.cachedButton.enabled = false;
			}
		}

		cachedEnterNameMenu[0].cachedRenderer.enabled = true;
		cachedEnterNameMenu[1].cachedText.text = "Submitting score, please wait...";
		cachedEnterNameMenu[1].cachedText.Commit();
		cachedEnterNameMenu[1].cachedTransform.localPosition = new Vector3(cachedEnterNameMenu[1].cachedTransform.localPosition.x, 240, cachedEnterNameMenu[1].cachedTransform.localPosition.z);
		cachedEnterNameMenu[1].cachedRenderer.enabled = true;
		cachedEnterNameMenu[2].cachedRenderer.enabled = true;

		Leaderboard.PostScore(cachedEnterNameMenu[3].cachedText.text, scoreForCurrentScene, Success, Error);
	}

	/// <summary>
	/// Shows the result and moves the Cancel button to x -275, relabelled Close, as the only active
	/// control. It then sets the flag that blocks a second submit.
	/// </summary>
	private void Success(LeaderboardScore[] data)
	{
		cachedEnterNameMenu[0].cachedRenderer.enabled = true;
		cachedEnterNameMenu[1].cachedText.text = "Score submitted.";
		cachedEnterNameMenu[1].cachedText.Commit();
		cachedEnterNameMenu[1].cachedTransform.localPosition = new Vector3(cachedEnterNameMenu[1].cachedTransform.localPosition.x, 240, cachedEnterNameMenu[1].cachedTransform.localPosition.z);
		cachedEnterNameMenu[1].cachedRenderer.enabled = true;
		cachedEnterNameMenu[2].cachedRenderer.enabled = true;

		cachedEnterNameMenu[6].cachedTransform.localPosition = new Vector3(-275, cachedEnterNameMenu[6].cachedTransform.localPosition.y, cachedEnterNameMenu[6].cachedTransform.localPosition.z);
		cachedEnterNameMenu[7].cachedText.text = "Close";
		cachedEnterNameMenu[7].cachedText.Commit();

		cachedEnterNameMenu[6].cachedButton.enabled = true;
		cachedEnterNameMenu[6].cachedRenderer.enabled = true;
		cachedEnterNameMenu[7].cachedRenderer.enabled = true;

		m_AlreadySubmittedScore = true;
	}

	/// <summary>
	/// Uses the same layout as Success but leaves m_AlreadySubmittedScore false, so the score can
	/// be submitted again.
	/// </summary>
	private void Error(string error)
	{
		cachedEnterNameMenu[0].cachedRenderer.enabled = true;
		cachedEnterNameMenu[1].cachedText.text = "An error occured, \nplease try again later";
		cachedEnterNameMenu[1].cachedText.Commit();
		cachedEnterNameMenu[1].cachedTransform.localPosition = new Vector3(cachedEnterNameMenu[1].cachedTransform.localPosition.x, 240, cachedEnterNameMenu[1].cachedTransform.localPosition.z);
		cachedEnterNameMenu[1].cachedRenderer.enabled = true;
		cachedEnterNameMenu[2].cachedRenderer.enabled = true;

		cachedEnterNameMenu[6].cachedTransform.localPosition = new Vector3(-275, cachedEnterNameMenu[6].cachedTransform.localPosition.y, cachedEnterNameMenu[6].cachedTransform.localPosition.z);
		cachedEnterNameMenu[7].cachedText.text = "Close";
		cachedEnterNameMenu[7].cachedText.Commit();

		cachedEnterNameMenu[6].cachedButton.enabled = true;
		cachedEnterNameMenu[6].cachedRenderer.enabled = true;
		cachedEnterNameMenu[7].cachedRenderer.enabled = true;
	}
	
	/// <summary>
	/// Hides the whole name-entry form and hands input back to the well-done menu's buttons.
	/// </summary>
	private void EnterNameCancelPressed(tk2dButton sender)
	{
		foreach(tk2dGuiElement guiE in cachedEnterNameMenu)
		{
			if(guiE.cachedRenderer != null)
			{
				guiE.cachedRenderer.enabled = false;
			}
			if(guiE.cachedButton != null)
			{
				guiE.cachedButton.enabled = false;
			}
		}
		
		foreach(tk2dGuiElement guiE in cachedWellDoneMenu)
		{
			if(guiE.cachedButton != null)
			{
				guiE.cachedButton.enabled = true;
			}
		}
	}
	
	/// <summary>
	/// Does not open a second keyboard while one is still open.
	/// </summary>
	private void EnterNameTextPressed(tk2dButton sender)
	{
		if(m_Keyboard != null && !m_Keyboard.done)
		{
			return;
		}
		
		StartCoroutine(coTypeDataInTextMesh(cachedEnterNameMenu[3].cachedText));
	}
	
	private TouchScreenKeyboard m_Keyboard;

	/// <summary>
	/// Copies the keyboard's text into the field every frame, trimming it to 4 characters; for
	/// example "ABCDE" becomes "ABCD" in both the keyboard and the field. The field's grandparent
	/// panel is raised by the keyboard height while typing and lowered again when typing is done.
	/// </summary>
	private IEnumerator coTypeDataInTextMesh(tk2dTextMesh textField)
	{
		m_Keyboard = TouchScreenKeyboard.Open(textField.text, TouchScreenKeyboardType.Default, false, false, false, false);
		// Negated, so startY - height in coRaiseTransform moves the panel up by the keyboard
		// area's height and startY + height in coLowerTransform moves it back down.
		float keyboardHeight = -TouchScreenKeyboard.area.height;
		StartCoroutine(coRaiseTransform(textField.cachedTransform.parent.parent, keyboardHeight));
		
		while(!m_Keyboard.done)
		{
			if(m_Keyboard.text.Length > 4)
			{
				m_Keyboard.text = m_Keyboard.text.Substring(0, 4);
			}
			textField.text = m_Keyboard.text;
			textField.Commit();
			yield return 0;
		}
		
		StartCoroutine(coLowerTransform(textField.cachedTransform.parent.parent, keyboardHeight));
	}
	
	/// <summary>
	/// Moves trans from its current y to y - height over 0.5 s. A negative height therefore moves
	/// it up.
	/// </summary>
	private IEnumerator coRaiseTransform(Transform trans, float height)
	{
		float startY = trans.localPosition.y;
		float t = 0;
		float duration = 0.5f;
		while(t < duration)
		{
			t += Time.deltaTime;
			if(t > duration)
			{
				t = duration;
			}
			
			trans.localPosition = new Vector3(trans.localPosition.x, Mathf.Lerp(startY, startY-height, t/duration), trans.localPosition.z);
			yield return 0;
		}
	}
	
	/// <summary>
	/// The counterpart of coRaiseTransform: it moves trans from its current y to y + height over
	/// 0.5 s.
	/// </summary>
	private IEnumerator coLowerTransform(Transform trans, float height)
	{
		float startY = trans.localPosition.y;
		float t = 0;
		float duration = 0.5f;
		while(t < duration)
		{
			t += Time.deltaTime;
			if(t > duration)
			{
				t = duration;
			}
			
			trans.localPosition = new Vector3(trans.localPosition.x, Mathf.Lerp(startY, startY+height, t/duration), trans.localPosition.z);
			yield return 0;
		}
	}

	/// <summary>
	/// Fades the dialog in over 0.25 s, with the backdrop going to alpha 0.5 and the box and text
	/// to 1. It waits for a full press and release of element 0's button, then fades out and hides
	/// everything. Callers yield on it to keep their menu blocked until it closes.
	/// </summary>
	private IEnumerator CreateDialogBoxWithMessage(string message)
	{
		foreach(tk2dGuiElement guiE in cachedSocialMediaDialog)
		{
			if(guiE.cachedRenderer != null)
			{
				guiE.cachedRenderer.enabled = true;
			}
		}

		tk2dButton button = null;

		button = cachedSocialMediaDialog[0].cachedButton;

		cachedSocialMediaDialog[0].cachedGradient.color = new Color(0,0,0,0);
		((tk2dSlicedSprite)cachedSocialMediaDialog[1]).color = new Color(((tk2dSlicedSprite)cachedSocialMediaDialog[1]).color.r, ((tk2dSlicedSprite)cachedSocialMediaDialog[1]).color.g, ((tk2dSlicedSprite)cachedSocialMediaDialog[1]).color.b,0);

		cachedSocialMediaDialog[2].cachedText.color = new Color(1,1,1,0);
		cachedSocialMediaDialog[2].cachedText.text = message;
		cachedSocialMediaDialog[2].cachedText.Commit();

		float t = 0;
		float duration = 0.25f;
		while(t < duration)
		{
			t += Time.deltaTime;
			if(t > duration)
			{
				t = duration;
			}
			
			float val = tk2dEasing.Ease(0, 1, t/duration);
			cachedSocialMediaDialog[0].cachedGradient.color = new Color(0,0,0,tk2dEasing.Ease(0,0.5f,t/duration));
			((tk2dSlicedSprite)cachedSocialMediaDialog[1]).color = new Color(((tk2dSlicedSprite)cachedSocialMediaDialog[1]).color.r, ((tk2dSlicedSprite)cachedSocialMediaDialog[1]).color.g, ((tk2dSlicedSprite)cachedSocialMediaDialog[1]).color.b,val);
			cachedSocialMediaDialog[2].cachedText.color = new Color(1,1,1,val);
			
			cachedSocialMediaDialog[2].cachedText.Commit();
			
			yield return 0;
		}
		
		if(button != null)
		{
			button.enabled = true;
			// Waits for the button to go down and then up again, so the dialog closes on release
			// rather than on press.
			while(!button.buttonDown)
			{
				yield return 0;
			}
			while(button.buttonDown)
			{
				yield return 0;
			}
		}
		if(button != null)
		{
			button.enabled = false;
		}

		t = 0;
		duration = 0.25f;
		while(t < duration)
		{
			t += Time.deltaTime;
			if(t > duration)
			{
				t = duration;
			}
			
			float val = tk2dEasing.Ease(1, 0, t/duration);
			cachedSocialMediaDialog[0].cachedGradient.color = new Color(0,0,0,tk2dEasing.Ease(0.5f,0,t/duration));
			((tk2dSlicedSprite)cachedSocialMediaDialog[1]).color = new Color(((tk2dSlicedSprite)cachedSocialMediaDialog[1]).color.r, ((tk2dSlicedSprite)cachedSocialMediaDialog[1]).color.g, ((tk2dSlicedSprite)cachedSocialMediaDialog[1]).color.b,val);
			cachedSocialMediaDialog[2].cachedText.color = new Color(1,1,1,val);

			cachedSocialMediaDialog[2].cachedText.Commit();
			
			yield return 0;
		}
		
		foreach(tk2dGuiElement guiE in cachedSocialMediaDialog)
		{
			if(guiE.cachedRenderer != null)
			{
				guiE.cachedRenderer.enabled = false;
			}
		}
	}

	private void PostCompleted()
	{
		StartCoroutine(coPostCompleted());
	}

	/// <summary>
	/// Blocks the well-done buttons while the dialog is open and restores them all once it closes.
	/// </summary>
	private IEnumerator coPostCompleted()
	{
		foreach(tk2dGuiElement guiE in cachedWellDoneMenu)
		{
			if(guiE.cachedButton != null)
			{
				guiE.cachedButton.enabled = false;
			}
		}

		yield return StartCoroutine(CreateDialogBoxWithMessage("Score posted to Facebook."));

		foreach(tk2dGuiElement guiE in cachedWellDoneMenu)
		{
			if(guiE.cachedButton != null)
			{
				guiE.cachedButton.enabled = true;
			}
		}
	}

	private void PostFailed()
	{
		StartCoroutine(coPostFailed());
	}

	/// <summary>
	/// Same blocking pattern as coPostCompleted, with the failure message.
	/// </summary>
	private IEnumerator coPostFailed()
	{
		foreach(tk2dGuiElement guiE in cachedWellDoneMenu)
		{
			if(guiE.cachedButton != null)
			{
				guiE.cachedButton.enabled = false;
			}
		}
		yield return StartCoroutine(CreateDialogBoxWithMessage("Could not share score on Facebook. Please try again later."));
		foreach(tk2dGuiElement guiE in cachedWellDoneMenu)
		{
			if(guiE.cachedButton != null)
			{
				guiE.cachedButton.enabled = true;
			}
		}
	}

	private void TweetCompleted()
	{
		Debug.Log("Tweet Completed");
		StartCoroutine(coTweetCompleted());
	}

	/// <summary>
	/// The share buttons (11 and 12) were turned off by TwitterPressed and come back on here along
	/// with the rest of the menu after the dialog closes.
	/// </summary>
	private IEnumerator coTweetCompleted()
	{
		Debug.Log("IEnumarator CTC");
		foreach(tk2dGuiElement guiE in cachedWellDoneMenu)
		{
			if(guiE.cachedButton != null)
			{
				guiE.cachedButton.enabled = false;
			}
		}

		Debug.Log("IEnumarator TC");
		yield return StartCoroutine(CreateDialogBoxWithMessage("Score shared on Twitter."));
		cachedWellDoneMenu[11].cachedButton.enabled = true;
		cachedWellDoneMenu[12].cachedButton.enabled = true;
		foreach(tk2dGuiElement guiE in cachedWellDoneMenu)
		{
			if(guiE.cachedButton != null)
			{
				guiE.cachedButton.enabled = true;
			}
		}
	}

	private void TweetFailed()
	{
		Debug.Log("Tweet Failed");
		StartCoroutine(coTweetFailed());
	}

	/// <summary>
	/// Same as coTweetCompleted, with the failure message.
	/// </summary>
	private IEnumerator coTweetFailed()
	{
		foreach(tk2dGuiElement guiE in cachedWellDoneMenu)
		{
			if(guiE.cachedButton != null)
			{
				guiE.cachedButton.enabled = false;
			}
		}
		yield return StartCoroutine(CreateDialogBoxWithMessage("Could not share score on Twitter. Please try again later."));
		cachedWellDoneMenu[11].cachedButton.enabled = true;
		cachedWellDoneMenu[12].cachedButton.enabled = true;
		foreach(tk2dGuiElement guiE in cachedWellDoneMenu)
		{
			if(guiE.cachedButton != null)
			{
				guiE.cachedButton.enabled = true;
			}
		}

	}

	/// <summary>
	/// Posts a share message with scoreForCurrentScene. Removing the handlers before adding them
	/// leaves at most one subscription from this component, however many times the button is
	/// pressed.
	/// </summary>
	public void FacebookPressed()
	{
		string text;
		if(scoreForCurrentScene == 0)
		{
			text = "I've just scored 0 points on Richie's World of Adventure, visit http://www.richiegame.example/richie/ to play for yourself!";
		}
		else
		{
			text = "I've just scored " + scoreForCurrentScene + " points on Richie's World of Adventure, visit http://www.richiegame.example/richie/ to play for yourself!";
		}

		FacebookManager.Current.PostMessageToFacebook(text);
		FacebookManager.postCompletedEvent -= PostCompleted;
		FacebookManager.postCompletedEvent += PostCompleted;
		FacebookManager.postFailedEvent -= PostFailed;
		FacebookManager.postFailedEvent += PostFailed;
	}

	/// <summary>
	/// Turns off the share buttons until the completed or failed handler re-enables them, and
	/// re-subscribes the handlers without duplicating them.
	/// </summary>
	public void TwitterPressed()
	{
		string text;
		if(scoreForCurrentScene == 0)
		{
			text = "I've just scored 0 points on Richie's World of Adventure, visit http://www.richiegame.example/richie/ to play for yourself!";
		}
		else
		{
			text = "I've just scored " + scoreForCurrentScene + " points on Richie's World of Adventure, visit http://www.richiegame.example/richie/ to play for yourself!";
		}
		Debug.Log("Twitter Pressed");

		cachedWellDoneMenu[11].cachedButton.enabled = false;
		cachedWellDoneMenu[12].cachedButton.enabled = false;
		TwitterAndroidManager.Current.ShareMessageOnTwitter(text);
		TwitterAndroidManager.tweetCompletedEvent -= TweetCompleted;
		TwitterAndroidManager.tweetCompletedEvent += TweetCompleted;
		TwitterAndroidManager.tweetFailedEvent -= TweetFailed;
		TwitterAndroidManager.tweetFailedEvent += TweetFailed;
	}
	
	/// <summary>
	/// In the main scene it moves on to the next level through the loading screen. In a minigame it
	/// returns to the main level, carrying this minigame's points and the HUD's battery back.
	/// </summary>
	public IEnumerator ContinuePressed(tk2dButton sender)
	{
		// The root's name is found once by walking up from this transform's parent, then cached.
		// It decides whether this is the main level scene or a minigame.
		if(m_SceneName.Length == 0)
		{
			Transform trans = cachedTransform.parent;
			while(trans.parent)
			{
				trans = trans.parent;
			}

			m_SceneName = trans.name;
		}
		
		if(m_SceneName.Equals("GameScene"))
		{
			// The loading scene is added to the current one. The current root is destroyed only
			// after the loading screen has finished animating in.
			yield return Application.LoadLevelAdditiveAsync("LoadingScene");
			
			LoadingScreen loadingScreen = GameObject.Find("LoadingScreen").GetComponent<LoadingScreen>();
			
			yield return StartCoroutine(loadingScreen.coAnimIn());
			
			// Levels other than the final one load m_NextLevel from ShowWellDone. The final level
			// calls AnimOut(true) without setting a level.
			if(level != SaveGame.s_FinalLevel)
			{
				loadingScreen.levelToLoad = m_NextLevel;
				Destroy(GameObject.Find("GameScene"));
				loadingScreen.AnimOut(false);
			}
			else
			{
				Destroy(GameObject.Find("GameScene"));
				loadingScreen.AnimOut(true);
			}
		}
		else
		{
			foreach(tk2dGuiElement guiE in cachedMinigameWellDoneMenu)
			{
				if(guiE.cachedButton != null)
				{
					guiE.cachedButton.enabled = true;				
				}
			}
			
			// Minigame roots are expected to be named "<name>Scene": for example "MazeScene" gives
			// "Maze", which loads "MazeLoading" and then finds "MazeScene" and "MazeLoadingScene".
			// A name shorter than "Scene" makes Substring throw.
			string sceneName = m_SceneName.Substring(0,m_SceneName.Length - "Scene".Length);
			
			yield return Application.LoadLevelAdditiveAsync(sceneName + "Loading");
			
			MiniGameDataManager dataManager = GameObject.Find(sceneName + "Scene").GetComponent<MiniGameDataManager>();
			MiniGameLoader loader = GameObject.Find(sceneName + "LoadingScene").GetComponent<MiniGameLoader>();
			loader.previousCamera = GameObject.Find("Main Camera").camera;
			loader.toGameScene = true;
			loader.AnimIn();
			
			// The loader receives the main level's state held by the minigame's data manager. Its
			// score has this minigame's points added, and its battery comes from this HUD.
			loader.previousLevel = dataManager.previousLevel;
			loader.levelTileMapData = dataManager.levelTileMapData;
			loader.levelPosition = dataManager.levelPosition;
			loader.levelRightColumnIndex = dataManager.levelRightColumnIndex;
			loader.currentScore = dataManager.currentScore + scoreForCurrentScene;
			loader.collectedGreenOrbs = dataManager.collectedGreenOrbs;
			loader.batteryPercentage = m_BatteryPercentage;
		}
	}
	
	/// <summary>
	/// In the main scene it reloads the same level. In a minigame it restarts the minigame through
	/// previousScene, using the data manager's stored score and battery, so this run's gains are
	/// dropped.
	/// </summary>
	public IEnumerator PlayAgainPressed(tk2dButton sender)
	{
		if(m_SceneName.Length == 0)
		{
			Transform trans = cachedTransform.parent;
			while(trans.parent)
			{
				trans = trans.parent;
			}
			
			m_SceneName = trans.name;
		}
		
		if(m_SceneName.Equals("GameScene"))
		{
			foreach(tk2dGuiElement guiE in cachedWellDoneMenu)
			{
				if(guiE.cachedButton != null)
				{
					guiE.cachedButton.enabled = true;				
				}
			}
			yield return Application.LoadLevelAdditiveAsync("LoadingScene");
			
			LoadingScreen loadingScreen = GameObject.Find("LoadingScreen").GetComponent<LoadingScreen>();
			
			yield return StartCoroutine(loadingScreen.coAnimIn());
			
			loadingScreen.levelToLoad = level;
			Destroy(GameObject.Find("GameScene"));
			loadingScreen.AnimOut(false);
		}
		else
		{
			foreach(tk2dGuiElement guiE in cachedMinigameWellDoneMenu)
			{
				if(guiE.cachedButton != null)
				{
					guiE.cachedButton.enabled = true;				
				}
			}
			foreach(tk2dGuiElement guiE in cachedMinigameGameOverMenu)
			{
				if(guiE.cachedButton != null)
				{
					guiE.cachedButton.enabled = true;				
				}
			}
			
			string sceneName = m_SceneName.Substring(0,m_SceneName.Length - "Scene".Length);
			yield return Application.LoadLevelAdditiveAsync(sceneName + "Loading");
			
			MiniGameDataManager dataManager = GameObject.Find(sceneName + "Scene").GetComponent<MiniGameDataManager>();
			MiniGameLoader loader = GameObject.Find(sceneName + "LoadingScene").GetComponent<MiniGameLoader>();
			loader.previousScene = sceneName + "Scene";
			loader.previousCamera = GameObject.Find("Main Camera").camera;
			
			
			loader.AnimIn();
			
			loader.previousLevel = dataManager.previousLevel;
			loader.levelTileMapData = dataManager.levelTileMapData;
			loader.levelPosition = dataManager.levelPosition;
			loader.levelRightColumnIndex = dataManager.levelRightColumnIndex;
			loader.currentScore = dataManager.currentScore;
			loader.collectedGreenOrbs = dataManager.collectedGreenOrbs;
			loader.batteryPercentage = dataManager.batteryPercentage;
		}
	}
	
	/// <summary>
	/// Same steps as the minigame branch of PlayAgainPressed, without checking the root's name, so
	/// it assumes a minigame root.
	/// </summary>
	public IEnumerator PlayAgainPressedMinigame(tk2dButton sender)
	{
		if(m_SceneName.Length == 0)
		{
			Transform trans = cachedTransform.parent;
			while(trans.parent)
			{
				trans = trans.parent;
			}
			
			m_SceneName = trans.name;
		}
		
		foreach(tk2dGuiElement guiE in cachedMinigameGameOverMenu)
		{
			if(guiE.cachedButton != null)
			{
				guiE.cachedButton.enabled = true;				
			}
		}
		
		string sceneName = m_SceneName.Substring(0,m_SceneName.Length - "Scene".Length);
		yield return Application.LoadLevelAdditiveAsync(sceneName + "Loading");
		
		MiniGameDataManager dataManager = GameObject.Find(sceneName + "Scene").GetComponent<MiniGameDataManager>();
		MiniGameLoader loader = GameObject.Find(sceneName + "LoadingScene").GetComponent<MiniGameLoader>();
		loader.previousScene = sceneName + "Scene";
		loader.previousCamera = GameObject.Find("Main Camera").camera;
		
		loader.AnimIn();
		
		loader.previousLevel = dataManager.previousLevel;
		loader.levelTileMapData = dataManager.levelTileMapData;
		loader.levelPosition = dataManager.levelPosition;
		loader.levelRightColumnIndex = dataManager.levelRightColumnIndex;
		loader.currentScore = dataManager.currentScore;
		loader.collectedGreenOrbs = dataManager.collectedGreenOrbs;
		loader.batteryPercentage = dataManager.batteryPercentage;
	}
	
	/// <summary>
	/// Starts at index 1 so the fade backdrop (element 0) stays visible behind the quit prompt.
	/// </summary>
	public void QuitPressed()
	{
		for(int i = 1; i < cachedPauseMenu.Length; i++)
		{
			if(cachedPauseMenu[i].cachedRenderer != null)
			{
				cachedPauseMenu[i].cachedRenderer.enabled = false;
			}
			if(cachedPauseMenu[i].cachedButton != null)
			{
				cachedPauseMenu[i].cachedButton.enabled = false;
			}
		}
		
		foreach(tk2dGuiElement guiE in cachedQuitMenu)
		{
			if(guiE.cachedRenderer != null)
			{
				guiE.cachedRenderer.enabled = true;
			}
			if(guiE.cachedButton != null)
			{
				guiE.cachedButton.enabled = true;
			}
		}
	}
	
	/// <summary>
	/// Hides the quit prompt and shows the pause menu again from index 1, leaving the backdrop as
	/// it was.
	/// </summary>
	public void QuitNoPressed()
	{
		foreach(tk2dGuiElement guiE in cachedQuitMenu)
		{
			if(guiE.cachedRenderer != null)
			{
				guiE.cachedRenderer.enabled = false;
			}
			if(guiE.cachedButton != null)
			{
				guiE.cachedButton.enabled = false;
			}
		}
		
		for(int i = 1; i < cachedPauseMenu.Length; i++)
		{
			if(cachedPauseMenu[i].cachedRenderer != null)
			{
				cachedPauseMenu[i].cachedRenderer.enabled = true;
			}
			if(cachedPauseMenu[i].cachedButton != null)
			{
				cachedPauseMenu[i].cachedButton.enabled = true;
			}
		}
	}
	
	/// <summary>
	/// From the main scene it leaves through the loading screen with AnimOut(true) and no level.
	/// From a minigame it returns to the main level with the stored score, dropping the minigame's
	/// points, and with the HUD's battery.
	/// </summary>
	public IEnumerator QuitYesPressed()
	{
		if(m_SceneName.Length == 0)
		{
			Transform trans = cachedTransform.parent;
			while(trans.parent)
			{
				trans = trans.parent;
			}

			m_SceneName = trans.name;
		}
		
		if(m_SceneName.Equals("GameScene"))
		{
			yield return Application.LoadLevelAdditiveAsync("LoadingScene");
			
			LoadingScreen loadingScreen = GameObject.Find("LoadingScreen").GetComponent<LoadingScreen>();
			
			yield return StartCoroutine(loadingScreen.coAnimIn());
			
			Destroy(GameObject.Find("GameScene"));
			loadingScreen.AnimOut(true);
		}
		else
		{
			string sceneName = m_SceneName.Substring(0,m_SceneName.Length - "Scene".Length);
			
			yield return Application.LoadLevelAdditiveAsync(sceneName + "Loading");
			
			MiniGameDataManager dataManager = GameObject.Find(sceneName + "Scene").GetComponent<MiniGameDataManager>();
			MiniGameLoader loader = GameObject.Find(sceneName + "LoadingScene").GetComponent<MiniGameLoader>();
			loader.previousCamera = GameObject.Find("Main Camera").camera;
			
			loader.AnimIn();
			loader.toGameScene = true;

			loader.previousLevel = dataManager.previousLevel;
			loader.levelTileMapData = dataManager.levelTileMapData;
			loader.levelPosition = dataManager.levelPosition;
			loader.levelRightColumnIndex = dataManager.levelRightColumnIndex;
			loader.currentScore = dataManager.currentScore ;
			loader.collectedGreenOrbs = dataManager.collectedGreenOrbs;
			loader.batteryPercentage = m_BatteryPercentage;
		}
	}
	
	/// <summary>
	/// SaveMenu is a separate component switched on through enabled; its title and back button are
	/// shown through cachedSaveMenuOther.
	/// </summary>
	public void SavePressed()
	{
		for(int i = 1; i < cachedPauseMenu.Length; i++)
		{
			if(cachedPauseMenu[i].cachedRenderer != null)
			{
				cachedPauseMenu[i].cachedRenderer.enabled = false;
			}
			if(cachedPauseMenu[i].cachedButton != null)
			{
				cachedPauseMenu[i].cachedButton.enabled = false;
			}
		}
		
		cachedSaveMenu.enabled = true;
		
		foreach(tk2dGuiElement guiE in cachedSaveMenuOther)
		{
			if(guiE.cachedRenderer != null)
			{
				guiE.cachedRenderer.enabled = true;
			}
			if(guiE.cachedButton != null)
			{
				guiE.cachedButton.enabled = true;
			}
		}
	}
	
	/// <summary>
	/// Reverses SavePressed and shows the pause menu again from index 1.
	/// </summary>
	public void SaveBackPressed()
	{
		cachedSaveMenu.enabled = false;
		
		foreach(tk2dGuiElement guiE in cachedSaveMenuOther)
		{
			if(guiE.cachedRenderer != null)
			{
				guiE.cachedRenderer.enabled = false;
			}
			if(guiE.cachedButton != null)
			{
				guiE.cachedButton.enabled = false;
			}
		}
		
		for(int i = 1; i < cachedPauseMenu.Length; i++)
		{
			if(cachedPauseMenu[i].cachedRenderer != null)
			{
				cachedPauseMenu[i].cachedRenderer.enabled = true;
			}
			if(cachedPauseMenu[i].cachedButton != null)
			{
				cachedPauseMenu[i].cachedButton.enabled = true;
			}
		}
	}
	
	/// <summary>
	/// Sliders need both enabled and acceptInput set before they respond.
	/// </summary>
	public void SettingsPressed()
	{
		for(int i = 1; i < cachedPauseMenu.Length; i++)
		{
			if(cachedPauseMenu[i].cachedRenderer != null)
			{
				cachedPauseMenu[i].cachedRenderer.enabled = false;
			}
			if(cachedPauseMenu[i].cachedButton != null)
			{
				cachedPauseMenu[i].cachedButton.enabled = false;
			}
		}
		
		foreach(tk2dGuiElement guiE in cachedSettingsMenu)
		{
			if(guiE.cachedRenderer != null)
			{
				guiE.cachedRenderer.enabled = true;
			}
			if(guiE.cachedButton != null)
			{
				guiE.cachedButton.enabled = true;
			}
			
			if(guiE.cachedSlider != null)
			{
				guiE.cachedSlider.enabled = true;
				guiE.cachedSlider.acceptInput = true;
			}
		}
	}
	
	/// <summary>
	/// Hides settings, stopping the sliders as well, and shows the pause menu again from index 1.
	/// </summary>
	public void SettingsBackPressed()
	{
		foreach(tk2dGuiElement guiE in cachedSettingsMenu)
		{
			if(guiE.cachedRenderer != null)
			{
				guiE.cachedRenderer.enabled = false;
			}
			if(guiE.cachedButton != null)
			{
				guiE.cachedButton.enabled = false;
			}
			if(guiE.cachedSlider != null)
			{
				guiE.cachedSlider.enabled = false;
				guiE.cachedSlider.acceptInput = false;
			}
		}
		
		for(int i = 1; i < cachedPauseMenu.Length; i++)
		{
			if(cachedPauseMenu[i].cachedRenderer != null)
			{
				cachedPauseMenu[i].cachedRenderer.enabled = true;
			}
			if(cachedPauseMenu[i].cachedButton != null)
			{
				cachedPauseMenu[i].cachedButton.enabled = true;
			}
		}
	}
	
	/// <summary>
	/// The settings stay visible but inert behind the popup: buttons are off and sliders stop
	/// accepting input, while renderers are left on.
	/// </summary>
	public void SettingsResetPressed()
	{
		foreach(tk2dGuiElement guiE in cachedSettingsMenu)
		{
			if(guiE.cachedButton != null)
			{
				guiE.cachedButton.enabled = false;
			}
			if(guiE.cachedSlider != null)
			{
				guiE.cachedSlider.acceptInput = false;
			}
		}
		
		foreach(tk2dGuiElement guiE in cachedSettingsResetMenu)
		{
			if(guiE.cachedRenderer != null)
			{
				guiE.cachedRenderer.enabled = true;
			}
			if(guiE.cachedButton != null)
			{
				guiE.cachedButton.enabled = true;
			}
		}
	}
	
	/// <summary>
	/// Hides the popup and makes the settings respond again.
	/// </summary>
	public void SettingsResetNoPressed()
	{
		foreach(tk2dGuiElement guiE in cachedSettingsResetMenu)
		{
			if(guiE.cachedRenderer != null)
			{
				guiE.cachedRenderer.enabled = false;
			}
			if(guiE.cachedButton != null)
			{
				guiE.cachedButton.enabled = false;
			}
		}
		
		foreach(tk2dGuiElement guiE in cachedSettingsMenu)
		{
			if(guiE.cachedButton != null)
			{
				guiE.cachedButton.enabled = true;
			}
			if(guiE.cachedSlider != null)
			{
				guiE.cachedSlider.acceptInput = true;
			}
		}
	}
	
	public void SettingsResetYesPressed()
	{
		StartCoroutine(settingsResetYesPressed());
	}
	
	/// <summary>
	/// Wipes the save data before leaving. The main scene exits through the loading screen with
	/// AnimOut(true). Any other scene also destroys its own root by name and the object named
	/// Appliances. The popup is hidden and the settings re-enabled only after the loading screen
	/// has animated in.
	/// </summary>
	public IEnumerator settingsResetYesPressed()
	{
		SavedGameManager.Inst.ResetData();
		
		if(m_SceneName.Length == 0)
		{
			Transform trans = cachedTransform.parent;
			while(trans.parent)
			{
				trans = trans.parent;
			}

			m_SceneName = trans.name;
		}
		
		if(m_SceneName.Equals("GameScene"))
		{
			yield return Application.LoadLevelAdditiveAsync("LoadingScene");
			
			LoadingScreen loadingScreen = GameObject.Find("LoadingScreen").GetComponent<LoadingScreen>();
			
			yield return StartCoroutine(loadingScreen.coAnimIn());
			
			Destroy(GameObject.Find("GameScene"));
			loadingScreen.AnimOut(true);
		}
		else
		{
			string sceneName = m_SceneName;
			yield return Application.LoadLevelAdditiveAsync("LoadingScene");
			
			LoadingScreen loadingScreen = GameObject.Find("LoadingScreen").GetComponent<LoadingScreen>();
			
			yield return StartCoroutine(loadingScreen.coAnimIn());

			Destroy(GameObject.Find(sceneName));
			Destroy(GameObject.Find("Appliances"));
			loadingScreen.AnimOut(true);
		}
		
		foreach(tk2dGuiElement guiE in cachedSettingsResetMenu)
		{
			if(guiE.cachedRenderer != null)
			{
				guiE.cachedRenderer.enabled = false;
			}
			if(guiE.cachedButton != null)
			{
				guiE.cachedButton.enabled = false;
			}
		}
		
		foreach(tk2dGuiElement guiE in cachedSettingsMenu)
		{
			if(guiE.cachedButton != null)
			{
				guiE.cachedButton.enabled = true;
			}
			if(guiE.cachedSlider != null)
			{
				guiE.cachedSlider.acceptInput = true;
			}
		}
	}
	
	/// <summary>
	/// Each cached property looks its object up once by child path under this transform and keeps
	/// the result. Unity's null check also treats a destroyed object as null, so that object is
	/// looked up again.
	/// </summary>
	public Transform cachedTransform
	{
		get
		{
			if(m_Transform == null)
			{
				m_Transform = GetComponent<Transform>();
			}
			return m_Transform;
		}
	}
	
	public tk2dTextMesh cachedScoreNum
	{
		get
		{
			if(m_ScoreNum == null)
			{
				// The path must exist. A missing child makes GetComponent throw here, and the same
				// holds for every property that does not check the Transform first.
				m_ScoreNum = cachedTransform.FindChild("Score/Back/ScoreNum").GetComponent<tk2dTextMesh>();		
			}
			return m_ScoreNum;
		}
	}
	
	public InfoOrbManager cachedInfoOrbManager
	{
		get
		{
			if(m_InfoOrbManager == null)
			{
				m_InfoOrbManager = cachedTransform.FindChild("Score/InfoBack").GetComponent<InfoOrbManager>();
			}
			return m_InfoOrbManager;
		}
	}

	public tk2dButton cachedPauseButton
	{
		get
		{
			if(m_PauseButton == null)
			{
				// The button properties check the Transform, so they return null when the path is
				// absent; the callers test for that.
				Transform trans = cachedTransform.FindChild("PauseBtnTrans/PauseButton");
				if(trans)
				{
					m_PauseButton = trans.GetComponent<tk2dButton>();
				}
			}
			return m_PauseButton;
		}
	}
	
	public tk2dButton cachedSoundButton
	{
		get
		{
			if(m_SoundButton == null)
			{
				Transform trans = cachedTransform.FindChild("PauseMenus/SoundButtonTrans/SoundButton");
				if(trans)
				{
					m_SoundButton = trans.GetComponent<tk2dButton>();
				}
			}
			return m_SoundButton;
		}
	}
	
	public tk2dButton cachedLeftButton
	{
		get
		{
			if(m_LeftButton == null)
			{
				Transform trans = cachedTransform.FindChild("RightLeftTrans/LeftButton");
				if(trans)
				{
					m_LeftButton = trans.GetComponent<tk2dButton>();
				}
				
			}
			return m_LeftButton;
		}
	}
	
	public tk2dButton cachedRightButton
	{
		get
		{
			if(m_RightButton == null)
			{
				Transform trans = cachedTransform.FindChild("RightLeftTrans/RightButton");
				if(trans)
				{
					m_RightButton = trans.GetComponent<tk2dButton>();
				}
				
			}
			return m_RightButton;
		}
	}
	
	public tk2dButton cachedJumpButton
	{
		get
		{
			if(m_JumpButton == null)
			{
				Transform trans = cachedTransform.FindChild("JumpButton");
				if(trans)
				{
					m_JumpButton = trans.GetComponent<tk2dButton>();
				}
			}
			return m_JumpButton;
		}
	}
	
	public tk2dSprite cachedBatteryGradient
	{
		get
		{
			if(m_BatteryGradient == null)
			{
				m_BatteryGradient = cachedTransform.FindChild("Battery/Mid").GetComponent<tk2dSprite>();		
			}
			return m_BatteryGradient;
		}
	}
	
	public tk2dSprite cachedBatteryGlow
	{
		get
		{
			if(m_BatteryGlow == null)
			{
				m_BatteryGlow = cachedTransform.FindChild("Battery/BatteryGlow").GetComponent<tk2dSprite>();		
			}
			return m_BatteryGlow;
		}
	}
	
	public MessageBox cachedMessageBox
	{
		get
		{
			if(m_MessageBox == null)
			{
				m_MessageBox = cachedTransform.FindChild("MessageBox").GetComponent<MessageBox>();		
			}
			return m_MessageBox;
		}
	}
	
	public InfoOrbPopUp cachedInfoOrbPopUp
	{
		get
		{
			if(m_InfoOrbPopUp == null)
			{
				m_InfoOrbPopUp = cachedTransform.FindChild("OrbPopup").GetComponent<InfoOrbPopUp>();		
			}
			return m_InfoOrbPopUp;
		}
	}
	
	/// <summary>
	/// Found as a sibling under this object's parent, not as a child, and null if it is absent.
	/// </summary>
	public BaseCharacter cachedRichie
	{
		get
		{
			if(m_Richie == null)
			{
				Transform  trans = cachedTransform.parent.FindChild("Richie");
				if(trans)
				{
					m_Richie = trans.GetComponent<BaseCharacter>();
				}
			}
			return m_Richie;
		}
	}
	
	/// <summary>
	/// Taken from this same GameObject; it supplies the clips played by key throughout the class.
	/// </summary>
	public SoundBox cachedSoundBox
	{
		get
		{
			if(m_SoundBox == null)
			{
				m_SoundBox = GetComponent<SoundBox>();
			}
			return m_SoundBox;
		}
	}
	
	/// <summary>
	/// Order is relied on. Element 0 is the fade backdrop, which the sub-menus leave on by looping
	/// from index 1. Element 1 is the sound toggle, which is also element 0 of cachedSettingsMenu.
	/// </summary>
	public tk2dGuiElement[] cachedPauseMenu
	{
		get
		{
			if(m_PauseMenu == null)
			{
				m_PauseMenu = new tk2dGuiElement[] {				
				cachedTransform.FindChild("PauseMenus/Fade").GetComponent<tk2dGuiElement>(),

				cachedTransform.FindChild("PauseMenus/SoundButtonTrans/SoundButton").GetComponent<tk2dGuiElement>(),
				
				cachedTransform.FindChild("PauseMenus/Pause/Title").GetComponent<tk2dGuiElement>(),
				
				cachedTransform.FindChild("PauseMenus/Pause/PauseBox").GetComponent<tk2dGuiElement>(),
				
				cachedTransform.FindChild("PauseMenus/Pause/PauseBox/QuitButton").GetComponent<tk2dGuiElement>(),
				
				cachedTransform.FindChild("PauseMenus/Pause/PauseBox/QuitButton/Text").GetComponent<tk2dGuiElement>(),
				
				cachedTransform.FindChild("PauseMenus/Pause/PauseBox/ResumeButton").GetComponent<tk2dGuiElement>(),
				
				cachedTransform.FindChild("PauseMenus/Pause/PauseBox/ResumeButton/Text").GetComponent<tk2dGuiElement>(),
				
				cachedTransform.FindChild("PauseMenus/Pause/PauseBox/SettingsButton").GetComponent<tk2dGuiElement>(),
				
				cachedTransform.FindChild("PauseMenus/Pause/PauseBox/SettingsButton/Text").GetComponent<tk2dGuiElement>()};
			}
			return m_PauseMenu;
		}
	}
	
	public SaveMenu cachedSaveMenu
	{
		get
		{
			if(m_SaveMenu == null)
			{
				m_SaveMenu = cachedTransform.FindChild("PauseMenus/Save").GetComponent<SaveMenu>();
			}
			return m_SaveMenu;
		}
	}
	
	public tk2dGuiElement[] cachedSaveMenuOther
	{
		get
		{
			if(m_SaveMenuOther == null)
			{
				m_SaveMenuOther = new tk2dGuiElement[] {	
				cachedTransform.FindChild("PauseMenus/Save/Title").GetComponent<tk2dGuiElement>(),
				
				cachedTransform.FindChild("PauseMenus/Save/BackButton").GetComponent<tk2dGuiElement>(),

				cachedTransform.FindChild("PauseMenus/Save/BackButton/Text").GetComponent<tk2dGuiElement>()};
			}
			return m_SaveMenuOther;
		}
	}
	
	public tk2dGuiElement[] cachedSettingsMenu
	{
		get
		{
			if(m_SettingsMenu == null)
			{
				m_SettingsMenu = new tk2dGuiElement[] {	
				cachedTransform.FindChild("PauseMenus/SoundButtonTrans/SoundButton").GetComponent<tk2dGuiElement>(),

				cachedTransform.FindChild("PauseMenus/Settings/Title").GetComponent<tk2dGuiElement>(),
				
				cachedTransform.FindChild("PauseMenus/Settings/SettingsBox").GetComponent<tk2dGuiElement>(),
				
				cachedTransform.FindChild("PauseMenus/Settings/SettingsBox/EffectsVolText").GetComponent<tk2dGuiElement>(),
				
				cachedTransform.FindChild("PauseMenus/Settings/SettingsBox/EffectsVolSlider").GetComponent<tk2dGuiElement>(),
				
				cachedTransform.FindChild("PauseMenus/Settings/SettingsBox/MusicVolText").GetComponent<tk2dGuiElement>(),

				cachedTransform.FindChild("PauseMenus/Settings/SettingsBox/MusicVolSlider").GetComponent<tk2dGuiElement>(),
				
				cachedTransform.FindChild("PauseMenus/Settings/SettingsBox/BackButton").GetComponent<tk2dGuiElement>(),

				cachedTransform.FindChild("PauseMenus/Settings/SettingsBox/BackButton/Text").GetComponent<tk2dGuiElement>(),
				
				cachedTransform.FindChild("PauseMenus/Settings/SettingsBox/ResetGameText").GetComponent<tk2dGuiElement>(),
				
				cachedTransform.FindChild("PauseMenus/Settings/SettingsBox/ResetButton").GetComponent<tk2dGuiElement>(),
				
				cachedTransform.FindChild("PauseMenus/Settings/SettingsBox/ResetButton/Text").GetComponent<tk2dGuiElement>()};
			}
			return m_SettingsMenu;
		}
	}
	
	public tk2dGuiElement[] cachedSettingsResetMenu
	{
		get
		{
			if(m_SettingsResetMenu == null)
			{
				m_SettingsResetMenu = new tk2dGuiElement[] {
				cachedTransform.FindChild("PauseMenus/Settings/SettingsBox/ResetPopup/BGBox").GetComponent<tk2dGuiElement>(),
				
				cachedTransform.FindChild("PauseMenus/Settings/SettingsBox/ResetPopup/BGBoxFade").GetComponent<tk2dGuiElement>(),
				
				cachedTransform.FindChild("PauseMenus/Settings/SettingsBox/ResetPopup/NoButton").GetComponent<tk2dGuiElement>(), 
				
				cachedTransform.FindChild("PauseMenus/Settings/SettingsBox/ResetPopup/NoButton/Text").GetComponent<tk2dGuiElement>(),
				
				cachedTransform.FindChild("PauseMenus/Settings/SettingsBox/ResetPopup/ResetGameTitleText").GetComponent<tk2dGuiElement>(),
				
				cachedTransform.FindChild("PauseMenus/Settings/SettingsBox/ResetPopup/ResetGameText").GetComponent<tk2dGuiElement>(),
				
				cachedTransform.FindChild("PauseMenus/Settings/SettingsBox/ResetPopup/YesButton").GetComponent<tk2dGuiElement>(),
				
				cachedTransform.FindChild("PauseMenus/Settings/SettingsBox/ResetPopup/YesButton/Text").GetComponent<tk2dGuiElement>()
				};
			}
			return m_SettingsResetMenu;
		}
	}
	
	/// <summary>
	/// Element 0 is the box resized to fit the question text, and element 4 is that text.
	/// </summary>
	public tk2dGuiElement[] cachedPortalMenu
	{
		get
		{
			if(m_PortalMenu == null)
			{
				m_PortalMenu = new tk2dGuiElement[] {
				cachedTransform.FindChild("PortalMenu/BGBox").GetComponent<tk2dGuiElement>(),
				
				cachedTransform.FindChild("PortalMenu/Fade").GetComponent<tk2dGuiElement>(),
				
				cachedTransform.FindChild("PortalMenu/NoButton").GetComponent<tk2dGuiElement>(), 
				
				cachedTransform.FindChild("PortalMenu/NoButton/Text").GetComponent<tk2dGuiElement>(),
				
				cachedTransform.FindChild("PortalMenu/PortalText").GetComponent<tk2dGuiElement>(),
				
				cachedTransform.FindChild("PortalMenu/YesButton").GetComponent<tk2dGuiElement>(),
				
				cachedTransform.FindChild("PortalMenu/YesButton/Text").GetComponent<tk2dGuiElement>()
				};
			}
			return m_PortalMenu;
		}
	}
	
	/// <summary>
	/// Indices used elsewhere: 3 Continue, 4 its text, 11 Facebook, 12 Twitter, 14 the score
	/// number, Length-3 (15) HighScore and Length-1 (17) the orb icon template. Inserting an
	/// element shifts all of them.
	/// </summary>
	public tk2dGuiElement[] cachedWellDoneMenu
	{
		get
		{
			if(m_WellDoneMenu == null)
			{
				m_WellDoneMenu = new tk2dGuiElement[] {
				cachedTransform.FindChild("PauseMenus/Fade").GetComponent<tk2dGuiElement>(),
				
				cachedTransform.FindChild("PauseMenus/WellDone/Title").GetComponent<tk2dGuiElement>(),
				
				cachedTransform.FindChild("PauseMenus/WellDone/WellDoneBox").GetComponent<tk2dGuiElement>(),
				
				cachedTransform.FindChild("PauseMenus/WellDone/WellDoneBox/ContinueButton").GetComponent<tk2dGuiElement>(), 
				
				cachedTransform.FindChild("PauseMenus/WellDone/WellDoneBox/ContinueButton/Text").GetComponent<tk2dGuiElement>(),
				
				cachedTransform.FindChild("PauseMenus/WellDone/WellDoneBox/PlayAgainButton").GetComponent<tk2dGuiElement>(),
				
				cachedTransform.FindChild("PauseMenus/WellDone/WellDoneBox/PlayAgainButton/Text").GetComponent<tk2dGuiElement>(),
				
				cachedTransform.FindChild("PauseMenus/WellDone/WellDoneBox/SubmitButton").GetComponent<tk2dGuiElement>(),
				
				cachedTransform.FindChild("PauseMenus/WellDone/WellDoneBox/SubmitButton/Text").GetComponent<tk2dGuiElement>(),
				
				cachedTransform.FindChild("PauseMenus/WellDone/WellDoneBox/QuitButton").GetComponent<tk2dGuiElement>(),
				
				cachedTransform.FindChild("PauseMenus/WellDone/WellDoneBox/QuitButton/Text").GetComponent<tk2dGuiElement>(),

				cachedTransform.FindChild("PauseMenus/WellDone/WellDoneBox/FacebookButton").GetComponent<tk2dGuiElement>(),
				cachedTransform.FindChild("PauseMenus/WellDone/WellDoneBox/TwitterButton").GetComponent<tk2dGuiElement>(),

				cachedTransform.FindChild("PauseMenus/WellDone/WellDoneBox/ScoreText").GetComponent<tk2dGuiElement>(),
				
				cachedTransform.FindChild("PauseMenus/WellDone/WellDoneBox/ScoreNumText").GetComponent<tk2dGuiElement>(),
				
				cachedTransform.FindChild("PauseMenus/WellDone/WellDoneBox/HighScore").GetComponent<tk2dGuiElement>(),
				
				cachedTransform.FindChild("PauseMenus/WellDone/WellDoneBox/InfoBack").GetComponent<tk2dGuiElement>(),
				
				cachedTransform.FindChild("PauseMenus/WellDone/WellDoneBox/InfoBack/InfoOrbs/InfoOrb").GetComponent<tk2dGuiElement>()
				};
			}
			return m_WellDoneMenu;
		}
	}
	
	/// <summary>
	/// Element 8 is the score number, and the last element is the orb icon template; both are read
	/// by index in ShowGameOver.
	/// </summary>
	public tk2dGuiElement[] cachedGameOverMenu
	{
		get
		{
			if(m_GameOverMenu == null)
			{
				m_GameOverMenu = new tk2dGuiElement[] {
				cachedTransform.FindChild("PauseMenus/Fade").GetComponent<tk2dGuiElement>(),
				
				cachedTransform.FindChild("PauseMenus/GameOver/Title").GetComponent<tk2dGuiElement>(),
				
				cachedTransform.FindChild("PauseMenus/GameOver/GameOverBox").GetComponent<tk2dGuiElement>(),
				
				cachedTransform.FindChild("PauseMenus/GameOver/GameOverBox/PlayAgainButton").GetComponent<tk2dGuiElement>(), 
				
				cachedTransform.FindChild("PauseMenus/GameOver/GameOverBox/PlayAgainButton/Text").GetComponent<tk2dGuiElement>(),
				
				cachedTransform.FindChild("PauseMenus/GameOver/GameOverBox/QuitButton").GetComponent<tk2dGuiElement>(),
				
				cachedTransform.FindChild("PauseMenus/GameOver/GameOverBox/QuitButton/Text").GetComponent<tk2dGuiElement>(),
				
				cachedTransform.FindChild("PauseMenus/GameOver/GameOverBox/ScoreText").GetComponent<tk2dGuiElement>(),
				
				cachedTransform.FindChild("PauseMenus/GameOver/GameOverBox/ScoreNumText").GetComponent<tk2dGuiElement>(),
				
				cachedTransform.FindChild("PauseMenus/GameOver/GameOverBox/InfoBack").GetComponent<tk2dGuiElement>(),
				
				cachedTransform.FindChild("PauseMenus/GameOver/GameOverBox/InfoBack/InfoOrbs/InfoOrb").GetComponent<tk2dGuiElement>()
				};
			}
			return m_GameOverMenu;
		}
	}
	

	public tk2dGuiElement[] cachedFinalLevelInfo
	{
		get
		{
			if(m_FinalLevelInfo == null)
			{
				m_FinalLevelInfo = new tk2dGuiElement[] {	
				cachedTransform.FindChild("PauseMenus/FinalLevelInfo/Fade").GetComponent<tk2dGuiElement>(),
				
				cachedTransform.FindChild("PauseMenus/FinalLevelInfo/Text").GetComponent<tk2dGuiElement>()};
			}
			return m_FinalLevelInfo;
		}
	}
	
	public tk2dGuiElement[] cachedQuitMenu
	{
		get
		{
			if(m_QuitMenu == null)
			{
				m_QuitMenu = new tk2dGuiElement[] {
				cachedTransform.FindChild("PauseMenus/Quit/Title").GetComponent<tk2dGuiElement>(),
				
				cachedTransform.FindChild("PauseMenus/Quit/QuitBox").GetComponent<tk2dGuiElement>(),
				
				cachedTransform.FindChild("PauseMenus/Quit/QuitBox/Text").GetComponent<tk2dGuiElement>(),
				
				cachedTransform.FindChild("PauseMenus/Quit/QuitBox/YesButton").GetComponent<tk2dGuiElement>(), 
				
				cachedTransform.FindChild("PauseMenus/Quit/QuitBox/YesButton/Text").GetComponent<tk2dGuiElement>(),
				
				cachedTransform.FindChild("PauseMenus/Quit/QuitBox/NoButton").GetComponent<tk2dGuiElement>(),
				
				cachedTransform.FindChild("PauseMenus/Quit/QuitBox/NoButton/Text").GetComponent<tk2dGuiElement>()
				};
			}
			return m_QuitMenu;
		}
	}
	
	/// <summary>
	/// Element 0 is the fade, 1 the message, 2 the box, 3 the name text, 6 the Cancel/Close button
	/// and 7 its label. The submit handlers address them by these indices.
	/// </summary>
	public tk2dGuiElement[] cachedEnterNameMenu
	{
		get
		{
			if(m_EnterNameMenu == null)
			{
				m_EnterNameMenu = new tk2dGuiElement[] {
				cachedTransform.FindChild("PauseMenus/WellDone/WellDoneBox/EnterName/Fade").GetComponent<tk2dGuiElement>(),
				
				cachedTransform.FindChild("PauseMenus/WellDone/WellDoneBox/EnterName/EnterNameText").GetComponent<tk2dGuiElement>(),
				
				cachedTransform.FindChild("PauseMenus/WellDone/WellDoneBox/EnterName/BGBox").GetComponent<tk2dGuiElement>(),
				
				cachedTransform.FindChild("PauseMenus/WellDone/WellDoneBox/EnterName/BGBox/NameText").GetComponent<tk2dGuiElement>(), 
				
				cachedTransform.FindChild("PauseMenus/WellDone/WellDoneBox/EnterName/AcceptButton").GetComponent<tk2dGuiElement>(),
				
				cachedTransform.FindChild("PauseMenus/WellDone/WellDoneBox/EnterName/AcceptButton/Text").GetComponent<tk2dGuiElement>(),
				cachedTransform.FindChild("PauseMenus/WellDone/WellDoneBox/EnterName/CancelButton").GetComponent<tk2dGuiElement>(),

				cachedTransform.FindChild("PauseMenus/WellDone/WellDoneBox/EnterName/CancelButton/Text").GetComponent<tk2dGuiElement>()
				};
			}
			return m_EnterNameMenu;
		}
	}
	
	public tk2dTextMesh cachedResumeTimeText
	{
		get
		{
			if(m_ResumeTimeText == null)
			{
				// Element 3 of cachedResumeMinigame is the TimeText.
				m_ResumeTimeText = cachedResumeMinigame[3].cachedText;
			}
			return m_ResumeTimeText;
		}
	}
	
	public tk2dGuiElement[] cachedResumeMinigame
	{
		get
		{
			if(m_ResumeMinigame == null)
			{
				m_ResumeMinigame = new tk2dGuiElement[] {	
					cachedTransform.FindChild("MinigameResume/Fade").GetComponent<tk2dGuiElement>(),
					cachedTransform.FindChild("MinigameResume/BGBox").GetComponent<tk2dGuiElement>(),
					cachedTransform.FindChild("MinigameResume/ResumeText").GetComponent<tk2dGuiElement>(),
					cachedTransform.FindChild("MinigameResume/TimeText").GetComponent<tk2dGuiElement>()
				};
			}
			return m_ResumeMinigame;
		}
	}
	
	/// <summary>
	/// Element 8 is the score number written by coShowWellDoneMiniGame.
	/// </summary>
	public tk2dGuiElement[] cachedMinigameWellDoneMenu
	{
		get
		{
			if(m_MiniGameWellDoneMenu == null)
			{
				m_MiniGameWellDoneMenu = new tk2dGuiElement[] {	
					cachedTransform.FindChild("PauseMenus/Fade").GetComponent<tk2dGuiElement>(),
					
					cachedTransform.FindChild("PauseMenus/MinigameWellDone/Title").GetComponent<tk2dGuiElement>(),
					
					cachedTransform.FindChild("PauseMenus/MinigameWellDone/WellDoneBox").GetComponent<tk2dGuiElement>(),
					
					cachedTransform.FindChild("PauseMenus/MinigameWellDone/WellDoneBox/ContinueButton").GetComponent<tk2dGuiElement>(),
					
					cachedTransform.FindChild("PauseMenus/MinigameWellDone/WellDoneBox/ContinueButton/Text").GetComponent<tk2dGuiElement>(),

					cachedTransform.FindChild("PauseMenus/MinigameWellDone/WellDoneBox/PlayAgainButton").GetComponent<tk2dGuiElement>(),
					
					cachedTransform.FindChild("PauseMenus/MinigameWellDone/WellDoneBox/PlayAgainButton/Text").GetComponent<tk2dGuiElement>(),
					
					cachedTransform.FindChild("PauseMenus/MinigameWellDone/WellDoneBox/ScoreText").GetComponent<tk2dGuiElement>(),
					
					cachedTransform.FindChild("PauseMenus/MinigameWellDone/WellDoneBox/ScoreNumText").GetComponent<tk2dGuiElement>()
				};
			}
			return m_MiniGameWellDoneMenu;
		}
	}
	
	/// <summary>
	/// Element 8 is the score number written by ShowGameOverMiniGame.
	/// </summary>
	public tk2dGuiElement[] cachedMinigameGameOverMenu
	{
		get
		{
			if(m_MiniGameGameOverMenu == null)
			{
				m_MiniGameGameOverMenu = new tk2dGuiElement[] {	
					cachedTransform.FindChild("PauseMenus/Fade").GetComponent<tk2dGuiElement>(),
					cachedTransform.FindChild("PauseMenus/MinigameGameOver/Title").GetComponent<tk2dGuiElement>(),
					cachedTransform.FindChild("PauseMenus/MinigameGameOver/GameOverBox").GetComponent<tk2dGuiElement>(),
					cachedTransform.FindChild("PauseMenus/MinigameGameOver/GameOverBox/PlayAgainButton").GetComponent<tk2dGuiElement>(),
					cachedTransform.FindChild("PauseMenus/MinigameGameOver/GameOverBox/PlayAgainButton/Text").GetComponent<tk2dGuiElement>(),
					cachedTransform.FindChild("PauseMenus/MinigameGameOver/GameOverBox/QuitButton").GetComponent<tk2dGuiElement>(),
					cachedTransform.FindChild("PauseMenus/MinigameGameOver/GameOverBox/QuitButton/Text").GetComponent<tk2dGuiElement>(),
					cachedTransform.FindChild("PauseMenus/MinigameGameOver/GameOverBox/ScoreText").GetComponent<tk2dGuiElement>(),
					
					cachedTransform.FindChild("PauseMenus/MinigameGameOver/GameOverBox/ScoreNumText").GetComponent<tk2dGuiElement>()
				};
			}
			return m_MiniGameGameOverMenu;
		}
	}
	
	/// <summary>
	/// Element 0 is the backdrop whose button closes the dialog, 1 the box and 2 the message text.
	/// </summary>
	public tk2dGuiElement[] cachedSocialMediaDialog
	{
		get
		{
			if(m_SocialMediaDialog == null)
			{
				m_SocialMediaDialog = new tk2dGuiElement[] {
					cachedTransform.FindChild("PauseMenus/DialogBox/Fade").GetComponent<tk2dGuiElement>(),
					cachedTransform.FindChild("PauseMenus/DialogBox").GetComponent<tk2dGuiElement>(),
					cachedTransform.FindChild("PauseMenus/DialogBox/ScoreText").GetComponent<tk2dGuiElement>()
				};
			}
			return m_SocialMediaDialog;
		}
	}
	
	/// <summary>
	/// When set, pausing and resuming also stop and restart smokeParticleEmitter, which must then
	/// be assigned.
	/// </summary>
	public bool isUnderground;
	
	public ParticleEmitter smokeParticleEmitter;
	public ParticleAnimator smokeParticalAnimator;
	public ParticleRenderer smokeParticalRenderer;
	
	/// <summary>
	/// The setter changes the value and the bar at once, with no animation or clamping; for example
	/// 0.25 gives a bar scale of 22.5.
	/// </summary>
	public float batteryPercentage
	{
		get 
		{
			return m_BatteryPercentage;
		}
		set
		{
			m_BatteryPercentage = value;
			cachedBatteryGradient.cachedTransform.localScale = new Vector3(cachedBatteryGradient.cachedTransform.localScale.x, m_BatteryPercentage * s_MaxBatteryGradientYScale, cachedBatteryGradient.cachedTransform.localScale.z);
			
		}
	}
	
	public SaveGame currentSave;
	[HideInInspector]
	private GameObject backgroundFade;
	[HideInInspector]
	private Vector3 tempVel;
}
