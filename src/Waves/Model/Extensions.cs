/*
 * Extension methods on Direction that read fixed tables indexed by the enum value. Index 0 gives
 * no offset, and indices 1 to 4 step right, down, left and up on a grid whose rows grow downward.
 */
namespace Waves.Model {
	public static class Extensions {
		private static int[] dx = new int[] {0, 1, 0, -1, 0};
		private static int[] dy = new int[] {0, 0, 1, 0, -1};
		private static int[] angleForDir = new int[] {0, 90, 180, 270, 0};
		
		public static Direction Opposite(this Direction direction) {
			if(direction == Direction.None) return direction;
			// With directions 1 to 4 as right, down, left, up: 1 gives 3, 2 gives 4, 3 gives 1, 4
			// gives 2.
			return (Direction)((((int)direction) + 1) % 4 + 1);
		}
		
		public static Direction Clockwise(this Direction direction) {
			if(direction == Direction.None) return direction;
			// 1 gives 2 and 4 gives 1: right turns to down, up turns to right.
			return (Direction)(((int)direction) % 4 + 1);
		}
		
		public static Direction CounterClockwise(this Direction direction) {
			if(direction == Direction.None) return direction;
			// 1 gives 4 and 2 gives 1: right turns to up, down turns to right.
			return (Direction)((((int)direction) + 2) % 4 + 1);
		}
		
		public static int Dx(this Direction direction) {
			return dx[(int) direction];
		}
		
		public static int Dy(this Direction direction) {
			return dy[(int) direction];
		}

		/// <summary>
		/// Return angle in degrees.
		/// </summary>
		public static int Angle(this Direction direction) {
			// Up gives 0, Right 90, Down 180, Left 270.
			return angleForDir[(int) direction];
		}
	}
}
