/*
 * Sets this map's tile count, ground height and sky and ground colours, then builds its cells
 * once, unless another GameScene-tagged object already exists.
 */
using UnityEngine;

[ExecuteInEditMode]
public partial class Paris : BaseTileMap
{
    protected override void SetData()
    {
        m_MaxTiles = 5;
        cachedGroundY = 92;
        cachedSky.color1 = new Color(0.8784314f, 0.5529412f, 0.4666667f, 1f);
        cachedSky.color2 = new Color(1f, 0.9882353f, 0.7764706f, 1f);
        cachedGround.color1 = new Color(0.6f, 0.7176471f, 0.1137255f, 1f);
        cachedGround.color2 = new Color(0.6f, 0.7176471f, 0.1137255f, 1f);
        MapSpriteIDs();
    }

    public override void CustomBuild()
    {
        GameObject[] gos = GameObject.FindGameObjectsWithTag("GameScene");

        // With more than one GameScene-tagged object present, this map destroys its parent object
        // and skips building.
        if (gos.Length > 1)
        {
            Destroy(cachedTransform.parent.gameObject);
            return;
        }

        // Cells are built only while cachedCells is null; SetData runs before the coroutine
        // starts, so its values are already set when cell creation begins.
        if (cachedCells == null)
        {
            SetData();
            StartCoroutine(CreateCellsCustom());
        }
    }
}
