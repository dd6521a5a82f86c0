/*
 * Builds a fixed set of child BaseTileMapRow objects once and stacks them vertically, then reuses
 * them to show whichever TileMapColumn is assigned. SetColumnData links that data's transform to
 * this object, refills every row and records any start location, while Clear undoes the link and
 * empties the rows. Setup must run before Clear or SetColumnData, since both walk m_Rows.
 */
using UnityEngine;

public class BaseTileMapColumn : MonoBehaviour
{
	#region MEMBERS
	private Transform m_Transform = null;

	private BaseTileMapRow[] m_Rows = null;

	public int columnIndex = 0;

	[HideInInspector]
	public bool hasStartLocation = false;
	[HideInInspector]
	public Vector3 startLocation = Vector3.zero;
	[HideInInspector]
	public int startLocRowIndex = 0;

	private TileMapColumn m_OldColumnData = null;
	#endregion

	#region SETUP
	public void Setup(tk2dSpriteCollectionData[] collectionsData, System.Collections.Generic.Dictionary<string, int>[] spriteData, int maxTiles, TileMapColumn column)
	{
		// Rows are built only on the first call, so the first column passed fixes the row count
		// and later calls change nothing.
		if (m_Rows == null)
		{
			m_Rows = new BaseTileMapRow[column.rows.Length];
			float height = 0;
			for (int i = m_Rows.Length - 1; i >= 0; i--)
			{
				GameObject rowObj = new GameObject("Row" + i);
				m_Rows[i] = rowObj.AddComponent<BaseTileMapRow>();
				m_Rows[i].cachedTransform.parent = this.cachedTransform;
				m_Rows[i].Setup(collectionsData, spriteData, maxTiles);
				// Walks from the last row upward, adding the heights of each row and the one below
				// it; for heights 2, 3 and 4 the rows get y 12, 7 and 0, so row 0 ends highest.
				height += (i == column.rows.Length - 1) ? 0 : column.rows[i+1].height + column.rows[i].height;
				m_Rows[i].cachedTransform.localPosition = new Vector3(m_Rows[i].cachedTransform.localPosition.x, height, m_Rows[i].cachedTransform.localPosition.z);
			}
		}
	}

	public void Clear()
	{
		// Unlinks the previous data from this reused object so it no longer points at this
		// transform.
		if (m_OldColumnData != null)
		{
			m_OldColumnData.transform = null;
			m_OldColumnData = null;
		}

		foreach (BaseTileMapRow row in m_Rows)
		{
			row.Clear();
		}
	}

	public void SetColumnData(TileMapColumn column)
	{
		if (m_OldColumnData != null)
		{
			m_OldColumnData.transform = null;
		}
		m_OldColumnData = column;
		column.transform = this.cachedTransform;
		hasStartLocation = false;
		int idx = 0;
		// Assumes column.rows has at least as many entries as m_Rows; if several rows hold a start
		// location the last one wins, and startLocation stays in that row's local space.
		foreach (BaseTileMapRow row in m_Rows)
		{
			row.Clear();
			row.SetWithRow(column.width, column.rows[idx]);
			if (row.hasStartLocation)
			{
				hasStartLocation = true;
				startLocation = row.startLocation;
				startLocRowIndex = idx;
			}
			idx++;
		}
	}

	public bool TryFindPortalInColumn(out Portal portal)
	{
		portal = null;
		// Gives the portal of the lowest-indexed row that has one.
		foreach (BaseTileMapRow row in m_Rows)
		{
			if (row.cachedPortal != null)
			{
				portal = row.cachedPortal;
				return true;
			}
		}
		return false;
	}
	#endregion

	#region PROPERTIES
	public Transform cachedTransform
	{
		get
		{
			if (m_Transform == null)
			{
				m_Transform = GetComponent(typeof(Transform)) as Transform;
			}
			return m_Transform;
		}
	}

	public BaseTileMapRow[] rows
	{
		get { return m_Rows; }
	}
	#endregion

}
