/*
 * Stores a fixed height per cell and adds a sine ripple that moves over time along the row+col
 * diagonals. The float overload returns the highest height among the up to four cells around a
 * fractional position. CanMove allows a step only onto a cell no higher than the current one.
 */
using System;
using GXPEngine;

// This is an older map representation that is currently not in use anymore. 
class MapModelMibelio
{
	int rows;
	int cols;
	float[,] baseHeight;

	public MapModelMibelio(int pRows, int pCols)
	{
		rows = pRows;
		cols = pCols;
		baseHeight = new float[rows, cols];
	}

	public void SetBaseHeight(int row, int col, float pBaseHeight)
	{
		baseHeight[row, col] = pBaseHeight;
	}

	public float GetHeightModifier(int row, int col) {
		float modRowCol = row + col;
		// With amplitude 0.2, cells with equal row+col share a phase, and the phase advances one
		// radian per 300 ms.
		return 0.2f * Mathf.Sin (modRowCol + Time.time / 300);
	}

	public float GetGroundHeight(int row, int col) {
		return baseHeight [row, col] + GetHeightModifier (row, col);
	}
	public float GetGroundHeight(float row, float col) {
		int minRow = Mathf.Floor (row);
		int maxRow = Mathf.Ceiling (row);
		int minCol = Mathf.Floor (col);
		int maxCol = Mathf.Ceiling (col);
		float height = -1000;
		Console.WriteLine ("Interpolating ground height. mnR {0} mxR {1} mnC {2} mxC {3}", minRow, maxRow, minCol, maxCol);
		for (int r = minRow; r <= maxRow; r++) {
			for (int c = minCol; c <= maxCol; c++) {
				float res = GetGroundHeight (r, c);
				Console.WriteLine ("   tile height: " + res);
				if (res > height)
					height = res;
			}
		}
		return height;
	}

	public bool CanMove(int curX, int curY, int xDir, int yDir) {
		if (GetGroundHeight (curX + xDir, curY + yDir) <= GetGroundHeight (curX, curY))
			return true;
		else
			return false;
	}
}
