namespace Waves.Model
{
	/// <summary>
	/// Adds temporary function to the time infrastructure of the map model.  This is mainly used for the temporary wave balk.
	/// </summary>
	class TempFunctionRecord : Functions.Function2D {
		private float _birthTime;
		private Functions.TempFunction2D _tempFun;
		public float DeathTime { get { return _birthTime + _tempFun.Lifetime; } }
		
		public TempFunctionRecord(Functions.TempFunction2D tempFun, float now) {
			this._birthTime = now;
			this._tempFun = tempFun;
		}
		
		public override float Value(float x, float y, float time) {
			return  _tempFun.Value(x,y,time - _birthTime);
		}
	}

}
