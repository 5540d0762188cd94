// Dampfer.exe, the game's start. It does the Unity host's part for the scripts in src: builds the
// scene in code, reads typed commands (keys, clicks, frames) and prints what the screen shows.
using System;
using System.Globalization;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using LukeWaffel.BUI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Build wires a fixed quay scene; Main then alternates Command, which feeds input and steps
/// frames, with Screen, which prints the state as text.
/// </summary>
public class Scene
{
	/// <summary>
	/// Each name must be a public field of ButtonEvents, which Build sets by reflection; a missing
	/// one makes GetField return null and the assignment throw. The order here is also the order of
	/// the buttons line on screen.
	/// </summary>
	public static readonly string[] ButtonNames = { "Button1", "Button2", "Button3", "Button4", "Button5", "Button6", "Button7", "Button8", "Button9", "Button0", "ButtonH", "ButtonU", "ButtonE", "ButtonA", "ButtonF", "ButtonR", "ButtonS" };

	public readonly Dictionary<string, Button> Buttons = new Dictionary<string, Button> ();
	public GameObject Boat, Camera, Ship1, Ship2;
	public MyFloatingPhysik Physik;
	public MyPropellerBoat Motor;
	public WindZone Wind;

	static GameObject Make (string name, Transform parent, Vector3 position)
	{
		var o = new GameObject (name);
		o.transform.parent = parent;
		o.transform.localPosition = position;
		return o;
	}

	// The boat lies at the quay, heading 180, with the quay 3 m off its starboard side and a ship
	// 14 m ahead and astern of it. A light wind blows off the quay.
	public static Scene Build ()
	{
		Engine.Clear ();
		var s = new Scene ();
		new GameObject ("EventSystem").AddComponent<EventSystem> ();
		new GameObject ("BUI").AddComponent<BUI> ();
		var events = new GameObject ("Canvas").AddComponent<ButtonEvents> ();
		foreach (var name in ButtonNames)
		{
			var button = s.Buttons[name] = new GameObject (name).AddComponent<Button> ();
			button.gameObject.AddComponent<Image> ();
			typeof (ButtonEvents).GetField (name).SetValue (events, button);
		}

		s.Boat = Make ("Vokto", null, new Vector3 (76.4351f, 0, 238));
		var t = s.Boat.transform;
		t.eulerAngles = new Vector3 (0, 180, 0);
		// Maps a point in the boat's frame to world space, reading the transform at each call,
		// before any frame has moved the boat: at heading 180, (3, 1, 7) turns to (-3, 1, -7) and
		// lands near (73.44, 1, 231).
		Func<float, float, float, Vector3> shore = (x, y, z) => t.position + t.rotation * new Vector3 (x, y, z);
		s.Boat.AddComponent<Rigidbody> ().mass = 20;
		s.Boat.AddComponent<BoxCollider> ().size = new Vector3 (3, 1.5f, 8);
		var p = s.Physik = s.Boat.AddComponent<MyFloatingPhysik> ();
		// One MyPropellerBoat goes to Physik as boat and to the controller as ship; Screen reads
		// the same one as Motor.
		s.Motor = p.boat = s.Boat.AddComponent<MyPropellerBoat> ();
		s.Boat.AddComponent<MyBoatController> ().ship = s.Motor;
		events.boat = p;
		p.Buttons = events;
		p.boatLenght = 8;
		p.boatWidth = 3;
		p.poll1 = Make ("poll1", t, new Vector3 (1.2f, 0.5f, 3.5f));
		p.poll2 = Make ("poll2", t, new Vector3 (1.2f, 0.5f, 1.5f));
		p.poll3 = Make ("poll3", t, new Vector3 (1.2f, 0.5f, -1.5f));
		p.poll4 = Make ("poll4", t, new Vector3 (1.2f, 0.5f, -3.5f));
		p.pollM = Make ("pollM", t, new Vector3 (1.4f, 0.5f, 0));
		Make ("SpWind", t, new Vector3 (0, 1, 3));
		Make ("SpWind2", t, new Vector3 (0, 1, -3));
		p.Wheel = Make ("Wheel", t, new Vector3 (0, 1.5f, 1));
		p.Dirk1 = Make ("Dirk1", t, new Vector3 (0, 3, 0));
		p.Dirk2 = Make ("Dirk2", t, new Vector3 (0, 3, -3.5f));
		p.Dirk = new GameObject ("Dirk").AddComponent<LineRenderer> ();
		// Fenders sit at x 1.6 and z 4.2 - 1.2 i, that is 3.0, 1.8, 0.6, -0.6, -1.8 and -3.0;
		// Screen counts the active ones.
		p.Fender = Enumerable.Range (1, 6).Select (i => Make ("Fender" + i, t, new Vector3 (1.6f, 0, 4.2f - 1.2f * i))).ToArray ();
		p.line1_Org = Make ("line1_Org", null, shore (3, 1, 7));
		p.line2_Org = Make ("line2_Org", null, shore (3, 1, 3));
		p.line3_Org = Make ("line3_Org", null, shore (3, 1, -3));
		p.line4_Org = Make ("line4_Org", null, shore (3, 1, -7));
		p.line33_Org = Make ("line33_Org", null, shore (3, 1, 0));
		// The ships are 8 m long like the boat, so 14 m between centres leaves 6 m of water at
		// each end.
		s.Ship1 = Ship ("CapsuleShip1", shore (0, 0, 14));
		s.Ship2 = Ship ("CapsuleShip2", shore (0, 0, -14));
		var flag = p.Windfahne = Make ("Windfahne", null, shore (0, 4, -3));
		var flagBody = flag.AddComponent<Rigidbody> ();
		flagBody.useGravity = false;
		flagBody.drag = 1;
		s.Wind = new GameObject ("WindZone").AddComponent<WindZone> ();
		s.Wind.windMain = 5;
		s.Wind.transform.eulerAngles = new Vector3 (0, 90, 0);
		new GameObject ("WindDirection").AddComponent<SliderValueWndDirection> ();
		new GameObject ("WindSpeed").AddComponent<SliderValueWndSpeed> ();
		s.Camera = Make ("Main Camera", t, new Vector3 (0, 3.28f, -16.4f));
		s.Camera.AddComponent<MouseScroll> ();
		s.Camera.AddComponent<LookTo> ().lookTo = t;
		return s;
	}

