/*
 * Produces a sine wave whose value depends only on distance along one direction, so its crests are
 * straight lines. The fluent setters return the same instance for chaining.
 */
using GXPEngine;

namespace Waves.Model.Functions
{
	/// <summary>
	/// Non-moving periodic wave that is flat (i.e. constant) in a given direction.
	/// </summary>
	public class DirectionalWave : Function2D
	{
		private float _dx;
		private float _dy;
		private float _frequency;
		private float _amplitude;
		private float _waveLength;
		
		/// <summary>
		/// Angle in radians
		/// </summary>
		public DirectionalWave(float angle) {
			this._dx = Mathf.Cos(angle);
			this._dy = Mathf.Sin(angle);
			this._frequency = 1;
			this._amplitude = 0.5f;
			this._waveLength = 10;
		}
		
		public DirectionalWave SetFrequency(float frequency) {
			this._frequency = frequency;
			return this;
		}
		
		public DirectionalWave SetAmplitude(float amplitude) {
			this._amplitude = amplitude;
			return this;
		}

		public DirectionalWave SetWaveLength(float waveLength) {
			this._waveLength = waveLength;
			return this;
		}
		
		public override float Value(float x, float y, float time) {
			float r = x * _dx + y * _dy;
			// The phase shifts by 2π·frequency per time unit. Example: angle 0, wavelength 10,
			// amplitude 0.5, time 0: x=2.5 gives sin(π/2)·0.5 = 0.5.
			return Mathf.Sin(r * 2 * Mathf.PI / _waveLength - time * Mathf.PI * 2 * _frequency) * _amplitude;
		}
	}
}
