/*
 * Holds the layout data for one map and starts its construction through the base class. Build does
 * setup only while cachedCells is null. It calls SetData, then builds the column literal in
 * CreateTileMapData and starts the CreateCells coroutine with that literal, then calls base.Build
 * in every case. The overridden sprite properties forward to base loaders on each access. The grid
 * uses the same column, row and entry scheme as the other map file, but its last rows are shorter,
 * its Custom offset is different, and it has its own portal target and text strings.
 */
using UnityEngine;
using System.Collections.Generic;

public partial class Paris
{
	/// <summary>
	/// This getter recomputes its result each time: it calls LoadSpriteData on every access and
	/// keeps nothing, so any reuse of loaded data has to come from that base method. Ground is one
	/// of the four group names requested and is also the name on each bottom-row entry built below.
	/// Renaming either one means renaming the other to keep the two in step.
	/// </summary>
	public override Dictionary<string, int>[] cachedSpriteData
	{
		// The array returned comes straight from LoadSpriteData. Which dictionary belongs to which
		// of the four names is settled in that method, so the argument order should not be changed
		// without checking it.
		get { return LoadSpriteData("Background", "Title", "Ground", "Platform"); }
	}

	/// <summary>
	/// Calls LoadSpriteCollectionsData on every read, with no arguments, and caches nothing itself.
	/// The collections come back exactly as that base method produces them.
	/// </summary>
	public override tk2dSpriteCollectionData[] cachedSpriteCollectionsData
	{
		// Callers that need the collections several times in a row should hold the result in a
		// local, because each read here repeats the load call.
		get { return LoadSpriteCollectionsData(); }
	}

	/// <summary>
	/// Setup runs only while cachedCells is null. After that field is filled, calling Build again
	/// skips straight to base.Build, so a changed layout in CreateTileMapData only shows on an
	/// object that has not yet filled cachedCells.
	/// </summary>
	public override void Build()
	{
		// Nothing in this method sets cachedCells. The check relies on it being filled elsewhere,
		// and until that happens every Build call repeats SetData and launches a further
		// CreateCells coroutine.
		if (cachedCells == null)
		{
			// SetData is called ahead of both the array construction and the coroutine start. Its
			// effects are therefore in place before CreateCells executes any of its code.
			SetData();
			// The column array is built in full before StartCoroutine is called. CreateCells then
			// runs up to its first yield at once and continues in later frames, so it may not be
			// finished by the time base.Build runs.
			StartCoroutine(CreateCells(CreateTileMapData()));
		}
		// Called on every Build. On the first call it does not wait for the coroutine started
		// above, so it runs while cell creation may still be incomplete.
		base.Build();
	}

