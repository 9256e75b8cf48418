/*
 * Player variant whose CheckLife always returns false and whose post-release hook only writes a
 * debug log.
 */
using UnityEngine;

public class PlayerClonedController : PlayerController {

	protected override void ExtraActionAfterRelease() {
        Debug.Log("got into extra action");
	}

    protected override bool CheckLife() {
        return false;
    }

}
