/*
 * Maps a progress fraction to a value between start and end along a chosen curve. The four short
 * overloads fill in defaults and forward to the full one, with amplitude end - start and period
 * 0.3, which only Elastic uses. The full overload dispatches on EasingType to one private function
 * per curve, and each switches on direction. Out and InOut have their own cases, while In and any
 * other direction take the default branch. Progress is meant to run from 0 to 1 and is not
 * clamped, except by Mathf.Lerp.
 */
using UnityEngine;

public static class tk2dEasing
{
	public static float Ease(float start, float end, float percentage)
	{
		// Lerp ignores direction, so passing EasingDirection.None here has no effect.
		return Ease(EasingDirection.None, EasingType.Lerp, start, end, percentage, end - start, 0.3f);
	}
	
	public static float Ease(EasingType type, float start, float end, float percentage)
	{
		return Ease(EasingDirection.None, type, start, end, percentage, end - start, 0.3f);
	}
	
	public static float Ease(EasingType type, EasingDirection direction, float start, float end, float percentage)
	{
		return Ease(direction, type, start, end, percentage, end - start, 0.3f);
	}
	
	public static float Ease(EasingDirection direction, EasingType type, float start, float end, float percentage)
	{
		return Ease(direction, type, start, end, percentage, end - start, 0.3f);
	}
	
	public static float Ease(EasingDirection direction, EasingType type, float start, float end, float percentage, float amplitude, float period)
	{
		switch (type)
		{
			// Mathf.Lerp clamps progress to 0..1, so this curve never overshoots, unlike the
			// others, which use the raw value.
			case EasingType.Lerp: 		return Mathf.Lerp(start, end, percentage);
			case EasingType.Quadratic: 	return EaseQuad(direction, start, end, percentage);
			case EasingType.Cubic: 		return EaseCubic(direction, start, end, percentage);
			case EasingType.Quartic: 	return EaseQuartic(direction, start, end, percentage);
			case EasingType.Quintic: 	return EaseQuintic(direction, start, end, percentage);
			case EasingType.Sinusoidal: return EaseSine(direction, start, end, percentage);
			case EasingType.Exponentional: return EaseExpo(direction, start, end, percentage);
			case EasingType.Circular: 	return 	EaseCirc(direction, start, end, percentage);
			case EasingType.Bounce: 	return EaseBounce(direction, start, end, percentage);
			case EasingType.Elastic: 	return EaseElastic(direction, start, end, percentage, amplitude, period);
			// Unlisted types fall back to unclamped linear interpolation.
			default: 					return EaseNone(start, end, percentage);
		}
	}
	private static float EaseNone(float start, float end, float percentage)
	{
		return ((end - start) * percentage) + start;
	}
	
	private static float EaseQuad(EasingDirection direction, float start, float end, float percentage)
	{
		switch (direction)
		{
			// With start 0 and end 10 at progress 0.5: -10 * 0.5 * (0.5 - 2) = 7.5, ahead of the
			// linear 5.
			case EasingDirection.Out: return -(end - start) * percentage * (percentage - 2f) + start;
			case EasingDirection.InOut:
				// Progress is rescaled to 0..2; the first half accelerates to the midpoint. For
				// example, 0.25 becomes 0.5, giving 10 / 2 * 0.25 = 1.25.
				percentage /= 0.5f;
				if (percentage < 1) return ((end - start) / 2f * percentage * percentage) + start;
				// The second half is shifted to 0..1 and decelerates from the midpoint to end.
				percentage--;
				return -(end - start) / 2f * (((percentage) * (percentage - 2f)) - 1f) + start;
			default: return ((end - start) * percentage * percentage) + start;
		}
	}
	
	private static float EaseCubic(EasingDirection direction, float start, float end, float percentage)
	{
		switch (direction)
		{
			// Shifting progress by -1 evaluates (p - 1)^3 + 1: progress 0.5 gives -0.125 + 1 =
			// 0.875 of the change.
			case EasingDirection.Out: percentage--;
				return (end - start) * (percentage * percentage * percentage + 1) + start;
			case EasingDirection.InOut:
				percentage /= 0.5f;
				if (percentage < 1) return (end - start) / 2 * percentage * percentage * percentage + start;
				// Shifting by 2 mirrors the first half's curve about the midpoint.
				percentage -= 2;
				return (end - start) / 2 * (percentage * percentage * percentage + 2) + start;
			default: return ((end - start) * percentage * percentage * percentage) + start;
		}
	}
	
