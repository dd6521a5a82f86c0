/*
 * Implements a horizontal stepped slider made of marker sprites: markers up to the selected index
 * show the down frame and the rest show the up frame. Update watches for a mouse press inside a
 * box built from a lazily added collider. It then runs a drag coroutine that reselects the marker
 * under the pointer every frame until the button is released, raising pressed, changed and
 * released events. A static flag lets only one slider drag at a time. Colour animations tween all
 * markers together, and a generation counter cuts off a superseded tween.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[ExecuteInEditMode()]
public class tk2dSlider : tk2dGuiElement
{
    // Minimum Number of Markers = 1
    public string upMarkers = "up_image";
    public string downMarkers = "down_image";

    public tk2dSpriteCollectionData spriteCollectionData;
    /// <summary>
    /// Number of markers built when there are no child sprites; also used for the width, the height
    /// and the collider centre.
    /// </summary>
    public int numberOfMarkers;

    private int upImageSpriteId = -1;
    private int downImageSpriteId = -1;

    private BoxCollider m_Collider;

    private float m_Width;
    private float m_Height;

    /// <summary>
    /// -1 means nothing is selected, so every marker shows the up frame.
    /// </summary>
    private int m_SelectedNum = -1;
    private tk2dSprite[] m_Parts;

    [HideInInspector]
    public bool isAnimatingColour;
    private int m_ColourAnimation = 0; // bumped when a new colour animation cuts the running one off: StopCoroutine("coColour") stops none started by enumerator

    [HideInInspector]
    public bool acceptInput = true;

    public float spacingPercentOfWidth;

    [HideInInspector]
    public static bool globalIsSliderInUse = false;

    public delegate void SliderDelegate(tk2dSlider sender);

    public event SliderDelegate SliderPressedEvent;
    public event SliderDelegate SliderChangedEvent;
    public event SliderDelegate SliderReleasedEvent;

    void Awake()
    {
        // The ids are resolved before cachedParts is first read, because generated parts are given
        // the up frame id.
        if (!spriteCollectionData.TryGetSpriteIdByName(upMarkers, out upImageSpriteId))
        {
            Debug.LogError("Error! Couldn't Get Up Image for Slider Named: " + name);
        }

        if (!spriteCollectionData.TryGetSpriteIdByName(downMarkers, out downImageSpriteId))
        {
            Debug.LogError("Error! Couldn't Get Down Image for Slider Named: " + name);
        }

        // Reading cachedParts here builds the marker sprites if none exist yet.
        if (cachedParts == null)
        {
            Debug.Log("Error! Could not Create tk2dSlider Parts!");
        }
    }

    void OnEnable()
    {
        for (int i = 0; i < cachedParts.Length; i++)
        {
            cachedParts[i].cachedRenderer.enabled = true;
        }

        // The collider is created disabled, so this line is what makes it active.
        cachedCollider.enabled = true;
    }

    void OnDisable()
    {
        // deactivated or destroyed (not just disabled): a drag's coroutine stops here, so release the flag it holds
        if (enabled)
        {
            globalIsSliderInUse = false;
        }

        for (int i = 0; i < cachedParts.Length; i++)
        {
            if (cachedParts[i])
            {
                cachedParts[i].cachedRenderer.enabled = false;
            }
        }

        cachedCollider.enabled = false;
    }

    public void SetSelectedNum(int numberSelected)
    {
        // Repeated values and values above numberOfMarkers are ignored. numberOfMarkers itself
        // marks every part down, and -1 marks none.
        if (m_SelectedNum != numberSelected && numberSelected <= numberOfMarkers)
        {
            m_SelectedNum = numberSelected;

            for (int i = 0; i < cachedParts.Length; i++)
            {
                if (i <= m_SelectedNum)
                {
                    cachedParts[i].spriteId = downImageSpriteId;
                }
                else
                {
                    cachedParts[i].spriteId = upImageSpriteId;
                }
            }
        }
    }

    private IEnumerator coHandleInput()
    {
        globalIsSliderInUse = true;
        while (Input.GetMouseButton(0))
        {
            Vector3 clickPos = cachedCamera.ScreenToWorldPoint(Input.mousePosition);

            int num = -1;
            for (int i = 0; i < m_Parts.Length; ++i)
            {
                // Chooses the highest index whose left edge (position minus a full width) lies
                // left of the pointer. With parts at x 0, 2 and 4 and a width of 1, a pointer at
                // 2.5 selects 1; a pointer left of every part gives -1.
                if (clickPos.x > (cachedParts[i].cachedTransform.position.x - cachedParts[i].size.x))
                {
                    num = i;
                }
            }

            SetSelectedNum(num);

            // Raised on every frame of the drag, even when the selection has not changed.
            if (SliderChangedEvent != null)
            {
                SliderChangedEvent(this);
            }

            yield return 0;
        }

        if (SliderReleasedEvent != null)
        {
            SliderReleasedEvent(this);
        }

        // Cleared only after the release event, so listeners still see a slider in use.
        globalIsSliderInUse = false;
    }

    void Update()
    {
        if (!acceptInput)
        {
            return;
        }

        if (Input.GetMouseButton(0) && !globalIsSliderInUse)
        {
            Vector3 clickPos = cachedCamera.ScreenToWorldPoint(Input.mousePosition);

            // The box sits at the collider centre offset by the slider's x and y, but its z comes
            // from the collider centre alone, which holds the camera's z.
            Bounds clickBounds = new Bounds(new Vector3(cachedTransform.position.x + cachedCollider.center.x, cachedTransform.position.y + cachedCollider.center.y, cachedCollider.center.z), cachedCollider.size);

            if (clickBounds.Contains(clickPos))
            {
                if (SliderPressedEvent != null)
                {
                    SliderPressedEvent(this);
                }

                // The coroutine sets globalIsSliderInUse at once, so later frames skip this test
                // until the button is released.
                StartCoroutine(coHandleInput());
            }
        }
    }

    public override bool UsesSpriteCollection(tk2dSpriteCollectionData spriteCollection)
    {
        return false;
    }

    public override void ForceBuild()
    {
    }

    public tk2dSprite[] cachedParts
    {
        get
        {
            // Child sprites already in the hierarchy are used as markers; markers are generated
            // only when there are none.
            if (m_Parts == null || (m_Parts != null && m_Parts.Length == 0))
            {
                m_Parts = GetComponentsInChildren<tk2dSprite>();

                if (m_Parts.Length == 0)
                {
                    m_Parts = new tk2dSprite[numberOfMarkers];

                    for (int i = 0; i < numberOfMarkers; ++i)
                    {
                        GameObject obj = new GameObject("Part" + i);
                        tk2dSprite s = obj.AddComponent<tk2dSprite>();
                        s.Start();
                        s.collection = spriteCollectionData;
                        s.cachedTransform.parent = cachedTransform;
                        s.spriteId = upImageSpriteId;

                        s.cachedTransform.position = Vector3.zero;

                        // Each marker sits two spaced widths from the previous one: a width of 1
                        // and spacing of 0.5 put markers at x 0, 3 and 6.
                        s.cachedTransform.localPosition = new Vector3(i * 2 * (s.size.x + (s.size.x * spacingPercentOfWidth)), 0, 0);

                        s.Build();
                        // Generated markers stay hidden until OnEnable shows their renderers.
                        s.enabled = false;
                        s.renderer.enabled = false;

                        m_Parts[i] = s;
                    }
                }
            }

            return m_Parts;
        }
    }

    public float cachedWidth
    {
        get
        {
            if (m_Width == 0)
            {
                // Uses the last marker's size: a width of 1, spacing of 0.5 and three markers give
                // 1.5 * 2 * 4 = 12. A zero value is treated as not yet computed.
                m_Width = (cachedParts[numberOfMarkers - 1].size.x + (cachedParts[numberOfMarkers - 1].size.x * spacingPercentOfWidth)) * 2 * (numberOfMarkers + 1);
            }

            return m_Width;
        }
    }

    public float cachedHeight
    {
        get
        {
            if (m_Height == 0)
            {
                m_Height = cachedParts[numberOfMarkers - 1].size.y;
            }

            return m_Height;
        }
    }

    public BoxCollider cachedCollider
    {
        get
        {
            if (m_Collider == null)
            {
                // cache box collider
                m_Collider = gameObject.AddComponent<BoxCollider>();
                // With a width of 12 and three markers, the centre x is 6 - 4 = 2; z follows the
                // camera's position.
                m_Collider.center = new Vector3((cachedWidth / 2) - (cachedWidth / numberOfMarkers), 0, cachedCamera.transform.position.z);
                // The box is twice a marker's height tall and 1 deep.
                m_Collider.size = new Vector3(cachedWidth, (cachedHeight * 2), 1);
                m_Collider.isTrigger = true;
                // Kept off until OnEnable enables it.
                m_Collider.enabled = false;
            }

            return m_Collider;
        }
    }

    public Color color
    {
        get
        {
            // Reports the first marker's colour, or white when that marker has been destroyed.
            if (cachedParts != null)
            {
                if (cachedParts[0] != null)
                {
                    return cachedParts[0].color;
                }
            }

            return Color.white;
        }

        set
        {
            for (int i = 0; i < cachedParts.Length; i++)
            {
                cachedParts[i].color = value;
            }
        }
    }

    public void PlayColourAnimation(float r, float g, float b, float a, float duration)
    {
        // Requests are dropped while the markers are hidden, judged by the first marker's
        // renderer.
        if (cachedParts == null || cachedParts[0].cachedRenderer.enabled == false)
        {
            return;
        }

        if (isAnimatingColour)
        {
            StopCoroutine("coColour");
            m_ColourAnimation++;
        }

        isAnimatingColour = true;
        // The coroutine reads the current colour as its start, so a tween that replaces another
        // one begins from the mid-blend colour.
        StartCoroutine(coColour(r, g, b, a, duration));
    }

    public void PlayColourAnimation(float r, float g, float b, float a, float duration, bool disableRendererAfter)
    {
        if (cachedParts == null || cachedParts[0].cachedRenderer.enabled == false)
        {
            return;
        }

        if (isAnimatingColour)
        {
            StopCoroutine("coColour");
            m_ColourAnimation++;
        }

        isAnimatingColour = true;
        StartCoroutine(coColour(r, g, b, a, duration, disableRendererAfter));
    }

    public void PlayColourAnimationAfter(float r, float g, float b, float a, float duration, float delay)
    {
        // The delayed request passes the same hidden-marker check when the delay ends, and never
        // hides the renderers afterwards.
        StartCoroutine(coColourAnimDelayed(r, g, b, a, duration, delay));
    }

    public IEnumerator coColourAnimDelayed(float r, float g, float b, float a, float duration, float delay)
    {
        yield return new WaitForSeconds(delay);

        PlayColourAnimation(r, g, b, a, duration);
    }

    public IEnumerator coColour(float r, float g, float b, float a, float duration)
    {
        Color startColour = color;
        Color endColour = new Color(r, g, b, a);
        // The generation this tween belongs to. If a newer animation bumps m_ColourAnimation, this
        // tween exits after its next frame without touching isAnimatingColour.
        int animation = m_ColourAnimation;

        float timer = 0;
        while (timer < duration)
        {
            float time = Mathf.Clamp01(timer / duration);
            // Channels already at their target are copied exactly. With a duration of 0.5, a timer
            // of 0.25 gives time 0.5, which moves red from 0 to 1 to 0.5.
            Color tmpColour = new Color((startColour.r == endColour.r ? startColour.r : Mathf.Lerp(startColour.r, endColour.r, time)),
                                        (startColour.g == endColour.g ? startColour.g : Mathf.Lerp(startColour.g, endColour.g, time)),
                                        (startColour.b == endColour.b ? startColour.b : Mathf.Lerp(startColour.b, endColour.b, time)),
                                        (startColour.a == endColour.a ? startColour.a : Mathf.Lerp(startColour.a, endColour.a, time)));

            foreach (tk2dSprite sprite in cachedParts)
            {
                sprite.color = tmpColour;
            }

            timer += Time.deltaTime;
            yield return 0;
            if (animation != m_ColourAnimation)
            {
                yield break;
            }
        }

        // Snaps to the exact end colour, because the loop stops before time reaches 1; a duration
        // of 0 or less skips the loop and snaps at once.
        foreach (tk2dSprite sprite in cachedParts)
        {
            sprite.color = endColour;
        }

        isAnimatingColour = false;
    }

    public IEnumerator coColour(float r, float g, float b, float a, float duration, bool disableRendererAfter)
    {
        Color startColour = color;
        Color endColour = new Color(r, g, b, a);
        int animation = m_ColourAnimation;

        float timer = 0;
        while (timer < duration)
        {
            float time = Mathf.Clamp01(timer / duration);
            Color tmpColour = new Color((startColour.r == endColour.r ? startColour.r : Mathf.Lerp(startColour.r, endColour.r, time)),
                                        (startColour.g == endColour.g ? startColour.g : Mathf.Lerp(startColour.g, endColour.g, time)),
                                        (startColour.b == endColour.b ? startColour.b : Mathf.Lerp(startColour.b, endColour.b, time)),
                                        (startColour.a == endColour.a ? startColour.a : Mathf.Lerp(startColour.a, endColour.a, time)));

            foreach (tk2dSprite sprite in cachedParts)
            {
                sprite.color = tmpColour;
            }

            timer += Time.deltaTime;
            yield return 0;
            if (animation != m_ColourAnimation)
            {
                yield break;
            }
        }

        foreach (tk2dSprite sprite in cachedParts)
        {
            sprite.color = endColour;
        }

        isAnimatingColour = false;

        // A superseded tween exits before reaching this point, so only the animation that finished
        // hides the markers.
        if (disableRendererAfter)
        {
            foreach (tk2dSprite sprite in cachedParts) sprite.cachedRenderer.enabled = false;
        }
    }

    public int selectedNum
    {
        // -1 until a marker has been selected.
        get { return m_SelectedNum; }
    }
}
