// Stand-in for the A* Pathfinding Project's AstarPath: holds the grid graph, applies graph updates and answers path requests.
using System.Collections.Generic;
using UnityEngine;
using Pathfinding;

/// <summary>
/// The scene's pathfinding object. The host sets gridGraph (origin, size, node size, obstacle layers/tag)
/// before Scan. Graph updates (GraphUpdateScene.Apply) and path requests (Seeker.StartPath) are queued, as
/// the real one does, and carried out in this component's Update: the updates made in an earlier frame
/// first, then the paths, whose callbacks run there.
/// </summary>
public class AstarPath : MonoBehaviour
{
	public static AstarPath active;

	public GridGraph gridGraph = new GridGraph();

	struct QueuedUpdate
	{
		public Bounds bounds;
		public bool updatePhysics;
		public bool modifyTag;
		public uint setTag;
		public int penaltyDelta;
		public int frame;
	}

	readonly List<QueuedUpdate> updates = new List<QueuedUpdate>();
	readonly Queue<Path> paths = new Queue<Path>();

	void Awake()
	{
		active = this;
	}

	void OnDestroy()
	{
		if (active == this)
		{
			active = null;
		}
	}

	void Update()
	{
		FlushGraphUpdates();
		while (paths.Count > 0)
		{
			Calculate(paths.Dequeue());
		}
	}

	/// <summary>Builds the grid from the colliders present now, then applies every GraphUpdateScene in the scene.</summary>
	public void Scan(NavGraph[] graphsToScan)
	{
		active = this;
		updates.Clear();
		gridGraph.Scan();
		foreach (Object o in Object.FindObjectsOfType(typeof(GraphUpdateScene)))
		{
			GraphUpdateScene gus = (GraphUpdateScene)o;
			if (gus.applyOnScan)
			{
				ApplyNow(gus.GetBounds(), false, gus.modifyTag, (uint)gus.setTag, gus.penaltyDelta);
			}
		}
	}

	internal void QueueGraphUpdate(Bounds bounds, bool updatePhysics, bool modifyTag, int setTag, int penaltyDelta)
	{
		QueuedUpdate u = new QueuedUpdate();
		u.bounds = bounds;
		u.updatePhysics = updatePhysics;
		u.modifyTag = modifyTag;
		u.setTag = (uint)setTag;
		u.penaltyDelta = penaltyDelta;
		u.frame = Time.frameCount;
		updates.Add(u);
	}

	/// <summary>Carries out the graph updates queued before this frame.</summary>
	public void FlushGraphUpdates()
	{
		if (!gridGraph.scanned)
		{
			return;
		}
		int frame = Time.frameCount;
		int done = 0;
		while (done < updates.Count && updates[done].frame < frame)
		{
			QueuedUpdate u = updates[done];
			ApplyNow(u.bounds, u.updatePhysics, u.modifyTag, u.setTag, u.penaltyDelta);
			done++;
		}
		updates.RemoveRange(0, done);
	}

	// The penalty given is the area's penalty over the base (0): applying again with 0 clears it.
	void ApplyNow(Bounds bounds, bool updatePhysics, bool modifyTag, uint setTag, int penaltyDelta)
	{
		if (updatePhysics)
		{
			gridGraph.UpdatePhysics(bounds);
		}
		int x0, y0, x1, y1;
		gridGraph.NodeRange(bounds, out x0, out y0, out x1, out y1);
		for (int x = x0; x <= x1; x++)
		{
			for (int y = y0; y <= y1; y++)
			{
				GraphNode n = gridGraph.nodes[x, y];
				if (modifyTag)
				{
					n.Tag = setTag;
				}
				n.Penalty = (uint)Mathf.Max(0, penaltyDelta);
			}
		}
	}

	internal void QueuePath(Path p)
	{
		paths.Enqueue(p);
	}

	internal void Calculate(Path p)
	{
		if (!gridGraph.scanned)
		{
			p.Fail("No graph has been scanned");
			return;
		}
		GraphNode start = gridGraph.GetNearest(p.startPoint, p.traversableTags);
		GraphNode end = gridGraph.GetNearest(p.endPoint, p.traversableTags);
		if (start == null || end == null)
		{
			p.Fail("No traversable node near the start or end point");
			return;
		}
		List<GraphNode> nodes = gridGraph.Search(start, end, p.traversableTags);
		if (nodes == null)
		{
			p.Fail("Searched all reachable nodes, but could not find target");
			return;
		}
		p.Succeed(nodes, gridGraph.nodeSize);
	}
}
