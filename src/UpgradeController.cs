/*
 * Sells levels of one upgrade that are saved in PlayerPrefs under savedString. Start loads the
 * level and refreshes the labels, and OnPressUpgrade pays currentCost through GameManager.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UpgradeController : MonoBehaviour
{

    public int[] upgradeCost;

    public Text costText;

    public Text benefitText;

    public string savedString;

    public Text levelText;

    public int currentLevel {get; set;}

    int currentCost;

    // Start is called before the first frame update
    void Start()
    {
        currentLevel = PlayerPrefs.GetInt(savedString, 0);

        UpdateButtons();
    }

    void UpdateButtons() {
        levelText.text = "Lv." + currentLevel.ToString();

        // Cost rises linearly with level: level 0 costs 100 and level 3 costs 400.
        currentCost = (currentLevel + 1) * 100;

        costText.text = currentCost.ToString();
    }

    public void OnPressUpgrade() {
        // The level only rises, saves and redisplays when the coin reduction succeeds.
        if (GameManager.ReduceCoinBy(currentCost, true)) {
            currentLevel ++;
            PlayerPrefs.SetInt(savedString, currentLevel);

            UpdateButtons();
        }
    }
}
