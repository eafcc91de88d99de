/*
 * Base for any height contribution that MapModel sums at grid coordinates and time.
 */
namespace Waves.Model.Functions
{
	public abstract class Function2D
	{
		public abstract float Value(float x, float y, float time);
	}
}
