using UnityEngine;
using System.Collections;

#region Move
/// <summary>
/// Moves the transform in one of two modes: with useDirection it travels along direction at a speed
/// that velocity changes every second, and resets after distance; otherwise it eases between minPos
/// and maxPos over duration using m_T.
/// </summary>
public class Move : CustomAnimation
{
    #region Variables
    public bool startDelay;                                         // Check whether the animation have initial delay
    public Vector2 startDelayMinMax = Vector2.zero;                 // Set min / max random initial delay for the animation to be triggered
    public bool useDirection;                                       // Check whether the animation is moving towards specified direction
    public float initialMoveSpeed;                                  // Initial move speed
    public float velocity;                                          // Velocity for speed increment or decrement
    public Vector3 direction = Vector3.zero;                        // Vector3 object that determines the moving direction of the animation
    public float distance;                                          // Distance travelled from initial position
    public bool randomStartPos;                                     // Random the starting position of the animation
    public Vector2 minPos;                                          // Set min value of the moving position
    public Vector2 maxPos;                                          // Set max value of the moving position
    public bool flipOnBoundary;                                     // Check whether to flip the sprite of the animation when its reach the given boundaries
    public bool flipXOnBoundary;                                    // Check whether to flip the sprite horizontally
    public bool flipYOnBoundary;                                    // Check whether to flip the sprite vertically
    public Vector2 flipBoundaries = Vector2.zero;                   // Vector2 object that specifies the boundaries necessary to flip the sprite of the animation
    public Vector2 initialScale = Vector2.zero;                     // Vector2 object that determines the initial scaling of the sprite of the animation
    public bool bounce;                                             // Check whether the animation is played back and forth
    public bool lockDirection;                                      // Check whether lock the animation direction togeter with the flipping
    public bool flipSpriteX;                                        // Check whether to flip the sprite horizantal
    public bool flipSpriteY;                                        // Check whether to flip the sprite vertical

    // Condition to go into stopped mode, the object will pause on the current position/frame
    // unless its triggered to start the current animation again. The object will only pause once.
    public bool havePause;                                          // Check whether the animation has initial pause
    public Vector2 pauseMinMax = Vector2.zero;                      // Vector2 object that set the min and max random duration of the animation pause

    protected bool m_IsSetup;                                       // Check whether the animation is already setup

    protected float moveSpeed;                                      // Moving speed of the animation
    protected float currDistance;                                   // Current distance of the animation
    protected Vector3 m_Direction;                                  // Direction to moving of the animation
    protected Vector3 m_InitialPosition;                            // Initial position of the animation
    #endregion

    #region Setup
    protected override void Setup()
    {
        // Runs first because duration, easingType and easingDir are read in the eased branch
        // below.
        base.Setup(); // Set up the duration, easingType, easingDir, and triggerCheck in the CustomAnimation first

        // The origin is captured only while m_IsSetup is false; CopyState copies both the flag and
        // the origin from the source.
        if (!m_IsSetup)
        {
            m_InitialPosition = m_Transform.localPosition;
        }

        // Every Setup, including the one from Reset, restarts a locked animation in the forward
        // direction.
        if (lockDirection)
        {
            m_MovingForward = true;
        }

        // Set up initial value
        if (useDirection)
        {
            // Begins at the minimum position to the maximum position
            m_Direction = direction.normalized;
            // Speed restarts at its initial value; velocity is added to it during a run and then
            // discarded at each distance reset.
            moveSpeed = initialMoveSpeed;

            // Flip sprite on reaching boundaries
            if (flipOnBoundary)
            {
                // This overwrites the inspector value with the sprite's current scale, and later
                // flips mirror relative to it. Flags below are only set here, never cleared, so a
                // flag already true stays true.
                initialScale = new Vector2(m_Sprite.scale.x, m_Sprite.scale.y);
                if (flipXOnBoundary)
                {
                    if (m_Transform.localPosition.x < flipBoundaries.x)
                    {
                        flipSpriteX = true;
                    }
                }

                if (flipYOnBoundary)
                {
                    if (m_Transform.localPosition.y < flipBoundaries.y)
                    {
                        flipSpriteY = true;
                    }
                }
            }

            // Each axis is picked independently; z always keeps the captured initial depth.
            if (randomStartPos)
            {
                m_Transform.localPosition = new Vector3(
                    (minPos.x == maxPos.x) ? minPos.x : Random.Range(minPos.x, maxPos.x),
                    (minPos.y == maxPos.y) ? minPos.y : Random.Range(minPos.y, maxPos.y),
                    m_InitialPosition.z
                );
            }
        }
        else
        {
            // Snaps to the eased value for the current m_T, e.g. m_T 0.5 with duration 2 gives t
            // 0.25. An axis whose min and max are equal is left where it is.
            m_Transform.localPosition = new Vector3(
                (minPos.x == maxPos.x) ? m_Transform.localPosition.x : tk2dEasing.Ease(easingType, easingDir, minPos.x, maxPos.x, m_T / duration),
                (minPos.y == maxPos.y) ? m_Transform.localPosition.y : tk2dEasing.Ease(easingType, easingDir, minPos.y, maxPos.y, m_T / duration),
                m_Transform.localPosition.z
            );
        }
    }
    #endregion

