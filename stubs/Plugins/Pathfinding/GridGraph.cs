// Stand-in for the A* Pathfinding Project's graphs: one grid graph of square nodes with walkability, tag and penalty.
using System.Collections.Generic;
using UnityEngine;

namespace Pathfinding
{
	public class NavGraph
	{
	}

	public class GraphNode
	{
		public readonly int x;
		public readonly int y;
		public readonly Vector3 position;
		public bool Walkable;
		public uint Tag;
		public uint Penalty;

		internal GraphNode(int x, int y, Vector3 position)
		{
			this.x = x;
			this.y = y;
			this.position = position;
			Walkable = true;
		}
	}

	/// <summary>
	/// A grid laid on the XY plane from origin (its lower-left corner), width x depth nodes of nodeSize.
	/// A node is unwalkable while an obstacle collider covers its centre: an enabled, non-trigger collider
	/// of an active object on a layer in collisionMask whose tag is obstacleTag (the level's walls).
	/// </summary>
	public class GridGraph : NavGraph
	{
		public Vector3 origin = Vector3.zero;
		public int width = 256;
		public int depth = 256;
		public float nodeSize = 0.32f;
		// Layer 1 is where the game moves a wall it knocks down, off the collision layers.
		public int collisionMask = ~(1 << 1);
		public string obstacleTag = "Wall";

		internal GraphNode[,] nodes;

		public bool scanned
		{
			get { return nodes != null; }
		}

		internal void Scan()
		{
			nodes = new GraphNode[width, depth];
			for (int x = 0; x < width; x++)
			{
				for (int y = 0; y < depth; y++)
				{
					nodes[x, y] = new GraphNode(x, y, NodeCenter(x, y));
				}
			}
			UpdatePhysics(new Bounds(origin + new Vector3(width * nodeSize, depth * nodeSize, 0f) * 0.5f, new Vector3(width * nodeSize, depth * nodeSize, 0f)));
		}

		Vector3 NodeCenter(int x, int y)
		{
			return new Vector3(origin.x + (x + 0.5f) * nodeSize, origin.y + (y + 0.5f) * nodeSize, origin.z);
		}

		bool IsObstacle(Collider2D c)
		{
			if (c == null || !c.enabled || c.isTrigger)
			{
				return false;
			}
			GameObject go = c.gameObject;
			if (go == null || !go.activeInHierarchy || ((collisionMask >> go.layer) & 1) == 0)
			{
				return false;
			}
			return obstacleTag == null || c.CompareTag(obstacleTag);
		}

		/// <summary>The node range whose centres lie inside the XY rectangle of the bounds (empty range if none).</summary>
		internal void NodeRange(Bounds b, out int x0, out int y0, out int x1, out int y1)
		{
			x0 = Mathf.Max(0, Mathf.CeilToInt((b.min.x - origin.x) / nodeSize - 0.5f));
			y0 = Mathf.Max(0, Mathf.CeilToInt((b.min.y - origin.y) / nodeSize - 0.5f));
			x1 = Mathf.Min(width - 1, Mathf.FloorToInt((b.max.x - origin.x) / nodeSize - 0.5f));
			y1 = Mathf.Min(depth - 1, Mathf.FloorToInt((b.max.y - origin.y) / nodeSize - 0.5f));
		}

		/// <summary>Rechecks the walkability of the nodes inside the bounds against the obstacle colliders.</summary>
		internal void UpdatePhysics(Bounds area)
		{
			int x0, y0, x1, y1;
			NodeRange(area, out x0, out y0, out x1, out y1);
			for (int x = x0; x <= x1; x++)
			{
				for (int y = y0; y <= y1; y++)
				{
					nodes[x, y].Walkable = true;
				}
			}
			Object[] colliders = Object.FindObjectsOfType(typeof(Collider2D));
			foreach (Object o in colliders)
			{
				Collider2D c = o as Collider2D;
				if (!IsObstacle(c))
				{
					continue;
				}
				Bounds b = c.bounds;
				if (!b.Intersects(area))
				{
					continue;
				}
				int cx0, cy0, cx1, cy1;
				NodeRange(b, out cx0, out cy0, out cx1, out cy1);
				cx0 = Mathf.Max(cx0, x0);
				cy0 = Mathf.Max(cy0, y0);
				cx1 = Mathf.Min(cx1, x1);
				cy1 = Mathf.Min(cy1, y1);
				for (int x = cx0; x <= cx1; x++)
				{
					for (int y = cy0; y <= cy1; y++)
					{
						nodes[x, y].Walkable = false;
					}
				}
			}
		}

