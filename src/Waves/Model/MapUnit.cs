namespace Waves.Model
{
	/// <summary>
	/// Map units are on discrete positions in a map model.
	/// The height consists of the sum of the base height and a wave value (looked up from the map model functions).
	/// </summary>
	public class MapUnit {
		private MapModel _model;
		private int _x;
		private int _y;
		private float _lastWave;
		private float _lastWaveTime;
		
		public float IntrinsicHeight {
			get;
			private set;
		}
		
		public float Flexibility {
			get;
			private set;
		}
		
		public MapUnit(int x, int y, float intrinsicHeight, float flexibility, MapModel model) {
			this._x = x;
			this._y = y;
			IntrinsicHeight = intrinsicHeight;
			Flexibility = flexibility;
			this._model = model;
		}
		
		public float Height {
			get {
				return IntrinsicHeight + Wave;
			}
		}
		
		public float Wave {
			get {
				if(Flexibility < Util.EPS) {
					return 0;
				}
				if(_model.Time > _lastWaveTime) {
					float wave = Flexibility * _model.RawWaveAt(_x, _y);
					WaveDelta = wave - _lastWave;
					_lastWave = wave;
					_lastWaveTime = _model.Time;
				}
				return _lastWave;
			}
		}
		
		/// <summary>
		/// Get the change in wave height since the previous time step.
		/// </summary>
		/// <value>The delta of the wave height</value>
		public float WaveDelta {
			get;
			private set;
		}
	}

}
