/*
 * Keeps the runtime state of every costume for the game and exposes it through static methods on a
 * single persistent instance. Awake builds one CostumeInfo per costumeList entry, loads each one's
 * saved progress and sorts the unlocked ones into per-tier ID lists. Almost every later lookup
 * indexes costumeInfoList by (int)Costume.ID, so the order of costumeList must match the ID
 * values, and entry 0 is treated as none. Stock, sale and upgrade methods change a CostumeInfo and
 * then call its SaveProgress. ResetAvailableCostume starts a run's enemy costume pool, and
 * GetRandomCostumeForEnemyWithDistance widens that pool one tier at a time as distance grows.
 */
using System.Collections.Generic;
using UnityEngine;

public class CostumeManager : MonoBehaviour
{

    /// <summary>
    /// Set by the first Awake; every static member reads through it, so none of them may be called
    /// before that Awake has run.
    /// </summary>
    public static CostumeManager instance;

    /// <summary>
    /// Index into costumeList of the player's chosen costume, saved under the MainCostume key; -1
    /// means GetMainCostume picks a random unlocked costume instead.
    /// </summary>
    public int mainCostumeIndex { get; set; }
    public int numberOfVehicleToUnlock { get; set; }

    /// <summary>
    /// Tallied while loading (unlocked excludes CostumeNone); the new and unlocked counts are then
    /// kept in step by the new-flag, lock and unlock methods.
    /// </summary>
    public int numberOfIsNew { get; set; }
    public int numberOfCostume { get; set; }
    public int numberOfUnlocked { get; set; }

    public string levelDescription { get; set; }

    /// <summary>
    /// Per-run budget of locked costumes that may enter the enemy pool; ResetAvailableCostume
    /// copies it into currentNumberOfNewCostume.
    /// </summary>
    public int maxNumberOfNewCostumePerGameSession;

    public CostumeInfo costumeInfoPrefab;

    /// <summary>
    /// Source costume components; position i here matches costumeInfoList[i] and CostumeInfo.index.
    /// </summary>
    public CostumeInfo[] costumeList;

    public List<CostumeInfo> costumeInfoList;

    /// <summary>
    /// All three arrays are indexed by tier number: the distance at which that tier joins the enemy
    /// pool, and the rarity text key and color copied into each CostumeInfo.
    /// </summary>
    public int[] distanceRequirementForTier;
    public string[] rarityDescription;
    public Color[] rarityColor;

    /// <summary>
    /// Costumes enemies may wear this run; a costume enters it at most once per run, tracked by
    /// CostumeInfo.hasBeenAddedToAvailableList.
    /// </summary>
    public List<CostumeInfo> availableCostumesForEnemy;
    /// <summary>
    /// What the shop tower currently offers, as infos and as IDs, both refreshed by
    /// UpdateCostumeInfoBasedOnTowerLevel.
    /// </summary>
    public List<CostumeInfo> availableCostumeInfoBasedOnTowerLevel;

    public List<Costume.ID> availableCostumeIDBasedOnTowerLevel;

    /// <summary>
    /// Highest tier index already added to the enemy pool this run, from 0 up to 2.
    /// </summary>
    private int currentIndexDistanceRequirement = 0;

    /// <summary>
    /// Quota and upgrade cost tables per tier, indexed by costume level; the lookups clamp the
    /// level against the length of the common quota table.
    /// </summary>
    public int[] commonTierQuotaRequirement;
    public int[] rareTierQuotaRequirement;
    public int[] epicTierQuotaRequirement;

    public int[] commonTierUpgradeCost;
    public int[] rareTierUpgradeCost;
    public int[] epicTierUpgradeCost;

    /// <summary>
    /// Locked costumes that may still join the enemy pool this run; each one added takes one from
    /// it.
    /// </summary>
    private int currentNumberOfNewCostume = 0;

    /// <summary>
    /// Costumes spawned since the last reset, compared against 4 by ShouldSpawnCostumeForTutorial.
    /// </summary>
    private int numberOfCostumeSpawn = 0;

    private int maxNumberOfCostumeSpawn;

    /// <summary>
    /// Unlocked costume IDs per tier that GetRandomCostumeForTier draws from.
    /// </summary>
    public List<Costume.ID> commonUnlockedCostumeIDList;
    public List<Costume.ID> rareUnlockedCostumeIDList;
    public List<Costume.ID> epicUnlockedCostumeIDList;

