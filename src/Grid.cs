/*
 * Holds one layer of tile numbers, indexed as [col, row], either parsed from a Tiled layer's CSV
 * data or created empty. Reads outside the layer repeat its edge strip of BoundaryWidth cells, or
 * return BoundaryTile when that width is 0; writes outside are ignored.
 */
using System;
using System.Linq;
using TiledMapParser;

// A grid is the static base of a level - defining the terrain and elevation.
class Grid
{
	int rows;
	int cols;
	short[,] grid;

	int boundaryWidth;
	short boundaryTile;

	public Grid(Layer tiledLayer) {
		rows = tiledLayer.Height;
		cols = tiledLayer.Width;
		if (tiledLayer.HasProperty ("BoundaryTile", "int")) {
			boundaryTile = (short)tiledLayer.GetIntProperty ("BoundaryTile", 1);
			Console.WriteLine ("Boundary tile: " + boundaryTile);
		} else {
			boundaryTile = 0;
		}
		if (tiledLayer.HasProperty ("BoundaryWidth", "int")) {
			boundaryWidth = tiledLayer.GetIntProperty ("BoundaryWidth", 1);
		} else {
			boundaryWidth = 0;
		}
		grid = new short[cols,rows];

		// Each data line is one row: lines of one character or less are skipped, a trailing comma
		// is dropped, and values past cols are ignored.
		string[] separated = tiledLayer.Data.innerXML.Split (new Char[]{ '\n' });
		int row = 0;
		// Any exception ends parsing, and cells not yet read stay 0.
		try{
		foreach (string line in separated) {
			if (line.Length <= 1)
				continue;
			string mline = line;
			if (line [line.Length - 1] == ',')
				mline = line.Substring (0, line.Length - 1);
			var splitLine = mline.Split (new Char[]{ ',' });
			for (int i = 0; i < splitLine.Length; i++) {
				if (i < cols) {
					Int16 n = Int16.Parse (splitLine[i]);
					grid[i, row] = n;
				}
			}
			row++;
		}
		} catch {
			Console.WriteLine ("WARNING: Error parsing grid data from tiled layer {0} - parsing aborted", tiledLayer.Name);
		}

	}

	public Grid (int pRows, int pCols) {
		rows = pRows;
		cols = pCols;
		grid = new short[cols, rows];
	}

	public short this[int col, int row] {
		get { 
			if (IndexInRange (col, row))
				return grid [col, row];
			else if (boundaryWidth > 0) {
				int xIndex;
				// With width 2, columns -1, -2, -3 map to 1, 0, 1, and with 20 columns, columns
				// 20, 21, 22 map to 18, 19, 18.
				if (col < 0)
					xIndex = (col + 1) % boundaryWidth + boundaryWidth - 1;
				else if (col >= cols)
					xIndex = cols - boundaryWidth + (col - cols) % boundaryWidth;
				else
					xIndex = col;

				int yIndex;
				if (row < 0)
					yIndex = (row + 1) % boundaryWidth + boundaryWidth - 1;
				else if (row >= rows)
					yIndex = rows - boundaryWidth + (row - rows) % boundaryWidth;
				else
					yIndex = row;

				return grid [xIndex, yIndex];
			} else
				return boundaryTile;
		} 
		set { 
			if (IndexInRange(col, row)) 
				grid[col, row] = value; 
		}
	}

	public bool IndexInRange(int col, int row) {
		if (col < 0 || col >= cols || row < 0 || row >= rows)
			return false;
		else
			return true;
	}

	public int Rows {
		get { return rows; }
	}

	public int Cols {
		get { return cols; }
	}
}
