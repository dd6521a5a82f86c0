/*
 * Gives the partial China class its fixed tile layout and its sprite sources. The sprite getter
 * names four sprite groups and the collections getter asks for collections, both through helpers
 * of the base class, and neither getter keeps a result of its own. Build makes cells only while
 * cachedCells is null: SetData runs first, then CreateTileMapData builds the whole column array,
 * which is handed to the CreateCells coroutine, and base.Build runs on every call. The layout
 * itself is one long literal array of columns, each holding rows of tile entries, rebuilt each
 * time CreateTileMapData is called.
 */
using UnityEngine;
using System.Collections.Generic;

public partial class China
{
	/// <summary>
	/// Read on demand rather than stored: each access calls LoadSpriteData again, so any caching of
	/// the resulting dictionaries is up to that base helper and not to this getter.
	/// </summary>
	public override Dictionary<string, int>[] cachedSpriteData
	{
		// The four group names are passed in this order; how the returned array lines up with them
		// is decided by LoadSpriteData, so changing the order here may change which dictionary an
		// index reads.
		get { return LoadSpriteData("Background", "Title", "Ground", "Platform"); }
	}

	/// <summary>
	/// Like the sprite data getter, this keeps nothing itself and calls the base helper on every
	/// read.
	/// </summary>
	public override tk2dSpriteCollectionData[] cachedSpriteCollectionsData
	{
		// Called with no arguments, so which collections are loaded is decided by the base helper
		// rather than by China.
		get { return LoadSpriteCollectionsData(); }
	}

	/// <summary>
	/// Builds the China map: the cell creation step runs only the first time, while the base build
	/// step runs on every call.
	/// </summary>
	public override void Build()
	{
		// cachedCells is the guard: while it stays null a repeated Build would run SetData and
		// start another CreateCells with a fresh column array, and once it is set later calls go
		// straight to base.Build.
		if (cachedCells == null)
		{
			// SetData runs before the column array is made and before CreateCells starts, so
			// anything CreateCells needs from it is in place when the coroutine begins.
			SetData();
			// The column array is built in full before the coroutine starts, because it is the
			// argument. Unity runs a coroutine up to its first yield before StartCoroutine returns
			// and finishes the rest on later frames, so base.Build on the next line may run while
			// CreateCells is still working.
			StartCoroutine(CreateCells(CreateTileMapData()));
		}
		// Runs whether or not cells were just started, so it must cope both with cells still being
		// created and with cells already in place.
		base.Build();
	}

	/// <summary>
	/// Builds the China column layout as a new array on each call. Every column has width 128 and
	/// three rows of heights 100, 100 and 300 in that order. Where the third row is filled it
	/// always holds a Ground entry followed by a 128 entry, and some of those rows add a Bush entry
	/// after them. The first two rows hold the other entries, so a change to the ground must be
	/// made in every column by hand.
	/// </summary>
	private TileMapColumn[] CreateTileMapData()
	{
		// Read in array order, the layout opens with four ground-only columns, the fourth adding a
		// Bush, then one column whose second row holds a Custom-anchored entry offset by 0.276 in
		// y. After that come runs of kind-2 entries in the first two rows, two adjacent wholly
		// empty columns, a Portal entry carrying the extra string DragonChase, and five
		// ground-only closing columns, the middle one with a Bush. Kind-2 entries built with true
		// carry a fact text and those built with false carry none; five carry text, and every one
		// of those shares its first row with a 96 entry anchored LowerCenter, while 96 entries in
		// the second row are anchored MiddleCenter.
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
					new TileInfo(2, true, new Vector3(0f, 0f, 0f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter, "A typical coal fired power station needs 3 million tonnes of coal each year whilst a similar sized nuclear power station needs just 25 tonnes of uranium fuel!")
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
					new TileInfo(2, true, new Vector3(0f, 0f, 0f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter, "1 nuclear fuel pellet about the size of the end of your little finger will generate the same amount of electricity as approximately 1 tonne of coal.")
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
					new TileInfo(2, true, new Vector3(0f, 0f, 0f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter, "Nuclear energy has the lowest CO2 output compared to hydro, wind and solar energy. At NORRANOR, we use a machine called a centrifuge to enrich uranium.")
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
					new TileInfo(0, 96, new Vector3(0f, 0f, 0f), TileAnchor.LowerCenter, TileAnchor.LowerCenter),
					new TileInfo(2, true, new Vector3(0f, 0f, 0f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter, "If you used only nuclear fuelled electricity throughout your life, the high level nuclear waste produced would be about the size of a tennis ball.")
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
					new TileInfo(2, "Portal", false, false, false, false, new Vector3(0f, 0f, 0f), TileAnchor.LowerCenter, TileAnchor.LowerCenter, "DragonChase")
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
					new TileInfo(2, true, new Vector3(0f, 0f, 0f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter, "At NORRANOR, we supply enriched uranium for nuclear power generation using our world leading centrifuge technology.")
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
		// A new array every time, with no copy kept here; Build calls this only while cachedCells
		// is null and passes the result straight to CreateCells, so editing the literal above
		// changes the map the next time the cells are built.
		return columns;
	}
}