    private void Awake()
    {
        // A second manager removes itself, so the first remains the only instance.
        if (instance != null) {
            Destroy(this);   
            return;
        }

        DontDestroyOnLoad(this);

        // Set before loading because LoadCostumeProgressOnStart reads instance.costumeList.
        instance = this;

        // Fetched before loading so that every CostumeInfo copies the translated level text.
        levelDescription = I2.Loc.LocalizationManager.GetTranslation("Lvl.{0}");

        // Must come before PopulateCustomIDListForCustomerOrder, which fills the tier lists from
        // the infos built here.
        LoadCostumeProgressOnStart();
        mainCostumeIndex = PlayerPrefs.GetInt("MainCostume", 0);
        PopulateCustomIDListForCustomerOrder();
    }

    /// <summary>
    /// Moves the costume's whole stock onto sale and empties the stock; CompleteHatSaleForCostumeID
    /// later counts that amount as sold. Example: stock 5 becomes 5 on sale and stock 0.
    /// </summary>
    public static void ResetStockFromSale(Costume.ID costumeID) {
        int costumeIndex = (int) costumeID;
        instance.costumeInfoList[costumeIndex].stockLevelCurrentlyOnSale = instance.costumeInfoList[costumeIndex].stockLevel;
        instance.costumeInfoList[costumeIndex].stockLevel = 0;
        instance.costumeInfoList[costumeIndex].SaveProgress();
    }

    /// <summary>
    /// Starts a new run's enemy pool: it refills the new-costume budget and begins at tier 1 before
    /// the meta flow tutorial and at tier 0 otherwise, then rebuilds the tower list and fills the
    /// pool up to that tier.
    /// </summary>
    public static void ResetAvailableCostume()
    {
        instance.currentNumberOfNewCostume = instance.maxNumberOfNewCostumePerGameSession;
        if (GameManager.instance.firstTimeFlowManagerInstance.tutorialState < Tutorial.State.MetaFlowTutorial)
        {
            instance.currentIndexDistanceRequirement = 1;
        }
        else
        {
            instance.currentIndexDistanceRequirement = 0;
        }
        instance.availableCostumesForEnemy.Clear();
        // Left null so that UpdateAvailableCostumesForEnemyWithMaxTier creates a fresh list.
        instance.availableCostumesForEnemy = null;

        // Runs first because it clears every hasBeenAddedToAvailableList flag; otherwise costumes
        // added in the last run would be skipped.
        instance.UpdateCostumeInfoBasedOnTowerLevel();

        UpdateAvailableCostumesForEnemyWithMaxTier(instance.currentIndexDistanceRequirement);
    }

    public static CostumeInfo GetCostumeInfo(Costume.ID costumeID)
    {
        int costumeIndex = (int)costumeID;
       
        return instance.costumeInfoList[costumeIndex];
    }

    /// <summary>
    /// Adds the on-sale amount both to numberOfHatsSold, which upgrades spend, and to
    /// totalNumberOfHatsSold, which only grows; zeroing the on-sale amount keeps a second call from
    /// counting it again.
    /// </summary>
    public static void CompleteHatSaleForCostumeID(Costume.ID costumeID) {
        int costumeIndex = (int)costumeID;
        instance.costumeInfoList[costumeIndex].numberOfHatsSold += instance.costumeInfoList[costumeIndex].stockLevelCurrentlyOnSale;
        instance.costumeInfoList[costumeIndex].totalNumberOfHatsSold += instance.costumeInfoList[costumeIndex].stockLevelCurrentlyOnSale;
        instance.costumeInfoList[costumeIndex].stockLevelCurrentlyOnSale = 0;
        instance.costumeInfoList[costumeIndex].SaveProgress();
    }

    /// <summary>
    /// Spends the quota from the sold count, so any surplus carries into the next level: 13 sold
    /// against a quota of 10 leaves 3. The checks are in CostumeReadyForUpgrade.
    /// </summary>
    public static void UpgradeCostume(Costume.ID costumeID,int quotaRequirement)
    {
        instance.costumeInfoList[(int)costumeID].numberOfHatsSold-= quotaRequirement;
        instance.costumeInfoList[(int)costumeID].costumeLevel++;
        instance.costumeInfoList[(int)costumeID].SaveProgress();
    }

    public static int NumberOfUnlockedCostume
    {
        get {
            return instance.numberOfUnlocked;
        }
    }

