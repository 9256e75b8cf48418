/*
 * Lists the enemy kinds that spawners request from the pooling manager.
 */
using UnityEngine;

public class Enemy : MonoBehaviour
{
    public enum Type
    {
        Laser,
        GroundSpiky,
        WallSpiky,
        LongGroundSpiky,
        GroundSaw
    }
}
