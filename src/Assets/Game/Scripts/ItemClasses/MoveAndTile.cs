	/*
	 * Scrolls a row of child Tile objects left and moves each tile that passes a left threshold to
	 * the end of the row, making an endless strip. Start measures the tile width from the first
	 * child's tk2dSprite, picks the step distance and runs coMoveAndTile, which loops while the
	 * component is enabled. With a nonzero duration, each pass snaps the parent back to its start,
	 * moves offscreen tiles right and to the back of the list, then eases the parent left over
	 * duration seconds. With duration zero the parent stays still and only the recycling runs each
	 * frame. TileMovedToEnd listeners hear about each recycled tile.
	 */
	#region UsingDirectivesAndNamespace

using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using Object = UnityEngine.Object;

#pragma warning disable 0414	// variable not used warning
#pragma warning disable 0067	// event never used warning

	#endregion

	public class MoveAndTile : MonoBehaviour
	{
		public delegate void MoveAndTileDelegate(MoveAndTile sender, Tile tile, Direction side);

		private Transform m_Transform = null;
		private List<Tile> m_Tiles = null;
		private float m_MoveWidth = 0.0f;	// The amount the object will move each iteration
		private float m_TileWidth = 0.0f;	// The actual width of one tile
		
		public ResetPoint resetPoint;
		public float tilePadding = 0.0f;
		public float duration = 2.0f;

		public event MoveAndTileDelegate TileMovedToEnd = null;
		
		#region - Callbacks
		
		private void Start()
		{
			// Assumes all tiles are the same size
			Tile tile1 = cachedTransform.GetComponentInChildren<Tile>();

			m_TileWidth = tile1.GetComponent<tk2dSprite>().size.x;
			// HalfTile steps by one tile width. Any other reset point steps by the main camera's
			// orthographic size times its aspect, which is half the visible width.
			m_MoveWidth = (resetPoint == ResetPoint.HalfTile)? m_TileWidth : Camera.mainCamera.orthographicSize * Camera.mainCamera.aspect;
			
			StartCoroutine(coMoveAndTile());
		}
		
		public IEnumerator coMoveAndTile()
		{			
			Vector3 startPos = cachedTransform.localPosition;

			while (enabled)
			{
				if (duration == 0.0f)
				{
					List<Tile> moveToEndList = new List<Tile>();
					
					foreach (Tile tile in cachedTiles)
					{
						// A tile is recycled once its world x is below -(2 * step + padding); for
						// example, step 4 and padding 1 give a threshold of -9.
						if (tile.cachedTransform.position.x < -(m_MoveWidth * 2 + tilePadding))
						{
							tile.cachedTransform.localPosition = new Vector3(tile.cachedTransform.localPosition.x + (m_TileWidth * 2 - tilePadding) * m_Tiles.Count, tile.cachedTransform.localPosition.y, tile.cachedTransform.localPosition.z);
							moveToEndList.Add(tile);
							
							if (TileMovedToEnd != null)
							{
								TileMovedToEnd(this, tile, Direction.Right);
							}
						}
					}
					
					// Reordering happens after the loop because changing cachedTiles while
					// enumerating it would throw.
					foreach (Tile tile in moveToEndList)
					{
						cachedTiles.Remove(tile);
						cachedTiles.Add(tile);
					}			
					
					yield return 0;
				}
				else
				{
					// Snapping back undoes the previous pass's ease before tile positions are
					// tested.
					cachedTransform.localPosition = startPos;
					
					List<Tile> moveToEndList = new List<Tile>();
					
					foreach (Tile tile in cachedTiles)
					{
						if (tile.cachedTransform.position.x < -(m_MoveWidth * 2 + tilePadding))
						{
							tile.cachedTransform.localPosition = new Vector3(tile.cachedTransform.localPosition.x + (m_MoveWidth * 2 - tilePadding) * m_Tiles.Count, tile.cachedTransform.localPosition.y, tile.cachedTransform.localPosition.z);
							moveToEndList.Add(tile);
							
							if (TileMovedToEnd != null)
							{
								TileMovedToEnd(this, tile, Direction.Right);
							}
						}
					}
					
					foreach (Tile tile in moveToEndList)
					{
						cachedTiles.Remove(tile);
						cachedTiles.Add(tile);
					}			
					
					float t = 0.0f;
					while (t < duration)
					{
						t += Time.deltaTime;
						// Clamping makes the last frame land exactly on the end position.
						if (t > duration)
						{
							t = duration;	
						}
						
						cachedTransform.localPosition = new Vector3(tk2dEasing.Ease(startPos.x, startPos.x - (m_MoveWidth * 2 + tilePadding), t / duration), cachedTransform.localPosition.y, cachedTransform.localPosition.z);
						
						yield return 0;
					}			
				}
			}
		}
		
		#endregion
		
		#region Accessors & Mutators
		
		public new Transform cachedTransform {
			get {
				if (m_Transform == null)
				{
					m_Transform = GetComponent<Transform>();
				}
				
				return m_Transform;
			}
		}
		
		public List<Tile> cachedTiles {
			get {
				if (m_Tiles == null)
				{
					m_Tiles = new List<Tile>();
					
					Tile[] tileArray = GetComponentsInChildren<Tile>();
					for (int i = 0; i < tileArray.Length; ++i)
					{
						m_Tiles.Add(tileArray[i]);
					}
				}
				
				return m_Tiles;
			}
		}

		#endregion
	}
