/*
 * Floats a boat rigidbody and drives it each physics step with buoyancy at four hull points,
 * engine thrust and sideways push taken from MyPropellerBoat, wind forces and random waves. It
 * also simulates up to six mooring lines, each drawn between a poll object and an Org object, that
 * pull the poll point back toward the Org point once the line is stretched past its stored length.
 * Button_No is the entry point for UI input: it lays, selects, lengthens, shortens and releases
 * lines, switches the pairing mode and the fenders, and refreshes ButtonEvents.ColorChanger after
 * each change. Save writes the pose, the mode flag and the six line flags to an ini file, and
 * Start reads them back and re-lays the saved lines. MReset, Aufgabe1 and Aufgabe2 put the scene
 * into a known state, while Kaos keeps re-rolling a random drift factor.
 */
using System;
using System.Collections;
using System.IO;
using UnityEngine;

public class MyFloatingPhysik : MonoBehaviour {

	public ButtonEvents Buttons;

	public GameObject Windfahne;
	public GameObject Wheel;
	
	public GameObject poll1;
	public GameObject poll2;
	public GameObject poll3;
	public GameObject poll4;
	public GameObject pollM;

	public LineRenderer Dirk;
	public GameObject Dirk1;
	public GameObject Dirk2;

	private LineRenderer line1;
	private LineRenderer line2;
	private LineRenderer line3;
	private LineRenderer line4;
	private LineRenderer line5;
	private LineRenderer line6;
	/// <summary>
	/// Holds 0 when no line is selected, otherwise 1 to 6; Button_No cases 7, 8 and 9 act on this
	/// line.
	/// </summary>
	private int SelectedLine;

	public GameObject line1_Org;
	public GameObject line2_Org;
	public GameObject line3_Org;
	public GameObject line33_Org;	// KaiMauer
	public GameObject line4_Org;

	public GameObject[] Fender;
	
	private GameObject SpWind;
	private GameObject SpWind2;

	private GameObject Ship1;
	private GameObject Ship2;

	/// <summary>
	/// Rest length of each line, set by LegeLeine when the line is laid and reset to 0 when it is
	/// released.
	/// </summary>
	private float Length1 = 0;
	private float Length2 = 0;
	private float Length3 = 0;
	private float Length4 = 0;
	private float Length5 = 0;
	private float Length6 = 0;

	public MyPropellerBoat boat;

	private float waterFloatLevel;
	private Rigidbody rb;
	private Rigidbody windrb;
	private WindZone wind;
	
	
	public Vector3 boatCenterOffset = new Vector3 (0, 0, 0);
	public float boatLenght = 1f;
	public float boatWidth = 1f;
	
	[Range (0, 5)]
	public float waveScale = 0.7f;

	[Range (0, 5)]
	public float waveSpeed = 0.7f;
	
	/// <summary>
	/// Turns stretch into force: dirk is (Org - poll) times stretch times this value, so a 10.5
	/// distance with a 10 rest length gives a force of 10.5 * 0.5 * 20 = 105.
	/// </summary>
	private float LinenFaktor = 20;

	// binding saving
	private string IniFile;
	/// <summary>
	/// Chooses the alternative poll/Org pairing for every line; Button_No 0 and KaiAnlegen change
	/// it.
	/// </summary>
	private bool is_RomKatol = false;
	public bool is_KaiAnleg = false;
	private bool is_fender = false;

	/// <summary>
	/// LegeLeine refuses lines longer than minLen; fieren is the slack added when laying and the
	/// step size for Button_No 7 and 8.
	/// </summary>
	private float minLen = 12;
	private float fieren = 0.1f;
	private float kaos  = 1;
	
	/// <summary>
	/// Cleared at the start of each FixedUpdate and set by any CheckLeinen call that finds its line
	/// taut.
	/// </summary>
	private bool is_dampf = false;
	
	private float wavePowerX;
	private float wavePowerY;

	/// <summary>
	/// The wave coroutines flip these signs; the invert flags stop a second coroutine from starting
	/// while one is still waiting.
	/// </summary>
	private float waveDirX = 1;
	private bool invertWaveXTime = true;
	private float waveDirY = 1;
	private bool invertWaveYTime = true;

