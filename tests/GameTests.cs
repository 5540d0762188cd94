/*
 * Each test gets its own GameTests instance, so the constructor gives it a scene built fresh after
 * the saved-position file is removed. Tests steer that scene with command strings through Do and
 * check the text Screen returns, or read fields of the motor and physics scripts directly. Some
 * tests call Start again mid-test for a second scene, or run single engine frames with keys put
 * straight into Input.held. Parallel runs are off for the whole assembly because tests share
 * process-wide state: the engine's lists, held keys, console output, current directory and
 * environment variables. Two tests instead start the built game as a separate mono process and
 * parse what it prints.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

// The game's jobs, run through the scene and the typed commands of its start, Dampfer.exe.
public class GameTests
{
	/// <summary>
	/// Climbs four folders up from the test output folder, then goes into 001_part/bin, a folder
	/// named like the test output's parent, and net48; Path.GetFullPath resolves the ".." steps.
	/// </summary>
	public static readonly string GameFolder = Path.GetFullPath (Path.Combine (AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "..", "001_part", "bin",
		new DirectoryInfo (AppDomain.CurrentDomain.BaseDirectory).Parent.Name, "net48"));

	Scene s;

	public GameTests ()
	{
		// Without this a position saved by an earlier test would be restored at Start, as
		// SaveAndRestoreAtTheNextStart shows happens when the file is kept.
		File.Delete (Application.persistentDataPath + "/Shake2Pos.ini");
		s = Start ();
	}

	static Scene Start ()
	{
		var scene = Scene.Build ();
		scene.Command ("run 1");
		return scene;
	}

	/// <summary>
	/// Commands run in order and only the screen after the last one is returned, so checks see
	/// their combined effect.
	/// </summary>
	string Do (params string[] commands)
	{
		foreach (var c in commands) s.Command (c);
		return s.Screen ();
	}

	/// <summary>
	/// Builds one command repeated n times for Do, e.g. Times (10, "key h") gives ten single hauls.
	/// </summary>
	static string[] Times (int n, string command) => Enumerable.Repeat (command, n).ToArray ();

	Transform Boat => s.Boat.transform;
	Rigidbody Body => s.Boat.GetComponent<Rigidbody> ();
	/// <summary>
	/// FindObjectsOfType returns only active renderers, in the order they were added, so Last picks
	/// the newest line of that name, the one of the latest scene after a mid-test Start.
	/// </summary>
	LineRenderer Line (int n) => UnityEngine.Object.FindObjectsOfType<LineRenderer> ().Last (l => l.name == "Line" + n);
	/// <summary>
	/// Mean height of end points 0 and 4 minus the height of middle point 2: ends at 1.0 and 0.8
	/// with the middle at 0.82 give a sag of 0.08.
	/// </summary>
	float Sag (int n) => (Line (n).GetPosition (0).y + Line (n).GetPosition (4).y) / 2 - Line (n).GetPosition (2).y;
	/// <summary>
	/// Maps eulerAngles.y from 0..360 to -180..180: 190 gives (190 + 540) % 360 - 180 = -170 and
	/// the starting 180 gives -180, so Math.Abs (Heading) &lt; 170 means a turn of more than 10°
	/// away from 180.
	/// </summary>
	static float Heading (Transform t) => (t.eulerAngles.y + 540) % 360 - 180;

	[Fact]
	public void DriveAheadTurnAndReverse ()
	{
		var z = Boat.position.z;
		Do ("key UpArrow 100");
		Assert.Equal (1, s.Motor.throttle, 2);
		Assert.Equal (3000, s.Motor.engine_rpm, 0);
		Assert.True (s.Motor.rbspeed > 1 && Boat.position.z < z - 1, "ahead is -z at heading 180");
		var heading = Heading (Boat);
		Do ("key LeftArrow 20", "run 100");
		Assert.Equal (20, s.Motor.angle);
		Assert.Equal (160, s.Physik.Wheel.transform.localRotation.eulerAngles.z, 1);
		Assert.True (Heading (Boat) < heading - 20, "Left turns the bow to port");

		// Down while the rpm is not 0 only throttles down; at rpm 0 it switches to reverse.
		Do ("key DownArrow 150");
		// 150 presses from full throttle only bring the rpm down to 0; reverse needs the further
		// presses below.
		Assert.Equal (0, s.Motor.engine_rpm);
		Do ("key DownArrow 50", "run 200");
		Assert.True (s.Motor.engine_rpm < -1000 && s.Motor.rbspeed < 0);
		// Coming out of reverse works the same way: Up first brings the rpm back to 0 and only
		// further presses go ahead.
		Do ("key UpArrow 60");
		Assert.Equal (0, s.Motor.engine_rpm);
		Do ("key UpArrow 10");
		Assert.True (s.Motor.engine_rpm > 0);
	}

	[Fact]
	public void BothArrowsCentreTheRudderAndBlockSteeringUntilReleased ()
	{
		Do ("key RightArrow 10");
		Assert.Equal (-10, s.Motor.angle);
		// Keys go straight into Input.held and frames run one by one so both arrows are held in
		// the same frame, then Left alone for two more.
		Input.held.Add (KeyCode.LeftArrow);
		Input.held.Add (KeyCode.RightArrow);
		Engine.Frame ();
		Input.held.Remove (KeyCode.RightArrow);
		Engine.Frame ();
		Engine.Frame ();
		// The rudder stays at 0 while Left is still held, because steering stays blocked until
		// both arrows are released.
		Assert.Equal (0, s.Motor.angle);
		Input.held.Clear ();
		// One frame with no key held lifts the block; then five Left presses give 5, one degree
		// each, as ten Right presses gave -10.
		Engine.Frame ();
		Do ("key LeftArrow 5");
		Assert.Equal (5, s.Motor.angle);
	}

	[Fact]
	public void TheBoatFloatsRocksAndDriftsWithTheWind ()
	{
		var start = Boat.position;
		var pitch = new List<float> ();
		// kaos is a private instance field, so it is read by reflection after each run.
		var kaos = typeof (MyFloatingPhysik).GetField ("kaos", BindingFlags.Instance | BindingFlags.NonPublic);
		var rolls = new HashSet<float> ();
		for (int i = 0; i < 120; i++)
		{
			Do ("run 50");
			// Maps the pitch to -180..180 so a small nose-down angle near 360 counts as a small
			// negative number.
			pitch.Add ((Boat.eulerAngles.x + 180) % 360 - 180);
			rolls.Add ((float)kaos.GetValue (s.Physik));
			// The height must stay between -0.5 and 0.05 at every one of the 120 samples.
			Assert.InRange (Boat.position.y, -0.5f, 0.05f);
		}
		Assert.True (pitch.Max () - pitch.Min () > 0.5f, "the waves rock the boat");
		Assert.True (rolls.Count > 1 && rolls.All (k => k >= 1 && k <= 3), "kaos is re-rolled");
		Assert.True (Boat.position.x - start.x > 3, "the wind blows toward +x at 90°");
		Assert.True (Math.Abs (Heading (Boat)) < 170, "and turns the boat");
		Assert.True (s.Physik.Windfahne.GetComponent<Rigidbody> ().velocity.x > 1, "and the flag");
	}

	[Fact]
	public void LinesAreLaidWithin12mSagWhenSlackAndPullWhenTaut ()
	{
		// Button3 is clicked instead of key 3, so both ways of selecting are covered; the last
		// selection, 6, stays selected.
		var screen = Do ("key 1", "key 2", "click Button3", "key 4", "key 5", "key 6");
		Assert.Contains ("selected 6", screen);
		for (int n = 1; n <= 6; n++) Assert.Contains ("line" + n + " laid", screen);
		Assert.Equal (s.Physik.line4_Org.transform.position, Line (6).GetPosition (0));
		Assert.InRange (Sag (6), 0.05f, 0.1f);
		Assert.Equal (Color.black, Line (6).endColor);

		// Hauled in, the line turns red and pulls the boat toward its shore point.
		var shore = s.Physik.line4_Org.transform.position;
		Do (Times (10, "key h"));
		// The distance is taken before the 20 frames run, so the pull is measured over those
		// frames only.
		var d = Vector3.Distance (shore, s.Physik.poll4.transform.position);
		Do ("run 20");
		Assert.Equal (Color.red, Line (6).endColor);
		Assert.True (Vector3.Distance (shore, s.Physik.poll4.transform.position) < d);

		// Far from the quay a line stays off and is not selected; crossed mode takes the other pair.
		s = Start ();
		Boat.position += new Vector3 (20, 0, 0);
		Assert.Contains ("line1 off", Do ("key 1"));
		Assert.Equal (0, s.Motor.SelectedLine);
		Boat.position -= new Vector3 (20, 0, 0);
		Do ("key r", "key 1");
		Assert.Equal (s.Physik.line4_Org.transform.position, Line (1).GetPosition (0));
	}

	[Fact]
	public void HaulSlackenAndReleaseTheSelectedLine ()
	{
		Do ("key 5", "key 1", "key 4", "run 5");
		Do ("key f", "key f");
		Assert.InRange (Sag (4), 0.25f, 0.3f);
		Do ("click Button7");
		Assert.InRange (Sag (4), 0.15f, 0.2f);

		// Release selects the lowest line still laid.
		Assert.Contains ("selected 1", Do ("key l"));
		Assert.Contains ("line4 off", s.Screen ());
		Assert.Contains ("selected 5", Do ("click Button9"));
		Assert.Contains ("selected 0", Do ("key l"));
	}

	[Fact]
	public void ReleasingTheLastLineStopsTheBoatOnlyWhenItWasTaut ()
	{
		Do ("click ButtonA", "press Ja", "key l");
		Assert.Equal (2, s.Motor.SelectedLine);
		Do ("key UpArrow 30", "run 20");
		Assert.Contains ("line2 laid", s.Screen ());
		Assert.NotEqual (Color.red, Line (2).endColor);
		var force = s.Motor.engine_force;
		s.Buttons["Button9"].onClick.Invoke ();
		Assert.Equal (force, s.Motor.engine_force);
		Assert.False (s.Physik.is_KaiAnleg);

		Do ("click ButtonA", "press Ja", "key l");
		Do (Times (15, "key h"));
		Do ("key UpArrow 30", "run 20");
		Assert.Equal (Color.red, Line (2).endColor);
		force = s.Motor.engine_force;
		s.Buttons["Button9"].onClick.Invoke ();
		Assert.Equal (force * 0.3f, s.Motor.engine_force, 1);
		Assert.Equal (Vector3.zero, Body.velocity);
		Assert.False (s.Physik.is_KaiAnleg);
		Assert.Contains ("crossed off | quay off", s.Screen ());
	}

	[Fact]
	public void CrossedModeSwitchesOnlyWithoutLines ()
	{
		Assert.Contains ("crossed on", Do ("key r"));
		Assert.Contains ("crossed off", Do ("click Button0"));
		Do ("key 1");
		Assert.Contains ("crossed off", Do ("key r"));
	}

	[Fact]
	public void FendersAndButtonColours ()
	{
		// Key 0 and ButtonF both toggle the fenders: the first toggle shows all 6 and the next
		// hides them all.
		var screen = Do ("key 0");
		Assert.Contains ("fenders 6 of 6 shown", screen);
		Assert.Contains ("ButtonF yellow", screen);
		screen = Do ("key 1", "key 2");
		Assert.Contains ("Button1 yellow Button2 red Button3 white", screen);
		Assert.Contains ("fenders 0 of 6 shown", Do ("click ButtonF"));

		// Quay mode hides Button0, Button1, Button3 and fenders 1, 4 and 5.
		screen = Do ("click ButtonA", "press Ja");
		Assert.Contains ("Button1 white hidden", screen);
		Assert.Contains ("Button3 white hidden", screen);
		Assert.Contains ("Button0 yellow hidden", screen);
		Assert.Contains ("fenders 3 of 6 shown", screen);
		// Fenders 1, 4 and 5 of the comment above are indices 0, 3 and 4 of the zero-based Fender
		// array.
		Assert.False (s.Physik.Fender[0].activeInHierarchy || s.Physik.Fender[3].activeInHierarchy || s.Physik.Fender[4].activeInHierarchy);
		// A click on a hidden button prints that it is hidden, caught here from the console.
		Assert.Contains ("Button1 is hidden", Console (() => Do ("click Button1")));
	}

	[Fact]
	public void SaveAndRestoreAtTheNextStart ()
	{
		Do ("key r", "key 1", "key 2", "key UpArrow 30", "run 30", "click ButtonS");
		var saved = Boat.position;
		var heading = Boat.eulerAngles.y;
		// This time the file is kept, so the new start reads it and puts the boat back to one
		// decimal in x and z and within 1° in heading.
		s = Start ();
		Assert.Equal (saved.x, Boat.position.x, 1);
		Assert.Equal (saved.z, Boat.position.z, 1);
		Assert.InRange (Boat.eulerAngles.y - heading, -1, 1);
		var screen = s.Screen ();
		Assert.Contains ("line1 laid", screen);
		Assert.Contains ("line2 laid", screen);
		Assert.Contains ("line3 off", screen);
		Assert.Contains ("crossed on", screen);

		// Reset restores the saved mode: crossed, switched on since an uncrossed save, goes off.
		File.Delete (Application.persistentDataPath + "/Shake2Pos.ini");
		s = Start ();
		screen = Do ("key 1", "click ButtonS", "key l", "key r", "click ButtonR");
		Assert.Contains ("line1 laid", screen);
		Assert.Contains ("crossed off", screen);
		Assert.Equal (s.Physik.line1_Org.transform.position, Line (1).GetPosition (0));
	}

	[Fact]
	public void ResetAndCollisionMarks ()
	{
		// Full ahead for 100 presses and 100 frames runs the boat into CapsuleShip1, which the
		// screen then marks red.
		Do ("key UpArrow 100", "run 100");
		Assert.Contains ("ships CapsuleShip1 red CapsuleShip2 grey", s.Screen ());
		Do ("click ButtonA", "press Ja", "key UpArrow 20");
		Assert.Contains ("ships CapsuleShip1 grey hidden CapsuleShip2 grey", s.Screen ());
		// ButtonR shows the hidden ship again, ends quay mode, releases the lines the exercise
		// laid and stops the engine.
		var screen = Do ("click ButtonR");
		Assert.Contains ("ships CapsuleShip1 grey CapsuleShip2 grey", screen);
		Assert.Contains ("quay off", screen);
		Assert.Contains ("line2 off", screen);
		Assert.Contains ("line6 off", screen);
		Assert.Equal (0, s.Motor.engine_rpm);
	}

	[Fact]
	public void Exercises ()
	{
		// ButtonA opens the first exercise's dialog, offering Nein, Ja and Nächste; Ja starts it.
		var screen = Do ("click ButtonA");
		Assert.Contains ("dialog [Aufgabe 1]", screen);
		Assert.Contains ("buttons: Nein, Ja, Nächste", screen);
		screen = Do ("press Ja");
		Assert.Contains ("wind 270° 25", screen);
		Assert.Contains ("quay on | fenders 3 of 6 shown", screen);
		Assert.Contains ("line2 laid", screen);
		Assert.Contains ("line6 laid", screen);
		Assert.Contains ("CapsuleShip1 grey hidden", screen);
		Assert.Contains ("dialog none", screen);
		Assert.Equal (76.4351f, Boat.position.x, 1);

		// Nächste moves on to exercise 2, whose dialog has no Nächste button.
		screen = Do ("click ButtonA", "press Nächste");
		Assert.Contains ("dialog [Aufgabe 2]", screen);
		Assert.Contains ("buttons: Nein, Ja", screen);
		screen = Do ("press Ja");
		Assert.Contains ("wind 90° 25", screen);
		Assert.Contains ("quay on | fenders 0 of 6 shown", screen);
		Assert.Contains ("line2 off", screen);
		Assert.Contains ("CapsuleShip1 grey hidden CapsuleShip2 grey hidden", screen);
		Assert.Equal (120, Boat.position.x, 0);
		Assert.Contains ("dialog none", Do ("click ButtonA", "press Nein"));
	}

	[Fact]
	public void CameraZoomsMovesAndResets ()
	{
		Assert.Contains ("camera x 0.0 y -1.0 z 10.0", Do ("scroll 1"));
		Assert.Contains ("camera x 0.0 y 10.0 z -50.0", Do ("scroll -2"));
		// d and a move the camera 0.8 in x per press: 50 d presses reach 40 and 100 a presses then
		// reach -40.
		Assert.Contains ("camera x 40.0 y 9.0 z -45.0", Do ("key d 50", "key w 5"));
		Assert.Contains ("camera x -40.0", Do ("key a 100"));
		Assert.Contains ("camera x 0.0 y 3.3 z -16.4", Do ("key x"));
		// After s presses and one mouse command, a second mouse command brings the camera back to
		// the position key x gave.
		Do ("key s 5", "mouse");
		Assert.Contains ("camera x 0.0 y 3.3 z -16.4", Do ("mouse"));

		// LookTo: the camera faces the boat wherever it goes.
		Do ("key UpArrow 50", "key RightArrow 30", "run 50");
		var camera = s.Camera.transform;
		var toBoat = (Boat.position - camera.position).normalized;
		// Forward and the unit vector to the boat must differ by less than 0.01 after the boat has
		// driven and turned.
		Assert.True (Vector3.Distance (camera.forward, toBoat) < 0.01f);
	}

	[Fact]
	public void QuitGoesThroughOnApplicationQuitTwice ()
	{
		// ButtonE and the Escape key both end in Engine.Quitting; a new scene is started between
		// them.
		Do ("click ButtonE");
		Assert.True (Engine.Quitting);
		s = Start ();
		Do ("key escape");
		Assert.True (Engine.Quitting);
	}

	[Fact]
	public void UpdateCheck ()
	{
		var source = Path.GetTempFileName ();
		// update.ini is read from the game folder by a relative path, so the current directory
		// moves there; UPDATE_SOURCE names the temporary file the test writes the available
		// version into.
		Environment.CurrentDirectory = GameFolder;
		Environment.SetEnvironmentVariable ("UPDATE_SOURCE", source);
		try
		{
			// Copying the installed update.ini makes the available version equal to the installed
			// 2.0, so nothing newer is offered; writing 2.1 then offers it.
			File.WriteAllText (source, File.ReadAllText ("update.ini"));
			var screen = Do ("click ButtonU");
			Assert.Contains ("dialog [Update] Keine neuere Version verfügbar. / Installiert ist : 2.0 | buttons: OK", screen);
			Assert.Contains ("dialog none", Do ("press OK"));
			File.WriteAllText (source, "2.1");
			screen = Do ("click ButtonU");
			Assert.Contains ("Neue Version ist verfügbar. / Installiert ist : 2.0 /  Verfügbar ist : 2.1 | buttons: Jetzt Update, Nein später", screen);
			Assert.Contains ("dialog none", Do ("press Nein später"));

			// With no version read the box says so and closes with OK.
			File.Delete (source);
			// With the source and any update.neu in the temp folder gone, no available version can
			// be read.
			File.Delete (Path.GetTempPath () + "update.neu");
			Assert.Contains ("dialog [Update] Die verfügbare Version konnte nicht gelesen werden. | buttons: OK", Do ("click ButtonU"));
			Assert.Contains ("dialog none", Do ("press OK"));
		}
		finally
		{
			// The variable is process-wide, so it is cleared even when an assert fails, together
			// with the temporary file.
			Environment.SetEnvironmentVariable ("UPDATE_SOURCE", null);
			File.Delete (source);
		}
	}

	[Fact]
	public void HelpOpensTheManualFromTheGameFolder ()
	{
		Environment.CurrentDirectory = GameFolder;
		Assert.True (File.Exists ("Anleitung/Anleitung.html"));
		// Mono can't shell-open a document: it says "Access denied" for a file that is there.
		Assert.Contains ("Win32Exception: Access denied", Console (() => Do ("click ButtonH")));
		Assert.Contains ("Win32Exception: Access denied", Console (() => Do ("key Pause")));
	}

	/// <summary>
	/// Swaps Console.Out for a StringWriter while the action runs and puts the old writer back in
	/// finally, even if the action throws; this method's name hides System.Console, hence the full
	/// name.
	/// </summary>
	static string Console (Action action)
	{
		var o = System.Console.Out;
		var w = new StringWriter ();
		System.Console.SetOut (w);
		try { action (); }
		finally { System.Console.SetOut (o); }
		return w.ToString ();
	}

	[Fact]
	public void TheStartPrintsTheBoatGainingSpeedAndTurning ()
	{
		// Four reports are expected for three commands: the first still shows heading 180 at rest,
		// then the speed grows and the last heading drops by more than 20.
		var output = Run (GameFolder, "key UpArrow 100\nkey LeftArrow 20\nrun 100\n");
		var boats = System.Text.RegularExpressions.Regex.Matches (output, @"heading (\S+) speed (\S+)").Cast<System.Text.RegularExpressions.Match> ()
			.Select (m => new[] { float.Parse (m.Groups[1].Value), float.Parse (m.Groups[2].Value) }).ToArray ();
		Assert.Equal (4, boats.Length);
		Assert.Equal (new[] { 180f, 0f }, boats[0]);
		Assert.True (boats[1][1] > 1 && boats[2][1] > boats[1][1], "gaining speed");
		Assert.True (boats[3][0] < boats[2][0] - 20, "turning to port");
	}

	public static string Run (string folder, string input)
	{
		var p = System.Diagnostics.Process.Start (new System.Diagnostics.ProcessStartInfo ("mono", "Dampfer.exe")
		{
			WorkingDirectory = folder, UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true
		});
		// Stdin is closed after the input so the game sees its end, and stdout is read to its end
		// before WaitForExit so the child never blocks on a full output pipe.
		p.StandardInput.Write (input);
		p.StandardInput.Close ();
		var output = p.StandardOutput.ReadToEnd ();
		p.WaitForExit ();
		return output;
	}
}