    /// <summary>
    /// Starts from the base price and scans the abilities of levels 0 to costumeLevel inclusive, so
    /// abilityList needs at least costumeLevel + 1 entries. Each Ability20 sets the price to
    /// ceil(base × its percentage), and the last one found wins: base 10 with 1.25 gives 13.
    /// </summary>
    public static int GetSellingPriceForCostumeID(Costume.ID costumeID)
    {
        int sellingPriceToReturn  = instance.costumeInfoList[(int)costumeID].sellingPrice;   
        Ability[] abilityList = instance.costumeInfoList[(int)costumeID].abilityList;
        for (int i = 0; i <= instance.costumeInfoList[(int)costumeID].costumeLevel; i++)
        {
            if (abilityList[i].abilityID == Ability.ID.Ability20)
            {
                sellingPriceToReturn = Mathf.CeilToInt(instance.costumeInfoList[(int)costumeID].sellingPrice * abilityList[i].GetComponent<AbilitySellingPrice>().sellingPricePercentage);               
            }
        }
        return sellingPriceToReturn;
    }

    public static int GetStockLevelForCostumeID(Costume.ID costumeID)
    {
        return instance.costumeInfoList[(int)costumeID].stockLevel;
       
    }

	public static Costume.ID GetMainCostumeID()
    {
        return instance.costumeList[instance.mainCostumeIndex].costumeID;
    }

    public static int MainCostumeIndex {
        get {
            return instance.mainCostumeIndex;
        }
    }

    public static int GetDistanceRequirementForTier(int index) {
        return instance.distanceRequirementForTier[index];
    }

    public static int GetCostumeLevelForID(Costume.ID costumeID) {
        
        return instance.costumeInfoList[(int)costumeID].costumeLevel;
    }

    /// <summary>
    /// Costume13 is kept only while a subscription is active; otherwise the choice is replaced with
    /// CostumeNone before it is resolved below.
    /// </summary>
    public static GameObject GetMainCostume()
    {
        if (instance.mainCostumeIndex == (int)Costume.ID.Costume13 && !Purchaser.IsSubscriptionActive)
        {
            SetMainCostume(Costume.ID.CostumeNone);
        }

		// -1, stored by SetMainCostumeRandom, yields a random unlocked costume instead of a fixed
		// one.
		if (instance.mainCostumeIndex > -1)
            return instance.costumeList[instance.mainCostumeIndex].gameObject;
        else
            return instance.GetRandomCostume();
    }

    /// <summary>
    /// Returns the first tower-offered costume whose sold count is at least half of its current
    /// quota but below it: 6 sold against 10 gives 0.6 and qualifies. Falls back to entry 0 when
    /// none does.
    /// </summary>
    public static CostumeInfo GetAvailableHatsNearlyUpgrade()
    {
        for (int i = 0; i < instance.availableCostumeInfoBasedOnTowerLevel.Count; i++)
        {          
            CostumeInfo costumeInfo = instance.availableCostumeInfoBasedOnTowerLevel[i];


            float percentageQuota = ((float)costumeInfo.numberOfHatsSold/GetQuotaRequirement(costumeInfo.tierType,costumeInfo.costumeLevel)); 
            if (percentageQuota >= 0.5f && percentageQuota < 1) {               
                return instance.availableCostumeInfoBasedOnTowerLevel[i];
            }
        }
        return instance.costumeInfoList[0];
    }

    /// <summary>
    /// Returns the first tower-offered costume that CostumeReadyForUpgrade accepts, or entry 0 when
    /// none does.
    /// </summary>
    public static CostumeInfo GetAvailableHatsForUpgrade()
    {
        for (int i = 0; i < instance.availableCostumeInfoBasedOnTowerLevel.Count; i++)
        {
            if (CostumeReadyForUpgrade(instance.availableCostumeInfoBasedOnTowerLevel[i].costumeID)){          
                 return instance.availableCostumeInfoBasedOnTowerLevel[i];
            }    
        }
        return instance.costumeInfoList[0];
    }

    /// <summary>
    /// Ready only when the quota for the current level is met, the tier is not SPECIAL, the level
    /// is below 4 and the coins cover the upgrade cost.
    /// </summary>
    public static bool CostumeReadyForUpgrade(Costume.ID costumeID)
    {
        CostumeInfo costumeInfo = instance.costumeInfoList[(int)costumeID];
        if(costumeInfo.numberOfHatsSold >= GetQuotaRequirement(costumeInfo.tierType,costumeInfo.costumeLevel)
                        && costumeInfo.tierType != Tier.Type.SPECIAL 
                        && costumeInfo.costumeLevel < 4
                        && costumeInfo.GetUpgradeCost() <= GameManager.Coin)
        {
            return true;
        } 
        return false;
    }

