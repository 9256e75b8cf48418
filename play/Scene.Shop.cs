// The shop towers (one per theme, and the ice ones) with their floors, shelves, upgrades and benefits,
// the shop lighting, and the customer orders.
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

public static partial class Scene
{
    /// <summary>The hats on each floor (two a floor, the second shelf comes with star 3): the hats found
    /// in that theme's area (CostumeInfo.canBeFoundInArea), by Themes.Name then floor.</summary>
    static readonly Costume.ID[][][] ShopFloorHats =
    {
        new[] { new[] { Costume.ID.Costume01, Costume.ID.Costume03 }, new[] { Costume.ID.Costume05, Costume.ID.Costume07 }, new[] { Costume.ID.Costume09, Costume.ID.Costume11 } },
        new[] { new[] { Costume.ID.Costume02, Costume.ID.Costume04 }, new[] { Costume.ID.Costume06, Costume.ID.Costume08 }, new[] { Costume.ID.Costume10, Costume.ID.Costume12 } },
    };

    /// <summary>Each floor's five benefits, one a star; the first is the floor's own (its first shelf).</summary>
    static readonly (Benefit.Type type, float value)[][] ShopFloorBenefits =
    {
        new[] { (Benefit.Type.AddNewHat, 0f), (Benefit.Type.SellHatFaster, 0.8f), (Benefit.Type.AddNewHat, 0f), (Benefit.Type.SellHatsMoreExpensive, 0.2f), (Benefit.Type.AddNewFloor, 0f) },
        new[] { (Benefit.Type.AddNewHat, 0f), (Benefit.Type.MissionCountdownFaster, 0.2f), (Benefit.Type.AddNewHat, 0f), (Benefit.Type.SellHatFaster, 0.7f), (Benefit.Type.AddNewFloor, 0f) },
        new[] { (Benefit.Type.AddNewHat, 0f), (Benefit.Type.SpecialTableCountdownFaster, 0.3f), (Benefit.Type.AddNewHat, 0f), (Benefit.Type.SellHatsMoreExpensive, 0.3f), (Benefit.Type.SellHatFaster, 0.5f) },
    };

    /// <summary>Each floor's four upgrade costs (from level 0 to 3); the third is paid in gems.</summary>
    static readonly int[][] ShopUpgradeCosts = { new[] { 50, 150, 10, 400 }, new[] { 300, 600, 20, 1000 }, new[] { 1000, 1500, 30, 3000 } };
    static readonly int[] ShopHatsToOpen = { 1, 3, 5 };
    static readonly float[] ShopSellingTime = { 60f, 300f, 900f };

    static HatShelfController shopShelfPrefab, shopEmptyShelfPrefab;
    static GameObject shopSmokePuff, shopSmokePuffChange, shopSmokePuffHappy, shopSmokePuffInterior, shopConfetti, shopConfettiUpgrade;
    static ParticleSystem shopAppearParticle;

    /// <summary>Builds each theme's shop tower (and the ice towers) under the map, and the lighting.</summary>
    static void ShopTowers(MapManager map)
    {
        ShopLighting();
        shopShelfPrefab = ShopShelf("HatShelf");
        shopEmptyShelfPrefab = ShopShelf("HatShelfEmpty");
        shopSmokePuff = ShopEffect("SmokePuff").gameObject;
        shopSmokePuffChange = ShopEffect("SmokePuffCustomerChange").gameObject;
        shopSmokePuffHappy = ShopEffect("SmokePuffCustomerHappy").gameObject;
        shopSmokePuffInterior = ShopEffect("SmokePuffInterior").gameObject;
        shopConfetti = ShopEffect("Confetti").gameObject;
        shopConfettiUpgrade = ShopEffect("ConfettiCostumeUpgrade").gameObject;
        shopAppearParticle = ShopEffect("AppearParticle");

        CostumeInfo[] hats = ((CostumeManager)shared[typeof(CostumeManager)]).costumeList;
        map.shopTowerList = new[] { ShopTower(map, Themes.Name.Valley, "", hats), ShopTower(map, Themes.Name.Dungeon, "Dungeon", hats) };
        // The one FirstTimeFlowManager and the map point at in the scene; the map picks the current one in Awake.
        Share(map.shopTowerList[0]);
        // The same towers in their holiday art: same saves, shown instead while the ice event runs.
        map.iceShopTowerValley = IceShopTower(map, map.shopTowerList[0]);
        map.iceShopTowerDungeon = IceShopTower(map, map.shopTowerList[1]);
    }

