/*
 * Fills one character card in the character menu from a CharacterBallInfo and handles its equip
 * button. A locked character shows a black icon, "???" as its name and no equip button; the
 * equipped character shows the checkmark in place of the button.
 */
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

public class CharacterContentController : ContentController
{
    public CharacterPanelController characterPanelInstance { get; set; }
    public GameObject newText;
    public Text rarityText;
    public Character.ID characterID { get; set; }

    public GameObject equipButtonObj;

    public void UpdateContentWithCharacterInfo(CharacterBallInfo characterInfo, bool isEquipped)
    {
        checkmarkImage.SetActive(isEquipped);
        equipButtonObj.SetActive(!isEquipped);

        nameText.text = GetTermTranslation(characterInfo.characterName);

        if (characterInfo.isNew)
        {
            newText.SetActive(true);
            newText.GetComponent<Animator>().SetBool("isHighlighted", true);
        }
        else
        {
            newText.SetActive(false);
        }

        iconImage.sprite = characterInfo.uiSpriteImage;
        // A card refreshed after its character is unlocked drops the locked silhouette.
        iconImage.color = Color.white;
        rarityText.color = characterInfo.rarityColor;
        rarityText.text = characterInfo.rarityDescription;

        characterID = characterInfo.characterID;
        // The ID and unlock flag are copied onto the card so the equip handler can act without
        // keeping the info object.
        isUnlocked = characterInfo.isUnlocked;

        if (!characterInfo.isUnlocked)
        {
            iconImage.color = Color.black;
            nameText.text = "???";

            equipButtonObj.SetActive(false);
        }
    }

    /// <summary>
    /// Looks the term up with I2 localization: a found term whose translation is empty shows
    /// "#Empty: " followed by the term, and a term that is not found is shown unchanged.
    /// </summary>
    public string GetTermTranslation(string term)
    {
        string Translation;
        if (LocalizationManager.TryGetTranslation(term, out Translation, true, 0, true))
        {
            return string.IsNullOrEmpty(Translation) ? "#Empty: " + term : Translation;
        }

        return term;
    }

    /// <summary>
    /// The new main character is saved through CharacterManager before the panel refresh, so the
    /// refresh reads the new choice; the player's model is then updated with animation.
    /// </summary>
    public void OnPressEquipButton()
    {
        SoundManager.PlayTapSFX();
        GameSingleton.VibrateLight();

        CharacterManager.SetMainCharacter(characterID);
        characterPanelInstance.UpdateCharacterContent();
        GameManager.instance.playerInstance.UpdateCharacterWithAnim(true);
    }
}
