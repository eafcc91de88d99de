/*
 * Identifies a tile by column and row, with value equality so positions work as dictionary keys
 * and compare with == and !=.
 */
using System;

namespace Waves.Model
{
	/// <summary>
	/// Identifier for unit.
	/// </summary>
	public class MapPos {
		public int col;
		public int row;

		public MapPos(int col, int row) {
			this.col = col;
			this.row = row;
		}

		public MapPos(MapPos pos, Direction dir) {
			// Offsets the position by one tile in the direction given.
			this.col = pos.col + dir.Dx();
			this.row = pos.row + dir.Dy();
		}

		public override string ToString() {
			return string.Format("[MazePos {0},{1}]", col, row);
		}

		public override bool Equals(object obj) {
			if(obj == null || GetType() != obj.GetType()) {
				return false;
			}

			MapPos other = (MapPos) obj;
			return col == other.col && row == other.row;
		}

		public override int GetHashCode() {
			// Distinct positions can share a hash, such as (37,0) and (0,1), and Equals still
			// tells them apart.
			return col + 37 * row;
		}

		public static bool operator == (MapPos p1, MapPos p2) {
			// object.Equals treats two nulls as equal and one null as unequal.
			return object.Equals(p1, p2);
		}

		public static bool operator != (MapPos p1, MapPos p2) {
			return !object.Equals(p1, p2);
		}
	}

}
