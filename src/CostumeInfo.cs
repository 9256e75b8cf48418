/*
 * Holds one costume's tuning, progress and sale counters, loads and saves them through ES2 under
 * the name of its costume ID, and drives the costume's glow effect. LoadProgress sets the save
 * name, so it has to run before SaveProgress, UnlockCostume or LockCostume. Abilities run
 * according to the costume's level, and the blink methods share one tween, so a new blink replaces
 * the one already running.
 */
using UnityEngine;
using DG.Tweening;

public class CostumeInfo : MonoBehaviour
{
    public float probabilityForEnemySpawnThisCostume;
    public Costume.ID costumeID;
    public Tier.Type tierType;
    public string localisedAreaName;
    public string costumeName;
    public int stockLevel;
    public int costumeLevel;
    public int sellingPrice;
    public string levelDescription { get; set; }

    private string savedFileName;
    private string listeningString;

    public Sprite uiSpriteImage;

    private Tween blinkingTween;
    private Material bodyMaterial;

    public Ability[] abilityList;
    public Vector3 localPosForDeco;
    public Vector3 localRotationForDeco;

    public string rarityDescription { get; set;}
    public Color rarityColor { get; set; }
    public float fileVersion { get; set; }
    public int distanceRequirement { get; set; }
    public int index { get; set; }
    public bool isNew { get; set; }

    [Header("Debug")]
    public bool isUnlocked;

    public int stockLevelCurrentlyOnSale;
    public int numberOfHatsSold;
    public int totalNumberOfHatsSold;

    public Themes.Name canBeFoundInArea;
    public bool hasBeenAddedToAvailableList { get; set; }

    void Awake()
    {
        if (costumeID != Costume.ID.CostumeNone)
        {
            // The placeholder costume ID has no mesh; for other costumes, reading .material gives
            // this renderer its own material instance, so the emission blink affects only this
            // costume.
            bodyMaterial = GetComponentInChildren<MeshRenderer>().material;
        }
    }

    public void ExecuteAbility()
    {
        if (abilityList.Length == 0) return;

        // The level is read again from the manager, and abilities from index 0 through that level
        // run, so level 2 runs the first three.
        costumeLevel = CostumeManager.GetCostumeLevelForID(costumeID);
        for (int i = 0; i < costumeLevel + 1; i++)
        {
            abilityList[i].ExecuteAbility();
        }
    }

    public void BlinkCostume()
    {
        if (costumeID == Costume.ID.CostumeNone) return;
        if (blinkingTween != null)
        {
            blinkingTween.Kill();
        }

        blinkingTween = DOTween.Sequence()
                .SetLoops(10, LoopType.Restart)
                .Append(bodyMaterial.DOColor(Color.white, "_EmissionColor", 0.2f))
                .Append(bodyMaterial.DOColor(Color.black, "_EmissionColor", 0.2f));

        // Speeds up the ten white-black loops by raising the sequence's time scale to 3 over 0.2
        // seconds.
        DOTween.To(() => blinkingTween.timeScale, x => blinkingTween.timeScale = x, 3, 0.2f);
    }

    public int GetQuotaRequirement()
    {
        return CostumeManager.GetQuotaRequirement(tierType, costumeLevel);
    }

    public int GetUpgradeCost()
    {
        return CostumeManager.GetUpgradeCost(tierType, costumeLevel);
    }

    public void BlinkCostumeForAttention()
    {
        if (blinkingTween != null)
        {
            blinkingTween.Kill();
        }

        blinkingTween = DOTween.Sequence()
             .SetLoops(-1, LoopType.Restart)
             .Append(bodyMaterial.DOColor(Color.white, "_EmissionColor", 0.2f))
             .Append(bodyMaterial.DOColor(Color.black, "_EmissionColor", 0.2f));
    }

    public void StopBlinkingCostume()
    {
        if (blinkingTween != null)
        {
            blinkingTween.Kill();
        }

        // Fades the emission back to black so that a blink cut off midway does not leave the
        // costume lit.
        bodyMaterial.DOColor(Color.black, "_EmissionColor", 0.2f);
    }

    public string GetAbilityDescription()
    {
        string allAbilityString = string.Empty;

        for (int i = 0; i < abilityList.Length; i++)
        {
            allAbilityString += abilityList[i].GetAbilityDescription();
            // Lines are joined with no trailing newline; an empty list gives an empty string.
            if (i < abilityList.Length - 1)
            {
                allAbilityString += "\n";
            }
        }

        return allAbilityString;
    }

    public void LoadProgress()
    {
        savedFileName = costumeID.ToString();

        if (ES2.Exists(savedFileName))
        {
            ES2.Load(savedFileName, this);
        }
        else
        {
            // When there is no save yet, the defaults are written at once with version 1.0.
            fileVersion = 1.0f;
            SaveProgress();
        }

        // Applied after loading, so the placeholder costume is unlocked whatever was saved.
        if (costumeID == Costume.ID.CostumeNone) isUnlocked = true;
    }

    public void UnlockCostume()
    {
        isUnlocked = true;
        // Unlocking also flags the costume as new, and both changes are saved immediately.
        isNew = true;
        SaveProgress();
    }
    
    public void LockCostume()
    {
        isUnlocked = false;
        isNew = false;
        SaveProgress();
    }
    
    public void SaveProgress()
    {
        ES2.Save(this, savedFileName);
    }
}