	/// <summary>
	/// Reactivates both ships, leaves quay mode, clears collisions, zeroes the engine and releases
	/// every line, then runs Start again, which restores the saved state if the ini file exists.
	/// </summary>
	public void MReset ()
	{
		Ship1.SetActive (true);
		Ship2.SetActive (true);

		KaiAnlegen (false);
		Uncollide ();

		boat.throttle = boat.engine_force = boat.engine_rpm = 0;

		line1.enabled = false;
		Length1 = 0;
		line2.enabled = false;
		Length2 = 0;
		line3.enabled = false;
		Length3 = 0;
		line4.enabled = false;
		Length4 = 0;
		line5.enabled = false;
		Length5 = 0;
		line6.enabled = false;
		Length6 = 0;
		
		// Start schedules Kaos anew, so the running chain is cancelled first.
		CancelInvoke("Kaos");
		Start();
	}
	
	void Start ()
	{
		IniFile = Application.persistentDataPath + "/Shake2Pos.ini";

		rb = GetComponent<Rigidbody> ();
		wind = FindObjectOfType<WindZone>();

		SpWind = GameObject.Find ("SpWind");
		SpWind2 = GameObject.Find ("SpWind2");

		Ship1 = GameObject.Find ("CapsuleShip1");
		Ship2 = GameObject.Find ("CapsuleShip2");
		
		// The lines are made once; MReset switches them off before it calls Start again.
		if (line1 == null)
		{
			line1 = Mk_Line("Line1");
			line2 = Mk_Line("Line2");
			line3 = Mk_Line("Line3");
			line4 = Mk_Line("Line4");
			line5 = Mk_Line("Line5");
			line6 = Mk_Line("Line6");
		}
		
		windrb = Windfahne.GetComponent<Rigidbody>();
		
		// Reads values in the order Save writes them: x, z, yaw, the mode flag, then six line
		// flags. The mode flag comes first so the lines are re-laid with the right pairing.
		if(File.Exists(IniFile)) {
			StreamReader J1 = new StreamReader(IniFile);

			Vector3 myPos = transform.position;
			Vector3 myRot = transform.eulerAngles;
			
			myPos.x = float.Parse(J1.ReadLine());
			myPos.z = float.Parse(J1.ReadLine());
			myRot.y = float.Parse(J1.ReadLine());
			
			transform.position = myPos;
			transform.eulerAngles = myRot;
	
			// With no slack and a 1500 limit, LegeLeine accepts each saved line at its current
			// distance; the usual values are restored afterwards.
			fieren = 0;
			minLen = 1500;
			
			// bool values are written as "True", and CompareTo(null) is non-zero, so a missing
			// line reads as false.
			is_RomKatol = "True".CompareTo(J1.ReadLine())==0;
			
			if("True".CompareTo(J1.ReadLine())==0) Button_No(1);
			if("True".CompareTo(J1.ReadLine())==0) Button_No(2);
			if("True".CompareTo(J1.ReadLine())==0) Button_No(3);
			if("True".CompareTo(J1.ReadLine())==0) Button_No(4);
			if("True".CompareTo(J1.ReadLine())==0) Button_No(5);
			if("True".CompareTo(J1.ReadLine())==0) Button_No(6);
			
			fieren = 0.1f;
			minLen = 12;

			J1.Close();
		}
		foreach (var item in Fender)
		{
			item.SetActive(is_fender);
		}
		
		Invoke("Kaos",10);
		
		Buttons.ColorChanger(SelectedLine, line1.enabled, line2.enabled, line3.enabled, line4.enabled, line5.enabled, line6.enabled, is_RomKatol, is_fender,is_KaiAnleg);
	}

