/*
 * Fills the menu background with sprites that travel along random or fixed-direction paths.
 * MainMenuBGObjectCreator copies each inspector FlyingObject numToSpawn times in Start, and each
 * copy builds its own sprite GameObject with a Move component and, for most sprites, a Rotate
 * component. Every frame a coroutine picks, for each group, the first object not currently spawned
 * and launches it once that group's random pause has elapsed. An object becomes available again
 * when its Move completes, or when it leaves the shared screen rectangle after having been inside
 * it. OnDisable hides everything and OnEnable restarts the spawning loop.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

/* Used to dynamically generate and send off-screen elements on
 * infinite paths across the BG during the Main Menu.
 */
[Serializable]
public class FlyingObject {
  private GameObject m_GameObject;
  public GameObject cachedGameObject { get { return m_GameObject; } }
  
  private Move m_Move;

  private tk2dSprite m_Sprite;
  public tk2dSprite cachedSprite { get { return m_Sprite; } }
  
  public string spriteName = string.Empty;
  [HideInInspector]
  public int spriteID = -1;
  public int numToSpawn;
  public float duration;
  public Vector2 direction = Vector2.zero;
  public Vector3 spawnMin = Vector3.zero;
  public Vector3 spawnMax = Vector3.zero;
  public float minPauseBetween;
  public float maxPauseBetween;
  [HideInInspector]
  public float pauseBetween = -1.0f;
  [HideInInspector]
  public bool spawned;
  private bool becameVisible;
  public bool directional;
  
  /// <summary>
  /// Copies only the configuration fields, so each copy starts with no GameObject, spawned false
  /// and pauseBetween at -1, which means no pause has been drawn yet.
  /// </summary>
  public FlyingObject(FlyingObject other) {
    this.spriteName = other.spriteName;
    this.spriteID = other.spriteID;
    this.numToSpawn = other.numToSpawn;
    this.duration = other.duration;
    this.direction = other.direction;
    this.directional = other.directional;
    this.spawnMin = other.spawnMin;
    this.spawnMax = other.spawnMax;
    this.minPauseBetween = other.minPauseBetween;
    this.maxPauseBetween = other.maxPauseBetween;
  }
  
  /// <summary>
  /// This is shared by every instance, and a zero rect means it has not been computed yet. The
  /// first setup sizes it from the main camera with a 300 margin: with orthographicSize 384 and
  /// aspect 1.5 it becomes Rect(-876, -684, 1752, 1368).
  /// </summary>
  private static Rect s_ScreenRect = new Rect(0, 0, 0, 0);

