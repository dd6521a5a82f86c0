using UnityEngine;

[ExecuteInEditMode]
public partial class China : BaseTileMap {

	#region Implementation

	protected override void SetData() {

		m_MaxTiles = 3;

		cachedSky.color1   = new Color(30f/255f, 128f/255f, 173f/255f, 255f/255f);
		cachedSky.color2   = new Color(219f/255f, 250f/255f, 1f, 1f);
		cachedGround.color1 = new Color(166f/255f, 192f/255f, 37f/255f, 1f);
		cachedGround.color2 = new Color(166f/255f, 192f/255f, 37f/255f, 1f);

		MapSpriteIDs();
	}

	public override void CustomBuild() {
		GameObject[] gameScenes = GameObject.FindGameObjectsWithTag("GameScene");
		// if gameScenes.Length is greater than 1 then this minimap has been 
		// duplicated (accidently) and needs to be destroyed =]
		if(gameScenes.Length > 1) { Destroy(cachedTransform.parent.gameObject); return; }

		// SetData and cell creation run only while cachedCells is null, so further CustomBuild
		// calls on an already built map do nothing.
		if(cachedCells == null) {
			SetData();
			StartCoroutine(CreateCellsCustom());
		}
	}
	#endregion Implementation
}
