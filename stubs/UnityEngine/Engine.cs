// Stand-in for the Unity player: the frame loop that calls the behaviours, the physics step, Invoke
// timers and coroutines, keys and mouse as the host feeds them, and quitting.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	// The host's side: what the Unity player does around the scripts.
	public static class Engine
	{
		public static readonly List<GameObject> Objects = new List<GameObject> ();
		public static readonly List<Component> Components = new List<Component> ();
		internal static readonly List<Tuple<MonoBehaviour, string, float>> Invokes = new List<Tuple<MonoBehaviour, string, float>> ();
		internal static readonly List<Tuple<IEnumerator, float>> Routines = new List<Tuple<IEnumerator, float>> ();
		static readonly HashSet<Tuple<BoxCollider, BoxCollider>> touching = new HashSet<Tuple<BoxCollider, BoxCollider>> ();

		public static bool Quitting { get; internal set; }

		// Empties the scene, for a new one.
		public static void Clear ()
		{
			Objects.Clear (); Components.Clear (); Invokes.Clear (); Routines.Clear (); touching.Clear ();
			Quitting = false;
			Time.fixedTime = 0;
		}

		public static void Frame ()
		{
			foreach (var b in Behaviours ().Where (b => !b.started))
			{
				b.started = true;
				Send (b, "Start");
			}
			foreach (var b in Behaviours ()) Send (b, "FixedUpdate");
			foreach (var r in Active<Rigidbody> ()) r.Step (Time.deltaTime);
			Collide ();
			foreach (var b in Behaviours ()) Send (b, "Update");
			foreach (var i in Invokes.Where (i => i.Item3 <= Time.fixedTime).ToList ())
			{
				Invokes.Remove (i);
				Send (i.Item1, i.Item2);
			}
			foreach (var r in Routines.Where (r => r.Item2 <= Time.fixedTime).ToList ())
			{
				Routines.Remove (r);
				Resume (r.Item1);
			}
			foreach (var b in Behaviours ()) Send (b, "LateUpdate");
			Input.down.Clear ();
			Input.scroll = 0;
			Input.click = false;
			Time.fixedTime += Time.deltaTime;
		}

		static List<T> Active<T> () => Components.OfType<T> ().Where (c => (c as Component).gameObject.activeInHierarchy).ToList ();

		static List<MonoBehaviour> Behaviours () => Active<MonoBehaviour> ();

		// OnCollisionEnter goes to both sides when two colliders begin to touch.
		static void Collide ()
		{
			var all = Active<BoxCollider> ();
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++)
				{
					var pair = Tuple.Create (all[i], all[j]);
					if (!all[i].Touches (all[j])) touching.Remove (pair);
					else if (touching.Add (pair))
					{
						SendAll (all[i].gameObject, "OnCollisionEnter", new Collision { collider = all[j] });
						SendAll (all[j].gameObject, "OnCollisionEnter", new Collision { collider = all[i] });
					}
				}
		}

		internal static void SendAll (GameObject o, string method, params object[] args)
		{
			foreach (var b in Behaviours ().Where (b => o == null || b.gameObject == o)) Send (b, method, args);
		}

		internal static void Send (MonoBehaviour b, string method, params object[] args)
		{
			var m = b.GetType ().GetMethod (method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m != null) Run (() => m.Invoke (b, args));
		}

		// Runs a coroutine to its next yield; WaitForSeconds holds it that long, anything else a frame.
		internal static void Resume (IEnumerator routine)
		{
			Run (() =>
			{
				if (routine.MoveNext ())
					Routines.Add (Tuple.Create (routine, Time.fixedTime + ((routine.Current as WaitForSeconds)?.seconds ?? Time.deltaTime)));
			});
		}

		// An exception in a script is printed and the game goes on, as in Unity.
		public static void Run (Action action)
		{
			try { action (); }
			catch (Exception e) { Debug.LogException (e is TargetInvocationException ? e.InnerException : e); }
		}
	}

	public class MonoBehaviour : Component
	{
		internal bool started;

		public void Invoke (string methodName, float time) => Engine.Invokes.Add (Tuple.Create (this, methodName, Time.fixedTime + time));

		public void CancelInvoke (string methodName) => Engine.Invokes.RemoveAll (i => i.Item1 == this && i.Item2 == methodName);

		public void StartCoroutine (IEnumerator routine) => Engine.Resume (routine);
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	public class RangeAttribute : Attribute
	{
		public RangeAttribute (float min, float max) { }
	}

	// One fixed step of 0.02 s a frame.
	public static class Time
	{
		public static float deltaTime => 0.02f;
		public static float fixedTime { get; internal set; }
	}

	public enum KeyCode { A, D, F, H, L, R, S, W, X, Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, UpArrow, DownArrow, LeftArrow, RightArrow, Escape, Pause }

	// The host holds keys in held, and puts a key newly pressed into down for one frame.
	public static class Input
	{
		public static readonly HashSet<KeyCode> held = new HashSet<KeyCode> (), down = new HashSet<KeyCode> ();
		public static float scroll;
		public static bool click;

		// A key's name as Unity spells it: "x", "0", "escape", or a KeyCode name.
		public static KeyCode Key (string name) =>
			(KeyCode)Enum.Parse (typeof (KeyCode), name.Length == 1 && char.IsDigit (name[0]) ? "Alpha" + name : name, true);

		public static bool GetKey (KeyCode key) => held.Contains (key);
		public static bool GetKey (string name) => GetKey (Key (name));
		public static bool GetKeyDown (KeyCode key) => down.Contains (key);
		public static bool GetKeyDown (string name) => GetKeyDown (Key (name));
		public static float GetAxisRaw (string axisName) => axisName == "Mouse ScrollWheel" ? scroll : 0;
		public static bool GetMouseButtonDown (int button) => button == 0 && click;
	}

	public static class Application
	{
		static bool cancel;

		public static string persistentDataPath
		{
			get
			{
				var path = Path.Combine (Environment.GetFolderPath (Environment.SpecialFolder.ApplicationData), "BravaTro", "Shake2");
				Directory.CreateDirectory (path);
				return path;
			}
		}

		// Every behaviour hears OnApplicationQuit; the game ends unless one cancels.
		public static void Quit ()
		{
			cancel = false;
			Engine.SendAll (null, "OnApplicationQuit");
			if (!cancel) Engine.Quitting = true;
		}

		public static void CancelQuit () => cancel = true;
	}

	public static class Debug
	{
		public static void LogException (Exception exception) => Console.WriteLine (exception.GetType ().Name + ": " + exception.Message);
	}

	public static class GUI
	{
		// Keyboard focus of immediate-mode controls; the stand-in draws none.
		public static void FocusControl (string name) { }
	}

	public static class Gizmos
	{
		// Editor-only drawing; nothing shows in a running game.
		public static void DrawSphere (Vector3 center, float radius) { }
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction ();

	public class UnityEvent
	{
		readonly List<UnityAction> calls = new List<UnityAction> ();

		public void AddListener (UnityAction call) => calls.Add (call);

		public void Invoke ()
		{
			foreach (var call in calls.ToList ()) Engine.Run (() => call ());
		}
	}
}

namespace UnityEngine.UI
{
	public class Button : Component
	{
		public Events.UnityEvent onClick = new Events.UnityEvent ();
	}

	public class Image : Component
	{
		public Color color = Color.white;
	}
}

namespace UnityEngine.EventSystems
{
	public class EventSystem : Component
	{
		public EventSystem () { current = this; }

		GameObject selected;

		public static EventSystem current { get; private set; }

		public void SetSelectedGameObject (GameObject selected) => this.selected = selected;
	}
}
