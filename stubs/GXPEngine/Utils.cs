// A plain stand-in for the GXPEngine engine: float maths, the clock and random numbers.
using System;
using System.Diagnostics;

namespace GXPEngine
{
	public static class Mathf
	{
		public const float PI = (float)Math.PI;

		public static float Sin(float f) { return (float)Math.Sin(f); }
		public static float Cos(float f) { return (float)Math.Cos(f); }
		public static float Sqrt(float f) { return (float)Math.Sqrt(f); }
		public static float Pow(float f, float p) { return (float)Math.Pow(f, p); }
		public static float Min(float a, float b) { return Math.Min(a, b); }
		public static float Max(float a, float b) { return Math.Max(a, b); }
		public static int Floor(float f) { return (int)Math.Floor(f); }
		public static int Ceiling(float f) { return (int)Math.Ceiling(f); }
		public static int Round(float f) { return (int)Math.Round(f); }
	}

	public static class Time
	{
		static Stopwatch clock = Stopwatch.StartNew();

		// Milliseconds since the start.
		public static int time { get { return (int)clock.ElapsedMilliseconds; } }
	}

	public static class Utils
	{
		static Random random = new Random();

		// An int from min up to max, max excluded.
		public static int Random(int min, int max) { return random.Next(min, max); }
	}
}
