/*
 * Singleton kept across scenes that builds a runtime CharacterBallInfo for each entry of
 * characterList, in order; lookups by (int)Character.ID assume that this order matches the enum.
 * Each runtime info loads its save file and then takes its rarity text, color and unlock
 * probability from the per-tier arrays. The manager counts total, new and unlocked characters,
 * stores the main character index in PlayerPrefs with -1 meaning random, and keeps a gacha pool of
 * non-SPECIAL characters. Most members are static and go through instance, so Awake must have run
 * before they are used.
 */
using System;
using System.Collections.Generic;
using I2.Loc;
using UnityEngine;
using Debug = UnityEngine.Debug;

public class CharacterManager : MonoBehaviour
{
    public static CharacterManager instance;
    public CharacterBallInfo characterInfoPrefab;

    /*  Character List    */
    public CharacterBallInfo[] characterList;

    public List<CharacterBallInfo> characterBallInfoList { get; set; }

    public int mainCharacterIndex { get; set; }

    public float[] unlockProbabilityList;
    public string[] rarityDescription;
    public int numberOfVehicleToUnlock { get; set; }
    public int numberOfIsNew { get; set; }
    public int numberOfVehicle { get; set; }
    public int numberOfUnlocked { get; set; }
    public Color[] rarityColor;

    private int cheapestUpgradeCoinCost;
    private int cheapestUpgradeBoltCost;
    private List<CharacterBallInfo> characterGachaList;

    private void Awake()
    {
        // A second manager destroys only this component, not its GameObject, and skips all
        // loading.
        if (instance != null)
        {
            Destroy(this);
        }
        else
        {
            DontDestroyOnLoad(this);
            instance = this;

            //Load saved file
            //If not exist, create a new file
            LoadCharacterProgressOnStart();
            // Read after loading; the default 0 selects CharacterBall01, and a stored -1 selects
            // random mode.
            mainCharacterIndex = PlayerPrefs.GetInt("MainCharacter", 0);

            UpdateCharacterGachaList();
        }
    }

    public static Character.ID GetMainCharacterID()
    {
        return (Character.ID)instance.mainCharacterIndex;
    }

    public static string GetRarityDescription(Character.ID characterID)
    {
        return instance.characterBallInfoList[(int)characterID].rarityDescription;
    }

    public static Color GetRarityColor(Character.ID characterID)
    {
        return instance.characterBallInfoList[(int)characterID].rarityColor;

    }

    public static int NumberOfCharacterUnlocked
    {
        get { return instance.numberOfUnlocked; }
    }

    /// <summary>
    /// Starts at index 1, so CharacterBall01 can never be drawn, and leaves out SPECIAL tier; the
    /// pool holds the characterList entries, not the runtime infos.
    /// </summary>
    private void UpdateCharacterGachaList()
    {
        instance.characterGachaList = new List<CharacterBallInfo>();
        for (int i = 1; i < characterList.Length; i++)
        {
            if (characterList[i].tier != Tier.Type.SPECIAL)
            {
                instance.characterGachaList.Add(characterList[i]);
            }
        }
    }

