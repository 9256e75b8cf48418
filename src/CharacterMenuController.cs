/*
 * Runs the character selection menu: Start selects the first tab and creates one card per runtime
 * character info, marking the card whose index equals the main character index as equipped.
 * UpdateCharacterButton fills the same cards again in place after a change, so the list built in
 * Start must exist and the character count must be unchanged. Each time the menu is enabled it
 * slides up from one screen height below its position.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class CharacterMenuController : MonoBehaviour
{
    public GameObject[] menuList;

    public Transform characterContentTransform;
    public CharacterContentController characterContentPrefab;
    private int characterPreference;

    private List<CharacterContentController> characterContentList;

    public Transform costumeContentTransform;
    public CostumeContentController costumeContentPrefab;
    private CostumeManager costumeManagerInstance;
    private int costumePreference;

    private List<CostumeContentController> costumeContentList;

    private void Start()
    {
        OnPressTabButton(0);
        UpdateCharacter();
    }

    void OnEnable()
    {
        // Moves the panel down by Screen.height at once, then tweens it back to the original y in
        // 0.2 s with OutQuart.
        Vector2 currentPos = GetComponent<RectTransform>().anchoredPosition;
        float defaultY = currentPos.y;
        currentPos.y = currentPos.y - Screen.height;
        GetComponent<RectTransform>().anchoredPosition = currentPos;
        GetComponent<RectTransform>().DOAnchorPosY(defaultY, 0.2f).SetEase(Ease.OutQuart);
    }

    private void UpdateCharacter()
    {
        characterContentList = new List<CharacterContentController>();
        // In random mode the index is -1, so no card matches and none is marked equipped.
        characterPreference = CharacterManager.instance.mainCharacterIndex;
        for (var i = 0; i < CharacterManager.instance.characterBallInfoList.Count; i++)
        {
            var characterContent =
                Instantiate(characterContentPrefab, characterContentTransform);
            characterContent.characterPanelInstance = GameManager.instance.canvasMgrInstance.characterPanelInstance;

            // Card index i is also the info's list position and, by the manager's ordering, its
            // Character.ID value, so comparing it with the main index finds the equipped card.
            characterContent.UpdateContentWithCharacterInfo(CharacterManager.instance.characterBallInfoList[i], characterPreference == i);
            characterContentList.Add(characterContent);
        }
    }
    
    public void UpdateCharacterButton()
    {
        characterPreference = CharacterManager.instance.mainCharacterIndex;
        for (var i = 0; i < CharacterManager.instance.characterBallInfoList.Count; i++)
        {
            characterContentList[i].UpdateContentWithCharacterInfo(CharacterManager.instance.characterBallInfoList[i], characterPreference == i);
        }
    }

    /// <summary>
    /// Activates only the menu at the given index and hides the rest; an index outside the array
    /// hides them all.
    /// </summary>
    public void OnPressTabButton(int index)
    {
        SoundManager.PlayTapSFX();
        GameSingleton.VibrateLight();
        for (var i = 0; i < menuList.Length; i++)
        {
            menuList[i].SetActive(i == index);
        }
    }

    /// <summary>
    /// Closing is done through GameManager rather than by deactivating this object here.
    /// </summary>
    public void OnPressCloseButton()
    {
        SoundManager.PlayCancelSFX();
        GameSingleton.VibrateLight();
        GameManager.HideShopMenu();
    }
}
