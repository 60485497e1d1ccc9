// Stand-in for Vectrosity (line drawing): a line keeps its points, texture, width, colour, material and canvas;
// Draw records the points drawn; nothing is shown.
using System.Collections.Generic;
using UnityEngine;

namespace Vectrosity
{
	public class VectorLine
	{
		public string name;
		/// <summary>The line's points (the list given to the constructor, shared with the caller).</summary>
		public List<Vector2> points2;
		public Texture texture;
		public float lineWidth;
		public Color color = Color.white;
		public Material material;
		Canvas canvas;
		readonly List<Vector2> drawn = new List<Vector2>();

		public VectorLine(string name, List<Vector2> points, Texture texture, float width)
		{
			this.name = name;
			points2 = points;
			this.texture = texture;
			lineWidth = width;
		}

		public void SetCanvas(Canvas canvas)
		{
			this.canvas = canvas;
		}

		/// <summary>The canvas the line is drawn on.</summary>
		public Canvas rectCanvas
		{
			get { return canvas; }
		}

		/// <summary>The points as last drawn.</summary>
		public IList<Vector2> drawnPoints
		{
			get { return drawn.AsReadOnly(); }
		}

		public void Draw()
		{
			drawn.Clear();
			drawn.AddRange(points2);
		}
	}
}
