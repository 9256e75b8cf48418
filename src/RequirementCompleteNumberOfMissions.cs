/*
 * Requirement met once the mission manager's completed-mission count reaches a configured target;
 * the description shows the current count, then the target.
 */
using UnityEngine;

public class RequirementCompleteNumberOfMissions : Requirement
{
    public int numberOfRequiredMissionToComplete;

    public override string GetRequirementDescription()
    {
        LocaliseDescription();
        return string.Format(this.localizedDescription, GameManager.instance.missionManagerInstance.GetNumberOfMissionCompleted(), numberOfRequiredMissionToComplete);
    }

    public override bool CheckIfRequirementCompleted()
    {
        // Uses >=, so overshooting still counts, and a target of zero or less is met at once.
        return GameManager.instance.missionManagerInstance.GetNumberOfMissionCompleted() >= numberOfRequiredMissionToComplete;
    }
}
