/*
 * Reads the arrow keys on each physics step to steer, throttle and brake a MyPropellerBoat. It
 * also remembers whether the boat is running forward or in reverse.
 */
using UnityEngine;


public class MyBoatController : MonoBehaviour
{
	public MyPropellerBoat ship;
	private bool geradeaus = false;
	private bool forward = true;



	void FixedUpdate ()
	{
		if (!Input.GetKey (KeyCode.LeftArrow) && !Input.GetKey (KeyCode.RightArrow))
		{
			geradeaus = false;
		}
		// Holding both arrows centres the rudder. The geradeaus flag then blocks single-arrow
		// steering until both arrows are released.
		if (Input.GetKey (KeyCode.LeftArrow) && Input.GetKey (KeyCode.RightArrow))
		{
			ship.Geradeaus ();
			geradeaus = true;
		}
		else if (!geradeaus)
		{
		if (Input.GetKey (KeyCode.LeftArrow))
			ship.RudderLeft();
		
		if (Input.GetKey (KeyCode.RightArrow))
			ship.RudderRight ();
		}


		

		// In reverse the keys swap roles: Down raises the throttle, while Up lowers it and brakes.
		if (forward)
		{
			if (Input.GetKey(KeyCode.UpArrow))
			{
				ship.ThrottleUp();
			}
			else if(Input.GetKey (KeyCode.DownArrow))
			{
				
				ship.ThrottleDown();
				ship.Brake();
			}
		}
		else

			if (Input.GetKey (KeyCode.DownArrow)  ) {

			ship.ThrottleUp ();
		} else if (Input.GetKey (KeyCode.UpArrow)) {

			ship.ThrottleDown ();
			ship.Brake ();
		}	

		// Direction flips only when engine_rpm is zero and the key has just been pressed.
		if (ship.engine_rpm == 0 && Input.GetKeyDown (KeyCode.DownArrow) && forward) {
			forward = false;
			ship.Reverse ();
		} else if (ship.engine_rpm == 0 && Input.GetKeyDown (KeyCode.UpArrow) && !forward) {
			forward = true;
			ship.Reverse ();
		}

	}
}
