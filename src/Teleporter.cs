/*
 * Drops the object to y = -0.5 with a bouncing ease on Appear and records the first player entry
 * into its trigger.
 */
using DG.Tweening;
using UnityEngine;

public class Teleporter : MonoBehaviour
{
	public Vector3 teleportToPosition { get; set; }

	bool teleported;
	
	public void Appear()
	{
		transform.DOMoveY(-0.5f, 0.75f).SetEase(Ease.OutBounce);
	}

	void OnTriggerEnter(Collider other)
	{
		// teleported latches so only the first entry counts.
		if (other.gameObject.layer == CONSTANTS.LAYER_PLAYER && !teleported)
		{
            teleported = true;
		}
	}
}