  public void SetupWithParentAndCollection(Transform parent, tk2dSpriteCollection collection) {
    if (s_ScreenRect.Equals(new Rect(0, 0, 0, 0))) {
      float height = Camera.mainCamera.orthographicSize + 300;
      float width = Camera.mainCamera.aspect * Camera.mainCamera.orthographicSize + 300;
      s_ScreenRect = new Rect(-width, -height, width * 2, height * 2);
    }

    // A value of -1 means the ID is unresolved. Later copies take the resolved ID from the
    // previous copy, so the name lookup is skipped for them.
    if (spriteID == -1) {
      spriteID = collection.GetSpriteIdByName(spriteName);
    }

    // Setup the sprite's GameObject
    m_GameObject = new GameObject(spriteName);
	
    // Start it off invisible
    // Give it a tk2dSprite component and set it up for moving
    m_Sprite = m_GameObject.AddComponent<tk2dSprite>();
    m_Sprite.Start();
    m_Sprite.collection = collection.spriteCollection;
    m_Sprite.cachedTransform.parent = parent;
    m_Sprite.spriteId = spriteID;
    m_Sprite.cachedTransform.position = Vector3.zero;
    m_Sprite.cachedTransform.localPosition = Vector3.zero;
    m_Sprite.Build();
    m_Sprite.cachedRenderer.enabled = false;
    
    // Randomly decide whether to spawn this object instantly
    bool spawnImmediately = (UnityEngine.Random.Range(0, 2) == 1);
    if (spawnImmediately) {
      m_Sprite.cachedTransform.localPosition = new Vector3(UnityEngine.Random.Range(spawnMin.x, spawnMax.x),
                                                           UnityEngine.Random.Range(spawnMin.y, spawnMax.y),
                                                           spawnMin.z);
    }
    
    // Add the move component
    m_Move = m_GameObject.AddComponent<Move>();
    m_Move.enabled = false;
    m_Move.minPos = new Vector2(m_Sprite.cachedTransform.localPosition.x, m_Sprite.cachedTransform.localPosition.y);
    // A directional path runs 6000 units along direction from the start: a start of (100, 200)
    // with direction (-1, -0.5) gives a maxPos of (-5900, -2800).
    if (directional) {
      m_Move.maxPos = new Vector2(m_Sprite.cachedTransform.localPosition.x + direction.x * 6000,
                                  m_Sprite.cachedTransform.localPosition.y + direction.y * 6000);
    }
    else {
      // The end X is random in [-1700, 500]. If it lies left of minus half the rect's full width
      // (-876 in the example above), Y drops from the object's own height by 100 up to the rect
      // height; otherwise Y is drawn below the rect's lower half, whatever the start.
      float newMaxX = UnityEngine.Random.Range(-1700.0f, 500.0f);
      float newMaxY = newMaxX < -s_ScreenRect.width / 2 ?
                        UnityEngine.Random.Range( m_Sprite.cachedTransform.localPosition.y - 100 , m_Sprite.cachedTransform.localPosition.y - s_ScreenRect.height ) :
                        UnityEngine.Random.Range( -s_ScreenRect.height / 2 - 100, -s_ScreenRect.height - 100);
      m_Move.maxPos = new Vector2(newMaxX, newMaxY);
    }
    m_Move.duration = duration;
    m_Move.durationMinMax = new Vector2(duration, duration);
    m_Move.AnimTriggerEvent += CheckVisible;
    m_Move.AnimCompleteEvent += AnimEnd;
    if (spawnImmediately) {
      m_Sprite.cachedRenderer.enabled = true;
      // Starting partway along the path puts immediately spawned objects mid-flight instead of
      // having them all begin at their spawn points.
      m_Move.percentageComplete = UnityEngine.Random.Range(0.0f, 1.0f);
      m_Move.enabled = true;
      spawned = true;
      if (m_Move.percentageComplete < 0.0f || m_Move.percentageComplete > 1.0f) { m_Move.percentageComplete = 0.0f; }
    }
    m_Move.CustomCreate();
    
    // Give spinnable stuff a Rotate component
    if (!spriteName.Equals("Shooting-star")) {
      Rotate r = m_GameObject.AddComponent<Rotate>();
      r.randomDuration = true;
      r.durationMinMax = new Vector2(3, 12);
      if (spawnImmediately) {
        r.percentageComplete = UnityEngine.Random.Range(0.0f, 1.0f);
        r.enabled = true;
        if (r.percentageComplete < 0.0f || r.percentageComplete > 1.0f) { r.percentageComplete = 0.0f; }
      }
      r.CustomCreate();
    }
  }
  
  // Spawn me!
  public void Spawn() {
    // Resets the Move before giving it a new random start and a new path, built the same way as in
    // setup, so each launch takes a fresh route.
    m_Move.Reset();
    m_Sprite.cachedTransform.localPosition = new Vector3(UnityEngine.Random.Range(spawnMin.x, spawnMax.x),
                                                         UnityEngine.Random.Range(spawnMin.y, spawnMax.y),
                                                         spawnMin.z);
    m_Sprite.cachedRenderer.enabled = true;
    m_Move.minPos = new Vector2(m_Sprite.cachedTransform.localPosition.x, m_Sprite.cachedTransform.localPosition.y);
    if (directional) {
      m_Move.maxPos = new Vector2(m_Sprite.cachedTransform.localPosition.x + direction.x * 6000,
                                  m_Sprite.cachedTransform.localPosition.y + direction.y * 6000);
    }
    else {
      float newMaxX = UnityEngine.Random.Range(-1700.0f, 500.0f);
      float newMaxY = newMaxX < -s_ScreenRect.width / 2 ?
                        UnityEngine.Random.Range( m_Sprite.cachedTransform.localPosition.y - 100 , m_Sprite.cachedTransform.localPosition.y - s_ScreenRect.height ) :
                        UnityEngine.Random.Range( -s_ScreenRect.height / 2 - 100, -s_ScreenRect.height - 100);
      m_Move.maxPos = new Vector2(newMaxX, newMaxY);
    }
    m_Move.enabled = true;
    spawned = true;
  }

  // Temporarily halt animation progress
  private void Pause() {
    if (spawned) {
      m_Move.enabled = false;
    }
  }
  
  // Resume from where the object left off
  private void Resume() {
    if (spawned) {   
      m_Move.enabled = true;
    }
  }
  
  /// <summary>
  /// Clears the flags as well as hiding the sprite, so coSpawnObjects treats the object as free to
  /// spawn again.
  /// </summary>
  public void Disable() {
    if (m_Move != null) {
      m_Move.enabled = false;
    }
    cachedSprite.cachedRenderer.enabled = false;
    becameVisible = false;
    spawned = false;
  }

