/*
 * Sets this map's tile count, ground height and sky and ground colours, then builds its cells
 * once, unless another GameScene-tagged object exists.
 */
using UnityEngine;

[ExecuteInEditMode]
public partial class Netherlands : BaseTileMap {
	protected override void SetData() {
		m_MaxTiles = 4;
		cachedGroundY = 190;
		// Each channel is a 0–255 value divided by 255 into Unity's 0–1 range.
		cachedSky.color1 = new Color(198.0f / 255.0f, 125.0f / 255.0f, 210.0f / 255.0f);
		cachedSky.color2 = new Color(255.0f / 255.0f, 255.0f / 255.0f, 180.0f / 255.0f);
		cachedGround.color1 = new Color(187.0f / 255.0f, 171.0f / 255.0f, 95.0f / 255.0f);
		cachedGround.color2 = new Color(114.0f / 255.0f, 109.0f / 255.0f, 46.0f / 255.0f);

		MapSpriteIDs();
	}

	public override void CustomBuild() {
		GameObject[] gameSceneholders = GameObject.FindGameObjectsWithTag("GameScene");
		//check if other GameScene is active
		if(gameSceneholders.Length > 1) {
			Destroy(this.cachedTransform.parent.gameObject);
			return;
		}

		if( this.cachedCells == null) {
			// Data is set before the coroutine starts so it reads filled values.
			SetData();
			StartCoroutine(CreateCellsCustom());
		}
	}
}
