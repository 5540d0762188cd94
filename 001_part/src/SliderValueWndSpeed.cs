/*
 * Sets windMain of the WindZone that FindObjectOfType finds to the given value.
 */
using UnityEngine;

public class SliderValueWndSpeed : MonoBehaviour
{
	public void Set (float value)
	{
		FindObjectOfType<WindZone> ().windMain = value;
	}
}
