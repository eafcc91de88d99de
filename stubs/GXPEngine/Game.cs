// A plain stand-in for the GXPEngine engine: the game's root object, its frames and its window.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace GXPEngine
{
	public class Game : GameObject
	{
		static Dictionary<Type, MethodInfo> updateMethods = new Dictionary<Type, MethodInfo>();

		int _width;
		int _height;
		bool _fullScreen;

		public Game(int width, int height, bool fullScreen, bool vSync)
		{
			_width = width;
			_height = height;
			_fullScreen = fullScreen;
		}

		// Opens the window and runs about 60 frames a second until it is closed.
		public void Start()
		{
			Application.Run(new Core.Window(this, _width, _height, _fullScreen));
		}

		// One frame: Update once on every object that is in the tree when the frame starts and has
		// not left it or been destroyed since.
		public void Step()
		{
			List<GameObject> objects = new List<GameObject>();
			Collect(this, objects);
			foreach (GameObject obj in objects) {
				MethodInfo update = UpdateMethod(obj.GetType());
				if (update != null && InTree(obj))
					((Action)Delegate.CreateDelegate(typeof(Action), obj, update))();
			}
			Input.EndFrame();
		}

		static void Collect(GameObject obj, List<GameObject> objects)
		{
			objects.Add(obj);
			foreach (GameObject child in obj.Children) Collect(child, objects);
		}

		bool InTree(GameObject obj)
		{
			while (obj != null && obj != this && !obj.destroyed) obj = obj.parent;
			return obj == this;
		}

		static MethodInfo UpdateMethod(Type type)
		{
			MethodInfo update;
			if (!updateMethods.TryGetValue(type, out update)) {
				update = type.GetMethod("Update", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
				updateMethods[type] = update;
			}
			return update;
		}
	}
}

namespace GXPEngine.Core
{
	// The window: it feeds Input from its key events, runs a frame on each tick and paints the tree.
	public class Window : Form
	{
		Game game;
		Timer timer = new Timer { Interval = 16 };

		public Window(Game game, int width, int height, bool fullScreen)
		{
			this.game = game;
			ClientSize = new Size(width, height);
			BackColor = Color.Black;
			DoubleBuffered = true;
			KeyPreview = true;
			if (fullScreen) {
				FormBorderStyle = FormBorderStyle.None;
				WindowState = FormWindowState.Maximized;
			}
			KeyDown += (sender, e) => Input.PressKey((int)e.KeyCode);
			KeyUp += (sender, e) => Input.ReleaseKey((int)e.KeyCode);
			timer.Tick += (sender, e) => { game.Step(); Invalidate(); };
			timer.Start();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			game.Render(e.Graphics);
		}
	}
}
