/*
 * When the player enters this trigger, asks the switch manager to open the doors and sinks the
 * switch to y -0.5 over 0.2 s.
 */
using UnityEngine;
using DG.Tweening;

public class SwitchController : MonoBehaviour
{
    public SwitchManager switchManagerInstance;

	void OnTriggerEnter(Collider other)
	{
	    if (other.gameObject.layer == CONSTANTS.LAYER_PLAYER)
        {
            switchManagerInstance.SwitchAction();
            transform.DOMoveY(-0.5f, 0.2f);
        }
	}
}