	/// <summary>
	/// The int overload of Random.Range excludes its maximum, so kaos becomes 1, 2 or 3 and the
	/// next roll comes after 5 to 9 seconds. The chain runs until CancelInvoke stops it.
	/// </summary>
	void Kaos()
	{
		kaos = UnityEngine.Random.Range(1, 4);
		Invoke("Kaos",UnityEngine.Random.Range(5, 10));
	}
	
	
	void FixedUpdate () {

		Dirk.transform.position = Dirk1.transform.position; // Quatsch

		is_dampf = false;
		
		// Each enabled line is checked with the same pairing Button_No uses to lay it, chosen from
		// the flags as they are now.
		if(line1.enabled) { if (is_RomKatol) { CheckLeinen(line1, poll1, line4_Org, Length1); } else { CheckLeinen(line1, poll1, line1_Org, Length1); } }
		if(line2.enabled) { if (is_RomKatol) { CheckLeinen(line2, poll2, line3_Org, Length2); } else { CheckLeinen(line2, poll2, line2_Org, Length2); } }
		if(line3.enabled) { if (is_RomKatol) { CheckLeinen(line3, poll3, line4_Org, Length3); } else { CheckLeinen(line3, poll1, line3_Org, Length3); } }
		if(line4.enabled) { if (is_RomKatol)
		{
			if (is_KaiAnleg)
			{
				CheckLeinen(line4, pollM, line1_Org, Length4);
			}
			else
			{
				CheckLeinen(line4, poll4, line3_Org, Length4);
			}
		}
		else { CheckLeinen(line4, poll2, line4_Org, Length4); } }
		if(line5.enabled) { if (is_RomKatol) { CheckLeinen(line5, poll3, line2_Org, Length5); } else { CheckLeinen(line5, poll3, line3_Org, Length5); } }
		if(line6.enabled) { if (is_RomKatol) { CheckLeinen(line6, poll4, line1_Org, Length6); } else { CheckLeinen(line6, poll4, line4_Org, Length6); } }
		
		
		var centerOffset = transform.forward * boatCenterOffset.z + transform.up * boatCenterOffset.y + transform.right * boatCenterOffset.x;
		
		// Four probe points: stern and bow half a length along forward, and the two sides half a
		// width along right.
		Vector3 wheelCenter = transform.position - transform.forward * boatLenght / 2f + centerOffset;
		Vector3 wheelCenter2 = transform.position + transform.forward * boatLenght / 2f + centerOffset;
		Vector3 wheelCenterSb = transform.position - transform.right * boatWidth / 2f + centerOffset;
		Vector3 wheelCenterSb2 = transform.position + transform.right * boatWidth / 2f + centerOffset;

		// Buoyancy grows as the point sinks, and subtracting velocity.y damps bobbing. For
		// example, at y = -0.5, standing still and with gravity 9.81, the force is 1.5 * 9.81 *
		// mass / 4 upward. A negative wavePowerX lowers the stern here, and a positive one lowers
		// the bow below.
		if (IsOnWater (wheelCenter)) {
			float forceLevel = 1f - wheelCenter.y + waterFloatLevel;

			if (wavePowerX < waterFloatLevel) {
				forceLevel += wavePowerX;
			}
			
			Vector3 boatForce = -Physics.gravity * (forceLevel - rb.velocity.y) * rb.mass / 4;
			rb.AddForceAtPosition (boatForce, wheelCenter);
		}
		
		if (IsOnWater (wheelCenter2)) {
			float forceLevel = 1f - wheelCenter2.y + waterFloatLevel;

			if (wavePowerX > waterFloatLevel) {
				forceLevel -= wavePowerX;
			}
			
			Vector3 boatForce = -Physics.gravity * (forceLevel - rb.velocity.y) * rb.mass / 4;
			rb.AddForceAtPosition (boatForce, wheelCenter2);
		}

		// The same scheme across the beam, using wavePowerY for the two sides.
		if (IsOnWater (wheelCenterSb)) {

			float forceLevel = 1f - wheelCenterSb.y + waterFloatLevel;

			if (wavePowerY < waterFloatLevel) {
				forceLevel += wavePowerY;
			}
			
			Vector3 boatForce = -Physics.gravity * (forceLevel - rb.velocity.y) * rb.mass / 4;
			rb.AddForceAtPosition (boatForce, wheelCenterSb);
		}

		if (IsOnWater (wheelCenterSb2)) {

			float forceLevel = 1f - wheelCenterSb2.y + waterFloatLevel;

			if (wavePowerY > waterFloatLevel) {
				forceLevel -= wavePowerY;
			}
			
			Vector3 boatForce = -Physics.gravity * (forceLevel - rb.velocity.y) * rb.mass / 4;
			rb.AddForceAtPosition (boatForce, wheelCenterSb2);
		}
		
		// stabilize it X rotation
		rb.angularVelocity *= 0.95f;
		// Linear velocity is damped by 10% each step.
		rb.velocity *= 0.9f;
		
		// The local forward speed is published as rbspeed before the sideways component is damped
		// by 5%.
		Vector3 lc = transform.InverseTransformDirection (rb.velocity);
		boat.rbspeed = lc.z;
		lc.x *= 0.95f;
		lc = transform.TransformDirection (lc);
		rb.velocity = lc;
		
		float currAngle = boat.angle;
		
		// When going astern slower than 0.9 with the engine reversed, the rudder is scaled by -2 *
		// speed (speed -0.4 gives 0.8); otherwise the factor is 0.6.
		if ((boat.rbspeed < 0) && (boat.rbspeed > -0.9f) && (boat.engine_rpm < 0)) {
			currAngle *= -2f * boat.rbspeed;
		} else {
			currAngle *= 0.6f;
		}
		
		// Thrust is rotated by the rudder angle about the vertical axis and applied at the stern,
		// but only while that point is below the water.
		Vector3 dir = Quaternion.Euler (0, currAngle, 0) *  transform.forward;
		
		if (IsOnWater (wheelCenter)) {
			rb.AddForceAtPosition (dir * boat.engine_force * 6f * Time.deltaTime, wheelCenter);
		}
		
		// Below speed 0.5, rpm pushes the stern sideways with factor 0.3 - mag. The push is
		// strongest at rest and changes sign between 0.3 and 0.5 (mag 0.4 gives -0.1).
		float mag = Mathf.Abs(boat.rbspeed); 

		if(mag<=0.5f)  // sideways movement, 0 = oneway
		    rb.AddForceAtPosition (transform.right * boat.engine_rpm * -0.005f * (0.3f-mag), wheelCenter); 


		// The wind vector is the WindZone's forward axis times windMain, applied 1.8 times at
		// SpWind and once at SpWind2.
		var windVec = wind.transform.rotation  * Vector3.forward * wind.windMain;
		rb.AddForceAtPosition(windVec * 1.8f, SpWind.transform.position); 
		rb.AddForceAtPosition(windVec, SpWind2.transform.position); // zweiter Spray eigentlich unnötig

		// The relative wind angle is wrapped into (-180, 180]. For example, wind at 90 and boat at
		// 0 gives -90, then 270, then -90.
		float winkel = wind.transform.rotation.eulerAngles.y - transform.rotation.eulerAngles.y - 180;
		if (winkel < 360) winkel += 360;
		if (winkel > 180) winkel -= 360;

		var windsog = Vector3.zero;

		// Inside ±160 degrees the boat drifts sideways, away from the wind side, by windMain *
		// (kaos - |speed|). A boat moving faster than kaos drifts the other way.
		if (winkel >= -160 && winkel <= 160)
		{
			if (winkel<0) windsog = transform.right * wind.windMain * (kaos-Mathf.Abs(boat.rbspeed));
			else windsog = transform.right * -wind.windMain * (kaos-Mathf.Abs(boat.rbspeed));
		}
		
		rb.AddForceAtPosition(windsog, transform.position);

		windrb.AddForce(windVec); // Jackstag IWO Fahne
		
		// The wheel model turns eight times the rudder angle.
		Wheel.transform.localRotation = Quaternion.Euler (0, 0, boat.angle * 8);
		
		// Each coroutine flips its wave direction and re-arms after 2 to 3.5 s, while Lerp eases
		// the power toward ±waveScale. A scale of 0 clears both powers.
		if (waveScale > 0) {
			if (invertWaveXTime) {
				StartCoroutine (changeWaveX ());
			}
			
			if (invertWaveYTime) {
				StartCoroutine (changeWaveY ());
			}

			wavePowerX = Mathf.Lerp (wavePowerX, waveScale * waveDirX, Time.deltaTime * waveSpeed);
			wavePowerY = Mathf.Lerp (wavePowerY, waveScale * waveDirY, Time.deltaTime * waveSpeed);
		} else {
			wavePowerX = wavePowerY = 0;
			
		}
	}
	
