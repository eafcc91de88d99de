/*
 * A function with a fixed lifetime. TempFunctionRecord feeds it time since its birth and uses
 * Lifetime to set when MapModel drops it.
 */
namespace Waves.Model.Functions
{
	public abstract class TempFunction2D : Function2D
	{
		public float Lifetime {
			get; private set;
		}
		
		public TempFunction2D(float lifetime) {
			Lifetime = lifetime;
		}
	}
}
