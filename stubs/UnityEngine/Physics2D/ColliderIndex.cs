// Part of the stand-in for UnityEngine's 2D physics: the index of the enabled colliders on running objects,
// bucketed by the grid cells their bounds cover, so that a query looks only at the colliders near it.
// Colliders moving with a body are brought up to date before every query; the others when a query comes
// near them and at every fixed step.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	internal static class ColliderIndex
	{
		private const float CellSize = 1.28f;
		// A collider covering more cells than this is kept apart and looked at by every query.
		private const int MaxCellsPerCollider = 64;
		// A query covering more cells than this looks at every collider.
		private const int MaxCellsPerQuery = 1024;

		private static readonly Dictionary<long, List<Collider2D>> s_cells = new Dictionary<long, List<Collider2D>>();
		private static readonly List<Collider2D> s_huge = new List<Collider2D>();
		private static readonly List<Collider2D> s_withBody = new List<Collider2D>();
		private static int s_stamp;

		// Every registered collider, in a fixed order.
		internal static readonly List<Collider2D> s_all = new List<Collider2D>();

		internal static void Add(Collider2D c)
		{
			if (c.m_registered)
				return;
			c.m_registered = true;
			c.m_allIndex = s_all.Count;
			s_all.Add(c);
			Place(c);
			UpdateBodyList(c);
		}

		internal static void Remove(Collider2D c)
		{
			if (!c.m_registered)
				return;
			c.m_registered = false;
			Unplace(c);
			int last = s_all.Count - 1;
			Collider2D moved = s_all[last];
			s_all[c.m_allIndex] = moved;
			moved.m_allIndex = c.m_allIndex;
			s_all.RemoveAt(last);
			if (c.m_inBodyList)
			{
				c.m_inBodyList = false;
				s_withBody.Remove(c);
			}
		}

		private static long Key(int x, int y)
		{
			return ((long)x << 32) ^ (uint)y;
		}

		private static int CellOf(float v)
		{
			double d = Math.Floor(v / CellSize);
			if (d < int.MinValue / 2) return int.MinValue / 2;
			if (d > int.MaxValue / 2) return int.MaxValue / 2;
			return (int)d;
		}

		private static void Place(Collider2D c)
		{
			Shape2D s = c.GetShape();
			c.m_cx0 = CellOf(s.min.x);
			c.m_cy0 = CellOf(s.min.y);
			c.m_cx1 = CellOf(s.max.x);
			c.m_cy1 = CellOf(s.max.y);
			c.m_placed = true;
			if ((long)(c.m_cx1 - c.m_cx0 + 1) * (c.m_cy1 - c.m_cy0 + 1) > MaxCellsPerCollider)
			{
				c.m_huge = true;
				s_huge.Add(c);
				return;
			}
			c.m_huge = false;
			for (int x = c.m_cx0; x <= c.m_cx1; x++)
			{
				for (int y = c.m_cy0; y <= c.m_cy1; y++)
				{
					List<Collider2D> list;
					if (!s_cells.TryGetValue(Key(x, y), out list))
						s_cells[Key(x, y)] = list = new List<Collider2D>();
					list.Add(c);
				}
			}
		}

		private static void Unplace(Collider2D c)
		{
			if (!c.m_placed)
				return;
			c.m_placed = false;
			if (c.m_huge)
			{
				s_huge.Remove(c);
				return;
			}
			for (int x = c.m_cx0; x <= c.m_cx1; x++)
			{
				for (int y = c.m_cy0; y <= c.m_cy1; y++)
				{
					List<Collider2D> list;
					if (s_cells.TryGetValue(Key(x, y), out list))
					{
						list.Remove(c);
						if (list.Count == 0)
							s_cells.Remove(Key(x, y));
					}
				}
			}
		}

		private static void UpdateBodyList(Collider2D c)
		{
			bool hasBody = !ReferenceEquals(c.Body, null);
			if (hasBody == c.m_inBodyList)
				return;
			c.m_inBodyList = hasBody;
			if (hasBody)
				s_withBody.Add(c);
			else
				s_withBody.Remove(c);
		}

		// Brings the collider's shape and cells up to date.
		internal static void Sync(Collider2D c)
		{
			if (!c.m_registered)
				return;
			int version = c.m_shapeVersion;
			Shape2D s = c.GetShape();
			if (version != c.m_shapeVersion)
			{
				if (CellOf(s.min.x) != c.m_cx0 || CellOf(s.min.y) != c.m_cy0 || CellOf(s.max.x) != c.m_cx1 || CellOf(s.max.y) != c.m_cy1)
				{
					Unplace(c);
					Place(c);
				}
			}
			UpdateBodyList(c);
		}

		// Brings every collider up to date (each fixed step).
		internal static void SyncAll()
		{
			for (int i = 0; i < s_all.Count; i++)
				Sync(s_all[i]);
		}

		private static void SyncBodies()
		{
			for (int i = s_withBody.Count - 1; i >= 0; i--)
				if (i < s_withBody.Count)
					Sync(s_withBody[i]);
		}

		// The colliders moving with a body (a copy).
		internal static List<Collider2D> WithBody()
		{
			return new List<Collider2D>(s_withBody);
		}

		// The colliders whose bounds may meet the box (up to date), each once.
		internal static List<Collider2D> Near(Vector2 min, Vector2 max)
		{
			return Near(min, max, false, Vector2.zero, Vector2.zero);
		}

		// The colliders whose bounds may meet the line from start to end (up to date), each once.
		internal static List<Collider2D> NearLine(Vector2 start, Vector2 end)
		{
			Vector2 min = new Vector2(Math.Min(start.x, end.x), Math.Min(start.y, end.y));
			Vector2 max = new Vector2(Math.Max(start.x, end.x), Math.Max(start.y, end.y));
			return Near(min, max, true, start, end);
		}

		// Whether the line crosses the cell (slab test).
		private static bool LineMeetsCell(Vector2 start, Vector2 end, int x, int y)
		{
			float lo = 0f, hi = 1f;
			Vector2 d = end - start;
			for (int axis = 0; axis < 2; axis++)
			{
				float s = axis == 0 ? start.x : start.y;
				float dv = axis == 0 ? d.x : d.y;
				float c0 = (axis == 0 ? x : y) * CellSize, c1 = c0 + CellSize;
				if (Math.Abs(dv) < 1E-12f)
				{
					if (s < c0 || s > c1)
						return false;
					continue;
				}
				float t0 = (c0 - s) / dv, t1 = (c1 - s) / dv;
				if (t0 > t1) { float t = t0; t0 = t1; t1 = t; }
				lo = Math.Max(lo, t0);
				hi = Math.Min(hi, t1);
				if (lo > hi)
					return false;
			}
			return true;
		}

		private static List<Collider2D> Near(Vector2 min, Vector2 max, bool line, Vector2 start, Vector2 end)
		{
			SyncBodies();
			List<Collider2D> result = new List<Collider2D>();
			int x0 = CellOf(min.x), y0 = CellOf(min.y), x1 = CellOf(max.x), y1 = CellOf(max.y);
			if ((long)(x1 - x0 + 1) * (y1 - y0 + 1) > MaxCellsPerQuery)
			{
				SyncAll();
				result.AddRange(s_all);
				return result;
			}
			int stamp = ++s_stamp;
			foreach (Collider2D c in s_huge)
			{
				c.m_queryStamp = stamp;
				result.Add(c);
			}
			for (int x = x0; x <= x1; x++)
			{
				for (int y = y0; y <= y1; y++)
				{
					List<Collider2D> list;
					if (!s_cells.TryGetValue(Key(x, y), out list))
						continue;
					if (line && !LineMeetsCell(start, end, x, y))
						continue;
					for (int i = 0; i < list.Count; i++)
					{
						Collider2D c = list[i];
						if (c.m_queryStamp == stamp)
							continue;
						c.m_queryStamp = stamp;
						result.Add(c);
					}
				}
			}
			foreach (Collider2D c in result)
				Sync(c);
			return result;
		}
	}
}