		internal bool Traversable(GraphNode n, int traversableTags)
		{
			return n.Walkable && ((traversableTags >> (int)n.Tag) & 1) != 0;
		}

		/// <summary>The traversable node nearest to the point, or null when there is none.</summary>
		internal GraphNode GetNearest(Vector3 p, int traversableTags)
		{
			int cx = Mathf.Clamp(Mathf.FloorToInt((p.x - origin.x) / nodeSize), 0, width - 1);
			int cy = Mathf.Clamp(Mathf.FloorToInt((p.y - origin.y) / nodeSize), 0, depth - 1);
			int maxRing = Mathf.Max(width, depth);
			GraphNode best = null;
			float bestDist = float.MaxValue;
			for (int r = 0; r < maxRing; r++)
			{
				for (int x = cx - r; x <= cx + r; x++)
				{
					for (int y = cy - r; y <= cy + r; y++)
					{
						if (Mathf.Max(Mathf.Abs(x - cx), Mathf.Abs(y - cy)) != r || x < 0 || y < 0 || x >= width || y >= depth)
						{
							continue;
						}
						GraphNode n = nodes[x, y];
						if (!Traversable(n, traversableTags))
						{
							continue;
						}
						float d = (new Vector2(n.position.x, n.position.y) - new Vector2(p.x, p.y)).sqrMagnitude;
						if (d < bestDist)
						{
							bestDist = d;
							best = n;
						}
					}
				}
				// A node found in ring r can only be beaten by one in the next ring.
				if (best != null && r * nodeSize > Mathf.Sqrt(bestDist) + nodeSize)
				{
					break;
				}
			}
			return best;
		}

		static readonly int[] dx = { 1, -1, 0, 0, 1, 1, -1, -1 };
		static readonly int[] dy = { 0, 0, 1, -1, 1, -1, 1, -1 };

		/// <summary>
		/// A* over the 8-connected grid: a step costs its length in thousandths of a node plus the penalty of
		/// the node entered; diagonal steps may not cut the corner of an untraversable node.
		/// </summary>
		internal List<GraphNode> Search(GraphNode start, GraphNode goal, int traversableTags)
		{
			const int straight = 1000;
			const int diagonal = 1414;
			long[,] g = new long[width, depth];
			bool[,] closed = new bool[width, depth];
			GraphNode[,] parent = new GraphNode[width, depth];
			for (int x = 0; x < width; x++)
			{
				for (int y = 0; y < depth; y++)
				{
					g[x, y] = long.MaxValue;
				}
			}
			PriorityQueue<GraphNode, long> open = new PriorityQueue<GraphNode, long>();
			g[start.x, start.y] = 0;
			open.Enqueue(start, Heuristic(start, goal));
			while (open.Count > 0)
			{
				GraphNode cur = open.Dequeue();
				if (closed[cur.x, cur.y])
				{
					continue;
				}
				closed[cur.x, cur.y] = true;
				if (cur == goal)
				{
					List<GraphNode> result = new List<GraphNode>();
					for (GraphNode n = goal; n != null; n = parent[n.x, n.y])
					{
						result.Add(n);
					}
					result.Reverse();
					return result;
				}
				for (int i = 0; i < 8; i++)
				{
					int nx = cur.x + dx[i];
					int ny = cur.y + dy[i];
					if (nx < 0 || ny < 0 || nx >= width || ny >= depth || closed[nx, ny])
					{
						continue;
					}
					GraphNode next = nodes[nx, ny];
					if (!Traversable(next, traversableTags))
					{
						continue;
					}
					if (i >= 4 && (!Traversable(nodes[nx, cur.y], traversableTags) || !Traversable(nodes[cur.x, ny], traversableTags)))
					{
						continue;
					}
					long cost = g[cur.x, cur.y] + (i < 4 ? straight : diagonal) + next.Penalty;
					if (cost < g[nx, ny])
					{
						g[nx, ny] = cost;
						parent[nx, ny] = cur;
						open.Enqueue(next, cost + Heuristic(next, goal));
					}
				}
			}
			return null;
		}

		static long Heuristic(GraphNode a, GraphNode b)
		{
			int ddx = Mathf.Abs(a.x - b.x);
			int ddy = Mathf.Abs(a.y - b.y);
			return 1000L * Mathf.Max(ddx, ddy) + 414L * Mathf.Min(ddx, ddy);
		}
	}
}
