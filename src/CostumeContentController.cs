/*
 * Fills one costume entry of a shop list from a CostumeInfo and keeps its on-screen state in step
 * with it. UpdateContentWithCostumeInfo has to run first, because it stores the CostumeInfo that
 * UpdateLevel, UpdateImageButton and UpdateStockLevel read later. The entry glows when the costume
 * can be upgraded, counts its stock down after a sale, and opens the costume panel at its index
 * when tapped.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class CostumeContentController : ContentController
{
    private Costume.ID costumeID;
    private int cost;

    public Text rarityText;
    public Text stockText;
    public GameObject levelTextHolder;
    public Text levelText;
    public GameObject newText;
    public Animator hatButtonAnimator;
    public Image backingImage;
    public Color[] rarityBackingColor;
    public GameObject stockHolder;

    /// <summary>
    /// Cached copy of the info's stock, used by GetTotalSellingPrice and as the start value of the
    /// countdown in ResetStockLevel.
    /// </summary>
    private int stockLevel;
    private bool isGlowing;

    private CostumeInfo currentCostumeInfo;

    public int index { get; set; }

    public void UpdateLevel()
    {
        // The level is stored from zero but shown from one, so a costumeLevel of 0 fills the
        // format as 1.
        levelText.text = string.Format(currentCostumeInfo.levelDescription, currentCostumeInfo.costumeLevel + 1);
    }

    public void UpdateContentWithCostumeInfo(CostumeInfo costumeInfo, bool isEquipped)
    {
        currentCostumeInfo = costumeInfo;

        nameText.text = costumeInfo.costumeName;

        stockLevel = currentCostumeInfo.stockLevel;
        stockText.text = currentCostumeInfo.stockLevel.ToString();

        checkmarkImage.SetActive(isEquipped);

        if (CostumeManager.IsCostumeNew(costumeInfo.costumeID))
        {
            newText.SetActive(true);
            newText.GetComponent<Animator>().SetBool("isHighlighted", true);
        }
        else
        {
            newText.SetActive(false);
        }

        iconImage.sprite = costumeInfo.uiSpriteImage;
        iconImage.color = Color.white;

        costumeID = costumeInfo.costumeID;
        isUnlocked = CostumeManager.IsCostumeUnlocked(costumeInfo.costumeID);

        // The tier's integer value indexes the colour array, so the array needs one entry for each
        // tier value.
        backingImage.color = rarityBackingColor[(int)costumeInfo.tierType];
        rarityText.color = costumeInfo.rarityColor;
        rarityText.text = costumeInfo.rarityDescription;

        levelText.text = string.Format(currentCostumeInfo.levelDescription, currentCostumeInfo.costumeLevel + 1);

        // Special tiers hide stock and level; the others show both.
        if (costumeInfo.tierType == Tier.Type.SPECIAL)
        {
            stockHolder.SetActive(false);
            levelTextHolder.gameObject.SetActive(false);
        }
        else
        {
            stockHolder.SetActive(true);
            levelTextHolder.gameObject.SetActive(true);
        }

        // Runs after the tier branch, so a locked costume hides stock and level whatever its tier,
        // and shows a black silhouette with a placeholder name.
        if (!isUnlocked)
        {
            iconImage.color = Color.black;
            rarityText.text = string.Empty;
            nameText.text = "???";
            stockHolder.SetActive(false);
            levelTextHolder.gameObject.SetActive(false);
        }


        UpdateImageButton();
    }

    public int GetTotalSellingPrice()
    {
        // Unit price times the cached stock, for example 5 times 3 gives 15.
        return CostumeManager.GetSellingPriceForCostumeID(costumeID) * stockLevel;
    }

    public void UpdateImageButton()
    {
        // Glows only below level 4, and only when the sold-hat quota for the current level is met
        // and the coins cover the upgrade; at level 4 or above it never glows.
        if (currentCostumeInfo.costumeLevel < 4)
        {
            if (currentCostumeInfo.numberOfHatsSold >= CostumeManager.GetQuotaRequirement(currentCostumeInfo.tierType, currentCostumeInfo.costumeLevel) &&
                GameManager.Coin >= currentCostumeInfo.GetUpgradeCost())
            {
                GlowButton();
            }
            else
            {
                NormalButton();
            }
        }
        else
        {
            NormalButton();
        }
    }

    public void GlowButton()
    {
        hatButtonAnimator.SetBool("isHighlighted", true);
        isGlowing = true;
    }

    private void NormalButton()
    {
        hatButtonAnimator.SetBool("isHighlighted", false);
        isGlowing = false;
    }

    public void UpdateStockLevel()
    {
        stockLevel = currentCostumeInfo.stockLevel;
        stockText.text = currentCostumeInfo.stockLevel.ToString();
    }

    public void ResetStockLevel()
    {
        // The stockLevel field keeps its old value; only the displayed number animates to zero,
        // for example from 12 to 0 over 0.25 seconds scaled by the time scale, after a 0.2 second
        // delay.
        CostumeManager.ResetStockFromSale(costumeID);
        int tempAmount = stockLevel;

        DOTween.To(() => tempAmount, x => tempAmount = x, 0, 0.25f * Time.timeScale).SetDelay(0.2f).OnUpdate(delegate ()
        {
            stockText.text = tempAmount.ToString();
        });
    }

    public void HatIstouched()
    {
        if (isUnlocked)
        {
            shopMenuInstance.ShowCostumePanelForIndex(index);
        }

        // Before the upgrade tutorial is reached, a tap clears the glow, even for a locked
        // costume.
        if (GameManager.instance.firstTimeFlowManagerInstance.tutorialState < Tutorial.State.UpgradeHatsTutorial && isGlowing)
        {
            NormalButton();
        }
    }

    public void OnPressImageButton()
    {
        SoundManager.PlayTapSFX();
        GameSingleton.VibrateLight();
        HatIstouched();
    }
}
