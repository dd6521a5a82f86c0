/*
 * Sets this map's tile count, ground height and sky and ground colours, then builds its cells
 * once, unless a second GameScene-tagged object exists.
 */
using UnityEngine;

[ExecuteInEditMode]
public partial class UK : BaseTileMap {

    public UK()
    {

    }

    protected override void SetData()
    {

        m_MaxTiles = 3;

        cachedGroundY = 120;

        cachedSky.color1 = new Color(162f / 255f, 125f / 255f, 173f / 255f);
        cachedSky.color2 = new Color(251f / 255f, 227f / 255f, 205f / 255f);
        cachedGround.color1 = new Color(150f / 255f, 182f / 255f, 26f / 255f);
        // Both ground colours get the same value.
        cachedGround.color2 = new Color(150f / 255f, 182f / 255f, 26f / 255f);

        MapSpriteIDs();
    }

    public override void CustomBuild()
    {
        GameObject[] objects = GameObject.FindGameObjectsWithTag("GameScene");
        // If another GameScene object is present, this map's parent object is destroyed and no
        // cells are built.
        if (objects.Length > 1)
        {
            Destroy(cachedTransform.parent.gameObject);
            return;
        }

        // Builds only while cachedCells is null, and runs SetData before the coroutine starts.
        if (cachedCells == null)
        {
            SetData();
            StartCoroutine(CreateCellsCustom());
        }
    }

}
