/*
 * Supplies this partial class's content: four sprite names for LoadSpriteData, its sprite
 * collections, and a hard-coded grid of 40 columns. Build creates that grid only while cachedCells
 * is null. It calls SetData first, then passes a freshly built column array to the CreateCells
 * coroutine, and it ends in base.Build on every call. The grid is a literal rather than computed,
 * so any change to the layout is an edit of that array. Both overridden properties call their
 * loaders on every read and keep nothing in this partial class.
 */
using UnityEngine;
using System.Collections.Generic;

public partial class Germany
{
	/// <summary>
	/// Each read calls LoadSpriteData again with the same four names in the same order; this getter
	/// stores nothing, so what callers receive depends entirely on that loader.
	/// </summary>
	public override Dictionary<string, int>[] cachedSpriteData
	{
		// "Ground" is the only one of these names that also appears as a string in the tile
		// entries built below.
		get { return LoadSpriteData("Background", "Title", "Ground", "Platform"); }
	}

	public override tk2dSpriteCollectionData[] cachedSpriteCollectionsData
	{
		// Each read calls LoadSpriteCollectionsData with no arguments, so unlike cachedSpriteData
		// no names are passed from here and the result is decided wholly inside that loader.
		get { return LoadSpriteCollectionsData(); }
	}

	/// <summary>
	/// Prepares the grid when no cells exist yet, then always runs the base Build.
	/// </summary>
	public override void Build()
	{
		// The guard depends on cachedCells alone: while it stays null, each Build call repeats
		// SetData and starts another CreateCells coroutine with a new array; once it is non-null,
		// only base.Build runs.
		if (cachedCells == null)
		{
			// SetData runs before the layout is created and before CreateCells starts, so whatever
			// it prepares is in place when the coroutine's first step runs.
			SetData();
			// CreateTileMapData builds the whole 40-column array on each call, and the array goes
			// straight to CreateCells without being kept here. Unity's StartCoroutine runs the
			// coroutine only up to its first yield before returning, so later steps of CreateCells
			// can still be pending when base.Build runs below.
			StartCoroutine(CreateCells(CreateTileMapData()));
		}
		// Runs on every call, the first included, right after StartCoroutine returns, so code in
		// the base Build cannot count on CreateCells having finished.
		base.Build();
	}

