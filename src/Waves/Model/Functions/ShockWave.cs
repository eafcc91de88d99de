/*
 * Produces one expanding ring: only the first positive half cycle of a sine is kept, and
 * everything else returns 0.
 */
using GXPEngine;

namespace Waves.Model.Functions
{
	/// <summary>
	/// A temporary wave that starts at a point and then moves away.  Used for e.g. 'bombs'
	/// </summary>
	public class ShockWave: TempFunction2D
	{
		private float _originX;
		private float _originY;
		private float _waveLength;
		private float _amplitude;
		private float _frequency;
		
		public ShockWave(float x, float y, float lifetime) : base(lifetime) {
			this._originX = x;
			this._originY = y;
			this._waveLength = 5;
			this._amplitude = .5f;
			this._frequency = 1;
		}
		
		public ShockWave SetFrequency(float frequency) {
			this._frequency = frequency;
			return this;
		}
		
		public ShockWave SetAmplitude(float amplitude) {
			this._amplitude = amplitude;
			return this;
		}
		
		public ShockWave SetWaveLength(float waveLength) {
			this._waveLength = waveLength;
			return this;
		}

		public override float Value(float x, float y, float time) {
			float dx = x - _originX, dy = y - _originY;
			float dist = Mathf.Sqrt(dx * dx + dy * dy);
			// The front moves outward at wavelength·frequency per time unit. Example: wavelength
			// 5, frequency 1, time 1: non-zero only between distances 2.5 and 5.
			float internalTime = time * 2 * Mathf.PI * _frequency - dist * 2 * Mathf.PI / _waveLength;
			if(internalTime <= 0 || internalTime >= Mathf.PI) {
				return 0;
			}
			return Mathf.Sin(internalTime) * _amplitude;
		}
	}
}
