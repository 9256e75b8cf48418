using System.Collections.Generic;
using UnityEngine;

public class FanController : MonoBehaviour
{
    public Vector3 Force = Vector3.zero;

    List<Collider> objects = new List<Collider>();

    void FixedUpdate()
    {
        // A collider destroyed inside the trigger sends no exit, and one without a body has
        // nothing to push: both are dropped.
        objects.RemoveAll(o => o == null || o.attachedRigidbody == null);
        for (int i = 0; i < objects.Count; i++)
        {
            Rigidbody rb = objects[i].attachedRigidbody;
            // Applied every physics step for as long as the collider stays inside the trigger.
            rb.AddForce(Force);
        }
    }

    void OnTriggerEnter(Collider other)
    {
        // A body with several colliders is listed once per collider, so it gets Force once per
        // collider.
        objects.Add(other);
    }

    void OnTriggerExit(Collider other)
    {
        objects.Remove(other);
    }
}
