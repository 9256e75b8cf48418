// The store's part of the scene: the subscription page's own failure popup and the cross-promo panel.
using UnityEngine;

public static partial class Scene
{
    static void StoreParts()
    {
        // Each store page has its own failure popup, closed until a purchase fails.
        SubscriptionPanelController subscription = ((CanvasMenuManager)shared[typeof(CanvasMenuManager)]).subscriptionPanelInstance;
        subscription.purchaseFailInstance = Child<PurchaseFailController>(subscription, "PurchaseFail");
        subscription.purchaseFailInstance.gameObject.SetActive(false);
        // The small panel promoting the studio's other games; this game is InfinitePool in their list.
        Child<CrossPromoVideoController>(shared[typeof(CanvasManager)], "CrossPromo").thisGameName = CrossPromoVideoController.GameName.InfinitePool;
    }
}
