/*
 * Runs a mission counting games played, adding one on each "PlayNumberOfGames" event. Every game
 * reports "progress/target", saves with ES2 and refreshes the description with the games still
 * needed. Reaching the target completes the mission and stops listening. The target is drawn from
 * totalGamesRandom.
 */
using UnityEngine.UI;
using UnityEngine;

/// <summary>
/// <para>File Name : MissionPlayNumberOfGames.cs.</para>
/// <para>Script used to set the mission play different number of games.</para>
/// </summary>
public class MissionPlayNumberOfGames : Mission
{
    public int[] totalGamesRandom;
    public int totalGames;

    private void Start()
    {
        UpdateDescription();
    }

    protected override int GetIndexOfRandomTotal()
    {
        for (int i = 0; i < totalGamesRandom.Length; i++)
        {
            if (totalGamesRandom[i] == successAmount) return i;
        }

        return 0;
    }

    protected override void UpdateSuccessAmount()
    {
        if (totalGamesRandom.Length > 0)
        {
            // The exclusive upper bound of Random.Range lets every entry be chosen. An empty array
            // keeps totalGames.
            totalGames = totalGamesRandom[Random.Range(0, totalGamesRandom.Length)];
        }

        successAmount = totalGames;
    }

    public override void LoadMissionProgress()
    {
        if (ES2.Exists(savedFileName))
        {
            ES2.Load(savedFileName, this);
        }
        else
        {
            fileVersion = 1.0f;
            SaveMissionProgress();
        }
    }

    public override void UpdateDescription()
    {
        // For a target of 5 after 2 games, this shows 3 remaining. Progress beyond the target is
        // clamped to 0.
        missionDescriptionText.text = string.Format(localisedMissionDescription, successAmount, Mathf.Clamp(successAmount - progressAmount, 0, successAmount));
    }

    public override void StartListening()
    {
        // The event is named by a literal string, so whatever raises it must pass exactly
        // "PlayNumberOfGames".
        EventManager.StartListening("PlayNumberOfGames", AddAmount);
    }

    void SaveMissionProgress()
    {
        ES2.Save(this, savedFileName);
    }

    public override void StopListening()
    {
        EventManager.StopListening("PlayNumberOfGames", AddAmount);
    }

    void AddAmount()
    {
        IncreaseProgressAmount(1);
        missionManagerInstance.UpdateMissionProgress(progressAmount.ToString() + "/" + successAmount.ToString());
        // Progress is saved on every game, before the completion check, so partial counts survive
        // restarts.
        SaveMissionProgress();
        UpdateDescription();
        if (progressAmount >= successAmount)
        {
            MissionComplete(false);
            StopListening();
        }
    }
}
