// Stand-in for UnityEngine.Rigidbody2D: a body on the object, moved by its velocity each fixed step
// (forces, drag and mass applied as the engine does for a body without gravity).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Rigidbody2D : Component
	{
		// Bodies on running objects.
		internal static readonly List<Rigidbody2D> s_registry = new List<Rigidbody2D>();
		// Goes up whenever a body comes or goes, so colliders look for theirs again.
		internal static int s_version;

		[SerializeField] private Vector2 m_Velocity;
		[SerializeField] private float m_AngularVelocity;
		[SerializeField] private float m_Mass = 1f;
		[SerializeField] private float m_LinearDrag;
		[SerializeField] private bool m_IsKinematic;
		[SerializeField] private bool m_Simulated = true;
		[SerializeField] private CollisionDetectionMode2D m_CollisionDetection;

		[NonSerialized] internal bool m_registered;
		[NonSerialized] private Vector2 m_force;
		[NonSerialized] private bool m_hasMovePosition;
		[NonSerialized] private Vector2 m_movePosition;
		[NonSerialized] private bool m_hasMoveRotation;
		[NonSerialized] private float m_moveRotation;

		public Vector2 velocity
		{
			get { return m_Velocity; }
			set { m_Velocity = value; }
		}

		// Degrees a second around z.
		public float angularVelocity
		{
			get { return m_AngularVelocity; }
			set { m_AngularVelocity = value; }
		}

		public float mass
		{
			get { return m_Mass; }
			set { m_Mass = Math.Max(value, 0.0001f); }
		}

		public float drag
		{
			get { return m_LinearDrag; }
			set { m_LinearDrag = Math.Max(value, 0f); }
		}

		public bool isKinematic
		{
			get { return m_IsKinematic; }
			set { m_IsKinematic = value; }
		}

		public bool simulated
		{
			get { return m_Simulated; }
			set { m_Simulated = value; }
		}

		public CollisionDetectionMode2D collisionDetectionMode
		{
			get { return m_CollisionDetection; }
			set { m_CollisionDetection = value; }
		}

		public Vector2 position
		{
			get { return transform.position; }
			set { Vector3 p = transform.position; transform.position = new Vector3(value.x, value.y, p.z); }
		}

		// The body's z rotation in degrees.
		public float rotation
		{
			get { Quaternion q = transform.rotation; return 2f * (float)Math.Atan2(q.z, q.w) * Mathf.Rad2Deg; }
			set { transform.rotation = Quaternion.Euler(0f, 0f, value); }
		}

		public void AddForce(Vector2 force)
		{
			AddForce(force, ForceMode2D.Force);
		}

		public void AddForce(Vector2 force, ForceMode2D mode)
		{
			if (m_IsKinematic)
				return;
			if (mode == ForceMode2D.Impulse)
				m_Velocity += force / m_Mass;
			else
				m_force += force;
		}

		// A force given in the body's own axes (turned by its rotation).
		public void AddRelativeForce(Vector2 relativeForce)
		{
			AddRelativeForce(relativeForce, ForceMode2D.Force);
		}

		public void AddRelativeForce(Vector2 relativeForce, ForceMode2D mode)
		{
			float a = rotation * Mathf.Deg2Rad;
			float cos = (float)Math.Cos(a), sin = (float)Math.Sin(a);
			AddForce(new Vector2(relativeForce.x * cos - relativeForce.y * sin, relativeForce.x * sin + relativeForce.y * cos), mode);
		}

		// Moves the body there at the next fixed step.
		public void MovePosition(Vector2 position)
		{
			m_hasMovePosition = true;
			m_movePosition = position;
		}

		public void MoveRotation(float angle)
		{
			m_hasMoveRotation = true;
			m_moveRotation = angle;
		}

		// Putting a body to sleep stops it.
		public void Sleep()
		{
			m_Velocity = Vector2.zero;
			m_AngularVelocity = 0f;
			m_force = Vector2.zero;
		}

		internal bool IsDynamic
		{
			get { return !m_IsKinematic; }
		}

		// One fixed step of motion.
		internal void Integrate(float dt)
		{
			if (m_hasMovePosition)
			{
				m_hasMovePosition = false;
				position = m_movePosition;
			}
			else
			{
				if (!m_IsKinematic)
				{
					m_Velocity += m_force / m_Mass * dt;
					m_Velocity *= 1f / (1f + dt * m_LinearDrag);
				}
				if (m_Velocity.x != 0f || m_Velocity.y != 0f)
				{
					Vector3 p = transform.position;
					transform.position = new Vector3(p.x + m_Velocity.x * dt, p.y + m_Velocity.y * dt, p.z);
				}
			}
			m_force = Vector2.zero;
			if (m_hasMoveRotation)
			{
				m_hasMoveRotation = false;
				rotation = m_moveRotation;
			}
			else if (m_AngularVelocity != 0f)
			{
				rotation = rotation + m_AngularVelocity * dt;
			}
		}

		// Moves the body by the amount (used to push it out of another).
		internal void Shift(Vector2 delta)
		{
			Vector3 p = transform.position;
			transform.position = new Vector3(p.x + delta.x, p.y + delta.y, p.z);
		}

		internal override void OnEngineEnable()
		{
			base.OnEngineEnable();
			s_version++;
			if (!m_registered)
			{
				m_registered = true;
				s_registry.Add(this);
			}
		}

		internal override void OnEngineDisable()
		{
			base.OnEngineDisable();
			Unregister();
		}

		internal override void OnEngineDestroy()
		{
			base.OnEngineDestroy();
			Unregister();
		}

		private void Unregister()
		{
			s_version++;
			if (m_registered)
			{
				m_registered = false;
				s_registry.Remove(this);
			}
		}
	}
}
