/*
 * Plays a sprite flipbook. Setup turns image names into sprite IDs once, then the coroutine waits
 * a start delay, eases a frame index across the duration, and repeats while looping is on.
 */
using UnityEngine;
using System.Collections;

public class AnimImages : CustomAnimation
{
    public string[] images;
    private int[] imageIDs;
    public bool shouldLoop;
    public Vector2 startDelay = Vector2.zero;

    protected override void Setup()
    {
        // Uses the lower bound of durationMinMax as a fixed duration.
        duration = durationMinMax.x;

        base.Setup();
        imageIDs = new int[images.Length];
        for (int i = 0; i < images.Length; i++)
        {
            imageIDs[i] = cachedSprite.GetSpriteIdByName(images[i]);
        }
    }

    protected override void OnEnable()
    {
        base.OnEnable();
    }

    protected override void OnDisable()
    {
        base.OnDisable();
    }

    protected override IEnumerator coPlayAnimation()
    {
        // Equal bounds give a fixed delay instead of Random.Range.
        yield return new WaitForSeconds((startDelay.x == startDelay.y ? startDelay.x : Random.Range(startDelay.x, startDelay.y)));
        while (enabled)
        {
            cachedSprite.spriteId = imageIDs[0];

            float t = 0;
            while (t < duration)
            {
                t += Time.deltaTime;

                if (t > duration)
                {
                    t = duration;
                }

                // The eased value spans 0 to images.Length, so with linear easing, t equal to
                // duration yields images.Length.
                int imageNum = Mathf.RoundToInt(tk2dEasing.Ease(easingDir, easingType, 0, images.Length, t / (duration)));

                // With 4 images, index 4 is clamped to the last frame, 3.
                cachedSprite.spriteId = imageIDs[imageNum == images.Length ? images.Length - 1 : imageNum];

                yield return 0;
            }

            OnComplete();

            // stopLoop ends playback after the current pass even when shouldLoop is set.
            if (stopLoop || !shouldLoop)
            {
                break;
            }
        }
    }

    public override void Reset()
    {
    }
}
