/*
 * Holds only the shop-state and floor enums; ShopFloor values double as indices into the tower's
 * floor array.
 */
using DG.Tweening;
using UnityEngine;

public class Shop : MonoBehaviour
{

    public enum ShopState
    {
        ShopClosed, // 0
        ShopIsOpenAndSelling, // 1
        ShopIsWaitingForCollection, // 2
        ShopIsReadyToOpen, // 3
        BasementFloor // 4
    }

    public enum ShopFloor
    {
        Floor1, // 0
        Floor2, // 1
        Floor3, // 2
        Floor4, // 3
        FloorB1, // 4
        FloorB2, // 5
        FloorB3  // 6
    }
}
