// Stand-in for Unity's Physics: a plain fixed step (gravity down to a flat ground at y = 0, wheels, velocity) and
// raycasts against colliders' bounds and the ground. There is no collision detection; the host reports contacts.
using System.Collections.Generic;

namespace UnityEngine {
	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

	[System.Flags]
	public enum RigidbodyConstraints {
		None = 0,
		FreezePositionX = 2,
		FreezePositionY = 4,
		FreezePositionZ = 8,
		FreezeRotationX = 16,
		FreezeRotationY = 32,
		FreezeRotationZ = 64
	}

	public static class Physics {
		// a body this close to the ground stands on it
		internal const float GroundTolerance = 0.01f;
		// sliding friction of a body without wheels, and the tyres' sideways grip (times g)
		const float GroundFriction = 0.5f;
		const float Grip = 1f;

		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

		// Stand-in only (the host's player loop calls it after each FixedUpdate round): one fixed step for every
		// active, non-kinematic Rigidbody in the scene.
		public static void Simulate(float dt) {
			List<Rigidbody> bodies = new List<Rigidbody>();
			foreach (GameObject go in Host.objects)
				if (go.live) foreach (Component c in go.components) if (!c.destroyed && c is Rigidbody && !((Rigidbody)c).isKinematic) bodies.Add((Rigidbody)c);
			foreach (Rigidbody body in bodies) Step(body, dt);
		}

		static void Step(Rigidbody body, float dt) {
			Transform t = body.transform;
			Vector3 v = body.useGravity ? body.velocity + gravity * dt : body.velocity;
			bool onGround = t.position.y <= GroundTolerance;

			WheelCollider[] wheels = body.GetComponentsInChildren<WheelCollider>(false);
			if (wheels.Length > 0 && onGround) {
				// on its wheels: the motor pushes along the body's forward, brakes slow it, steering turns it, no side slip
				Vector3 fwd = t.forward;
				fwd.y = 0f;
				fwd = fwd.normalized;
				float push = 0f, brake = 0f, steer = 0f, minZ = 0f, maxZ = 0f;
				int steering = 0;
				bool first = true;
				foreach (WheelCollider wheel in wheels) {
					if (wheel.radius <= 0f) continue;
					push += wheel.motorTorque / wheel.radius;
					brake += wheel.brakeTorque / wheel.radius;
					if (wheel.steerAngle != 0f) { steer += wheel.steerAngle; steering++; }
					float z = t.InverseTransformPoint(wheel.transform.position).z;
					if (first || z < minZ) minZ = z;
					if (first || z > maxZ) maxZ = z;
					first = false;
				}
				float mass = body.mass > 0f ? body.mass : 1f;
				float speed = Vector3.Dot(v, fwd) + push / mass * dt;
				float slow = brake / mass * dt;
				speed = Mathf.Abs(speed) <= slow ? 0f : speed - Mathf.Sign(speed) * slow;
				if (steering > 0 && (body.constraints & RigidbodyConstraints.FreezeRotationY) == 0) {
					// turn rate from the steering geometry, held within the tyres' grip
					float wheelBase = maxZ - minZ > 0.5f ? maxZ - minZ : 2.5f;
					float rate = speed * Mathf.Tan(steer / steering * Mathf.Deg2Rad) / wheelBase;
					float most = Mathf.Abs(speed) > 0.01f ? Grip * -gravity.y / Mathf.Abs(speed) : Mathf.Abs(rate);
					Quaternion turn = Quaternion.AngleAxis(Mathf.Clamp(rate, -most, most) * Mathf.Rad2Deg * dt, Vector3.up);
					t.rotation = turn * t.rotation;
					fwd = turn * fwd;
				}
				v = fwd * speed + new Vector3(0f, v.y, 0f);
			} else if (onGround) {
				Vector3 flat = new Vector3(v.x, 0f, v.z);
				float slow = GroundFriction * -gravity.y * dt;
				flat = flat.magnitude <= slow ? Vector3.zero : flat - flat.normalized * slow;
				v = new Vector3(flat.x, v.y, flat.z);
			}

			if ((body.constraints & RigidbodyConstraints.FreezePositionX) != 0) v.x = 0f;

			Vector3 p = t.position + v * dt;
			if (p.y < 0f) {
				p.y = 0f;
				if (v.y < 0f) v.y = 0f;
			}
			t.position = p;
			body.velocity = v;
		}

		// Whether the ray meets, within distance, an active collider's world box (a ray that starts inside a box does not
		// hit it) or the ground plane y = 0 (from above); all of them are on layer 0.
		public static bool Raycast(Vector3 origin, Vector3 direction, float distance, int layerMask) {
			if ((layerMask & 1) == 0) return false;
			Ray ray = new Ray(origin, direction);
			if (ray.direction.y < 0f && origin.y >= 0f && origin.y / -ray.direction.y <= distance) return true;
			foreach (GameObject go in Host.objects) {
				if (!go.live) continue;
				foreach (Component c in go.components) {
					Collider col = c as Collider;
					float d;
					if (col != null && !c.destroyed && col.bounds.IntersectRay(ray, out d) && d <= distance) return true;
				}
			}
			return false;
		}
	}
}