    public static int GetTotalStock()
    {
        int totalStock = 0;
        //skip none for indexing
        for (int i = 1; i < instance.costumeInfoList.Count; i++)
        {
            totalStock += instance.costumeInfoList[i].stockLevel;
        }

        return totalStock;
    }

    /// <summary>
    /// Lifetime total, which is not reduced when upgrades spend numberOfHatsSold.
    /// </summary>
    public static int GetTotalHatsSold()
    {
        int totalHatsSold = 0;
        //skip none for indexing
        for (int i = 1; i < instance.costumeInfoList.Count; i++)
        {
            totalHatsSold += instance.costumeInfoList[i].totalNumberOfHatsSold;
        }

        return totalHatsSold;
    }

    /// <summary>
    /// True until 4 spawns have been counted by IncreaseNumberOfCostumeSpawn since the last reset.
    /// </summary>
    public static bool ShouldSpawnCostumeForTutorial()
    {
        return instance.numberOfCostumeSpawn < 4;
    }
    public static void ResetNumberOfCostumeSpawn()
    {
        instance.numberOfCostumeSpawn = 0;
    }

    public static void IncreaseNumberOfCostumeSpawn()
    {
        instance.numberOfCostumeSpawn++;
    }

    public static string GetRarityDescription(Costume.ID costumeID) {
        return instance.costumeInfoList[(int)costumeID].rarityDescription;
    }

    public static Color GetRarityColor(Costume.ID costumeID)
    {
        return instance.costumeInfoList[(int)costumeID].rarityColor;
    }

    public static string GetCostumeName(Costume.ID costumeID)
    {
        return instance.costumeInfoList[(int)costumeID].costumeName;
    }

    public static int NumberOfCommonHats()
    {
        return instance.commonUnlockedCostumeIDList.Count;
    }

    /// <summary>
    /// Rebuilds the three tier lists from every unlocked entry after 0, leaving out other tiers;
    /// calling it refills lists that GetRandomCostumeForTier has drawn from.
    /// </summary>
    public static void PopulateCustomIDListForCustomerOrder()
    {
        instance.commonUnlockedCostumeIDList = new List<Costume.ID>();
        instance.rareUnlockedCostumeIDList = new List<Costume.ID>();
        instance.epicUnlockedCostumeIDList = new List<Costume.ID>();

        for (int i = 1; i < instance.costumeInfoList.Count; i++)
        {
			if (instance.costumeInfoList [i].isUnlocked) {
				if (instance.costumeInfoList [i].tierType == Tier.Type.COMMON) {
					instance.commonUnlockedCostumeIDList.Add (instance.costumeInfoList [i].costumeID);
				} else if (instance.costumeInfoList [i].tierType == Tier.Type.RARE) {
					instance.rareUnlockedCostumeIDList.Add (instance.costumeInfoList [i].costumeID);
				} else if (instance.costumeInfoList [i].tierType == Tier.Type.EPIC) {
					instance.epicUnlockedCostumeIDList.Add (instance.costumeInfoList [i].costumeID);
				} 
			}
        }
    }

    /// <summary>
    /// Draws a random unlocked ID of the tier. Common and rare draws remove the ID, so later calls
    /// don't return it again until the lists are rebuilt, while the epic list keeps its entry.
    /// Returns CostumeNone when the list is empty or the tier is none of the three.
    /// </summary>
    public static Costume.ID GetRandomCostumeForTier(Tier.Type tierType) {

        Costume.ID costumeIDToReturn = Costume.ID.CostumeNone;

        if (tierType == Tier.Type.COMMON)
        {
            if(instance.commonUnlockedCostumeIDList.Count > 0){
                int randomCostumeIDIndex = Random.Range(0, instance.commonUnlockedCostumeIDList.Count);
                costumeIDToReturn = instance.commonUnlockedCostumeIDList[randomCostumeIDIndex];
                instance.commonUnlockedCostumeIDList.RemoveAt(randomCostumeIDIndex);
            }                        
        }
        else if(tierType == Tier.Type.RARE)
        {
            if(instance.rareUnlockedCostumeIDList.Count > 0){
                int randomCostumeIDIndex = Random.Range(0, instance.rareUnlockedCostumeIDList.Count);
                costumeIDToReturn = instance.rareUnlockedCostumeIDList[randomCostumeIDIndex];
                instance.rareUnlockedCostumeIDList.RemoveAt(randomCostumeIDIndex);
            }
        }
        else if(tierType == Tier.Type.EPIC)
        {
            if(instance.epicUnlockedCostumeIDList.Count > 0){
                int randomCostumeIDIndex = Random.Range(0, instance.epicUnlockedCostumeIDList.Count);
                costumeIDToReturn = instance.epicUnlockedCostumeIDList[randomCostumeIDIndex];
            }
                        
        }
        return costumeIDToReturn;
    }

