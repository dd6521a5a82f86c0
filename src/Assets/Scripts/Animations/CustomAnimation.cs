/*
 * Provides the shared base for sprite animations that are driven by one coroutine per component.
 * Enabling the component runs Setup once, which caches components and picks the duration and start
 * time, and then starts the subclass's coPlayAnimation. Disabling it stops every coroutine on it.
 * Subclasses advance the protected timer m_T and the direction flag between frames, and call
 * OnComplete at the end of a cycle. OnComplete raises AnimCompleteEvent and can switch on other
 * animations of a chosen type. A cached transform marks setup as done, so re-enabling resumes from
 * the current m_T instead of rerolling it.
 */
using UnityEngine;
using System.Collections;

public abstract class CustomAnimation : MonoBehaviour
{
    public delegate void CustomAnimationDelegate(CustomAnimation sender);

    public int animID;

    public bool randomDuration;
    /// <summary>
    /// When randomDuration is false only x is used. When it is true, duration is drawn from the
    /// range [x, y].
    /// </summary>
    public Vector2 durationMinMax = Vector2.zero;

    [HideInInspector]
    public float duration;
    /// <summary>
    /// Fraction of duration used as the starting m_T when randomiseStart is off; 0.25 with a
    /// duration of 2 starts the cycle at 0.5.
    /// </summary>
    public float percentageComplete;
    public bool randomiseStart;
    public bool shouldTrigger;
    public GameObject triggerTarget;
    public string triggerMessage = string.Empty;
    public bool stopLoop;

    /// <summary>
    /// Elapsed time within the current cycle. Subclasses interpolate from it, and CopyState
    /// transfers it between components.
    /// </summary>
    protected float m_T;
    protected bool m_MovingForward;

    public EasingType easingType = EasingType.Lerp;
    public EasingDirection easingDir;

    public bool onCompleteTriggerAnim;
    /// <summary>
    /// Any value in [0, 1] opens the trigger path in OnComplete just as onCompleteTriggerAnim does;
    /// -1 leaves it closed. OnComplete does not compare the percentage against progress.
    /// </summary>
    public float atPercentageTriggerAnim = -1;
    protected bool percentageTriggered = false;
    public CustomAnimType animTypeToTrigger;

    public bool disableCurrent = false;

    /// <summary>
    /// Filled in by Setup. A non-null m_Transform is what Start and OnEnable take as proof that
    /// Setup has already run.
    /// </summary>
    protected Transform m_Transform;
    protected Renderer m_Renderer;
    protected tk2dSprite m_Sprite;
    protected tk2dGradientSprite m_GradientSprite;

    [HideInInspector]
    public event CustomAnimationDelegate AnimTriggerEvent;

    [HideInInspector]
    public event CustomAnimationDelegate AnimCompleteEvent;


    /// <summary>
    /// Unity calls OnEnable before Start, so for a component that is enabled from the outset Setup
    /// has already run and this check skips it.
    /// </summary>
    void Start()
    {
        if (!m_Transform)
        {
            Setup();
        }
    }

    /// <summary>
    /// Forces a fresh Setup even after one has run, which rerolls a random duration and start
    /// point.
    /// </summary>
    public void CustomCreate()
    {
        Setup();
    }

    protected virtual void Setup()
    {
        if (!m_Transform)
        {
            m_Transform = transform;
        }

        if (!m_Renderer)
        {
            m_Renderer = renderer;
        }

        if (!m_Sprite)
        {
            m_Sprite = GetComponent<tk2dSprite>();
        }

        if (!m_GradientSprite)
        {
            m_GradientSprite = GetComponent<tk2dGradientSprite>();
        }

        // Unity's float Random.Range includes both ends, so (2, 4) gives any duration from 2 to 4
        // seconds; without randomDuration the duration is always 2.
        duration = (randomDuration ? Random.Range(durationMinMax.x, durationMinMax.y) : durationMinMax.x);
        // A random start places m_T anywhere in [0, duration]; otherwise it is percentageComplete
        // of the cycle.
        m_T = randomiseStart ? Random.Range(0f, duration) : duration * percentageComplete;
        // The integer Random.Range excludes its upper bound, so this draws 0 or 1 and a random
        // start runs forward or backward with even odds.
        m_MovingForward = randomiseStart ? (Random.Range(0, 2) == 1 ? true : false) : true;
    }

    protected virtual void OnEnable()
    {
        if (!m_Transform)
        {
            Setup();
        }

        // Each enable starts the coroutine afresh from its first line, while m_T and the direction
        // keep their values from before the disable.
        StartCoroutine(coPlayAnimation());
    }

