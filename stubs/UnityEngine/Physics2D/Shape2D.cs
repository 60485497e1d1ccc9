// Part of the stand-in for UnityEngine's 2D physics: a collider's shape in world space and the geometry
// (point tests, overlaps, separation, ray casts) the queries and contacts are answered from.
using System;

namespace UnityEngine
{
	internal sealed class Shape2D
	{
		public bool isCircle;
		public Vector2 center;
		public float radius;
		// Convex polygon, counter-clockwise, with the outward normal of each edge (edge i runs from v[i] to v[i+1]).
		public Vector2[] verts = new Vector2[4];
		public Vector2[] normals = new Vector2[4];
		public int count;
		public Vector2 min;
		public Vector2 max;

		public void SetCircle(Vector2 c, float r)
		{
			isCircle = true;
			center = c;
			radius = Math.Abs(r);
			count = 0;
			min = new Vector2(c.x - radius, c.y - radius);
			max = new Vector2(c.x + radius, c.y + radius);
		}

		// A box of half sizes hx, hy around c, turned by the angle (radians).
		public void SetBox(Vector2 c, float hx, float hy, float angle)
		{
			isCircle = false;
			center = c;
			radius = 0f;
			count = 4;
			hx = Math.Abs(hx);
			hy = Math.Abs(hy);
			float cos = (float)Math.Cos(angle), sin = (float)Math.Sin(angle);
			Vector2 ax = new Vector2(cos * hx, sin * hx);
			Vector2 ay = new Vector2(-sin * hy, cos * hy);
			verts[0] = c - ax - ay;
			verts[1] = c + ax - ay;
			verts[2] = c + ax + ay;
			verts[3] = c - ax + ay;
			normals[0] = new Vector2(sin, -cos);
			normals[1] = new Vector2(cos, sin);
			normals[2] = new Vector2(-sin, cos);
			normals[3] = new Vector2(-cos, -sin);
			min = verts[0];
			max = verts[0];
			for (int i = 1; i < 4; i++)
			{
				min = new Vector2(Math.Min(min.x, verts[i].x), Math.Min(min.y, verts[i].y));
				max = new Vector2(Math.Max(max.x, verts[i].x), Math.Max(max.y, verts[i].y));
			}
		}

		public bool ContainsPoint(Vector2 p)
		{
			if (p.x < min.x || p.x > max.x || p.y < min.y || p.y > max.y)
				return false;
			if (isCircle)
				return (p - center).sqrMagnitude <= radius * radius;
			for (int i = 0; i < count; i++)
				if (Vector2.Dot(normals[i], p - verts[i]) > 0f)
					return false;
			return true;
		}

		// Signed distance from the point to the polygon's boundary (negative inside) and the closest boundary point.
		private float PolygonDistance(Vector2 p, out Vector2 closest, out Vector2 normal)
		{
			float best = float.NegativeInfinity;
			int bestEdge = 0;
			for (int i = 0; i < count; i++)
			{
				float s = Vector2.Dot(normals[i], p - verts[i]);
				if (s > best) { best = s; bestEdge = i; }
			}
			if (best <= 0f)
			{
				closest = p - normals[bestEdge] * best;
				normal = normals[bestEdge];
				return best;
			}
			float bestSq = float.PositiveInfinity;
			closest = p;
			for (int i = 0; i < count; i++)
			{
				Vector2 a = verts[i], b = verts[(i + 1) % count];
				Vector2 e = b - a;
				float t = Mathf.Clamp01(Vector2.Dot(p - a, e) / Math.Max(e.sqrMagnitude, 1E-12f));
				Vector2 q = a + e * t;
				float d = (p - q).sqrMagnitude;
				if (d < bestSq) { bestSq = d; closest = q; }
			}
			float dist = (float)Math.Sqrt(bestSq);
			normal = dist > 1E-9f ? (p - closest) / dist : normals[bestEdge];
			return dist;
		}