	static GameObject Ship (string name, Vector3 position)
	{
		var ship = Make (name, null, position);
		ship.AddComponent<BoxCollider> ().size = new Vector3 (3, 2, 8);
		ship.AddComponent<ChkCollide> ();
		// Screen names each ship by this hull's material colour, found with
		// GetComponentInChildren.
		Make ("Hull", ship.transform, Vector3.zero).AddComponent<MeshRenderer> ().material.color = Color.grey;
		return ship;
	}

	// Hold keys (joined by +) for N frames, click a button, press a dialog button, scroll the wheel,
	// click the mouse, run N frames or quit. Each input is followed by one frame that draws its result.
	public void Command (string line)
	{
		// Only the first word is split off, so the argument keeps its inner spaces, as press needs
		// for dialog texts; a blank line gives an empty command and reaches the usage text.
		var words = line.Trim ().Split (new[] { ' ' }, 2);
		var arg = words.Length > 1 ? words[1].Trim () : "";
		Button button;
		switch (words[0])
		{
			case "key":
				var a = arg.Split (' ');
				// Each key is held and marked new before the first frame; the engine clears the
				// new marks after it, so GetKeyDown fires once while GetKey lasts N frames: "key
				// w+a 5" holds W and A for 5 frames, then releases both.
				var keys = a[0].Split ('+').Select (Input.Key).ToList ();
				keys.ForEach (k => { Input.held.Add (k); Input.down.Add (k); });
				Run (a.Length > 1 ? int.Parse (a[1]) : 1);
				keys.ForEach (k => Input.held.Remove (k));
				break;
			case "click":
				// A hidden or unknown button gets no click; the frame after the switch still runs
				// either way.
				if (!Buttons.TryGetValue (arg, out button)) Console.WriteLine ("no button " + arg);
				else if (!button.gameObject.activeInHierarchy) Console.WriteLine (arg + " is hidden");
				else button.onClick.Invoke ();
				break;
			case "press":
				if (!BUI.Instance.Press (arg)) Console.WriteLine ("no dialog button " + arg);
				break;
			case "scroll":
				// Scroll and mouse last only one frame: the engine resets both after the frame
				// that follows.
				Input.scroll = float.Parse (arg, CultureInfo.InvariantCulture);
				break;
			case "mouse":
				Input.click = true;
				break;
			// Unlike the other commands, run adds no extra frame, so run 0 steps nothing.
			case "run":
				Run (int.Parse (arg));
				return;
			case "quit":
				// A behaviour may cancel the quit in OnApplicationQuit; then the game goes on.
				Application.Quit ();
				return;
			default:
				Console.WriteLine ("commands: key NAME[+NAME] [N], click BUTTON, press TEXT, scroll V, mouse, run N, quit");
				return;
		}
		Run (1);
	}

	static void Run (int frames)
	{
		for (int i = 0; i < frames && !Engine.Quitting; i++) Engine.Frame ();
	}

