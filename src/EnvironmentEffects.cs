/*
 * Holds only the list of environment types and has no behaviour of its own.
 */
using UnityEngine;
using DG.Tweening;
using I2.Loc;
public class EnvironmentEffects : MonoBehaviour
{
    public enum Type
    {
        Clear,
        Raining,
        Snowing,
        Dungeon
    }
}