    /// <summary>
    /// Picks uniformly among tower-offered costumes that are both unlocked and common.
    /// </summary>
    public static Costume.ID GetRandomCostumeIDForMission()
    {
        List<Costume.ID> validHatList = new List<Costume.ID>();      

        for (int i = 0; i < instance.availableCostumeIDBasedOnTowerLevel.Count; i++)
        {
            if (IsCostumeUnlocked(instance.availableCostumeIDBasedOnTowerLevel[i]) && CostumeManager.GetCostumeTier(instance.availableCostumeIDBasedOnTowerLevel[i]) == Tier.Type.COMMON)
            {
                validHatList.Add(instance.availableCostumeIDBasedOnTowerLevel[i]);
            }
        }

        return validHatList[Random.Range(0, validHatList.Count)];
    }

    /// <summary>
    /// Copies the tower's current ID list and resolves each ID to its CostumeInfo, clearing the
    /// flag that marks it as already in the enemy pool.
    /// </summary>
    void UpdateCostumeInfoBasedOnTowerLevel()
    {       
        instance.availableCostumeIDBasedOnTowerLevel = GameManager.instance.shopTowerInstance.GetAvailableCostumeIDListBasedOnTowerLevel();
        instance.availableCostumeInfoBasedOnTowerLevel = new List<CostumeInfo>();

        for (int i = 0; i < instance.availableCostumeIDBasedOnTowerLevel.Count; i++)
        {
            CostumeInfo costumeInfo = instance.costumeInfoList[(int)instance.availableCostumeIDBasedOnTowerLevel[i]];
            costumeInfo.hasBeenAddedToAvailableList = false;
            instance.availableCostumeInfoBasedOnTowerLevel.Add(costumeInfo);
        }
        
    }

    /// <summary>
    /// Adds costumes whose tier number is at most maxTier: unlocked ones once per run, and locked
    /// ones only while the new-costume budget lasts, each taking one from it. A later call with a
    /// higher tier adds only what is still missing, and a negative maxTier adds nothing.
    /// </summary>
    public static void UpdateAvailableCostumesForEnemyWithMaxTier(int maxTier) {
        
        if(instance.availableCostumesForEnemy == null)
            instance.availableCostumesForEnemy = new List<CostumeInfo>();

        if(maxTier > -1){
            
            Tier.Type largestTierToFindTopHats = (Tier.Type)maxTier;
        
            for(int i = 0 ; i < instance.availableCostumeInfoBasedOnTowerLevel.Count ; i++){          
                CostumeInfo costumeInfo = instance.availableCostumeInfoBasedOnTowerLevel[i];

                if((int)costumeInfo.tierType <= (int)largestTierToFindTopHats ){
                  
                    if(costumeInfo.isUnlocked){
                        if(!costumeInfo.hasBeenAddedToAvailableList){
                            instance.availableCostumesForEnemy.Add(instance.costumeList[costumeInfo.index]);
                            costumeInfo.hasBeenAddedToAvailableList = true;
                        }
                    } else if(instance.currentNumberOfNewCostume > 0){
                        instance.availableCostumesForEnemy.Add(instance.costumeList[costumeInfo.index]);
                        costumeInfo.hasBeenAddedToAvailableList = true;
                        instance.currentNumberOfNewCostume--;
                    } 
                }
            }
        }
    }

    /// <summary>
    /// Acceptance chance for a drawn costume: a common costume uses its own probability, and other
    /// tiers add GameManager.ExtraRareCostumeProbability, e.g. 0.1 + 0.05 = 0.15.
    /// </summary>
    float GetCostumeSpawn(CostumeInfo inputCostumeInfo){
        if(inputCostumeInfo.tierType == Tier.Type.COMMON){
            return inputCostumeInfo.probabilityForEnemySpawnThisCostume;
        }
        return (inputCostumeInfo.probabilityForEnemySpawnThisCostume +  GameManager.ExtraRareCostumeProbability);
    }

