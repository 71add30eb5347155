// Stand-in for the Unity engine (UnityEngine), which no registry serves: a plain stand-in with only
// the members the scripts call. Engine, at the end, plays the engine's own part for the example
// and the tests: the scene, and one frame at a time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Imitates Unity's objects, components, physics and timing only as far as the scripts call
	/// them. Engine.Frame drives each frame: Start, then Update, then due timers and coroutines,
	/// then body motion, then 2D trigger checks, then OnGUI.
	/// </summary>
	public class Object
	{
		public string name;
		internal bool destroyed;

		// A destroyed object equals null, as in Unity.
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = (object)a == null || a.destroyed, bNull = (object)b == null || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object other) { return base.Equals(other); }
		public override int GetHashCode() { return base.GetHashCode(); }

		public static Object Instantiate(Object original)
		{
			Transform t = ((GameObject)original).transform;
			return Instantiate(original, t.position, t.rotation);
		}

		/// <summary>Copies a prefab and its components into the scene; the copy wakes up there.</summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject prefab = (GameObject)original, copy = new GameObject(prefab.name + "(Clone)");
			copy.tag = prefab.tag;
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			copy.transform.localScale = prefab.transform.localScale;
			// Only the prefab's own components are copied, and only shallowly through
			// MemberwiseClone; Unity also clones child objects.
			foreach (Component c in prefab.components.Where(c => !(c is Transform)))
			{
				Component clone = (Component)c.MemberwiseClone();
				clone.gameObject = copy;
				copy.Add(clone);
			}
			return copy;
		}

		public static void Destroy(Object obj)
		{
			// Destruction here takes effect at once, so the object reads as null on the very next
			// line; Unity waits until the end of the current frame.
			if (obj.destroyed) return;
			obj.destroyed = true;
			GameObject go = obj as GameObject;
			if ((object)go == null) { ((Component)obj).gameObject.components.Remove((Component)obj); return; }
			if (go.active) go.Send("OnDisable");
			Engine.scene.Remove(go);
			foreach (Component c in go.components) c.destroyed = true;
			foreach (GameObject child in Engine.scene.Where(g => ReferenceEquals(g.transform.parent, go.transform)).ToList()) Destroy(child);
		}

		public static void Destroy(Object obj, float t) { Engine.Schedule(t, null, null, null, obj); }
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		internal List<Component> components = new List<Component>();
		internal bool active = true;
		public Transform transform;

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.scene.Add(this);
		}

		public bool activeSelf { get { return active; } }

		public void SetActive(bool value)
		{
			if (active == value) return;
			active = value;
			Send(value ? "OnEnable" : "OnDisable");
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			c.gameObject = this;
			Add(c);
			return c;
		}

		// A component added to a live object wakes up at once; one added to a prefab does not.
		internal void Add(Component c)
		{
			components.Add(c);
			if (Engine.scene.Contains(this) && active && c is MonoBehaviour)
			{
				((MonoBehaviour)c).Send("Awake");
				((MonoBehaviour)c).Send("OnEnable");
			}
		}

		public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
		public bool CompareTag(string tag) { return this.tag == tag; }

		public static GameObject FindGameObjectWithTag(string tag)
		{
			return Engine.scene.FirstOrDefault(g => g.active && g.tag == tag);
		}

		internal void Send(string message, params object[] args)
		{
			foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList()) b.Send(message, args);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public bool CompareTag(string tag) { return gameObject.CompareTag(tag); }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		/// <summary>Calls a message such as Update by name, private ones included, as Unity does.</summary>
		internal void Send(string message, params object[] args)
		{
			MethodInfo method = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method != null && !destroyed) method.Invoke(this, args);
		}

		public void StartCoroutine(IEnumerator routine) { Engine.Step(this, routine); }
		public void Invoke(string methodName, float time) { Engine.Schedule(time, this, null, methodName, null); }
		public void CancelInvoke(string methodName) { Engine.timers.RemoveAll(d => d.owner == this && d.method == methodName); }
	}

	public class Transform : Component
	{
		public Transform parent;
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1, 1, 1);
		public Vector3 eulerAngles;

		public Vector3 position
		{
			// Parent rotation and scale are ignored here and only positions are added; Unity
			// applies the parent's full transform.
			get { return parent == null ? localPosition : parent.position + localPosition; }
			set { localPosition = parent == null ? value : value - parent.position; }
		}

		public Quaternion rotation
		{
			get { return Quaternion.Euler(eulerAngles.x, eulerAngles.y, eulerAngles.z); }
			set { eulerAngles = value.euler; }
		}
	}

	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static Vector2 zero { get { return new Vector2(0, 0); } }
		public static Vector2 right { get { return new Vector2(1, 0); } }
		public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
		public static Vector2 operator -(Vector2 a) { return new Vector2(-a.x, -a.y); }
		public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
	}

	/// <summary>Holds its Euler angles only: nothing here turns one rotation by another.</summary>
	public struct Quaternion
	{
		internal Vector3 euler;
		public static Quaternion identity { get { return new Quaternion(); } }
		public static Quaternion Euler(float x, float y, float z) { return new Quaternion { euler = new Vector3(x, y, z) }; }
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}

	public static class Mathf
	{
		public static float Clamp(float value, float min, float max) { return Math.Max(min, Math.Min(max, value)); }
		public static float Abs(float f) { return Math.Abs(f); }
	}

	public static class Random
	{
		static System.Random random = new System.Random();
		public static int Range(int min, int max) { return random.Next(min, max); }
		public static float Range(float min, float max) { return min + (float)random.NextDouble() * (max - min); }
	}

	public static class Time
	{
		public static float deltaTime, time;
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float mass = 1;

		// The default force mode, over one 0.02 s physics step.
		public void AddForce(Vector2 force) { velocity += force * (0.02f / mass); }
	}

	public class Collider2D : Behaviour { }
	public class BoxCollider2D : Collider2D { public Vector2 size = new Vector2(1, 1); }
	public class Collider : Behaviour { }
	public class BoxCollider : Collider { public Vector3 size = new Vector3(1, 1, 1); }

	/// <summary>Every ray here points along +z, so it holds its origin only.</summary>
	public struct Ray
	{
		public Vector3 origin;
	}

	public struct RaycastHit
	{
		public Collider collider;
	}

	public static class Physics
	{
		/// <summary>Casts along +z, the only way ScreenPointToRay points, to the nearest enabled box.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			foreach (BoxCollider box in Engine.Live<BoxCollider>().OrderBy(b => b.transform.position.z))
			{
				Vector3 p = box.transform.position;
				float ahead = p.z - ray.origin.z;
				if (Math.Abs(p.x - ray.origin.x) * 2 <= box.size.x && Math.Abs(p.y - ray.origin.y) * 2 <= box.size.y && ahead >= 0 && ahead <= maxDistance)
				{
					hitInfo.collider = box;
					return true;
				}
			}
			return false;
		}
	}

	public class Camera : Behaviour
	{
		/// <summary>
		/// With no active object tagged MainCamera this throws a NullReferenceException in this
		/// stub, while Unity's Camera.main returns null.
		/// </summary>
		public static Camera main { get { return GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>(); } }

		// The screen maps straight onto world x and y.
		public Ray ScreenPointToRay(Vector2 position)
		{
			return new Ray { origin = new Vector3(position.x, position.y, transform.position.z) };
		}
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	/// <summary>The example and the tests set the touches as the screen would.</summary>
	public static class Input
	{
		public static Touch[] touches = new Touch[0];
		public static int touchCount { get { return touches.Length; } }
	}

	public enum LogType { Log }

	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);
		public static event LogCallback logMessageReceived;
		internal static void Log(string message) { if (logMessageReceived != null) logMessageReceived(message, "", LogType.Log); }
	}

	public static class Debug
	{
		public static void Log(object message) { Application.Log(message.ToString()); }
	}

	public static class Resources
	{
		// The art is missing: each resource is a blank placeholder of its name.
		public static Object Load(string path) { return Engine.Prefab(path); }
	}

	/// <summary>The engine's own part: the scene and its frames, run by the example and the tests.</summary>
	public static class Engine
	{
		internal class Due { public double at; public MonoBehaviour owner; public IEnumerator routine; public string method; public Object target; }

		public static List<GameObject> scene = new List<GameObject>();
		internal static List<Due> timers = new List<Due>();
		static HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();
		static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
		static double now;

		/// <summary>A prefab: an object that is not in the scene; Instantiate puts copies there.</summary>
		public static GameObject Prefab(string name)
		{
			GameObject go = new GameObject(name);
			scene.Remove(go);
			return go;
		}

		/// <summary>Empties the scene, as loading another one would.</summary>
		public static void Clear()
		{
			foreach (GameObject go in scene.ToList()) Object.Destroy(go);
			timers.Clear();
			started.Clear();
			touching.Clear();
			Input.touches = new Touch[0];
		}

		internal static List<T> Live<T>() where T : Behaviour
		{
			return scene.Where(g => g.active).SelectMany(g => g.components.OfType<T>()).Where(b => b.enabled).ToList();
		}

		internal static void Schedule(float delay, MonoBehaviour owner, IEnumerator routine, string method, Object target)
		{
			timers.Add(new Due { at = now + delay, owner = owner, routine = routine, method = method, target = target });
		}

		// Runs a coroutine up to its next yield; a wait brings it back once that time has passed.
		internal static void Step(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine.MoveNext())
			{
				WaitForSeconds wait = routine.Current as WaitForSeconds;
				Schedule(wait == null ? 0 : wait.seconds, owner, routine, null, null);
			}
		}

		/// <summary>One frame of the given length, in the order Unity runs its parts.</summary>
		public static void Frame(float deltaTime)
		{
			now += deltaTime;
			Time.time = (float)now;
			Time.deltaTime = deltaTime;
			List<MonoBehaviour> behaviours = Live<MonoBehaviour>();
			foreach (MonoBehaviour b in behaviours)
				if (started.Add(b)) b.Send("Start");
			foreach (MonoBehaviour b in behaviours) b.Send("Update");
			foreach (Due d in timers.Where(d => d.at <= now + 1e-6).ToList())
			{
				timers.Remove(d);
				if ((object)d.target != null) Object.Destroy(d.target);
				else if (d.owner.destroyed || !d.owner.gameObject.active) continue;
				else if (d.routine != null) Step(d.owner, d.routine);
				else d.owner.Send(d.method);
			}
			// Bodies only move by their velocity here, with no gravity, drag or collision
			// response, unlike Unity's Rigidbody2D.
			foreach (Rigidbody2D body in scene.Select(g => g.GetComponent<Rigidbody2D>()).Where(r => r != null).ToList())
				body.transform.position += new Vector3(body.velocity.x * deltaTime, body.velocity.y * deltaTime, 0);
			List<BoxCollider2D> boxes = Live<BoxCollider2D>();
			HashSet<(Collider2D, Collider2D)> overlaps = new HashSet<(Collider2D, Collider2D)>();
			for (int i = 0; i < boxes.Count; i++)
				for (int j = i + 1; j < boxes.Count; j++)
				{
					BoxCollider2D a = boxes[i], b = boxes[j];
					Vector3 pa = a.transform.position, pb = b.transform.position;
					// Any two overlapping enabled boxes raise OnTriggerEnter2D here. Unity
					// requires isTrigger on one of the colliders and a Rigidbody2D on at least one
					// object.
					if (a.destroyed || b.destroyed || Math.Abs(pa.x - pb.x) * 2 >= a.size.x + b.size.x || Math.Abs(pa.y - pb.y) * 2 >= a.size.y + b.size.y) continue;
					overlaps.Add((a, b));
					if (touching.Contains((a, b))) continue;
					a.gameObject.Send("OnTriggerEnter2D", b);
					b.gameObject.Send("OnTriggerEnter2D", a);
				}
			touching = overlaps;
			foreach (MonoBehaviour b in Live<MonoBehaviour>()) b.Send("OnGUI");
		}
	}
}