    static ShopTowerManager ShopTower(MapManager map, Themes.Name theme, string save, CostumeInfo[] hats)
    {
        ShopTowerManager tower = Child<ShopTowerManager>(map, "ShopTower" + theme);
        // The tower stands beside the course, out of the run's way.
        tower.transform.position = new Vector3(-100, 0, 0);
        tower.shopFloorStartingIndex = 0;
        tower.savedFileName = save + "ShopTowerFile";
        tower.smokePuffPrefab = shopSmokePuff;
        tower.smokePuffCustomerChangePrefab = shopSmokePuffChange;
        tower.smokePuffCustomerHappyPrefab = shopSmokePuffHappy;
        tower.confettiPrefab = shopConfetti;
        // The player's ball is put on the current floor at Start.
        Leave(tower, "characterTransform");

        Transform interior = Make("Interior", tower.transform).transform;
        tower.shopFloor = Enumerable.Range(0, 3).Select(i => (FloorController)ShopFloor(interior, (Shop.ShopFloor)i, save,
            ShopFloorHats[(int)theme][i].Select(id => hats[(int)id]).ToArray())).ToArray();

        tower.exteriorGroupTransform = Make("Exterior", tower.transform).transform;
        tower.shopExteriorControllerList = Enumerable.Range(0, 3).Select(i => ShopExterior(tower.exteriorGroupTransform, i)).ToArray();
        tower.constructionBlockerObject = Make("ConstructionBlocker", tower.exteriorGroupTransform);
        tower.doubleCoinObject = Make("CoinDoubler", tower.exteriorGroupTransform);
        tower.unlimitedMissionObject = Make("UnlimitedMission", tower.exteriorGroupTransform);
        tower.freeContinueObject = Make("FreeContinue", tower.exteriorGroupTransform);
        return tower;
    }

    static ShopTowerManager IceShopTower(MapManager map, ShopTowerManager tower)
    {
        ShopTowerManager ice = Object.Instantiate(tower, map.transform);
        ice.name = "Ice" + tower.name;
        ice.gameObject.SetActive(false);
        return ice;
    }

    /// <summary>A floor: shelves for its hats, the player's and customer's spots, four upgrade items,
    /// five benefits and four upgrades. The first floor is in view; the others wait above it.</summary>
    static ShopFloorController ShopFloor(Transform interior, Shop.ShopFloor which, string save, CostumeInfo[] hats)
    {
        int n = (int)which;
        ShopFloorController floor = Make(which.ToString(), interior).AddComponent<ShopFloorController>();
        floor.transform.localPosition = new Vector3(0, n == 0 ? 0 : 100, 0);
        floor.shopFloor = which;
        floor.floorName = "Floor " + (n + 1);
        floor.floorSavedFileName = save + "ShopFloor" + (n + 1);
        floor.savedSellingFinishTimePrefix = save + "SellingFinishTime";
        floor.hatsRequirementToOpenFloor = ShopHatsToOpen[n];
        floor.baseSellingTime = ShopSellingTime[n];
        floor.baseNumberOfShelf = 0;
        floor.costumeInThisLevel = hats;
        floor.hatShelfTransform = hats.Select((h, i) => Make("Shelf" + (i + 1), floor.transform).transform).ToArray();
        floor.hatShelfPrefabList = hats.Select(h => shopShelfPrefab).ToArray();
        floor.hatShelfEmptyPrefab = shopEmptyShelfPrefab;
        floor.playerTransform = ShopMarker(floor, "PlayerSpot");
        floor.customerTransform = ShopMarker(floor, "Customer");
        floor.openSignAnimator = Make("OpenSign", floor.transform).AddComponent<Animator>();
        floor.smokePuffInteriorPrefab = shopSmokePuffInterior;
        floor.confettiCostumeUpgradePrefab = shopConfettiUpgrade;
        floor.upgradableItem = Enumerable.Range(1, 4).Select(i => ShopItem(floor, i)).ToArray();

        Transform benefits = Make("Benefits", floor.transform).transform;
        floor.benefitList = ShopFloorBenefits[n].Select((b, i) => ShopBenefit(benefits, i + 1, b.type, b.value)).ToArray();

        Transform upgrades = Make("Upgrades", floor.transform).transform;
        floor.upgradeList = Enumerable.Range(0, 4).Select(level =>
        {
            UpgradeList upgrade = Make("Level" + (level + 1), upgrades).AddComponent<UpgradeList>();
            upgrade.upgradeCost = ShopUpgradeCosts[n][level];
            upgrade.costType = level == 2 ? UpgradeList.CostType.Gem : UpgradeList.CostType.Coin;
            GameObject go = upgrade.gameObject;
            upgrade.requirementList = level == 0 ? new[] { FloorOpened(go, which, 1) }
                : level == 1 ? new[] { UnlockedHats(go, 2 * n + 2) }
                : level == 2 ? new[] { MissionsDone(go, 3 * n + 2) }
                : n == 0 ? new[] { FloorOpened(go, which, 3), FloorStars(go, 4) }
                : new[] { FloorOpened(go, which, 3) };
            return upgrade;
        }).ToArray();
        return floor;
    }