    public static GameObject GetRandomCostumeForEnemyWithDistance(float distance) {

        // When the distance passes the next tier threshold, the pool is widened, once a tier, up to
        // the top tier (index 2).
        if(instance.currentIndexDistanceRequirement < 2 && distance >= instance.distanceRequirementForTier[instance.currentIndexDistanceRequirement+1]){
            CostumeManager.UpdateAvailableCostumesForEnemyWithMaxTier(instance.currentIndexDistanceRequirement+1);
            // Only one tier is added per call, so a large jump in distance catches up over several
            // calls.
            instance.currentIndexDistanceRequirement = Mathf.Min((instance.currentIndexDistanceRequirement+1),2);
        }      

        // Rejection sampling: draw an index uniformly and keep it with that costume's acceptance
        // chance, otherwise draw again. A costume at 0.3 is kept on about 30% of its draws, so
        // costumes with lower chances appear less often.
        int randomCurrentIndexCostumeInListIndex = Random.Range(0, instance.availableCostumesForEnemy.Count);

        while(Random.Range(0.0f,1.0f) > instance.GetCostumeSpawn(instance.availableCostumesForEnemy[randomCurrentIndexCostumeInListIndex])){
            randomCurrentIndexCostumeInListIndex = Random.Range(0, instance.availableCostumesForEnemy.Count);
        }       
        
        return instance.availableCostumesForEnemy[randomCurrentIndexCostumeInListIndex].gameObject;
    }

    /// <summary>
    /// Any tier other than COMMON or RARE, SPECIAL included, reads the epic table; e.g. a RARE
    /// costume at level 2 returns rareTierQuotaRequirement[2].
    /// </summary>
    public static int GetQuotaRequirement(Tier.Type tierType,int currentLevel){
        //return the last index if current level is greater 
        currentLevel = Mathf.Min(currentLevel,instance.commonTierQuotaRequirement.Length-1);
        if(tierType == Tier.Type.COMMON){
            return instance.commonTierQuotaRequirement[currentLevel];
        } else if(tierType == Tier.Type.RARE){
            return instance.rareTierQuotaRequirement[currentLevel];
        } else {
            return instance.epicTierQuotaRequirement[currentLevel];
        }      
    }

    /// <summary>
    /// Same tier and level lookup as GetQuotaRequirement, but over the upgrade cost tables.
    /// </summary>
    public static int GetUpgradeCost(Tier.Type tierType,int currentLevel){
        //return the last index if current level is greater 
        currentLevel = Mathf.Min(currentLevel,instance.commonTierQuotaRequirement.Length-1);
        if(tierType == Tier.Type.COMMON){
            return instance.commonTierUpgradeCost[currentLevel];
        } else if(tierType == Tier.Type.RARE){
            return instance.rareTierUpgradeCost[currentLevel];
        } else {
            return instance.epicTierUpgradeCost[currentLevel];
        }
    }

    /// <summary>
    /// Collects the game objects of unlocked entries in list order and returns a random one;
    /// GetMainCostume uses it for the random choice.
    /// </summary>
    public GameObject GetRandomCostume()
    {
        List<GameObject> validHatList = new List<GameObject>();


        for (int i = 0; i < costumeInfoList.Count; i++)
        {
            if (costumeInfoList[i].isUnlocked)            
            {
                validHatList.Add(costumeList[i].gameObject);
                
            }
        }

        return validHatList[Random.Range(1, validHatList.Count)];               
      

    }

    public CostumeInfo GetCostumeInfoWithIndex(int index)
    {
        return costumeInfoList[index];
    }

    /// <summary>
    /// Clears the new flag once and keeps numberOfIsNew in step; a costume that is already not new
    /// leaves both untouched.
    /// </summary>
    public static void NoMoreNew(Costume.ID costumeID) {
        int costumeIndex = (int)costumeID;
        if (instance.costumeInfoList[costumeIndex].isNew)
        {
            Debug.Log(" is new ");
            Debug.Log(" is new ");
			instance.costumeInfoList [costumeIndex].isNew = false;
            instance.numberOfIsNew--;
            instance.costumeInfoList[costumeIndex].SaveProgress();
        }
        
    }

