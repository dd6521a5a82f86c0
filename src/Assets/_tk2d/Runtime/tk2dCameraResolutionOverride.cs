/*
 * Pairs a screen size with a scale; Match is true only when both the width and the height are
 * exactly equal.
 */
using System;

[Serializable] public class tk2dCameraResolutionOverride
{
	public int width = 0;
	public int height = 0;
	public float scale;
	
	public bool Match(int pixelWidth, int pixelHeight) {
		return pixelWidth == width && pixelHeight == height;
	}
}
