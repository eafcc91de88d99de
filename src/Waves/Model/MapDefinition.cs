/*
 * Holds the map design as two grids indexed [col,row]: base heights and wave flexibility.
 */
namespace Waves.Model
{
	/// <summary>
	/// Design map, elevations and flexibility
	/// </summary>
	public class MapDefinition
	{
		private float[,] _baseHeights;
		private float[,] _flexibility;
		
		public MapDefinition(int width, int height) {
			// New maps start at base height 0 and flexibility 1 everywhere.
			_baseHeights = new float[width,height];
			_flexibility = new float[width,height];
			for(int col = 0; col < width; col++) {
				for(int row = 0; row < height; row++) {
					_flexibility[col, row] = 1.0f;
				}
			}
		}

		public MapDefinition(float[,] intrinsicHeights, float[,] flexibility) {
			// The arrays are stored by reference, so later edits through the setters change the
			// caller's arrays too.
			this._baseHeights = intrinsicHeights;
			this._flexibility = flexibility;
		}
		
		public int Width {
			// Width and Height come from the base height grid only, so the flexibility grid must
			// have the same size.
			get { return _baseHeights.GetLength(0); }
		}
		
		public int Height {
			get { return _baseHeights.GetLength(1); }
		}
		
		public void SetBaseHeightAt(int col, int row, float value) {
			_baseHeights[col, row] = value;
		}
		
		public float BaseHeightAt(int col, int row) {
			return _baseHeights[col, row];
		}

		public void SetFlexibilityAt(int col, int row, float value) {
			_flexibility[col, row] = value;
		}
		
		public float FlexibilityAt(int col, int row) {
			return _flexibility[col,row];
		}
	}
}