	private static float EaseQuartic(EasingDirection direction, float start, float end, float percentage)
	{
		switch (direction)
		{
			// Quartic Out uses 1 - (p - 1)^4, hence the negated change and the -1.
			case EasingDirection.Out: percentage--;
				return -(end - start) * (percentage * percentage * percentage * percentage - 1) + start;
			case EasingDirection.InOut:
				percentage /= 0.5f;
				if (percentage < 1) return (end - start) / 2 * percentage * percentage * percentage * percentage + start;
				percentage -= 2;
				return -(end - start) / 2 * (percentage * percentage * percentage * percentage - 2) + start;
			default: return ((end - start) * percentage * percentage * percentage * percentage) + start;
		}
	}
	
	private static float EaseQuintic(EasingDirection direction, float start, float end, float percentage)
	{
		switch (direction)
		{
			case EasingDirection.Out: percentage--;
				return (end - start) * (percentage * percentage * percentage * percentage * percentage + 1) + start;
			case EasingDirection.InOut:
				percentage /= 0.5f;
				if (percentage < 1) return (end - start) / 2 * percentage * percentage * percentage * percentage * percentage + start;
				percentage -= 2;
				return (end - start) / 2 * (percentage * percentage * percentage * percentage * percentage + 2) + start;
			default: return ((end - start) * (percentage * percentage * percentage * percentage * percentage)) + start;
		}
	}
	
	private static float EaseSine(EasingDirection direction, float start, float end, float percentage)
	{
		switch (direction)
		{
			case EasingDirection.Out: return (end - start) * Mathf.Sin(percentage * Mathf.PI * 0.5f) + start;
			case EasingDirection.InOut: return -(end - start) / 2 * (Mathf.Cos(Mathf.PI * percentage) - 1) + start;
			// In is change * (1 - cos(p * pi / 2)) + start, so progress 0 gives start and progress
			// 1 gives end.
			default: return (-(end - start) * Mathf.Cos(percentage * (Mathf.PI * 0.5f))) + (end - start) + start;
		}
	}
	
	private static float EaseExpo(EasingDirection direction, float start, float end, float percentage)
	{
		switch (direction)
		{
			// 1 - 2^(-10p) never reaches 1 exactly (about 0.999 at p = 1), so progress 1 returns
			// end explicitly.
			case EasingDirection.Out: return percentage == 1 ? end : (end - start) * (-Mathf.Pow(2, -10 * percentage) + 1) + start;
			case EasingDirection.InOut:
				// Both endpoints are returned directly because the exponential halves stop short
				// of them.
				if (percentage == 0) return start;
				if (percentage == 1) return end;
				if ((percentage /= 0.5f) < 1) return (end - start) / 2 * Mathf.Pow(2, 10 * (percentage - 1)) + start;
				// The pre-decrement shifts the second half's progress from 1..2 down to 0..1
				// before negating it.
				return (end - start) / 2 * (-Mathf.Pow(2, -10 * --percentage) + 2) + start;
			// 2^(10(p - 1)) is 2^-10 rather than 0 at p = 0, so progress 0 returns start
			// explicitly.
			default: return percentage == 0 ? start : ((end - start) * Mathf.Pow(2, 10 * (percentage - 1))) + start;
		}
	}
	
	private static float EaseCirc(EasingDirection direction, float start, float end, float percentage)
	{
		switch (direction)
		{
			case EasingDirection.Out: percentage--;
				// After shifting, sqrt(1 - (p - 1)^2) traces a quarter circle from 0 at p = 0 to 1
				// at p = 1.
				return (end - start) * Mathf.Sqrt(1 - (percentage * percentage)) + start;
			case EasingDirection.InOut:
				percentage /= 0.5f;
				if (percentage < 1) return -(end - start) / 2 * (Mathf.Sqrt(1 - percentage * percentage) - 1) + start;
				percentage -= 2;
				return (end - start) / 2 * (Mathf.Sqrt(1 - percentage * percentage) + 1) + start;
			// Progress outside -1..1 makes the square-root argument negative, which gives NaN.
			default: return -(end - start) * (Mathf.Sqrt(1 - (percentage * percentage)) - 1) + start;
		}
	}
	
