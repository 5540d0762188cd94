// Stand-in for Unity's scene objects: game objects with components, a transform hierarchy in which
// children move and turn with their parent, a plain rigid body, box colliders, renderers and the wind.
using System;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		public virtual string name { get; set; }

		public static T FindObjectOfType<T> () where T : Object => FindObjectsOfType<T> ().FirstOrDefault ();

		public static T[] FindObjectsOfType<T> () where T : Object =>
			Engine.Components.OfType<T> ().Where (c => (c as Component).gameObject.activeInHierarchy).ToArray ();
	}

	public class GameObject : Object
	{
		bool active = true;

		public GameObject (string name)
		{
			this.name = name;
			Engine.Objects.Add (this);
			transform = AddComponent<Transform> ();
		}

		public Transform transform { get; }

		public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive (bool value) => active = value;

		public T AddComponent<T> () where T : Component, new()
		{
			var c = new T { gameObject = this };
			Engine.Components.Add (c);
			return c;
		}

		public T GetComponent<T> ()
		{
			foreach (var c in Engine.Components)
				if (c.gameObject == this && c is T t) return t;
			return default (T);
		}

		// Searches this object first, then its children.
		public T GetComponentInChildren<T> ()
		{
			// Inactive children are searched too in this stub, while Unity's
			// GetComponentInChildren skips inactive objects unless told to include them.
			foreach (var o in Engine.Objects.Where (o => o.transform.IsChildOf (transform)))
			{
				var c = o.GetComponent<T> ();
				if (c != null) return c;
			}
			return default (T);
		}

		// Finds active objects only, as Unity does.
		public static GameObject Find (string name) => Engine.Objects.FirstOrDefault (o => o.name == name && o.activeInHierarchy);
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }

		public T GetComponent<T> () => gameObject.GetComponent<T> ();
	}

	public class Transform : Component
	{
		public Transform parent;
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;

		public Vector3 position
		{
			get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
			set => localPosition = parent == null ? value : Quaternion.Inverse (parent.rotation) * (value - parent.position);
		}

		public Quaternion rotation
		{
			get => parent == null ? localRotation : parent.rotation * localRotation;
			set => localRotation = parent == null ? value : Quaternion.Inverse (parent.rotation) * value;
		}

		public Vector3 eulerAngles
		{
			get => rotation.eulerAngles;
			set => rotation = Quaternion.Euler (value.x, value.y, value.z);
		}

		public Vector3 forward => rotation * Vector3.forward;
		public Vector3 up => rotation * Vector3.up;
		public Vector3 right => rotation * Vector3.right;

		public Vector3 TransformDirection (Vector3 direction) => rotation * direction;
		public Vector3 InverseTransformDirection (Vector3 direction) => Quaternion.Inverse (rotation) * direction;
		public void LookAt (Transform target) => rotation = Quaternion.LookRotation (target.position - position);
		public bool IsChildOf (Transform other) => this == other || parent != null && parent.IsChildOf (other);
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3 (0, -9.81f, 0);
	}

	public class Rigidbody : Component
	{
		public float mass = 1, drag;
		public bool useGravity = true;
		public Vector3 velocity, angularVelocity;
		Vector3 force, torque;

		public void AddForce (Vector3 f) => force += f;

		public void AddForceAtPosition (Vector3 f, Vector3 position)
		{
			force += f;
			torque += Vector3.Cross (position - transform.position, f);
		}

		// One physics step: forces into velocity and position, torque into rotation. The inertia is a
		// solid box's, of the collider's size or else of a unit cube.
		internal void Step (float dt)
		{
			velocity += (force / mass + (useGravity ? Physics.gravity : Vector3.zero)) * dt;
			velocity *= 1 - Mathf.Clamp01 (drag * dt);
			transform.position += velocity * dt;
			var s = GetComponent<BoxCollider> ()?.size ?? Vector3.one;
			var q = transform.rotation;
			var t = Quaternion.Inverse (q) * torque * (12 / mass);
			angularVelocity += q * new Vector3 (t.x / (s.y * s.y + s.z * s.z), t.y / (s.x * s.x + s.z * s.z), t.z / (s.x * s.x + s.y * s.y)) * dt;
			if (angularVelocity.magnitude > 0)
				transform.rotation = Quaternion.AngleAxis (angularVelocity.magnitude * dt * Mathf.Rad2Deg, angularVelocity) * q;
			force = torque = Vector3.zero;
		}
	}

	public class Collider : Component { }

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;

		// Two boxes touch when their world-aligned bounds overlap.
		internal bool Touches (BoxCollider other)
		{
			var d = other.transform.position - transform.position;
			var e = Extents () + other.Extents ();
			return Math.Abs (d.x) < e.x && Math.Abs (d.y) < e.y && Math.Abs (d.z) < e.z;
		}

		Vector3 Extents ()
		{
			var q = transform.rotation;
			return Abs (q * new Vector3 (size.x / 2, 0, 0)) + Abs (q * new Vector3 (0, size.y / 2, 0)) + Abs (q * new Vector3 (0, 0, size.z / 2));
		}

		static Vector3 Abs (Vector3 v) => new Vector3 (Math.Abs (v.x), Math.Abs (v.y), Math.Abs (v.z));
	}

	public class Collision
	{
		public Collider collider { get; internal set; }
	}

	public class Shader : Object
	{
		/// <summary>
		/// Any name gives a new shader in this stub, unlike Unity, whose Shader.Find returns null
		/// when no shader has that name.
		/// </summary>
		public static Shader Find (string name) => new Shader { name = name };
	}

	public class Material : Object
	{
		public Color color = Color.white;

		/// <summary>
		/// The shader argument is ignored in this stub, while Unity's material is built with the
		/// shader it is given.
		/// </summary>
		public Material (Shader shader) { }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material = new Material (null);
	}

	public class MeshRenderer : Renderer { }

	public class LineRenderer : Renderer
	{
		Vector3[] positions = new Vector3[0];
		public float startWidth, endWidth;
		public Color startColor = Color.white, endColor = Color.white;

		public int positionCount
		{
			get => positions.Length;
			set => Array.Resize (ref positions, value);
		}

		public void SetPosition (int index, Vector3 position) => positions[index] = position;
		public Vector3 GetPosition (int index) => positions[index];
	}

	public class WindZone : Component
	{
		public float windMain;
	}
}
