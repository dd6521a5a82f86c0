/*
 * Netherlands level data: the sprite names and collections the map loads, and a fixed tile table
 * that Build turns into cells through the CreateCells coroutine. LevelLoader adds this component
 * for Level.Netherlands and calls Build. When LevelLoader has custom data, it instead sets
 * tileMapData itself and calls CustomBuild. In either case its coroutine waits for isReady before
 * enabling Richie's controller.
 */
using UnityEngine;
using System.Collections.Generic;

public partial class Netherlands
{
	/// <summary>
	/// The getter stores nothing itself; every read calls LoadSpriteData again with the four names
	/// Background, Title, Ground and Platform. Ground is also the sprite name used by the
	/// bottom-row tiles of the table below.
	/// </summary>
	public override Dictionary<string, int>[] cachedSpriteData
	{
		get { return LoadSpriteData("Background", "Title", "Ground", "Platform"); }
	}

	/// <summary>
	/// Same pattern with no arguments: every read calls LoadSpriteCollectionsData afresh.
	/// </summary>
	public override tk2dSpriteCollectionData[] cachedSpriteCollectionsData
	{
		get { return LoadSpriteCollectionsData(); }
	}

	/// <summary>
	/// Called by LevelLoader on the non-custom path. New data is made only while cachedCells is
	/// null, and base.Build runs on every call.
	/// </summary>
	public override void Build()
	{
		// When cachedCells already holds a value, neither SetData nor a new CreateCells run
		// happens, so a second Build does not start a second cell coroutine.
		if (cachedCells == null)
		{
			// SetData runs inside the same call and before the table is built and handed to
			// CreateCells.
			SetData();
			// CreateTileMapData is evaluated first, so the whole table exists before the coroutine
			// starts. Unity runs the coroutine up to its first yield inside this call and the rest
			// over later frames. That is why LevelLoader polls isReady instead of assuming the
			// cells exist when Build returns.
			StartCoroutine(CreateCells(CreateTileMapData()));
		}
		// Runs on both paths. On the first path it runs once CreateCells has reached its first
		// yield, not once all cells exist.
		base.Build();
	}