		// Signed separation between two shapes: negative when they overlap (the depth), positive when apart.
		// The normal points from a towards b.
		public static float Separation(Shape2D a, Shape2D b, out Vector2 normal)
		{
			if (a.isCircle && b.isCircle)
			{
				Vector2 d = b.center - a.center;
				float m = d.magnitude;
				normal = m > 1E-9f ? d / m : Vector2.up;
				return m - a.radius - b.radius;
			}
			if (a.isCircle)
				return CirclePolygon(a.center, a.radius, b, out normal);
			if (b.isCircle)
			{
				float s = CirclePolygon(b.center, b.radius, a, out normal);
				normal = -normal;
				return s;
			}
			float best = float.NegativeInfinity;
			normal = Vector2.up;
			for (int i = 0; i < a.count; i++)
			{
				float s = float.PositiveInfinity;
				for (int j = 0; j < b.count; j++)
					s = Math.Min(s, Vector2.Dot(a.normals[i], b.verts[j] - a.verts[i]));
				if (s > best) { best = s; normal = a.normals[i]; }
			}
			for (int i = 0; i < b.count; i++)
			{
				float s = float.PositiveInfinity;
				for (int j = 0; j < a.count; j++)
					s = Math.Min(s, Vector2.Dot(b.normals[i], a.verts[j] - b.verts[i]));
				if (s > best) { best = s; normal = -b.normals[i]; }
			}
			return best;
		}

		// Circle (first) against polygon; the normal points from the circle towards the polygon.
		private static float CirclePolygon(Vector2 c, float r, Shape2D poly, out Vector2 normal)
		{
			Vector2 closest, outward;
			float d = poly.PolygonDistance(c, out closest, out outward);
			normal = -outward;
			return d - r;
		}

		public bool OverlapsCircle(Vector2 c, float r)
		{
			if (c.x + r < min.x || c.x - r > max.x || c.y + r < min.y || c.y - r > max.y)
				return false;
			if (isCircle)
				return (c - center).sqrMagnitude <= (r + radius) * (r + radius);
			Vector2 closest, outward;
			return PolygonDistance(c, out closest, out outward) <= r;
		}

		// Ray from the origin along the unit direction; a ray starting inside hits at distance 0.
		public bool Raycast(Vector2 origin, Vector2 dir, float maxDistance, out float distance, out Vector2 normal)
		{
			distance = 0f;
			normal = -dir;
			if (isCircle)
			{
				Vector2 m = origin - center;
				float c = m.sqrMagnitude - radius * radius;
				if (c <= 0f)
					return true;
				float b = Vector2.Dot(m, dir);
				if (b > 0f)
					return false;
				float disc = b * b - c;
				if (disc < 0f)
					return false;
				float t = -b - (float)Math.Sqrt(disc);
				if (t > maxDistance)
					return false;
				distance = Math.Max(t, 0f);
				normal = ((origin + dir * distance) - center).normalized;
				return true;
			}
			float tEnter = float.NegativeInfinity, tLeave = float.PositiveInfinity;
			int enterEdge = -1;
			for (int i = 0; i < count; i++)
			{
				float num = Vector2.Dot(normals[i], verts[i] - origin);
				float den = Vector2.Dot(normals[i], dir);
				if (Math.Abs(den) < 1E-12f)
				{
					if (num < 0f)
						return false;
					continue;
				}
				float t = num / den;
				if (den < 0f)
				{
					if (t > tEnter) { tEnter = t; enterEdge = i; }
				}
				else if (t < tLeave)
				{
					tLeave = t;
				}
				if (tEnter > tLeave)
					return false;
			}
			if (enterEdge < 0 || tEnter <= 0f)
				return tLeave >= 0f;
			if (tEnter > maxDistance)
				return false;
			distance = tEnter;
			normal = normals[enterEdge];
			return true;
		}
	}
}
