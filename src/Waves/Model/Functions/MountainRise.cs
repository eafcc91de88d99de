/*
 * Models a temporary round bump over one lifetime: it rises and falls with time and spreads out in
 * its second half. A negative amplitude turns it into a dip.
 */
using GXPEngine;

namespace Waves.Model.Functions
{
	/// <summary>
	/// A temporary mountain (push up and sink back down).  Also used for the balk with negative amplitude
	/// </summary>
	public class MountainRise : TempFunction2D
	{
		private float _originX;
		private float _originY;
		private float _baseRadius;
		private float _amplitude;
		
		public MountainRise(float x, float y, float lifetime) : base(lifetime) {
			this._originX = x;
			this._originY = y;
			this._baseRadius = 5; 
			this._amplitude = .5f;
		}
		
		public MountainRise SetAmplitude(float amplitude) {
			this._amplitude = amplitude;
			return this;
		}
		
		public MountainRise SetRadius(float radius) {
			this._baseRadius = radius;
			return this;
		}
		
		public override float Value(float x, float y, float time) {
			float dx = x - _originX, dy = y - _originY;
			float dist = Mathf.Sqrt(dx * dx + dy * dy);
			float timeStep = time / Lifetime;
			// The radius stays at the base until half the lifetime, then grows to double at the
			// end.
			float radius = _baseRadius * (1 + Mathf.Max(0, (timeStep - .5f) * 2));
			// Zero at start and end, full strength at half the lifetime.
			float amplitudeModifier = Mathf.Sin(timeStep * Mathf.PI);
			
			float angle = dist * Mathf.PI / radius;
			// The cosine reaches 0 at half the radius. Example: radius 5, distance 1.25: cos(π/4)
			// ≈ 0.71 times the amplitude.
			return Mathf.Cos(Mathf.Min(angle, Mathf.PI/2)) * _amplitude * amplitudeModifier;
		}
	}
}
