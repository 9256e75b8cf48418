// The pages and panels that the game shows and hides, with the texts that belong to them: each text
// (or a message that the scene labels) is put under its page or panel, so it closes with it.
using System;
using System.Linq;
using UnityEngine;

public static partial class Scene
{
    /// <summary>(the script, its page or panel field, the fields of the texts under it); a field is
    /// "name", or "name[i]" for one slot of an array.</summary>
    static readonly (Type owner, string panel, string[] parts)[] Panels =
    {
        (typeof(TutorialStopTheBallController), "tutorialHolder[0]", new[] { "welcomeMessageTextTransform", "dragAndReleaseTextTransform" }),
        (typeof(TutorialStopTheBallController), "tutorialHolder[1]", new[] { "tapToStopBallMessageTextTransform" }),
        (typeof(TutorialGameObjectiveController), "tutorialHolder[0]", new[] { "firstMessageTextTransform", "firstMessageSinkBallsTextTransform" }),
        (typeof(TutorialGameObjectiveController), "tutorialHolder[1]", new[] { "secondMessageTextTransform" }),
        (typeof(CanvasManager), "shotsCanvasGroup", new[] { "shotsText", "lifeText", "maxLifeText" }),
        (typeof(NextStepShopController), "actionObject[0]", new[] { "readyToOpenText" }),
        (typeof(NextStepShopController), "actionObject[1]", new[] { "salesTimerText" }),
        (typeof(NextStepShopController), "actionObject[2]", new[] { "readyToCollectText" }),
        (typeof(FreeGiftController), "countdownHolderObj", new[] { "countdownInfoText" }),
        (typeof(MissionManager), "progressCG", new[] { "progressText" }),
        (typeof(IAPShopPageManager), "specialBundleObj", new[] { "specialBundleTimerText", "specialBundlePriceText" }),
        (typeof(IAPShopPageManager), "notEnoughCoins", new[] { "notEnoughCoinsText" }),
        (typeof(IAPShopPageManager), "buyFreeContinueButton", new[] { "freeContinueCostText" }),
        (typeof(IAPShopPageManager), "buyCoinDoublerButton", new[] { "coinDoublerCostText" }),
        (typeof(IAPShopPageManager), "buyUnlimitedMissionButton", new[] { "unlimitedMissionCostText" }),
        (typeof(IAPShopPageManager), "subscribeButton", new[] { "subscriptionButtonWeeklyPriceText" }),
        (typeof(SubscriptionPanelController), "subscribeButton", new[] { "subscriptionButtonWeeklyPriceText" }),
        (typeof(ShopMenuController), "areaInfoObj", new[] { "areaNameText" }),
        (typeof(ShopMenuController), "shopTitleObj", new[] { "floorNameText" }),
        (typeof(ShopMenuController), "basementTitleObj", new[] { "basementFloorNameText" }),
        (typeof(ShopMenuController), "upgradeButtonHolder", new[] { "upgradeButtonText" }),
        (typeof(ShopMenuController), "readyToSellObj", new[] { "numberOfHatsToBeSoldText" }),
        (typeof(ShopMenuController), "actionMenuStateList[0]", new[] { "readyToSellObj" }),
        (typeof(ShopMenuController), "actionMenuStateList[1]", new[] { "sellingHatsText", "timeRemainingText", "incomeText" }),
        (typeof(ShopMenuController), "actionMenuStateList[2]", new[] { "readyToCollectText", "awardButtonText" }),
        (typeof(UpgradeCostumeController), "requirementHolder", new[] { "requirementText" }),
        (typeof(UpgradeMenuInteriorController), "upgradeButtonCoin", new[] { "upgradeCostCoinText" }),
        (typeof(UpgradeMenuInteriorController), "upgradeButtonGem", new[] { "upgradeCostGemText" }),
        (typeof(AbilityContentController), "coinHolder", new[] { "coinText" }),
        (typeof(CostumeContentController), "levelTextHolder", new[] { "levelText" }),
        (typeof(CostumeContentController), "stockHolder", new[] { "stockText" }),
        (typeof(CustomerOrderBannerController), "hatholderObjList[0]", new[] { "progressTextList[0]" }),
        (typeof(CustomerOrderBannerController), "hatholderObjList[1]", new[] { "progressTextList[1]" }),
        (typeof(CustomerOrderBannerController), "hatholderObjList[2]", new[] { "progressTextList[2]" }),
        (typeof(CustomerOrderManager), "progressCG", new[] { "progressOrderText" }),
        (typeof(MarketplaceButtonController), "timerRibbonObject", new[] { "countdownInfoText" }),
    };

    /// <summary>Puts each panel's texts under it, in every scene object and prefab.</summary>
    static void PutTextsUnderPanels()
    {
        var all = roots.Concat(inactive).Append(assets.gameObject).SelectMany(go => go.GetComponentsInChildren<Component>(true)).ToList();
        foreach (var (owner, panel, parts) in Panels)
            foreach (Component c in all.Where(owner.IsInstanceOfType))
                foreach (string part in parts)
                    SlotOf(c, part).SetParent(SlotOf(c, panel), false);
    }

    /// <summary>The transform of the object in a field ("name", or "name[i]" for one slot of an array).</summary>
    static Transform SlotOf(Component c, string field)
    {
        string[] at = field.TrimEnd(']').Split('[');
        object slot = c.GetType().GetField(at[0]).GetValue(c);
        if (at.Length > 1) slot = ((Array)slot).GetValue(int.Parse(at[1]));
        return slot is GameObject go ? go.transform : ((Component)slot).transform;
    }
}
