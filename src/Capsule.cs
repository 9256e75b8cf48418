/*
 * Declares the four capsule kinds, three common colors and a rare gold, as a nested enum.
 */
using UnityEngine;

public class Capsule : MonoBehaviour
{
    public enum Type{
        COMMON_BLUE,
        COMMON_RED,
        COMMON_GREEN,
        RARE_GOLD
    }
}
