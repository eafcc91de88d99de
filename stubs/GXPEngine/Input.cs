// A plain stand-in for the GXPEngine engine: the keyboard, fed by the window's key events.
using System.Collections.Generic;

namespace GXPEngine
{
	public static class Input
	{
		static HashSet<int> held = new HashSet<int>();
		static HashSet<int> wentDown = new HashSet<int>();

		public static bool GetKey(int key) { return held.Contains(key); }

		// True on the frame the key went down.
		public static bool GetKeyDown(int key) { return wentDown.Contains(key); }

		public static void PressKey(int key)
		{
			if (held.Add(key)) wentDown.Add(key);
		}

		public static void ReleaseKey(int key)
		{
			held.Remove(key);
		}

		internal static void EndFrame()
		{
			wentDown.Clear();
		}
	}

	// Key codes as Windows Forms gives them; ONE + i is the digit key i + 1.
	public static class Key
	{
		public const int ENTER = 13, SPACE = 32, LEFT = 37, UP = 38, RIGHT = 39;
		public const int ONE = 49;
		public const int ALPHA_1 = 49, ALPHA_2 = 50, ALPHA_3 = 51, ALPHA_4 = 52, ALPHA_5 = 53;
		public const int ALPHA_6 = 54, ALPHA_7 = 55, ALPHA_8 = 56, ALPHA_9 = 57;
		public const int A = 65, Q = 81, S = 83;
	}
}
