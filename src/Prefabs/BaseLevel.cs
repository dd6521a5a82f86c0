using UnityEngine;

[ExecuteInEditMode]
public abstract class BaseLevel : MonoBehaviour
{
    #region | Cached Objects and Variables |

    // The GameObject attached this Script.
    GameObject m_GameObject;
    // The Transform attached to this GameObject.
    Transform m_Transform;

    // The Main GameObject that contains all of the individual SubLevel Parts.
    Transform m_LevelObjectsTransform;

    // Reference to the Rigidbody on m_LevelObjectsTransform.
    Rigidbody m_RigidBody;

    // An Array of each GameObject with a SubLevelPart Script Attached as a Child of the m_LevelObjectsTransform.
    BaseLevelPart[] m_Parts;

    // A List of Lists of SubLevelParts.
    System.Collections.Generic.List<System.Collections.Generic.List<BaseLevelPart>> m_PagedParts;

    // The Cached Camera this Level is added to.
    Camera m_Camera;

    // The CustomGUI inside this Scene.
    CustomGUI m_GUI;

    // Screen Rect based off of the Current Resolution.
    static bool s_ScreenRectSetup;
    static Rect s_ScreenRect;
    /// <summary>
    /// These are static, so every level shares the sizes from whichever level first reads them with
    /// a camera. -1 marks a size as not yet read.
    /// </summary>
    static float s_ScreenWidth = -1;
    static float s_ScreenHeight = -1;

    // Screen Rect based off of the Current Resolution, but **much taller vertically.
    static bool s_ScreenRectXSetup;
    static Rect s_ScreenRectX;

    // A Gradient of Colors that the Background Sky of this Level uses.
    protected FourVertexGradient m_SkyGrad;
    #endregion

    #region | Variables |

    protected float m_GroundY;

    protected float m_MinX;

    protected float m_MaxX;

    protected Vector3 m_BottomLeftCorner;

    // Whether this Level has been setup or not.
    protected bool m_IsSetup;

    Vector3 m_OldPosition;
    #endregion

    // Use this for initialization
    public virtual void Start ()
    {
    }

    #region | Set-Up |
    protected virtual void OnEnable()
    {
        // Because of ExecuteInEditMode this also runs in the editor. Only the first enable does
        // Setup; later enables just rebuild.
        if (!m_IsSetup)
            Setup();
        else
            Build();
    }

    // Load the Level and Build it - This SubLevel has never been setup before.     
    protected virtual void Setup()
    {
        m_IsSetup = true;
        Build();

        if (cachedParts == null || cachedParts.Length == 0)
            Debug.Log("Error! No Cached Parts!");
    }

    // Reload the Level - This SubLevel has been setup before.
    virtual public void Build()
    {
        // The corner added by the last Build is taken off first, so that each enable does not add it again.
        m_MinX = m_MinX - m_OldPosition.x + m_BottomLeftCorner.x;
        m_MaxX = m_MaxX - m_OldPosition.x + m_BottomLeftCorner.x;
        // Storing the corner used now lets the next Build undo exactly this offset. For example,
        // with minX 0 and the corner moving from x 0 to x 10, minX becomes 10, and a second Build
        // at x 10 keeps it at 10.
        m_OldPosition = m_BottomLeftCorner;
    }
    #endregion

    #region | Public Accessors / Modifiers |

    public GameObject cachedGameObject
    {
        get
        {
            if (m_GameObject == null)
                m_GameObject = gameObject;
            return m_GameObject;
        }
    }

    public Transform cachedTransform
    {
        get
        {
            if (m_Transform == null)
                m_Transform = GetComponent<Transform>();
            return m_Transform;
        }
    }

    public Transform cachedLevelObjectsTransform
    {
        get
        {
            if (m_LevelObjectsTransform == null)
                m_LevelObjectsTransform = cachedTransform.FindChild("LevelObjects");
            return m_LevelObjectsTransform;
        }
    }

    public Rigidbody cachedRigidBody
    {
        get
        {
            if (m_RigidBody == null)
            {
                m_RigidBody = cachedLevelObjectsTransform.GetComponent<Rigidbody>();
            }
            return m_RigidBody;
        }
    }

    public BaseLevelPart[] cachedParts
    {
        get
        {
            if (m_Parts == null)
            {
                m_Parts = GetComponentsInChildren<BaseLevelPart>();
            }
            return m_Parts;
        }
        set
        {
            // Any assigned value is discarded; assigning only clears the cache so the next get
            // rescans the children.
            m_Parts = null;
        }
    }