  /// <summary>
  /// The path has finished, so the object is hidden and marked unspawned, which makes it a
  /// candidate for the next spawn in its group.
  /// </summary>
  private void AnimEnd(CustomAnimation sender) {
    becameVisible = false;
    spawned = false;
    m_Move.enabled = false;
    m_Sprite.cachedRenderer.enabled = false;
  }

  // If we were visible, but are not, we are done (caled by CustomAnimation objects)
  private void CheckVisible(CustomAnimation sender) {
    if (!s_ScreenRect.Contains(m_Sprite.cachedTransform.position)) {
      if (becameVisible) {
        becameVisible = false;
        spawned = false;
        m_Move.enabled = false;
        m_Sprite.cachedRenderer.enabled = false;
      }
    }
    else {
      becameVisible = true;
    }
  }
  
  private void Destroy() {
    GameObject.Destroy(m_GameObject);
  }
}

public class MainMenuBGObjectCreator : MonoBehaviour {
  public tk2dSpriteCollection spriteCollection;
  public FlyingObject[] flyingObjects;
  
  /// <summary>
  /// Holds one list per flyingObjects entry, in the same order, which is how coSpawnObjects indexes
  /// its groups and timers.
  /// </summary>
  List<List<FlyingObject>> m_FlyingObjects = new List<List<FlyingObject>>();
  
  private void Start() {
    Transform cachedTransform = transform;
    int index = 0;
    foreach (FlyingObject flyingObj in flyingObjects) {
      m_FlyingObjects.Add(new List<FlyingObject>());
      // The first copy comes from the inspector entry and each later one from the copy before it.
      // With numToSpawn 3 that makes three objects, while 0 or 1 still makes one.
      m_FlyingObjects[index].Add(new FlyingObject(flyingObj));
      m_FlyingObjects[index][m_FlyingObjects[index].Count - 1].SetupWithParentAndCollection(cachedTransform, spriteCollection);
      for (int i = 0; i < m_FlyingObjects[index][m_FlyingObjects[index].Count - 1].numToSpawn - 1; ++i) {
        m_FlyingObjects[index].Add(new FlyingObject(m_FlyingObjects[index][m_FlyingObjects[index].Count - 1]));
        m_FlyingObjects[index][m_FlyingObjects[index].Count - 1].SetupWithParentAndCollection(cachedTransform, spriteCollection);
      }
      index++;
    }

    StartCoroutine(coSpawnObjects());
  }
  
  private void OnDisable() {
    foreach (List<FlyingObject> flyings in m_FlyingObjects) {
      foreach (FlyingObject flyObj in flyings) {
        flyObj.Disable();
      }
    }
  }
  
  /// <summary>
  /// On the first enable this runs before Start while the list is still empty, so only Start
  /// launches the coroutine. On later re-enables this restarts it, because the while (enabled) loop
  /// has ended.
  /// </summary>
  private void OnEnable() {
    if (m_FlyingObjects.Count > 0) {
      StartCoroutine(coSpawnObjects());
    }
  }
  
  private IEnumerator coSpawnObjects() {
    // One timer per group, created fresh on each run, so the pauses start again from zero after a
    // re-enable.
    float[] times = new float[m_FlyingObjects.Count];
    while (enabled) {
      for (int index = 0; index < times.Length; ++index) {

        // Only the first free object of a group is considered, and its pause is drawn once and
        // kept until it spawns. If every object in the group is out, the group's timer does not
        // advance.
        int indexToSpawn = -1;
        for (int j = 0; j < m_FlyingObjects[index].Count; ++j) {
          if (!m_FlyingObjects[index][j].spawned) {
            if (m_FlyingObjects[index][j].pauseBetween == -1.0f) {
              m_FlyingObjects[index][j].pauseBetween = UnityEngine.Random.Range(m_FlyingObjects[index][j].minPauseBetween, m_FlyingObjects[index][j].maxPauseBetween);
            }
            indexToSpawn = j;
            break;
          }
        }
        
        if (indexToSpawn == -1) { continue; }
        
        times[index] += Time.deltaTime;
        // With a drawn pause of 2.5, the timer gathers deltaTime until it reaches at least 2.5.
        // Then it resets to 0, the object's pause goes back to -1 and the object spawns, so a
        // group launches at most one object per pause.
        if (times[index] >= m_FlyingObjects[index][indexToSpawn].pauseBetween) {
          times[index] = 0.0f;
          m_FlyingObjects[index][indexToSpawn].pauseBetween = -1.0f;
          m_FlyingObjects[index][indexToSpawn].Spawn();
        }
      }
      // Waits one frame, so the timers above advance by exactly one deltaTime per frame.
      yield return 0;
    }
  }
}
