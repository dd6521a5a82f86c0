/*
 * Sets a tile map's tile limit and sky and ground colours, then starts building its cells once.
 */
using UnityEngine;

[ExecuteInEditMode]
public partial class Germany : BaseTileMap
{
    protected override void SetData()
    {
        m_MaxTiles = 5;
        cachedSky.color1 = new Color(122.0f / 255.0f, 176.0f / 255.0f, 191.0f / 255.0f);
        cachedSky.color2 = new Color(217.0f / 255.0f, 249.0f / 255.0f, 1.0f);
        cachedGround.color1 = new Color(150.0f / 255.0f, 182.0f / 255.0f, 25.0f / 255.0f);
        cachedGround.color2 = new Color(150.0f / 255.0f, 182.0f / 255.0f, 25.0f / 255.0f);
        MapSpriteIDs();
    }

    public override void CustomBuild()
    { 
        GameObject[] gameSceneObjects = GameObject.FindGameObjectsWithTag("GameScene");
        // More than one GameScene-tagged object means a duplicate scene, so its parent is
        // destroyed before any data is set.
        if (gameSceneObjects.Length > 1)
        {
            Object.Destroy(cachedTransform.parent.gameObject);
            return;
        }

        // Setup and the cell-building coroutine run only while the cell cache is still null.
        if (cachedCells == null)
        {
            SetData();
            StartCoroutine(CreateCellsCustom());
        }
    }
}