	/// <summary>
	/// Builds a hidden line with five points: 0 is Org (set when laid), 1 to 3 are the sag points,
	/// and 4 is the poll.
	/// </summary>
	LineRenderer Mk_Line(string name)
	{
		var lineObject = new GameObject(name);
		var line = lineObject.AddComponent<LineRenderer>();

		line.startWidth = line.endWidth = 0.08f;
		line.positionCount = 5;
		line.material = new Material(Shader.Find("Sprites/Default"));
		line.startColor = line.endColor = Color.black;
		line.enabled = false;			
		return line;
	}

	/// <summary>
	/// Codes: 0 toggles the mode, 1 to 6 lay or select a line, 7 shortens and 8 lengthens the
	/// selected line, 9 releases it, and 99 toggles the fenders. The boat receives the final
	/// selection.
	/// </summary>
	public void Button_No(int BuNo)
	{
		switch (BuNo)
		{
			case 0:{
				// Only allowed while no line is attached, so lines laid through this button keep
				// their pairing.
				if(!line1.enabled && !line2.enabled && !line3.enabled && !line4.enabled && !line5.enabled && !line6.enabled)
				{
					is_RomKatol = !is_RomKatol;
				}
				break;
			}
			case 1:{
				// An already enabled line is only selected. A laying that fails because the line
				// is too long leaves the selection unchanged.
				if(!line1.enabled) { if (is_RomKatol) { Length1 = LegeLeine(line1, poll1, line4_Org);} else { Length1 = LegeLeine(line1, poll1, line1_Org);} }
				if(line1.enabled) SelectedLine = 1;
				break;
			}
			case 2:{
				if(!line2.enabled) { if (is_RomKatol) { Length2 = LegeLeine(line2, poll2, line3_Org);} else { Length2 = LegeLeine(line2, poll2, line2_Org);} }
				if(line2.enabled) SelectedLine = 2;
				break;
			}
			case 3:{
				if(!line3.enabled) { if (is_RomKatol) { Length3 = LegeLeine(line3, poll3, line4_Org);} else { Length3 = LegeLeine(line3, poll1, line3_Org);} }
				if(line3.enabled) SelectedLine = 3;
				break;
			}
			case 4:{
				if(!line4.enabled) { if (is_RomKatol)
				{
					if (is_KaiAnleg)
					{
						Length4 = LegeLeine(line4, pollM, line1_Org);
						}
					else
					{
						Length4 = LegeLeine(line4, poll4, line3_Org);
					}
				} else { Length4 = LegeLeine(line4, poll2, line4_Org);} }
				if(line4.enabled) SelectedLine = 4;
				break;
			}
			case 5:{
				if(!line5.enabled) { if (is_RomKatol) { Length5 = LegeLeine(line5, poll3, line2_Org);} else { Length5 = LegeLeine(line5, poll3, line3_Org);} }
				if(line5.enabled) SelectedLine = 5;
				break;
			}
			case 6:{
				if(!line6.enabled) { if (is_RomKatol) { Length6 = LegeLeine(line6, poll4, line1_Org);} else { Length6 = LegeLeine(line6, poll4, line4_Org);} }
				if(line6.enabled) SelectedLine = 6;
				break;
			}
			// No lower bound is kept; with no selection nothing changes.
			case 7:{
				switch (SelectedLine)
				{
					case 1:{ Length1 -= fieren; break;}
					case 2:{ Length2 -= fieren; break;}
					case 3:{ Length3 -= fieren; break;}
					case 4:{ Length4 -= fieren; break;}
					case 5:{ Length5 -= fieren; break;}
					case 6:{ Length6 -= fieren; break;}
				}
				break;
			}
			case 8:{
				switch (SelectedLine)
				{
					case 1:{ Length1 += fieren; break;}
					case 2:{ Length2 += fieren; break;}
					case 3:{ Length3 += fieren; break;}
					case 4:{ Length4 += fieren; break;}
					case 5:{ Length5 += fieren; break;}
					case 6:{ Length6 += fieren; break;}
				}
				break;
			}
			case 9:{
				switch (SelectedLine)
				{
					case 1:{ line1.enabled = false; Length1 = 0; break;}
					case 2:{ line2.enabled = false; Length2 = 0; break;}
					case 3:{ line3.enabled = false; Length3 = 0; break;}
					case 4:{ line4.enabled = false; Length4 = 0; break;}
					case 5:{ line5.enabled = false; Length5 = 0; break;}
					case 6:{ line6.enabled = false; Length6 = 0; break;}
				}
				// The selection moves to the lowest line still enabled. If none is left and a line
				// was taut in the last step, the boat is stopped and engine force is cut to 30%,
				// then quay mode is left.
				int vSelectedLine = SelectedLine;
				SelectedLine = FindNextSelLine();
				if (SelectedLine == 0)
				{
					if ((vSelectedLine!=0) && (is_dampf))
					{
						rb.velocity = rb.angularVelocity = Vector3.zero;
						boat.engine_force *= 0.3f;
					}
					KaiAnlegen(false);
				}
				break;
			}
			case 99:{
				is_fender = !is_fender;
				foreach (var item in Fender)
				{
					item.SetActive(is_fender);
				}
				break;
			}
		}
		
		Buttons.ColorChanger(SelectedLine, line1.enabled, line2.enabled, line3.enabled, line4.enabled, line5.enabled, line6.enabled, is_RomKatol, is_fender,is_KaiAnleg);

		boat.SelectedLine = SelectedLine;
	}
	
