/*
 * Runs one appliance character on a map: it finds its parts and prefabs on demand, falls onto
 * ground, and hands its behaviour to a state object that can be swapped. Start gives it a
 * kinematic rigidbody, runs coFall if it was placed while falling, and then switches to Move
 * unless a state already exists. While it falls, OnTriggerStay takes the first Collidable box at
 * or below it and records the landing height and walking bounds that coFall and the states read.
 * SetState exits the old state before it builds and enters the new one, and its Die case stops
 * every coroutine and raises ApplianceDied. Pause and Freeze both hold coFall where it is.
 */
using UnityEngine;
using System.Collections;

public class BaseAppliance : MonoBehaviour
{
	//---------------------------
	// Static Variables
	//---------------------------
	public static int s_BulbOn = -1;
	public static int s_BulbOff = -1;

	/// <summary>
	/// Shared by every instance and filled on first read by LoadPrefab, so each prefab is loaded
	/// from Resources at most once per run while it stays alive.
	/// </summary>
	private static BaseAppliance s_MicrowavePrefab;
	private static BaseAppliance s_BulbPrefab;
	private static BaseAppliance s_FridgePrefab;
	private static BaseAppliance s_IronPrefab;
	private static BaseAppliance s_KettlePrefab;
	private static BaseAppliance s_OvenPrefab;
	private static BaseAppliance s_PhonePrefab;
	private static BaseAppliance s_TelevisionPrefab;
	private static BaseAppliance s_ToasterPrefab;
	private static BaseAppliance s_WashingMachinePrefab;

	public delegate void ApplianceDiedDelegate(BaseAppliance sender);
	/// <summary>
	/// Raised only from SetState(Die), after StopAllCoroutines and after the die state has been
	/// built but before it is entered.
	/// </summary>
	public event ApplianceDiedDelegate ApplianceDied;

	// Cached Variables
	private Transform m_Transform;
	private BoxCollider m_Collider;
	private CustomGUI m_GUI;
	private tk2dSprite m_Body, m_Eyes, m_EyeLeft, m_EyeRight, m_Mouth, m_LeftFoot, m_RightFoot;
	/// <summary>
	/// -1 means the sprite id has not been looked up yet; cachedSadMouth and cachedClosedEyes retry
	/// while it stays -1.
	/// </summary>
	private int m_SadMouth = -1, m_ClosedEyes = -1;

	// Local Variables
	private BaseApplianceState m_State;
	/// <summary>
	/// Reads Idle before any state object exists, because m_State stays null until the first
	/// SetState call.
	/// </summary>
	private ApplianceState m_CurrentState = ApplianceState.Idle;
	private bool m_IsPaused = false;
	private int m_CollidableLayer = -1;

	public Appliance applianceType = Appliance.Fridge;
	public float moveSpeed = 200f;
	public float jumpVelocity = 1200f;
	public float fallVelocity = 2000f;
	public float landPauseTime = 0.5f;

	[HideInInspector]
	public Transform target;
	[HideInInspector]
	public TileMapColumn[] columnData;
	[HideInInspector]
	public int currentIndex = -1;
	[HideInInspector]
	public Transform currentColumnTransform;
	[HideInInspector]
	public bool usesMinGround = false;
	[HideInInspector]
	public bool canUseMinGround = false;
	[HideInInspector]
	public float minGroundY = 0f;
	[HideInInspector]
	public float moveDistance = 0f;
	[HideInInspector]
	public float xMin = 0f;
	[HideInInspector]
	public float xMax = 0f;
	[HideInInspector]
	public BoxCollider ground;
	[HideInInspector]
	public Transform groundTrans;
	[HideInInspector]
	public tk2dSlicedSprite platformToStayOnSprite;
	[HideInInspector]
	public float landYPos = -2000f;
	[HideInInspector]
	public float currYVel = 0f;
	[HideInInspector]
	public bool isFalling = false;
	[HideInInspector]
	public bool isJumping = false;
	[HideInInspector]
	public bool atEdge = false;
	[HideInInspector]
	public float pauseTime = 0f;
	[HideInInspector]
	public float time = 0f;

