namespace Waves.Model
{
	/// <summary>
	/// The four directions on the map, clockwise from Right; Extensions index their arrays by this order.
	/// </summary>
	public enum Direction {
		None = 0,
		Right = 1,
		Down = 2,
		Left = 3,
		Up = 4
	}

	public delegate void MoveHandler(object sender, MapPos pos);

	public delegate void TurnHandler(object sender, Direction orientation);

	public delegate void PlayerEvent(object sender, MapMovingBody body);
}
