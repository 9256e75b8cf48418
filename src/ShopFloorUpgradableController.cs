/*
 * Marks an upgrade item's camera focus point, which ShopFloorController reads.
 */
using UnityEngine;

public class ShopFloorUpgradableController : MonoBehaviour
{
    public Transform cameraFocusViewTransform;
}