	/// <summary>
	/// Returns a new array on each call. It holds 40 TileMapColumn entries, each given 128 and the
	/// same three TileMapRow entries given 100, 100 and 300. Entries for a row sit in its TileInfo
	/// array, and an empty array leaves that row without entries. Several TileInfo constructor
	/// overloads are used, told apart by their argument lists: one with a string name and four
	/// bools, one with a second int, one with only an offset and two anchors, and ones ending in a
	/// text.
	/// </summary>
	private TileMapColumn[] CreateTileMapData()
	{
		// Counting columns from 1, each column except 12 and 13 opens its third row with the same
		// pair: the "Ground" entry, then the (0, 128, false, ...) entry. Columns 12 and 13 have no
		// entries in any row. Columns 1 to 4 and 36 to 40 hold nothing in their first two rows. A
		// "Bush" entry follows the pair in columns 4, 16, 26, 33 and 38. The only Custom anchor,
		// with offset y 0.276, is in column 5's second row, and (2, false, ...) entries appear
		// only between columns 7 and 35.
		TileMapColumn[] columns = {
			new TileMapColumn(128, new TileMapRow[]{
				new TileMapRow(100, new TileInfo[]{}),
				new TileMapRow(100, new TileInfo[]{}),
				new TileMapRow(300, new TileInfo[]{
					new TileInfo(0, "Ground", false, false, true, true, new Vector3(0f, 0f, 1f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter),
					new TileInfo(0, 128, false, new Vector3(0f, 0f, 0f), TileAnchor.UpperCenter, TileAnchor.UpperCenter)
				})
			}),
			new TileMapColumn(128, new TileMapRow[]{
				new TileMapRow(100, new TileInfo[]{}),
				new TileMapRow(100, new TileInfo[]{}),
				new TileMapRow(300, new TileInfo[]{
					new TileInfo(0, "Ground", false, false, true, true, new Vector3(0f, 0f, 1f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter),
					new TileInfo(0, 128, false, new Vector3(0f, 0f, 0f), TileAnchor.UpperCenter, TileAnchor.UpperCenter)
				})
			}),
			new TileMapColumn(128, new TileMapRow[]{
				new TileMapRow(100, new TileInfo[]{}),
				new TileMapRow(100, new TileInfo[]{}),
				new TileMapRow(300, new TileInfo[]{
					new TileInfo(0, "Ground", false, false, true, true, new Vector3(0f, 0f, 1f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter),
					new TileInfo(0, 128, false, new Vector3(0f, 0f, 0f), TileAnchor.UpperCenter, TileAnchor.UpperCenter)
				})
			}),
			new TileMapColumn(128, new TileMapRow[]{
				new TileMapRow(100, new TileInfo[]{}),
				new TileMapRow(100, new TileInfo[]{}),
				new TileMapRow(300, new TileInfo[]{
					new TileInfo(0, "Ground", false, false, true, true, new Vector3(0f, 0f, 1f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter),
					new TileInfo(0, 128, false, new Vector3(0f, 0f, 0f), TileAnchor.UpperCenter, TileAnchor.UpperCenter),
					new TileInfo(1, "Bush", false, false, false, false, new Vector3(0f, 0f, 1f), TileAnchor.UpperCenter, TileAnchor.LowerCenter)
				})
			}),
			new TileMapColumn(128, new TileMapRow[]{
				new TileMapRow(100, new TileInfo[]{}),
				new TileMapRow(100, new TileInfo[]{
					new TileInfo(new Vector3(0f, 0.276f, 0f), TileAnchor.UpperLeft, TileAnchor.Custom)
				}),
				new TileMapRow(300, new TileInfo[]{
					new TileInfo(0, "Ground", false, false, true, true, new Vector3(0f, 0f, 1f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter),
					new TileInfo(0, 128, false, new Vector3(0f, 0f, 0f), TileAnchor.UpperCenter, TileAnchor.UpperCenter)
				})
			}),
			new TileMapColumn(128, new TileMapRow[]{
				new TileMapRow(100, new TileInfo[]{}),
				new TileMapRow(100, new TileInfo[]{
					new TileInfo(2, true, new Vector3(0f, 0f, 0f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter, "1 kilo of uranium contains as much energy as 300,000 kilos of coal.")
				}),
				new TileMapRow(300, new TileInfo[]{
					new TileInfo(0, "Ground", false, false, true, true, new Vector3(0f, 0f, 1f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter),
					new TileInfo(0, 128, false, new Vector3(0f, 0f, 0f), TileAnchor.UpperCenter, TileAnchor.UpperCenter)
				})
			}),
			new TileMapColumn(128, new TileMapRow[]{
				new TileMapRow(100, new TileInfo[]{}),
				new TileMapRow(100, new TileInfo[]{
					new TileInfo(2, false, new Vector3(0f, 0f, 0f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter)
				}),
				new TileMapRow(300, new TileInfo[]{
					new TileInfo(0, "Ground", false, false, true, true, new Vector3(0f, 0f, 1f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter),
					new TileInfo(0, 128, false, new Vector3(0f, 0f, 0f), TileAnchor.UpperCenter, TileAnchor.UpperCenter)
				})
			}),
			new TileMapColumn(128, new TileMapRow[]{
				new TileMapRow(100, new TileInfo[]{
					new TileInfo(2, false, new Vector3(0f, 0f, 0f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter)
				}),
				new TileMapRow(100, new TileInfo[]{
					new TileInfo(0, 96, new Vector3(0f, 0f, 0f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter)
				}),
				new TileMapRow(300, new TileInfo[]{
					new TileInfo(0, "Ground", false, false, true, true, new Vector3(0f, 0f, 1f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter),
					new TileInfo(0, 128, false, new Vector3(0f, 0f, 0f), TileAnchor.UpperCenter, TileAnchor.UpperCenter)
				})
			}),
			new TileMapColumn(128, new TileMapRow[]{
				new TileMapRow(100, new TileInfo[]{
					new TileInfo(2, false, new Vector3(0f, 0f, 0f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter)
				}),
				new TileMapRow(100, new TileInfo[]{
					new TileInfo(2, false, new Vector3(0f, 0f, 0f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter)
				}),
				new TileMapRow(300, new TileInfo[]{
					new TileInfo(0, "Ground", false, false, true, true, new Vector3(0f, 0f, 1f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter),
					new TileInfo(0, 128, false, new Vector3(0f, 0f, 0f), TileAnchor.UpperCenter, TileAnchor.UpperCenter)
				})
			}),
			new TileMapColumn(128, new TileMapRow[]{
				new TileMapRow(100, new TileInfo[]{
					new TileInfo(0, 96, new Vector3(0f, 0f, 0f), TileAnchor.LowerCenter, TileAnchor.LowerCenter),
					new TileInfo(2, true, new Vector3(0f, 0f, 0f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter, "Uranium was named after the planet Uranus.")
				}),
				new TileMapRow(100, new TileInfo[]{
					new TileInfo(2, false, new Vector3(0f, 0f, 0f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter)
				}),
				new TileMapRow(300, new TileInfo[]{
					new TileInfo(0, "Ground", false, false, true, true, new Vector3(0f, 0f, 1f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter),
					new TileInfo(0, 128, false, new Vector3(0f, 0f, 0f), TileAnchor.UpperCenter, TileAnchor.UpperCenter)
				})
			}),
			new TileMapColumn(128, new TileMapRow[]{
				new TileMapRow(100, new TileInfo[]{
					new TileInfo(2, false, new Vector3(0f, 0f, 0f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter)
				}),
				new TileMapRow(100, new TileInfo[]{
					new TileInfo(2, false, new Vector3(0f, 0f, 0f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter)
				}),
				new TileMapRow(300, new TileInfo[]{
					new TileInfo(0, "Ground", false, false, true, true, new Vector3(0f, 0f, 1f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter),
					new TileInfo(0, 128, false, new Vector3(0f, 0f, 0f), TileAnchor.UpperCenter, TileAnchor.UpperCenter)
				})
			}),
			new TileMapColumn(128, new TileMapRow[]{
				new TileMapRow(100, new TileInfo[]{}),
				new TileMapRow(100, new TileInfo[]{}),
				new TileMapRow(300, new TileInfo[]{})
			}),
			new TileMapColumn(128, new TileMapRow[]{
				new TileMapRow(100, new TileInfo[]{}),
				new TileMapRow(100, new TileInfo[]{}),
				new TileMapRow(300, new TileInfo[]{})
			}),
			new TileMapColumn(128, new TileMapRow[]{
				new TileMapRow(100, new TileInfo[]{
					new TileInfo(2, true, new Vector3(0f, 0f, 0f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter, "Uranium is one of the atomic elements and can be found everywhere - in the earth and even in seawater.")
				}),
				new TileMapRow(100, new TileInfo[]{
					new TileInfo(0, 96, new Vector3(0f, 0f, 0f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter)
				}),
				new TileMapRow(300, new TileInfo[]{
					new TileInfo(0, "Ground", false, false, true, true, new Vector3(0f, 0f, 1f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter),
					new TileInfo(0, 128, false, new Vector3(0f, 0f, 0f), TileAnchor.UpperCenter, TileAnchor.UpperCenter)
				})
			}),
			new TileMapColumn(128, new TileMapRow[]{
				new TileMapRow(100, new TileInfo[]{
					new TileInfo(2, false, new Vector3(0f, 0f, 0f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter)
				}),
				new TileMapRow(100, new TileInfo[]{
					new TileInfo(2, false, new Vector3(0f, 0f, 0f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter)
				}),
				new TileMapRow(300, new TileInfo[]{
					new TileInfo(0, "Ground", false, false, true, true, new Vector3(0f, 0f, 1f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter),
					new TileInfo(0, 128, false, new Vector3(0f, 0f, 0f), TileAnchor.UpperCenter, TileAnchor.UpperCenter)
				})
			}),
			new TileMapColumn(128, new TileMapRow[]{
				new TileMapRow(100, new TileInfo[]{
					new TileInfo(2, false, new Vector3(0f, 0f, 0f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter)
				}),
				new TileMapRow(100, new TileInfo[]{
					new TileInfo(2, false, new Vector3(0f, 0f, 0f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter)
				}),
				new TileMapRow(300, new TileInfo[]{
					new TileInfo(0, "Ground", false, false, true, true, new Vector3(0f, 0f, 1f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter),
					new TileInfo(0, 128, false, new Vector3(0f, 0f, 0f), TileAnchor.UpperCenter, TileAnchor.UpperCenter),
					new TileInfo(1, "Bush", false, false, false, false, new Vector3(0f, 0f, 1f), TileAnchor.UpperCenter, TileAnchor.LowerCenter)
				})
			}),
			new TileMapColumn(128, new TileMapRow[]{
				new TileMapRow(100, new TileInfo[]{
					new TileInfo(0, 96, new Vector3(0f, 0f, 0f), TileAnchor.LowerCenter, TileAnchor.LowerCenter),
					new TileInfo(2, true, new Vector3(0f, 0f, 0f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter, "Uranium is the heaviest of all naturally occurring elements.")
				}),
				new TileMapRow(100, new TileInfo[]{
					new TileInfo(2, false, new Vector3(0f, 0f, 0f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter)
				}),
				new TileMapRow(300, new TileInfo[]{
					new TileInfo(0, "Ground", false, false, true, true, new Vector3(0f, 0f, 1f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter),
					new TileInfo(0, 128, false, new Vector3(0f, 0f, 0f), TileAnchor.UpperCenter, TileAnchor.UpperCenter)
				})
			}),
			new TileMapColumn(128, new TileMapRow[]{
				new TileMapRow(100, new TileInfo[]{
					new TileInfo(2, false, new Vector3(0f, 0f, 0f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter)
				}),
				new TileMapRow(100, new TileInfo[]{
					new TileInfo(2, false, new Vector3(0f, 0f, 0f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter)
				}),
				new TileMapRow(300, new TileInfo[]{
					new TileInfo(0, "Ground", false, false, true, true, new Vector3(0f, 0f, 1f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter),
					new TileInfo(0, 128, false, new Vector3(0f, 0f, 0f), TileAnchor.UpperCenter, TileAnchor.UpperCenter)
				})
			}),
			new TileMapColumn(128, new TileMapRow[]{
				new TileMapRow(100, new TileInfo[]{
					new TileInfo(2, false, new Vector3(0f, 0f, 0f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter)
				}),
				new TileMapRow(100, new TileInfo[]{
					new TileInfo(2, false, new Vector3(0f, 0f, 0f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter)
				}),
				new TileMapRow(300, new TileInfo[]{
					new TileInfo(0, "Ground", false, false, true, true, new Vector3(0f, 0f, 1f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter),
					new TileInfo(0, 128, false, new Vector3(0f, 0f, 0f), TileAnchor.UpperCenter, TileAnchor.UpperCenter)
				})
			}),
			new TileMapColumn(128, new TileMapRow[]{
				new TileMapRow(100, new TileInfo[]{
					new TileInfo(2, false, new Vector3(0f, 0f, 0f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter)
				}),
				new TileMapRow(100, new TileInfo[]{
					new TileInfo(2, false, new Vector3(0f, 0f, 0f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter)
				}),
				new TileMapRow(300, new TileInfo[]{
					new TileInfo(0, "Ground", false, false, true, true, new Vector3(0f, 0f, 1f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter),
					new TileInfo(0, 128, false, new Vector3(0f, 0f, 0f), TileAnchor.UpperCenter, TileAnchor.UpperCenter)
				})
			}),
			new TileMapColumn(128, new TileMapRow[]{
				new TileMapRow(100, new TileInfo[]{
					new TileInfo(2, false, new Vector3(0f, 0f, 0f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter)
				}),
				new TileMapRow(100, new TileInfo[]{
					new TileInfo(2, false, new Vector3(0f, 0f, 0f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter)
				}),
				new TileMapRow(300, new TileInfo[]{
					new TileInfo(0, "Ground", false, false, true, true, new Vector3(0f, 0f, 1f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter),
					new TileInfo(0, 128, false, new Vector3(0f, 0f, 0f), TileAnchor.UpperCenter, TileAnchor.UpperCenter)
				})
			}),
			new TileMapColumn(128, new TileMapRow[]{
				new TileMapRow(100, new TileInfo[]{}),
				new TileMapRow(100, new TileInfo[]{
					new TileInfo(2, "Portal", false, false, false, false, new Vector3(0f, 0f, 0f), TileAnchor.LowerCenter, TileAnchor.LowerCenter, "Underground")
				}),
				new TileMapRow(300, new TileInfo[]{
					new TileInfo(0, "Ground", false, false, true, true, new Vector3(0f, 0f, 1f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter),
					new TileInfo(0, 128, false, new Vector3(0f, 0f, 0f), TileAnchor.UpperCenter, TileAnchor.UpperCenter)
				})
			}),
			new TileMapColumn(128, new TileMapRow[]{
				new TileMapRow(100, new TileInfo[]{
					new TileInfo(2, false, new Vector3(0f, 0f, 0f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter)
				}),
				new TileMapRow(100, new TileInfo[]{
					new TileInfo(2, false, new Vector3(0f, 0f, 0f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter)
				}),
				new TileMapRow(300, new TileInfo[]{
					new TileInfo(0, "Ground", false, false, true, true, new Vector3(0f, 0f, 1f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter),
					new TileInfo(0, 128, false, new Vector3(0f, 0f, 0f), TileAnchor.UpperCenter, TileAnchor.UpperCenter)
				})
			}),
			new TileMapColumn(128, new TileMapRow[]{
				new TileMapRow(100, new TileInfo[]{}),
				new TileMapRow(100, new TileInfo[]{
					new TileInfo(2, false, new Vector3(0f, 0f, 0f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter)
				}),
				new TileMapRow(300, new TileInfo[]{
					new TileInfo(0, "Ground", false, false, true, true, new Vector3(0f, 0f, 1f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter),
					new TileInfo(0, 128, false, new Vector3(0f, 0f, 0f), TileAnchor.UpperCenter, TileAnchor.UpperCenter)
				})
			}),
			new TileMapColumn(128, new TileMapRow[]{
				new TileMapRow(100, new TileInfo[]{}),
				new TileMapRow(100, new TileInfo[]{
					new TileInfo(2, false, new Vector3(0f, 0f, 0f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter)
				}),
				new TileMapRow(300, new TileInfo[]{
					new TileInfo(0, "Ground", false, false, true, true, new Vector3(0f, 0f, 1f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter),
					new TileInfo(0, 128, false, new Vector3(0f, 0f, 0f), TileAnchor.UpperCenter, TileAnchor.UpperCenter)
				})
			}),
			new TileMapColumn(128, new TileMapRow[]{
				new TileMapRow(100, new TileInfo[]{}),
				new TileMapRow(100, new TileInfo[]{
					new TileInfo(2, false, new Vector3(0f, 0f, 0f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter)
				}),
				new TileMapRow(300, new TileInfo[]{
					new TileInfo(0, "Ground", false, false, true, true, new Vector3(0f, 0f, 1f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter),
					new TileInfo(0, 128, false, new Vector3(0f, 0f, 0f), TileAnchor.UpperCenter, TileAnchor.UpperCenter),
					new TileInfo(1, "Bush", false, false, false, false, new Vector3(0f, 0f, 1f), TileAnchor.UpperCenter, TileAnchor.LowerCenter)
				})
			}),
			new TileMapColumn(128, new TileMapRow[]{
				new TileMapRow(100, new TileInfo[]{
					new TileInfo(2, false, new Vector3(0f, 0f, 0f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter)
				}),
				new TileMapRow(100, new TileInfo[]{
					new TileInfo(2, false, new Vector3(0f, 0f, 0f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter)
				}),
				new TileMapRow(300, new TileInfo[]{
					new TileInfo(0, "Ground", false, false, true, true, new Vector3(0f, 0f, 1f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter),
					new TileInfo(0, 128, false, new Vector3(0f, 0f, 0f), TileAnchor.UpperCenter, TileAnchor.UpperCenter)
				})
			}),
			new TileMapColumn(128, new TileMapRow[]{
				new TileMapRow(100, new TileInfo[]{
					new TileInfo(2, false, new Vector3(0f, 0f, 0f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter)
				}),
				new TileMapRow(100, new TileInfo[]{
					new TileInfo(2, false, new Vector3(0f, 0f, 0f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter)
				}),
				new TileMapRow(300, new TileInfo[]{
					new TileInfo(0, "Ground", false, false, true, true, new Vector3(0f, 0f, 1f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter),
					new TileInfo(0, 128, false, new Vector3(0f, 0f, 0f), TileAnchor.UpperCenter, TileAnchor.UpperCenter)
				})
			}),
			new TileMapColumn(128, new TileMapRow[]{
				new TileMapRow(100, new TileInfo[]{
					new TileInfo(2, false, new Vector3(0f, 0f, 0f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter)
				}),
				new TileMapRow(100, new TileInfo[]{
					new TileInfo(0, 96, new Vector3(0f, 0f, 0f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter)
				}),
				new TileMapRow(300, new TileInfo[]{
					new TileInfo(0, "Ground", false, false, true, true, new Vector3(0f, 0f, 1f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter),
					new TileInfo(0, 128, false, new Vector3(0f, 0f, 0f), TileAnchor.UpperCenter, TileAnchor.UpperCenter)
				})
			}),
			new TileMapColumn(128, new TileMapRow[]{
				new TileMapRow(100, new TileInfo[]{}),
				new TileMapRow(100, new TileInfo[]{
					new TileInfo(2, false, new Vector3(0f, 0f, 0f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter)
				}),
				new TileMapRow(300, new TileInfo[]{
					new TileInfo(0, "Ground", false, false, true, true, new Vector3(0f, 0f, 1f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter),
					new TileInfo(0, 128, false, new Vector3(0f, 0f, 0f), TileAnchor.UpperCenter, TileAnchor.UpperCenter)
				})
			}),
			new TileMapColumn(128, new TileMapRow[]{
				new TileMapRow(100, new TileInfo[]{
					new TileInfo(0, 96, new Vector3(0f, 0f, 0f), TileAnchor.LowerCenter, TileAnchor.LowerCenter),
					new TileInfo(2, true, new Vector3(0f, 0f, 0f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter, "In its purest form, uranium looks like a dull, soft metal.")
				}),
				new TileMapRow(100, new TileInfo[]{
					new TileInfo(2, false, new Vector3(0f, 0f, 0f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter)
				}),
				new TileMapRow(300, new TileInfo[]{
					new TileInfo(0, "Ground", false, false, true, true, new Vector3(0f, 0f, 1f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter),
					new TileInfo(0, 128, false, new Vector3(0f, 0f, 0f), TileAnchor.UpperCenter, TileAnchor.UpperCenter)
				})
			}),
			new TileMapColumn(128, new TileMapRow[]{
				new TileMapRow(100, new TileInfo[]{
					new TileInfo(2, false, new Vector3(0f, 0f, 0f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter)
				}),
				new TileMapRow(100, new TileInfo[]{
					new TileInfo(2, false, new Vector3(0f, 0f, 0f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter)
				}),
				new TileMapRow(300, new TileInfo[]{
					new TileInfo(0, "Ground", false, false, true, true, new Vector3(0f, 0f, 1f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter),
					new TileInfo(0, 128, false, new Vector3(0f, 0f, 0f), TileAnchor.UpperCenter, TileAnchor.UpperCenter)
				})
			}),
			new TileMapColumn(128, new TileMapRow[]{
				new TileMapRow(100, new TileInfo[]{}),
				new TileMapRow(100, new TileInfo[]{
					new TileInfo(2, false, new Vector3(0f, 0f, 0f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter)
				}),
				new TileMapRow(300, new TileInfo[]{
					new TileInfo(0, "Ground", false, false, true, true, new Vector3(0f, 0f, 1f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter),
					new TileInfo(0, 128, false, new Vector3(0f, 0f, 0f), TileAnchor.UpperCenter, TileAnchor.UpperCenter),
					new TileInfo(1, "Bush", false, false, false, false, new Vector3(0f, 0f, 1f), TileAnchor.UpperCenter, TileAnchor.LowerCenter)
				})
			}),
			new TileMapColumn(128, new TileMapRow[]{
				new TileMapRow(100, new TileInfo[]{
					new TileInfo(2, false, new Vector3(0f, 0f, 0f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter)
				}),
				new TileMapRow(100, new TileInfo[]{
					new TileInfo(0, 96, new Vector3(0f, 0f, 0f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter)
				}),
				new TileMapRow(300, new TileInfo[]{
					new TileInfo(0, "Ground", false, false, true, true, new Vector3(0f, 0f, 1f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter),
					new TileInfo(0, 128, false, new Vector3(0f, 0f, 0f), TileAnchor.UpperCenter, TileAnchor.UpperCenter)
				})
			}),
			new TileMapColumn(128, new TileMapRow[]{
				new TileMapRow(100, new TileInfo[]{}),
				new TileMapRow(100, new TileInfo[]{
					new TileInfo(2, false, new Vector3(0f, 0f, 0f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter)
				}),
				new TileMapRow(300, new TileInfo[]{
					new TileInfo(0, "Ground", false, false, true, true, new Vector3(0f, 0f, 1f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter),
					new TileInfo(0, 128, false, new Vector3(0f, 0f, 0f), TileAnchor.UpperCenter, TileAnchor.UpperCenter)
				})
			}),
			new TileMapColumn(128, new TileMapRow[]{
				new TileMapRow(100, new TileInfo[]{}),
				new TileMapRow(100, new TileInfo[]{}),
				new TileMapRow(300, new TileInfo[]{
					new TileInfo(0, "Ground", false, false, true, true, new Vector3(0f, 0f, 1f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter),
					new TileInfo(0, 128, false, new Vector3(0f, 0f, 0f), TileAnchor.UpperCenter, TileAnchor.UpperCenter)
				})
			}),
			new TileMapColumn(128, new TileMapRow[]{
				new TileMapRow(100, new TileInfo[]{}),
				new TileMapRow(100, new TileInfo[]{}),
				new TileMapRow(300, new TileInfo[]{
					new TileInfo(0, "Ground", false, false, true, true, new Vector3(0f, 0f, 1f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter),
					new TileInfo(0, 128, false, new Vector3(0f, 0f, 0f), TileAnchor.UpperCenter, TileAnchor.UpperCenter)
				})
			}),
			new TileMapColumn(128, new TileMapRow[]{
				new TileMapRow(100, new TileInfo[]{}),
				new TileMapRow(100, new TileInfo[]{}),
				new TileMapRow(300, new TileInfo[]{
					new TileInfo(0, "Ground", false, false, true, true, new Vector3(0f, 0f, 1f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter),
					new TileInfo(0, 128, false, new Vector3(0f, 0f, 0f), TileAnchor.UpperCenter, TileAnchor.UpperCenter),
					new TileInfo(1, "Bush", false, false, false, false, new Vector3(0f, 0f, 1f), TileAnchor.UpperCenter, TileAnchor.LowerCenter)
				})
			}),
			new TileMapColumn(128, new TileMapRow[]{
				new TileMapRow(100, new TileInfo[]{}),
				new TileMapRow(100, new TileInfo[]{}),
				new TileMapRow(300, new TileInfo[]{
					new TileInfo(0, "Ground", false, false, true, true, new Vector3(0f, 0f, 1f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter),
					new TileInfo(0, 128, false, new Vector3(0f, 0f, 0f), TileAnchor.UpperCenter, TileAnchor.UpperCenter)
				})
			}),
			new TileMapColumn(128, new TileMapRow[]{
				new TileMapRow(100, new TileInfo[]{}),
				new TileMapRow(100, new TileInfo[]{}),
				new TileMapRow(300, new TileInfo[]{
					new TileInfo(0, "Ground", false, false, true, true, new Vector3(0f, 0f, 1f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter),
					new TileInfo(0, 128, false, new Vector3(0f, 0f, 0f), TileAnchor.UpperCenter, TileAnchor.UpperCenter)
				})
			})
		};
		// Five entries carry text, each built as (2, true, ..., text); every other entry with that
		// shape passes false and no text. They sit in column 6's second row and in the first rows
		// of columns 10, 14, 17 and 31. In 10, 17 and 31 each shares its row with a LowerCenter
		// (0, 96, ...) entry listed first. The other 96 entries, in 8, 14, 29 and 34, sit alone in
		// a second row. Column 22 holds the single "Portal" entry, whose last argument is
		// "Underground". Nothing here keeps a reference, so each caller owns its array.
		return columns;
	}
}
