/*
 * Drops a loading panel onto the screen with a bounce, then additively loads either the menu
 * scenes or the game scene, hands the camera over to them and lets the panel fall away before
 * destroying it. AnimIn runs coAnimIn, which places the panel at y 1152, fades the music, eases
 * the panel down to y 0 and then enables its own camera tagged MainCamera. AnimOut runs coAnimOut,
 * which turns that camera off again and moves the panel down from wherever it rests, so it is
 * meant to follow AnimIn. The cached properties look up the transform, the "BG" child sprite and
 * the "Main Camera" child camera once and reuse them.
 */
using UnityEngine;
using System.Collections;

public class LoadingScreen : MonoBehaviour {
	
	private Transform m_Transform;
	private Camera m_Camera;
	private tk2dSprite m_BG;
	public bool printLoadedResources = false;

	/// <summary>
	/// Only the game-scene branch of coAnimOut reads this; it is handed to the LevelLoader.
	/// </summary>
	public Level levelToLoad = Level.China;
	
	public Transform cachedTransform{
		get{
			if(m_Transform == null){
				m_Transform = GetComponent<Transform>();
			}
			return m_Transform;
		}
	}
	public tk2dSprite cachedBG{
		get{
			if(m_BG == null){
				m_BG = cachedTransform.FindChild("BG").GetComponent<tk2dSprite>();
			}
			return m_BG;
		}
	}
	public Camera cachedCamera{
		get{
			if(m_Camera == null){
				m_Camera = cachedTransform.FindChild("Main Camera").camera;
			}
			return m_Camera;
		}
	}

	public void AnimIn(){
		StartCoroutine(coAnimIn());
	}

	public IEnumerator coAnimIn(){
		// Starting at 1152 matches the start value of the ease below, so the first frame shows no
		// jump.
		cachedTransform.localPosition = new Vector3(cachedTransform.localPosition.x,1152f,cachedTransform.localPosition.z);
		cachedBG.cachedRenderer.enabled = true;
		if(SoundManager.Current)
		{
			SoundManager.Current.StopMusic(1f);
		}
		float t = 0;
		float duration = 1f;
		while(t < duration)
		{
			t += Time.deltaTime;
			// Clamping makes the last frame ease at t/duration = 1, which lands the panel exactly
			// at y 0.
			if(t > duration)
			{
				t = duration;
			}
			cachedTransform.localPosition = new Vector3(cachedTransform.localPosition.x,
				tk2dEasing.Ease(EasingDirection.Out,EasingType.Bounce,1152,0,t/duration),
				cachedTransform.localPosition.z);
			yield return 0;
		}
		cachedCamera.enabled = true;
		cachedCamera.tag = "MainCamera";
	}

	public void AnimOut(bool animToMenus){
		StartCoroutine(coAnimOut(animToMenus));
	}


	public IEnumerator coAnimOut(bool animToMenus){
		//LoadingScreen Anim Out
		yield return Resources.UnloadUnusedAssets();
		if(animToMenus) {
			Debug.Log("Adding Menu Scenes");
			yield return Application.LoadLevelAdditiveAsync("LevelSelect");
			yield return Application.LoadLevelAdditiveAsync("MenuTransition");
			Debug.Log("Menu Scenes Added");
			GameObject levelSelectObj = GameObject.Find("LevelSelect");
			levelSelectObj.GetComponent<LevelSelectWorld>().AppearAndEnable();
			Debug.Log("Appear and Enable Called");
			if(SoundManager.Current != null)
			{
				AudioClip music = null;
				if(levelSelectObj.GetComponent<SoundBox>().TryGetMusicForKey("BackgroundMusic",out music))
				{
					SoundManager.Current.PlayMusic(music, 1f);
				}
			}
		} else {
			yield return Application.LoadLevelAdditiveAsync("GameScene");
			// This path needs a root "GameScene" with a "LevelLoader" child. The level is assigned
			// before the loader is enabled.
			LevelLoader loader = GameObject.Find("GameScene/LevelLoader").GetComponent<LevelLoader>();
			loader.levelToLoad = levelToLoad;
			loader.enabled = true;
			if(SoundManager.Current != null)
			{
				AudioClip music = null;
				if(loader.GetComponent<SoundBox>().TryGetMusicForKey("BackgroundMusic",out music))
				{
					SoundManager.Current.PlayMusic(music, 1f);
				}
			}
		}
		// In the menu branch this object may not exist, so the camera is enabled only if it is
		// found.
		GameObject gameSceneCam = GameObject.Find("GameScene/Main Camera");
		if(gameSceneCam){
			gameSceneCam.camera.enabled = true;
		}
		cachedCamera.enabled = false;
		// Clearing the tag means Camera.main no longer returns this camera.
		cachedCamera.tag = "Untagged";
		
		yield return new WaitForSeconds(0.5f);
		float fallSpeed = 50f;
		float fallVel = 100f;
		// fallSpeed/(1/deltaTime) is fallSpeed*deltaTime, so the panel speeds up by 100 units per
		// second each frame. At 60 fps the first step is 150/60 = 2.5 units, the next 250/60 ≈
		// 4.2, and so on until y drops below -1152.
		while(cachedTransform.localPosition.y > -1152) {
			fallSpeed += fallVel;
			cachedTransform.localPosition -= new Vector3(0,fallSpeed/(1f/Time.deltaTime),0);
			yield return 0;
		}
		// The child sprites are destroyed, unused assets are unloaded again, and then the panel
		// object itself is destroyed.
		tk2dSprite[] children = cachedTransform.GetComponentsInChildren<tk2dSprite>();
		for (int i = children.Length - 1; i >= 0; i--) {
			Destroy(children[i].gameObject);
		}
		
		yield return Resources.UnloadUnusedAssets();
		
		Destroy(gameObject);
	}

}
