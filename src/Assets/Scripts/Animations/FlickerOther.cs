/*
 * Plays a single fade pulse on another gradient sprite. It shows the target, eases the alpha of
 * both gradient colours from fromAlpha to toAlpha over half of onDuration and back over the other
 * half, then hides the target and disables itself. Enabling the component again, for example from
 * another animation's OnComplete, replays the pulse.
 */
using UnityEngine;
using System.Collections;

public class FlickerOther : CustomAnimation
{
	public tk2dGradientSprite target;
	public float onDuration;
	public float fromAlpha;
	public float toAlpha;
	
    protected override void Setup()
    {
        duration = onDuration;

        base.Setup();
    }

    protected override IEnumerator coPlayAnimation()
    {
		target.color1 = new Color(target.color1.r, target.color1.g, target.color1.b, fromAlpha);
		target.color2 = new Color(target.color2.r, target.color2.g, target.color2.b, fromAlpha);
		target.cachedRenderer.enabled = true;
		
		float t = 0;
		while(t < (onDuration/2))
		{
			t += Time.deltaTime;
			
			// Clamping makes the last step land exactly on the target alpha. With onDuration 0.4,
			// each half lasts 0.2 s.
			if(t > (onDuration/2))
			{
				t = onDuration/2;
			}
			
			target.color1 = new Color(target.color1.r, target.color1.g, target.color1.b, tk2dEasing.Ease(easingType, easingDir, fromAlpha, toAlpha, t / (onDuration/2)));
			target.color2 = new Color(target.color2.r, target.color2.g, target.color2.b, tk2dEasing.Ease(easingType, easingDir, fromAlpha, toAlpha, t / (onDuration/2)));
			
			yield return 0;
		}
		
		t = 0;
		while(t < (onDuration/2))
		{
			t += Time.deltaTime;
			
			if(t > (onDuration/2))
			{
				t = onDuration/2;
			}
			
			target.color1 = new Color(target.color1.r, target.color1.g, target.color1.b, tk2dEasing.Ease(easingType, easingDir, toAlpha, fromAlpha, t / (onDuration/2)));
			target.color2 = new Color(target.color2.r, target.color2.g, target.color2.b, tk2dEasing.Ease(easingType, easingDir, toAlpha, fromAlpha, t / (onDuration/2)));
			
			yield return 0;
		}
		
		target.cachedRenderer.enabled = false;
		// Disabling the component stops this coroutine through OnDisable. This animation never
		// raises OnComplete.
		this.enabled = false;
        yield break;
    }

    public override void Reset()
    {
    }
}
