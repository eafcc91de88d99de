// A plain stand-in for the GXPEngine engine: the scene tree that the game's objects hang in.
using System.Collections.Generic;
using System.Drawing;

namespace GXPEngine
{
	public class GameObject
	{
		public float x;
		public float y;
		public float scale = 1;

		List<GameObject> children = new List<GameObject>();

		public GameObject parent { get; private set; }

		internal bool destroyed { get; private set; }

		internal IList<GameObject> Children { get { return children; } }

		// Moves the child from its old parent and puts it last, so it is drawn over its siblings.
		public void AddChild(GameObject child)
		{
			if (child.parent != null) child.parent.RemoveChild(child);
			children.Add(child);
			child.parent = this;
		}

		public void RemoveChild(GameObject child)
		{
			if (children.Remove(child)) child.parent = null;
		}

		public virtual void Destroy()
		{
			if (destroyed) return;
			destroyed = true;
			if (parent != null) parent.RemoveChild(this);
			foreach (GameObject child in children.ToArray()) child.Destroy();
			OnDestroy();
		}

		protected virtual void OnDestroy()
		{
		}

		internal void Render(Graphics g)
		{
			var state = g.Save();
			g.TranslateTransform(x, y);
			g.ScaleTransform(scale, scale);
			RenderSelf(g);
			foreach (GameObject child in children) child.Render(g);
			g.Restore(state);
		}

		internal virtual void RenderSelf(Graphics g)
		{
		}
	}

	// A GameObject that draws nothing: it only groups and places its children.
	public class Pivot : GameObject
	{
	}
}