	/// <summary>
	/// Returns a newly built array on each call, with separate objects for every column, row and
	/// entry, so no instance is shared between calls or between cells. The literal is rebuilt every
	/// time Build takes the setup branch.
	/// </summary>
	private TileMapColumn[] CreateTileMapData()
	{
		// Each column is 128 wide with three rows of height 100, 100 and 92. The last row is the
		// one that differs from the other map, where it is 105. That last row always holds a
		// Ground entry at index 0 with z of 1, and bush entries (index 1) appear only there,
		// beside Ground. The upper two rows hold index 2 entries with a flag, and only the
		// true-flag ones carry a text string. They also hold index 0 entries with 96, one
		// Custom-anchored entry offset by 0.376 in y, and one Portal entry carrying EiffelTower.
		TileMapColumn[] columns = {
			new TileMapColumn(128, new TileMapRow[]{
				new TileMapRow(100, new TileInfo[]{}),
				new TileMapRow(100, new TileInfo[]{}),
				new TileMapRow(92, new TileInfo[]{
					new TileInfo(0, "Ground", false, false, true, true, new Vector3(0f, 0f, 1f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter)
				})
			}),
			new TileMapColumn(128, new TileMapRow[]{
				new TileMapRow(100, new TileInfo[]{}),
				new TileMapRow(100, new TileInfo[]{}),
				new TileMapRow(92, new TileInfo[]{
					new TileInfo(0, "Ground", false, false, true, true, new Vector3(0f, 0f, 1f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter)
				})
			}),
			new TileMapColumn(128, new TileMapRow[]{
				new TileMapRow(100, new TileInfo[]{}),
				new TileMapRow(100, new TileInfo[]{}),
				new TileMapRow(92, new TileInfo[]{
					new TileInfo(0, "Ground", false, false, true, true, new Vector3(0f, 0f, 1f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter)
				})
			}),
			new TileMapColumn(128, new TileMapRow[]{
				new TileMapRow(100, new TileInfo[]{}),
				new TileMapRow(100, new TileInfo[]{}),
				new TileMapRow(92, new TileInfo[]{
					new TileInfo(0, "Ground", false, false, true, true, new Vector3(0f, 0f, 1f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter),
					new TileInfo(1, "Bush", false, false, false, false, new Vector3(0f, 0f, 1f), TileAnchor.UpperCenter, TileAnchor.LowerCenter)
				})
			}),
			new TileMapColumn(128, new TileMapRow[]{
				new TileMapRow(100, new TileInfo[]{}),
				new TileMapRow(100, new TileInfo[]{
					new TileInfo(new Vector3(0f, 0.376f, 0f), TileAnchor.UpperLeft, TileAnchor.Custom)
				}),
				new TileMapRow(92, new TileInfo[]{
					new TileInfo(0, "Ground", false, false, true, true, new Vector3(0f, 0f, 1f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter)
				})
			}),
			new TileMapColumn(128, new TileMapRow[]{
				new TileMapRow(100, new TileInfo[]{}),
				new TileMapRow(100, new TileInfo[]{
					new TileInfo(2, true, new Vector3(0f, 0f, 0f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter, "Nuclear power generation began more than 50 years ago.")
				}),
				new TileMapRow(92, new TileInfo[]{
					new TileInfo(0, "Ground", false, false, true, true, new Vector3(0f, 0f, 1f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter)
				})
			}),
			new TileMapColumn(128, new TileMapRow[]{
				new TileMapRow(100, new TileInfo[]{}),
				new TileMapRow(100, new TileInfo[]{
					new TileInfo(2, false, new Vector3(0f, 0f, 0f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter)
				}),
				new TileMapRow(92, new TileInfo[]{
					new TileInfo(0, "Ground", false, false, true, true, new Vector3(0f, 0f, 1f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter)
				})
			}),
			new TileMapColumn(128, new TileMapRow[]{
				new TileMapRow(100, new TileInfo[]{
					new TileInfo(2, false, new Vector3(0f, 0f, 0f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter)
				}),
				new TileMapRow(100, new TileInfo[]{
					new TileInfo(0, 96, new Vector3(0f, 0f, 0f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter)
				}),
				new TileMapRow(92, new TileInfo[]{
					new TileInfo(0, "Ground", false, false, true, true, new Vector3(0f, 0f, 1f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter)
				})
			}),
			new TileMapColumn(128, new TileMapRow[]{
				new TileMapRow(100, new TileInfo[]{
					new TileInfo(2, false, new Vector3(0f, 0f, 0f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter)
				}),
				new TileMapRow(100, new TileInfo[]{
					new TileInfo(2, false, new Vector3(0f, 0f, 0f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter)
				}),
				new TileMapRow(92, new TileInfo[]{
					new TileInfo(0, "Ground", false, false, true, true, new Vector3(0f, 0f, 1f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter)
				})
			}),
			new TileMapColumn(128, new TileMapRow[]{
				new TileMapRow(100, new TileInfo[]{
					new TileInfo(0, 96, new Vector3(0f, 0f, 0f), TileAnchor.LowerCenter, TileAnchor.LowerCenter),
					new TileInfo(2, true, new Vector3(0f, 0f, 0f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter, "Nuclear power is the primary source of energy all over France.")
				}),
				new TileMapRow(100, new TileInfo[]{
					new TileInfo(2, false, new Vector3(0f, 0f, 0f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter)
				}),
				new TileMapRow(92, new TileInfo[]{
					new TileInfo(0, "Ground", false, false, true, true, new Vector3(0f, 0f, 1f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter)
				})
			}),
			new TileMapColumn(128, new TileMapRow[]{
				new TileMapRow(100, new TileInfo[]{
					new TileInfo(2, false, new Vector3(0f, 0f, 0f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter)
				}),
				new TileMapRow(100, new TileInfo[]{
					new TileInfo(2, false, new Vector3(0f, 0f, 0f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter)
				}),
				new TileMapRow(92, new TileInfo[]{
					new TileInfo(0, "Ground", false, false, true, true, new Vector3(0f, 0f, 1f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter)
				})
			}),
			new TileMapColumn(128, new TileMapRow[]{
				new TileMapRow(100, new TileInfo[]{}),
				new TileMapRow(100, new TileInfo[]{
					new TileInfo(2, false, new Vector3(0f, 0f, 0f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter)
				}),
				new TileMapRow(92, new TileInfo[]{
					new TileInfo(0, "Ground", false, false, true, true, new Vector3(0f, 0f, 1f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter)
				})
			}),
			new TileMapColumn(128, new TileMapRow[]{
				new TileMapRow(100, new TileInfo[]{}),
				new TileMapRow(100, new TileInfo[]{
					new TileInfo(2, false, new Vector3(0f, 0f, 0f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter)
				}),
				new TileMapRow(92, new TileInfo[]{
					new TileInfo(0, "Ground", false, false, true, true, new Vector3(0f, 0f, 1f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter)
				})
			}),
			new TileMapColumn(128, new TileMapRow[]{
				new TileMapRow(100, new TileInfo[]{
					new TileInfo(2, true, new Vector3(0f, 0f, 0f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter, "About 80% of electricity in France is generated by nuclear power.")
				}),
				new TileMapRow(100, new TileInfo[]{
					new TileInfo(0, 96, new Vector3(0f, 0f, 0f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter)
				}),
				new TileMapRow(92, new TileInfo[]{
					new TileInfo(0, "Ground", false, false, true, true, new Vector3(0f, 0f, 1f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter)
				})
			}),
			new TileMapColumn(128, new TileMapRow[]{
				new TileMapRow(100, new TileInfo[]{
					new TileInfo(2, false, new Vector3(0f, 0f, 0f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter)
				}),
				new TileMapRow(100, new TileInfo[]{
					new TileInfo(2, false, new Vector3(0f, 0f, 0f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter)
				}),
				new TileMapRow(92, new TileInfo[]{
					new TileInfo(0, "Ground", false, false, true, true, new Vector3(0f, 0f, 1f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter)
				})
			}),
			new TileMapColumn(128, new TileMapRow[]{
				new TileMapRow(100, new TileInfo[]{}),
				new TileMapRow(100, new TileInfo[]{
					new TileInfo(2, false, new Vector3(0f, 0f, 0f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter)
				}),
				new TileMapRow(92, new TileInfo[]{
					new TileInfo(0, "Ground", false, false, true, true, new Vector3(0f, 0f, 1f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter),
					new TileInfo(1, "Bush", false, false, false, false, new Vector3(0f, 0f, 1f), TileAnchor.UpperCenter, TileAnchor.LowerCenter)
				})
			}),
			new TileMapColumn(128, new TileMapRow[]{
				new TileMapRow(100, new TileInfo[]{
					new TileInfo(0, 96, new Vector3(0f, 0f, 0f), TileAnchor.LowerCenter, TileAnchor.LowerCenter),
					new TileInfo(2, true, new Vector3(0f, 0f, 0f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter, "Splitting atoms is called fission and creates energy. To generate nuclear power, we need to split the atom to release energy.")
				}),
				new TileMapRow(100, new TileInfo[]{
					new TileInfo(2, false, new Vector3(0f, 0f, 0f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter)
				}),
				new TileMapRow(92, new TileInfo[]{
					new TileInfo(0, "Ground", false, false, true, true, new Vector3(0f, 0f, 1f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter)
				})
			}),
			new TileMapColumn(128, new TileMapRow[]{
				new TileMapRow(100, new TileInfo[]{}),
				new TileMapRow(100, new TileInfo[]{
					new TileInfo(2, false, new Vector3(0f, 0f, 0f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter)
				}),
				new TileMapRow(92, new TileInfo[]{
					new TileInfo(0, "Ground", false, false, true, true, new Vector3(0f, 0f, 1f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter)
				})
			}),
			new TileMapColumn(128, new TileMapRow[]{
				new TileMapRow(100, new TileInfo[]{
					new TileInfo(2, false, new Vector3(0f, 0f, 0f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter)
				}),
				new TileMapRow(100, new TileInfo[]{
					new TileInfo(2, false, new Vector3(0f, 0f, 0f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter)
				}),
				new TileMapRow(92, new TileInfo[]{
					new TileInfo(0, "Ground", false, false, true, true, new Vector3(0f, 0f, 1f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter)
				})
			}),
			new TileMapColumn(128, new TileMapRow[]{
				new TileMapRow(100, new TileInfo[]{}),
				new TileMapRow(100, new TileInfo[]{
					new TileInfo(2, false, new Vector3(0f, 0f, 0f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter)
				}),
				new TileMapRow(92, new TileInfo[]{
					new TileInfo(0, "Ground", false, false, true, true, new Vector3(0f, 0f, 1f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter)
				})
			}),
			new TileMapColumn(128, new TileMapRow[]{
				new TileMapRow(100, new TileInfo[]{
					new TileInfo(2, false, new Vector3(0f, 0f, 0f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter)
				}),
				new TileMapRow(100, new TileInfo[]{
					new TileInfo(2, false, new Vector3(0f, 0f, 0f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter)
				}),
				new TileMapRow(92, new TileInfo[]{
					new TileInfo(0, "Ground", false, false, true, true, new Vector3(0f, 0f, 1f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter)
				})
			}),
			new TileMapColumn(128, new TileMapRow[]{
				new TileMapRow(100, new TileInfo[]{}),
				new TileMapRow(100, new TileInfo[]{
					new TileInfo(2, "Portal", false, false, false, false, new Vector3(0f, 0f, 0f), TileAnchor.LowerCenter, TileAnchor.LowerCenter, "EiffelTower")
				}),
				new TileMapRow(92, new TileInfo[]{
					new TileInfo(0, "Ground", false, false, true, true, new Vector3(0f, 0f, 1f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter)
				})
			}),
			new TileMapColumn(128, new TileMapRow[]{
				new TileMapRow(100, new TileInfo[]{}),
				new TileMapRow(100, new TileInfo[]{
					new TileInfo(2, false, new Vector3(0f, 0f, 0f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter)
				}),
				new TileMapRow(92, new TileInfo[]{
					new TileInfo(0, "Ground", false, false, true, true, new Vector3(0f, 0f, 1f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter)
				})
			}),
			new TileMapColumn(128, new TileMapRow[]{
				new TileMapRow(100, new TileInfo[]{}),
				new TileMapRow(100, new TileInfo[]{
					new TileInfo(2, false, new Vector3(0f, 0f, 0f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter)
				}),
				new TileMapRow(92, new TileInfo[]{
					new TileInfo(0, "Ground", false, false, true, true, new Vector3(0f, 0f, 1f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter)
				})
			}),
			new TileMapColumn(128, new TileMapRow[]{
				new TileMapRow(100, new TileInfo[]{}),
				new TileMapRow(100, new TileInfo[]{
					new TileInfo(2, false, new Vector3(0f, 0f, 0f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter)
				}),
				new TileMapRow(92, new TileInfo[]{
					new TileInfo(0, "Ground", false, false, true, true, new Vector3(0f, 0f, 1f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter)
				})
			}),
			new TileMapColumn(128, new TileMapRow[]{
				new TileMapRow(100, new TileInfo[]{}),
				new TileMapRow(100, new TileInfo[]{
					new TileInfo(2, false, new Vector3(0f, 0f, 0f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter)
				}),
				new TileMapRow(92, new TileInfo[]{
					new TileInfo(0, "Ground", false, false, true, true, new Vector3(0f, 0f, 1f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter),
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
				new TileMapRow(92, new TileInfo[]{
					new TileInfo(0, "Ground", false, false, true, true, new Vector3(0f, 0f, 1f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter)
				})
			}),
			new TileMapColumn(128, new TileMapRow[]{
				new TileMapRow(100, new TileInfo[]{
					new TileInfo(2, false, new Vector3(0f, 0f, 0f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter)
				}),
				new TileMapRow(100, new TileInfo[]{
					new TileInfo(2, false, new Vector3(0f, 0f, 0f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter)
				}),
				new TileMapRow(92, new TileInfo[]{
					new TileInfo(0, "Ground", false, false, true, true, new Vector3(0f, 0f, 1f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter)
				})
			}),
			new TileMapColumn(128, new TileMapRow[]{
				new TileMapRow(100, new TileInfo[]{
					new TileInfo(2, false, new Vector3(0f, 0f, 0f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter)
				}),
				new TileMapRow(100, new TileInfo[]{
					new TileInfo(0, 96, new Vector3(0f, 0f, 0f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter)
				}),
				new TileMapRow(92, new TileInfo[]{
					new TileInfo(0, "Ground", false, false, true, true, new Vector3(0f, 0f, 1f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter)
				})
			}),
			new TileMapColumn(128, new TileMapRow[]{
				new TileMapRow(100, new TileInfo[]{}),
				new TileMapRow(100, new TileInfo[]{
					new TileInfo(2, false, new Vector3(0f, 0f, 0f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter)
				}),
				new TileMapRow(92, new TileInfo[]{
					new TileInfo(0, "Ground", false, false, true, true, new Vector3(0f, 0f, 1f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter)
				})
			}),
			new TileMapColumn(128, new TileMapRow[]{
				new TileMapRow(100, new TileInfo[]{
					new TileInfo(0, 96, new Vector3(0f, 0f, 0f), TileAnchor.LowerCenter, TileAnchor.LowerCenter),
					new TileInfo(2, true, new Vector3(0f, 0f, 0f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter, "We can also get energy from atoms if we join them together - this is called fusion.")
				}),
				new TileMapRow(100, new TileInfo[]{
					new TileInfo(2, false, new Vector3(0f, 0f, 0f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter)
				}),
				new TileMapRow(92, new TileInfo[]{
					new TileInfo(0, "Ground", false, false, true, true, new Vector3(0f, 0f, 1f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter)
				})
			}),
			new TileMapColumn(128, new TileMapRow[]{
				new TileMapRow(100, new TileInfo[]{
					new TileInfo(2, false, new Vector3(0f, 0f, 0f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter)
				}),
				new TileMapRow(100, new TileInfo[]{
					new TileInfo(2, false, new Vector3(0f, 0f, 0f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter)
				}),
				new TileMapRow(92, new TileInfo[]{
					new TileInfo(0, "Ground", false, false, true, true, new Vector3(0f, 0f, 1f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter)
				})
			}),
			new TileMapColumn(128, new TileMapRow[]{
				new TileMapRow(100, new TileInfo[]{}),
				new TileMapRow(100, new TileInfo[]{
					new TileInfo(2, false, new Vector3(0f, 0f, 0f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter)
				}),
				new TileMapRow(92, new TileInfo[]{
					new TileInfo(0, "Ground", false, false, true, true, new Vector3(0f, 0f, 1f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter),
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
				new TileMapRow(92, new TileInfo[]{
					new TileInfo(0, "Ground", false, false, true, true, new Vector3(0f, 0f, 1f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter)
				})
			}),
			new TileMapColumn(128, new TileMapRow[]{
				new TileMapRow(100, new TileInfo[]{}),
				new TileMapRow(100, new TileInfo[]{
					new TileInfo(2, false, new Vector3(0f, 0f, 0f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter)
				}),
				new TileMapRow(92, new TileInfo[]{
					new TileInfo(0, "Ground", false, false, true, true, new Vector3(0f, 0f, 1f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter)
				})
			}),
			new TileMapColumn(128, new TileMapRow[]{
				new TileMapRow(100, new TileInfo[]{}),
				new TileMapRow(100, new TileInfo[]{}),
				new TileMapRow(92, new TileInfo[]{
					new TileInfo(0, "Ground", false, false, true, true, new Vector3(0f, 0f, 1f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter)
				})
			}),
			new TileMapColumn(128, new TileMapRow[]{
				new TileMapRow(100, new TileInfo[]{}),
				new TileMapRow(100, new TileInfo[]{}),
				new TileMapRow(92, new TileInfo[]{
					new TileInfo(0, "Ground", false, false, true, true, new Vector3(0f, 0f, 1f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter)
				})
			}),
			new TileMapColumn(128, new TileMapRow[]{
				new TileMapRow(100, new TileInfo[]{}),
				new TileMapRow(100, new TileInfo[]{}),
				new TileMapRow(92, new TileInfo[]{
					new TileInfo(0, "Ground", false, false, true, true, new Vector3(0f, 0f, 1f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter),
					new TileInfo(1, "Bush", false, false, false, false, new Vector3(0f, 0f, 1f), TileAnchor.UpperCenter, TileAnchor.LowerCenter)
				})
			}),
			new TileMapColumn(128, new TileMapRow[]{
				new TileMapRow(100, new TileInfo[]{}),
				new TileMapRow(100, new TileInfo[]{}),
				new TileMapRow(92, new TileInfo[]{
					new TileInfo(0, "Ground", false, false, true, true, new Vector3(0f, 0f, 1f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter)
				})
			}),
			new TileMapColumn(128, new TileMapRow[]{
				new TileMapRow(100, new TileInfo[]{}),
				new TileMapRow(100, new TileInfo[]{}),
				new TileMapRow(92, new TileInfo[]{
					new TileInfo(0, "Ground", false, false, true, true, new Vector3(0f, 0f, 1f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter)
				})
			})
		};
		// The run opens with three ground-only columns followed by one with a bush, and closes
		// with five ground-only columns, the middle of which has a bush. An index 0 entry with 96
		// uses LowerCenter anchors when it shares a row with a text entry, and MiddleCenter when
		// it is alone in the row. The array is returned without any length check, so its length
		// alone decides how many columns CreateCells receives.
		return columns;
	}
}