    public FourVertexGradient cachedSkyGrad
    {
        get
        {
            if (m_SkyGrad == null)
            {
                var t = cachedTransform.FindChild("Sky");
                // A missing Sky child is created and given a new gradient.
                if (t == null)
                {
                    var go = new GameObject("Sky");
                    t = go.GetComponent<Transform>();
                    t.parent = cachedTransform;
                    m_SkyGrad = go.AddComponent<FourVertexGradient>();
                }
                else
                {
                    m_SkyGrad = cachedTransform.FindChild("Sky").GetComponent<FourVertexGradient>();
                }

                // Set the Position of the Sky Gradient.
                t.localPosition = new Vector3(0, 0, 50);

                // Make the scale of the sky gradient as wide as the camera.
                t.localScale = new Vector3(cachedCamera.orthographicSize * cachedCamera.aspect, cachedCamera.orthographicSize, 1);

            }
            return m_SkyGrad;
        }
    }

    public Camera cachedCamera
    {
        get
        {
            if (m_Camera == null)
            {
                Transform t = cachedTransform;
                while (t && t.camera == null) t = t.parent;

                if (t != null && t.camera != null)
                {
                    m_Camera = t.camera;
                }
                if (m_Camera == null)
                {
                    m_Camera = Camera.mainCamera;
                }
            }
            return m_Camera;
        }
    }

    public Rect cachedScreenRect
    {
        get
        {
            if (!s_ScreenRectSetup)
            {
                // The flag stays false without a camera, so a rect built from unset sizes is
                // rebuilt on a later access.
                s_ScreenRectSetup = cachedCamera != null;
                // This is a half-size box padded by 75 on every side. Width 8 and height 5 give a
                // Rect of (-83, -80, 166, 160).
                s_ScreenRect = new Rect(-cachedScreenWidth - 75, -cachedScreenHeight - 75, cachedScreenWidth * 2 + 150, cachedScreenHeight * 2 + 150);
            }
            return s_ScreenRect;
        }
    }

    public Rect cachedScreenRectX
    {
        get
        {
            if (!s_ScreenRectXSetup)
            {
                s_ScreenRectXSetup = cachedCamera != null;
                // Height 5 gives y -50 and height 100, which is ten half-heights above and below.
                s_ScreenRectX = new Rect(-cachedScreenWidth - 75, -cachedScreenHeight * 10, cachedScreenWidth * 2 + 150, cachedScreenHeight * 20);
            }
            return s_ScreenRectX;
        }
    }

    public float cachedScreenWidth
    {
        get
        {
            if (s_ScreenWidth == -1 && cachedCamera != null)
                s_ScreenWidth = cachedCamera.orthographicSize * cachedCamera.aspect;
            return s_ScreenWidth;
        }
        // The assigned value is ignored. Assigning clears the cached width and both rects, so all
        // three are recomputed from the camera on their next read.
        set { s_ScreenWidth = -1; s_ScreenRectSetup = s_ScreenRectXSetup = false; }
    }

    public float cachedScreenHeight
    {
        get
        {
            if (s_ScreenHeight == -1 && cachedCamera != null)
                s_ScreenHeight = cachedCamera.orthographicSize;
            return s_ScreenHeight;
        }
        // The assigned value is ignored. Assigning clears the cached height and both rects, so all
        // three are recomputed from the camera on their next read.
        set { s_ScreenHeight = -1; s_ScreenRectSetup = s_ScreenRectXSetup = false; }
    }

    public CustomGUI cachedGUI
    {
        get
        {
            if (this.m_GUI == null)
            {
                CustomGUI gui = null;
                Transform parent = cachedTransform.parent;
                // Each ancestor's whole subtree is searched, moving upward, so the nearest
                // ancestor holding a CustomGUI wins. If none is found, the field stays null and
                // every later read searches and logs again.
                while (!gui && parent)
                {
                    gui = parent.GetComponentInChildren<CustomGUI>();
                    if (!gui)
                    {
                        parent = parent.parent;
                    }
                }
                if (gui)
                {
                    m_GUI = gui;
                }
                else
                {
                    Debug.LogError("Error! Couldn't Find GUI in Scene");
                }
            }
            return this.m_GUI;
        }
        set
        {
            this.m_GUI = value;
        }
    }

    public float groundY
    {
        get { return m_GroundY; }
        set { m_GroundY = value; }
    }

    public float minX
    {
        get { return m_MinX; }
        set { m_MinX = value; }
    }

    public float maxX
    {
        get { return m_MaxX; }
        set { m_MaxX = value; }
    }
    #endregion
}
