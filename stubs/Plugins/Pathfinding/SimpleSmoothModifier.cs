// Stand-in for the A* Pathfinding Project's SimpleSmoothModifier: smooths the corners of a found path.
using System.Collections.Generic;
using UnityEngine;

namespace Pathfinding
{
	public class SimpleSmoothModifier : MonoBehaviour
	{
		const int subdivisions = 1;
		const int iterations = 2;
		const float strength = 0.5f;

		/// <summary>Splits each segment, then pulls every inner point toward the middle of its neighbours; the ends stay.</summary>
		internal void Apply(Path p)
		{
			List<Vector3> pts = p.vectorPath;
			if (pts == null || pts.Count < 3)
			{
				return;
			}
			for (int s = 0; s < subdivisions; s++)
			{
				List<Vector3> split = new List<Vector3>(pts.Count * 2);
				for (int i = 0; i < pts.Count - 1; i++)
				{
					split.Add(pts[i]);
					split.Add((pts[i] + pts[i + 1]) * 0.5f);
				}
				split.Add(pts[pts.Count - 1]);
				pts = split;
			}
			for (int it = 0; it < iterations; it++)
			{
				List<Vector3> next = new List<Vector3>(pts);
				for (int i = 1; i < pts.Count - 1; i++)
				{
					Vector3 mid = (pts[i - 1] + pts[i + 1]) * 0.5f;
					next[i] = Vector3.Lerp(pts[i], mid, strength);
				}
				pts = next;
			}
			p.vectorPath = pts;
		}
	}
}
