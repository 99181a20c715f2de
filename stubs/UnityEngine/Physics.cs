// Stand-in for Unity 4's physics: rigid bodies moved by EngineLoop each fixed step, box bounds for
// colliders, and the contact data handed to OnCollision messages. Bodies pass through each other.
namespace UnityEngine
{
	public enum RigidbodyInterpolation { None, Interpolate, Extrapolate }

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
	}

	public class Rigidbody : Component
	{
		public float mass = 1f, drag, angularDrag = 0.05f;
		public Vector3 centerOfMass, velocity, angularVelocity;
		public RigidbodyInterpolation interpolation;
		public bool isKinematic;
		Vector3 force, torque;

		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }

		public void AddForce(Vector3 f) { force += f; }
		public void AddTorque(Vector3 t) { torque += t; }

		public void AddForceAtPosition(Vector3 f, Vector3 point)
		{
			force += f;
			torque += Vector3.Cross(point - transform.TransformPoint(centerOfMass), f);
		}

		// Gravity and forces over mass, drag as v *= 1 - drag * dt; torque over the inertia of the
		// body's own box (or its mass alone without one), per local axis.
		internal void Integrate(float dt)
		{
			if(!isKinematic)
			{
				velocity = (velocity + (Physics.gravity + force / mass) * dt) * Mathf.Clamp01(1f - drag * dt);
				position += velocity * dt;
				BoxCollider box = GetComponent<BoxCollider>();
				Vector3 s = box != null ? Vector3.Scale(box.size, box.size) / 12f : Vector3.one * 0.5f;
				Vector3 local = Quaternion.Inverse(rotation) * torque;
				local = new Vector3(local.x / (s.y + s.z), local.y / (s.x + s.z), local.z / (s.x + s.y)) / mass;
				angularVelocity = (angularVelocity + rotation * local * dt) * Mathf.Clamp01(1f - angularDrag * dt);
				float w = angularVelocity.magnitude;
				if(w > 0f)
					rotation = Quaternion.AngleAxis(w * dt * Mathf.Rad2Deg, angularVelocity) * rotation;
			}
			force = torque = Vector3.zero;
		}
	}

	public struct Bounds
	{
		public Vector3 center, size;

		public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }

		public Vector3 min { get { return center - size * 0.5f; } }
		public Vector3 max { get { return center + size * 0.5f; } }

		public bool Intersects(Bounds b)
		{
			return min.x <= b.max.x && b.min.x <= max.x && min.y <= b.max.y && b.min.y <= max.y && min.z <= b.max.z && b.min.z <= max.z;
		}
	}

	public class Collider : Component
	{
		public bool enabled = true, isTrigger;

		// Without a shape of its own: a one-unit box at its transform.
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.one); } }

		internal Rigidbody attachedRigidbody
		{
			get
			{
				for(Transform t = transform; t != null; t = t.parent)
					if(t.GetComponent<Rigidbody>() is Rigidbody body)
						return body;
				return null;
			}
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center, size = Vector3.one;

		// The world box around the turned one.
		public override Bounds bounds
		{
			get
			{
				Quaternion r = transform.rotation;
				Vector3 x = r * new Vector3(size.x, 0f, 0f), y = r * new Vector3(0f, size.y, 0f), z = r * new Vector3(0f, 0f, size.z);
				return new Bounds(transform.TransformPoint(center), new Vector3(Mathf.Abs(x.x) + Mathf.Abs(y.x) + Mathf.Abs(z.x),
					Mathf.Abs(x.y) + Mathf.Abs(y.y) + Mathf.Abs(z.y), Mathf.Abs(x.z) + Mathf.Abs(y.z) + Mathf.Abs(z.z)));
			}
		}
	}

	public class MeshCollider : Collider
	{
		public bool convex;
	}

	public struct ContactPoint
	{
		public Vector3 point;
		public Collider otherCollider;
	}

	public class Collision
	{
		public GameObject gameObject;
		public ContactPoint[] contacts;
	}
}
