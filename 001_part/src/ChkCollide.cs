/*
 * Turns the first child mesh red when this object collides with an object named Vokto or floor,
 * and unCollide turns it back to grey.
 */
using UnityEngine;

public class ChkCollide : MonoBehaviour
{
    void OnCollisionEnter(Collision col)
    {
        if (col.collider.name == "Vokto" | col.collider.name == "floor")
        {
            this.gameObject.GetComponentInChildren<MeshRenderer>().material.color = Color.red;
        }
    }

    public void unCollide()
    {
        gameObject.GetComponentInChildren<MeshRenderer>().material.color = Color.grey;
    }
}