    #region Core
    /// <summary>
    /// Runs once per frame until the component is disabled, after an optional random start delay.
    /// </summary>
    protected override IEnumerator coPlayAnimation()
    {
        // Wait for initial delay
        yield return new WaitForSeconds(!startDelay ? 0f : (startDelayMinMax.x == startDelayMinMax.y) ? startDelayMinMax.x : Random.Range(startDelayMinMax.x, startDelayMinMax.y));

        // Disabling the component ends the coroutine at the next check, not immediately.
        while (enabled)
        {
            // Speed changes by velocity per second, and subtracts it while moving backwards:
            // initial 2 and velocity 1 give 2.5 after 0.5 s forward. Distance adds |speed| × dt,
            // so negative speed still counts. The move step divides by 1/dt, which equals speed ×
            // dt.
            if (useDirection)
            {
                // Object is moving forward
                moveSpeed += (m_MovingForward) ? velocity * Time.deltaTime : -velocity * Time.deltaTime;

                // Calculate the distance
                currDistance += Mathf.Abs(moveSpeed) * Time.deltaTime;
                // A distance of 0 means travel never resets. With distance 5 and a constant speed
                // of 2, the reset comes just after 2.5 s.
                if (!distance.Equals(0f) && currDistance > distance)
                {
                    moveSpeed = initialMoveSpeed;
                    currDistance = 0f;
                    // Bounce only flips the sign of the acceleration. m_Direction and the position
                    // are left as they are.
                    if (bounce)
                    {
                        // Object is bounce on touching the edge

                        m_MovingForward = !m_MovingForward; // Reverse the direction of the animation
                    }
                    else if (randomStartPos)
                    {
                        // Object will move to a random position from the specified boundaries
                        m_Transform.localPosition = new Vector3(
                            (minPos.x == maxPos.x) ? minPos.x : Random.Range(minPos.x, maxPos.x),
                            (minPos.y == maxPos.y) ? minPos.y : Random.Range(minPos.y, maxPos.y),
                            m_InitialPosition.z
                        );
                    }
                    else
                    {
                        // Without bounce or random start, each leg restarts from the captured
                        // origin.
                        m_Transform.localPosition = m_InitialPosition;
                    }

                    // Flip sprite based on the animation boundary
                    if (flipOnBoundary)
                    {
                        // Flip the sprite when reaching certain positions
                        if (flipXOnBoundary)
                        {
                            // Flags are recomputed from the new position: left of flipBoundaries.x
                            // mirrors X, right of it does not.
                            if (m_Transform.localPosition.x < flipBoundaries.x)
                            {
                                flipSpriteX = true;
                            }
                            else
                            {
                                flipSpriteX = false;
                            }
                        }

                        if (flipYOnBoundary)
                        {
                            if (m_Transform.localPosition.y < flipBoundaries.y)
                            {
                                flipSpriteY = true;
                            }
                            else
                            {
                                flipSpriteY = false;
                            }
                        }

                        // Rebuilt from the inspector direction each time, so repeated flips do not
                        // compound. Z is set to 0 here.
                        Vector3 tmpDir = direction.normalized;
                        m_Direction = new Vector3(flipSpriteX ? -tmpDir.x : tmpDir.x,
                                                  flipSpriteY ? -tmpDir.y : tmpDir.y,
                                                  0f);
                        // This is based on initialScale rather than the current scale, so applying
                        // the same flags twice gives the same result.
                        m_Sprite.scale = new Vector3(flipSpriteX ? -initialScale.x : initialScale.x,
                                                     flipSpriteY ? -initialScale.y : initialScale.y,
                                                     m_Sprite.scale.z);
                    }

                    // The message goes out before any hold or pause, as soon as the boundary is
                    // reached.
                    if (shouldTrigger)
                    {
                        triggerTarget.SendMessage(triggerMessage, m_T / duration);
                    }

                    // While stopLoop is set, the object holds at the boundary, polling every
                    // frame. The optional pause and OnComplete follow once it is released.
                    while (stopLoop)
                    {
                        yield return 0;
                    }
                    
                    if (havePause)
                    {
                        yield return new WaitForSeconds((pauseMinMax.x == pauseMinMax.y) ? pauseMinMax.x : Random.Range(pauseMinMax.x, pauseMinMax.y));
                    }

                    // Invoke OnComplete to trigger other animations
                    // Restoration should be here before Trigger() due to continuous calling on the Setup()
                    OnComplete();
                }

                // Trigger other animation on a random percentage
                OnTrigger();

                // Move
                m_Transform.localPosition += ((moveSpeed / (1f / Time.deltaTime)) * m_Direction);
            }
            else
            {
                // Set the time of the animation
                m_T += (m_MovingForward) ? Time.deltaTime : -Time.deltaTime;

                // Ping-pong between 0 and duration. Each turn negates the current sprite scale, so
                // a flip flag mirrors the sprite at every end rather than setting a fixed side.
                if (bounce)
                {
                    if (m_MovingForward && m_T > duration)
                    {
                        // Clamped so the overshoot from the last frame does not carry into the
                        // reverse leg.
                        m_T = duration;
                        m_MovingForward = !m_MovingForward; // Reverse the direction of the animation
                        if (flipSpriteX || flipSpriteY)
                        {
                            m_Sprite.scale = new Vector3(flipSpriteX ? -m_Sprite.scale.x : m_Sprite.scale.x,
                                                         flipSpriteY ? -m_Sprite.scale.y : m_Sprite.scale.y,
                                                         m_Sprite.scale.z);
                        }
                        if (shouldTrigger)
                        {
                            triggerTarget.SendMessage(triggerMessage, m_T / duration);
                        }
                        
                        while (stopLoop)
                        {
                            yield return 0;
                        }
                        
                        if (havePause)
                        {
                            yield return new WaitForSeconds((pauseMinMax.x == pauseMinMax.y) ? pauseMinMax.x : Random.Range(pauseMinMax.x, pauseMinMax.y));
                        }

                        OnComplete();
                    }
                    else if (!m_MovingForward && m_T < 0)
                    {
                        // Clamped to 0 for the same reason at the start end.
                        m_T = 0f;
                        m_MovingForward = !m_MovingForward; // Reverse the direction of the animation
                        if (flipSpriteX || flipSpriteY)
                        {
                            m_Sprite.scale = new Vector3(flipSpriteX ? -m_Sprite.scale.x : m_Sprite.scale.x,
                                                         flipSpriteY ? -m_Sprite.scale.y : m_Sprite.scale.y,
                                                         m_Sprite.scale.z);
                        }
                        if (shouldTrigger)
                        {
                            triggerTarget.SendMessage(triggerMessage, m_T / duration);
                        }
                        
                        while (stopLoop)
                        {
                            yield return 0;
                        }
                        
                        if (havePause)
                        {
                            yield return new WaitForSeconds((pauseMinMax.x == pauseMinMax.y) ? pauseMinMax.x : Random.Range(pauseMinMax.x, pauseMinMax.y));
                        }

                        OnComplete();
                    }
                }
                else if (m_T > duration)
                {
                    // Without bounce, time wraps and the next ease restarts from m_T = 0.
                    m_T = 0f;
                    if (shouldTrigger)
                    {
                        triggerTarget.SendMessage(triggerMessage, m_T / duration);
                    }

                    while (stopLoop)
                    {
                        yield return 0;
                    }

                    if (havePause)
                    {
                        yield return new WaitForSeconds((pauseMinMax.x == pauseMinMax.y) ? pauseMinMax.x : Random.Range(pauseMinMax.x, pauseMinMax.y));
                    }

                    OnComplete();
                }
                

                // Setting stopLoop mid-run freezes the object wherever it is, not only at the
                // ends. The pause still applies once it is released.
                if (stopLoop)
                {
                    while (stopLoop)
                    {
                        yield return 0;
                    }

                    if (havePause)
                    {
                        yield return new WaitForSeconds((pauseMinMax.x == pauseMinMax.y) ? pauseMinMax.x : Random.Range(pauseMinMax.x, pauseMinMax.y));
                    }
                }


                // Stop and wait for animation to complete
                if (enabled)
                {
                    // Trigger other animation on a certain percentage
                    OnTrigger();

                    // Animate
                    m_Transform.localPosition = new Vector3(
                        (minPos.x == maxPos.x) ? m_Transform.localPosition.x : tk2dEasing.Ease(easingType, easingDir, minPos.x, maxPos.x, m_T / duration),
                        (minPos.y == maxPos.y) ? m_Transform.localPosition.y : tk2dEasing.Ease(easingType, easingDir, minPos.y, maxPos.y, m_T / duration),
                        m_Transform.localPosition.z
                    );
                }
            }
            // Yields one frame per iteration in both modes.
            yield return 0;
        }
    }
    #endregion

