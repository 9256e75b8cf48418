/*
 * Keeps one character's saved state: LoadProgress fills this component from an ES2 file named
 * after the character ID, or writes a fresh file with fileVersion 1, and UnlockCharacter sets the
 * flags and saves at once.
 */
using UnityEngine;

public class CharacterBallInfo : MonoBehaviour
{
    /* FILE PROPERTIES */
    public bool isUnlocked;
    public bool isNew { get; set; }

    /* IN GAME PROPERTIES */
    public Character.ID characterID;
    public string characterName;
    public Tier.Type tier;

    public float unlockProbability { get; set; }
    public string rarityDescription { get; set; }
    public Color rarityColor { get; set; }

    private string savedFileName;

    /* UI PROPERTIES */
    public Sprite uiSpriteImage;

    public float fileVersion { get; set; }

    // Use this for initialization
    private void Awake()
    {
    }

    public void LoadProgress()
    {
        savedFileName = characterID.ToString();
        if (ES2.Exists(savedFileName))
        {
            ES2.Load(savedFileName, this);
        }
        else
        {
            fileVersion = 1;
            SaveProgress();
        }

        // This runs after loading, so CharacterBall01 is unlocked in memory even if its file says
        // otherwise; the file only changes on its next save.
        if (characterID == Character.ID.CharacterBall01)
        {
            isUnlocked = true;
        }
    }

    public void UnlockCharacter()
    {
        isUnlocked = true;
        isNew = true;
        SaveProgress();
    }

    /// <summary>
    /// savedFileName is only set in LoadProgress, so that must run before SaveProgress or
    /// UnlockCharacter.
    /// </summary>
    public void SaveProgress()
    {
        ES2.Save(this, savedFileName);
    }
}