    /// <summary>
    /// Switching to or from any of the listed costumes sets
    /// GameSingleton.ShouldRestartFromShopMode. The chosen costume stops being new, and its
    /// progress and the index are saved so that Awake restores the choice.
    /// </summary>
    public static void SetMainCostume(Costume.ID costumeID)
    {
        if (instance.mainCostumeIndex == (int)Costume.ID.Costume20 || instance.mainCostumeIndex == (int)Costume.ID.Costume21 
        || instance.mainCostumeIndex == (int)Costume.ID.Costume37 || instance.mainCostumeIndex == (int)Costume.ID.Costume38 
        || instance.mainCostumeIndex == (int)Costume.ID.Costume39 || instance.mainCostumeIndex == (int)Costume.ID.Costume40 
        || instance.mainCostumeIndex == (int)Costume.ID.Costume41 || instance.mainCostumeIndex == (int)Costume.ID.Costume42 
        || costumeID == Costume.ID.Costume20 || costumeID == Costume.ID.Costume21 || costumeID == Costume.ID.Costume37
        || costumeID == Costume.ID.Costume38 || costumeID == Costume.ID.Costume39 || costumeID == Costume.ID.Costume40
        || costumeID == Costume.ID.Costume41 || costumeID == Costume.ID.Costume42)
        {
            GameSingleton.ShouldRestartFromShopMode = true;
        }
        instance.mainCostumeIndex = (int)costumeID;

        if (instance.costumeInfoList[instance.mainCostumeIndex].isNew)
        {
            instance.costumeInfoList[instance.mainCostumeIndex].isNew = false;
            instance.numberOfIsNew--;
        }
        instance.costumeInfoList[instance.mainCostumeIndex].SaveProgress();
        PlayerPrefs.SetInt("MainCostume", instance.mainCostumeIndex);
    }

    /// <summary>
    /// Sums the current stock of the given costumes, looking each one up by its ID.
    /// </summary>
    public static int GetTotalStockForList(CostumeInfo[] costumeInfoInputList)
    {
        int totalStock = 0;
        for (int i = 0; i < costumeInfoInputList.Length; i++)
        {
            totalStock += GetStockLevelForCostumeID(costumeInfoInputList[i].costumeID);
        }
        return totalStock;
    }

    /// <summary>
    /// Stores -1, which GetMainCostume reads as a request for a random unlocked costume.
    /// </summary>
    public void SetMainCostumeRandom()
    {
        mainCostumeIndex = -1;
        PlayerPrefs.SetInt("MainCostume", mainCostumeIndex);
    }

    /// <summary>
    /// Re-translates the level text, names and rarity text for every entry after 0, using the same
    /// keys as LoadCostumeProgressOnStart.
    /// </summary>
    public static void UpdateCostumeListForLocalization()
    {
        
        instance.levelDescription = I2.Loc.LocalizationManager.GetTranslation("Lvl.{0}");
        for (int i = 1; i < instance.costumeInfoList.Count; i++)
        {
            instance.costumeInfoList[i].costumeName = I2.Loc.LocalizationManager.GetTranslation(instance.costumeList[i].costumeName);
            int rarityIndex = (int)instance.costumeList[i].tierType;
            instance.costumeInfoList[i].rarityDescription = I2.Loc.LocalizationManager.GetTranslation(instance.rarityDescription[rarityIndex]);
            instance.costumeInfoList[i].levelDescription = instance.levelDescription;
        }
    }

    /// <summary>
    /// Builds one CostumeInfo per costumeList entry from the prefab and copies in the static data
    /// and translations. It then loads saved progress before tallying the counters, so the counters
    /// reflect the saved state.
    /// </summary>
    void LoadCostumeProgressOnStart()
    {
        costumeInfoList = new List<CostumeInfo>();

        for (int i = 0; i < costumeList.Length; i++)
        {
            CostumeInfo newCostumeInfo = Instantiate(costumeInfoPrefab);
            newCostumeInfo.costumeID = costumeList[i].costumeID;
            newCostumeInfo.abilityList = costumeList[i].abilityList;
            newCostumeInfo.tierType = costumeList[i].tierType;
            newCostumeInfo.costumeName = I2.Loc.LocalizationManager.GetTranslation(costumeList[i].costumeName);
            newCostumeInfo.uiSpriteImage = costumeList[i].uiSpriteImage;
            int rarityIndex = (int)costumeList[i].tierType;
            newCostumeInfo.rarityDescription = I2.Loc.LocalizationManager.GetTranslation(rarityDescription[rarityIndex]);
            newCostumeInfo.levelDescription = levelDescription;
            // rarityIndex is the tier number, so rarityDescription and rarityColor need an entry
            // for every tier in use.
            newCostumeInfo.rarityColor = rarityColor[rarityIndex];                       
            newCostumeInfo.LoadProgress();
            // Kept under the manager's transform rather than at the scene root.
            newCostumeInfo.transform.SetParent(transform, false);
            newCostumeInfo.distanceRequirement = distanceRequirementForTier[(int)costumeList[i].tierType];
            newCostumeInfo.canBeFoundInArea = costumeList[i].canBeFoundInArea;
            newCostumeInfo.localisedAreaName = I2.Loc.LocalizationManager.GetTranslation(instance.costumeList[i].canBeFoundInArea.ToString());
            newCostumeInfo.sellingPrice = costumeList[i].sellingPrice;

            // Links the info back to its costumeList entry; the enemy pool looks the costume up
            // through it.
            newCostumeInfo.index = i;
            costumeInfoList.Add(newCostumeInfo);
            numberOfCostume++;
            if (newCostumeInfo.isNew) numberOfIsNew++;
            if (newCostumeInfo.isUnlocked && newCostumeInfo.costumeID != Costume.ID.CostumeNone) numberOfUnlocked++;
            
        }
    }

