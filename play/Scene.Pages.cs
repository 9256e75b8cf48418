// The pages and panels that the game shows and hides, with the texts that belong to them: each text
// (or a message that the scene labels) is put under its page or panel, so it closes with it.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static partial class Scene
{
    /// <summary>(the script, its page or panel field, the fields of the texts under it); a field is
    /// "name", or "name[i]" for one slot of an array; an array of texts moves whole.</summary>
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
        foreach (var (owner, panel, parts) in Panels)
            foreach (Component c in roots.Concat(inactive).Append(assets.gameObject).SelectMany(go => go.GetComponentsInChildren<Component>(true)).Where(owner.IsInstanceOfType))
            {
                Transform under = (Transform)SlotOf(c, panel);
                foreach (string part in parts)
                    foreach (Transform t in SlotOf(c, part) is Array slots ? slots.Cast<Transform>() : new[] { (Transform)SlotOf(c, part) })
                        t.SetParent(under, false);
            }
    }

    /// <summary>The transform in a field ("name" or "name[i]"), or the transforms of an array field.</summary>
    static object SlotOf(Component c, string field)
    {
        int bracket = field.IndexOf('[');
        string name = bracket < 0 ? field : field.Substring(0, bracket);
        FieldInfo f = null;
        for (Type t = c.GetType(); f == null && t != null; t = t.BaseType)
            f = t.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
        object value = f.GetValue(c);
        if (bracket >= 0) value = ((Array)value).GetValue(int.Parse(field.Substring(bracket + 1).TrimEnd(']')));
        return value is Array all ? all.Cast<object>().Select(TransformOf).ToArray() : TransformOf(value);
    }

    static Transform TransformOf(object slot) => slot is GameObject go ? go.transform : ((Component)slot).transform;
}