    /// <summary>
    /// The position is restored before Setup so the eased branch starts from the origin. m_IsSetup
    /// is untouched, so the origin is not captured again.
    /// </summary>
    public override void Reset()
    {
        m_Transform.localPosition = m_InitialPosition;
        m_T = 0;
        currDistance = 0f;
        percentageComplete = 0;
        Setup();
    }

    #region Utility Method
    /// <summary>
    /// Copy the values from an animation to another animation
    /// </summary>
    /// <param name="other">Animation with necessary values to be used in redifining the current animation.</param>
    public override void CopyState(CustomAnimation other)
    {
        // Do not accept different animation
        if (other.GetType() != GetType())
        {
            // An animation of another type is ignored without any change.
            return;
        }

        // Call the base copy state method
        base.CopyState(other);
        
        // Set up necessary values
        Move mBase = (Move)other;

        startDelay = mBase.startDelay;
        startDelayMinMax = mBase.startDelayMinMax;
        useDirection = mBase.useDirection;
        initialMoveSpeed = mBase.initialMoveSpeed;
        velocity = mBase.velocity;
        direction = mBase.direction;
        distance = mBase.distance;
        randomStartPos = mBase.randomStartPos;
        minPos = mBase.minPos;
        maxPos = mBase.maxPos;
        flipOnBoundary = mBase.flipOnBoundary;
        flipXOnBoundary = mBase.flipXOnBoundary;
        flipYOnBoundary = mBase.flipYOnBoundary;
        flipBoundaries = mBase.flipBoundaries;
        initialScale = mBase.initialScale;
        bounce = mBase.bounce;
        lockDirection = mBase.lockDirection;
        flipSpriteX = mBase.flipSpriteX;
        flipSpriteY = mBase.flipSpriteY;
        havePause = mBase.havePause;
        pauseMinMax = mBase.pauseMinMax;
        // Runtime state is copied too, so this animation continues from the source's point in the
        // run.
        m_IsSetup = mBase.m_IsSetup;
        moveSpeed = mBase.moveSpeed;
        currDistance = mBase.currDistance;
        m_Direction = mBase.m_Direction;
        m_InitialPosition = mBase.m_InitialPosition;
        // Only world x and y come from the source. This object's own z is kept.
        m_Transform.position = new Vector3(mBase.m_Transform.position.x, mBase.m_Transform.position.y, m_Transform.position.z);
    }
    #endregion
}
#endregion
