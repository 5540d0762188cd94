/*
 * Moves this object's local position each frame using the scroll wheel and the WASD keys, with x
 * or a double click resetting it. It then ties height to depth and limits how far it can go.
 */
using UnityEngine;

public class MouseScroll : MonoBehaviour
{
    private float MouseMoveY = 0;
    private float MouseMoveX = 0;
    private float LastMouse = 0;
    private bool MouseDouble = false;

    private void LateUpdate() //Update for transforms
    {
        Vector3 pos = transform.localPosition;

        // Each unit of scroll axis moves the object 30 units in depth.
        pos.z += Input.GetAxisRaw("Mouse ScrollWheel") * 30;

        if (Input.GetMouseButtonDown(0))
        {
            float Now = Time.fixedTime;
            // A click within 0.5 seconds of the stored click counts as a double click. The stored
            // time only moves on when a click is not a double.
            if (Now - LastMouse < 0.5)
            {
                MouseDouble = true;
            }
            else
            {
                LastMouse = Now;
            }
        }
        if (Input.GetKey("x") | MouseDouble)
        {
            MouseDouble = false;
            pos.x = 0;
            pos.y = 2.134f;
            pos.z = -16.4f;
        }
        if (Input.GetKey("s"))
        {
            pos.z = pos.z - 1;
        }
        if (Input.GetKey("w"))
        {
            pos.z = pos.z + 1;
        }
        if (Input.GetKey("d"))
        {
            pos.x = pos.x + 1;
        }
        if (Input.GetKey("a"))
        {
            pos.x = pos.x - 1;
        }

        // Height follows depth, so z = -10 gives y = 2. Any z above 5 would give y below -1, which
        // is clamped. This line also replaces the reset's y value.
        pos.y = pos.z * -0.2f;
        if (pos.y < -1f)
        {
            pos.y = -1f;
        }

        if (pos.x > 40)
        {
            pos.x = 40;
        }
        if (pos.x < -40)
        {
            pos.x = -40;
        }

        if (pos.z > 10)
        {
            pos.z = 10;
        }
        transform.localPosition = pos;

    }
}
