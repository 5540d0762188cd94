using UnityEngine;

public class MyPropellerBoat : MonoBehaviour
{
	public float throttle;
	public float engine_rpm;
	public float engine_force;
	public float angle;
	public float rbspeed;
	public int SelectedLine;

	public float maxRpm = 3000;
	public float maxAngle = 30;
	private float direction = 1;

	// The throttle lever runs from 0 to 1 and the rpm follows it at once, negative in reverse.
	public void ThrottleUp ()
	{
		SetThrottle (throttle + 0.01f);
	}

	public void ThrottleDown ()
	{
		SetThrottle (throttle - 0.01f);
	}

	private void SetThrottle (float value)
	{
		throttle = Mathf.Clamp01 (value);
		engine_rpm = throttle * maxRpm * direction;
	}

	public void Brake ()
	{
		engine_force = Mathf.Lerp (engine_force, engine_rpm, 0.1f);
	}

	public void Reverse ()
	{
		direction = -direction;
	}

	public void RudderLeft ()
	{
		angle = Mathf.Clamp (angle + 1, -maxAngle, maxAngle);
	}

	public void RudderRight ()
	{
		angle = Mathf.Clamp (angle - 1, -maxAngle, maxAngle);
	}

	public void Geradeaus ()
	{
		angle = 0;
	}

	void FixedUpdate ()
	{
		// The propeller's force moves 2 % of the way toward the rpm per physics step.
		engine_force += (engine_rpm - engine_force) * 0.02f;
	}
}