    /// <summary>
    /// Draws a uniform float in [0, 1] and passes when it is at most the tier's probability; 0.2
    /// passes about one draw in five, and 1 always passes.
    /// </summary>
    private bool IsProbabilityMet(Character.ID characterID)
    {
        if (UnityEngine.Random.Range(0f, 1f) <= characterBallInfoList[(int)characterID].unlockProbability)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Rejection sampling: picks a uniform index and keeps it only if its probability test passes,
    /// otherwise it draws a new index. Overall odds are therefore proportional to tier probability:
    /// with one 0.5 character and one 0.1 character, they come back in a 5:1 ratio. The loop ends
    /// only when a test passes, and the characterList entry's GameObject is returned.
    /// </summary>
    public static GameObject GetRandomCharacterToUnlock()
    {
        int randomIndex = UnityEngine.Random.Range(0, instance.characterGachaList.Count);
        while (true)
        {
            if (instance.IsProbabilityMet(instance.characterGachaList[randomIndex].characterID))
                break;
            randomIndex = UnityEngine.Random.Range(0, instance.characterGachaList.Count);
        }

        return instance.characterGachaList[randomIndex].gameObject;

    }

    /// <summary>
    /// A non-negative index returns that characterList entry's controller; -1 makes every call pick
    /// a random unlocked character.
    /// </summary>
    public static CharacterBallController GetMainCharacter()
    {
        if (instance.mainCharacterIndex > -1)
        { 
            return instance.characterList[instance.mainCharacterIndex].GetComponent<CharacterBallController>();
        }
        else
        {
            return instance.GetRandomCharacter();
        }
    }
    
    public static CharacterBallController GetCharacterFromCharacterID(Character.ID characterIDInput)
    {
        return instance.characterList[(int)characterIDInput].GetComponent<CharacterBallController>();
    }

    public static CharacterBallController GetAnyRandomCharacter()
    {
        // Random.Range with ints excludes the maximum, so this picks from index 1 up to the last
        // entry, never CharacterBall01, whatever the unlock state.
        return instance.characterList[UnityEngine.Random.Range(1, instance.characterList.Length)].GetComponent<CharacterBallController>();
    }

    /// <summary>
    /// Unlock state comes from the runtime infos but the controllers come from characterList at the
    /// same index, so both lists must be in the same order.
    /// </summary>
    private CharacterBallController GetRandomCharacter()
    {
        List<CharacterBallController> unlockedCharacterList = new List<CharacterBallController>();
        for (int i = 0; i < characterBallInfoList.Count; i++)
        {
            if (characterBallInfoList[i].isUnlocked)
            {
                unlockedCharacterList.Add(characterList[i].GetComponent<CharacterBallController>());
            }
        }

        return unlockedCharacterList[UnityEngine.Random.Range(0, unlockedCharacterList.Count)];
    }

    public CharacterBallInfo GetCharacterInfoWithIndex(int index)
    {
        return characterBallInfoList[index];
    }

    /// <summary>
    /// Only rarityDescription is translated again from the per-tier keys; character names are
    /// translated when a card is filled.
    /// </summary>
    public static void UpdateCharacterListForLocalization()
    {
        for (int i = 0; i < instance.characterBallInfoList.Count; i++)
        {
            int characterTierIndex = (int)instance.characterBallInfoList[i].tier;

            instance.characterBallInfoList[i].rarityDescription = LocalizationManager.GetTranslation(instance.rarityDescription[characterTierIndex]);
        }
    }

    /// <summary>
    /// Clearing isNew here keeps numberOfIsNew in step with the flags; the info is saved even when
    /// nothing changed, and the index is stored under MainCharacter.
    /// </summary>
    public static void SetMainCharacter(Character.ID characterID)
    {
        instance.mainCharacterIndex = (int)characterID;
        if (instance.characterBallInfoList[instance.mainCharacterIndex].isNew)
        {
            instance.characterBallInfoList[instance.mainCharacterIndex].isNew = false;
            instance.numberOfIsNew--;
        }
        instance.characterBallInfoList[instance.mainCharacterIndex].SaveProgress();
        PlayerPrefs.SetInt("MainCharacter", instance.mainCharacterIndex);
    }
    
    /// <summary>
    /// -1 is the random marker that GetMainCharacter checks; it is stored under the same key as a
    /// normal choice.
    /// </summary>
    public void SetMainCharacterRandom()
    {
        mainCharacterIndex = -1;
        PlayerPrefs.SetInt("MainCharacter", mainCharacterIndex);
    }

    /// <summary>
    /// Returns runtime infos for the given entries, unlocked ones first and locked ones after, each
    /// group in input order. Example: input IDs 3, 1, 2 with only 2 unlocked gives 2, 3, 1. An ID
    /// listed twice appears twice.
    /// </summary>
    public static List<CharacterBallInfo> GetCharacterListForCharacterID(CharacterBallInfo[] characterInfoList)
    {
        List<CharacterBallInfo> sortedList = new List<CharacterBallInfo>();

        //Filter unlocked first 1st Priority
        for (int i = 0; i < characterInfoList.Length; i++)
        {
            int currentCharacterInfoID = (int)characterInfoList[i].characterID;
            if (instance.characterBallInfoList[currentCharacterInfoID].isUnlocked)
            {
                sortedList.Add(instance.characterBallInfoList[currentCharacterInfoID]);
            }
        }

        //Filter locked after
        for (int i = 0; i < characterInfoList.Length; i++)
        {
            int currentCharacterInfoID = (int)characterInfoList[i].characterID;
            if (!instance.characterBallInfoList[currentCharacterInfoID].isUnlocked)
            {
                sortedList.Add(instance.characterBallInfoList[currentCharacterInfoID]);
            }
        }

        return sortedList;
    }

    public static List<CharacterBallInfo> GetCharacterBallInfoList()
    {
        return instance.characterBallInfoList;
    }

    /// <summary>
    /// Scans the flags directly rather than reading numberOfIsNew.
    /// </summary>
    public static bool IsAnyCharacterNew()
    {
        for (int i = 0; i < instance.characterBallInfoList.Count; i++)
        {
            if (instance.characterBallInfoList[i].isNew)
            {
                return true;
            }
        }

        return false;
    }

    public static CharacterBallInfo GetCharacterBallInfo(Character.ID characterID)
    {
        return instance.characterBallInfoList[(int)characterID];
    }

    /* CHARACTER SECTION */

    private void LoadCharacterProgressOnStart()
    {
        characterBallInfoList = new List<CharacterBallInfo>();
        for (int i = 0; i < characterList.Length; i++)
        {
            // A separate instance is made for each entry, so the loaded and saved fields live on
            // these copies and the characterList entries stay as set in the editor.
            CharacterBallInfo characterBallInfo = Instantiate(characterInfoPrefab);
            {
                characterBallInfo.characterID = characterList[i].characterID;
                characterBallInfo.characterName = characterList[i].characterName;
                characterBallInfo.uiSpriteImage = characterList[i].uiSpriteImage;
                characterBallInfo.LoadProgress();

                // Parenting under this manager keeps the infos alive across scene loads along with
                // it.
                characterBallInfo.transform.SetParent(transform, false);

                // Set after LoadProgress, so a file saved with the prefab's tier does not win.
                characterBallInfo.tier = characterList[i].tier;
                int tierType = (int)characterList[i].tier;
                // The tier value indexes rarityDescription, rarityColor and unlockProbabilityList,
                // so each array needs one entry per tier.
                characterBallInfo.rarityDescription = LocalizationManager.GetTranslation(rarityDescription[tierType]);
                characterBallInfo.rarityColor = rarityColor[tierType];
                characterBallInfo.unlockProbability = unlockProbabilityList[tierType];

                characterBallInfoList.Add(characterBallInfo);

                // These counters start here; later unlocks add to them in UnlockCharacterWithID.
                numberOfVehicle++;

                if (characterBallInfo.isNew)
                    numberOfIsNew++;
                if (characterBallInfo.isUnlocked)
                    numberOfUnlocked++;
            }
        }
    }

    /// <summary>
    /// Searches by ID instead of indexing, so an ID that is not in the list returns false.
    /// </summary>
    public static bool IsCharacterIDUnlocked(Character.ID characterIDInput)
    {
        for (int i = 0; i < instance.characterBallInfoList.Count; i++)
        {
            if (instance.characterBallInfoList[i].characterID == characterIDInput)
            {
                return instance.characterBallInfoList[i].isUnlocked;
            }
        }

        return false;
    }

    public static void UnlockCharacterWithID(Character.ID characterIDToUnlock)
    {
        for (int i = 0; i < instance.characterBallInfoList.Count; i++)
        {
            if (instance.characterBallInfoList[i].characterID == characterIDToUnlock)
            {
                // The counters follow the flags that UnlockCharacter sets.
                if (!instance.characterBallInfoList[i].isNew)
                {
                    instance.numberOfIsNew++;
                }
                if (!instance.characterBallInfoList[i].isUnlocked)
                {
                    instance.numberOfUnlocked++;
                }
                instance.characterBallInfoList[i].UnlockCharacter();
            }
        }
    }

    /// <summary>
    /// Starts at index 1, leaving CharacterBall01, which loading already unlocks; each call marks
    /// the character new and saves its file.
    /// </summary>
    public static void UnlockAllCharacters()
    {
        for (int i = 1; i < instance.characterBallInfoList.Count; i++)
        {
            instance.characterBallInfoList[i].UnlockCharacter();
        }
    }
}
