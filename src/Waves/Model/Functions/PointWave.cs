/*
 * Produces circular waves around a point. Rings move outward over time, and amplitude can shrink
 * with distance. The setters return the same instance for chaining.
 */
using GXPEngine;

namespace Waves.Model.Functions
{
	/// <summary>
	/// Non-moving wave period from origin with given parameters.
	/// </summary>
	public class PointWave : Function2D
	{
		private float _x;
		private float _y;
		private float _frequency;
		private float _waveLength;
		private float _amplitude;
		private float _fallOff;
		
		public PointWave(float x, float y) {
			this._x = x;
			this._y = y;
			this._frequency = 1;
			this._amplitude = 0.5f;
			this._fallOff = 0.0f;
			this._waveLength = 10;
		}
		
		public PointWave SetFrequency(float frequency) {
			this._frequency = frequency;
			return this;
		}
		
		public PointWave SetAmplitude(float amplitude) {
			this._amplitude = amplitude;
			return this;
		}

		public PointWave SetWaveLength(float waveLength) {
			this._waveLength = waveLength;
			return this;
		}
		
		public PointWave SetFallOff(float fallOff) {
			this._fallOff = fallOff;
			return this;
		}
		
		public override float Value(float x, float y, float time) {
			float dx = x - _x, dy = y - _y;
			float dist = Mathf.Sqrt(dx * dx + dy * dy);
			// Each unit of distance scales the amplitude by (1 - fallOff). With fallOff 0.1,
			// distance 10 keeps 0.9^10 ≈ 0.35 of it, and fallOff 0 keeps all of it.
			float amp = _amplitude * Mathf.Pow(1 - _fallOff, dist);
			return Mathf.Sin(time * 2 * Mathf.PI * _frequency - dist * 2 * Mathf.PI / _waveLength) * amp;
		}
	}
}
