// Stand-in for the A* Pathfinding Project's Path: one search from a start point to an end point and its result.
using System.Collections.Generic;
using UnityEngine;

namespace Pathfinding
{
	public class Path
	{
		public readonly Vector3 startPoint;
		public readonly Vector3 endPoint;
		public readonly int traversableTags;
		internal OnPathDelegate callback;
		internal Seeker seeker;

		/// <summary>The nodes passed through, start to end.</summary>
		public List<GraphNode> path;
		/// <summary>The points to walk through: the start point, the node centres between, the end point.</summary>
		public List<Vector3> vectorPath;
		public bool error;
		public string errorLog = string.Empty;

		internal Path(Vector3 start, Vector3 end, int traversableTags, OnPathDelegate callback)
		{
			startPoint = start;
			endPoint = end;
			this.traversableTags = traversableTags;
			this.callback = callback;
		}

		internal void Fail(string message)
		{
			error = true;
			errorLog = message;
			path = new List<GraphNode>();
			vectorPath = new List<Vector3>();
			Complete();
		}

		internal void Succeed(List<GraphNode> nodes, float nodeSize)
		{
			path = nodes;
			vectorPath = new List<Vector3>(nodes.Count);
			float z = startPoint.z;
			foreach (GraphNode n in nodes)
			{
				vectorPath.Add(new Vector3(n.position.x, n.position.y, z));
			}
			// The exact start point replaces the first node's centre; so does the end point when it
			// lies within its node (an end point inside an obstacle keeps the nearest node's centre).
			vectorPath[0] = startPoint;
			Vector3 last = nodes[nodes.Count - 1].position;
			if (Mathf.Abs(endPoint.x - last.x) <= nodeSize * 0.5f && Mathf.Abs(endPoint.y - last.y) <= nodeSize * 0.5f)
			{
				if (vectorPath.Count == 1)
				{
					vectorPath.Add(new Vector3(endPoint.x, endPoint.y, z));
				}
				else
				{
					vectorPath[vectorPath.Count - 1] = new Vector3(endPoint.x, endPoint.y, z);
				}
			}
			Complete();
		}

		void Complete()
		{
			if (seeker != null)
			{
				seeker.OnPathComplete(this);
			}
			else if (callback != null)
			{
				callback(this);
			}
		}
	}
}
