/*
 * Holds one column's width, rows and the scene transform now showing it, plus a parser turning
 * column source text into TileMapCell entries.
 */
using UnityEngine;
using System.Collections.Generic;

public class TileMapColumn
{
	#region MEMBERS

	public Transform transform;
	public int width;
	public TileMapRow[] rows;
	public bool hasMadeFirstAppearance = false;

	#endregion

	#region CONSTRUCTOR
	public TileMapColumn(int w, TileMapRow[] theRows)
	{
		width = w;
		rows = theRows;
	}

	public static void ParseColumnData(int index, ref List<TileMapCell> column, ref string data)
	{
		int width = 0;

		// Consumes data line by line: "new TileMapColumn(12, ..." sets width 12, and a failed
		// parse sets 0.
		while (data.Length > 0)
		{
			string[] lines = data.Split('\n');
			string[] newSplit = lines[0].Split(new string[] { "new " }, System.StringSplitOptions.None);
			if (newSplit.Length > 1)
			{
				if (newSplit[1].StartsWith("TileMapColumn"))
				{
					string sWidth = newSplit[1].Split('(')[1].Split(',')[0];
					int.TryParse(sWidth, out width);
				}
				else if (newSplit[1].StartsWith("TileMapRow"))
				{
					TileMapCell cell = new TileMapCell();
					// ParseRowData must itself remove the row's text, since the loop continues
					// without dropping a line.
					TileMapRow.ParseRowData(ref cell, ref data);
					cell.width = width;
					cell.xIndex = index;
					cell.yIndex = column.Count;
					column.Add(cell);
					continue;
				}
			}

			// do this at end
			if (lines[0].EndsWith("}),") || lines[0].EndsWith("})"))
			{
				data = data.Substring(lines[0].Length + 1);
				break;
			}
			
			data = data.Substring(lines[0].Length + 1);
		}
	}

	#endregion

	#region HELPERS
	#endregion

}