    /// <summary>A spot on the floor marked by a mesh the floor hides on Awake.</summary>
    static Transform ShopMarker(Component floor, string name)
    {
        GameObject go = Make(name, floor.transform);
        go.AddComponent<MeshRenderer>();
        return go.transform;
    }

    /// <summary>The decoration a star brings: hidden until that star, then it pops up with a particle.</summary>
    static GameObject ShopItem(Component floor, int star)
    {
        ShopFloorUpgradableController item = Make("UpgradeItem" + star, floor.transform).AddComponent<ShopFloorUpgradableController>();
        item.cameraFocusViewTransform = Make("CameraFocus", item.transform).transform;
        InteriorObjectController deco = Make("Decoration", item.transform).AddComponent<InteriorObjectController>();
        deco.gameObject.AddComponent<UpgradableInteriorItemController>();
        deco.appearParticle = shopAppearParticle;
        deco.particleTransform = Make("ParticleSpot", deco.transform).transform;
        return item.gameObject;
    }

    static Benefit ShopBenefit(Transform parent, int star, Benefit.Type type, float value)
    {
        GameObject go = Make("Star" + star, parent);
        Benefit benefit;
        switch (type)
        {
            case Benefit.Type.SellHatFaster:
                BenefitSellHatTime faster = go.AddComponent<BenefitSellHatTime>();
                faster.percentageTime = value;
                benefit = faster;
                break;
            case Benefit.Type.MissionCountdownFaster:
                BenefitMissionCountdown missions = go.AddComponent<BenefitMissionCountdown>();
                missions.percentageFaster = value;
                benefit = missions;
                break;
            case Benefit.Type.SpecialTableCountdownFaster:
                BenefitSpecialTable table = go.AddComponent<BenefitSpecialTable>();
                table.percentageFaster = value;
                benefit = table;
                break;
            default:
                // No class of its own for a new hat or floor (the code reads only their type): the
                // plain benefit with nothing extra.
                BenefitSellHatMoreExpensive dearer = go.AddComponent<BenefitSellHatMoreExpensive>();
                dearer.percentageMoreExpensive = value;
                benefit = dearer;
                break;
        }
        benefit.benefitType = type;
        benefit.benefitDescription = type == Benefit.Type.SellHatFaster ? "Sell hats {0}% faster"
            : type == Benefit.Type.SellHatsMoreExpensive ? "Sell hats for {0}% more"
            : type == Benefit.Type.MissionCountdownFaster ? "New missions {0}% sooner"
            : type == Benefit.Type.SpecialTableCountdownFaster ? "Special table {0}% sooner"
            : type == Benefit.Type.AddNewFloor ? "Add a new floor" : "Add a new hat";
        return benefit;
    }

    static Requirement FloorOpened(GameObject go, Shop.ShopFloor floor, int times)
    {
        RequirementNumberOfFloorOpened r = go.AddComponent<RequirementNumberOfFloorOpened>();
        r.shopFloor = floor;
        r.numberOfTimesRequiredToBeOpened = times;
        r.requirementDescription = "Open {0}: {1}/{2}";
        return r;
    }

    static Requirement UnlockedHats(GameObject go, int hats)
    {
        RequirementNumberOfUnlockedHats r = go.AddComponent<RequirementNumberOfUnlockedHats>();
        r.numberOfRequiredUnlockedHats = hats;
        r.requirementDescription = "Unlock hats: {0}/{1}";
        return r;
    }

    static Requirement MissionsDone(GameObject go, int missions)
    {
        RequirementCompleteNumberOfMissions r = go.AddComponent<RequirementCompleteNumberOfMissions>();
        r.numberOfRequiredMissionToComplete = missions;
        r.requirementDescription = "Complete missions: {0}/{1}";
        return r;
    }

    static Requirement FloorStars(GameObject go, int stars)
    {
        RequirementFloorStarUpgrade r = go.AddComponent<RequirementFloorStarUpgrade>();
        r.amountOfFloorUpgrades = stars;
        r.requirementDescription = "Floor upgrades: {0}/{1}";
        return r;
    }

