using System.Collections.Generic;
using UnityEngine;

// This script is designed to be applied the actual script component of the successAmount component.
// Being that each class serves as a parent of a specific mission type

public class MissionDropBallTimed : Mission
{
   // List of total ball drop requirements for the given mission
   public int[] totalBallDropRandom;

    // the integer value to store the selected mission requirement
    public int totalBallDrop;

    // time limit for the given mission
    public float timeLimit;

    // Start is called before the first frame update
    void Start()
    {
        // The description is set before the mission timer starts; both use timeLimit.
        UpdateDescription();
        missionManagerInstance.SetMissionTimer(timeLimit);
    }

    // This function returns the index of the current success amount within the requirement list
    protected override int GetIndexOfRandomTotal()
    {
        // Returns 0 when successAmount is not in the list, including when the list is empty.
        for (int i = 0; i < totalBallDropRandom.Length; i++)
        {
            if (totalBallDropRandom[i] == successAmount)
            {
                return i;
            }
        }
        return 0;
    }

    // This function updates the success amount used by the mission manager to 
    // determine when the specific mission has been completed
    protected override void UpdateSuccessAmount()
    {
        // An empty list keeps the inspector value of totalBallDrop; otherwise Random.Range
        // excludes its maximum, so length 3 picks index 0 to 2.
        if (totalBallDropRandom.Length > 0)
        {
            totalBallDrop = totalBallDropRandom[Random.Range(0, totalBallDropRandom.Length)];
        }

        successAmount = totalBallDrop;
    }
    // This function updates the mission description details
    public override void UpdateDescription()
    {
        // The localized format takes the requirement as {0} and the time limit as {1}.
        missionDescriptionText.text = string.Format(localisedMissionDescription, successAmount, timeLimit);
    }

    // This function saves the current description details to the designated ES2 file which can then be loaded and updated later
    private void SaveMissionProgress()
    {
        ES2.Save(this, savedFileName);
    }

    // This function is required for the primary mission script to detect ball drop events
    public override void StartListening()
    {
       EventManager.StartListening(CONSTANTS.M_DROP_BALL_TOTAL, AddAmount);
        // If the Hp timed mission goes off, stop listening to this one,
        // as that one is picked
        EventManager.StartListening(CONSTANTS.M_TIMER_END, StopListening);
    }

    // This function is required for the primary mission script to  load the progress details of an active mission
    public override void LoadMissionProgress()
    {
        if (ES2.Exists(savedFileName))
        {
            ES2.Load(savedFileName, this);
        }
        else
        {
            // A mission without a save file starts at fileVersion 1 and is written at once.
            fileVersion = 1;
            SaveMissionProgress();
        }
    }

    // This function is required for the primary mission script to stop detecting ball drop events when a mission is completed
    public override void StopListening()
    {
        EventManager.StopListening(CONSTANTS.M_TIMER_END, StopListening);
        EventManager.StopListening(CONSTANTS.M_DROP_BALL_TOTAL, AddAmount);
    }

    // This function adds an amount to the progress of the given mission based on ball drop events
    private void AddAmount()
    {
        IncreaseProgressAmount(1);
        missionManagerInstance.UpdateMissionProgress(progressAmount.ToString()+"/"+successAmount.ToString());
        // Order matters: complete, then save, then unsubscribe from both events.
        if(progressAmount >= successAmount)
        {
            MissionComplete(true);
            SaveMissionProgress();
            StopListening();
        }
    }
}
