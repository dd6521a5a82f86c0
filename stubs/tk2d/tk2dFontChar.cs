// Stand-in for 2D Toolkit's tk2dFontChar: a font character's advance.
[System.Serializable]
public class tk2dFontChar
{
	public float advance;
}
