using UnityEngine;
public class GemController : PickupController {

    /// <summary>
    /// The gem twin of CoinController: the box grows once by ExtraGemColliderSize, so 0.2 gives a
    /// box 1.2 times larger.
    /// </summary>
    void Start ()
    {
        Vector3 tempSize = myBoxCollider.size;
        tempSize *= 1 + GameManager.ExtraGemColliderSize;
        myBoxCollider.size = tempSize;
    }

    protected override void ExtraActionWhenTaken()
    {
        // The gem missions listen for the plain event (CONSTANTS.M_COLLECT_GEM), one per gem.
        EventManager.TriggerEvent("MissionCollectGem");
        GameManager.ExtraGem(value);
    }
}