	/// <summary>
	/// Does nothing but refresh the UI if the requested state is already set. Otherwise it swaps
	/// line3_Org with line33_Org and sets both is_KaiAnleg and is_RomKatol to the new state, so
	/// leaving quay mode also clears the alternative pairing.
	/// </summary>
	private void KaiAnlegen(bool KaiAnlege)
	{
		Buttons.ColorChanger(SelectedLine, line1.enabled, line2.enabled, line3.enabled, line4.enabled, line5.enabled, line6.enabled, is_RomKatol, is_fender,is_KaiAnleg);

		if (KaiAnlege)
		{
			if (is_KaiAnleg) { return; }
		}
		else
		{
			if (!(is_KaiAnleg)) { return; }
		}
		
		var lineOrg = line3_Org;
		
		line3_Org = line33_Org;
		line33_Org = lineOrg;

		is_KaiAnleg = is_RomKatol = !is_KaiAnleg;
		
		Buttons.ColorChanger(SelectedLine, line1.enabled, line2.enabled, line3.enabled, line4.enabled, line5.enabled, line6.enabled, is_RomKatol, is_fender,is_KaiAnleg);

		
	}
	
	/// <summary>
	/// Returns the lowest enabled line, or 0 when none is enabled.
	/// </summary>
	private int FindNextSelLine()
	{
		if (line1.enabled) { return 1; }
		if (line2.enabled) { return 2; }
		if (line3.enabled) { return 3; }
		if (line4.enabled) { return 4; }
		if (line5.enabled) { return 5; }
		if (line6.enabled) { return 6; }
		return 0;
	}

