using UnityEngine;

// This script is designed to be applied the actual script component of the successAmount component.
// Being that each class serves as a parent of a specific mission type

public class MissionDropSpecificBall : Mission
{
   // list of ball drop requirements for the given mission
   public int[] totalBallDropRandom;

   // the integer value to store the selected mission requirement
   public int totalBallDrop;

   // the ball type for the given mission (i.e stone, gold, etc)
   public Ball.Type ballType;

   // Start is called before the first frame update
   void Start()
   {
       // Unlike the timed drop mission, no mission timer is started here.
       UpdateDescription();
   }

    // This function returns the index of the current success amount within the requirement list
    protected override int GetIndexOfRandomTotal()
    {
        // Returns 0 when successAmount is not in the list, including an empty list.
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
        // An empty list keeps the inspector value of totalBallDrop; Random.Range excludes its
        // maximum, so every entry can be picked.
        if (totalBallDropRandom.Length > 0)
        {
            totalBallDrop = totalBallDropRandom[Random.Range(0, totalBallDropRandom.Length)];
        }

        successAmount = totalBallDrop;
    }

    // This function updates the mission description details
    public override void UpdateDescription()
    {
        // The localized format takes only the requirement, as {0}.
        missionDescriptionText.text = string.Format(localisedMissionDescription, successAmount);
    }

    // This function saves the current description details to the designated ES2 file which can then be loaded and updated later
    private void SaveMissionProgress()
    {
        ES2.Save(this, savedFileName);
    }

    // This function is required for the primary mission script to detect ball drop events
    public override void StartListening()
    {
        // The event carries the dropped ball's type; AddAmount filters on it.
        EventManager.StartListeningEventForBall(CONSTANTS.M_DROP_SPECIFIC_BALL_TOTAL, AddAmount);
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
            // Without a save file, fileVersion starts at 1 and the mission is written at once.
            fileVersion = 1;
            SaveMissionProgress();
        }

    }

    // This function is required for the primary mission script to stop detecting ball drop events when a mission is completed

    public override void StopListening()
    {
        EventManager.StopListeningEventForBall(CONSTANTS.M_DROP_SPECIFIC_BALL_TOTAL, AddAmount);
    }

    // This function adds an amount to the progress of the given mission based on ball drop events

    private void AddAmount(Ball.Type inputBallType)
    {
        // Drops of any other type change neither progress nor the displayed count.
        if (ballType != inputBallType)
        {
            return;
        }

        IncreaseProgressAmount(1);
        missionManagerInstance.UpdateMissionProgress(progressAmount.ToString() + "/" + successAmount.ToString());
        if (progressAmount >= successAmount)
        {
            // Complete, then save, then unsubscribe so later drops no longer count.
            MissionComplete(false);
            SaveMissionProgress();
            StopListening();
        }
    }
}
