/*
 * Drives the transition between the main game and a mini-game scene. After the caller fills the
 * public fields and calls AnimIn, the loader drops in over the previous camera with a bounce,
 * takes over as main camera and removes the old scene. It then additively loads either the
 * mini-game named by sceneToLoad or GameScene. It hands the carried level, score, orb and battery
 * state to the newly loaded scene, slides itself away downward and destroys itself.
 */
using UnityEngine;
using System.Collections;

public class MiniGameLoader : MonoBehaviour {

	private Transform m_Transform;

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

	private Camera m_Camera;

	public Camera cachedCamera
	{
		get
		{
			if(m_Camera == null)
			{
				m_Camera = cachedTransform.FindChild("Main Camera").GetComponent<Camera>();
			}
			return m_Camera;
		}
	}

	[HideInInspector]
	public string previousScene;
	[HideInInspector]
	public Camera previousCamera;
	public bool toGameScene;

	public string sceneToLoad;
	[HideInInspector]
	public Vector3 levelPosition = Vector3.zero;
	[HideInInspector]
	public Level previousLevel;
	[HideInInspector]
	public TileMapColumn[] levelTileMapData;
	[HideInInspector]
	public int levelRightColumnIndex;
	[HideInInspector]
	public int currentScore;
	[HideInInspector]
	public bool[] collectedGreenOrbs;
	[HideInInspector]
	public float batteryPercentage;
	[HideInInspector]
	public RichieAnimation currentAnimation;
	[HideInInspector]
	public float animationTime;

	private float m_OldZ;
	
	void OnEnable()
	{
		// Keeps the original depth for coAnimIn and parks the object at z = 500 until the drop
		// starts.
		m_OldZ = cachedTransform.localPosition.z;
		cachedTransform.localPosition = new Vector3(cachedTransform.localPosition.x, cachedTransform.localPosition.y, 500f);
	}

	public void AnimIn()
	{
		StartCoroutine(coAnimIn());
	}

	private IEnumerator coAnimIn()
	{
		yield return new WaitForEndOfFrame();
		float startY = 0f;
		float endY = 0f;
		if(previousCamera)
		{
			// Starts one full camera height above the previous camera, since orthographicSize is
			// half the height, and settles at its y. Without a previous camera both values are 0,
			// so the object does not move.
			startY = previousCamera.transform.position.y + (previousCamera.orthographicSize * 2);
			endY = previousCamera.transform.position.y;
			cachedTransform.localPosition = new Vector3(previousCamera.transform.position.x, previousCamera.transform.position.y + (previousCamera.orthographicSize * 2), m_OldZ);
		}
		float t = 0f;
		float duration = 1f;
		while(t < duration)
		{
			t += Time.deltaTime;
			if(t > duration)
			{
				t = duration;
			}
			// t is clamped so the last frame lands exactly on endY.
			cachedTransform.localPosition = new Vector3(cachedTransform.localPosition.x, tk2dEasing.Ease(EasingDirection.Out, EasingType.Bounce, startY, endY, t / duration), cachedTransform.localPosition.z);
			yield return 0;
		}
		cachedCamera.enabled = true;
		cachedCamera.tag = "MainCamera";
		if(!toGameScene)
		{
			// previousScene names a root object of the old scene; an empty name skips this step.
			if(previousScene.Length > 0)
			{
				Destroy(GameObject.Find(previousScene));
			}
			if(previousCamera != null)
			{
				Destroy(previousCamera.gameObject);
			}
			yield return Resources.UnloadUnusedAssets();

			StartCoroutine(coLoadMiniGame());
		}
		else
		{
			// When returning to the game, the object removed is the mini-game's root, named
			// sceneToLoad plus Scene.
			Destroy(GameObject.Find(sceneToLoad + "Scene"));
			yield return Resources.UnloadUnusedAssets();
			StartCoroutine(coLoadGame());
		}
	}