	//---------------------------
	// MonoBehaviour Methods
	//---------------------------
	IEnumerator Start()
	{
		// Looked up once here; OnTriggerStay compares against it, so a trigger that fires before
		// Start has run finds -1 and is ignored.
		m_CollidableLayer = LayerMask.NameToLayer("Collidable");

		// A body of its own, so that the platforms of the map it moves with and Richie meet it
		if (rigidbody == null)
		{
			// Kinematic and without gravity, so physics never moves it; coFall and the states set
			// the position themselves.
			Rigidbody body = gameObject.AddComponent<Rigidbody>();
			body.isKinematic = true;
			body.useGravity = false;
		}

		// Placed by the map without a state: fall onto the ground first, then move
		if (m_State == null)
		{
			// isFalling is set by whoever placed it before Start ran; otherwise it starts moving
			// where it stands.
			if (isFalling)
			{
				yield return StartCoroutine(coFall());
			}
			// Checked again because coFall can end by calling SetState(Die) when it drops below
			// the world, and Move must not replace that.
			if (m_State == null)
			{
				SetState(ApplianceState.Move);
			}
		}
	}

	void OnTriggerStay(Collider col)
	{
		// Only the first suitable collider counts: once ground is set, later overlaps during the
		// same fall are ignored.
		if (!isFalling || ground != null || !col.enabled || col.gameObject.layer != m_CollidableLayer)
		{
			return;
		}

		// Colliders on the Collidable layer are expected to be BoxColliders; this cast throws for
		// any other kind.
		BoxCollider collider = (BoxCollider)col;
		// Converted into the parent's space so it can be compared with localPosition, which is
		// also relative to the parent.
		Vector3 groundPos = cachedTransform.parent.InverseTransformPoint(collider.transform.position);
		// A platform whose origin lies above the appliance is skipped, so only something it can
		// drop onto becomes its ground.
		if (cachedTransform.localPosition.y < groundPos.y)
		{
			return;
		}

		ground = collider;
		groundTrans = collider.transform;
		platformToStayOnSprite = collider.GetComponent<tk2dSlicedSprite>();
		// The top of the box, taken as origin plus full height: a platform at y 100 with size.y 64
		// gives a landing height of 164.
		landYPos = groundPos.y + collider.size.y;

		if (!usesMinGround)
		{
			// Over a hidden sliced platform it walks moveDistance either way from where it landed,
			// for example x 500 and moveDistance 150 give 350 to 650; otherwise it walks the
			// collider's width from its origin.
			if (platformToStayOnSprite != null && !platformToStayOnSprite.cachedRenderer.enabled)
			{
				xMin = cachedTransform.localPosition.x - moveDistance;
				xMax = cachedTransform.localPosition.x + moveDistance;
			}
			else
			{
				xMin = groundPos.x;
				xMax = groundPos.x + collider.size.x;
			}
		}
	}

	//---------------------------
	// Custom Methods
	//---------------------------
	public void SetState(ApplianceState state)
	{
		if (m_State != null)
		{
			// The old state exits before m_CurrentState changes, so ExitState still sees the
			// previous value.
			m_State.ExitState();
		}

		m_CurrentState = state;
		switch (state)
		{
			case ApplianceState.Idle:
				m_State = new ApplianceIdleState(this);
				break;
			case ApplianceState.Move:
				m_State = new ApplianceMoveState(this);
				break;
			case ApplianceState.Special:
				m_State = new ApplianceSpecialState(this);
				break;
			case ApplianceState.Die:
				// The other states' loops end with it
				StopAllCoroutines();
				m_State = new ApplianceDieState(this);
				if (ApplianceDied != null)
				{
					ApplianceDied(this);
				}
				break;
		}

		m_State.EnterState();
	}

