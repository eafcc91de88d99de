/*
 * Moves an object between neighbouring tiles in steps. TryMove starts a step if the target is
 * reachable. Each Update adds Speed to progress: past 0.5 it raises EnteringUnit once and reports
 * the target as its position, and past 1 it settles there, applies any pending turn and raises
 * EnteredUnit. Turns asked for mid-step wait until the step ends.
 */
namespace Waves.Model
{
	/// <summary>
	/// A moving object (player, enemies).
	/// Movement is set to a unit, and progress up to 1 (where a new direction can be taken).
	/// </summary>
	public class MapMovingBody
	{
		private MapPos _mapPos;
		private MapPos _targetPos;
		
		private Direction _moveDir;
		private bool _enteredTarget;
		private Direction _desiredOrientation;
		
		private float _progress;
		private Direction _orientation;
		
		public MapModel MapModel {
			get; private set;
		}
		
		/// <summary>
		/// Speed is set in units per update
		/// </summary>
		public float Speed {
			get; set;
		}
		
		public MapPos MapPos {
			get {
				// Past the halfway point of a step the body already counts as on the target tile,
				// which also sets Height.
				return IsMoving() && _enteredTarget ? _targetPos : _mapPos;
			}
		}

		/// <summary>
		/// With direction
		/// </summary>
		public Direction Orientation {
			get {
				return _orientation;
			}
			private set {
				if(value != _orientation) {
					_orientation = value;
					// Turned fires only on a real change.
					if(Turned != null) {
						Turned(this, _orientation);
					}
				}
			}
		}

		public float Col {
			get {
				// While idle the direction has no offset, so Col is the tile column even though
				// progress keeps its last value.
				return _mapPos.col + _progress * (_moveDir.Dx());
			}
		}
		
		public float Row { 
			get {
				return _mapPos.row + _progress * (_moveDir.Dy());
			}
		}
		
		public float Height {
			get {
				return MapModel.HeightAt(MapPos);
			}
		}
		
		public object Owner { get; private set; }
		
		public event MoveHandler EnteringUnit;
		
		public event MoveHandler EnteredUnit;

		public event TurnHandler Turned;

		public MapMovingBody(MapModel mapModel, MapPos initialPos, object owner) {
			MapModel = mapModel;
			this.Owner = owner;
			this._mapPos = initialPos;
			this.Orientation = Direction.Up;
			this._desiredOrientation = Orientation;
			this.Speed = 0.1f;
		}

		public void Update() {
			if(_moveDir != Direction.None) {
				// Example at Speed 0.25: the third Update reaches 0.75 and raises EnteringUnit;
				// the fifth reaches 1.25 and finishes the step.
				_progress += Speed;
				if(_progress > 0.5f && ! _enteredTarget) {
					if(EnteringUnit != null) {
						EnteringUnit(this, _targetPos);
					}
					_enteredTarget = true;
				}
				if(_progress > 1) {
					_mapPos = _targetPos;
					_moveDir = Direction.None;
					Orientation = _desiredOrientation;
					if(EnteredUnit != null) {
						EnteredUnit(this, _targetPos);
					}
				}
			}
		}

		public bool IsMoving() {
			return _moveDir != Direction.None;
		}

		private bool CanMoveTo(MapPos targetPos, float tolerance = 0.0f) {
			if(IsMoving()) {
				return false;
			}

			if(targetPos.col < 0 || targetPos.col >= MapModel.Width || targetPos.row < 0 || targetPos.row >= MapModel.Height) {
				return false;
			}
			
			float height = MapModel.HeightAt(_mapPos);
			float targetHeight = MapModel.HeightAt(targetPos);
			// A target may be at most tolerance higher, within EPS. Example: height 1.0, target
			// 1.15: tolerance 0.2 allows it, tolerance 0 does not.
			return height + tolerance - targetHeight > -Util.EPS;
		}
		
		public bool CanMoveTo(Direction dir, float tolerance = 0.0f) {
			MapPos targetPos = new MapPos(_mapPos, dir);
			return CanMoveTo(targetPos, tolerance);
		}
		
		public bool TryMove(Direction dir, float tolerance = 0.0f) {
			MapPos targetPos = new MapPos(_mapPos, dir);
			if(CanMoveTo(targetPos, tolerance)) {
				_moveDir = dir;
				_progress = 0;
				_targetPos = targetPos;
				_enteredTarget = false;
				Orientation = dir;
				this._desiredOrientation = Orientation;
				return true;				
			} else {
				return false;
			}
		}
		
		public void TurnTo(Direction dir) {
			// While moving, only the pending orientation changes; Update applies it when the step
			// ends.
			_desiredOrientation = dir;
			if(!IsMoving()) {
				Orientation = _desiredOrientation;
			}
		}
		
		public void TurnClockwise() {
			// Turning from the pending orientation lets repeated turns during a step add up.
			TurnTo(_desiredOrientation.Clockwise());
		}
		
		public void TurnCounterClockwise() {
			TurnTo(_desiredOrientation.CounterClockwise());
		}
	}

}
