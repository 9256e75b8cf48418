/*
 * Forwards the left door renderer's visibility callbacks to its TrapDoorController, which starts
 * or stops the door loop. trapDoorInstance is assigned by that controller's Awake.
 */
using UnityEngine;
using DG.Tweening;

public class TrapDoorMesh : MonoBehaviour
{
    public TrapDoorController trapDoorInstance;

    void OnBecameVisible()
    {
        trapDoorInstance.BecomeVisible();
    }

    void OnBecameInvisible()
    {
        trapDoorInstance.BecomeInvisible();
    }
}
