// Stand-in for the A* Pathfinding Project's GraphUpdateScene: changes the grid nodes under its object (tag, penalty, walkability).
using UnityEngine;

namespace Pathfinding
{
	/// <summary>
	/// Apply queues an update of the nodes whose centres lie in GetBounds(): with updatePhysics their
	/// walkability is checked again against the obstacle colliders, with modifyTag they take setTag, and
	/// their penalty becomes penaltyDelta. AstarPath.Scan applies every one with applyOnScan.
	/// </summary>
	public class GraphUpdateScene : MonoBehaviour
	{
		public int setTag;
		public bool modifyTag;
		public int penaltyDelta;
		public bool updatePhysics = true;
		public bool applyOnScan = true;

		public void Apply()
		{
			if (AstarPath.active == null)
			{
				return;
			}
			AstarPath.active.QueueGraphUpdate(GetBounds(), updatePhysics, modifyTag, setTag, penaltyDelta);
		}

		/// <summary>The bounds of the object's collider, else of its renderer, else empty bounds at its position.</summary>
		public Bounds GetBounds()
		{
			Collider2D c = GetComponent<Collider2D>();
			if (c != null)
			{
				return c.bounds;
			}
			Renderer r = GetComponent<Renderer>();
			if (r != null)
			{
				return r.bounds;
			}
			return new Bounds(transform.position, Vector3.zero);
		}
	}

	/// <summary>A tag bit mask (bit n: tag n).</summary>
	public struct TagMask
	{
		public int tagsChange;
	}
}
