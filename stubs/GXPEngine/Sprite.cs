// A plain stand-in for the GXPEngine engine: sprites, sprite sheets and canvases drawn with System.Drawing.
using System.Collections.Generic;
using System.Drawing;

namespace GXPEngine
{
	public class Sprite : GameObject
	{
		static Dictionary<string, Bitmap> loaded = new Dictionary<string, Bitmap>();

		internal Bitmap bitmap;
		protected RectangleF frameRect;
		float originX, originY;
		bool mirrorX, mirrorY;

		public Sprite(string file) : this(Load(file))
		{
		}

		protected Sprite(Bitmap bitmap)
		{
			this.bitmap = bitmap;
			frameRect = new RectangleF(0, 0, bitmap.Width, bitmap.Height);
		}

		static Bitmap Load(string file)
		{
			Bitmap bitmap;
			if (!loaded.TryGetValue(file, out bitmap)) {
				bitmap = new Bitmap(file);
				loaded[file] = bitmap;
			}
			return bitmap;
		}

		public int width { get { return (int)frameRect.Width; } }

		public int height { get { return (int)frameRect.Height; } }

		public void SetOrigin(float x, float y)
		{
			originX = x;
			originY = y;
		}

		public void Mirror(bool mirrorX, bool mirrorY)
		{
			this.mirrorX = mirrorX;
			this.mirrorY = mirrorY;
		}

		internal override void RenderSelf(Graphics g)
		{
			var state = g.Save();
			g.ScaleTransform(mirrorX ? -1 : 1, mirrorY ? -1 : 1);
			RectangleF place = new RectangleF(mirrorX ? originX - width : -originX, mirrorY ? originY - height : -originY, width, height);
			g.DrawImage(bitmap, place, frameRect, GraphicsUnit.Pixel);
			g.Restore(state);
		}
	}

	// A sprite sheet of cols x rows frames; frames -1 means all of them.
	public class AnimSprite : Sprite
	{
		int cols;
		int frames;

		public AnimSprite(string file, int cols, int rows, int frames) : base(file)
		{
			this.cols = cols;
			this.frames = frames < 0 ? cols * rows : frames;
			frameRect = new RectangleF(0, 0, bitmap.Width / cols, bitmap.Height / rows);
			SetFrame(0);
		}

		// A frame past the last wraps round.
		public void SetFrame(int frame)
		{
			frame = (frame % frames + frames) % frames;
			frameRect.X = frame % cols * frameRect.Width;
			frameRect.Y = frame / cols * frameRect.Height;
		}
	}

	// A bitmap of its own to draw on; graphics and _graphics are the same Graphics.
	public class Canvas : Sprite
	{
		protected Graphics _graphics;

		public Canvas(int width, int height) : base(new Bitmap(width, height))
		{
			_graphics = Graphics.FromImage(bitmap);
		}

		public Graphics graphics { get { return _graphics; } }
	}

	// A canvas that shows its text in its text colour.
	public class TextField : Canvas
	{
		static Font font = new Font(FontFamily.GenericSansSerif, 24);

		string _text = "";
		Color _textColor = Color.White;

		public TextField(int width, int height) : base(width, height)
		{
		}

		public string text {
			get { return _text; }
			set { _text = value; Draw(); }
		}

		public Color textColor {
			get { return _textColor; }
			set { _textColor = value; Draw(); }
		}

		void Draw()
		{
			graphics.Clear(Color.Transparent);
			using (Brush brush = new SolidBrush(_textColor)) graphics.DrawString(_text, font, brush, 0, 0);
		}
	}
}
