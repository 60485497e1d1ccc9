// Stand-in for UnityEngine.Physics2D: queries answered from the shapes of the enabled colliders on running
// objects, and the fixed step (bodies moved by their velocity, pushed out of solid colliders, then the
// trigger and collision messages sent for the colliders that overlap). The layer collision settings of the
// project (which layers never meet) are given by the host from the scene data.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Physics2D
	{
		// Every layer but the one named Ignore Raycast (layer 2).
		private const int DefaultRaycastLayers = ~(1 << 2);

		// Solid colliders closer than this are in contact.
		private const float ContactOffset = 0.01f;

		private static readonly HashSet<long> s_ignoredPairs = new HashSet<long>();
		// Bit j of entry i: colliders on layers i and j never meet.
		private static readonly int[] s_ignoredLayers = new int[32];

		// ---- Queries ----

		private static bool InMask(Collider2D c, int layerMask)
		{
			return (layerMask & (1 << c.gameObject.layer)) != 0;
		}

		public static Collider2D[] OverlapPointAll(Vector2 point)
		{
			return OverlapPointAll(point, DefaultRaycastLayers);
		}

		private static Collider2D[] OverlapPointAll(Vector2 point, int layerMask)
		{
			List<Collider2D> list = new List<Collider2D>();
			foreach (Collider2D c in ColliderIndex.Near(point, point))
				if (InMask(c, layerMask) && c.GetShape().ContainsPoint(point) && c.IsSimulated)
					list.Add(c);
			return list.ToArray();
		}

		public static int OverlapPointNonAlloc(Vector2 point, Collider2D[] results)
		{
			return Fill(OverlapPointAll(point, DefaultRaycastLayers), results);
		}

		public static Collider2D[] OverlapCircleAll(Vector2 point, float radius)
		{
			return OverlapCircleAll(point, radius, DefaultRaycastLayers);
		}

		private static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask)
		{
			List<Collider2D> list = new List<Collider2D>();
			Vector2 r = new Vector2(radius, radius);
			foreach (Collider2D c in ColliderIndex.Near(point - r, point + r))
				if (InMask(c, layerMask) && c.GetShape().OverlapsCircle(point, radius) && c.IsSimulated)
					list.Add(c);
			return list.ToArray();
		}

		public static int OverlapCircleNonAlloc(Vector2 point, float radius, Collider2D[] results)
		{
			return Fill(OverlapCircleAll(point, radius, DefaultRaycastLayers), results);
		}

		private static int Fill<T>(T[] found, T[] results)
		{
			int n = Math.Min(found.Length, results.Length);
			Array.Copy(found, results, n);
			return n;
		}

		// Every collider the ray crosses within the distance, nearest first.
		public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance, int layerMask)
		{
			List<RaycastHit2D> hits = new List<RaycastHit2D>();
			Vector2 dir = direction.normalized;
			if (dir.sqrMagnitude == 0f)
				return hits.ToArray();
			if (distance < 0f)
				distance = 0f;
			Vector2 end = float.IsInfinity(distance) ? origin + dir * 1E+06f : origin + dir * distance;
			foreach (Collider2D c in ColliderIndex.NearLine(origin, end))
			{
				if (!InMask(c, layerMask))
					continue;
				float d;
				Vector2 normal;
				if (c.GetShape().Raycast(origin, dir, distance, out d, out normal) && c.IsSimulated)
					hits.Add(new RaycastHit2D(c, origin + dir * d, normal, d));
			}
			StableSortByDistance(hits);
			return hits.ToArray();
		}

		public static int RaycastNonAlloc(Vector2 origin, Vector2 direction, RaycastHit2D[] results, float distance, int layerMask)
		{
			return Fill(RaycastAll(origin, direction, distance, layerMask), results);
		}

		// The first collider on the line from start to end.
		public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask)
		{
			Vector2 d = end - start;
			float length = d.magnitude;
			RaycastHit2D[] hits = RaycastAll(start, length > 0f ? d : Vector2.right, length, layerMask);
			return hits.Length == 0 ? default(RaycastHit2D) : hits[0];
		}

		private static void StableSortByDistance(List<RaycastHit2D> hits)
		{
			for (int i = 1; i < hits.Count; i++)
			{
				RaycastHit2D h = hits[i];
				int j = i - 1;
				while (j >= 0 && hits[j].distance > h.distance)
				{
					hits[j + 1] = hits[j];
					j--;
				}
				hits[j + 1] = h;
			}
		}

		// ---- Ignored pairs ----

		private static long PairKey(Collider2D a, Collider2D b)
		{
			int x = a.GetInstanceID(), y = b.GetInstanceID();
			if (x > y) { int t = x; x = y; y = t; }
			return ((long)x << 32) ^ (uint)y;
		}

		public static void IgnoreCollision(Collider2D collider1, Collider2D collider2)
		{
			IgnoreCollision(collider1, collider2, true);
		}

		public static void IgnoreCollision(Collider2D collider1, Collider2D collider2, bool ignore)
		{
			if (collider1 == null || collider2 == null)
				return;
			if (ignore)
				s_ignoredPairs.Add(PairKey(collider1, collider2));
			else
				s_ignoredPairs.Remove(PairKey(collider1, collider2));
		}

		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
		{
			if (ignore)
			{
				s_ignoredLayers[layer1] |= 1 << layer2;
				s_ignoredLayers[layer2] |= 1 << layer1;
			}
			else
			{
				s_ignoredLayers[layer1] &= ~(1 << layer2);
				s_ignoredLayers[layer2] &= ~(1 << layer1);
			}
		}

		// ---- The fixed step ----

		private sealed class Contact
		{
			public Collider2D a;
			public Collider2D b;
			public bool trigger;
			public bool seen;
		}

		private static readonly Dictionary<long, Contact> s_contacts = new Dictionary<long, Contact>();

		// Called by the frame loop each fixed step.
		internal static void Step(float dt)
		{
			foreach (Rigidbody2D rb in Rigidbody2D.s_registry.ToArray())
				if (rb.m_registered && rb.simulated)
					rb.Integrate(dt);
			ColliderIndex.SyncAll();
			ResolvePenetrations();
			FindContacts();
		}

		// Candidate pairs: at least one collider on a body, both simulated, not both on the same body, not ignored
		// (as a pair or by their layers).
		private static List<KeyValuePair<Collider2D, Collider2D>> Pairs(bool solidOnly)
		{
			List<KeyValuePair<Collider2D, Collider2D>> pairs = new List<KeyValuePair<Collider2D, Collider2D>>();
			HashSet<long> done = new HashSet<long>();
			Vector2 margin = new Vector2(ContactOffset, ContactOffset);
			foreach (Collider2D a in ColliderIndex.WithBody())
			{
				if (!a.m_registered || (solidOnly && a.isTrigger) || !a.IsSimulated)
					continue;
				Rigidbody2D ra = a.Body;
				Shape2D sa = a.GetShape();
				foreach (Collider2D b in ColliderIndex.Near(sa.min - margin, sa.max + margin))
				{
					if (ReferenceEquals(a, b) || (solidOnly && b.isTrigger) || !b.IsSimulated)
						continue;
					if (ReferenceEquals(b.Body, ra) || (s_ignoredLayers[a.gameObject.layer] & (1 << b.gameObject.layer)) != 0)
						continue;
					long key = PairKey(a, b);
					if (s_ignoredPairs.Contains(key) || !done.Add(key))
						continue;
					pairs.Add(new KeyValuePair<Collider2D, Collider2D>(a, b));
				}
			}
			return pairs;
		}

		// Dynamic bodies are pushed out of the solid colliders they went into, and the speed at which they
		// close on each other is taken away (shared by their masses, as in a collision that does not bounce).
		// A body and the bodies of its object's children move together here, so they never push each other.
		private static void ResolvePenetrations()
		{
			foreach (KeyValuePair<Collider2D, Collider2D> p in Pairs(true))
			{
				Rigidbody2D ra = p.Key.Body, rb = p.Value.Body;
				if (ra != null && rb != null && (Inside(ra.transform, rb.transform) || Inside(rb.transform, ra.transform)))
					continue;
				float invA = ra != null && ra.IsDynamic ? 1f / ra.mass : 0f;
				float invB = rb != null && rb.IsDynamic ? 1f / rb.mass : 0f;
				float invSum = invA + invB;
				if (invSum <= 0f)
					continue;
				Vector2 normal;
				float sep = Shape2D.Separation(p.Key.GetShape(), p.Value.GetShape(), out normal);
				if (sep >= 0f)
					continue;
				float depth = -sep;
				if (invA > 0f)
					ra.Shift(-normal * (depth * invA / invSum));
				if (invB > 0f)
					rb.Shift(normal * (depth * invB / invSum));
				Vector2 va = ra != null ? ra.velocity : Vector2.zero;
				Vector2 vb = rb != null ? rb.velocity : Vector2.zero;
				float closing = Vector2.Dot(vb - va, normal);
				if (closing < 0f)
				{
					float j = -closing / invSum;
					if (invA > 0f)
						ra.velocity = va - normal * (j * invA);
					if (invB > 0f)
						rb.velocity = vb + normal * (j * invB);
				}
			}
		}

		private static bool Inside(Transform t, Transform ancestor)
		{
			for (; !ReferenceEquals(t, null); t = t.m_parent)
				if (ReferenceEquals(t, ancestor))
					return true;
			return false;
		}

		private static void FindContacts()
		{
			foreach (Contact c in s_contacts.Values)
				c.seen = false;

			List<Contact> entered = new List<Contact>();
			List<Contact> stayed = new List<Contact>();
			foreach (KeyValuePair<Collider2D, Collider2D> p in Pairs(false))
			{
				Collider2D a = p.Key, b = p.Value;
				Rigidbody2D ra = a.Body, rb = b.Body;
				bool trigger = a.isTrigger || b.isTrigger;
				// Solid contacts need a dynamic body; kinematic and static ones pass through each other.
				if (!trigger && !((ra != null && ra.IsDynamic) || (rb != null && rb.IsDynamic)))
					continue;
				Vector2 normal;
				float sep = Shape2D.Separation(a.GetShape(), b.GetShape(), out normal);
				if (trigger ? sep >= 0f : sep >= ContactOffset)
					continue;
				long key = PairKey(a, b);
				Contact c;
				if (s_contacts.TryGetValue(key, out c) && c.trigger == trigger)
				{
					c.seen = true;
					stayed.Add(c);
				}
				else
				{
					c = new Contact { a = a, b = b, trigger = trigger, seen = true };
					s_contacts[key] = c;
					entered.Add(c);
				}
			}

			List<Contact> exited = new List<Contact>();
			List<long> gone = new List<long>();
			foreach (KeyValuePair<long, Contact> kv in s_contacts)
			{
				if (!kv.Value.seen)
				{
					exited.Add(kv.Value);
					gone.Add(kv.Key);
				}
			}
			foreach (long key in gone)
				s_contacts.Remove(key);

			foreach (Contact c in exited)
				Send(c, "Exit");
			foreach (Contact c in entered)
				Send(c, "Enter");
			foreach (Contact c in stayed)
				Send(c, "Stay");
		}

		private static void Send(Contact c, string phase)
		{
			if (c.trigger)
			{
				string method = "OnTrigger" + phase + "2D";
				SendTo(c.a, method, c.b);
				SendTo(c.b, method, c.a);
			}
			else
			{
				string method = "OnCollision" + phase + "2D";
				SendTo(c.a, method, new Collision2D { m_Collider = c.b, m_OtherCollider = c.a });
				SendTo(c.b, method, new Collision2D { m_Collider = c.a, m_OtherCollider = c.b });
			}
		}

		// The message goes to the scripts on the collider's object and on its body's object (disabled ones too).
		private static void SendTo(Collider2D receiver, string method, object argument)
		{
			if (!Object.IsAlive(receiver))
				return;
			GameObject go = receiver.gameObject;
			SendToObject(go, method, argument);
			Rigidbody2D rb = receiver.attachedRigidbody;
			if (rb != null && rb.gameObject != go)
				SendToObject(rb.gameObject, method, argument);
		}

		private static void SendToObject(GameObject go, string method, object argument)
		{
			if (!Object.IsAlive(go) || !go.activeInHierarchy)
				return;
			foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
			{
				MethodInfo m = FindMessage(mb.GetType(), method);
				if (m == null)
					continue;
				try
				{
					m.Invoke(mb, m.GetParameters().Length == 0 ? null : new object[] { argument });
				}
				catch (TargetInvocationException e)
				{
					Debug.LogException(e.InnerException ?? e);
				}
			}
		}

		private static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo> s_messages = new Dictionary<KeyValuePair<Type, string>, MethodInfo>();

		// A method of that name (private ones too, on the class or its bases) taking nothing or the argument.
		private static MethodInfo FindMessage(Type type, string name)
		{
			KeyValuePair<Type, string> key = new KeyValuePair<Type, string>(type, name);
			MethodInfo found;
			if (s_messages.TryGetValue(key, out found))
				return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != name)
						continue;
					ParameterInfo[] ps = m.GetParameters();
					if (ps.Length == 0 || (ps.Length == 1 && (ps[0].ParameterType == typeof(Collider2D) || ps[0].ParameterType == typeof(Collision2D))))
					{
						found = m;
						break;
					}
				}
			}
			s_messages[key] = found;
			return found;
		}
	}
}
