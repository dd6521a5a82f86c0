/*
 * Holds public inspector fields only; the component itself runs no code.
 */
using UnityEngine;

public class tk2dImageSlicer : MonoBehaviour 
{
	public tk2dSpriteCollection collection;
	public Texture2D texture;
	public int padding;
	public bool splitBySize;
	public int numberOfPieces;
	public int sizeX;
}