	public IEnumerator coFall()
	{
		isFalling = true;

		// Also ends if the state becomes Die, for example through SetState called from elsewhere.
		while (isFalling && m_CurrentState != ApplianceState.Die)
		{
			// Waits without moving while the component is disabled by Freeze or paused, since
			// disabling a MonoBehaviour does not stop its coroutines.
			while (!enabled || isPaused)
			{
				yield return 0;
			}

			// Snapping to landYPos keeps a large last step from leaving it sunk into the platform.
			if (ground != null && cachedTransform.localPosition.y <= landYPos)
			{
				cachedTransform.localPosition = new Vector3(cachedTransform.localPosition.x, landYPos, cachedTransform.localPosition.z);
				currYVel = 0f;
				isFalling = false;
			}
			else if ((usesMinGround || canUseMinGround) && cachedTransform.localPosition.y <= minGroundY)
			{
				// The fallback floor: the first time it is used, usesMinGround is set and walking
				// bounds of moveDistance each way are centred on the landing x.
				cachedTransform.localPosition = new Vector3(cachedTransform.localPosition.x, minGroundY, cachedTransform.localPosition.z);
				currYVel = 0f;
				isFalling = false;

				if (!usesMinGround)
				{
					usesMinGround = true;
					xMin = cachedTransform.localPosition.x - moveDistance;
					xMax = cachedTransform.localPosition.x + moveDistance;
				}
			}
			else if (cachedTransform.position.y < -1500f)
			{
				// Fell off the world
				isFalling = false;
				// Die stops all coroutines, this one included, so the yield break only matters if
				// that changes.
				SetState(ApplianceState.Die);
				yield break;
			}
			else
			{
				// Dividing by 1/deltaTime is multiplying by deltaTime: with fallVelocity 2000 and
				// 0.02 s frames the speed drops by 40 per frame, capped at -2800.
				if (currYVel - fallVelocity / (1f / Time.deltaTime) < -(fallVelocity * 1.4f))
				{
					currYVel = -(fallVelocity * 1.4f);
				}
				else
				{
					currYVel -= fallVelocity / (1f / Time.deltaTime);
				}
				// At the -2800 cap and 0.02 s frames it moves down 56 units per frame; only this
				// branch yields, so the landing branches end the loop at once.
				cachedTransform.localPosition += new Vector3(0f, currYVel / (1f / Time.deltaTime), 0f);
				yield return 0;
			}
		}
	}

	public void Pause()
	{
		m_IsPaused = true;
	}

	public void Resume()
	{
		m_IsPaused = false;
	}

	// Its column has left the screen
	public void Freeze()
	{
		enabled = false;
	}

	public void UnFreeze()
	{
		enabled = true;
	}

	public void Show()
	{
		foreach (Renderer r in GetComponentsInChildren<Renderer>())
		{
			r.enabled = true;
		}
	}

	public void Hide()
	{
		foreach (Renderer r in GetComponentsInChildren<Renderer>())
		{
			r.enabled = false;
		}
	}

	private static BaseAppliance LoadPrefab(ref BaseAppliance prefab, string name)
	{
		if (prefab == null)
		{
			// Loads Resources/Prefabs/<name> only while the slot is null; a later call finds the
			// stored component and skips the load.
			GameObject prefabObject = Resources.Load("Prefabs/" + name, typeof(GameObject)) as GameObject;
			prefab = prefabObject.GetComponent<BaseAppliance>();
		}
		return prefab;
	}

	//---------------------------
	// Getters / Setters
	//---------------------------
	public ApplianceState currentState
	{
		get { return m_CurrentState; }
	}

	public bool isPaused
	{
		get { return m_IsPaused; }
	}

	// The walkers, which the map brings onto the ground row from the side
	public bool isSideways
	{
		get
		{
			// Only these four types return true; every other appliance type returns false.
			switch (applianceType)
			{
				case Appliance.Fridge:
				case Appliance.Kettle:
				case Appliance.Microwave:
				case Appliance.Toaster:
					return true;
			}
			return false;
		}
	}

	public float charTopY
	{
		// World y of the box top: position y 100, center.y 32 and size.y 64 give 100 + 32 + 32 =
		// 164.
		get { return cachedTransform.position.y + cachedCollider.center.y + cachedCollider.size.y / 2f; }
	}

	public Transform cachedTransform
	{
		get
		{
			if (m_Transform == null)
			{
				m_Transform = GetComponent<Transform>();
			}
			return m_Transform;
		}
	}

	public BoxCollider cachedCollider
	{
		get
		{
			if (m_Collider == null)
			{
				m_Collider = GetComponent<BoxCollider>();
			}
			return m_Collider;
		}
	}

	public CustomGUI cachedGUI
	{
		get
		{
			if (m_GUI == null)
			{
				CustomGUI gui = null;
				Transform currentRoot = cachedTransform.parent;

				// Walks up the parents, looking at each level for a child named GUI that has a
				// CustomGUI, and stops at the first one found.
				while (gui == null && currentRoot != null)
				{
					Transform guiTransform = currentRoot.FindChild("GUI");
					gui = guiTransform != null ? guiTransform.GetComponent<CustomGUI>() : null;

					if (gui == null)
					{
						currentRoot = currentRoot.parent;
					}
				}

				if (gui != null)
				{
					m_GUI = gui;
				}
				else
				{
					// m_GUI stays null here, so every later read walks the hierarchy again and
					// logs again.
					Debug.LogError("Error! Couldn't Find GUI in Scene");
				}
			}
			return m_GUI;
		}
	}

