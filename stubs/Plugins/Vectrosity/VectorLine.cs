// Stand-in for Vectrosity (line drawing): a line keeps its points, texture, width, colour, material and canvas;
// nothing is shown.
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

		// Nothing is drawn here.
		public void Draw()
		{
		}
	}
}
