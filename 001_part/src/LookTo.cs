/*
 * Turns this object every frame so that it faces the lookTo transform.
 */
using UnityEngine;

public class LookTo : MonoBehaviour
{
    public Transform lookTo;

    private void Update()
    {
        this.transform.LookAt(lookTo);
    }
}
