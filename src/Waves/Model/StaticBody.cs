/*
 * Marks one tile in the MapModel for player visits. Building a StaticBody registers it, which
 * throws if the tile is taken; Destroy removes it. The model calls VisitedByPlayer when the player
 * crosses into the tile, which raises BodyVisited.
 */
namespace Waves.Model
{
	/// <summary>
	/// Makeshift implementation of Static body
	/// </summary>
	public class StaticBody
	{		
		private MapModel _mapModel;
		public MapPos MapPos {
			get; private set;
		}
		
		public float Height {
			// Follows the tile's current height, waves included.
			get { return _mapModel.HeightAt(MapPos); }
		}
		
		public event PlayerEvent BodyVisited;

		public StaticBody(MapModel mapModel, MapPos pos, object owner) {
			this._mapModel = mapModel;
			this.MapPos = pos;
			mapModel.AddStaticBody(this);
		}
		
		public void VisitedByPlayer(MapMovingBody playerBody) {
			if(BodyVisited != null) {
				BodyVisited(this, playerBody);
			}
		}
		
		public void Destroy() {			
			_mapModel.RemoveStaticBody(this);
		}
	}
}