	/// <summary>
	/// Fixes point 0 at Org and returns the current distance plus fieren. A distance of 8 gives 8.1
	/// and shows the line; 13 gives 13.1, which is above 12, so the line stays hidden but the
	/// length is still returned.
	/// </summary>
	private float LegeLeine(LineRenderer line, GameObject poll, GameObject Org)
	{
		line.SetPosition(0,Org.transform.position);
		
		float Length = Vector3.Distance(Org.transform.position,poll.transform.position)+fieren;

		if(Length>minLen) 
		{
			line.enabled = false;
		}
		else 
		{
			line.enabled = true;
		}
		
		return Length;
	}
	
	/// <summary>
	/// Places sag points at 75, 50 and 25% of the way from poll to Org. A taut line marks is_dampf,
	/// turns red, pulls at the poll point and eases engine_force 2% toward engine_rpm. A slack line
	/// drops its middle point by the full slack and the outer points by 75% of it.
	/// </summary>
	private void CheckLeinen(LineRenderer line, GameObject poll, GameObject Org, float Length)
	{
		var a = Vector3.Lerp(poll.transform.position,Org.transform.position, 0.75f);
		var b = Vector3.Lerp(poll.transform.position,Org.transform.position, 0.5f);
		var c = Vector3.Lerp(poll.transform.position,Org.transform.position, 0.25f);
		
		line.SetPosition(4,poll.transform.position);

		float LegLength = Vector3.Distance(Org.transform.position,poll.transform.position);

		if( LegLength > Length) 
		{
			is_dampf = true;
			line.endColor = Color.red;
			
			Vector3 dirk = Org.transform.position - poll.transform.position;

			dirk *= (LegLength-Length) * LinenFaktor;

			boat.engine_force += (boat.engine_rpm - boat.engine_force) * 0.02f;

			rb.AddForceAtPosition(dirk, poll.transform.position);
		}
		else
		{
			line.startColor = line.endColor = Color.black;
			var diff = Length-LegLength;
			var diff2 = diff * 0.75f;

			b.y -= diff; // damit man wenns gerissen ist was sieht
			a.y -= diff2;
			c.y -= diff2;
		}

		line.SetPosition(1,a);
		line.SetPosition(2,b);
		line.SetPosition(3,c);
	}

	/// <summary>
	/// Flips the direction at once, then blocks new starts for a random 2 to 3.5 s.
	/// </summary>
	IEnumerator changeWaveX () {
		invertWaveXTime = false;
		waveDirX *= -1;
		yield return new WaitForSeconds (UnityEngine.Random.Range (2f, 3.5f));
		invertWaveXTime = true;
	}