	public tk2dSprite cachedBody
	{
		get
		{
			if (m_Body == null)
			{
				Transform body = cachedTransform.FindChild("Body");
				// If the child is missing the field stays null and the search repeats on the next
				// read; the other part getters below work the same way.
				if (body) m_Body = body.GetComponent<tk2dSprite>();
			}
			return m_Body;
		}
	}

	public tk2dSprite cachedEyes
	{
		get
		{
			if (m_Eyes == null)
			{
				Transform eyes = cachedTransform.FindChild("Eyes");
				if (eyes) m_Eyes = eyes.GetComponent<tk2dSprite>();
			}
			return m_Eyes;
		}
	}

	public tk2dSprite cachedEyeLeft
	{
		get
		{
			if (m_EyeLeft == null)
			{
				Transform eyes = cachedTransform.FindChild("EyeLeft");
				if (eyes) m_EyeLeft = eyes.GetComponent<tk2dSprite>();
			}
			return m_EyeLeft;
		}
	}

	public tk2dSprite cachedEyeRight
	{
		get
		{
			if (m_EyeRight == null)
			{
				Transform eyes = cachedTransform.FindChild("EyeRight");
				if (eyes) m_EyeRight = eyes.GetComponent<tk2dSprite>();
			}
			return m_EyeRight;
		}
	}

	public tk2dSprite cachedMouth
	{
		get
		{
			if (m_Mouth == null)
			{
				Transform mouth = cachedTransform.FindChild("Mouth");
				if (mouth) m_Mouth = mouth.GetComponent<tk2dSprite>();
			}
			return m_Mouth;
		}
	}

	public tk2dSprite cachedLeftFoot
	{
		get
		{
			if (m_LeftFoot == null)
			{
				Transform foot = cachedTransform.FindChild("FootLeft");
				if (foot) m_LeftFoot = foot.GetComponent<tk2dSprite>();
			}
			return m_LeftFoot;
		}
	}

	public tk2dSprite cachedRightFoot
	{
		get
		{
			if (m_RightFoot == null)
			{
				Transform foot = cachedTransform.FindChild("FootRight");
				if (foot) m_RightFoot = foot.GetComponent<tk2dSprite>();
			}
			return m_RightFoot;
		}
	}

	public int cachedSadMouth
	{
		get
		{
			if (m_SadMouth == -1)
			{
				// The sprite name is built from the enum name, so a Fridge looks up "Fridge mouth
				// sad" in the mouth sprite's collection.
				cachedMouth.TryGetSpriteIdByName(applianceType + " mouth sad", out m_SadMouth);
			}
			return m_SadMouth;
		}
	}

	public int cachedClosedEyes
	{
		get
		{
			if (m_ClosedEyes == -1)
			{
				cachedEyes.TryGetSpriteIdByName(applianceType + " eyes closed", out m_ClosedEyes);
			}
			return m_ClosedEyes;
		}
	}

	public static BaseAppliance microwavePrefab
	{
		// Each of these getters passes its own static slot and the prefab name under Prefabs, so
		// every type is loaded and cached on its own.
		get { return LoadPrefab(ref s_MicrowavePrefab, "Microwave"); }
	}

	public static BaseAppliance bulbPrefab
	{
		get { return LoadPrefab(ref s_BulbPrefab, "Bulb"); }
	}

	public static BaseAppliance fridgePrefab
	{
		get { return LoadPrefab(ref s_FridgePrefab, "Fridge"); }
	}

	public static BaseAppliance ironPrefab
	{
		get { return LoadPrefab(ref s_IronPrefab, "Iron"); }
	}

	public static BaseAppliance kettlePrefab
	{
		get { return LoadPrefab(ref s_KettlePrefab, "Kettle"); }
	}

	public static BaseAppliance ovenPrefab
	{
		get { return LoadPrefab(ref s_OvenPrefab, "Oven"); }
	}

	public static BaseAppliance phonePrefab
	{
		get { return LoadPrefab(ref s_PhonePrefab, "Phone"); }
	}

	public static BaseAppliance televisionPrefab
	{
		get { return LoadPrefab(ref s_TelevisionPrefab, "Television"); }
	}

	public static BaseAppliance toasterPrefab
	{
		get { return LoadPrefab(ref s_ToasterPrefab, "Toaster"); }
	}

	public static BaseAppliance washingMachinePrefab
	{
		get { return LoadPrefab(ref s_WashingMachinePrefab, "WashingMachine"); }
	}
}
