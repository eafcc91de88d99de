/*
 * Holds the tolerance used when comparing float heights and flexibility.
 */
namespace Waves.Model
{
	public class Util
	{
		/// <summary>
		/// Differences smaller than this count as zero.
		/// </summary>
		public const float EPS = 0.00001f;
	}
}
