/*
 * A coin pickup that enlarges its box collider by a GameManager bonus factor; when taken, it
 * reports the coin-collection mission event and credits its value.
 */
using UnityEngine;
public class CoinController : PickupController {

    void Start ()
    {
        Vector3 tempSize = myBoxCollider.size;
        // With ExtraCoinColliderSize 0.25, a 1×1×1 box becomes 1.25 on each axis.
        tempSize *= 1 + GameManager.ExtraCoinColliderSize;
        myBoxCollider.size = tempSize;
    }

    protected override void ExtraActionWhenTaken()
    {
        EventManager.TriggerScoreEvent("MissionCollectCoin", value);
        GameManager.ExtraCoin(value);
    }
}
