/*
 * Keeps this object's rotation to yaw only by zeroing the X and Z Euler angles every frame.
 */
using UnityEngine;

public class RadarController : MonoBehaviour
{
    private Vector3 rotation;

    private void Update()
    {
        rotation = transform.rotation.eulerAngles;
        rotation.x = 0;
        rotation.z = 0;
        transform.rotation = Quaternion.Euler(rotation);
    }
}
