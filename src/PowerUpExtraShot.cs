/*
 * Adds no fields or methods; the component's presence on an object is all it provides.
 */
using UnityEngine;

public class PowerUpExtraShot : MonoBehaviour
{

}
