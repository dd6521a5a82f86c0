/*
 * Describes one map as a hard-coded grid of tile entries and passes it, together with sprite
 * lookups, to a base class that builds the scene. Build is the entry point. While cachedCells is
 * still null, it calls SetData, builds the full column array with CreateTileMapData and hands that
 * array to a CreateCells coroutine, then always finishes with base.Build. The two overridden
 * properties forward to base loaders on every read and name the sprite groups this map draws from.
 * All layout sits in one nested literal of columns, rows and entries, so changing the map means
 * editing that literal.
 */
using UnityEngine;
using System.Collections.Generic;

public partial class USA
{
	/// <summary>
	/// The getter stores nothing itself and calls LoadSpriteData again on every read, so any
	/// caching has to happen inside LoadSpriteData, whatever the property name suggests. Reading it
	/// twice does the lookup twice. The string Ground passed here is the same name given to every
	/// bottom-row entry in CreateTileMapData, so a rename has to be made in both places to keep
	/// them matching.
	/// </summary>
	public override Dictionary<string, int>[] cachedSpriteData
	{
		// The result is an array of dictionaries. How its elements line up with the four names is
		// decided inside LoadSpriteData, so check that method before reordering or adding
		// arguments.
		get { return LoadSpriteData("Background", "Title", "Ground", "Platform"); }
	}

	/// <summary>
	/// Like cachedSpriteData, this holds no value of its own. It calls LoadSpriteCollectionsData on
	/// each access and passes no names, so what comes back depends only on that base method and the
	/// state of this object.
	/// </summary>
	public override tk2dSpriteCollectionData[] cachedSpriteCollectionsData
	{
		// Each read repeats the call. Code that reads this property in a loop should keep the
		// result in a local rather than read it again and again.
		get { return LoadSpriteCollectionsData(); }
	}

	/// <summary>
	/// Prepares the map at most once per stretch of time that cachedCells is null, then always runs
	/// the shared base build. Edits to CreateTileMapData only take effect on an object whose
	/// cachedCells is still null when Build is called. Once cachedCells has been filled, later
	/// calls go straight to base.Build and skip setup.
	/// </summary>
	public override void Build()
	{
		// This null check is the only guard against repeating setup. Nothing in this method
		// assigns cachedCells, so it has to become non-null elsewhere. Until it does, each Build
		// call runs SetData again and starts another CreateCells coroutine on a newly built array.
		if (cachedCells == null)
		{
			// SetData is called before the map array is built and before the coroutine starts.
			// Whatever it prepares is therefore already in place when CreateCells takes its first
			// step.
			SetData();
			// CreateTileMapData runs first, and its whole array is passed in as the argument.
			// StartCoroutine runs CreateCells synchronously up to its first yield and carries the
			// rest over later frames. Cell creation may therefore still be under way when the next
			// line calls base.Build.
			StartCoroutine(CreateCells(CreateTileMapData()));
		}
		// Runs on every call, whether or not the setup branch ran. On the first call it follows
		// straight after the coroutine is started, not after the coroutine has finished.
		base.Build();
	}

