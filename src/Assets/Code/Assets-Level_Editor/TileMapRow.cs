/*
 * Rebuilds a TileMapCell from text that spells out a row as C# constructor calls, one per line. A
 * row starts with a "new TileMapRow(height, ..." line, followed by "new TileInfo(...)" lines.
 * ParseRowData reads lines from the front of a data string it takes by ref and removes each one,
 * so the caller is left with the text after the row. Each TileInfo line is matched to a TileInfo
 * constructor shape by its leading arguments, turned into a TileMapTile, and placed in the cell's
 * tiles, generics or objects list. When reading stops, each of those lists is reordered by
 * descending depth.
 */
using UnityEngine;
using System;

public class TileMapRow
{
	public int height;
	public TileInfo[] tiles;

	public TileMapRow(int h, TileInfo[] theTiles)
	{
		height = h;
		tiles = theTiles;
	}

	/// <summary>
	/// Reads lines until a row-closing line is met or data is empty, adding parsed elements to cell
	/// and setting cell.height.
	/// </summary>
	public static void ParseRowData(ref TileMapCell cell, ref string data)
	{
		int currentRow = 0;
		int currentCol = 0;
		while (data.Length > 0)
		{
			// The whole remaining text is split on each pass, but only lines[0] is used; that line
			// is dropped from data at the end of the pass.
			string[] lines = data.Split('\n');
			// Splitting on "new " leaves the constructor name at the start of newArray[1]. A line
			// with no "new " gives a one-element array and falls to the last branch.
			string[] newArray = lines[0].Split(new string[] {"new "}, StringSplitOptions.None);
			
			if (currentCol > 100)
			{	
				Debug.LogError("Infinite Loop");
				break;
			}
			
			if (newArray.Length > 1 && newArray[1].StartsWith("TileMapRow"))
			{
				// Takes the text between the first '(' and the next ','. For example, "new
				// TileMapRow(3, new TileInfo[] {" gives "3". If that text does not parse, TryParse
				// sets currentRow to 0.
				string heightIndex = newArray[1].Split('(')[1].Split(',')[0];
				int.TryParse(heightIndex, out currentRow);
				cell.height = currentRow;
				
				// Drops the line and the newline after it. A '\n' must follow the line, because
				// Substring with a start index past the end of data throws.
				data = data.Substring(lines[0].Length + 1);
				// A row line that itself ends with "})," or "})" closes the row on that same line.
				if (lines[0].EndsWith("}),") || lines[0].EndsWith("})"))
					break;
			}
			else if (newArray.Length > 1 && newArray[1].StartsWith("TileInfo"))
			{
				// Arguments are split at every comma, so each piece keeps its leading space. The
				// last piece also keeps the closing parentheses.
				string arguments = lines[0].Split(new string[] {"TileInfo("}, StringSplitOptions.None)[1];
				string[] args = arguments.Split(new char[] {','});
				// A first argument starting with "new" is a Vector3, which is the start location
				// constructor's shape. Its position is in args[0..2] and its anchors are in
				// args[3] and args[4].
				if (args[0].StartsWith("new"))
				{
					TileAnchor cellAnchor = TileMapCell.ParseTileAnchor(args[3].Split(new string[] {"TileAnchor."}, StringSplitOptions.None)[1]);
					// The text after "TileAnchor." is cut at the first ')' so the trailing closing
					// characters are dropped.
					TileAnchor spriteAnchor = TileMapCell.ParseTileAnchor(args[4].Split(new string[] {"TileAnchor."}, StringSplitOptions.None)[1].Split(new char[] {')'})[0]);
					TileMapTile startTile = new TileMapTile(cell, "StartLocation", -1, string.Empty, -1);
					startTile.cellAnchor = cellAnchor;
					startTile.spriteAnchor = spriteAnchor;
					startTile.isExtra = true;
					
					string anchorPercentX = args[0].Split(new string[] {"Vector3("}, StringSplitOptions.None)[1];
					float percentX = 0, percentY = 0, startDepth = 0;
					// Each float is read from the text before its first 'f'. For example, "new
					// Vector3(1.5f" gives "1.5". A failed parse leaves 0.
					float.TryParse(anchorPercentX.Split(new char[] {'f'})[0], out percentX);					
					// The y and z pieces are read after dropping their first two characters,
					// whereas the Tile branch below drops one.
					float.TryParse(args[1].Split(new char[] {'f'})[0].Substring(2), out percentY);					
					float.TryParse(args[2].Split(new char[] {'f'})[0].Substring(2), out startDepth);
					if (spriteAnchor == TileAnchor.Custom)
						startTile.anchorPercent = new Vector2(percentX, percentY);
					
					// The start marker gets a fixed depth of -5 and is added to objects with
					// isExtra set.
					startTile.depth = -5;
					
					cell.objects.Add(startTile);
				}
				else
				{
					int tileTypeIndex = -1;
					// Tile or Platform
					int.TryParse(args[0], out tileTypeIndex);
					// The first argument picks the target list: 0 for cell.tiles, 1 for
					// cell.generics and 2 for cell.objects. Any other value adds nothing, but the
					// line is still consumed.
					switch (tileTypeIndex)
					{
						case 0: //Tile
							// A quoted second argument marks a sprite tile; otherwise the line is
							// read as a platform.
							if (args[1].StartsWith(" \""))
							{
								string spriteName = args[1].Split(new char[] {'"'})[1];
								// A flag is true only when the piece is exactly " true", with one
								// leading space; any other text gives false.
								bool xFlip = args[2].Equals(" true");
								bool yFlip = args[3].Equals(" true");
								bool stretchW = args[4].Equals(" true");
								bool stretchH = args[5].Equals(" true");
								ForceDepth fDepth = ForceDepth.None;
								TileAnchor cellAnchor = TileAnchor.MiddleCenter;
								TileAnchor spriteAnchor = TileAnchor.MiddleCenter;
								// When the ForceDepth overload was written, args[9] holds the
								// ForceDepth and both anchors move one index later, to args[10]
								// and args[11].
								if (args[9].Split(new string[] {"ForceDepth."}, StringSplitOptions.None).Length > 1)
								{
									fDepth = TileMapCell.ParseTileForceDepth(args[9].Split(new string[] {"ForceDepth."}, StringSplitOptions.None)[1]);
									cellAnchor = TileMapCell.ParseTileAnchor(args[10].Split(new string[] {"TileAnchor."}, StringSplitOptions.None)[1]);
									spriteAnchor = TileMapCell.ParseTileAnchor(args[11].Split(new string[] {"TileAnchor."}, StringSplitOptions.None)[1].Split(new char[] {')'})[0]);
								}
								else
								{
									cellAnchor = TileMapCell.ParseTileAnchor(args[9].Split(new string[] {"TileAnchor."}, StringSplitOptions.None)[1]);
									spriteAnchor = TileMapCell.ParseTileAnchor(args[10].Split(new string[] {"TileAnchor."}, StringSplitOptions.None)[1].Split(new char[] {')'})[0]);
								}
								TileMapTile t = new TileMapTile(cell, spriteName, -1, string.Empty, -1);
								t.cellAnchor = cellAnchor;
								t.spriteAnchor = spriteAnchor;
								t.forceDepth = fDepth;
								
								t.flipX = xFlip;
								t.flipY = yFlip;
								t.stretchWidth = stretchW;
								t.stretchHeight = stretchH;
								
								// The position is in args[6..8]. Its x and y become anchorPercent
								// only for a Custom sprite anchor, and z becomes the tile's depth
								// for the sort after the loop.
								string anchorPercentX = args[6].Split(new string[] {"Vector3("}, StringSplitOptions.None)[1];
								float percentX = 0, percentY = 0, depth = 0;
								
								float.TryParse(anchorPercentX.Split(new char[] {'f'})[0], out percentX);					
								// This next one has a space before the number
								float.TryParse(args[7].Split(new char[] {'f'})[0].Substring(1), out percentY);					
								float.TryParse(args[8].Split(new char[] {'f'})[0].Substring(1), out depth);
								if (spriteAnchor == TileAnchor.Custom)
									t.anchorPercent = new Vector2(percentX, percentY);
								
								t.depth = depth;
								
								cell.tiles.Add(t);
							}
							else
							{
								int platformWidth = 0;
								// The width is read after dropping the leading space, so " 4"
								// gives 4.
								int.TryParse(args[1].Substring(1), out platformWidth);
								
								bool isVis = true;
								float x = 0, y = 0, depth = 0;
								TileAnchor cellAnchor = TileAnchor.MiddleCenter;
								TileAnchor spriteAnchor = TileAnchor.MiddleCenter;
								// A true or false third argument means the overload with
								// visibility. That overload puts the position and anchors one
								// index later than the plain platform form.
								if (args[2].EndsWith("true") || args[2].EndsWith("false"))
								{
									isVis = args[2].Equals(" true");
									string anchorPercentX = args[3].Split(new string[] {"Vector3("}, StringSplitOptions.None)[1];
									float.TryParse(anchorPercentX.Split(new char[] {'f'})[0], out x);					
									// This next one has a space before the number
									float.TryParse(args[4].Split(new char[] {'f'})[0].Substring(1), out y);					
									float.TryParse(args[5].Split(new char[] {'f'})[0].Substring(1), out depth);
									cellAnchor = TileMapCell.ParseTileAnchor(args[6].Split(new string[] {"TileAnchor."}, StringSplitOptions.None)[1]);
									spriteAnchor = TileMapCell.ParseTileAnchor(args[7].Split(new string[] {"TileAnchor."}, StringSplitOptions.None)[1].Split(new char[] {')'})[0]);
								}
								else
								{
									string anchorPercentX = args[2].Split(new string[] {"Vector3("}, StringSplitOptions.None)[1];
									float.TryParse(anchorPercentX.Split(new char[] {'f'})[0], out x);					
									// This next one has a space before the number
									float.TryParse(args[3].Split(new char[] {'f'})[0].Substring(1), out y);					
									float.TryParse(args[4].Split(new char[] {'f'})[0].Substring(1), out depth);
									cellAnchor = TileMapCell.ParseTileAnchor(args[5].Split(new string[] {"TileAnchor."}, StringSplitOptions.None)[1]);
									spriteAnchor = TileMapCell.ParseTileAnchor(args[6].Split(new string[] {"TileAnchor."}, StringSplitOptions.None)[1].Split(new char[] {')'})[0]);
								}
								TileMapTile t = new TileMapTile(cell, "Platform", -1, string.Empty, -1);
								t.cellAnchor = cellAnchor;
								t.spriteAnchor = spriteAnchor;
								t.isPlatform = true;
								t.isVisible = isVis;
								
								t.width = platformWidth;
								if (spriteAnchor == TileAnchor.Custom)
									t.anchorPercent = new Vector2(x, y);
								
								// Platform depth is the count of tiles already in cell.tiles, for
								// example 2 when two came before, so its place in the sort depends
								// on insertion order.
								t.depth = cell.tiles.Count;
								
								cell.tiles.Add(t);
							}
							break;
						
						case 1: //Generic
							// Generic entries use the tile layout without the ForceDepth form, so
							// the anchors are read from args[9] and args[10]. An unquoted second
							// argument adds nothing.
							if (args[1].StartsWith(" \""))
							{
								string spriteName = args[1].Split(new char[] {'"'})[1];
								bool xFlip = args[2].Equals(" true");
								bool yFlip = args[3].Equals(" true");
								bool stretchW = args[4].Equals(" true");
								bool stretchH = args[5].Equals(" true");
								TileAnchor cellAnchor = TileMapCell.ParseTileAnchor(args[9].Split(new string[] {"TileAnchor."}, StringSplitOptions.None)[1]);
								TileAnchor spriteAnchor = TileMapCell.ParseTileAnchor(args[10].Split(new string[] {"TileAnchor."}, StringSplitOptions.None)[1].Split(new char[] {')'})[0]);
								TileMapTile t = new TileMapTile(cell, spriteName, -1, string.Empty, -1);
								t.cellAnchor = cellAnchor;
								t.spriteAnchor = spriteAnchor;
								
								t.flipX = xFlip;
								t.flipY = yFlip;
								t.stretchWidth = stretchW;
								t.stretchHeight = stretchH;
								
								string anchorPercentX = args[6].Split(new string[] {"Vector3("}, StringSplitOptions.None)[1];
								float percentX = 0, percentY = 0, depth = 0;
								
								float.TryParse(anchorPercentX.Split(new char[] {'f'})[0], out percentX);					
								// This next one has a space before the number
								float.TryParse(args[7].Split(new char[] {'f'})[0].Substring(2), out percentY);					
								float.TryParse(args[8].Split(new char[] {'f'})[0].Substring(2), out depth);
								if (spriteAnchor == TileAnchor.Custom)
									t.anchorPercent = new Vector2(percentX, percentY);
								
								t.depth = depth;
								
								cell.generics.Add(t);
							}
							break;
						
						case 2: //Object
							if (args[1].StartsWith(" \""))
							{
								// A last piece ending in a quote followed by ")" or ")," means the
								// portal overload, whose destination string is args[11].
								if (args[args.Length-1].EndsWith("\"),") || args[args.Length-1].EndsWith("\")"))
								{
									string spriteName = args[1].Split(new char[] {'"'})[1];
									bool xFlip = args[2].Equals(" true");
									bool yFlip = args[3].Equals(" true");
									bool stretchW = args[4].Equals(" true");
									bool stretchH = args[5].Equals(" true");
									string portalDest = args[11].Split(new char[] {'"'})[1];
									TileAnchor cellAnchor = TileMapCell.ParseTileAnchor(args[9].Split(new string[] {"TileAnchor."}, StringSplitOptions.None)[1]);
									TileAnchor spriteAnchor = TileMapCell.ParseTileAnchor(args[10].Split(new string[] {"TileAnchor."}, StringSplitOptions.None)[1].Split(new char[] {')'})[0]);
									TileMapTile t = new TileMapTile(cell, spriteName, -1, string.Empty, -1);
									t.cellAnchor = cellAnchor;
									t.spriteAnchor = spriteAnchor;
									
									t.flipX = xFlip;
									t.flipY = yFlip;
									t.stretchWidth = stretchW;
									t.stretchHeight = stretchH;
									
									t.portalDestination = portalDest;
									
									string anchorPercentX = args[6].Split(new string[] {"Vector3("}, StringSplitOptions.None)[1];
									float percentX = 0, percentY = 0, depth = 0;
									
									float.TryParse(anchorPercentX.Split(new char[] {'f'})[0], out percentX);					
									// This next one has a space before the number
									float.TryParse(args[7].Split(new char[] {'f'})[0].Substring(2), out percentY);					
									float.TryParse(args[8].Split(new char[] {'f'})[0].Substring(2), out depth);
									if (spriteAnchor == TileAnchor.Custom)
										t.anchorPercent = new Vector2(percentX, percentY);
									
									t.depth = depth;
									
									cell.objects.Add(t);
								}
								else
								{
									string spriteName = args[1].Split(new char[] {'"'})[1];
									bool xFlip = args[2].Equals(" true");
									bool yFlip = args[3].Equals(" true");
									bool stretchW = args[4].Equals(" true");
									bool stretchH = args[5].Equals(" true");
									TileAnchor cellAnchor = TileMapCell.ParseTileAnchor(args[9].Split(new string[] {"TileAnchor."}, StringSplitOptions.None)[1]);
									TileAnchor spriteAnchor = TileMapCell.ParseTileAnchor(args[10].Split(new string[] {"TileAnchor."}, StringSplitOptions.None)[1].Split(new char[] {')'})[0]);
									TileMapTile t = new TileMapTile(cell, spriteName, -1, string.Empty, -1);
									t.cellAnchor = cellAnchor;
									t.spriteAnchor = spriteAnchor;
									
									t.flipX = xFlip;
									t.flipY = yFlip;
									t.stretchWidth = stretchW;
									t.stretchHeight = stretchH;
									
									string anchorPercentX = args[6].Split(new string[] {"Vector3("}, StringSplitOptions.None)[1];
									float percentX = 0, percentY = 0, depth = 0;
									
									float.TryParse(anchorPercentX.Split(new char[] {'f'})[0], out percentX);					
									// This next one has a space before the number
									float.TryParse(args[7].Split(new char[] {'f'})[0].Substring(2), out percentY);					
									float.TryParse(args[8].Split(new char[] {'f'})[0].Substring(2), out depth);
									if (spriteAnchor == TileAnchor.Custom)
										t.anchorPercent = new Vector2(percentX, percentY);
									
									t.depth = depth;
									
									cell.objects.Add(t);
								}
							}
							else if (args[1].StartsWith(" true") || args[1].StartsWith(" false"))
							{
								// A true or false second argument is the orb overload: true gives
								// the green orb sprite name and false the blue one. The position
								// is in args[2..4] and the anchors are in args[5] and args[6].
								bool orb = args[1].Equals(" true");
								TileAnchor cellAnchor = TileMapCell.ParseTileAnchor(args[5].Split(new string[] {"TileAnchor."}, StringSplitOptions.None)[1]);
								TileAnchor spriteAnchor = TileMapCell.ParseTileAnchor(args[6].Split(new string[] {"TileAnchor."}, StringSplitOptions.None)[1].Split(new char[] {')'})[0]);
								TileMapTile t = new TileMapTile(cell, orb ? "Green-orb" : "Blue-orb", -1, string.Empty, -1);
								t.cellAnchor = cellAnchor;
								t.spriteAnchor = spriteAnchor;
								// Pieces from args[7] on are the orbInfo string, which the comma
								// split broke apart, and they are joined back with commas. A piece
								// starting with a space and a quote keeps the text after the
								// quote. A piece with a quote elsewhere keeps the text before it,
								// and a piece with no quote is kept whole. For example, " \"a", "
								// b" and " c\")" give "a, b, c".
								if (args.Length > 7)
								{
									int c = 7;
									string orbInfo = string.Empty;
									for (; c < args.Length; c++)
									{
										string[] quoteSplit = args[c].Split(new char[] {'"'});
										if (orbInfo.Length > 0)
											orbInfo += ",";
										if (quoteSplit.Length > 1)
											orbInfo += args[c].StartsWith(" \"") ? quoteSplit[1] : quoteSplit[0];
										else
											orbInfo += args[c];
									}
									t.orbInfo = orbInfo;
									Debug.Log("RAWR, " + orbInfo);
								}
								
								string anchorPercentX = args[2].Split(new string[] {"Vector3("}, StringSplitOptions.None)[1];
								float percentX = 0, percentY = 0, depth = 0;

								float.TryParse(anchorPercentX.Split(new char[] {'f'})[0], out percentX);					
								// This next one has a space before the number
								float.TryParse(args[3].Split(new char[] {'f'})[0].Substring(2), out percentY);					
								float.TryParse(args[4].Split(new char[] {'f'})[0].Substring(2), out depth);
								if (spriteAnchor == TileAnchor.Custom)
									t.anchorPercent = new Vector2(percentX, percentY);
								
								t.depth = depth;
								
								cell.objects.Add(t);
							}
							break;
					}
				}
				
				// Every TileInfo line is consumed here, parsed or not, and it also needs a newline
				// after it.
				data = data.Substring(lines[0].Length + 1);
			}
			else
			{
				// Any other line, including a blank one, is dropped; a line ending with "})," or
				// "})" closes the row.
				data = data.Substring(lines[0].Length + 1);
				if (lines[0].EndsWith("}),") || lines[0].EndsWith("})"))
					break;
			}
		}

		// Each list is reordered from highest to lowest depth by swapping any later entry with a
		// greater depth into position i. For example, depths 1, 3, 2 become 3, 2, 1. Entries with
		// equal depths are never swapped.
		for (int i = 0; i < cell.tiles.Count; i++)
		{
			for (int j = (i + 1); j < cell.tiles.Count; j++)
			{
				if (cell.tiles[i].depth < cell.tiles[j].depth)
				{
					TileMapTile temp = cell.tiles[i];
					cell.tiles[i] = cell.tiles[j];
					cell.tiles[j] = temp;
				}
			}
		}

		for (int i = 0; i < cell.generics.Count; i++)
		{
			for (int j = (i + 1); j < cell.generics.Count; j++)
			{
				if (cell.generics[i].depth < cell.generics[j].depth)
				{
					TileMapTile temp = cell.generics[i];
					cell.generics[i] = cell.generics[j];
					cell.generics[j] = temp;
				}
			}
		}

		// Objects are ordered the same way, so the start marker at depth -5 comes after every
		// object with a higher depth.
		for (int i = 0; i < cell.objects.Count; i++)
		{
			for (int j = (i + 1); j < cell.objects.Count; j++)
			{
				if (cell.objects[i].depth < cell.objects[j].depth)
				{
					TileMapTile temp = cell.objects[i];
					cell.objects[i] = cell.objects[j];
					cell.objects[j] = temp;
				}
			}
		}
	}
}
