/*
 * Static helpers with no shared state: an overlap test for two rectangles that also accepts
 * negative widths and heights, conversions between HSL and RGB with every channel in 0 to 1, and
 * an approximate inverse square root.
 */
using UnityEngine;
public class tk2dUtils {
    /// <summary>
    /// For each axis, checks whether an edge of one rect lies strictly inside the other's span,
    /// first for rect1's edges, then for rect2's. Min and Max make negative sizes work. Touching
    /// edges don't count: (0,0,10,10) and (10,0,10,10) share only x=10, and their x minimums
    /// differ, so the result is false.
    /// </summary>
    public static bool RectIntersectsRect(Rect rect1, Rect rect2){
        bool intersectX = (
            (rect1.xMin > Mathf.Min(rect2.xMin, rect2.xMax) && rect1.xMin < Mathf.Max(rect2.xMin, rect2.xMax)) ||
            (rect1.xMax > Mathf.Min(rect2.xMin, rect2.xMax) && rect1.xMax < Mathf.Max(rect2.xMin, rect2.xMax)) 
        );
        bool intersectY = (
            (rect1.yMin > Mathf.Min(rect2.yMin, rect2.yMax) && rect1.yMin < Mathf.Max(rect2.yMin, rect2.yMax)) ||
            (rect1.yMax > Mathf.Min(rect2.yMin, rect2.yMax) && rect1.yMax < Mathf.Max(rect2.yMin, rect2.yMax)) 
        );
        if (intersectX && intersectY)
            return true;
        intersectX = intersectX || (
            (rect2.xMin > Mathf.Min(rect1.xMin, rect1.xMax) && rect2.xMin < Mathf.Max(rect1.xMin, rect1.xMax)) ||
            (rect2.xMax > Mathf.Min(rect1.xMin, rect1.xMax) && rect2.xMax < Mathf.Max(rect1.xMin, rect1.xMax)) 
        );
        intersectY = intersectY || (
            (rect2.yMin > Mathf.Min(rect1.yMin, rect1.yMax) && rect2.yMin < Mathf.Max(rect1.yMin, rect1.yMax)) ||
            (rect2.yMax > Mathf.Min(rect1.yMin, rect1.yMax) && rect2.yMax < Mathf.Max(rect1.yMin, rect1.yMax)) 
        );
        // on an axis where no edge lies strictly inside the other rect, the two overlap only when they span it alike
        return (intersectX || Mathf.Min(rect1.xMin, rect1.xMax) == Mathf.Min(rect2.xMin, rect2.xMax)) &&
            (intersectY || Mathf.Min(rect1.yMin, rect1.yMax) == Mathf.Min(rect2.yMin, rect2.yMax));
    } 
	public static Color HSL2RGB(float h, float sl, float l)
	{
		float v;
		float r,g,b;
	
		r = l;   // default to gray
		g = l;
		b = l;
		// v is the brightest channel and m below is the darkest; when v is 0 the colour is black
		// and stays at the gray default.
		v = (l <= 0.5f) ? (l * (1.0f + sl)) : (l + sl - l * sl);
		if (v > 0)
		{
				float m;
				float sv;
				int sextant;
				float fract, vsf, mid1, mid2;
				m = l + l - v;
				sv = (v - m ) / v;
				h = (h % 1.0f) * 6.0f;	// a hue of 1 is red again, as 0 is
				// The sextant picks which channel is brightest and darkest, and fract blends the
				// middle one. For h 0.25, s 1, l 0.5: h becomes 1.5, the sextant is 1 and fract is
				// 0.5, so v is 1, m is 0 and mid2 is 0.5, giving (0.5, 1, 0). A negative h gives a
				// negative sextant, which matches no case and leaves gray.
				sextant = (int)h;
				fract = h - sextant;
				vsf = v * sv * fract;
				mid1 = m + vsf;
				mid2 = v - vsf;
				switch (sextant)
				{
						case 0:
								r = v;
								g = mid1;
								b = m;
								break;
						case 1:
								r = mid2;
								g = v;
								b = m;
								break;
						case 2:
								r = m;
								g = v;
								b = mid1;
								break;
						case 3:
								r = m;
								g = mid2;
								b = v;
								break;
						case 4:
								r = mid1;
								g = m;
								b = v;
								break;
						case 5:
								r = v;
								g = m;
								b = mid2;
								break;
				}
		}
		return new Color(r, g, b, 1.0f);
	}
	public static void RGB2HSL(Color colour, out float h, out float s, out float l)
	{
		h = 0;
		s = 0;
		l = 0;
		
		float max = Mathf.Max(colour.r, colour.g);
		max = Mathf.Max(max, colour.b);
		float min = Mathf.Min(colour.r, colour.g);
		min = Mathf.Min(min, colour.b);
		l = (min + max) / 2.0f;
	
		// Black returns all zeros, and gray returns below with s and h at 0, which also keeps vm
		// from being 0 in the divisions.
		if (l <= 0.0f)
				return;
	
		float vm = max - min;
		s = vm;
	
		if (s > 0.0f)
				s /= (l <= 0.5f) ? (max + min) : (2 - max - min);
		else
				return;
	
		float r2 = (max - colour.r) / vm;
		float g2 = (max - colour.g) / vm;
		float b2 = (max - colour.b) / vm;
	
		// The hue is placed by the brightest and darkest channels, each branch covering two
		// sixths. Pure red (1,0,0) takes 5 + b2 = 6, so h is 1, which HSL2RGB treats as 0.
		if (colour.r == max) {
			h = (colour.g == min ? 5.0f + b2 : 1.0f - g2);
		} else if (colour.g == max) {
			h = (colour.b == min ? 1.0f + r2 : 3.0f - b2);
		} else {
			h = (colour.r == min ? 3.0f + g2 : 5.0f - r2);
		}
		h /= 6.0f;
	}
     
    /// <summary>
    /// Reads the float's bits as an int, forms a first estimate of 1/sqrt(number) from them, and
    /// refines it with one Newton step; an input of 4 returns close to 0.5.
    /// </summary>
    public static float fastInverseSqrRoot(float number) {
        
        float x2 = number * 0.5f;
        float y  = number;
        int i  = System.BitConverter.ToInt32(System.BitConverter.GetBytes(y), 0);   // floating point bit level hacking
        i  = 0x5f3759df - (i >> 1);
        y  = System.BitConverter.ToSingle(System.BitConverter.GetBytes(i), 0);
        y  = y * (1.5f - ( x2 * y * y ));       // 1st iteration

        return y;
    }
}
