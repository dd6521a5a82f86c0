/*
 * Alternates a tk2dSprite between two named frames. It holds the on frame and then the off frame
 * for fixed or randomly drawn times, calling OnComplete after each pair. The loop does not use the
 * base duration or m_T.
 */
using UnityEngine;
using System.Collections;

public class FlashImages : CustomAnimation
{
    public string onImage = "on_image";
    public string offImage = "off_image";

    public bool randomOffDuration;
    public bool randomOnDuration;

    public Vector2 offDurationMinMax = Vector2.zero;
    public Vector2 onDurationMinMax = Vector2.zero;

    /// <summary>
    /// -1 marks an id that has not been looked up yet, so each name is resolved only once.
    /// </summary>
    private int imageOnSpriteId = -1;
    private int imageOffSpriteId = -1;

    protected override void Setup()
    {
        duration = Random.Range(durationMinMax.x, durationMinMax.y);

        base.Setup();

        // An empty name leaves its id at -1.
        if (imageOnSpriteId == -1 && !onImage.Equals(string.Empty))
        {
            imageOnSpriteId = m_Sprite.GetSpriteIdByName(onImage);
        }

        if (imageOffSpriteId == -1 && !offImage.Equals(string.Empty))
        {
            imageOffSpriteId = m_Sprite.GetSpriteIdByName(offImage);
        }
    }

    protected override void OnEnable()
    {
        base.OnEnable();
            m_Sprite.spriteId = imageOnSpriteId;
    }

    protected override void OnDisable()
    {
        base.OnDisable();
            // Leaves the sprite on the on frame whenever the flashing stops.
            m_Sprite.spriteId = imageOnSpriteId;
    }

    protected override IEnumerator coPlayAnimation()
    {
        while (this.enabled)
        {
            m_Sprite.spriteId = imageOnSpriteId;
            // With randomOnDuration off only onDurationMinMax.x is used; for example, (0.5, 1)
            // holds the on frame for 0.5 s.
            yield return new WaitForSeconds(randomOnDuration ? Random.Range(onDurationMinMax.x, onDurationMinMax.y) : onDurationMinMax.x);
            m_Sprite.spriteId = imageOffSpriteId;
            yield return new WaitForSeconds(randomOffDuration ? Random.Range(offDurationMinMax.x, offDurationMinMax.y) : offDurationMinMax.x);
            OnComplete();

            // One extra frame passes after OnComplete before the on frame is shown again.
            yield return 0;
        }
    }

    public override void Reset()
    {
    }
}
