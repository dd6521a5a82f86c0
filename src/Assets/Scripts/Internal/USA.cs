using System;
using System.Runtime.CompilerServices;
using UnityEngine;
using Random = UnityEngine.Random;

// Run the methods in the editor as well
[ExecuteInEditMode]
public partial class USA : BaseTileMap
{
	// Set the tile map settings
	protected override void SetData()
	{
		// Set the total amount of tiles in a TileMap chunk
		m_MaxTiles = 4;
            
		// Give my ground and sky a cached Y position
		cachedGroundY = 105;

		// Set the scenery colors - ground and sky
		cachedSky.color1 = new Color(149f / 255f, 65f / 255f, 65f / 255f);
		// Color takes 0–1 channels, so 248/255 gives about 0.97.
		cachedSky.color2 = new Color(248f / 255f, 227f / 255f, 108f / 255f);
        
		cachedGround.color1 = new Color(106f / 255f, 52f / 255f, 38f / 255f);
		cachedGround.color2 = new Color(106f / 255f, 52f / 255f, 38f / 255f);

		// Map out all the tile IDs
		MapSpriteIDs();
	}
	
	// Used to build tile map - force build an integrated area
	public override void CustomBuild()
	{
		// Get reference to GameScene tag - make sure we don't have two
		GameObject[] gameScenes = GameObject.FindGameObjectsWithTag("GameScene");
		// One match is this scene itself, so more than one means a duplicate.
		if (gameScenes.Length > 1)
		{
			// More than one scene is present, delete this one
			Destroy(cachedTransform.parent.gameObject);
			return;
		}
        
		// Builds only once; SetData must run before the coroutine starts so its values are set.
		if (cachedCells == null)
		{
			// Set the data so we have the values
			SetData();
            
			// Call the cell routine
			StartCoroutine(CreateCellsCustom());
		}
	}
}