	/// <summary>
	/// Builds a new column array on each call, with a separate TileInfo object in every cell. A
	/// caller that changes the result does not affect later calls. Nothing is cached here, so the
	/// cost of building this literal is paid each time Build takes the setup path.
	/// </summary>
	private TileMapColumn[] CreateTileMapData()
	{
		// Every column is 128 wide and holds three rows of height 100, 100 and 105. Every last row
		// carries a Ground entry with leading index 0, z of 1 and centred anchors. Bush entries,
		// with index 1, appear only in that last row beside Ground, anchored upper-centre to
		// lower-centre. The first two rows use the other TileInfo overloads: index 2 with a flag,
		// where each true-flag entry also carries a text string; index 0 with 96; one entry
		// anchored as Custom with a y offset of 0.402; and one Portal entry that carries
		// StatueOfLiberty.
		TileMapColumn[] columns = {
			new TileMapColumn(128, new TileMapRow[]{
				new TileMapRow(100, new TileInfo[]{}),
				new TileMapRow(100, new TileInfo[]{}),
				new TileMapRow(105, new TileInfo[]{
					new TileInfo(0, "Ground", false, false, true, true, new Vector3(0f, 0f, 1f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter)
				})
			}),
			new TileMapColumn(128, new TileMapRow[]{
				new TileMapRow(100, new TileInfo[]{}),
				new TileMapRow(100, new TileInfo[]{}),
				new TileMapRow(105, new TileInfo[]{
					new TileInfo(0, "Ground", false, false, true, true, new Vector3(0f, 0f, 1f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter)
				})
			}),
			new TileMapColumn(128, new TileMapRow[]{
				new TileMapRow(100, new TileInfo[]{}),
				new TileMapRow(100, new TileInfo[]{}),
				new TileMapRow(105, new TileInfo[]{
					new TileInfo(0, "Ground", false, false, true, true, new Vector3(0f, 0f, 1f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter)
				})
			}),
			new TileMapColumn(128, new TileMapRow[]{
				new TileMapRow(100, new TileInfo[]{}),
				new TileMapRow(100, new TileInfo[]{}),
				new TileMapRow(105, new TileInfo[]{
					new TileInfo(0, "Ground", false, false, true, true, new Vector3(0f, 0f, 1f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter),
					new TileInfo(1, "Bush", false, false, false, false, new Vector3(0f, 0f, 1f), TileAnchor.UpperCenter, TileAnchor.LowerCenter)
				})
			}),
			new TileMapColumn(128, new TileMapRow[]{
				new TileMapRow(100, new TileInfo[]{}),
				new TileMapRow(100, new TileInfo[]{
					new TileInfo(new Vector3(0f, 0.402f, 0f), TileAnchor.UpperLeft, TileAnchor.Custom)
				}),
				new TileMapRow(105, new TileInfo[]{
					new TileInfo(0, "Ground", false, false, true, true, new Vector3(0f, 0f, 1f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter)
				})
			}),
			new TileMapColumn(128, new TileMapRow[]{
				new TileMapRow(100, new TileInfo[]{}),
				new TileMapRow(100, new TileInfo[]{
					new TileInfo(2, true, new Vector3(0f, 0f, 0f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter, "Joining atoms together in fusion is even harder than splitting them, and it involves temperatures and pressures the same as those inside the Sun!")
				}),
				new TileMapRow(105, new TileInfo[]{
					new TileInfo(0, "Ground", false, false, true, true, new Vector3(0f, 0f, 1f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter)
				})
			}),
			new TileMapColumn(128, new TileMapRow[]{
				new TileMapRow(100, new TileInfo[]{}),
				new TileMapRow(100, new TileInfo[]{
					new TileInfo(2, false, new Vector3(0f, 0f, 0f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter)
				}),
				new TileMapRow(105, new TileInfo[]{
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
				new TileMapRow(105, new TileInfo[]{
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
				new TileMapRow(105, new TileInfo[]{
					new TileInfo(0, "Ground", false, false, true, true, new Vector3(0f, 0f, 1f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter)
				})
			}),
			new TileMapColumn(128, new TileMapRow[]{
				new TileMapRow(100, new TileInfo[]{
					new TileInfo(0, 96, new Vector3(0f, 0f, 0f), TileAnchor.LowerCenter, TileAnchor.LowerCenter),
					new TileInfo(2, true, new Vector3(0f, 0f, 0f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter, "More than 15 countries rely upon nuclear power for 25% or more of their electricity.")
				}),
				new TileMapRow(100, new TileInfo[]{
					new TileInfo(2, false, new Vector3(0f, 0f, 0f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter)
				}),
				new TileMapRow(105, new TileInfo[]{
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
				new TileMapRow(105, new TileInfo[]{
					new TileInfo(0, "Ground", false, false, true, true, new Vector3(0f, 0f, 1f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter)
				})
			}),
			new TileMapColumn(128, new TileMapRow[]{
				new TileMapRow(100, new TileInfo[]{}),
				new TileMapRow(100, new TileInfo[]{
					new TileInfo(2, false, new Vector3(0f, 0f, 0f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter)
				}),
				new TileMapRow(105, new TileInfo[]{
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
				new TileMapRow(105, new TileInfo[]{
					new TileInfo(0, "Ground", false, false, true, true, new Vector3(0f, 0f, 1f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter)
				})
			}),
			new TileMapColumn(128, new TileMapRow[]{
				new TileMapRow(100, new TileInfo[]{
					new TileInfo(2, true, new Vector3(0f, 0f, 0f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter, "In the USA, nuclear energy is the second largest source of electric power, providing around 20%.")
				}),
				new TileMapRow(100, new TileInfo[]{
					new TileInfo(0, 96, new Vector3(0f, 0f, 0f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter)
				}),
				new TileMapRow(105, new TileInfo[]{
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
				new TileMapRow(105, new TileInfo[]{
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
				new TileMapRow(105, new TileInfo[]{
					new TileInfo(0, "Ground", false, false, true, true, new Vector3(0f, 0f, 1f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter),
					new TileInfo(1, "Bush", false, false, false, false, new Vector3(0f, 0f, 1f), TileAnchor.UpperCenter, TileAnchor.LowerCenter)
				})
			}),
			new TileMapColumn(128, new TileMapRow[]{
				new TileMapRow(100, new TileInfo[]{
					new TileInfo(0, 96, new Vector3(0f, 0f, 0f), TileAnchor.LowerCenter, TileAnchor.LowerCenter),
					new TileInfo(2, true, new Vector3(0f, 0f, 0f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter, "Nuclear power produces the least CO2 of all non-renewable electricity sources.")
				}),
				new TileMapRow(100, new TileInfo[]{
					new TileInfo(2, false, new Vector3(0f, 0f, 0f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter)
				}),
				new TileMapRow(105, new TileInfo[]{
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
				new TileMapRow(105, new TileInfo[]{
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
				new TileMapRow(105, new TileInfo[]{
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
				new TileMapRow(105, new TileInfo[]{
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
				new TileMapRow(105, new TileInfo[]{
					new TileInfo(0, "Ground", false, false, true, true, new Vector3(0f, 0f, 1f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter)
				})
			}),
			new TileMapColumn(128, new TileMapRow[]{
				new TileMapRow(100, new TileInfo[]{}),
				new TileMapRow(100, new TileInfo[]{
					new TileInfo(2, "Portal", false, false, false, false, new Vector3(0f, 0f, 0f), TileAnchor.LowerCenter, TileAnchor.LowerCenter, "StatueOfLiberty")
				}),
				new TileMapRow(105, new TileInfo[]{
					new TileInfo(0, "Ground", false, false, true, true, new Vector3(0f, 0f, 1f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter)
				})
			}),
			new TileMapColumn(128, new TileMapRow[]{
				new TileMapRow(100, new TileInfo[]{}),
				new TileMapRow(100, new TileInfo[]{
					new TileInfo(2, false, new Vector3(0f, 0f, 0f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter)
				}),
				new TileMapRow(105, new TileInfo[]{
					new TileInfo(0, "Ground", false, false, true, true, new Vector3(0f, 0f, 1f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter)
				})
			}),
			new TileMapColumn(128, new TileMapRow[]{
				new TileMapRow(100, new TileInfo[]{}),
				new TileMapRow(100, new TileInfo[]{
					new TileInfo(2, false, new Vector3(0f, 0f, 0f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter)
				}),
				new TileMapRow(105, new TileInfo[]{
					new TileInfo(0, "Ground", false, false, true, true, new Vector3(0f, 0f, 1f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter)
				})
			}),
			new TileMapColumn(128, new TileMapRow[]{
				new TileMapRow(100, new TileInfo[]{}),
				new TileMapRow(100, new TileInfo[]{
					new TileInfo(2, false, new Vector3(0f, 0f, 0f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter)
				}),
				new TileMapRow(105, new TileInfo[]{
					new TileInfo(0, "Ground", false, false, true, true, new Vector3(0f, 0f, 1f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter)
				})
			}),
			new TileMapColumn(128, new TileMapRow[]{
				new TileMapRow(100, new TileInfo[]{}),
				new TileMapRow(100, new TileInfo[]{
					new TileInfo(2, false, new Vector3(0f, 0f, 0f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter)
				}),
				new TileMapRow(105, new TileInfo[]{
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
				new TileMapRow(105, new TileInfo[]{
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
				new TileMapRow(105, new TileInfo[]{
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
				new TileMapRow(105, new TileInfo[]{
					new TileInfo(0, "Ground", false, false, true, true, new Vector3(0f, 0f, 1f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter)
				})
			}),
			new TileMapColumn(128, new TileMapRow[]{
				new TileMapRow(100, new TileInfo[]{}),
				new TileMapRow(100, new TileInfo[]{
					new TileInfo(2, false, new Vector3(0f, 0f, 0f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter)
				}),
				new TileMapRow(105, new TileInfo[]{
					new TileInfo(0, "Ground", false, false, true, true, new Vector3(0f, 0f, 1f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter)
				})
			}),
			new TileMapColumn(128, new TileMapRow[]{
				new TileMapRow(100, new TileInfo[]{
					new TileInfo(0, 96, new Vector3(0f, 0f, 0f), TileAnchor.LowerCenter, TileAnchor.LowerCenter),
					new TileInfo(2, true, new Vector3(0f, 0f, 0f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter, "The electricity produced by 100 nuclear power plants could supply about 70 million U.S. citizens or twice as many Europeans.")
				}),
				new TileMapRow(100, new TileInfo[]{
					new TileInfo(2, false, new Vector3(0f, 0f, 0f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter)
				}),
				new TileMapRow(105, new TileInfo[]{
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
				new TileMapRow(105, new TileInfo[]{
					new TileInfo(0, "Ground", false, false, true, true, new Vector3(0f, 0f, 1f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter)
				})
			}),
			new TileMapColumn(128, new TileMapRow[]{
				new TileMapRow(100, new TileInfo[]{}),
				new TileMapRow(100, new TileInfo[]{
					new TileInfo(2, false, new Vector3(0f, 0f, 0f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter)
				}),
				new TileMapRow(105, new TileInfo[]{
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
				new TileMapRow(105, new TileInfo[]{
					new TileInfo(0, "Ground", false, false, true, true, new Vector3(0f, 0f, 1f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter)
				})
			}),
			new TileMapColumn(128, new TileMapRow[]{
				new TileMapRow(100, new TileInfo[]{}),
				new TileMapRow(100, new TileInfo[]{
					new TileInfo(2, false, new Vector3(0f, 0f, 0f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter)
				}),
				new TileMapRow(105, new TileInfo[]{
					new TileInfo(0, "Ground", false, false, true, true, new Vector3(0f, 0f, 1f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter)
				})
			}),
			new TileMapColumn(128, new TileMapRow[]{
				new TileMapRow(100, new TileInfo[]{}),
				new TileMapRow(100, new TileInfo[]{}),
				new TileMapRow(105, new TileInfo[]{
					new TileInfo(0, "Ground", false, false, true, true, new Vector3(0f, 0f, 1f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter)
				})
			}),
			new TileMapColumn(128, new TileMapRow[]{
				new TileMapRow(100, new TileInfo[]{}),
				new TileMapRow(100, new TileInfo[]{}),
				new TileMapRow(105, new TileInfo[]{
					new TileInfo(0, "Ground", false, false, true, true, new Vector3(0f, 0f, 1f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter)
				})
			}),
			new TileMapColumn(128, new TileMapRow[]{
				new TileMapRow(100, new TileInfo[]{}),
				new TileMapRow(100, new TileInfo[]{}),
				new TileMapRow(105, new TileInfo[]{
					new TileInfo(0, "Ground", false, false, true, true, new Vector3(0f, 0f, 1f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter),
					new TileInfo(1, "Bush", false, false, false, false, new Vector3(0f, 0f, 1f), TileAnchor.UpperCenter, TileAnchor.LowerCenter)
				})
			}),
			new TileMapColumn(128, new TileMapRow[]{
				new TileMapRow(100, new TileInfo[]{}),
				new TileMapRow(100, new TileInfo[]{}),
				new TileMapRow(105, new TileInfo[]{
					new TileInfo(0, "Ground", false, false, true, true, new Vector3(0f, 0f, 1f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter)
				})
			}),
			new TileMapColumn(128, new TileMapRow[]{
				new TileMapRow(100, new TileInfo[]{}),
				new TileMapRow(100, new TileInfo[]{}),
				new TileMapRow(105, new TileInfo[]{
					new TileInfo(0, "Ground", false, false, true, true, new Vector3(0f, 0f, 1f), TileAnchor.MiddleCenter, TileAnchor.MiddleCenter)
				})
			})
		};
		// The first three columns hold only ground, the fourth adds a bush, and the final five
		// hold only ground with a bush on the middle one. Where an index 0 entry with 96 shares a
		// row with a text entry, it uses LowerCenter anchors; where it stands alone it uses
		// MiddleCenter. The array length is the only column count passed on, because nothing here
		// pads or checks it, so adding or removing a column block changes what CreateCells
		// receives.
		return columns;
	}
}