	/// <summary>
	/// Builds the Netherlands layout as one literal and returns it. Every call makes a new array,
	/// so changes a caller makes to one result do not reach a later call. Entries stay in the order
	/// written, index 0 first.
	/// </summary>
	private TileMapColumn[] CreateTileMapData()
	{
		// Forty columns, each built with 128 and with three rows built with 100, 100 and 190 in
		// that order. The third row of every column holds one Ground tile with identical arguments
		// (z offset 1, MiddleCenter to MiddleCenter). Counting from 1, columns 4, 16, 26, 33 and
		// 38 add a Bush tile after the Ground, anchored UpperCenter to LowerCenter, also at z 1.
		// Columns 1 to 4 and 36 to 40 leave both upper rows empty.
		TileMapColumn[] columns = {
			new TileMapColumn(128, new TileMapRow[]{
				new TileMapRow(100, new TileInfo[]{}),
				new TileMapRow(100, new TileInfo[]{}),
				new TileMapRow(190, new TileInfo[]{
					new TileInfo(0, "Ground", false, false, true, true, new Vector3(0f, 0f, 1f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter)
				})
			}),
			new TileMapColumn(128, new TileMapRow[]{
				new TileMapRow(100, new TileInfo[]{}),
				new TileMapRow(100, new TileInfo[]{}),
				new TileMapRow(190, new TileInfo[]{
					new TileInfo(0, "Ground", false, false, true, true, new Vector3(0f, 0f, 1f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter)
				})
			}),
			new TileMapColumn(128, new TileMapRow[]{
				new TileMapRow(100, new TileInfo[]{}),
				new TileMapRow(100, new TileInfo[]{}),
				new TileMapRow(190, new TileInfo[]{
					new TileInfo(0, "Ground", false, false, true, true, new Vector3(0f, 0f, 1f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter)
				})
			}),
			new TileMapColumn(128, new TileMapRow[]{
				new TileMapRow(100, new TileInfo[]{}),
				new TileMapRow(100, new TileInfo[]{}),
				new TileMapRow(190, new TileInfo[]{
					new TileInfo(0, "Ground", false, false, true, true, new Vector3(0f, 0f, 1f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter),
					new TileInfo(1, "Bush", false, false, false, false, new Vector3(0f, 0f, 1f), TileAnchor.UpperCenter, TileAnchor.LowerCenter)
				})
			}),
			new TileMapColumn(128, new TileMapRow[]{
				new TileMapRow(100, new TileInfo[]{}),
				new TileMapRow(100, new TileInfo[]{
					new TileInfo(new Vector3(0f, 0.572f, 0f), TileAnchor.UpperLeft, TileAnchor.Custom)
				}),
				new TileMapRow(190, new TileInfo[]{
					new TileInfo(0, "Ground", false, false, true, true, new Vector3(0f, 0f, 1f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter)
				})
			}),
			new TileMapColumn(128, new TileMapRow[]{
				new TileMapRow(100, new TileInfo[]{}),
				new TileMapRow(100, new TileInfo[]{
					new TileInfo(2, true, new Vector3(0f, 0f, 0f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter, "In the Netherlands, about 4% of all electricity is made by nuclear power.")
				}),
				new TileMapRow(190, new TileInfo[]{
					new TileInfo(0, "Ground", false, false, true, true, new Vector3(0f, 0f, 1f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter)
				})
			}),
			new TileMapColumn(128, new TileMapRow[]{
				new TileMapRow(100, new TileInfo[]{}),
				new TileMapRow(100, new TileInfo[]{
					new TileInfo(2, false, new Vector3(0f, 0f, 0f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter)
				}),
				new TileMapRow(190, new TileInfo[]{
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
				new TileMapRow(190, new TileInfo[]{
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
				new TileMapRow(190, new TileInfo[]{
					new TileInfo(0, "Ground", false, false, true, true, new Vector3(0f, 0f, 1f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter)
				})
			}),
			new TileMapColumn(128, new TileMapRow[]{
				new TileMapRow(100, new TileInfo[]{
					new TileInfo(0, 96, new Vector3(0f, 0f, 0f), TileAnchor.LowerCenter, TileAnchor.LowerCenter),
					new TileInfo(2, true, new Vector3(0f, 0f, 0f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter, "Nuclear power is the only energy source which takes full responsibility for any waste it produces.")
				}),
				new TileMapRow(100, new TileInfo[]{
					new TileInfo(2, false, new Vector3(0f, 0f, 0f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter)
				}),
				new TileMapRow(190, new TileInfo[]{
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
				new TileMapRow(190, new TileInfo[]{
					new TileInfo(0, "Ground", false, false, true, true, new Vector3(0f, 0f, 1f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter)
				})
			}),
			new TileMapColumn(128, new TileMapRow[]{
				new TileMapRow(100, new TileInfo[]{}),
				new TileMapRow(100, new TileInfo[]{
					new TileInfo(2, false, new Vector3(0f, 0f, 0f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter)
				}),
				new TileMapRow(190, new TileInfo[]{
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
				new TileMapRow(190, new TileInfo[]{
					new TileInfo(0, "Ground", false, false, true, true, new Vector3(0f, 0f, 1f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter)
				})
			}),
			new TileMapColumn(128, new TileMapRow[]{
				new TileMapRow(100, new TileInfo[]{
					new TileInfo(2, true, new Vector3(0f, 0f, 0f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter, "Nuclear power ensures that its waste is considered when calculating its overall cost. The energy coming from the sun is produced by a nuclear reaction")
				}),
				new TileMapRow(100, new TileInfo[]{
					new TileInfo(0, 96, new Vector3(0f, 0f, 0f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter)
				}),
				new TileMapRow(190, new TileInfo[]{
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
				new TileMapRow(190, new TileInfo[]{
					new TileInfo(0, "Ground", false, false, true, true, new Vector3(0f, 0f, 1f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter)
				})
			}),
			new TileMapColumn(128, new TileMapRow[]{
				new TileMapRow(100, new TileInfo[]{}),
				new TileMapRow(100, new TileInfo[]{
					new TileInfo(2, false, new Vector3(0f, 0f, 0f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter)
				}),
				new TileMapRow(190, new TileInfo[]{
					new TileInfo(0, "Ground", false, false, true, true, new Vector3(0f, 0f, 1f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter),
					new TileInfo(1, "Bush", false, false, false, false, new Vector3(0f, 0f, 1f), TileAnchor.UpperCenter, TileAnchor.LowerCenter)
				})
			}),
			new TileMapColumn(128, new TileMapRow[]{
				new TileMapRow(100, new TileInfo[]{
					new TileInfo(0, 96, new Vector3(0f, 0f, 0f), TileAnchor.LowerCenter, TileAnchor.LowerCenter),
					new TileInfo(2, true, new Vector3(0f, 0f, 0f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter, "Nuclear power is a very reliable, long-term source of energy.")
				}),
				new TileMapRow(100, new TileInfo[]{
					new TileInfo(2, false, new Vector3(0f, 0f, 0f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter)
				}),
				new TileMapRow(190, new TileInfo[]{
					new TileInfo(0, "Ground", false, false, true, true, new Vector3(0f, 0f, 1f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter)
				})
			}),
			new TileMapColumn(128, new TileMapRow[]{
				new TileMapRow(100, new TileInfo[]{}),
				new TileMapRow(100, new TileInfo[]{
					new TileInfo(2, false, new Vector3(0f, 0f, 0f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter)
				}),
				new TileMapRow(190, new TileInfo[]{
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
				new TileMapRow(190, new TileInfo[]{
					new TileInfo(0, "Ground", false, false, true, true, new Vector3(0f, 0f, 1f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter)
				})
			}),
			new TileMapColumn(128, new TileMapRow[]{
				new TileMapRow(100, new TileInfo[]{}),
				new TileMapRow(100, new TileInfo[]{
					new TileInfo(2, false, new Vector3(0f, 0f, 0f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter)
				}),
				new TileMapRow(190, new TileInfo[]{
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
				new TileMapRow(190, new TileInfo[]{
					new TileInfo(0, "Ground", false, false, true, true, new Vector3(0f, 0f, 1f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter)
				})
			}),
			new TileMapColumn(128, new TileMapRow[]{
				new TileMapRow(100, new TileInfo[]{}),
				new TileMapRow(100, new TileInfo[]{
					new TileInfo(2, "Portal", false, false, false, false, new Vector3(0f, 0f, 0f), TileAnchor.LowerCenter, TileAnchor.LowerCenter, "CheeseMaze")
				}),
				new TileMapRow(190, new TileInfo[]{
					new TileInfo(0, "Ground", false, false, true, true, new Vector3(0f, 0f, 1f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter)
				})
			}),
			new TileMapColumn(128, new TileMapRow[]{
				new TileMapRow(100, new TileInfo[]{}),
				new TileMapRow(100, new TileInfo[]{
					new TileInfo(2, false, new Vector3(0f, 0f, 0f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter)
				}),
				new TileMapRow(190, new TileInfo[]{
					new TileInfo(0, "Ground", false, false, true, true, new Vector3(0f, 0f, 1f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter)
				})
			}),
			new TileMapColumn(128, new TileMapRow[]{
				new TileMapRow(100, new TileInfo[]{}),
				new TileMapRow(100, new TileInfo[]{
					new TileInfo(2, false, new Vector3(0f, 0f, 0f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter)
				}),
				new TileMapRow(190, new TileInfo[]{
					new TileInfo(0, "Ground", false, false, true, true, new Vector3(0f, 0f, 1f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter)
				})
			}),
			new TileMapColumn(128, new TileMapRow[]{
				new TileMapRow(100, new TileInfo[]{}),
				new TileMapRow(100, new TileInfo[]{
					new TileInfo(2, false, new Vector3(0f, 0f, 0f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter)
				}),
				new TileMapRow(190, new TileInfo[]{
					new TileInfo(0, "Ground", false, false, true, true, new Vector3(0f, 0f, 1f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter)
				})
			}),
			new TileMapColumn(128, new TileMapRow[]{
				new TileMapRow(100, new TileInfo[]{}),
				new TileMapRow(100, new TileInfo[]{
					new TileInfo(2, false, new Vector3(0f, 0f, 0f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter)
				}),
				new TileMapRow(190, new TileInfo[]{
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
				new TileMapRow(190, new TileInfo[]{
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
				new TileMapRow(190, new TileInfo[]{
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
				new TileMapRow(190, new TileInfo[]{
					new TileInfo(0, "Ground", false, false, true, true, new Vector3(0f, 0f, 1f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter)
				})
			}),
			new TileMapColumn(128, new TileMapRow[]{
				new TileMapRow(100, new TileInfo[]{}),
				new TileMapRow(100, new TileInfo[]{
					new TileInfo(2, false, new Vector3(0f, 0f, 0f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter)
				}),
				new TileMapRow(190, new TileInfo[]{
					new TileInfo(0, "Ground", false, false, true, true, new Vector3(0f, 0f, 1f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter)
				})
			}),
			new TileMapColumn(128, new TileMapRow[]{
				new TileMapRow(100, new TileInfo[]{
					new TileInfo(0, 96, new Vector3(0f, 0f, 0f), TileAnchor.LowerCenter, TileAnchor.LowerCenter),
					new TileInfo(2, true, new Vector3(0f, 0f, 0f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter, "Strict regulations control how nuclear waste material is treated and safely stored.")
				}),
				new TileMapRow(100, new TileInfo[]{
					new TileInfo(2, false, new Vector3(0f, 0f, 0f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter)
				}),
				new TileMapRow(190, new TileInfo[]{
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
				new TileMapRow(190, new TileInfo[]{
					new TileInfo(0, "Ground", false, false, true, true, new Vector3(0f, 0f, 1f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter)
				})
			}),
			new TileMapColumn(128, new TileMapRow[]{
				new TileMapRow(100, new TileInfo[]{}),
				new TileMapRow(100, new TileInfo[]{
					new TileInfo(2, false, new Vector3(0f, 0f, 0f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter)
				}),
				new TileMapRow(190, new TileInfo[]{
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
				new TileMapRow(190, new TileInfo[]{
					new TileInfo(0, "Ground", false, false, true, true, new Vector3(0f, 0f, 1f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter)
				})
			}),
			new TileMapColumn(128, new TileMapRow[]{
				new TileMapRow(100, new TileInfo[]{}),
				new TileMapRow(100, new TileInfo[]{
					new TileInfo(2, false, new Vector3(0f, 0f, 0f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter)
				}),
				new TileMapRow(190, new TileInfo[]{
					new TileInfo(0, "Ground", false, false, true, true, new Vector3(0f, 0f, 1f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter)
				})
			}),
			new TileMapColumn(128, new TileMapRow[]{
				new TileMapRow(100, new TileInfo[]{}),
				new TileMapRow(100, new TileInfo[]{}),
				new TileMapRow(190, new TileInfo[]{
					new TileInfo(0, "Ground", false, false, true, true, new Vector3(0f, 0f, 1f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter)
				})
			}),
			new TileMapColumn(128, new TileMapRow[]{
				new TileMapRow(100, new TileInfo[]{}),
				new TileMapRow(100, new TileInfo[]{}),
				new TileMapRow(190, new TileInfo[]{
					new TileInfo(0, "Ground", false, false, true, true, new Vector3(0f, 0f, 1f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter)
				})
			}),
			new TileMapColumn(128, new TileMapRow[]{
				new TileMapRow(100, new TileInfo[]{}),
				new TileMapRow(100, new TileInfo[]{}),
				new TileMapRow(190, new TileInfo[]{
					new TileInfo(0, "Ground", false, false, true, true, new Vector3(0f, 0f, 1f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter),
					new TileInfo(1, "Bush", false, false, false, false, new Vector3(0f, 0f, 1f), TileAnchor.UpperCenter, TileAnchor.LowerCenter)
				})
			}),
			new TileMapColumn(128, new TileMapRow[]{
				new TileMapRow(100, new TileInfo[]{}),
				new TileMapRow(100, new TileInfo[]{}),
				new TileMapRow(190, new TileInfo[]{
					new TileInfo(0, "Ground", false, false, true, true, new Vector3(0f, 0f, 1f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter)
				})
			}),
			new TileMapColumn(128, new TileMapRow[]{
				new TileMapRow(100, new TileInfo[]{}),
				new TileMapRow(100, new TileInfo[]{}),
				new TileMapRow(190, new TileInfo[]{
					new TileInfo(0, "Ground", false, false, true, true, new Vector3(0f, 0f, 1f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter)
				})
			})
		};
		// The varied entries sit in the upper two rows. Column 5 has the only TileInfo built from
		// an offset, (0, 0.572, 0), and the only Custom anchor. Five entries built as (2, true,
		// ..., text) carry a line of text: in row two of column 6 and in row one of columns 10,
		// 14, 17 and 31. Entries built as (0, 96, ...) sit in row two, MiddleCenter, in columns 8,
		// 14, 29 and 34. In row one of columns 10, 17 and 31 they are anchored LowerCenter and
		// placed before that column's text entry. Column 22 holds the only Portal entry, carrying
		// the string CheeseMaze. All other upper entries are (2, false, ...).
		return columns;
	}
}