	IEnumerator changeWaveY () {
		invertWaveYTime = false;
		waveDirY *= -1;
		yield return new WaitForSeconds (UnityEngine.Random.Range (2f, 3.5f));
		invertWaveYTime = true;
	}

	/// <summary>
	/// Water is the plane y = 0; points below it count as submerged, and waterFloatLevel is reset
	/// to 0 on every call.
	/// </summary>
	bool IsOnWater (Vector3 pos) {

		waterFloatLevel = 0;

		if(pos.y<0) return true;

		return false;

	}

	/// <summary>
	/// Draws the probe points with radius 1, without boatCenterOffset.
	/// </summary>
	private void OnDrawGizmos() {
		var wheelCenter = transform.position - transform.forward * boatLenght / 2f;
		var wheelCenter2 = transform.position + transform.forward * boatLenght / 2f;
		var wheelCenterSb = transform.position - transform.right * boatWidth / 2f;
		var wheelCenterSb2 = transform.position + transform.right * boatWidth / 2f;

		Gizmos.DrawSphere(wheelCenter,1f);
		Gizmos.DrawSphere(wheelCenter2,1f);
		Gizmos.DrawSphere(wheelCenterSb,1f);
		Gizmos.DrawSphere(wheelCenterSb2,1f);

	}
	
	
	public void Aufgabe1() // Köln 2 Szenario
	{
		if(!is_fender) { Button_No(99); }

		boat.angle = boat.engine_rpm = boat.engine_force = boat.throttle = 0; // Motor Steuerhebel zurücksetzen

		Vector3 myPos = transform.position; 
		Vector3 myRot = transform.eulerAngles;

		line1.enabled = line2.enabled = line3.enabled = line4.enabled = line5.enabled = line6.enabled = false;
		
		KaiAnlegen(true);

		myPos.x = 76.4351f;
		myPos.z = 238;
		
		myRot.y = 180;
		
		transform.position = myPos;
		transform.eulerAngles = myRot;

		fieren = 0;
		minLen = 1500;
		
		Button_No(2);
		Button_No(6);

		fieren = 0.1f;
		minLen = 12;
		
		Ship1.SetActive(false);
		Ship2.SetActive(true);
		
		Uncollide();
	}
	
	/// <summary>
	/// Turns the fenders off, enters quay mode, sets a fixed pose without laying lines and hides
	/// both ships.
	/// </summary>
	public void Aufgabe2() // HAFEN 2 Szenario
	{
		if(is_fender) { Button_No(99); }

		boat.angle = boat.engine_rpm = boat.engine_force = boat.throttle = 0; // Motor Steuerhebel zurücksetzen

		Vector3 myPos = transform.position;
		Vector3 myRot = transform.eulerAngles;
		
		line1.enabled = line2.enabled = line3.enabled = line4.enabled = line5.enabled = line6.enabled = false;
		
		KaiAnlegen(true);
		
		myPos.x = 120f;
		myPos.z = 333;
		
		myRot.y = -124f;
		
		transform.position = myPos;
		transform.eulerAngles = myRot;
			
		Ship1.SetActive(false);
		Ship2.SetActive(false);
	}
	
	/// <summary>
	/// Calls unCollide on the first ChkCollide found under each ship.
	/// </summary>
	private void Uncollide()
	{
		Ship1.GetComponentInChildren<ChkCollide>().unCollide();
		Ship2.GetComponentInChildren<ChkCollide>().unCollide();
	}
	
   /// <summary>
   /// Writes the ten values Start reads back; lengths, fenders and is_KaiAnleg are not stored, so
   /// Start re-lays the saved lines at their distance at load time.
   /// </summary>
   public void Save()
    {
		StreamWriter J1 = new StreamWriter(IniFile);

		J1.WriteLine(transform.position.x);
		J1.WriteLine(transform.position.z);
		J1.WriteLine(transform.eulerAngles.y);
		J1.WriteLine(is_RomKatol);
		J1.WriteLine(line1.enabled);
		J1.WriteLine(line2.enabled);
		J1.WriteLine(line3.enabled);
		J1.WriteLine(line4.enabled);
		J1.WriteLine(line5.enabled);
		J1.WriteLine(line6.enabled);

		J1.Close();
	}
}
