// Stand-in for the A* Pathfinding Project's Seeker: asks AstarPath for a path and calls back with it.
using UnityEngine;

namespace Pathfinding
{
	public delegate void OnPathDelegate(Path p);

	/// <summary>
	/// Requests paths for its object. Only the latest request counts: a path finishing after a newer
	/// one was started is dropped. Before the callback the path goes through the modifiers on the same
	/// object (SimpleSmoothModifier) that are enabled.
	/// </summary>
	public class Seeker : MonoBehaviour
	{
		/// <summary>Bit n set: nodes with tag n may be walked on.</summary>
		public int traversableTags = -1;
		public OnPathDelegate pathCallback;

		Path current;

		public Path StartPath(Vector3 start, Vector3 end, OnPathDelegate callback)
		{
			Path p = new Path(start, end, traversableTags, callback);
			p.seeker = this;
			current = p;
			if (AstarPath.active == null)
			{
				p.Fail("There is no AstarPath object in the scene");
			}
			else
			{
				AstarPath.active.QueuePath(p);
			}
			return p;
		}

		internal void OnPathComplete(Path p)
		{
			if (p != current || this == null)
			{
				return;
			}
			if (!p.error)
			{
				SimpleSmoothModifier smooth = GetComponent<SimpleSmoothModifier>();
				if (smooth != null && smooth.enabled)
				{
					smooth.Apply(p);
				}
			}
			OnPathDelegate cb = p.callback ?? pathCallback;
			if (cb != null)
			{
				cb(p);
			}
		}
	}
}