    /// <summary>A storey of the tower seen from outside: built when its floor is added (the first one at once).</summary>
    static ShopExteriorController ShopExterior(Transform group, int i)
    {
        ShopExteriorController exterior = Make("Exterior" + (i + 1), group).AddComponent<ShopExteriorController>();
        exterior.gameObject.SetActive(false);
        exterior.transform.localPosition = new Vector3(0, 10 * i, 0);
        exterior.shopFloor = (Shop.ShopFloor)i;
        exterior.floorName = "Floor " + (i + 1);
        exterior.hatDecoTransformSlot = Make("HatDeco", exterior.transform).transform;
        exterior.particleTransformSlot = Make("ParticleSlot", exterior.transform).transform;
        exterior.openParticle = Make("OpenParticle", exterior.transform).AddComponent<ParticleSystem>();
        exterior.openParticle.loop = true;
        exterior.upgradeCost = new[] { 0, 500, 1500 }[i];
        exterior.requirementList = i == 0 ? new Requirement[0] : new[] { FloorOpened(exterior.gameObject, (Shop.ShopFloor)(i - 1), 3) };
        return exterior;
    }

    /// <summary>A hat shelf: the slot the hat sits on, its spotlight, and the collider a tap finds (hat layer 17).</summary>
    static HatShelfController ShopShelf(string name)
    {
        HatShelfController shelf = Prefab<HatShelfController>(name);
        shelf.gameObject.layer = 17;
        shelf.gameObject.AddComponent<BoxCollider>();
        shelf.shelfAnimator = shelf.gameObject.AddComponent<Animator>();
        shelf.hatSlotTransform = Make("HatSlot", shelf.transform).transform;
        shelf.cameraFocusTransform = Make("CameraFocus", shelf.transform).transform;
        shelf.spotlight = Make("Spotlight", shelf.transform);
        shelf.spotlight.AddComponent<Light>();
        return shelf;
    }

    /// <summary>A one-shot particle prefab that removes itself when done.</summary>
    static ParticleSystem ShopEffect(string name)
    {
        GameObject fx = Prefab(name);
        ParticleSystem particle = fx.AddComponent<ParticleSystem>();
        fx.AddComponent<CFX_AutoDestructShuriken>();
        return particle;
    }

    /// <summary>The gameplay and shop-interior light rigs, and the shop light the shop menu switches on
    /// and dims or brightens with the floor's state.</summary>
    static void ShopLighting()
    {
        LightingManager lighting = Root<LightingManager>("Lighting");
        lighting.gameplayLighting = Make("GameplayLighting", lighting.transform);
        lighting.gameplayLighting.AddComponent<Light>();
        lighting.interiorShopLighting = Make("InteriorShopLighting", lighting.transform);
        lighting.interiorShopLighting.AddComponent<Light>();
        lighting.interiorShopLighting.SetActive(false);
        GameObject go = Make("ShopLight", lighting.transform);
        go.AddComponent<Light>();
        LightingController shopLight = Share(go.AddComponent<LightingController>());
        shopLight.closeColor = new Color(0.5f, 0.5f, 0.7f);
        shopLight.openColor = new Color(1f, 0.95f, 0.8f);
        go.SetActive(false);
    }

    /// <summary>The daily customer's order sets: the first two in order (the tutorial ones), then any
    /// later one at random. Each order asks for hats of a tier and pays gems.</summary>
    static void CustomerOrders(CustomerOrderManager orders)
    {
        orders.startOfNonTutorialIndex = 2;
        // The shop's order menu: closed until the customer's bubble opens it.
        ShopMenuController shop = (ShopMenuController)shared[typeof(ShopMenuController)];
        shop.customerOrderMenuInstance = Child<CustomerOrderMenuController>(shop, "CustomerOrderMenu");
        shop.customerOrderMenuInstance.gameObject.SetActive(false);
        // No customer and no set until the manager picks them (after the tutorials).
        Leave(orders, "customerInstance", "currentCustomerOrderSet");
        orders.customerOrderSetList = new[]
        {
            OrderSet(1, (Tier.Type.COMMON, 3, 5)),
            OrderSet(2, (Tier.Type.COMMON, 3, 5), (Tier.Type.COMMON, 3, 5)),
            OrderSet(3, (Tier.Type.COMMON, 5, 5), (Tier.Type.RARE, 3, 10)),
            OrderSet(4, (Tier.Type.COMMON, 5, 5), (Tier.Type.RARE, 3, 10), (Tier.Type.EPIC, 1, 15)),
        };
    }

    /// <summary>An order set prefab and its order prefabs; each order saves under its own name.</summary>
    static CustomerOrderSet OrderSet(int number, params (Tier.Type tier, int amount, int gems)[] list)
    {
        CustomerOrderSet set = Prefab<CustomerOrderSet>("CustomerOrderSet" + number);
        set.customerOrderList = list.Select((o, i) =>
        {
            CustomerOrder order = Prefab<CustomerOrder>("CustomerOrder" + number + "_" + (i + 1));
            order.costumeTierToCollect = o.tier;
            order.amountToCollect = o.amount;
            order.gemToReward = o.gems;
            return order;
        }).ToArray();
        return set;
    }
}