	private static float EaseBounce(EasingDirection direction, float start, float end, float percentage)
	{
		float distance;
		// Keeps the caller's start, because the In branch rewrites start to 0 and end to the
		// change.
		float adjustedStart = start;
		switch (direction)
		{
			case EasingDirection.Out:
				break;
			case EasingDirection.InOut:
				// The first half bounces In up to the midpoint and the second bounces Out from it;
				// progress 0.75 becomes Out at 0.5 over the upper half.
				return percentage < 0.5f ? EaseBounce(EasingDirection.In, start, (start + end) / 2f, percentage * 2f) : EaseBounce(EasingDirection.Out, (start + end) / 2f, end, percentage * 2f - 1f);
			default:
				// In is evaluated as Out over the reversed progress 1 - p and the range 0..change,
				// then flipped back when returned below.
				percentage = 1f - percentage;
				end -= start;
				start = 0f;
				break;
		}
		// The curve is built from four parabolic arcs of shrinking height. The first rises to the
		// full change, and each later arc re-centres progress and adds a larger base: 0.75,
		// 0.9375, then 0.984375 of the change.
		if (percentage < (1 / 2.75))
		{
			distance = (end - start) * (7.5625f * percentage * percentage) + start;
		}
		else if (percentage < (2f / 2.75f))
		{
			percentage -= 0.54545456f;
			distance = (end - start) * (7.5625f * percentage * percentage + 0.75f) + start;
		}
		else if (percentage < 2.5 / 2.75)
		{
			percentage -= 0.8181818f;
			distance = (end - start) * (7.5625f * percentage * percentage + 0.9375f) + start;
		}
		else
		{
			// At progress 1: 1 - 0.95454544 = 0.0454546, squared times 7.5625 is about 0.015625,
			// and adding 0.984375 gives 1, so Out ends exactly at end.
			percentage -= 0.95454544f;
			distance = (end - start) * (7.5625f * percentage * percentage + 0.984375f) + start;
		}
		
		switch (direction)
		{
			case EasingDirection.Out:
				return distance;
			default:
				// Flips the reversed Out value back for In: progress 1 maps to distance 0, giving
				// change + adjustedStart = end.
				return end - start - distance + adjustedStart;
		}
	}
	
	private static float EaseElastic(EasingDirection direction, float start, float end, float percentage, float amplitude, float period)
	{
		// InOut stretches the period by 1.5 so each half fits more slowly. s, a quarter of the
		// period, shifts the sine's phase.
		period = direction == EasingDirection.InOut ? period * 1.5f : period;
		float s = period / 4;
		float t = (percentage - 1);
		
		// Progress 0 returns start for every direction. InOut also pins its midpoint and its end,
		// while Out and In compute their end through the formulas.
		if (percentage == 0) return start;
		if (direction == EasingDirection.InOut)
		{
			if (percentage == 0.5f) return (start + end) / 2f;
			else if (percentage == 1f) return end;
		}
		
		switch (direction)
		{
			case EasingDirection.Out:
				// The decaying sine adds amplitude as an absolute offset around end, so an
				// amplitude other than the default does not scale with the range.
				return ((amplitude) * Mathf.Pow(2, -10f * percentage) * Mathf.Sin((percentage - s) * (2f * Mathf.PI) / period)) + (end - start) + start;
			case EasingDirection.InOut:
				if (percentage < 0.5f)
					return -0.5f * ((amplitude) * Mathf.Pow(2, 10f * (percentage * 2f - 1f)) * Mathf.Sin(((percentage * 2f - 1f - s) * (2f * Mathf.PI)) / period)) + start;
				else
					return (amplitude) * Mathf.Pow(2, -10f * (percentage * 2f - 1f)) * Mathf.Sin(((percentage * 2f - 1f - s) * (2f * Mathf.PI)) / period) * 0.5f + (end - start) + start;
			default:
				// At progress 1, t = 0, so the sine argument is (-period / 4) * 2pi / period = -pi
				// / 2. The sine is then -1 and the power is 1, giving start + amplitude, which is
				// end under the default amplitude.
				return -((amplitude) * Mathf.Pow(2, 10f * (percentage - 1)) * Mathf.Sin(((t - s) * (2f * Mathf.PI)) / period)) + start;
		}
	}
}
