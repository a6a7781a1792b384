// Stand-in for the Unity engine: rigid bodies as plain integration (each fixed step moves a body by its
// velocity) and the contact types; contacts themselves are the host's part.
namespace UnityEngine {
	public enum RigidbodyConstraints { None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64 }
	public enum RigidbodyConstraints2D { None = 0, FreezeRotation = 4 }

	public class Rigidbody : Component {
		public Vector3 velocity;
		public float mass = 1f;
		public RigidbodyConstraints constraints;
		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) {
			velocity += mode == ForceMode.Impulse ? force / mass : force / mass * Time.fixedDeltaTime;
		}
		internal void Move(float dt) { transform.position += velocity * dt; }
	}

	public class Rigidbody2D : Component {
		public Vector2 velocity;
		public float angularVelocity, mass = 1f, gravityScale = 1f;
		public RigidbodyConstraints2D constraints;
		public Vector2 position { get { return transform.position; } set { transform.position = new Vector3(value.x, value.y, transform.position.z); } }
		public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force) {
			velocity += force * (mode == ForceMode2D.Impulse ? 1f / mass : Time.fixedDeltaTime / mass);
		}
		public void AddTorque(float torque, ForceMode2D mode = ForceMode2D.Force) {
			angularVelocity += mode == ForceMode2D.Impulse ? torque / mass : torque / mass * Time.fixedDeltaTime;
		}
		/// <summary>
		/// gravityScale is never applied here, while Unity pulls a 2D body by gravity times
		/// gravityScale each step.
		/// </summary>
		internal void Move(float dt) {
			position += velocity * dt;
			if (constraints != RigidbodyConstraints2D.FreezeRotation) transform.Rotate(new Vector3(0f, 0f, angularVelocity * dt), Space.World);
		}
	}

	public class Collider : Component { }
	public class Collider2D : Component { }
	public class Collision2D {
		public Collider2D collider;
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
	}
}
