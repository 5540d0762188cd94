using UnityEngine;

public class SliderValueWndDirection : MonoBehaviour
{
	// Turns the scene's wind to this many degrees about the vertical.
	public void Set (float value)
	{
		FindObjectOfType<WindZone> ().transform.eulerAngles = new Vector3 (0, value, 0);
	}
}