    /// <summary>
    /// Adds the amount to every entry, entry 0 included, and marks each one unlocked and new.
    /// </summary>
    public static void IncreaseHatStockBy(int input) {     

        for (int i = 0; i < instance.costumeInfoList.Count; i++)
        {
            instance.costumeInfoList[i].stockLevel += input;
            instance.costumeInfoList[i].isUnlocked = true;
            instance.costumeInfoList[i].isNew = true;
            instance.costumeInfoList[i].SaveProgress();
        }
    }

    /// <summary>
    /// Raises the mission events, adds one to stock and, on the first find, unlocks through
    /// GameManager.UnlockCostume before saving.
    /// </summary>
    public static void IncreaseCostumeStock(CostumeInfo input) {
        EventManager.TriggerEvent("MissionCollectHats");
        EventManager.TriggerHatEvent("MissionCollectSpecificHats", input.costumeID);
        int costumeIndex = (int)input.costumeID;
        instance.costumeInfoList[costumeIndex].stockLevel++;   
        if(!instance.costumeInfoList[costumeIndex].isUnlocked){
             GameManager.UnlockCostume(input);
        }
        instance.costumeInfoList[costumeIndex].SaveProgress();     
    }

    public static Tier.Type GetCostumeTier(Costume.ID costumeID)
    {
        return instance.costumeInfoList[(int)costumeID].tierType;
    }

    public static bool IsCostumeUnlocked(Costume.ID costumeID)
    {     
        return instance.costumeInfoList[(int)costumeID].isUnlocked;
    }

    /// <summary>
    /// Searches by costumeID instead of indexing, and returns false when no entry matches.
    /// </summary>
    public static bool IsCostumeNew(Costume.ID costumeID)
    {
        for (int i = 0; i < instance.costumeInfoList.Count; i++)
        {
            if (instance.costumeInfoList[i].costumeID == costumeID)
            {
                return instance.costumeInfoList[i].isNew;
            }
        }
        return false;
    }

    /// <summary>
    /// numberOfUnlocked drops only if the costume was unlocked, so locking an already locked
    /// costume leaves the count unchanged.
    /// </summary>
    public static void LockCostumeWithID(Costume.ID costumeIDToLock)
    {
        for (int i = 0; i < instance.costumeInfoList.Count; i++)
        {
            if (instance.costumeInfoList[i].costumeID == costumeIDToLock)
            {
                if (instance.costumeInfoList[i].isUnlocked)
                {
                    instance.numberOfUnlocked--;
                }
                instance.costumeInfoList[i].LockCostume();
            }
        }
    }

    /// <summary>
    /// Also puts the ID into its tier's list, so it can be drawn without rebuilding the lists.
    /// </summary>
    public static void UnlockCostumeWithID(Costume.ID costumeIDToUnlock)
    {
        
        for (int i = 0; i < instance.costumeInfoList.Count; i++)
        {
            if (instance.costumeInfoList[i].costumeID == costumeIDToUnlock)
            {               
                instance.costumeInfoList[i].UnlockCostume();
              
                instance.numberOfUnlocked++;  
                if (instance.costumeInfoList[i].tierType == Tier.Type.COMMON)
                {
                    instance.commonUnlockedCostumeIDList.Add(instance.costumeInfoList[i].costumeID);
                }
                else if (instance.costumeInfoList[i].tierType == Tier.Type.RARE)
                {
                    instance.rareUnlockedCostumeIDList.Add(instance.costumeInfoList[i].costumeID);
                }
                else if (instance.costumeInfoList[i].tierType == Tier.Type.EPIC)
                {
                    instance.epicUnlockedCostumeIDList.Add(instance.costumeInfoList[i].costumeID);
                }    
            }
        }
    }
}