	/// <summary>
	/// Invariant culture, so numbers print with a decimal point whatever the machine's locale.
	/// </summary>
	static string F (string format, params object[] args) => string.Format (CultureInfo.InvariantCulture, format, args);

	/// <summary>
	/// The colour must equal a named colour exactly, alpha included; (0.5, 0.5, 0.5) gives grey,
	/// but (1, 0, 0, 0.5) prints as rgb(1,0,0).
	/// </summary>
	static string Name (Color c) =>
		new[] { "white", "yellow", "red", "black", "grey" }.FirstOrDefault (n => typeof (Color).GetProperty (n).GetValue (null).Equals (c)) ?? F ("rgb({0},{1},{2})", c.r, c.g, c.b);

	public string Screen ()
	{
		var o = new StringBuilder ();
		var t = Boat.transform;
		o.AppendLine (F ("time {0:0.00} s | boat x {1:0.00} y {2:0.00} z {3:0.00} heading {4:0.0} speed {5:0.00}", Time.fixedTime, t.position.x, t.position.y, t.position.z, t.eulerAngles.y, Motor.rbspeed));
		// Shows the wheel's z angle from -180 to 180: 350 gives (350 + 180) % 360 - 180 = -10.
		o.AppendLine (F ("engine throttle {0:0.00} rpm {1:0} force {2:0} | rudder {3:0} wheel {4:0}", Motor.throttle, Motor.engine_rpm, Motor.engine_force, Motor.angle, (Physik.Wheel.transform.localRotation.eulerAngles.z + 180) % 360 - 180));
		var flag = Physik.Windfahne.GetComponent<Rigidbody> ().velocity;
		o.AppendLine (F ("wind {0:0}° {1:0} | flag blown {2:0.0} m/s", Wind.transform.eulerAngles.y, Wind.windMain, flag.magnitude));
		var lines = UnityEngine.Object.FindObjectsOfType<LineRenderer> ();
		for (int i = 1; i <= 6; i++)
		{
			// Lines are found by the names Line1 to Line6 and must be enabled. Laid is the
			// straight distance from point 0 to point 4, and sag is how far point 2 hangs below
			// the ends' mean height: ends at 1.0 and 0.6 with the middle at 0.5 give 0.30.
			var l = lines.FirstOrDefault (r => r.name == "Line" + i && r.enabled);
			o.Append (l == null ? F ("line{0} off", i) : F ("line{0} laid {1:0.0} m sag {2:0.00} {3}", i, Vector3.Distance (l.GetPosition (0), l.GetPosition (4)), (l.GetPosition (0).y + l.GetPosition (4).y) / 2 - l.GetPosition (2).y, Name (l.endColor)));
			o.Append (i < 6 ? " | " : "\n");
		}
		// Crossed has no state of its own here: it is on exactly when Button0's image is yellow.
		o.AppendLine (F ("selected {0} | crossed {1} | quay {2} | fenders {3} of 6 shown", Motor.SelectedLine, Name (Buttons["Button0"].GetComponent<Image> ().color) == "yellow" ? "on" : "off", Physik.is_KaiAnleg ? "on" : "off", Physik.Fender.Count (f => f.activeInHierarchy)));
		o.AppendLine ("buttons " + string.Join (" ", ButtonNames.Select (n => n + " " + Name (Buttons[n].GetComponent<Image> ().color) + (Buttons[n].gameObject.activeInHierarchy ? "" : " hidden"))));
		o.AppendLine ("ships " + string.Join (" ", new[] { Ship1, Ship2 }.Select (s => s.name + " " + Name (s.GetComponentInChildren<MeshRenderer> ().material.color) + (s.activeInHierarchy ? "" : " hidden"))));
		var c = Camera.transform.localPosition;
		o.AppendLine (F ("camera x {0:0.0} y {1:0.0} z {2:0.0}", c.x, c.y, c.z));
		var box = BUI.Instance.Shown;
		// A null body prints as empty and its line breaks as " / ", so the dialog stays on one
		// line.
		o.Append (box == null ? "dialog none" : "dialog [" + box.header + "] " + (box.body ?? "").Replace (Environment.NewLine, " / ") + " | buttons: " + string.Join (", ", box.buttons.Select (b => b.text)));
		return o.ToString ();
	}

	static void Main ()
	{
		var scene = Build ();
		// One frame first, so every behaviour has had Start and one physics step before the first
		// screen.
		Run (1);
		Console.WriteLine (scene.Screen ());
		string line;
		while (!Engine.Quitting && (line = Console.ReadLine ()) != null)
		{
			scene.Command (line);
			Console.WriteLine (scene.Screen ());
		}
		if (Engine.Quitting) Console.WriteLine ("Dampfer beendet");
	}
}