    protected virtual void OnDisable()
    {
        // Stops every coroutine on this component, including any that a subclass started itself.
        StopAllCoroutines();
    }

    protected void OnTrigger()
    {
        if (AnimTriggerEvent != null)
        {
            AnimTriggerEvent(this);
        }
    }

    /// <summary>
    /// Called by subclasses at a cycle boundary. Event listeners run before any other animations
    /// are enabled.
    /// </summary>
    protected void OnComplete()
    {
        if (AnimCompleteEvent != null)
        {
            AnimCompleteEvent(this);
        }

        if (onCompleteTriggerAnim || (atPercentageTriggerAnim >= 0 && atPercentageTriggerAnim <= 1))
        {
            switch (animTypeToTrigger)
            {
                case CustomAnimType.Fade:
                    Fade[] f = GetComponentsInChildren<Fade>();
                    foreach (Fade triggFade in f)
                    {
                        // Skips this component itself when it is of the type being triggered.
                        if (!triggFade.Equals(this))
                        {
                            triggFade.enabled = true;
                        }
                    }
                    break;

                case CustomAnimType.FlashImages:
                    FlashImages[] fi = GetComponentsInChildren<FlashImages>();
                    foreach (FlashImages triggFi in fi)
                    {
                        if (!triggFi.Equals(this))
                        {
                            triggFi.enabled = true;
                        }
                    }
                    break;

                case CustomAnimType.Flicker:
                    Flicker[] fl = GetComponentsInChildren<Flicker>();
                    foreach (Flicker triggFl in fl)
                    {
                        if (!triggFl.Equals(this))
                        {
                            triggFl.enabled = true;
                        }
                    }
                    break;

                case CustomAnimType.Move:
                    Move[] m = GetComponentsInChildren<Move>();
                    foreach (Move triggM in m)
                    {
                        if (!triggM.Equals(this))
                        {
                            triggM.enabled = true;
                        }
                    }
                    break;

                case CustomAnimType.Oscilate:
                    Oscilate[] o = GetComponentsInChildren<Oscilate>();
                    foreach (Oscilate triggO in o)
                    {
                        if (!triggO.Equals(this))
                        {
                            triggO.enabled = true;
                        }
                    }
                    break;

                case CustomAnimType.Rotate:
                    Rotate[] r = GetComponentsInChildren<Rotate>();
                    foreach (Rotate triggR in r)
                    {
                        if (!triggR.Equals(this))
                        {
                            triggR.enabled = true;
                        }
                    }
                    break;

                case CustomAnimType.Scale:
                    Scale[] s = GetComponentsInChildren<Scale>();
                    foreach (Scale triggS in s)
                    {
                        if (!triggS.Equals(this))
                        {
                            triggS.enabled = true;
                        }
                    }
                    break;

				case CustomAnimType.FlickerOther:
					FlickerOther[] fo = GetComponentsInChildren<FlickerOther>();
					foreach (FlickerOther triggFl in fo)
					{
						if (!triggFl.Equals(this))
						{
							triggFl.enabled = true;
						}
					}
					break;

                default:

                    break;
            }

            // This check is only reached when a trigger is configured, so setting disableCurrent
            // alone never disables the component.
            if (disableCurrent)
            {
                this.enabled = false;
            }
        }
    }

    protected abstract IEnumerator coPlayAnimation();

    /// <summary>
    /// Setup runs first so this component's own cached references exist. Its timing and position in
    /// the cycle are then overwritten with other's values; easing and trigger settings are not
    /// copied.
    /// </summary>
    public virtual void CopyState(CustomAnimation other)
    {
        Setup();
        randomDuration = other.randomDuration;
        duration = other.duration;
        durationMinMax = other.durationMinMax;
        randomiseStart = other.randomiseStart;
        m_T = other.m_T;
        m_MovingForward = other.m_MovingForward;
    }

    public abstract void Reset();

    /// <summary>
    /// Lazily cached accessors; unlike Setup, they never touch duration or timing.
    /// </summary>
    public Transform cachedTransform
    {
        get
        {
            if (m_Transform == null)
            {
                m_Transform = transform;
            }

            return m_Transform;
        }
    }

    public Renderer cachedRenderer
    {
        get
        {
            if (m_Renderer == null)
            {
                m_Renderer = renderer;
            }

            return m_Renderer;
        }
    }

    public tk2dSprite cachedSprite
    {
        get
        {
            if (m_Sprite == null)
            {
                m_Sprite = GetComponent<tk2dSprite>();
            }

            return m_Sprite;
        }
    }
}