	private IEnumerator coLoadMiniGame()
	{
		yield return Application.LoadLevelAdditiveAsync(sceneToLoad);

		//position camera
		cachedTransform.localPosition = new Vector3(0f, 0f, cachedTransform.localPosition.z);
		// The loader's own camera is switched off and untagged here, so it no longer counts as the
		// main camera.
		cachedCamera.enabled = false;
		cachedCamera.tag = "Untagged";

		yield return new WaitForSeconds(1);

		// The scene's root is found by the name sceneToLoad plus Scene and must carry a
		// MiniGameDataManager. The arrays are handed over by reference.
		MiniGameDataManager dataManager = GameObject.Find(sceneToLoad + "Scene").GetComponent<MiniGameDataManager>();
		dataManager.previousLevel = previousLevel;
		dataManager.levelTileMapData = levelTileMapData;
		dataManager.levelPosition = levelPosition;
		dataManager.levelRightColumnIndex = levelRightColumnIndex;
		
		dataManager.currentScore = currentScore;
		dataManager.collectedGreenOrbs = collectedGreenOrbs;
		dataManager.batteryPercentage = batteryPercentage;

		float fallSpeed = 50f;
		float fallVel = 100f;
		// fallSpeed grows by 100 each frame and is applied as fallSpeed * deltaTime; at 60 fps the
		// first frame moves 150 / 60 = 2.5 units. The loop stops once y is at or below -1152.
		while(cachedTransform.localPosition.y > -1152)
		{
			fallSpeed += fallVel;
			cachedTransform.localPosition -= new Vector3(0, fallSpeed / (1f / Time.deltaTime), 0);
			yield return 0;
		}

		//enable game script
		MiniGameMaster miniGameMaster = dataManager.GetComponent<MiniGameMaster>();
		if(miniGameMaster)
		{
			// The mini-game's own logic starts only here, after the loader has slid away.
			miniGameMaster.enabled = true;
		}
		
		Destroy(gameObject);
		yield return Resources.UnloadUnusedAssets();
	}

	private IEnumerator coLoadGame()
	{
		yield return Application.LoadLevelAdditiveAsync("GameScene");
		
		yield return new WaitForSeconds(1);

		//position camera and turn it on
		cachedTransform.localPosition = new Vector3(0f, 0f, cachedTransform.localPosition.z);
		GameObject.Find("GameScene/Main Camera").camera.enabled = true;
		cachedCamera.enabled = false;

		//pass the data from the minigame to the lvlLoader and gui
		CustomGUI gui = GameObject.Find("GameScene/GUI").GetComponent<CustomGUI>();
		// The GUI is sized to the array's length and then receives the same flag array.
		gui.cachedInfoOrbManager.SetNumOrbs(collectedGreenOrbs.Length);
		gui.cachedInfoOrbManager.orbCollected = collectedGreenOrbs;
		gui.scoreForCurrentScene = currentScore;
		gui.cachedScoreNum.text = string.Empty + currentScore;
		gui.cachedScoreNum.Commit();
		gui.batteryPercentage = batteryPercentage;
		gui.isUnderground = false;

		LevelLoader levelLoader = GameObject.Find("GameScene/LevelLoader").GetComponent<LevelLoader>();
		levelLoader.levelToLoad = previousLevel;
		levelLoader.isCustomBuild = true;
		levelLoader.levelTileMapData = levelTileMapData;
		levelLoader.customPosition = levelPosition;
		levelLoader.levelRightColumnIndex = levelRightColumnIndex;
		levelLoader.enabled = true;

		gui.ShowResume();

		if(SoundManager.Current != null)
		{
			AudioClip music = null;
			if(levelLoader.GetComponent<SoundBox>().TryGetMusicForKey("BackgroundMusic", out music))
			{
				SoundManager.Current.PlayMusic(music, 1f);
			}
		}

		float fallSpeed = 50f;
		float fallVel = 100f;
		while(cachedTransform.localPosition.y > -1152)
		{
			fallSpeed += fallVel;
			cachedTransform.localPosition -= new Vector3(0, fallSpeed / (1f / Time.deltaTime), 0);
			yield return 0;
		}

		//play animation
		levelLoader.StartCoroutine(levelLoader.coResumeMinigame(gui));

		Destroy(gameObject);
		yield return Resources.UnloadUnusedAssets();
	}
}
